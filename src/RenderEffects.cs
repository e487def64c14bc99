/*
 * Flashes a sprite between a tint and white for a given time, then leaves it white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RenderEffects : MonoBehaviour
{
    private Coroutine blinkRoutine;

    public void Blink(SpriteRenderer sprite, Color color, float time)
    {
        Debug.Log("Blinking!");
        // Stopping the running flash first keeps two routines from fighting over the same color.
        if (blinkRoutine != null)
        {
            StopCoroutine(blinkRoutine);
        }
        blinkRoutine = StartCoroutine(BlinkSprite(sprite, color, time));
    }

    IEnumerator BlinkSprite(SpriteRenderer sprite, Color color, float time)
    {
        int framesDone = 0;
        float timer = 0;

        while (timer < time)
        {
            // Only one frame in six shows the tint: frames 0, 6 and 12 are tinted, and the frames
            // in between are white.
            if (framesDone % 6 == 0)
            {
                sprite.color = color;
            }
            else
            {
                sprite.color = Color.white;
            }
            framesDone++;
            yield return null;

            timer += Time.deltaTime;

        }

        sprite.color = Color.white;
    }
}
