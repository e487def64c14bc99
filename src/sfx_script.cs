/*
 * Keeps a single sfx_playback object across scene loads: the first instance takes that name and
 * persists, and later copies with another name destroy themselves.
 */
using UnityEngine;

public class sfx_script : MonoBehaviour {

    public AudioSource audio_sfx;
    public GameObject musicPlayer;
    
    void Awake()
    {
        musicPlayer = GameObject.Find("sfx_playback");
        if (musicPlayer == null)
        {
            musicPlayer = this.gameObject;
            musicPlayer.name = "sfx_playback";
            DontDestroyOnLoad(musicPlayer);
        }
        else
        {
            if (gameObject.name != "sfx_playback")
            {
                Destroy(gameObject);
            }
        }
        
    }
    
}
