/*
 * Sets the Image fill once at start; later changes to fillAmount are not applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarScript : MonoBehaviour {
	[SerializeField]
	private float fillAmount;

	[SerializeField]
	private Image content;


	void Start () {
		content.fillAmount = fillAmount;
	}	
}
