/*
 * Keeps one player state object alive across scene loads, holding life, mana and two scene flags.
 * Other code reads it through Instance and changes it with Damage, AddStars and Reset.
 */
using UnityEngine;

public class PlayerState : MonoBehaviour
{
    private static PlayerState _instance;


    public static PlayerState Instance { get { return _instance; } }

    public bool hasSeenScene1;
    public bool hasSeenBossScene;
    public float life;

    private void Awake()
    {
        // A later copy destroys its own GameObject, so the first instance and its values survive.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            // Reset runs only after _instance is set, because it writes through _instance.
            Reset();
            _instance.hasSeenScene1 = _instance.hasSeenBossScene = false;
            DontDestroyOnLoad(this.transform.gameObject);
        }

    }

    public void Reset()
    {
        _instance.life = 1;
        _instance.mana = 0;
    }

    public void Damage(float amount)
    {
        _instance.life -= amount;
    }


    public int mana;

    public void AddStars(int amount) {
        _instance.mana += amount;
    }
}
