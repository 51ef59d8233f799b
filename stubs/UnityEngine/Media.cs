// Stand-in for the Unity engine (UnityEngine): audio with a clock, and plain stores for rendering, animation, particles, lights, cameras, remote settings, social.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
        /// <summary>Stand-in factory: a clip of the given name and length in seconds.</summary>
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
        }
        public void Stop() { isPlaying = false; time = 0; }
        /// <summary>
        /// Plays nothing here and leaves isPlaying and time untouched, unlike Unity, which plays
        /// the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        // The clock runs in real (unscaled) time, faster or slower with pitch, as audio does.
        internal void Tick(float dt)
        {
            if (!isPlaying || !enabled || !gameObject.activeInHierarchy) return;
            time += dt * pitch;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else Stop();
        }
    }

    public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;
        [NonSerialized] internal bool engSeen;
        /// <summary>As in Unity: the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly List<string> ids = new List<string>();
        /// <summary>
        /// Any name gives a shader, made and cached on first request. Unity returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => found.TryGetValue(name, out var s) ? s : found[name] = new Shader { name = name };
        public static int PropertyToID(string name) { int i = ids.IndexOf(name); if (i < 0) { ids.Add(name); i = ids.Count - 1; } return i; }
        internal static string NameOf(int id) => ids[id];
    }

    /// <summary>Keeps every property set on it, by name.</summary>
    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name + " (Instance)"; props = new Dictionary<string, object>(source.props); }

        T Get<T>(string key, T fallback) => props.TryGetValue(key, out var v) ? (T)v : fallback;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public void SetFloat(string name, float value) => props["f" + name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.NameOf(nameID), value);
        public void SetColor(string name, Color value) => props["c" + name] = value;
        public Color GetColor(string name) => Get("c" + name, Color.white);
        public void SetTexture(string name, Texture value) => props["t" + name] = value;
        public Texture GetTexture(string name) => Get<Texture>("t" + name, null);
        public void SetTextureOffset(string name, Vector2 value) => props["o" + name] = value;
        public Vector2 GetTextureOffset(string name) => Get("o" + name, Vector2.zero);
        public void SetTextureScale(string name, Vector2 value) => props["s" + name] = value;
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>Nothing reads pixels back: SetPixels and Apply keep nothing.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) { }
        public void Apply(bool updateMipmaps) { }
    }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool Play() => clip != null;
        /// <summary>
        /// Always reports success, unlike Unity, which returns false when no animation state has
        /// that name.
        /// </summary>
        public bool Play(string animation) => true;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
    }

    public class ParticleSystem : Component
    {
        bool emissionEnabled = true;
        float duration = 5;
        /// <summary>
        /// Play and Stop do nothing in this stub, unlike Unity, where they start and stop emitting
        /// particles.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
        }
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>The enabled camera tagged "MainCamera", else the first live enabled camera.</summary>
        public static Camera main
        {
            get
            {
                var live = Engine.cameras.Where(c => !c.engDestroyed && c.enabled && c.gameObject.activeInHierarchy).ToList();
                return live.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? live.FirstOrDefault();
            }
        }
    }

    /// <summary>A fixed 1080x1920 portrait screen.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
    }

    /// <summary>No remote server: every key answers its fallback.</summary>
    public static class RemoteSettings
    {
        public static int GetInt(string key) => 0;
        public static int GetInt(string key, int defaultValue) => defaultValue;
        public static float GetFloat(string key, float defaultValue) => defaultValue;
    }

    /// <summary>Not signed in to any platform: reports are printed and fail.</summary>
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.Out.WriteLine($"[Social] ReportScore {score} {board}");
            callback?.Invoke(false);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
