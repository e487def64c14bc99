/*
 * Any collider entering this trigger sets the following camera's lower y limit.
 */
using UnityEngine;

public class CameraSub : MonoBehaviour {
	[SerializeField]
	private float posy;

    void OnTriggerEnter2D(Collider2D col){
		GameObject.FindWithTag ("MainCamera").GetComponent<CameraFollow> ().yMin = posy;
	}
}
