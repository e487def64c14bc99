/*
 * Credits screen: on start it finds the back sound and destroys the object tagged as the main menu
 * theme, and ReturnMenu plays the back sound and loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class credits : MonoBehaviour {

    public GameObject musicPlayerSFX;
    public Button boton_back_credits;
    public GameObject mainMusic;

    void Start()
    {
        musicPlayerSFX = GameObject.FindGameObjectWithTag("SfxPushBack");
        mainMusic = GameObject.FindGameObjectWithTag("MainMenuTheme");
        Destroy(mainMusic);
    }

    public void ReturnMenu()
    {
        musicPlayerSFX.GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("main_menu");
    }
}
