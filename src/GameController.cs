/*
 * Keeps a running integer score and writes it into the GUIText as "score: N" every time it
 * changes.
 */
using UnityEngine;
public class GameController : MonoBehaviour {
    public GUIText scoreText;
    public int score;

    // Use this for initialization
    void Start()
    {
        score = 0;
        UpdateScore();
    }

    public void AddScore(int newScoreValue)
    {
        score += newScoreValue;
        UpdateScore();
    }

    void UpdateScore()
    {
        scoreText.text = "score: " + score;
    }
}
