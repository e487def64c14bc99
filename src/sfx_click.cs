/*
 * Keeps one persistent sfx_play object across scenes, the same way the menu music does, and
 * provides hover and click handlers for buttons.
 */
using UnityEngine;

public class sfx_click : MonoBehaviour
{
    public AudioClip hover;
    public AudioClip click;
    public AudioSource audio_sfx;
    public GameObject musicPlayer;
    public GameObject sfxPushButton;


    /// <summary>
    /// Hover plays the AudioSource on the object tagged SfxPush, while Onclick plays the click clip
    /// once through audio_sfx.
    /// </summary>
    public void Onhover()
    {
        GameObject.FindWithTag("SfxPush").GetComponent<AudioSource>().Play();
    }

    public void Onclick()
    {
        audio_sfx.PlayOneShot(click);
    }

    void Start()
    {
        musicPlayer = GameObject.Find("sfx_play");
        if (musicPlayer == null)
        {
            musicPlayer = this.gameObject;
            musicPlayer.name = "sfx_play";
            DontDestroyOnLoad(musicPlayer);
        }
        else
        {
            if (gameObject.name != "sfx_play")
            {
                Destroy(gameObject);
            }
        }
    }
}
