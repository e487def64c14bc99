/*
 * A bounce pad: when the Player enters its trigger, the player's velocity is reset and a fixed
 * impulse is applied, then this pad's sound and animation play.
 */
using UnityEngine;


public class Jumper : MonoBehaviour {
    [SerializeField] private float fuerzaX;
    [SerializeField] private float fuerzaY;

    /// <summary>
    /// Fires only for the player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            // Resetting velocity first makes the launch depend only on fuerzaX and fuerzaY, not on
            // incoming speed.
            GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>().AddForce(new Vector2(fuerzaX, fuerzaY), ForceMode2D.Impulse);
            gameObject.GetComponent<AudioSource>().Play();
            gameObject.GetComponent<Animation>().Play();
        }
    }
}
