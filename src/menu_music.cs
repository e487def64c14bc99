/*
 * Keeps a single menu music object across scene loads: the first instance renames itself MUSIC and
 * persists, and any later copy not named MUSIC destroys itself.
 */
using UnityEngine;

public class menu_music : MonoBehaviour
{
    public GameObject musicPlayer;
    public GameObject sfxPushButton;
    
    void Awake()
    {
        musicPlayer = GameObject.Find("MUSIC");
        if (musicPlayer == null)
        {
            musicPlayer = this.gameObject;
            musicPlayer.name = "MUSIC";
            DontDestroyOnLoad(musicPlayer);
        }else
        {
            if (gameObject.name != "MUSIC")
            {
                Destroy(gameObject);
            }
        }
    }
}
