// Stand-in for the game engine's values, settings and parts (UnityEngine): vectors and colours, time,
// application and screen settings, camera, animator, renderer, audio, saved player prefs and scene loading.
// Parts keep their state so it can be read; none of them draws or plays anything.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine {

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public override string ToString() { return string.Format("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
    }

    public static class Mathf {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Time {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        /// <summary>
        /// Always timeScale / 30, as if every frame took a thirtieth of a second; in Unity,
        /// deltaTime is the measured length of the last frame, scaled by timeScale.
        /// </summary>
        public static float deltaTime { get { return timeScale / 30f; } }
    }

    public static class Application {
        public static bool runInBackground;
        public static int targetFrameRate;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "garage-save");
        /// <summary>
        /// Only writes the URL to the engine log, where tests look for it; Unity opens it in the
        /// system browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("OpenURL " + url); }
    }

    public static class Screen {
        public static int width = 1280, height = 720, sleepTimeout;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class QualitySettings {
        public static int antiAliasing;
    }

    public static class Debug {
        public static void Log(object message) { Engine.Log("Log: " + message); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Camera : Behaviour {
        /// <summary>
        /// Returns the first active camera found under any root, with no tag check; Unity's
        /// Camera.main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main {
            get {
                foreach (GameObject root in Engine.roots) {
                    Camera cam = root.GetComponentInChildren<Camera>();
                    if (cam != null && cam.gameObject.activeInHierarchy)
                        return cam;
                }
                return null;
            }
        }
    }

    public class Animator : Behaviour {
        private Dictionary<string, int> ints = new Dictionary<string, int>();
        public string state { get; private set; }
        public bool playing { get; private set; }
        public void Play(string stateName) { state = stateName; playing = true; }
        public void Stop() { playing = false; }
        public void Rebind() { state = null; playing = false; ints.Clear(); }
        public void SetInteger(string param, int value) { ints[param] = value; }
        public int GetInteger(string param) { return ints.TryGetValue(param, out int v) ? v : 0; }
        internal override Component Clone() {
            var copy = (Animator)base.Clone();
            copy.ints = new Dictionary<string, int>(ints);
            return copy;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Checks only the four PNG signature bytes and reads width and height as big-endian ints
        /// from bytes 16 to 23, decoding no pixels; Unity also accepts JPG data, which gives false
        /// here.
        /// </summary>
        public bool LoadImage(byte[] data) {
            byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G' };
            if (data == null || data.Length < 24 || data[0] != png[0] || data[1] != png[1] || data[2] != png[2] || data[3] != png[3])
                return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object { }

    public class Material : Object {
        public Color color;
        public Texture mainTexture;
    }

    public class Renderer : Component {
        public Material material = new Material();
        internal override Component Clone() {
            var copy = (Renderer)base.Clone();
            copy.material = new Material { name = material.name, color = material.color, mainTexture = material.mainTexture };
            return copy;
        }
    }

    public class Projector : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying then stays true until Stop is called; in Unity it turns false once the clip
        /// ends.
        /// </summary>
        public void Play() {
            isPlaying = clip != null;
            Engine.Log("Audio play " + (clip == null ? "nothing" : clip.name));
        }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Key-value store kept in a file under Application.persistentDataPath, written on Save().</summary>
    public static class PlayerPrefs {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, string> data {
            get {
                if (loadedFrom != file) {
                    loadedFrom = file;
                    values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static string GetString(string key, string def = "") { return data.TryGetValue(key, out string v) ? v : def; }
        public static int GetInt(string key, int def = 0) { return HasKey(key) ? int.Parse(data[key]) : def; }
        public static float GetFloat(string key, float def = 0) {
            return HasKey(key) ? float.Parse(data[key], System.Globalization.CultureInfo.InvariantCulture) : def;
        }
        public static void SetString(string key, string value) { data[key] = value; }
        public static void SetInt(string key, int value) { data[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { data[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static void DeleteAll() { data.Clear(); }

        public static void Save() {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(data));
        }
    }

    public static class JsonUtility {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
        };

        /// <summary>Sets each public field of the target that the JSON object names, as the inspector would.</summary>
        public static void FromJsonOverwrite(string json, object target) {
            using (JsonDocument doc = JsonDocument.Parse(json)) {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
                    FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                    // An unknown field throws here; Unity's FromJsonOverwrite ignores JSON keys
                    // the object lacks.
                    if (f == null)
                        throw new ArgumentException(target.GetType().Name + " has no field " + p.Name);
                    f.SetValue(target, JsonSerializer.Deserialize(p.Value.GetRawText(), f.FieldType, options));
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(string sceneName) {
            Engine.loadingScene = sceneName;
            Engine.Log("LoadScene " + sceneName);
        }
    }
}
