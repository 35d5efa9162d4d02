// Stand-in for UnityEngine, not Unity: the members that the game and the example call, working in plain .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 zero => new Vector2(0, 0);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float k) => Scale(a, new Vector3(k, k, k));
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt(Math.Pow(a.x - b.x, 2) + Math.Pow(a.y - b.y, 2) + Math.Pow(a.z - b.z, 2));
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Random
{
    private static readonly System.Random random = new System.Random();
    public static float value => (float)random.NextDouble();
    public static int Range(int min, int max) => min + (int)((max - min) * random.NextDouble());
}

public static class Time
{
    public static float deltaTime;
}

public enum KeyCode { Escape }

public enum TouchPhase { Began, Moved, Ended }

public struct Touch
{
    public Vector2 position;
    public TouchPhase phase;
}

public static class Input
{
    internal static Touch[] touches = [];
    internal static bool back;
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int index) => touches[index];
    /// <summary>
    /// The key is ignored: every key reads as the host's back flag, unlike Unity, which checks the
    /// given key.
    /// </summary>
    public static bool GetKeyDown(KeyCode key) => back;
}

public static class Application
{
    public static void Quit()
    {
        Console.WriteLine("Application.Quit");
        Engine.quit = true;
    }
}

public class Object
{
    public virtual string name { get; set; }

    // Fresh components, public fields copied; references into the tree point at the copies.
    public static Object Instantiate(Object original)
    {
        var copies = new Dictionary<object, object>();
        var copy = ((GameObject)original).Copy(null, copies);
        foreach (var (from, to) in copies.Where(pair => pair.Key is Component))
        {
            foreach (var field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var value = field.GetValue(from);
                field.SetValue(to, value != null && copies.TryGetValue(value, out var inCopy) ? inCopy : value);
            }
        }
        copy.name += "(Clone)";
        copy.transform.localPosition = ((GameObject)original).transform.position;
        return copy;
    }

    /// <summary>
    /// Takes the object out of the tree at once, unlike Unity, which destroys it after the current
    /// Update loop.
    /// </summary>
    public static void Destroy(Object obj) => ((GameObject)obj).transform.Detach();
}

public class GameObject : Object
{
    public bool activeSelf { get; private set; } = true;
    public readonly Transform transform;
    internal readonly List<Component> components = [];

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.roots.Add(transform);
    }

    public bool activeInHierarchy => activeSelf && transform.parent?.gameObject.activeInHierarchy != false;

    /// <summary>
    /// Only sets the flag, whereas Unity also runs OnEnable or OnDisable here.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    /// <summary>
    /// Awake waits for the next Engine.Frame, unlike Unity, which runs it inside AddComponent on an
    /// active object.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    private Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    internal GameObject Copy(Transform parent, Dictionary<object, object> copies)
    {
        var copy = new GameObject(name) { activeSelf = activeSelf };
        copy.transform.parent = parent;
        copies[this] = copy;
        copies[transform] = copy.transform;
        foreach (var component in components.Skip(1))
        {
            copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
        }
        foreach (Transform child in transform)
        {
            child.gameObject.Copy(copy.transform, copies);
        }
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public Collider2D collider2D => GetComponent<Collider2D>();

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

// World position = parent's + local: a parent's rotation and scale don't move its children.
public class Transform : Component, IEnumerable
{
    public Vector3 localPosition, localScale = Vector3.one, eulerAngles;
    internal readonly List<Transform> children = [];
    private Transform parentTransform;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Vector3 lossyScale => Vector3.Scale(parent?.lossyScale ?? Vector3.one, localScale);

    public Transform parent
    {
        get => parentTransform;
        set
        {
            var world = position;
            Detach();
            parentTransform = value;
            (value?.children ?? Engine.roots).Add(this);
            position = world;
        }
    }

    internal void Detach() => (parentTransform?.children ?? Engine.roots).Remove(this);

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class WaitForSeconds(float seconds)
{
    public readonly float seconds = seconds;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
    private readonly Dictionary<IEnumerator, float> routines = [];

    public static void print(object message) => Console.WriteLine(message);

    public void StartCoroutine(IEnumerator routine)
    {
        routines.Remove(routine);
        if (routine.MoveNext())
        {
            routines[routine] = (routine.Current as WaitForSeconds)?.seconds ?? 0;
        }
    }

    /// <summary>
    /// Coroutines on an inactive object wait and resume when it is active again, unlike Unity,
    /// which stops them when the object is deactivated.
    /// </summary>
    internal void RunCoroutines(float seconds)
    {
        foreach (var routine in routines.Keys.ToList())
        {
            if ((routines[routine] -= seconds) <= 0)
            {
                StartCoroutine(routine);
            }
        }
    }

    internal void Call(string method) =>
        GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(this, null);
}

public class Camera : Behaviour
{
    /// <summary>
    /// The screen is fixed at 1280×720 and the view is always orthographic, unlike Unity's real
    /// screen size and camera settings; at size 5 a unit is 72 pixels.
    /// </summary>
    private const float width = 1280, height = 720;
    public static Camera main;
    public float orthographicSize = 5;
    private float unit => height / (2 * orthographicSize);

    /// <summary>
    /// The newest Camera becomes main, unlike Unity, which finds an enabled camera tagged
    /// MainCamera.
    /// </summary>
    public Camera()
    {
        main = this;
    }

    public Vector3 ViewportToWorldPoint(Vector3 point) => ScreenToWorldPoint(new Vector3(point.x * width, point.y * height, point.z));

    public Vector3 ScreenToWorldPoint(Vector3 point) =>
        transform.position + new Vector3((point.x - width / 2) / unit, (point.y - height / 2) / unit, point.z);

    public Vector3 WorldToScreenPoint(Vector3 point) =>
        new Vector3((point.x - transform.position.x) * unit + width / 2, (point.y - transform.position.y) * unit + height / 2, 0);
}

// A box of one unit at world scale.
public class Collider2D : Behaviour
{
    internal bool Holds(Vector2 point) =>
        Math.Abs(point.x - transform.position.x) * 2 < Math.Abs(transform.lossyScale.x)
        && Math.Abs(point.y - transform.position.y) * 2 < Math.Abs(transform.lossyScale.y);
}

public static class Physics2D
{
    public static Collider2D OverlapPoint(Vector2 point) => Engine.All()
        .Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider2D>())
        .Where(c => c != null && c.enabled && c.Holds(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public int sortingOrder;
}

public class Animator : Behaviour
{
    public HashSet<string> triggers { get; } = [];
    public void SetTrigger(string name) => triggers.Add(name);
    public void ResetTrigger(string name) => triggers.Remove(name);
}

public class AudioClip : Object
{
}

// The placeholder clips are empty: a clip that doesn't loop ends at once.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop, mute;
    public bool isPlaying { get; private set; }

    public void Play()
    {
        Console.WriteLine($"♪ {name}: {clip?.name}{(mute ? " (muted)" : "")}");
        isPlaying = loop;
    }

    public void Stop()
    {
        if (isPlaying)
        {
            Console.WriteLine($"♪ {name} stops");
        }
        isPlaying = false;
    }
}

// Loads from the Resources folder beside the program; a clip is named by its path.
public static class Resources
{
    public static T Load<T>(string path) where T : Object, new()
    {
        var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
        return Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0 ? new T { name = path } : null;
    }
}

public static class PlayerPrefs
{
    private const string FileName = "PlayerPrefs.txt";
    private static Dictionary<string, string> saved;

    private static Dictionary<string, string> values => saved ??= File.Exists(FileName)
        ? File.ReadAllLines(FileName).Select(line => line.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : [];

    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
    public static string GetString(string key) => values.GetValueOrDefault(key, string.Empty);
    public static void SetInt(string key, int value) => values[key] = value.ToString();
    public static void SetString(string key, string value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
    /// <summary>
    /// Nothing reaches the file until Save, unlike Unity, which also writes on quit.
    /// </summary>
    public static void Save() => File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value));
}

// Not in Unity: the host's part, running frames as Unity's player loop does.
public static class Engine
{
    public static readonly List<Transform> roots = [];
    public static bool quit;

    public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

    private static IEnumerable<GameObject> Tree(Transform root) => root.children.ToList().SelectMany(Tree).Prepend(root.gameObject);

    public static void SetInput(Touch[] touches, bool back) => (Input.touches, Input.back) = (touches, back);

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds;
        Each(b => !b.awoken, b => { b.awoken = true; b.Call("Awake"); });
        Each(b => !b.started && b.enabled, b => { b.started = true; b.Call("Start"); });
        Each(b => b.started && b.enabled, b => b.Call("Update"));
        Each(b => true, b => b.RunCoroutines(seconds));
        SetInput([], false);
    }

    private static void Each(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> action)
    {
        foreach (var behaviour in All().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
        {
            if (behaviour.gameObject.activeInHierarchy && when(behaviour))
            {
                action(behaviour);
            }
        }
    }

    public static void Clear()
    {
        roots.Clear();
        quit = false;
    }
}
