// Stand-in for the Unity engine's maths, input, time, saved settings, resources and scene calls, and plain
// stand-ins for its physics, renderer, audio and animation components: no rendering, sound or animation happens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        /// <summary>
        /// Exact equality here; Unity's Vector2 == also counts vectors within a small tolerance as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Inverse(Vector3 a) { return new Vector3(1 / a.x, 1 / a.y, 1 / a.z); }
        public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }

        // A critically damped spring towards target over about smoothTime seconds, one frame of Time.deltaTime.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, there is no maxSpeed limit and no step that stops the
            // result overshooting the target.
            float omega = 2 / smoothTime, x = omega * Time.deltaTime, decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector3 change = current - target, step = (currentVelocity + omega * change) * Time.deltaTime;
            currentVelocity = (currentVelocity - omega * step) * decay;
            return target + (change + step) * decay;
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// All four components are zero here, while Unity's identity has w = 1.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here whatever time passes, while Unity gives the real length of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        // Set by the start program: the fingers on the screen this frame.
        public static readonly List<Touch> touches = new List<Touch>();
        static Vector3 mouse;
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Vector3 mousePosition { get { return touches.Count > 0 ? mouse = new Vector3(touches[0].position.x, touches[0].position.y, 0) : mouse; } }
    }

    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        public static string path { get { return file; } set { file = value; values = null; } }

        static Dictionary<string, string> Values
        {
            get { return values ?? (values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>()); }
        }

        public static string GetString(string key) { return Values.TryGetValue(key, out var value) ? value : ""; }
        public static int GetInt(string key) { return int.TryParse(GetString(key), out var value) ? value : 0; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            // Written to the file on every set here, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            Values[key] = value;
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Resources
    {
        // The files of src/Assets/Resources/<path>, copied beside the build, as sprites sorted by name.
        public static T[] LoadAll<T>(string path) where T : Sprite, new()
        {
            return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path)).OrderBy(f => f)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f), texture = new Texture2D { name = Path.GetFileNameWithoutExtension(f) } }).ToArray();
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Engine.scene; } }
        public static void LoadLevel(string name) { Engine.sceneToLoad = name; }
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HideInInspector : Attribute { }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { public Texture2D texture; }
    public class Material : Object { public Color color; public Texture mainTexture; }
    public class AudioClip : Object { }
    public class MeshRenderer : Component { public Material material = new Material(); }
    public class TextMesh : Component { public string text; }
    public class Animator : Component { public void SetTime(double time) { } }

    public class Camera : Component
    {
        /// <summary>
        /// The first live Camera component here, while Unity returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Engine.components.OfType<Camera>().FirstOrDefault(Engine.Live); } }
    }

    public class AudioSource : Component
    {
        public AudioClip clip, lastPlayed;
        public bool loop;
        public float volume = 1;
        public void Play() { lastPlayed = clip; }
        public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation, useGravity = true;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 HalfSize() { return Vector3.zero; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize() { return Vector3.Scale(size, transform.lossyScale) * 0.5f; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfSize() { return transform.lossyScale * radius; }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.scene }; }
        public static void LoadScene(string name) { Engine.sceneToLoad = name; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public Sprite sprite; }
    public class InputField : Component { public string text = ""; }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls;
            public void AddListener(Action call) { calls += call; }
            public void Invoke() { calls?.Invoke(); }
        }
    }
}
