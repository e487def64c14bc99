/*
 * Fades a full-screen overlay from black to clear when the object wakes, and fades it to black
 * before reloading the current scene. A static accessor finds the handler in the scene on first
 * use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class LevelHandler : MonoBehaviour {

	private static LevelHandler instance;

	public GUITexture overlay;
	public float fadeTime;

	public static LevelHandler Instance
	{
		get
		{
			if (instance == null)
			{
				// Found lazily and cached; it stays null if no handler exists in the scene.
				instance = FindObjectOfType<LevelHandler>();
			}
			return instance;
		}
	}

	void Awake()
	{
		overlay.pixelInset = new Rect (0, 0, Screen.width, Screen.height);
		StartCoroutine (FadeToClear ());
	}

	public void ReloadLevel()
	{
		// The scene load runs only after the fade has finished, so the reload happens behind a
		// fully black screen.
		StartCoroutine(FadeToBlack(() => SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex)));
	}

	IEnumerator FadeToClear()
	{
		overlay.gameObject.SetActive (true);
		overlay.color = Color.black;
		float rate = (1.0f/fadeTime);
		float progress = 0.0f;
		while (progress < 1.0f)
		{
			overlay.color = Color.Lerp(Color.black, Color.clear, progress);
			// Progress grows by deltaTime/fadeTime, so a fadeTime of 2 takes about 2 seconds. A
			// fadeTime of 0 makes rate infinite, and the loop ends after one frame.
			progress += (rate*Time.deltaTime);
			yield return null;
		}
		
		overlay.color = Color.clear;
		// Deactivated afterwards so the clear overlay is not left drawn over the scene.
		overlay.gameObject.SetActive (false);
	}

	IEnumerator FadeToBlack(Action levelMethod)
	{
		overlay.gameObject.SetActive (true);
		overlay.color = Color.clear;
		float rate = (1.0f/fadeTime);
		float progress = 0.0f;
		while (progress < 1.0f)
		{
			overlay.color = Color.Lerp(Color.clear, Color.black, progress);
			progress += (rate*Time.deltaTime);
			yield return null;
		}
		
		overlay.color = Color.black;
		levelMethod ();
	}
}
