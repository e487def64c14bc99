// A plain stand-in for the Unity engine: 2D bodies and box colliders, stepped plainly (gravity,
// velocity, push-out from bodiless solids, trigger enter and exit). No bounce, friction or rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionY = 2, FreezeRotation = 4 }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class PhysicsMaterial2D : Object { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        /// <summary>
        /// Force mode adds force times the fixed step with no mass term, whereas Unity divides by
        /// the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Engine.FixedStep;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        internal virtual Vector2 Size => new Vector2(1, 1);
        internal Vector2 Min => (Vector2)transform.position - Size * 0.5f;
        internal Vector2 Max => (Vector2)transform.position + Size * 0.5f;
        internal Rigidbody2D Body => GetComponentInParent<Rigidbody2D>();
        internal bool Working => enabled && !destroyed && gameObject.alive && gameObject.activeInHierarchy;
        internal bool Overlaps(Collider2D o) => Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    /// <summary>
    /// For overlaps and push-out the circle counts as the square around it, unlike Unity, which
    /// tests the true circle.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Size => new Vector2(2 * radius, 2 * radius);
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();

        internal static void Reset() { ignored.Clear(); touching.Clear(); }

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Near(c, point, radius)).ToArray();

        static bool Near(Collider2D c, Vector2 p, float radius)
        {
            float dx = p.x - Mathf.Clamp(p.x, c.Min.x, c.Max.x), dy = p.y - Mathf.Clamp(p.y, c.Min.y, c.Max.y);
            return dx * dx + dy * dy <= radius * radius;
        }

        static List<Collider2D> Colliders() =>
            Engine.Active().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Working).ToList();

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var solids = colliders.Where(c => !c.isTrigger && c.Body == null).ToList();
            foreach (var body in Engine.Active().Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                var frozenY = (body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
                body.velocity.y = frozenY ? 0 : body.velocity.y - 9.81f * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
                foreach (var own in colliders.Where(c => !c.isTrigger && c.Body == body))
                    foreach (var solid in solids.Where(s => own.Overlaps(s) && !ignored.Contains((own, s))))
                        PushOut(body, own, solid);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (a.Body != null || b.Body != null) && a.Body != b.Body && a.Overlaps(b))
                        now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p))) Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p))) Tell(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D solid)
        {
            if (!own.Overlaps(solid)) return;
            float left = own.Max.x - solid.Min.x, right = solid.Max.x - own.Min.x;
            float down = own.Max.y - solid.Min.y, up = solid.Max.y - own.Min.y;
            float dx = left < right ? -left : right, dy = down < up ? -down : up;
            if (Math.Abs(dx) < Math.Abs(dy)) { body.transform.position += new Vector3(dx, 0); body.velocity.x = 0; }
            else { body.transform.position += new Vector3(0, dy); body.velocity.y = 0; }
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (!self.gameObject.alive) continue;
                Engine.Send(self.gameObject, message, other);
                var body = self.Body;
                if (body != null && body.gameObject != self.gameObject && body.gameObject.alive) Engine.Send(body.gameObject, message, other);
            }
        }
    }
}
