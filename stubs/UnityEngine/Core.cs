// Stand-in for the core of the Unity engine (UnityEngine): objects, components, transforms, maths,
// time, input, PlayerPrefs and the platform, with only the members that src/ calls. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static GameObject Instantiate(GameObject original) => original.Clone();
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = original.Clone();
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Send(this, methodName, value == null ? Engine.None : new[] { value }))
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
        internal GameObject Clone()
        {
            var clone = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            clone.components.Clear();
            // Each component is copied field by field, so a field that points at one of the
            // original's own objects still points there. Unity's Instantiate instead redirects
            // such references to the copy.
            foreach (var component in components) clone.components.Add(component.CloneTo(clone));
            clone.transform = clone.GetComponent<Transform>();
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal virtual Component CloneTo(GameObject owner)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal override Component CloneTo(GameObject owner)
        {
            var clone = (MonoBehaviour)base.CloneTo(owner);
            clone.started = false;
            return clone;
        }
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        /// <summary>
        /// There are no parents here, so localPosition is always the world position. In Unity it is
        /// relative to the parent.
        /// </summary>
        public Vector3 localPosition { get => position; set => position = value; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        N.Quaternion q;
        public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };
        // Unity turns about z, then x, then y: the same order as yaw (y), pitch (x), roll (z).
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180) };
        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), rotation.q);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame is a fixed 0.02 s scaled by timeScale. In Unity, deltaTime follows the real
        /// frame time.
        /// </summary>
        public static float deltaTime => Engine.Step * timeScale;
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed 0 gives the same sequence on every run unless InitState is called. Unity
        /// seeds its generator differently at each start.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)(random.Next() / (double)(int.MaxValue - 1)) * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process and are lost when it exits, unlike Unity,
        /// which saves them on the device.
        /// </summary>
        internal static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static bool down, up;
        internal static KeyCode? key;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// GetKey is true only in the frame the key was given, the same as GetKeyDown. In Unity,
        /// GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode k) => key == k;
        public static bool GetKeyDown(KeyCode k) => key == k;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1080 by 1920 until something sets it, while Unity reports the
        /// device's real resolution.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        /// <summary>
        /// The platform, the editor flag and the identifier are fixed values here. In Unity they
        /// come from the build and the device.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string identifier => "com.example.lanes";
        public static string persistentDataPath { get; internal set; } = "";
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame { }
}
