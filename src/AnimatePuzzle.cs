/*
 * Once this object's BoxCollider2D is disabled, it glides toward the UIPuzzle object and destroys
 * itself after 0.55 seconds.
 */
using UnityEngine;
using System.Collections;

public class AnimatePuzzle : MonoBehaviour {
	private Vector3 puzzlepos;

	void Start () {
		puzzlepos = GameObject.FindGameObjectWithTag ("UIPuzzle").transform.position;
	}

	void Update () {

		if (!gameObject.GetComponent<BoxCollider2D> ().enabled) {
			// The target is read every frame, so the object follows the UI element if it moves.
			puzzlepos = GameObject.FindGameObjectWithTag ("UIPuzzle").transform.position;
			gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, puzzlepos, Time.deltaTime * 5);
			StartCoroutine (destroyPuzzle (0.55f));
		}
	}

	private IEnumerator destroyPuzzle(float howmanyseconds){
		yield return new WaitForSeconds(howmanyseconds);
		Destroy (this.gameObject);
	}
}
