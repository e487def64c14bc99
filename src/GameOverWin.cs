/*
 * Caches the boss HP canvas, the ending music source and the GameOver object, then keeps its own
 * Animator disabled until something enables it. Its parameterless methods hide the HP bar and
 * start the ending music, reactivate this object, or stop the Animator.
 */
using UnityEngine;

public class GameOverWin : MonoBehaviour
{
    private AudioSource musicending;
    private GameObject gameover;
    private GameObject elgarHpBar;

    // Use this for initialization
    void Start()
    {
        elgarHpBar = GameObject.FindWithTag("ElgarCanvas");
        musicending = GameObject.FindWithTag("MusicEnding").GetComponent<AudioSource>();
        gameover = GameObject.FindWithTag("GameOver");

        gameObject.GetComponent<Animator>().enabled = false;
    }

    void PlayEndingMusic()
    {
        // Hides the bar through alpha rather than deactivating the canvas.
        elgarHpBar.GetComponent<CanvasGroup>().alpha = 0;
        musicending.Play();
    }

    void StartEndingDialog()
    {
        gameObject.SetActive(true);
    }

    void ShowGameOver()
    {
        gameObject.GetComponent<Animator>().Stop();
    }

}
