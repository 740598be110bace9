// A plain stand-in for the Unity engine: only the members that the game's scripts and its host call.
// No renderer, no gravity, no collisions between solid bodies. Engine.Frame plays one frame;
// SceneManager.LoadScene builds a scene that the host put in Engine.scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static List<GameObject> objects = new();
    public static Dictionary<string, Action> scenes = new();
    private static HashSet<(Collider, Collider)> touching = new();

    internal static List<T> Live<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

    private static void Send(string message, Func<MonoBehaviour, bool> when)
    {
        foreach (MonoBehaviour script in Live<MonoBehaviour>())
        {
            if (script.enabled && script.gameObject.inScene && when(script))
            {
                script.started = true;
                script.Send(message);
            }
        }
    }

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Input.down = Input.next;
        Input.next = null;
        Send("Start", script => !script.started);
        Send("Update", script => script.started);
        foreach (Rigidbody body in Live<Rigidbody>())
        {
            // Bodies move only by their velocity, with no gravity or drag, unlike a Unity
            // Rigidbody.
            body.transform.position += body.velocity * Time.deltaTime;
        }
        List<Collider> colliders = Live<Collider>();
        foreach (Collider trigger in colliders.Where(c => c.isTrigger))
        {
            foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject))
            {
                if (!trigger.bounds.Intersects(other.bounds))
                {
                    touching.Remove((trigger, other));
                }
                else if (touching.Add((trigger, other)) && trigger.gameObject.inScene && other.gameObject.inScene)
                {
                    // Unlike Unity, neither object needs a Rigidbody, and only the trigger's own
                    // scripts get OnTriggerEnter, not the other collider's.
                    trigger.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnTriggerEnter", other));
                }
            }
        }
    }
}

public class Object
{
    public string name;

    /// <summary>
    /// Removes a GameObject at once, unlike Unity, which destroys it at the end of the frame. A
    /// component passed here is left in place.
    /// </summary>
    public static void Destroy(Object obj) => Engine.objects.Remove(obj as GameObject);

    // Copies the tag, layer and components (with their field values) into a new, active object.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // Unlike Unity, the copy keeps the original's name without "(Clone)", is active even when
        // the original is not, and ignores the rotation.
        GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
        foreach (Component component in original.components.Where(c => !(c is Transform)))
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    internal bool inScene => activeSelf && Engine.objects.Contains(this);

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// A tag that no object uses gives an empty array here, while Unity throws for a tag that is
    /// not defined.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    // Unity calls a script's messages by name, private ones too.
    internal void Send(string message, params object[] args)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : this;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion
{
    /// <summary>
    /// All zero here, unlike Unity's identity, whose w is 1.
    /// </summary>
    public static Quaternion identity;
}

public struct Bounds
{
    public Vector3 center, size;

    public Vector3 min => center - size * 0.5f;
    public Vector3 max => center + size * 0.5f;

    // How far apart the two boxes are along each axis: 0 where they overlap.
    private Vector3 Gap(Bounds other)
    {
        Vector3 a = other.min - max, b = min - other.max;
        return new Vector3(Math.Max(0f, Math.Max(a.x, b.x)), Math.Max(0f, Math.Max(a.y, b.y)), Math.Max(0f, Math.Max(a.z, b.z)));
    }

    public bool Intersects(Bounds other) => Gap(other).magnitude == 0f;

    public float SqrDistance(Vector3 point) => (float)Math.Pow(Gap(new Bounds { center = point }).magnitude, 2);
}

public struct Color
{
    public float r, g, b, a;
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public enum KeyCode { Space }

public enum ForceMode { Impulse }

public static class Time
{
    public static float deltaTime;
    public static float timeScale = 1f;
}

public static class Mathf
{
    public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
}

public static class Random
{
    private static System.Random random = new System.Random();

    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Input
{
    internal static KeyCode? next, down;

    // The host presses a key for the next frame.
    public static void Press(KeyCode key) => next = key;

    public static bool GetKeyDown(KeyCode key) => down == key;
}

public class Light : Behaviour
{
    public float intensity;
}

public class Material
{
    private Dictionary<string, float> floats = new();

    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats[name];
}

public static class RenderSettings
{
    public static Material skybox;
}

// A box of the given size around its object's position.
public class Collider : Component
{
    public bool isTrigger;
    public Vector3 size = new Vector3(1f, 1f, 1f);
    public Bounds bounds => new Bounds { center = transform.position, size = size };
}

public class Rigidbody : Component
{
    public float mass = 1f;
    public Vector3 velocity;

    public void AddForce(Vector3 force, ForceMode mode) => velocity += force * (1f / mass);
}

public static class Physics
{
    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
    {
        return Engine.Live<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.bounds.SqrDistance(position) <= radius * radius).ToArray();
    }
}

public class ParticleSystem : Component
{
    private bool emitting, looping = true;

    /// <summary>
    /// Stays true once played, unlike Unity, where a non-looping system stops playing when it
    /// finishes.
    /// </summary>
    public bool isPlaying { get; private set; }
    public EmissionModule emission => new EmissionModule { system = this };
    public MainModule main => new MainModule { system = this };

    public void Play() => isPlaying = true;

    // The modules write through to their system, as in Unity.
    public struct EmissionModule
    {
        internal ParticleSystem system;
        public bool enabled { get => system.emitting; set => system.emitting = value; }
    }

    public struct MainModule
    {
        internal ParticleSystem system;
        public bool loop { get => system.looping; set => system.looping = value; }
    }
}
