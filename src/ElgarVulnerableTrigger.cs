/*
 * Handles the player landing hits on the boss. A hit counts only when the Player enters the
 * trigger, its Animator "land" flag is set, and more than maxHitTime seconds have passed since the
 * last hit. Each hit takes 0.1 off the HP bar image fill and makes the player invulnerable for 0.3
 * seconds. While fill remains, the player is bounced and the parent sprite blinks red. Once fill
 * reaches zero, both characters glide to fixed spots, the boss is halted, the music switches and
 * the post-fight Animator is enabled. Start caches every tagged object, so it must run before any
 * trigger fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(RenderEffects))]
public class ElgarVulnerableTrigger : MonoBehaviour
{
    public float maxHitTime = 1.5f; //Cadence of hit
    /// <summary>
    /// Starts at 0, so the first hit is accepted only once Time.time exceeds maxHitTime, which is
    /// 1.5 seconds into play by default.
    /// </summary>
    float hitTime; //Time we hitted last

    private AudioSource sfxHit;
    private AudioSource musicBoss;
    private AudioSource musicBossKill;
    private Image content;
    private GameObject player;
    private GameObject elgar;
    private GameObject postBossDialog;
    private RenderEffects effects;

    private void Start()
    {
        effects = GetComponent<RenderEffects>();
        sfxHit = GameObject.FindGameObjectWithTag("SFXBossDamaged").GetComponent<AudioSource>();
        musicBoss = GameObject.FindGameObjectWithTag("MusicBoss").GetComponent<AudioSource>();
        musicBossKill = GameObject.FindGameObjectWithTag("MusicBossKill").GetComponent<AudioSource>();
        content = GameObject.FindGameObjectWithTag("ElgarHPbar").GetComponent<Image>();
        player = GameObject.FindGameObjectWithTag("Player");
        elgar = GameObject.FindGameObjectWithTag("Elgar");
        postBossDialog = GameObject.FindGameObjectWithTag("PostBossFight");
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Check to make sure enough time has passed to allow another instance of damage
        if (col.CompareTag("Player") && Time.time - hitTime > maxHitTime)
        {
            if (player.GetComponent<Animator>().GetBool("land"))
            {
                // Cleared by Invulnerability after 0.3 seconds, which is well inside the default
                // 1.5 second hit cadence.
                player.GetComponent<Player>().invulnerable = true;

                StartCoroutine(Invulnerability(0.3f));

                hitTime = Time.time;

                Debug.Log("[Elgar] GOT HIT BY PLAYER! 1 LIFE LESS ON BOSS !! lets lower his HP points by 10");
                // Image.fillAmount is clamped to 0..1. A fill of 0.15 drops to 0.05 and the player
                // is bounced; the next hit clamps it to 0 and takes the ending branch.
                content.fillAmount -= 0.1f;

                if (content.fillAmount > 0)
                {
                    // Zeroing velocity first makes the upward push the same whatever the player's
                    // fall speed was.
                    player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    player.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 450));
                    sfxHit.Play();
                    // Needs a SpriteRenderer on the parent object.
                    effects.Blink(transform.parent.GetComponent<SpriteRenderer>(), Color.red, 1f);
                }
                else
                {
                    //Executing final cinematic
                    // STart post-fight
                    //move a little bit from point where battle began
                    StartCoroutine(EndingBattle(player.transform, new Vector2(-8.5f, -4f)));
                    // Freezes the player in its landed, idle pose while it is moved by the
                    // coroutine started above.
                    player.GetComponent<Player>().inBossStage = true;
                    player.GetComponent<Animator>().SetFloat("speed", 0);
                    player.GetComponent<Animator>().SetBool("land", true);
                    player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

                    //Move a little bit from point where battle began
                    StartCoroutine(EndingBattle(elgar.transform, new Vector2(12f, -4f)));
                    elgar.GetComponent<CharacterElgar>().bossBegin = false;
                    elgar.GetComponent<Animator>().SetBool("Stoped", true);
                    elgar.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

                    //End music
                    musicBoss.Stop();
                    musicBossKill.Play();

                    //Play Endgame animation
                    postBossDialog.GetComponent<Animator>().enabled = true;
                    elgar.GetComponent<AudioSource>().Stop();
                }
            }
        }
    }

    IEnumerator EndingBattle(Transform element, Vector2 endPosition)
    {
        float i = 0.0f;
        float rate = 2.0f;
        // Assigning the Vector2 back to position sets z to 0.
        Vector2 startPosition = element.position;

        while (i < 1.0f)
        {
            // Dividing by rate makes the glide last about 2 seconds. Lerp clamps i, so the final
            // frame lands exactly on endPosition.
            i += Time.deltaTime / rate;
            element.position = Vector2.Lerp(startPosition, endPosition, i);
            yield return null;
        }
    }

    private IEnumerator Invulnerability(float howmanyseconds)
    {
        yield return new WaitForSeconds(howmanyseconds);
        player.GetComponent<Player>().invulnerable = false;
    }
}
