/*
 * Plays the intro movie on a RawImage with its own audio track. Space pauses and resumes it,
 * Escape skips it, and level_01 loads when the movie ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class introMovie : MonoBehaviour {

	// Use this for initialization
	public MovieTexture movie;
	public AudioSource audio;
	/// <summary>
	/// Set while the player has paused, so a stopped movie is not taken as a finished one.
	/// </summary>
	private bool manualpause;
	private Texture myRaw;
	private GameObject skiptext;
    /// <summary>
    /// Set once loading starts, so Update ignores input and does not call loadLevel1 again.
    /// </summary>
    private bool waitload;

	void Start () {
        waitload = false;
		manualpause = false;
		skiptext = GameObject.FindGameObjectWithTag ("SkipText");
		GetComponent<RawImage>().texture = movie;
		audio = GetComponent<AudioSource>();
		audio.clip = movie.audioClip;
		movie.Play ();
		audio.Play ();
	}
	
	// Update is called once per frame
	void Update () {

        if (!waitload)
        {
            // Space toggles: the isPlaying check picks pause or resume, and the audio uses UnPause
            // so it continues from where it stopped.
            if (Input.GetKeyDown(KeyCode.Space) && movie.isPlaying)
            {
                manualpause = true;
                movie.Pause();
                audio.Pause();
            }
            else if (Input.GetKeyDown(KeyCode.Space) && !movie.isPlaying)
            {
                manualpause = false;
                movie.Play();
                audio.UnPause();
            }

            if (!movie.isPlaying && !manualpause)
            {
                Debug.Log("loadScene1");
                loadLevel1();
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                loadLevel1();
            }
        }
	}

    void loadLevel1() 
    {
        manualpause = true;
        movie.Pause();
        audio.Pause();
        waitload = true;
        skiptext.SetActive(false);
        SceneManager.LoadScene("level_01");
	}
}
