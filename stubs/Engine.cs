// Stands in for the Unity engine so that the scripts run here: a scene of objects, the frame loop
// (Engine.Frame) and the engine's services, each doing the little that the scripts ask of it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static T Instantiate<T>(T original) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        var copy = Copy(original as GameObject, null, map);
        foreach (var script in map.Values.OfType<MonoBehaviour>())
            foreach (var field in script.GetType().GetFields(Engine.Members))
                if (field.GetValue(script) is Object value && map.TryGetValue(value, out var twin))
                    field.SetValue(script, twin);
        // This stub always activates the copy, unlike Unity, which gives the copy the original's
        // active state.
        copy.SetActive(true);
        return copy as T;
    }

    private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(original.name);
        map[original] = copy;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.SetParent(parent, false);
        copy.SetActive(original.activeSelf);
        foreach (var component in original.components.Skip(1)) // all but its transform
            map[component] = copy.Attach((Component)component.MemberwiseClone());
        foreach (var child in Engine.Children(original))
            Copy(child, copy.transform, map);
        return copy;
    }

    /// <summary>
    /// The object and its children are removed at once, whereas Unity destroys them at the end of
    /// the frame. A component passed here throws on the cast, whereas Unity would remove only that
    /// component.
    /// </summary>
    public static void Destroy(Object obj)
    {
        Engine.Objects.Remove((GameObject)obj);
        foreach (var child in Engine.Children((GameObject)obj))
            Destroy(child);
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<RectTransform>();
        Engine.Objects.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new() => Attach(new T());

    internal T Attach<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) => activeSelf = value;
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { }

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invocations.Add(new Engine.Invocation(this, methodName, repeatRate) { Due = Engine.Now + time });
}

public class Transform : Component
{
    public Transform parent;

    public Vector3 localPosition;

    public float scale = 1;

    private float worldScale => parent == null ? scale : parent.worldScale * scale;

    public Vector3 position => parent == null ? localPosition : parent.position + localPosition * parent.worldScale;

    public void Translate(Vector3 translation) => localPosition = localPosition + translation;

    // Keeps localPosition: worldPositionStays is false wherever the scripts call it.
    public void SetParent(Transform p, bool worldPositionStays) => parent = p;
}

public class RectTransform : Transform
{
    public Vector3 anchoredPosition { set => localPosition = value; }
}

public static class Engine
{
    public static readonly List<GameObject> Objects = new();

    internal static readonly List<Invocation> Invocations = new();

    internal static double Now;

    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal record Invocation(MonoBehaviour Target, string Method, float Rate)
    {
        public double Due;
    }

    internal static List<GameObject> Children(GameObject parent) => Objects.Where(o => o.transform.parent == parent.transform).ToList();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Now += deltaTime;
        foreach (var behaviour in Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Call(behaviour, "Update");
        }
        foreach (var invocation in Invocations.Where(i => i.Due <= Now).ToList())
        {
            if (invocation.Rate > 0)
                invocation.Due += invocation.Rate;
            else
                Invocations.Remove(invocation);
            Call(invocation.Target, invocation.Method);
        }
    }

    private static void Call(MonoBehaviour target, string method) => target.GetType().GetMethod(method, Members)?.Invoke(target, null);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0, 1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public class Camera : Behaviour
{
    /// <summary>
    /// The stub takes the first object that has a Camera, active or not, whereas Unity's main
    /// camera is the first enabled one tagged MainCamera.
    /// </summary>
    public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
}

public static class Time
{
    public static float deltaTime;
}

public static class Random
{
    private static readonly System.Random Generator = new();

    public static int Range(int minInclusive, int maxExclusive) => Generator.Next(minInclusive, maxExclusive);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static string productName { get; set; } = "";

    /// <summary>
    /// The stub only prints the address; Unity opens it.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
}

public static class PlayerPrefs
{
    private static readonly Dictionary<string, object> Prefs = new();

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

    public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);

    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

    public static void SetInt(string key, int value) => Prefs[key] = value;

    public static void SetFloat(string key, float value) => Prefs[key] = value;

    public static void SetString(string key, string value) => Prefs[key] = value;

    public static void DeleteAll() => Prefs.Clear();

    private static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out var value) && value is T found ? found : defaultValue;
}

// The settings server: the host fills Values with its answers.
public static class RemoteSettings
{
    public static readonly Dictionary<string, string> Values = new();

    public static event Action Updated;

    /// <summary>
    /// The stub raises Updated at once, whereas Unity fetches the settings from the server and
    /// raises the event when the answer arrives.
    /// </summary>
    public static void ForceUpdate() => Updated?.Invoke();

    public static bool GetBool(string key, bool defaultValue) => Get(key, defaultValue);

    public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);

    public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);

    public static string GetString(string key, string defaultValue) => Get(key, defaultValue);

    private static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public float time;

    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;

    public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound " + clip.name);
}

public class Animator : Behaviour
{
    public void SetTrigger(string trigger) => Console.WriteLine(gameObject.name + " animates " + trigger);
}

public class CanvasGroup : Component
{
    public bool blocksRaycasts = true;
}
