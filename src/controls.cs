/*
 * Back button handler for the controls screen: Start finds the tagged back sound, and ReturnMenu
 * plays it and loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class controls : MonoBehaviour {

    public GameObject musicPlayerSFX;
    public Button boton_back_controls;

    void Start ()
    {
        musicPlayerSFX = GameObject.FindGameObjectWithTag("SfxPushBack");
        
    }

    public void ReturnMenu()
    {
        musicPlayerSFX.GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("main_menu");
    }
}
