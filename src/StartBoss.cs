/*
 * Sets up the boss fight scene. Start finds the tagged player, boss, music, intro and HP bar
 * objects and hides the HP bar. When skipIntro is set or the player state says the boss scene was
 * seen, Start runs StartFight straight away. StartFight records the scene as seen so later loads
 * skip the intro, turns off the intro, switches the music and shows the HP bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartBoss : MonoBehaviour
{
	//DECLARACION DE OBJETOS
	GameObject player;
	GameObject bossMusic;
	GameObject elgar;
	GameObject elgarHpBar;
	GameObject prebossMusic;
	GameObject prebossIntro;
	PlayerState playerState;

	/// <summary>
	/// When true, Start goes straight to the fight even on a first visit.
	/// </summary>
	[SerializeField] private bool skipIntro;


	//INICIO DE FUNCION PRINCIPAL
	void Start()
	{
		player = GameObject.FindWithTag("Player");
		elgar = GameObject.FindWithTag("Elgar");
		bossMusic = GameObject.FindWithTag("MusicBoss");
		elgarHpBar = GameObject.FindWithTag("ElgarCanvas");
		//SE LE PONE LA BARRA SIN OPACIDAD, HASTA QUE EMPIECE LA BATALLA.
		elgarHpBar.GetComponent<CanvasGroup>().alpha = 0;

		prebossMusic = GameObject.FindWithTag("MusicPreBoss");
		prebossIntro = GameObject.FindWithTag("PreBossIntro");
		playerState = GameObject.FindWithTag("PlayerState").GetComponent<PlayerState>();
		if (skipIntro || playerState.hasSeenBossScene)
        {
			Debug.Log("LOLOLOL : " + skipIntro + " | " + playerState.hasSeenBossScene);
			StartFight();
        }
	}





	private void StartFight()
    {
		playerState.hasSeenBossScene = true;
		gameObject.GetComponent<Animator>().enabled = false;
		prebossIntro.SetActive(false);
		player.GetComponent<Player>().inBossStage = false;
		bossMusic.GetComponent<AudioSource>().Play();
		prebossMusic.GetComponent<AudioSource>().Stop();
		elgar.GetComponent<CharacterElgar>().bossBegin = true;
		elgarHpBar.GetComponent<CanvasGroup>().alpha = 1;
	}
}
