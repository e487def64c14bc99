/*
 * Plays the AudioSource on the object tagged SfxHover, not audio_sfx.
 */
using UnityEngine;

public class SFX_playthis : MonoBehaviour
{
    [SerializeField] public AudioSource audio_sfx;
    public void playSFX()
    {
        GameObject.FindWithTag("SfxHover").GetComponent<AudioSource>().Play();
     

    }
}
