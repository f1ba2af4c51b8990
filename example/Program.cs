// Plays the host's part that the Unity player has: builds a level's objects as its scene would hold
// them, runs its frames and turns typed lines into button presses (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The menus, not part of this code, would have saved the chosen car.
PlayerPrefs.SetString("Carname", "Jeep");
// The optional second argument names a RuntimePlatform, matched ignoring case; an unknown name
// makes Enum.Parse throw before any level loads.
if (args.Length > 1) Application.platform = Enum.Parse<RuntimePlatform>(args[1], true);
// Assigned before the first LoadLevel call, so it is already in place when the first scene is
// loaded.
Engine.buildLevel = Level.Build;
// The first argument is the scene index, defaulting to 3, the first level; text that is not a
// number makes int.Parse throw.
Application.LoadLevel(args.Length > 0 ? int.Parse(args[0]) : 3);
Engine.Frame(Level.frame);
string line;
while ((line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so repeated spaces add no words and a blank line yields none.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // A leading number, read with the invariant culture so "1.5" works in any locale, plays that
    // many seconds; "1" runs 50 frames.
    if (float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
        Level.Play(seconds);
    else if (words[0] == "drown")
        GameObject.Find("Water").SendMessage("OnTriggerEnter", GameObject.Find(PlayerPrefs.GetString("Carname")).GetComponent<Collider>());
    else
    {
        // Kept so it can be compared after the message: a different object means a press loaded a
        // level.
        var camera = GameObject.Find("Main Camera");
        // Any other word becomes a message name sent to the camera, with a following integer as
        // its argument and otherwise null; with no camera, as in scenes 0 to 2, nothing is sent.
        camera?.SendMessage(words[0], words.Length > 1 && int.TryParse(words[1], out var number) ? number : null);
        // A press that loaded a level: its first frame runs, so that it has started.
        if (GameObject.Find("Main Camera") != camera) Engine.Frame(Level.frame);
    }
}

public static class Level
{
    /// <summary>
    /// The fixed frame length in seconds: 50 frames per second.
    /// </summary>
    public const float frame = 0.02f;

    public static void Play(float seconds)
    {
        // Rounds to the nearest frame count, so 1 second gives 50 frames and zero or negative
        // seconds give none.
        for (int frames = (int)MathF.Round(seconds / frame); frames > 0; frames--) Engine.Frame(frame);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        // A null parent leaves the object at the root.
        made.transform.parent = parent?.transform;
        made.SetActive(active);
        return made;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

    /// <summary>Scenes 3 to 12 are the levels; the menus, 0 to 2, are not part of this code and stay empty.</summary>
    public static void Build(int scene)
    {
        // Scenes outside 3 to 12 get no objects.
        if (scene < 3 || scene > 12) return;
        Make("MobileSingleStickControlRig");
        Make("ScoreText");
        Make("Lights");
        var camera = Make("Main Camera");
        var game = camera.AddComponent<GameController>();
        game.objective = Make("Objective");
        game.Message = Add<Text>("ObjectiveText", game.objective);
        game.Message.text = "Drive to the parking in time";
        game.type_sound = new AudioClip { name = "type" };
        game.GameOver = new Sprite { name = "GameOver" };
        game.PauseButton = Add<Button>("PauseButton").gameObject;
        game.PauseDialoge = Make("PauseDialoge", null, false);
        game.GameControls = Make("GameControls");
        var dialog = game.GameOverDialoge = Make("GameOverDialoge", null, false);
        Make("youFailed", dialog);
        Make("welldone", dialog);
        game.TimeGameOver = Add<Text>("TimeGameOver", dialog).gameObject;
        game.ScoreGameOver = Add<Text>("ScoreGameOver", dialog).gameObject;
        game.GameOverImage = Add<Image>("GameOverImage", dialog).gameObject;
        game.Nextbutton = Make("Nextbutton", dialog, false);
        game.stars = new[] { "Star0", "Star1", "Star2" }.Select(name => Add<Image>(name, dialog, false)).ToArray();
        // Both cars are built whatever Carname holds, and the drown command finds the car by that
        // saved name, so Carname must match one of them.
        game.Cars = new[] { "Sedan", "Jeep" }.Select(name =>
        {
            var car = Make(name);
            car.AddComponent<Collider>();
            Add<Light>("Headlights", car).enabled = false;
            return car;
        }).ToArray();

        var view = camera.AddComponent<CameraScript>();
        view.pivot = Make("CameraPivot").transform;
        view.totalcameras = new[] { Add<Camera>("InsideCamera"), camera.AddComponent<Camera>() };
        // Index 0, the inside view, starts disabled, which leaves the main camera's own view,
        // index 1, active.
        view.totalcameras[0].enabled = false;
        var arrow = Add<ArrowLook>("Arrow");
        arrow.target = Make("Parking").transform;
        arrow.target.localPosition = new Vector3(10, 0, 10);
        Add<Drowned>("Water").transform.localPosition = new Vector3(0, -1, 40);
    }
}
