// Stand-in for Unity's rendering, camera, audio, animation, particle, 2D physics, UI rectangle and
// texture components (UnityEngine), with only the members that src/ calls. Art is a blank
// placeholder: a sprite is a name and a size, and the screen that ReadPixels reads is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public readonly Vector2 size;
        public Sprite(string name, Vector2 size) { this.name = name; this.size = size; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Bounds bounds => new Bounds { size = new Vector3(sprite.size.x * transform.localScale.x, sprite.size.y * transform.localScale.y, 0) };
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public sealed class AudioClip : Object
    {
        public readonly float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        double oneShotEnd;
        public bool isPlaying => enabled && (loop || Engine.realTime < oneShotEnd);
        public void PlayOneShot(AudioClip clip)
        {
            if (enabled) oneShotEnd = Math.Max(oneShotEnd, Engine.realTime + clip.length);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>Host data, as an animation clip holds it: the method that a state's clip calls, and when.</summary>
        public readonly Dictionary<string, (string method, float time)> events = new Dictionary<string, (string, float)>();
        public string state { get; private set; }
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            if (events.TryGetValue(stateName, out var e))
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>()) behaviour.Invoke(e.method, e.time);
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1, startLifetime = 1;
    }

    public class Collider2D : Behaviour { }

    /// <summary>A box centred on the object's position, scaled by its localScale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>A rectangle in screen points.</summary>
    public class RectTransform : Component
    {
        public Rect rect;
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) => rect.rect.Contains(screenPoint);
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
        // The stand-in screen is blank, so what is read is black.
        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels);
        public void Apply() { }
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }
}
