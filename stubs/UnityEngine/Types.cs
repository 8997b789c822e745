// Stand-in for the Unity engine's value types and services (not the engine): maths, time, prefs, resources,
// and components that keep what the scripts set (audio, animator, renderer, camera) and draw or play nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    /// <summary>Kept as its Euler angles: a plain stand-in, enough to set, copy and read rotations.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
        public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size, unlike Unity, which reports the current window or display.
        /// </summary>
        public static int width = 1400, height = 800;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }

    /// <summary>A key to value map, kept between runs by the host.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values = new Dictionary<string, string>();

        static string Get(string key, char type) { return values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetInt(string key, int value) { values[key] = "i:" + value; }
        public static void SetFloat(string key, float value) { values[key] = "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = "s:" + value; }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class AudioClip : Object { }

    /// <summary>Reads Resources/&lt;path&gt;.json beside the build: text for a TextAsset, fields for a ScriptableObject.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            T asset = new T { name = Path.GetFileName(path) };
            if (asset is TextAsset text) text.text = File.ReadAllText(file);
            else JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            return asset;
        }
    }

    /// <summary>Fills public fields through System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json also fills public properties here, unlike Unity's JsonUtility, which
        /// serializes fields only.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }

        public static void FromJsonOverwrite(string json, object target)
        {
            object read = JsonSerializer.Deserialize(json, target.GetType(), options);
            using (JsonDocument doc = JsonDocument.Parse(json))
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    FieldInfo f = target.GetType().GetField(p.Name);
                    if (f != null) f.SetValue(target, f.GetValue(read));
                }
        }
    }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    /// <summary>Keeps the parameters and triggers the scripts set.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays true until ResetTrigger is called; in Unity a transition that uses it
        /// also clears it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
    }

    public class ParticleSystem : Component { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Only the tag and an active GameObject are checked; Unity's Camera.main also requires the
        /// camera to be enabled.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    /// <summary>IMGUI: a Button is true when a click the host queued lies inside its rect; Label and DrawTexture
    /// keep what was drawn for the host to show.</summary>
    public static class GUI
    {
        internal static readonly List<Vector2> clicks = new List<Vector2>();
        internal static List<string> drawn = new List<string>();
        static List<string> drawing = new List<string>();

        internal static void Begin() { drawing = new List<string>(); }

        internal static void End()
        {
            drawn = drawing;
            clicks.Clear();
        }

        /// <summary>
        /// True for any click queued since the last End that lies inside the rect, with the style
        /// ignored; Unity's Button needs the mouse pressed and released on the control.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) { return clicks.Any(position.Contains); }

        public static void Label(Rect position, string text, GUIStyle style) { drawing.Add(text); }

        public static void DrawTexture(Rect position, Texture image) { drawing.Add("[" + (image == null ? "" : image.name) + "]"); }
    }
}
