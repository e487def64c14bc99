/*
 * Main menu button handlers: each plays the tagged push sound and then loads its scene. PlayGame
 * also destroys the persistent music object found by the name MUSIC, so the menu music does not
 * carry into the intro movie.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class main_menu : MonoBehaviour
{

    public Button boton_play;
    public Button boton_controls;
    public Button boton_credits;
    public Button boton_exit;
    public GameObject musicPlayer;

    void Start()
    {
        musicPlayer = GameObject.Find("MUSIC");
    }

    public void PlayGame ()
    {
        GameObject.FindWithTag("SfxPush").GetComponent<AudioSource>().Play();
        Destroy(musicPlayer);
        SceneManager.LoadScene("intro_movie");
    }

    public void OpControls ()
    {
        GameObject.FindWithTag("SfxPush").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("controls");
    }

    public void OpCredits ()
    {
        GameObject.FindWithTag("SfxPush").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("credits");
    }

    public void OpQuit()
    {
        // Application.Quit has no effect when run in the editor.
        Application.Quit();
    }
}
