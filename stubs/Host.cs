// Stand-in for the Unity engine's host: the frame loop, input, time, scene loading, and the plain
// components (text, sound, animation, renderer) that src/ calls. Sound and what is shown, hidden,
// destroyed or loaded are printed, standing in for the speaker and the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    // The scenes that LoadScene can build, by name.
    public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static readonly List<Object> destroyed = new List<Object>();
    internal static string sceneToLoad;
    static bool building;

    internal static void Report(string line)
    {
        if(!building) Console.WriteLine(line);
    }

    // One frame with these keys held: Start, one physics step, Update, then what was destroyed goes
    // and an asked-for scene is loaded.
    public static void Frame(params string[] keys)
    {
        Input.Hold(keys);
        foreach(var script in Scripts()){
            if(script.started) continue;
            script.started = true;
            Call(script, "Start");
        }
        Physics.Step();
        foreach(var script in Scripts()){
            if(script.enabled && script.gameObject.activeSelf) Call(script, "Update");
        }
        foreach(var gone in destroyed.Distinct().ToList()){
            if(gone is Component c) c.gameObject.components.Remove(c);
            else if(objects.Remove((GameObject)gone)) Report("destroyed " + gone.name);
        }
        destroyed.Clear();
        if(sceneToLoad != null) Load(sceneToLoad);
    }

    // Empties the scene, then builds the one registered under this name.
    public static void Load(string name)
    {
        Clear();
        Report("loaded " + name);
        building = true;
        try { scenes[name](); } finally { building = false; }
    }

    public static void Clear()
    {
        objects.Clear();
        destroyed.Clear();
        sceneToLoad = null;
        Physics.contacts.Clear();
        Input.Hold(new string[0]);
    }

    static List<MonoBehaviour> Scripts() => Active<MonoBehaviour>().Where(s => s.enabled).ToList();

    // The components of type T on active objects.
    internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

    // The scripts' messages are private, so they are found by name; a fault in one is printed and
    // the frame goes on, as in the engine.
    internal static void Call(MonoBehaviour script, string message, params object[] args)
    {
        var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { method?.Invoke(script, args); }
        catch(TargetInvocationException e) { Console.Error.WriteLine(script.GetType().Name + "." + message + ": " + e.InnerException.Message); }
    }
}

public static class Input
{
    static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();

    internal static void Hold(string[] keys)
    {
        before = held;
        held = new HashSet<string>(keys);
    }

    public static bool GetKey(string name) => held.Contains(name);
    public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
}

public static class Time
{
    public static float deltaTime => 0.02f;
}

public class Material : Object { }

public class MeshRenderer : Component
{
    public bool enabled = true;
    public Material material;
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    public bool isPlaying;

    public void Play()
    {
        isPlaying = true;
        Host.Report("sound " + clip?.name);
    }

    // Plays the clip from an object of its own, which the caller's going doesn't stop; clips here have
    // no length, so it stays.
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
    {
        var o = new GameObject("One shot audio");
        o.transform.position = position;
        var s = o.AddComponent<AudioSource>();
        s.clip = clip;
        s.Play();
    }
}

public class Animation : Component
{
    // The name of the clip playing.
    public string playing { get; private set; }
    public void Play(string animation) { playing = animation; }
}
