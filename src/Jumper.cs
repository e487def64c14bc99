using UnityEngine;


public class Jumper : MonoBehaviour {
    [SerializeField] private float fuerzaX;
    [SerializeField] private float fuerzaY;

    /// <summary>
    /// Fires for any collider that enters, not only the player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Velocity is reset first so every bounce gives the same impulse regardless of incoming
        // speed.
        GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>().AddForce(new Vector2(fuerzaX, fuerzaY), ForceMode2D.Impulse);
        gameObject.GetComponent<AudioSource>().Play();
        gameObject.GetComponent<Animation>().Play();
    }
}
