/*
 * Tests that drive the game through named actions passed to Example.Act and through single Engine
 * frames, then check scene objects, saved PlayerPrefs values and lines recorded in Engine.log. The
 * GameTest constructor calls Example.Start before each test, so every test begins from the same
 * starting state. The assembly attribute turns off parallel runs because the tests share static
 * state such as PlayerPrefs, Time.timeScale and the log. Helpers look objects up by name with
 * GameObject.Find, so a test sees only objects that are active in the loaded scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a first run and plays through the example's own scenes, as a player would.
public abstract class GameTest
{
    /// <summary>
    /// xUnit builds a new test-class instance for each test method, so Example.Start runs once
    /// before every test.
    /// </summary>
    protected GameTest()
    {
        Example.Start();
    }

    /// <summary>
    /// Actions run in order, and each one sees the scene the previous one left. For example, "Play"
    /// then "1" opens the level selection and then presses its button named 1.
    /// </summary>
    protected static void Act(params string[] actions)
    {
        foreach (string action in actions)
        {
            Example.Act(action);
        }
    }

    // From the main menu, through the level selection, into the hunt of that Levelup.
    protected static void Hunt(int levelup)
    {
        // With Level 2 only button 1 is interactable, and with Level 3 button 2 opens too, so
        // Level 10 opens buttons 1 to 9. The button pressed is named levelup + 1, so Hunt(6)
        // presses "7".
        PlayerPrefs.SetInt("Level", 10);
        Act("Play", (levelup + 1).ToString());
    }

    /// <summary>
    /// Eight seconds of game time covers the opening ride, after which the Player and GUI objects
    /// are shown and the controls can be used.
    /// </summary>
    protected static void Ride()
    {
        Act("wait 8");
    }

    /// <summary>
    /// GameObject.Find returns null when no active object has the name, so here a hidden object
    /// throws a NullReferenceException rather than giving null.
    /// </summary>
    protected static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static bool Shown(string name)
    {
        // This uses UnityEngine.Object's implicit bool conversion, which is true only when Find
        // returned an object.
        return GameObject.Find(name);
    }

    protected static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    protected static int Logged(string line)
    {
        // Only exact matches are counted, so tests clear the log first when only the lines after
        // some point matter.
        return Engine.log.Count(l => l == line);
    }

    /// <summary>
    /// The manager is looked up on every read, so after a scene load this returns the new scene's
    /// manager.
    /// </summary>
    protected static GameManagerS Game => Object.FindObjectOfType<GameManagerS>();
}

public class MenuTests : GameTest
{
    [Fact]
    public void SceneStartShowsAndAppliesTheSavedSettings()
    {
        Assert.True(Get<Toggle>("Music").isOn);
        Assert.True(Get<Toggle>("Sound").isOn);
        Assert.True(Get<AudioSource>("Musix").isPlaying);

        // The settings change only in PlayerPrefs here. Going to the level selection and back
        // reloads the menu, and its start reads the saved values into the toggles and the music.
        PlayerPrefs.SetInt("music", 0);
        PlayerPrefs.SetInt("sound", 0);
        Act("Play", "Back");

        Assert.False(Get<Toggle>("Music").isOn);
        Assert.False(Get<Toggle>("Sound").isOn);
        Assert.False(Get<AudioSource>("Musix").isPlaying);
    }

    [Fact]
    public void MusicToggleSavesAndPausesOrPlays()
    {
        // Music starts on, so the first press saves 0 and pauses the music exactly once, and the
        // second press saves 1 and plays it again.
        Act("Music");
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.Equal(1, Logged("[sound] Musix pauses"));

        Act("Music");
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.True(Get<AudioSource>("Musix").isPlaying);
    }

    [Fact]
    public void ButtonsClickOnlyWhileSoundIsOn()
    {
        Engine.log.Clear();
        Act("Play", "Back");
        Assert.Equal(3, Logged("[sound] ClickSound plays"));

        // Once Sound is off, none of the later presses log a click, including those in the level
        // selection and the hunt, and the setting is saved as 0.
        Act("Sound");
        Engine.log.Clear();
        Act("Play", "1", "Pause");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Equal(0, Logged("[sound] ClickSound plays"));
    }

    [Fact]
    public void MainMenuButtonsOpenTheStoreAndTheLevelSelection()
    {
        Act("Rate", "More");
        // Rate and More each log one url line, and both lines share the same store prefix.
        Assert.Equal(2, Engine.log.Count(l => l.StartsWith("[url] https://play.google.com/store/apps/")));

        Act("Play");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void CameraFliesThePathBackAndForth()
    {
        Vector3[] path = iTweenPath.GetPath("camerapath");
        Transform camera = GameObject.Find("MainCamera").transform;

        // Waits of 200, 400 and 800 seconds in total put the camera near the second point, then
        // the third, then back at the first. This shows the camera reaches the end of the path and
        // returns.
        Act("wait 200");
        Assert.True(Vector3.Distance(path[1], camera.position) < 1f);
        Act("wait 200");
        Assert.True(Vector3.Distance(path[2], camera.position) < 1f);
        Act("wait 400");
        Assert.True(Vector3.Distance(path[0], camera.position) < 1f);
    }

    [Fact]
    public void FirstRunUnlocksLevelOneAndEscapeQuitsOnlyTheMainMenu()
    {
        // The first run saves Level as 2. Escape inside a hunt leaves Engine.quit false, while
        // Escape from the main menu sets it.
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Hunt 5 Stags to complete", Text("Objective"));

        Act("Play", "1", "Escape");
        Assert.False(Engine.quit);

        Act("Pause", "Main", "Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LockedLevelsCannotBeChosen()
    {
        Act("Play");
        Assert.True(Get<Button>("1").interactable);
        Assert.False(Get<Button>("2").interactable);

        // Button 2 is not interactable at Level 2, so pressing it leaves the level selection
        // loaded.
        Act("2");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void ChoosingALevelStartsItsHuntAndBackReturns()
    {
        PlayerPrefs.SetInt("Level", 3);
        // At Level 3, button 2 loads scene index 3 and saves Levelup as 1, one less than the
        // button's name.
        Act("Play", "2");
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("Levelup"));

        Act("Pause", "Main", "Play", "Back");
        Assert.Equal(0, Application.loadedLevel);
    }
}

public class HuntTests : GameTest
{
    [Theory]
    [InlineData(6, 10)]
    [InlineData(8, 13)]
    public void LevelStartsAtItsSpawnPointWithItsTarget(int levelup, int target)
    {
        Hunt(levelup);

        Assert.True(Shown("Level" + (levelup + 1)));
        // Exactly one of Level1 to Level9 may be shown, namely Level(levelup + 1).
        Assert.Single(Enumerable.Range(1, 9), n => Shown("Level" + n));
        // Each Levelup uses its own PlayerPoints entry as the spawn point. The stag slider starts
        // full at the target, for example 10 for Levelup 6.
        Assert.Equal(Game.PlayerPoints[levelup].transform.position, Game.player.transform.position);
        Assert.Equal(target.ToString(), Text("Target"));
        Assert.Equal(target, Get<Slider>("Stags").value);
        Assert.Equal(target, Get<Slider>("Stags").maxValue);
        Assert.Equal("50", Text("HealthText"));
        Assert.Equal("Hunt " + target + " Stags to complete", Text("Objective"));
    }

    [Fact]
    public void ChangeLevelSwapsTheLevelsAndPlacesThePlayerAgain()
    {
        Hunt(0);
        PlayerPrefs.SetInt("Levelup", 1);
        // Levelup is saved first, and ChangeLevel is sent by message; level 2 then shows a target
        // of 7.
        GameObject.Find("GameStart").SendMessage("ChangeLevel", 1);

        Assert.False(Shown("Level1"));
        Assert.True(Shown("Level2"));
        Assert.Equal(Game.PlayerPoints[1].transform.position, Game.player.transform.position);
        Assert.Equal("7", Text("Target"));
    }

    [Fact]
    public void RiderRidesInThenGetsOffAndThePlayerComesOn()
    {
        Hunt(0);
        PlayerAI rider = Object.FindObjectOfType<PlayerAI>();
        Animation archer = rider.myTransformArcher.animation;
        Assert.False(Shown("Player") || Shown("GUI"));
        Assert.True(Shown("Hint"));
        Assert.True(rider.footstepSound.isPlaying);

        // Up to 300 frames are run until the archer starts getting off, and the rider must stay at
        // height 2 on every frame.
        for (int i = 0; i < 300 && !archer.IsPlaying("archerHorseGetOff"); i++)
        {
            Engine.Frame();
            Assert.Equal(2f, rider.transform.position.y);
        }
        Assert.Equal(WrapMode.Once, archer.wrapMode);
        Assert.True(rider.animation.IsPlaying("horseIdle"));
        Assert.False(rider.footstepSound.isPlaying);
        // The rider stops within its stop distance of Points[1], and its footsteps stop with it.
        Assert.True(Vector3.Distance(rider.Points[1].transform.position, rider.transform.position) <= rider.stop);

        // The Player must still be hidden 2.9 seconds after the rider gets off and shown by 3.1
        // seconds, with the Hint and Rider gone.
        Act("wait 2.9");
        Assert.False(Shown("Player"));
        Act("wait 0.2");
        Assert.True(Shown("Player") && Shown("GUI"));
        Assert.False(Shown("Hint") || Shown("Rider"));
    }

    [Fact]
    public void StagsWalkTheirWaypointsRunFromANearPlayerAndAttackACloseOne()
    {
        Hunt(0);
        AI stag = Get<AI>("Stag2");
        // The first loop waits until the stag leaves waypoint index 0, by then within 1.5 of
        // Points[0]. The second waits until it leaves index 1, and it comes back to 0, so the stag
        // cycles between two waypoints.
        for (int i = 0; i < 600 && stag.tempIndex == 0; i++)
        {
            Engine.Frame();
        }
        Assert.True(Vector3.Distance(stag.Points[0].transform.position, stag.transform.position) < 1.5f);
        for (int i = 0; i < 600 && stag.tempIndex == 1; i++)
        {
            Engine.Frame();
        }
        Assert.Equal(0, stag.tempIndex);
        Assert.True(stag.animation.IsPlaying("walk"));
        Assert.Equal(2f, stag.transform.position.y);

        Transform player = GameObject.Find("Player").transform;
        // At 7 units away the stag runs and does no damage; at 3 units it attacks.
        player.position = stag.transform.position + new Vector3(7, 0, 0);
        Engine.Frame();
        Assert.True(stag.animation.IsPlaying("run"));
        Assert.Equal("50", Text("HealthText"));

        player.position = stag.transform.position + new Vector3(3, 0, 0);
        Engine.Frame();
        Assert.True(stag.animation.IsPlaying("hornAttack1"));
        // The health text shows 0 while the manager's health field reaches -50 after one more
        // frame.
        Assert.Equal("0", Text("HealthText"));
        GameManagerS manager = Get<GameManagerS>("GameManager");
        Engine.Frame();
        Assert.Equal(-50f, manager.health);

        // Stepping out of range and back in takes health from -50 to -150.
        player.position = stag.transform.position + new Vector3(7, 0, 0);
        Engine.Frame();
        player.position = stag.transform.position + new Vector3(3, 0, 0);
        Engine.Frame();
        Assert.Equal(-150f, manager.health);
    }

    [Fact]
    public void AStagThatReachesThePlayerEndsTheGame()
    {
        Hunt(0);
        Ride();
        for (int i = 0; i < 600 && Text("HealthText") != "0"; i++)
        {
            Engine.Frame();
        }
        Assert.Equal(0, Get<Slider>("Health").value);
        // Four Blood clones are present, and the count stays at four through the game over.
        Assert.Equal(4, Engine.Active().Count(o => o.name == "Blood(Clone)"));
        Engine.log.Clear();

        // The GameOver screen is not shown at 1.9 seconds but is shown by 5.1 seconds. At that
        // point time is stopped, one ad is logged and the death sound plays once.
        Act("wait 1.9");
        Assert.False(Shown("GameOver"));
        Act("wait 0.2", "wait 3");
        Assert.True(Shown("GameOver"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Logged("[ad] an interstitial ad shows"));
        Assert.Equal(1, Logged("[sound] GameManager plays player_die"));
        Assert.Equal(4, Engine.Active().Count(o => o.name == "Blood(Clone)"));

        Act("Retry");
        Assert.Equal("Hunt", Application.loadedLevelName);
        Assert.Equal("50", Text("HealthText"));
    }

    [Fact]
    public void TheShootButtonShootsAndTurnsTheControllerOff()
    {
        Hunt(0);
        Ride();
        // After the ride the player's CharacterController is disabled.
        Assert.False(Get<CharacterController>("Player").enabled);
        Engine.log.Clear();

        // One shot gives one kill and logs the missing receiver for the shooting message. Half a
        // second later the same line is logged a second time.
        Act("attack");
        Assert.Equal("1", Text("Kills"));
        Assert.Equal(1, Logged("SendMessage shooting has no receiver!"));
        Act("wait 0.5");
        Assert.Equal(2, Logged("SendMessage shooting has no receiver!"));

        GameObject.Find("attack").SendMessage("ApplyDamage", 7);
        Assert.Equal(1, Logged("7"));
    }

    [Fact]
    public void HuntingTheTargetCompletesTheLevelAndUnlocksTheNext()
    {
        Act("Play", "1");
        Ride();

        // Level one's target is 5. Four shots here give three kills, which leaves the slider at 5
        // - 3 = 2.
        Act("attack", "turn 25", "attack", "turn 25", "attack", "turn 12", "attack");
        Assert.Equal("3", Text("Kills"));
        Assert.Equal(2, Get<Slider>("Stags").value);

        Act("turn 13", "attack", "turn 25", "attack");
        Assert.Equal(0, Get<Slider>("Stags").value);
        // The last two kills empty the slider and save Level as 3. The LevelUp screen then appears
        // between 2.9 and 3.1 seconds later, with time stopped and one ad logged.
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Engine.log.Clear();
        Act("wait 2.9");
        Assert.False(Shown("LevelUp"));
        Act("wait 0.2");
        Assert.True(Shown("LevelUp"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Logged("[ad] an interstitial ad shows"));

        Act("Next");
        Assert.Equal("Hunt 7 Stags to complete", Text("Objective"));
        Act("Pause", "Main", "Play");
        Assert.True(Get<Button>("2").interactable);
        Assert.False(Get<Button>("3").interactable);
    }

    [Fact]
    public void CompletingAnOlderLevelUnlocksNothing()
    {
        Hunt(0);
        for (int i = 0; i < 5; i++)
        {
            // Five EnemyCount messages meet level one's target of 5, but Level stays at 10 because
            // a higher level is already unlocked.
            GameObject.Find("GameManager").SendMessage("EnemyCount", 1);
        }
        Assert.Equal(10, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void TheActionCameraFollowsTheArrowThenGoesBackToTheQuiver()
    {
        Hunt(0);
        Ride();
        FollowArrow follow = Object.FindObjectOfType<FollowArrow>();
        Assert.False(Shown("ActionCamera"));
        Assert.True(Shown("FPSCamera"));

        Act("attack");
        Transform arrow = GameObject.FindWithTag("arrow").transform;
        Assert.Same(arrow, Get<CameraScript>("ActionCamera").target);
        // Right after a shot, the arrow is between 20 and 40 on z and the action camera is within
        // 12 units of it.
        Assert.InRange(arrow.position.z, 20f, 40f);
        Assert.True(Vector3.Distance(arrow.position, Get<Transform>("ActionCamera").position) < 12f);

        Act("wait 1");
        Assert.False(Shown("ActionCamera"));
        // One second later the action camera is hidden and the camera is back at the quiver
        // position.
        Assert.Equal(follow.quiver.position, follow.Camera.transform.position);
    }

    [Fact]
    public void TheMainCameraStaysBehindAndAboveThePlayerLookingAtIt()
    {
        Hunt(0);
        Ride();
        Transform player = GameObject.Find("Player").transform;
        Transform camera = GameObject.Find("MainCamera").transform;
        // The camera sits at an offset of (0, 3, -10) from the player and looks straight at it,
        // with a dot product above 0.999.
        Vector3 behind = player.position + new Vector3(0, 3, -10);
        Assert.True(Vector3.Distance(behind, camera.position) < 0.1f);
        Assert.True(Vector3.Dot(camera.forward, (player.position - camera.position).normalized) > 0.999f);

        Act("turn 90");
        behind = player.position + new Vector3(-10, 3, 0);
        // After a 90 degree turn the camera is at first more than 5 units from the new offset
        // (-10, 3, 0). It is within 0.5 of it three seconds later, so it follows with a lag.
        Assert.True(Vector3.Distance(behind, camera.position) > 5f);
        Act("wait 3");
        Assert.True(Vector3.Distance(behind, camera.position) < 0.5f);
    }

    [Fact]
    public void ThePlayerKeepsToTheGroundAndTheHorseTurnsTheSwitchButtonOn()
    {
        Hunt(0);
        Button switchPlayer = Game.player.GetComponent<PlayerCollision>().btn_switch_player;
        // The switch button is disabled before the ride and enabled after it.
        Assert.False(switchPlayer.enabled);

        Ride();
        Assert.True(switchPlayer.enabled);
        Transform player = GameObject.Find("Player").transform;
        // After the player is lifted to height 50, one frame puts it back at height 2.
        player.position = new Vector3(0, 50, 0);
        Engine.Frame();
        Assert.Equal(2f, player.position.y);
    }
}

public class OverlayTests : GameTest
{
    [Fact]
    public void PauseOpensThePauseMenuOnceWithAnAd()
    {
        Hunt(0);
        Engine.log.Clear();
        // Pause is pressed twice, yet only one ad is logged.
        Act("Pause", "Pause");
        Assert.True(Shown("PauseMenu"));
        Assert.True(UIController.paused);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Logged("[ad] an interstitial ad shows"));
    }

    [Fact]
    public void PauseMenuResumesRetriesOrGoesToTheMainMenu()
    {
        Hunt(0);
        Act("Pause", "Resume");
        Assert.False(Shown("PauseMenu"));
        Assert.Equal(1, Time.timeScale);

        Engine.log.Clear();
        // Retry logs exactly one load of the Hunt scene and restores the time scale to 1.
        Act("Pause", "Retry");
        Assert.Equal(1, Logged("[scene] Hunt"));
        Assert.Equal(1, Time.timeScale);

        Act("Pause", "Main");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void GameOverMainGoesToTheMainMenu()
    {
        Hunt(0);
        // After LoadMenu with 2 is sent, the Main button loads LiveMainMenu.
        GameObject.Find("GameManager").SendMessage("LoadMenu", 2);
        Act("Main");
        Assert.Equal("LiveMainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelUpGoesOnRetriesOrReturnsAfterTheLastLevel()
    {
        Hunt(2);
        GameObject.Find("GameManager").SendMessage("LoadMenu", 3);
        // After LoadMenu with 3 is sent, Retrys reloads Hunt and keeps Levelup at 2.
        Act("Retrys");
        Assert.Equal("Hunt", Application.loadedLevelName);
        Assert.Equal(2, PlayerPrefs.GetInt("Levelup"));

        GameObject.Find("GameManager").SendMessage("LoadMenu", 3);
        Act("Main");
        Assert.Equal("LiveMainMenu", Application.loadedLevelName);

        // Levelup 8 presses button 9, the highest one opened, and from there Next goes to scene 0.
        Hunt(8);
        GameObject.Find("GameManager").SendMessage("LoadMenu", 3);
        Act("Next");
        Assert.Equal(0, Application.loadedLevel);
    }
}
