// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts and the example
// call. Engine.Frame plays the player loop; each change a player would see or hear is written to the
// console in place of a screen and speakers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    /// <summary>The host's part: builds the objects of the level that LoadLevel loads.</summary>
    public static Action<int> buildLevel;
    internal static bool loading;
    internal static double time;
    internal static List<(double due, Action run)> pending = new List<(double, Action)>();

    public static void Log(string line)
    {
        if (!loading) Console.WriteLine($"{time:0.00}s {line}");
    }

    internal static void Schedule(float delay, Action run) => pending.Add((time + delay, run));

    internal static void Step(IEnumerator routine)
    {
        // A yield of anything but WaitForSeconds is due at once, so a coroutine started in Start
        // or Update resumes later that same frame, whereas Unity's yield null waits for the next
        // frame.
        if (routine.MoveNext()) Schedule(routine.Current is WaitForSeconds wait ? wait.seconds : 0, () => Step(routine));
    }

    internal static bool Call(object target, string name, object value = null)
    {
        var method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        return method != null;
    }

    /// <summary>One frame of the given seconds: Start where due, Update, then the due Invokes and coroutine steps.</summary>
    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        time += Time.deltaTime;
        var behaviours = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        foreach (var b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        foreach (var b in behaviours) Call(b, "Update");
        // Frame steps are floats: a due time within a hair of the clock counts as reached.
        var due = pending.Where(p => p.due <= time + 1e-5).ToList();
        foreach (var p in due)
        {
            pending.Remove(p);
            p.run();
        }
    }
}

public class Object
{
    public string name;
}

public class GameObject : Object
{
    internal static List<GameObject> all = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    public Transform transform { get; }
    public GameObject gameObject => this;
    public bool activeSelf => active;
    internal bool activeInHierarchy => ActiveUpTo(null);

    bool ActiveUpTo(GameObject root) => active && (this == root || transform.parent == null || transform.parent.gameObject.ActiveUpTo(root));
    bool Under(GameObject root) => this == root || transform.parent != null && transform.parent.gameObject.Under(root);

    public void SetActive(bool value)
    {
        if (active != value) Engine.Log(name + (value ? " shown" : " hidden"));
        active = value;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>() => all.Where(g => g.Under(this) && g.ActiveUpTo(this)).SelectMany(g => g.components.OfType<T>()).ToArray();

    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    public void SendMessage(string methodName, object value = null)
    {
        bool received = false;
        foreach (var component in components.ToList()) received |= Engine.Call(component, methodName, value);
        if (!received) Engine.Log($"SendMessage {methodName} has no receiver!");
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    bool on = true;

    public bool enabled
    {
        get => on;
        set { if (on != value && !(this is MonoBehaviour)) Engine.Log($"{gameObject.name} {GetType().Name} {(value ? "on" : "off")}"); on = value; }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void Invoke(string methodName, float time) => Engine.Schedule(time, () => Engine.Call(this, methodName));

    public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
}

public class Transform : Component
{
    Vector3 place;
    Quaternion turn;
    public Transform parent;

    /// <summary>
    /// Adds local positions up the parent chain and ignores parent rotation and scale, unlike
    /// Unity, which turns and scales the offset by its parents.
    /// </summary>
    public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

    public Vector3 localPosition
    {
        get => place;
        set { if (place != value) Engine.Log($"{gameObject.name} moved to {value}"); place = value; }
    }

    public Quaternion localRotation
    {
        get => turn;
        set { if (turn != value) Engine.Log($"{gameObject.name} turned to {value.eulerAngles}"); turn = value; }
    }

    public void LookAt(Vector3 worldPosition)
    {
        var d = worldPosition - position;
        // Writes pitch and yaw as the local rotation, so under a turned parent the result differs
        // from Unity, which sets the world rotation.
        localRotation = Quaternion.Euler(Degrees(position.y - worldPosition.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), Degrees(d.x, d.z), 0);
    }

    static float Degrees(float y, float x) => MathF.Atan2(y, x) * 180 / MathF.PI;
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => $"({x}, {y}, {z})";
}

public record struct Quaternion(Vector3 eulerAngles)
{
    public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));
}

public class Camera : Behaviour { }

public class Light : Behaviour { }

public class Collider : Component { }

public class Sprite : Object { }

public class AudioClip : Object { }

public enum AudioRolloffMode { Logarithmic, Linear }

public class AudioSource : Behaviour
{
    public AudioRolloffMode rolloffMode;

    public void PlayOneShot(AudioClip clip) => Engine.Log("sound " + clip?.name);
}

public static class Resources
{
    // The asset is a file of that path, any extension, under Resources/ beside the program.
    public static Object Load(string path, Type systemTypeInstance)
    {
        var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
        var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
        if (file == null) return null;
        // The object carries only the file's name and no content, unlike Unity, which loads the
        // asset's data.
        var asset = (Object)Activator.CreateInstance(systemTypeInstance);
        asset.name = Path.GetFileNameWithoutExtension(file);
        return asset;
    }

    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
}

/// <summary>Kept in memory for as long as the program runs.</summary>
public static class PlayerPrefs
{
    static Dictionary<string, object> values = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? (int)value : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static string GetString(string key) => values.TryGetValue(key, out var value) ? (string)value : "";
    public static void SetString(string key, string value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, Android, IPhonePlayer }

public static class Application
{
    public static int loadedLevel { get; private set; }
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

    /// <summary>Ends the current level's objects, Invokes and coroutines, then has the host build the new one.</summary>
    public static void LoadLevel(int index)
    {
        GameObject.all.Clear();
        Engine.pending.Clear();
        loadedLevel = index;
        Engine.loading = true;
        Engine.buildLevel?.Invoke(index);
        Engine.loading = false;
        Engine.Log($"level {index} loaded");
    }
}

public static class Time
{
    static float scale = 1;

    public static float deltaTime { get; internal set; }

    public static float timeScale
    {
        get => scale;
        set { if (scale != value) Engine.Log("time scale " + value); scale = value; }
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}
