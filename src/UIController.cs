/*
 * Syncs music and click-sound settings stored in PlayerPrefs with the UI and routes menu button
 * clicks by button name. Awake reads the "music" and "sound" flags, which default to 1 (on). It
 * sets the toggles only in scene 0, and it starts or stops the music source in every scene.
 * BtnControl decides what a name means from which menu object is currently in the scene, and the
 * static paused flag and Time.timeScale carry pause state between clicks. ToggleMusic and
 * ToggleSound write the flags back, and Start resets time and animates the camera on the live main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public Toggle Tmusic;
    public AudioSource Musix;

    public Toggle Sounds;
    public AudioSource btnSound;
    public GameObject MainCamera;

    void Awake()
    {
        CheckSoundToggle();

        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
           
                // Toggle fields are only written when scene index 0 is loaded; in other scenes
                // only the music source is started or stopped.
                if (Application.loadedLevel == 0)
                {
                Tmusic.isOn = true;
                }
                Musix.Play();
            
        }
        else
        {

                if (Application.loadedLevel == 0)
                {
                Tmusic.isOn = false;
                }
                Musix.Stop();
            
        }


    }

    void CheckSoundToggle()
    {
       
        // An unset key reads as 1, so sound counts as on until the player turns it off.
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {

                if (Application.loadedLevel == 0)
                {
                    Sounds.isOn = true;
                }
            
        }

        else
        {
               
                if (Application.loadedLevel == 0)
                {
                Sounds.isOn = false;
                }
            
        }
    }

    /// <summary>
    /// Static, so it is shared by every instance and survives scene loads; only Pause sets it true,
    /// and each other handled button clears it.
    /// </summary>
    public static bool paused;

    public void BtnControl(string btnName)
    {


        // The active menu is detected by name lookup, and MainMenu is checked before PauseMenu.
        if (GameObject.Find("MainMenu"))
        {
            if (btnName == "Play")
            {
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();

                }
                Application.LoadLevel("LevelSelection");
               
            }
            else if (btnName == "Rate")
            {
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();

                }
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
            }
            else if (btnName == "More")
            {
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();

                }
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
            }


        }

        else if (GameObject.Find("PauseMenu"))
        {
            if (btnName == "Resume")
            {
                paused = false;
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();
                   
                }
                GameObject.Find("GameManager").SendMessage("UnLoadMenu", 1);
                // Undoes the zero time scale that Pause applied.
                Time.timeScale = 1;

            }
            else if (btnName == "Retry")
            {
                paused = false;
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();
                   
                }
                GameObject.Find("GameManager").SendMessage("UnLoadMenu", 1);
                // Time scale is not restored here; Start sets it back to 1 once the reloaded scene
                // starts.
                Application.LoadLevelAsync(Application.loadedLevel);
            }
            else if (btnName == "Main")
            {
                paused = false;
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();
                  

                }
                Time.timeScale = 1;
                GameObject.Find("GameManager").SendMessage("UnLoadMenu", 1);
                Application.LoadLevelAsync(0);
            }
        }

        // This is a separate if, not an else-if, so it is still evaluated after the MainMenu or
        // PauseMenu branches above.
        if (GameObject.Find("GameOver"))
        {
            if (btnName == "Retry")
            {
                paused = false;
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();
                 
                }
                GameObject.Find("GameManager").SendMessage("UnLoadMenu", 1);
                Application.LoadLevelAsync(Application.loadedLevel);
            }
            else if (btnName == "Main")
            {
                paused = false;
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();
                   
                }
                Application.LoadLevel("LiveMainMenu");
            }

        }

        else if (GameObject.Find("LevelUp"))
        {
            Debug.Log("Level complete");
            if (btnName == "Next")
            {
                paused = false;
                // Levelup defaults to 0 when unset. After the last level (8) it returns to scene 0;
                // otherwise it goes up by one and scene 3 reloads.
                if (PlayerPrefs.GetInt("Levelup") == 8)
                {
                    Application.LoadLevel(0);
                }
                else
                {
                    GameObject.Find("GameManager").SendMessage("UnLoadMenu", 3);
                    // For example, a stored 3 becomes 4 before scene 3 loads. An unset key goes
                    // from 0 to 1. Unlike the other buttons, Next plays no click sound.
                    PlayerPrefs.SetInt("Levelup", PlayerPrefs.GetInt("Levelup") + 1);

                    Application.LoadLevel(3);
                }
                
            }
            else if (btnName == "Main")
            {
                paused = false;
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();
                    
                }
                Debug.Log("main button press");
                Application.LoadLevel("LiveMainMenu");
            }
            else if (btnName == "Retrys")
            {
                paused = false;
                if (PlayerPrefs.GetInt("sound", 1) == 1)
                {
                    btnSound.Play();
                   
                }
                Time.timeScale = 1;
                GameObject.Find("GameManager").SendMessage("UnLoadMenu", 1);
                Application.LoadLevelAsync(Application.loadedLevel);
            }

        }

        else
        {
            // This branch is reached whenever neither GameOver nor LevelUp exists, including after
            // the MainMenu or PauseMenu branches, so the click sound plays for any button name.
            if (PlayerPrefs.GetInt("sound", 1) == 1)
            {
                btnSound.Play();
               
            }
            if (btnName == "Pause")
            {
                // Pausing is refused while any overlay menu is open, so paused and the time scale
                // are not changed twice.
                if (GameObject.Find("PauseMenu") || GameObject.Find("LevelUp") || GameObject.Find("GameOver"))
                {
                    return;
                }
                paused = true;

                GameObject.Find("GameManager").SendMessage("LoadMenu", 1);
                // A zero time scale freezes time-scaled updates; Resume, Main and Retrys set it
                // back to 1.
                Time.timeScale = 0;
            }
            
        }

    }

    public void ToggleMusic()
    {
       
            // Pause keeps the playback position, so switching music back on resumes the track;
            // Awake uses Stop instead.
            if (Tmusic.isOn)
            {
                PlayerPrefs.SetInt("music", 1);

                Musix.Play();
               

            }
            else
            {
                PlayerPrefs.SetInt("music", 0);

                Musix.Pause();
            }
        
    }
    public void ToggleSound()
    {
        // Only the flag is saved. Each button click reads it again, so the change applies from the
        // next click.
        if (Sounds.isOn)
        {
            PlayerPrefs.SetInt("sound", 1);

        }
        else
        {
            PlayerPrefs.SetInt("sound", 0);

        }

    }

    void Start()
    {
        if (Application.loadedLevelName == "LiveMainMenu")
        {
           
            // The camera follows the named path for 400 seconds per leg, then reverses, back and
            // forth indefinitely.
            iTween.MoveTo(MainCamera, iTween.Hash("path", iTweenPath.GetPath("camerapath"), "time", 400, "looptype", iTween.LoopType.pingPong));
        }
        // Clears any zero time scale left from a pause when a scene was reloaded through Retry.
        Time.timeScale = 1;
    }
}
