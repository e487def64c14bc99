using UnityEngine;

public class fading : MonoBehaviour
{

	public Texture2D fadeOutTexture;	
	public float fadeSpeed = 0.8f;		
	
	private int drawDepth = -1000;		
	/// <summary>
	/// Starts fully opaque with fadeDir -1, so the screen fades in on load.
	/// </summary>
	private float alpha = 1.0f;		
	private int fadeDir = -1;		
	
	void OnGUI()
	{
		// At fadeSpeed 0.8 a full fade takes 1 / 0.8 = 1.25 seconds; OnGUI runs for several events
		// a frame, so alpha steps only on the repaint.
		if (Event.current.type == EventType.Repaint)
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);

		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);		
		GUI.depth = drawDepth;						
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);	
	}

	
	/// <summary>
	/// -1 fades in, 1 fades out; the speed is returned so callers can time the fade.
	/// </summary>
	public float BeginFade (int direction)
    {
		fadeDir = direction;	
		return (fadeSpeed);		
	}
	
}
