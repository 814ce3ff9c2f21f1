// Stand-in for the Unity engine, which can't run here: the objects, components and math of UnityEngine
// that src/ calls, written from what the scripts use. Host.cs plays the engine's own part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;

    public static void Destroy(Object obj) { Host.destroyed.Add(obj); }

    // A copy of the GameObject with copies of its components, placed and turned as asked, active.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy keeps the original's name and gets no children. Unity instead appends (Clone)
        // to the name and copies the whole hierarchy. The copy also starts active even when the
        // original is inactive, whereas a Unity clone keeps the original's active state.
        var copy = new GameObject(original.name);
        copy.components.Clear();
        foreach(var c in original.components){
            copy.components.Add(c.Copy(copy));
        }
        copy.transform = copy.GetComponent<Transform>();
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public void SetActive(bool value)
    {
        if(value == activeSelf) return;
        activeSelf = value;
        var text = GetComponent<UI.Text>();
        Host.Report((value ? "shown " : "hidden ") + name + (value && text != null ? ": " + text.text : ""));
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

    public static GameObject Find(string name) { return Host.objects.FirstOrDefault(o => o.activeSelf && o.name == name); }

    public static GameObject FindWithTag(string tag) { return Host.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag); }
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool started;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

    internal Component Copy(GameObject owner)
    {
        // Fields are copied shallowly, so one that points at the original object or its components
        // still points there. Unity's Instantiate redirects such references to the copy.
        var c = (Component)MemberwiseClone();
        c.gameObject = owner;
        c.started = false;
        return c;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }

public class Transform : Component
{
    public Vector3 position;
    Quaternion turn = new Quaternion(0, 0, 0, 1);

    // Normalised on the way in, since the scripts write raw components; a zero quaternion is the identity.
    public Quaternion rotation
    {
        get => turn;
        set
        {
            float n = MathF.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
            turn = n == 0 ? new Quaternion(0, 0, 0, 1) : new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n);
        }
    }
    public Vector3 forward => turn * new Vector3(0, 0, 1);
    public Vector3 up => turn * new Vector3(0, 1, 0);
    public Vector3 eulerAngles => turn.eulerAngles;

    public void Rotate(float x, float y, float z) { rotation = turn * Quaternion.Euler(x, y, z); }

    public void LookAt(Transform target)
    {
        var d = target.position - position;
        rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
    }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    internal float this[int i]
    {
        get => i == 0 ? x : i == 1 ? y : z;
        set { if(i == 0) x = value; else if(i == 1) y = value; else z = value; }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    public static Vector3 operator *(float f, Vector3 a) => a * f;
    public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    // Degrees, turned about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

    static Quaternion Axis(float ax, float ay, float az, float degrees)
    {
        float s = MathF.Sin(degrees * MathF.PI / 360);
        return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(degrees * MathF.PI / 360));
    }

    public Vector3 eulerAngles => new Vector3(
        Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
        Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
        Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

    static float Degrees(float radians) { float d = radians * 180 / MathF.PI; return d < 0 ? d + 360 : d; }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        var t = 2 * Cross(u, v);
        return v + q.w * t + Cross(u, t);
    }

    static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}
