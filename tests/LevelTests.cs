using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.GameObject;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    readonly StringWriter console = new StringWriter();

    public LevelTests()
    {
        // xUnit builds a new instance for each test, so each test writes into its own writer and
        // Count sees only that test's lines.
        Console.SetOut(console);
        // Time.timeScale and PlayerPrefs are static and outlive a test; a won level leaves
        // timeScale at 0, which would stop the Engine.Frame clock in the next test.
        Time.timeScale = 1;
        Application.platform = RuntimePlatform.LinuxPlayer;
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("Carname", "Jeep");
        Engine.buildLevel = Level.Build;
    }

    static GameController Load(int scene)
    {
        Application.LoadLevel(scene);
        Level.Play(Level.frame);
        return Find("Main Camera").GetComponent<GameController>();
    }

    static void Press(string message, object value = null) => Find("Main Camera").SendMessage(message, value);

    static string Shown(GameObject text) => text.GetComponent<Text>().text;

    int Count(string line) => Regex.Matches(console.ToString(), line).Count;

    [Fact]
    public void ArrowTurnsToItsTargetEveryFrame()
    {
        Load(3);
        var arrow = Find("Arrow").transform;
        // LookAt's yaw is atan2(dx, dz): 45 puts the parking equally far along x and z, and after
        // the move -90 needs dz 0 and a negative dx.
        Assert.Equal(Quaternion.Euler(0, 45, 0), arrow.localRotation);
        Find("Parking").transform.localPosition = new Vector3(-10, 0, 0);
        Level.Play(Level.frame);
        Assert.Equal(Quaternion.Euler(0, -90, 0), arrow.localRotation);
    }

    [Fact]
    public void CameraButtonStepsThroughFivePresetsThenStartsOver()
    {
        Load(3);
        var view = Find("Main Camera").GetComponent<CameraScript>();
        // Five presets in turn: yaw 90, 180 and 270 on the second camera, then 0 on the first,
        // then 0 on the second; the sixth press is back at 90, while click keeps counting up to 6.
        foreach (var (angle, first) in new[] { (90, false), (180, false), (270, false), (0, true), (0, false), (90, false) })
        {
            Press("UpdateAngles");
            Assert.Equal((Quaternion.Euler(0, angle, 0), first, !first), (view.pivot.localRotation, view.totalcameras[0].enabled, view.totalcameras[1].enabled));
        }
        Assert.Equal(6, view.click);
    }

    [Fact]
    public void CarInTheWaterSinksAndCrashedDialogOpensOnce2SecondsLater()
    {
        var game = Load(3);
        var water = Find("Water");
        // The car drops at once to y -9. The dialog is still hidden at 1.9 s and is up at 2.1 s,
        // so the 2 seconds run from the first car, and the second car, at 0.5 s, opens no second
        // dialog.
        water.SendMessage("OnTriggerEnter", game.Cars[1].GetComponent<Collider>());
        Assert.Equal(new Vector3(0, -9, 40), game.Cars[1].transform.localPosition);
        Level.Play(0.5f);
        water.SendMessage("OnTriggerEnter", game.Cars[0].GetComponent<Collider>());
        Level.Play(1.4f);
        Assert.False(game.GameOverDialoge.activeSelf);
        Level.Play(0.2f);
        Assert.Equal("crashed", game.GameOverImage.GetComponent<Image>().sprite.name);
        // A second report would find "welldone" hidden and throw.
        Level.Play(1);
        Assert.Equal(1, Count("GameOverDialoge shown"));
    }

    [Fact]
    public void LevelStartTypesTheObjectiveThenShowsTheJoystick()
    {
        Application.LoadLevel(3);
        // Found before the first frame, because the joystick is hidden once the level starts and
        // Find skips inactive objects.
        var joystick = Find("MobileSingleStickControlRig");
        Level.Play(Level.frame);
        var game = Find("Main Camera").GetComponent<GameController>();
        Assert.False(joystick.activeSelf);
        Level.Play(0.1f);
        Assert.Equal("D", game.Message.text);
        Assert.Equal(1, Count("sound type"));
        Level.Play(5.6f);
        Assert.Equal("Drive to the parking in time", game.Message.text);
        Assert.True(game.objective.activeSelf);
        Level.Play(0.2f);
        Assert.False(game.objective.activeSelf);
        Assert.True(joystick.activeSelf);
    }

    [Fact]
    public void LevelTimerSkipsPausedTimeAndRunningOutEndsTheGame()
    {
        // Level 4 ends after 100 s of scaled time: 50 s, plus 30 s paused at timeScale 0 that add
        // nothing, plus 49.9 s make 99.9 s. Another 0.2 s passes 100, and the dialog reads 100
        // Sec, not the 130.1 s played.
        var game = Load(4);
        Level.Play(50);
        Press("PauseGame");
        Level.Play(30);
        Press("ResumeGame");
        Level.Play(49.9f);
        Assert.False(game.GameOverDialoge.activeSelf);
        Level.Play(0.2f);
        Assert.Equal("100 Sec", Shown(game.TimeGameOver));
        Assert.Equal("GameOver", game.GameOverImage.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PauseFreezesTheGameResumeUndoesItAndGameOverIgnoresIt()
    {
        var game = Load(3);
        Level.Play(6);
        var joystick = Find("MobileSingleStickControlRig");
        var pause = game.PauseButton.GetComponent<Button>();
        Press("PauseGame");
        Assert.True(game.PauseDialoge.activeSelf);
        Assert.False(game.GameControls.activeSelf || joystick.activeSelf || pause.interactable);
        Assert.Equal(0, Time.timeScale);
        Press("ResumeGame");
        Assert.False(game.PauseDialoge.activeSelf);
        Assert.True(game.GameControls.activeSelf && joystick.activeSelf && pause.interactable);
        Assert.Equal(1, Time.timeScale);
        Press("GameOverMessage", 2);
        Press("PauseGame");
        Assert.False(game.PauseDialoge.activeSelf);
    }

    [Fact]
    public void RestartNextAndMainMenuUnfreezeAndLoadTheirScene()
    {
        Load(5);
        // LoadLevel empties GameObject.all, so the camera is found afresh on each pass; each pass
        // plays two ButtonClick sounds, six in all, and scene 0 has no Main Camera.
        foreach (var (button, scene) in new[] { ("RestartGame", 5), ("NextButton", 6), ("MainMenuButton", 0) })
        {
            var camera = Find("Main Camera");
            Press("PauseGame");
            Press(button);
            Level.Play(Level.frame);
            Assert.NotSame(camera, Find("Main Camera"));
            Assert.Equal((scene, 1f), (Application.loadedLevel, Time.timeScale));
        }
        Assert.Null(Find("Main Camera"));
        Assert.Equal(6, Count("sound ButtonClick"));
    }

    [Fact]
    public void LightsButtonSwitchesTheChosenCarsLightsAgainstTheScenes()
    {
        var game = Load(3);
        Level.Play(1);
        // With Carname Jeep, Cars[0] is hidden and Cars[1] is in play; Single proves that Cars[1]
        // holds exactly one active Light.
        Assert.False(game.Cars[0].activeSelf);
        var carLight = game.Cars[1].GetComponentsInChildren<Light>().Single();
        var sceneLights = Find("Lights");
        Press("OnandOffLights");
        Assert.True(carLight.enabled);
        Assert.False(sceneLights.activeSelf);
        Press("OnandOffLights");
        Assert.False(carLight.enabled);
        Assert.True(sceneLights.activeSelf);
    }

    [Fact]
    public void LevelCompleteScoresSavesProgressAndShowsStarsOneByOne()
    {
        var game = Load(3);
        Level.Play(5.5f);
        // Won at 5.5 s, so the time shows whole seconds (5 Sec); the win adds 1000 to Score and
        // sets levels to the scene index less one, which is 2 for scene 3.
        Press("GameOverMessage", 1);
        Assert.Equal(("5 Sec", "1000"), (Shown(game.TimeGameOver), Shown(game.ScoreGameOver)));
        Assert.Equal((1000, 2), (PlayerPrefs.GetInt("Score"), PlayerPrefs.GetInt("levels")));
        Assert.True(game.Nextbutton.activeSelf);
        Assert.Null(Find("youFailed"));
        // No star has shown 0.46 s after the win, only the first has shown by 0.96 s, and the
        // third has shown by 1.96 s.
        Level.Play(0.46f);
        Assert.False(game.stars[0].gameObject.activeSelf);
        Level.Play(0.5f);
        Assert.True(game.stars[0].gameObject.activeSelf && !game.stars[1].gameObject.activeSelf);
        Level.Play(1);
        Assert.True(game.stars[2].gameObject.activeSelf);
        Assert.Equal((3, 1), (Count("sound starSound"), Count("sound win")));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void WinsAddUpTheScoreRaiseLevelsNeverLowerAndLastSceneHasNoNext()
    {
        // A win in scene 3 would set levels to 2, which is below the saved 9, so it stays at 9;
        // the win in scene 12 raises it to 11, and with the prefs cleared, Score reaches 2000.
        PlayerPrefs.SetInt("levels", 9);
        Load(3);
        Press("GameOverMessage", 1);
        Assert.Equal(9, PlayerPrefs.GetInt("levels"));
        var game = Load(12);
        Press("GameOverMessage", 1);
        Assert.Equal((2000, 11), (PlayerPrefs.GetInt("Score"), PlayerPrefs.GetInt("levels")));
        Assert.False(game.Nextbutton.activeSelf);
    }

    [Fact]
    public void LevelFailedKeepsTheScoreAndStopsTheTimer()
    {
        PlayerPrefs.SetInt("Score", 3000);
        var game = Load(4);
        Press("GameOverMessage", 2);
        Assert.Equal("3000", Shown(game.ScoreGameOver));
        Assert.Equal(3000, PlayerPrefs.GetInt("Score"));
        Assert.Equal("GameOver", game.GameOverImage.GetComponent<Image>().sprite.name);
        Assert.False(game.Nextbutton.activeSelf);
        Assert.Null(Find("welldone"));
        // A timer still running would report again, find "welldone" hidden and throw.
        Level.Play(101);
    }

    [Fact]
    public void CrashSoundPlays()
    {
        Load(3);
        Press("CrashSoundPlay");
        Assert.Equal(1, Count("sound crash"));
    }

    [Fact]
    public void AdsShowOnAndroidOnly()
    {
        foreach (var android in new[] { false, true })
        {
            // Only the Android pass may write ad lines; the regex collects every ad line from both
            // passes in order, so the exact list shows that the Linux pass wrote none.
            Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
            Load(3);
            Press("GameOverMessage", 2);
            Press("RestartGame");
            Level.Play(Level.frame);
            Press("NextButton");
        }
        var ads = new[] { "ad: AdMob interstitial", "ad: Leadbolt interstitial", "ad: Chartboost" };
        Assert.Equal(ads, Regex.Matches(console.ToString(), "ad: [A-Za-z ]+").Select(match => match.Value));
    }
}
