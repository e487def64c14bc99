/*
 * Once this object's BoxCollider2D is disabled, it glides toward the IthStars object, then plays
 * the ManaItems sound and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class AnimateObject : MonoBehaviour {
	private Vector3 starpos;

	void Start () {
		starpos = GameObject.FindGameObjectWithTag ("IthStars").transform.position;

	}

	void Update () {

		//si el BoxCollider2D está desactivado empieza la animacion de las estrellitas
		if (!gameObject.GetComponent<BoxCollider2D> ().enabled) {
			starpos = GameObject.FindGameObjectWithTag ("IthStars").transform.position;
			// Each frame it covers a share of the remaining gap, so it slows near the target; at
			// 60 fps that share is about 5/60.
			gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, starpos, Time.deltaTime * 5);
			StartCoroutine (destroyStar (0.55f));
		}
	}

	private IEnumerator destroyStar(float howmanyseconds){
		yield return new WaitForSeconds(howmanyseconds);
		GameObject.FindWithTag ("ManaItems").GetComponent<AudioSource> ().Play ();
		Destroy (this.gameObject);
	}
}
