/*
 * Keeps the camera on a target's x and y, clamped to a min/max box, while its own z stays
 * unchanged.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	[SerializeField]
	private float xMax;
	[SerializeField]
	private float yMax;
	[SerializeField]
	private float xMin;
	[SerializeField] 
	public float yMin;
	[SerializeField]
	public GameObject targetToFollow;

	public Transform target;


	void Start () {
		target = targetToFollow.transform;
	}
	

	/// <summary>
	/// Example: a target at y -3 with yMin -1 puts the camera at y -1.
	/// </summary>
	void LateUpdate () {

		transform.position = new Vector3 (
			Mathf.Clamp(target.position.x, xMin, xMax), 
			Mathf.Clamp(target.position.y, yMin, yMax),
			transform.position.z);
		
	}


}
