/*
 * Tracks player health, kills per level and level progress stored in PlayerPrefs, and shows the
 * matching menus and UI text. "Levelup" holds the level being played (0 to 8). "Level" is the
 * unlock count that the level-select buttons compare against. playerPosition sets up a level's
 * kill target and spawn point. CalculatePlayerHealth and EnemyCount arrive by message as the
 * player is hit and kills land, and each can start a delayed coroutine that opens a menu and
 * freezes time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManagerS : MonoBehaviour
{

    int TotalEnemy;
    /// <summary>
    /// Kills in the current level; reset to 0 when the level's target is reached.
    /// </summary>
    int EnemyCounter;
    public Slider PlayerHealth;
    public Slider EnemyHealth;
    public AudioClip player_die;
    public GameObject player;

    public Text player_health;
    public Text Enemy_health;
    public Text Total_Enemy;
    public GameObject player_hourse;
    /// <summary>
    /// Spawn points indexed by Levelup; playerPosition reads entries 0 to 8 for both the player and
    /// the horse.
    /// </summary>
    public GameObject[] PlayerPoints;
    /// <summary>
    /// Set when GameOver first completes, so the death sound and menu happen only once even if
    /// GameOver is started again.
    /// </summary>
    private bool is_die;

    public GameObject player_position_blood;
    public GameObject blood_prefab;
    public GameObject unityads;
    /// <summary>
    /// Ensures the blood burst is spawned only on the first lethal hit.
    /// </summary>
    private bool is_blood;

    /// <summary>
    /// Menu panels by index: GameOver opens entry 2 and the level-complete coroutine Menu opens
    /// entry 3.
    /// </summary>
    public GameObject[] menues;

    public Text objectiveText;

    /// <summary>
    /// Starting and current player health. playerPosition copies it into the slider's max, so the
    /// bar's full scale is whatever health is at that moment.
    /// </summary>
    public float health = 50;

    /// <summary>
    /// Kills needed in the current level, set by playerPosition from Levelup.
    /// </summary>
    private int target_enemy;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

        // A stored Level of 0, which is also the result when the key is missing, is raised to 2.
        // Because LevelComplete enables buttons whose number is below Level, buttons 0 and 1 are
        // open on first play.
        if (PlayerPrefs.GetInt("Level") == 0)
        {

            PlayerPrefs.SetInt("Level", 2);

        }
        
        ObjectiveText();

    }

    // Update is called once per frame
    void Update() {

        // Escape quits only on the main menu, detected either by an active MainMenu object or by
        // the loaded scene name.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            if (GameObject.Find("MainMenu") || Application.loadedLevelName == "MainMenu")
            {

                Application.Quit();

            }

        }

    }

    /// <summary>
    /// Subtracts hp from health and refreshes the slider and text. The text shows 0 at or below
    /// zero, while health itself may go negative. Example: health 50 and hp 100 give -50, with the
    /// text "0".
    /// </summary>
    public void CalculatePlayerHealth(float hp)
    {
        health -= hp;
        PlayerHealth.value = health;

        if (health <= 0)
        {
            player_health.text = "0";
        }
        else
        {
            player_health.text = health.ToString();
        }

        // These messages carry fixed values (1, 30, 30.0f), not hp.
        GameObject.Find("Player").SendMessage("Health", 1);

        GameObject.Find("Player").SendMessage("Health", 30);

        GameObject.FindGameObjectWithTag("Player").SendMessage("PlayerHealath", 30.0f);

          

        // On death, four blood prefabs are spawned once at player_position_blood, and GameOver is
        // started on every lethal call; its own is_die check keeps the effects single.
        if (health <= 0)
        {
            if(!is_blood)
            {
                for (int i = 0; i < 4; i++)
                {
                    Instantiate(blood_prefab, player_position_blood.transform.position, player.transform.rotation);
                }

                is_blood = true;
            }
            
            StartCoroutine(GameOver());
            Debug.Log("Player dead");
        }
    }


    /// <summary>
    /// Waits 2 s of scaled time. If the "sound" preference (default 1) is on, it then plays the
    /// death clip, opens menu 2 and freezes time.
    /// </summary>
    IEnumerator GameOver()
    {

        yield return new WaitForSeconds(2.0f);
            if (!is_die)
            {

                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    audio.PlayOneShot(player_die);
                }
                LoadMenu(2);
                Time.timeScale = 0;
                is_die = true;

            }

    }

    /// <summary>
    /// Sets UIController.paused, shows an interstitial ad for any index of 1 or more, and then
    /// activates the chosen menu with its children. Index 0 opens with no ad.
    /// </summary>
    public void LoadMenu(int index)
    {
        UIController.paused = true;

        if (index == 1)
        {

            FindObjectOfType<AdsController>().showAdmobInter();

        }
        else if (index > 1)
        {

            FindObjectOfType<AdsController>().showAdmobInter();

        }

        menues[index].SetActiveRecursively(true);

    }

    /// <summary>
    /// Hides the menu at index. Time resumes only when no active GameOver or PauseMenu object is
    /// found, so closing a panel over those screens leaves the game frozen.
    /// </summary>
    public void UnLoadMenu(int index)
    {

       

        if (GameObject.Find("GameOver") || GameObject.Find("PauseMenu"))
        {

            menues[index].SetActiveRecursively(false);

        }
        else
        {

            menues[index].SetActiveRecursively(false);

            Time.timeScale = 1f;

        }

    }

    /// <summary>
    /// Adds the kills, shows the running count and lowers the enemy slider by the same amount.
    /// Targets per Levelup are 5 for 0, 7 for 1 to 3, 10 for 4 to 7 and 13 for 8, matching
    /// playerPosition and ObjectiveText. The test is exact equality, so a count that steps over the
    /// target, or a Levelup outside 0 to 8, does not finish the level.
    /// </summary>
    public void EnemyCount(int enemy)
    {
        EnemyCounter += enemy;
        Enemy_health.text = EnemyCounter.ToString();
        EnemyHealth.value -= enemy;

        Debug.Log("EnemyCounter == " + EnemyCounter);

        if (PlayerPrefs.GetInt("Levelup") == 0)
        {

            if (EnemyCounter == 5)
            {

                // On reaching the target the counter resets, progress is recorded in Level and the
                // completion menu opens 3 s later.
                EnemyCounter = 0;

                Debug.Log(PlayerPrefs.GetInt("Level"));

                PlayerPrefSet();

                Debug.Log(PlayerPrefs.GetInt("Level"));

                StartCoroutine(Menu());

            }

        }
        else if (PlayerPrefs.GetInt("Levelup") == 1)
        {

            if (EnemyCounter == 7)
            {

                EnemyCounter = 0;

                PlayerPrefSet();

                StartCoroutine(Menu());

            }

        }
        else if (PlayerPrefs.GetInt("Levelup") == 2)
        {


            if (EnemyCounter == 7)
            {

                EnemyCounter = 0;

                PlayerPrefSet();

                StartCoroutine(Menu());

            }

        }
        else if (PlayerPrefs.GetInt("Levelup") == 3)
        {

            if (EnemyCounter == 7)
            {

                EnemyCounter = 0;

                PlayerPrefSet();

                StartCoroutine(Menu());
            }

        }
        else if (PlayerPrefs.GetInt("Levelup") == 4)
        {

            if (EnemyCounter == 10)
            {

                EnemyCounter = 0;

                PlayerPrefSet();

                StartCoroutine(Menu());

            }

        }
        else if (PlayerPrefs.GetInt("Levelup") == 5)
        {

            if (EnemyCounter == 10)
            {

                EnemyCounter = 0;

                PlayerPrefSet();

                StartCoroutine(Menu());

            }

        }
        else if (PlayerPrefs.GetInt("Levelup") == 6)
        {

            if (EnemyCounter == 10)
            {

                EnemyCounter = 0;

                PlayerPrefSet();

                StartCoroutine(Menu());

            }

        } 
        else if (PlayerPrefs.GetInt("Levelup") == 7)
        {

            if (EnemyCounter == 10)
            {

                EnemyCounter = 0;

                PlayerPrefSet();

                StartCoroutine(Menu());

            }

        } 
        else if (PlayerPrefs.GetInt("Levelup") == 8)
        {

            if (EnemyCounter == 13)
            {

                EnemyCounter = 0;

                PlayerPrefSet();

                StartCoroutine(Menu());

            }

        }


    }

    /// <summary>
    /// Raises Level by one only when it is exactly two above Levelup. Example: Level 2 and Levelup
    /// 0 give Level 3; Level 5 and Levelup 1 leave it at 5.
    /// </summary>
    void PlayerPrefSet()
    {

        if (PlayerPrefs.GetInt("Levelup") < PlayerPrefs.GetInt("Level"))
        {

            if (PlayerPrefs.GetInt("Level") - PlayerPrefs.GetInt("Levelup") == 2)
            {

                PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);

            }

        }

    }

    /// <summary>
    /// Waits 3 s of scaled time, then shows menu 3 and sets timeScale to 0; this is how a finished
    /// level ends.
    /// </summary>
    IEnumerator Menu()
    {
        yield return new WaitForSeconds(3);

        LoadMenu(3);

        Time.timeScale = 0;

    }

    /// <summary>
    /// Reached by message from GameStart. It activates the player and, for Levelup 0 to 8, sets the
    /// kill target, fills the enemy slider to it and moves the player and the horse to
    /// PlayerPoints[Levelup]. Other Levelup values leave those untouched. The health slider and
    /// text are then reset to the current health.
    /// </summary>
    public void playerPosition()
    {

        player.SetActive(true);


        if (PlayerPrefs.GetInt("Levelup") == 0)
        {

            target_enemy = 5;

            Total_Enemy.text = target_enemy.ToString();

            EnemyHealth.maxValue = target_enemy;
            EnemyHealth.value = target_enemy;

            player.transform.position = new Vector3(PlayerPoints[0].transform.position.x
                                                      , PlayerPoints[0].transform.position.y
                                                      , PlayerPoints[0].transform.position.z);

            // The horse is placed on the same spawn point as the player.
            player_hourse.transform.position = new Vector3(PlayerPoints[0].transform.position.x
                                                      , PlayerPoints[0].transform.position.y
                                                      , PlayerPoints[0].transform.position.z);
            
        }

        // This starts a separate if chain from the Levelup 0 test above; the values differ, so
        // only one block runs.
        if (PlayerPrefs.GetInt("Levelup") == 1)
        {

            target_enemy = 7;

            Total_Enemy.text = target_enemy.ToString();

            EnemyHealth.maxValue = target_enemy;
            EnemyHealth.value = target_enemy;

            player.transform.position = new Vector3(PlayerPoints[1].transform.position.x
                                                      , PlayerPoints[1].transform.position.y
                                                      , PlayerPoints[1].transform.position.z);

            player_hourse.transform.position = new Vector3(PlayerPoints[1].transform.position.x
                                                      , PlayerPoints[1].transform.position.y
                                                      , PlayerPoints[1].transform.position.z);

        }
        else if (PlayerPrefs.GetInt("Levelup") == 2)
        {

            target_enemy = 7;

            Total_Enemy.text = target_enemy.ToString();

            EnemyHealth.maxValue = target_enemy;
            EnemyHealth.value = target_enemy;

            player.transform.position = new Vector3(PlayerPoints[2].transform.position.x
                                                      , PlayerPoints[2].transform.position.y
                                                      , PlayerPoints[2].transform.position.z);

            player_hourse.transform.position = new Vector3(PlayerPoints[2].transform.position.x
                                                      , PlayerPoints[2].transform.position.y
                                                      , PlayerPoints[2].transform.position.z);

        }
        else if (PlayerPrefs.GetInt("Levelup") == 3)
        {

            target_enemy = 7;

            Total_Enemy.text = target_enemy.ToString();

            EnemyHealth.maxValue = target_enemy;
            EnemyHealth.value = target_enemy;

            player.transform.position = new Vector3(PlayerPoints[3].transform.position.x
                                                      , PlayerPoints[3].transform.position.y
                                                      , PlayerPoints[3].transform.position.z);

            player_hourse.transform.position = new Vector3(PlayerPoints[3].transform.position.x
                                                      , PlayerPoints[3].transform.position.y
                                                      , PlayerPoints[3].transform.position.z);
            
        }
        else if (PlayerPrefs.GetInt("Levelup") == 4)
        {

            target_enemy = 10;

            Total_Enemy.text = target_enemy.ToString();

            EnemyHealth.maxValue = target_enemy;
            EnemyHealth.value = target_enemy;

            player.transform.position = new Vector3(PlayerPoints[4].transform.position.x
                                                      , PlayerPoints[4].transform.position.y
                                                      , PlayerPoints[4].transform.position.z);

            player_hourse.transform.position = new Vector3(PlayerPoints[4].transform.position.x
                                                      , PlayerPoints[4].transform.position.y
                                                      , PlayerPoints[4].transform.position.z);

        }
        else if (PlayerPrefs.GetInt("Levelup") == 5)
        {

            target_enemy = 10;

            Total_Enemy.text = target_enemy.ToString();

            EnemyHealth.maxValue = target_enemy;
            EnemyHealth.value = target_enemy;

            player.transform.position = new Vector3(PlayerPoints[5].transform.position.x
                                                      , PlayerPoints[5].transform.position.y
                                                      , PlayerPoints[5].transform.position.z);

            player_hourse.transform.position = new Vector3(PlayerPoints[5].transform.position.x
                                                      , PlayerPoints[5].transform.position.y
                                                      , PlayerPoints[5].transform.position.z);

        }
        else if (PlayerPrefs.GetInt("Levelup") == 6)
        {

            target_enemy = 10;

            Total_Enemy.text = target_enemy.ToString();

            EnemyHealth.maxValue = target_enemy;
            EnemyHealth.value = target_enemy;

            player.transform.position = new Vector3(PlayerPoints[6].transform.position.x
                                                      , PlayerPoints[6].transform.position.y
                                                      , PlayerPoints[6].transform.position.z);

            player_hourse.transform.position = new Vector3(PlayerPoints[6].transform.position.x
                                                      , PlayerPoints[6].transform.position.y
                                                      , PlayerPoints[6].transform.position.z);

        }
        else if (PlayerPrefs.GetInt("Levelup") == 7)
        {

            target_enemy = 10;

            Total_Enemy.text = target_enemy.ToString();

            EnemyHealth.maxValue = target_enemy;
            EnemyHealth.value = target_enemy;

            player.transform.position = new Vector3(PlayerPoints[7].transform.position.x
                                                      , PlayerPoints[7].transform.position.y
                                                      , PlayerPoints[7].transform.position.z);

            player_hourse.transform.position = new Vector3(PlayerPoints[7].transform.position.x
                                                      , PlayerPoints[7].transform.position.y
                                                      , PlayerPoints[7].transform.position.z);

        }
        else if (PlayerPrefs.GetInt("Levelup") == 8)
        {

            target_enemy = 13;

            Total_Enemy.text = target_enemy.ToString();

            EnemyHealth.maxValue = target_enemy;
            EnemyHealth.value = target_enemy;

            player.transform.position = new Vector3(PlayerPoints[8].transform.position.x
                        , PlayerPoints[8].transform.position.y
                        , PlayerPoints[8].transform.position.z);

            player_hourse.transform.position = new Vector3(PlayerPoints[8].transform.position.x
                                                      , PlayerPoints[8].transform.position.y
                                                      , PlayerPoints[8].transform.position.z);

        }


        // Max is set before value because a Slider clamps value into its range; setting it first
        // lets the bar show full. Health is rounded for the text.
        PlayerHealth.maxValue = health;
        player_health.text = "" + Mathf.RoundToInt(health);
        PlayerHealth.value = health;



    }

    /// <summary>
    /// Writes the kill goal for the current Levelup. These numbers need to agree with EnemyCount
    /// and playerPosition, and other Levelup values leave the text as it was.
    /// </summary>
    public void ObjectiveText()
    {
        if (PlayerPrefs.GetInt("Levelup") == 0)
        {

            objectiveText.text = "Hunt 5 Stags to complete";

        }
        else if (PlayerPrefs.GetInt("Levelup") == 1)
        {

            objectiveText.text = "Hunt 7 Stags to complete";

        }
        else if (PlayerPrefs.GetInt("Levelup") == 2)
        {


            objectiveText.text = "Hunt 7 Stags to complete";

        }
        else if (PlayerPrefs.GetInt("Levelup") == 3)
        {

            objectiveText.text = "Hunt 7 Stags to complete";
        }
        else if (PlayerPrefs.GetInt("Levelup") == 4)
        {

            objectiveText.text = "Hunt 10 Stags to complete";

        }
        else if (PlayerPrefs.GetInt("Levelup") == 5)
        {

            objectiveText.text = "Hunt 10 Stags to complete";

        }
        else if (PlayerPrefs.GetInt("Levelup") == 6)
        {

            objectiveText.text = "Hunt 10 Stags to complete";

        }
        else if (PlayerPrefs.GetInt("Levelup") == 7)
        {

            objectiveText.text = "Hunt 10 Stags to complete";

        }
        else if (PlayerPrefs.GetInt("Levelup") == 8)
        {

            objectiveText.text = "Hunt 13 Stags to complete";

        }

    }

}
