/*
 * In Awake, activates the level object for the stored Levelup, ahead of the Start methods. Start
 * then asks GameManager to set up the player for that level. ChangeLevel turns off the previous
 * level object and turns on the given one.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {

    public GameObject[] Levels;

    void Awake()
    {

        Levels[PlayerPrefs.GetInt("Levelup")].SetActive(true);

    }

	// Use this for initialization
	void Start () {

        // Every branch sends the same message, so any Levelup of 8 or less triggers
        // playerPosition.
        if (PlayerPrefs.GetInt("Levelup") == 0)
        {

            GameObject.Find("GameManager").SendMessage("playerPosition");

        }
        else if (PlayerPrefs.GetInt("Levelup") == 1)
        {

            GameObject.Find("GameManager").SendMessage("playerPosition");

        }
        else if (PlayerPrefs.GetInt("Levelup") == 2)
        {

            GameObject.Find("GameManager").SendMessage("playerPosition");

        }
        else if (PlayerPrefs.GetInt("Levelup") == 3)
        {

            GameObject.Find("GameManager").SendMessage("playerPosition");

        }
        else if (PlayerPrefs.GetInt("Levelup") == 4)
        {

            GameObject.Find("GameManager").SendMessage("playerPosition");

        }
        else if (PlayerPrefs.GetInt("Levelup") <= 8)
        {

            GameObject.Find("GameManager").SendMessage("playerPosition");

        }

    }

    public void ChangeLevel(int level)
    {

        Levels[level - 1].SetActive(false);

        Levels[level].SetActive(true);

        GameObject.Find("GameManager").SendMessage("playerPosition");

        // Start sends playerPosition again, so ChangeLevel sets up the player twice. Both calls
        // read the stored Levelup, which is not changed here, rather than level.
        Start();
    }

}
