/*
 * Plays this wall's sound each time an object tagged Elgar enters its trigger.
 */
using UnityEngine;

public class bossWalls : MonoBehaviour
{
    void OnTriggerEnter2D (Collider2D col)
    {
        if (col.tag == "Elgar")
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
}
