/*
 * Lets the player pass through a platform: while the player is inside this trigger, the platform
 * collider ignores the player's BoxCollider2D, and collision is restored on exit.
 */
using UnityEngine;

public class CollisionTrigger : MonoBehaviour {

	private BoxCollider2D playerCollider;

	[SerializeField]
	private BoxCollider2D platformCollider;

    [SerializeField]
    private BoxCollider2D platformTrigger;

    void Start () {
		playerCollider = GameObject.FindGameObjectWithTag ("Player").GetComponent<BoxCollider2D> ();
        // Keeps the platform collider from colliding with its own trigger.
        Physics2D.IgnoreCollision(platformCollider, platformTrigger, true);
	}


	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "Player") {
			Physics2D.IgnoreCollision (platformCollider, playerCollider, true);
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.tag == "Player") {
			Physics2D.IgnoreCollision (platformCollider, playerCollider, false);
		}
	}
}
