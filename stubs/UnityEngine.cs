// Stand-in for the Unity engine: what src/ and the start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class SerializeField : Attribute { }

public enum Space { World, Self }

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Mathf
{
    public static float Min(float a, float b) => Math.Min(a, b);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    /// <summary>
    /// A zero vector gives NaN components here, while Unity returns the zero vector.
    /// </summary>
    public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    N.Quaternion q;

    Quaternion(N.Quaternion q) => this.q = q;

    public static Quaternion identity => new(N.Quaternion.Identity);
    public static Quaternion Euler(Vector3 e) => YawPitchRoll(e * (MathF.PI / 180));
    public static Quaternion LookRotation(Vector3 f) => YawPitchRoll(new Vector3(-MathF.Asin(f.y), MathF.Atan2(f.x, f.z), 0));
    static Quaternion YawPitchRoll(Vector3 r) => new(N.Quaternion.CreateFromYawPitchRoll(r.y, r.x, r.z));
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, t));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);

    public static Vector3 operator *(Quaternion r, Vector3 v)
    {
        var p = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
        return new(p.X, p.Y, p.Z);
    }
}

public static class Time
{
    public static float time, deltaTime;
}

// Set by the host for one frame ("Mouse1": mouse button 1).
public static class Input
{
    public static Vector3 mousePosition;
    public static HashSet<string> pressed = new();
    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
    public static bool GetMouseButtonDown(int button) => pressed.Contains("Mouse" + button);
}

public class Object
{
    internal static List<GameObject> scene = new();
    public string name;

    /// <summary>
    /// Here the clone is in the scene even when the original is inactive, and it has no children.
    /// Unity keeps the original's active state and clones its children too.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name);
        clone.components.AddRange(original.components.Skip(1).Select(c => (Component)c.MemberwiseClone()));
        clone.components.ForEach(c => c.gameObject = clone);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    /// <summary>
    /// Here removal is immediate and no OnDestroy runs. Unity destroys the object at the end of the
    /// frame and calls OnDestroy.
    /// </summary>
    public static void Destroy(GameObject obj) => scene.Remove(obj);
    public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Component => scene.SelectMany(o => o.components).OfType<T>().ToArray();
}

public class Component : Object
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public GameObject gameObject;
    internal bool started;

    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    /// <summary>
    /// Here only this component is called, and a missing method is ignored. Unity's SendMessage
    /// calls every MonoBehaviour on the object and by default logs an error when none has the
    /// method.
    /// </summary>
    public void SendMessage(string methodName, params object[] value) => GetType().GetMethod(methodName, Members)?.Invoke(this, value);
    public void SetField(string fieldName, object value) => GetType().GetField(fieldName, Members).SetValue(this, value);
}

public class MonoBehaviour : Component { }

public class GameObject : Object
{
    internal List<Component> components = new();
    public Transform transform;
    public string tag;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        components.Add(new T { gameObject = this });
        return (T)components.Last();
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public bool CompareTag(string tag) => this.tag == tag;
    public static GameObject Find(string name) => scene.FirstOrDefault(o => o.name == name);

    // Inactive (a prefab): out of the scene.
    public void SetActive(bool value)
    {
        scene.Remove(this);
        if (value)
        {
            scene.Add(this);
        }
    }
}

// Sets world values on roots only.
public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    Quaternion localRotation = Quaternion.identity;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = value;
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = value;
    }

    public Vector3 forward => rotation * new Vector3(0, 0, 1);

    public void Rotate(Vector3 eulers, Space relativeTo)
    {
        var r = Quaternion.Euler(eulers);
        localRotation = relativeTo == Space.Self ? localRotation * r : r * localRotation;
    }
}

public class Collider : Component
{
    public Vector3 size;

    internal bool Covers(Vector3 point, Vector3 margin = default)
    {
        var d = point - transform.position;
        var s = (size + margin) * 0.5f;
        return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
}

public class AudioSource : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
}

public struct Ray
{
    public Vector3 origin;
}

public struct RaycastHit
{
    public Vector3 point;
}

// Looks straight down.
public class Camera : Component
{
    /// <summary>
    /// Any camera counts here. Unity returns the first enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main => FindObjectOfType<Camera>();
    public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = transform.position + new Vector3(pos.x, 0, pos.y) };
}

public static class Physics
{
    /// <summary>
    /// Here the ray always points straight down from its origin, since Ray has no direction. Unity
    /// casts along ray.direction.
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        var o = ray.origin;
        var tops = Object.FindObjectsOfType<Collider>().Where(c => c.Covers(new Vector3(o.x, c.transform.position.y, o.z)))
            .Select(c => c.transform.position.y + c.size.y / 2).Where(top => top <= o.y && o.y - top <= maxDistance).ToArray();
        hitInfo = new RaycastHit { point = new Vector3(o.x, tops.DefaultIfEmpty().Max(), o.z) };
        return tops.Length > 0;
    }
}

public static class Engine
{
    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        var objects = Object.scene.ToArray();
        var fresh = objects.SelectMany(o => o.components).Where(c => !c.started).ToList();
        fresh.ForEach(c => c.SendMessage("Awake"));
        fresh.ForEach(c => c.started = true);
        fresh.ForEach(c => c.SendMessage("Start"));
        foreach (var c in objects.SelectMany(o => o.components.ToArray()).Where(c => Object.scene.Contains(c.gameObject)))
        {
            c.SendMessage("Update");
        }
        foreach (var body in Object.FindObjectsOfType<Rigidbody>())
        {
            body.transform.position += body.velocity * deltaTime;
            var box = body.GetComponent<Collider>();
            var other = Object.FindObjectsOfType<Collider>().FirstOrDefault(c => c != box && c.Covers(box.transform.position, box.size));
            if (other != null)
            {
                body.gameObject.components.ForEach(c => c.SendMessage("OnTriggerEnter", other));
            }
        }
        Input.pressed.Clear();
    }
}
