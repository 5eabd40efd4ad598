// A plain stand-in for the Unity engine: cameras, canvases, materials, textures, gizmos, sound,
// animation, logging and saved preferences. Nothing is drawn or heard: each keeps what it was given,
// and sounds print a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed 360 by 640 screen, where Unity uses the real screen size.
        /// </summary>
        internal const int width = 360, height = 640;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return GameObject.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>
        /// Through the camera's pose with a 60 degree field of view onto the screen.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // The angle is fixed here, where Unity takes it from the camera's fieldOfView.
            float f = height / 2 / (float)Math.Tan(Math.PI / 6) / p.z;
            return new Vector3(width / 2 + p.x * f, height / 2 + p.y * f, p.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Rect pixelRect { get { return new Rect(0, 0, Camera.width, Camera.height); } }
        /// <summary>
        /// Always 1, where Unity's depends on the canvas scaling and the screen.
        /// </summary>
        public float scaleFactor { get { return 1; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return scales.TryGetValue(name, out Vector2 v) ? v : new Vector2(1, 1); }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount { get { return positions.Length; } }
        public void SetVertexCount(int count) { positions = new Vector3[count]; }
        public void SetPositions(Vector3[] newPositions) { Array.Copy(newPositions, positions, positions.Length); }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Sprite : Object
    {
    }

    public enum TextureFormat { RGB24 }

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

        /// <summary>
        /// The screen is blank, so the pixels read are black.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { Array.Clear(pixels, 0, pixels.Length); }

        /// <summary>
        /// Does nothing, where Unity uploads the pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
            return stream.ToArray();
        }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// The stand-in's own: what was drawn, as ("line", colour, from, to) or ("sphere", colour,
        /// centre, radius).
        /// </summary>
        public static readonly List<object[]> drawn = new List<object[]>();

        public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add(new object[] { "line", color, from, to }); }
        public static void DrawSphere(Vector3 center, float radius) { drawn.Add(new object[] { "sphere", color, center, radius }); }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// The stand-in's own: each sound played, as "clip@volume".
        /// </summary>
        public readonly List<string> played = new List<string>();

        public void Play()
        {
            // Stays true until Stop, even for a clip that doesn't loop, unlike Unity, where it
            // turns false when the clip ends.
            isPlaying = true;
            Sound(clip, volume, loop ? " (loop)" : "");
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip shot, float volumeScale) { Sound(shot, volume * volumeScale, ""); }

        void Sound(AudioClip sound, float v, string note)
        {
            played.Add(sound?.name + "@" + v.ToString("0.##", CultureInfo.InvariantCulture));
            Console.WriteLine("sound: " + sound?.name + " at volume " + v.ToString("0.##", CultureInfo.InvariantCulture) + " on " + name + note);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays set, unlike Unity, where the transition that uses it resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool b) && b; }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Linear between the keys; the end values hold outside them.
        /// </summary>
        public float Evaluate(float time)
        {
            // With no keys this throws, where Unity's curve gives 0.
            if (time <= keys[0].time) return keys[0].value;
            // Joins keys with straight lines, where Unity eases between them along their tangents.
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// The package name that the player settings give the build.
        /// </summary>
        public static string identifier { get { return "com.company.game"; } }

        /// <summary>
        /// The folder in the environment variable PERSISTENT_DATA_PATH, else one in the user's local
        /// application data; made when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player")).FullName; }
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in persistentDataPath: read at first use, written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')))
                        values[line[0]] = line[1] == "int" ? (object)int.Parse(line[2], CultureInfo.InvariantCulture) : float.Parse(line[2], CultureInfo.InvariantCulture);
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return Values.TryGetValue(key, out object v) && v is float f ? f : 0; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
