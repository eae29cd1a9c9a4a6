/*
 * Drives the level-select buttons. Each button's object name is parsed as its number, and the
 * button is enabled only when that number is below the stored Level. Clicks play a sound when
 * sound is on and then load a scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour
{
    public int num;

    public AudioSource btnSound;

    Button myButton;

    void Awake()
    {

        if (gameObject.GetComponent<Button>())
        {
            myButton = GetComponent<Button>();

            // The button's object name has to be an integer; int.Parse throws on anything else.
            num = int.Parse(myButton.name);

        }

    }

    // Use this for initialization
    void Start()
    {

        if (myButton)
        {

            if (num < PlayerPrefs.GetInt("Level"))
            {
                myButton.interactable = true;

            }
            else
            {
                myButton.interactable = false;

            }

        }

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BtnControl(int level)
    {

        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            btnSound.Play();
        }

        // Scene 3 is loaded and Levelup stores the chosen level, which GameStart and GameManagerS
        // read when they start.
        Application.LoadLevel(3);

        PlayerPrefs.SetInt("Levelup", level);

    }

    public void BtnBack(string btnback)
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            btnSound.Play();
        }

        // Only the "back" argument returns to scene 0; the sound plays for any argument.
        if (btnback == "back")
        {
            Application.LoadLevel(0);
        }
    }



}
