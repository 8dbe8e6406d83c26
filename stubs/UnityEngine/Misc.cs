// Stand-in for UnityEngine's time, logging, attributes, application, screen, prefs, rendering,
// animation and audio state, so the scripts under src/ can run; not the real Unity library.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
    }

    public static class Debug
    {
        /// <summary>
        /// The context argument is ignored here; Unity uses it to highlight that object in the
        /// editor when the message is selected.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        /// <summary>
        /// DrawLine and DrawRay draw nothing in this stub, whereas Unity draws the line in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines = 3, int maxLines = 3) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() { }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>What Quit ends the program with: the start sets it to Environment.Exit; left unset (tests), Quit only prints.</summary>
        public static Action<int> exit;
        /// <summary>
        /// Unity's Quit does nothing in the editor and closes the player; here it prints and then
        /// calls exit if one is set.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); Console.Out.Flush(); exit?.Invoke(0); }
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => width + " x " + height;
    }
    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// This stub always reports 1920 x 1080, while Unity reports the monitor's actual
        /// resolution, and SetResolution leaves it unchanged.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; Console.WriteLine("[Screen] " + w + " x " + h + (full ? " full screen" : " windowed")); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class GUI
    {
        /// <summary>The label texts drawn so far (the host clears it before a GUI pass).</summary>
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text) => labels.Add(text);
    }

    public class Texture : Object { public int width, height; }
    public enum TextureFormat { RGB24, RGBA32 }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) { this.width = width; this.height = height; }
        /// <summary>
        /// ReadPixels and Apply do nothing and EncodeToPNG returns an empty array, whereas Unity
        /// copies the screen pixels and encodes a real PNG.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG() => new byte[0];
    }
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        public RenderTexture targetTexture;
        public float orthographicSize = 5;
        public void Render() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }
    public class Shader : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        [NonSerialized] readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        /// <summary>
        /// Named properties live in a dictionary of their own, so SetColor("_Color") does not
        /// change color, unlike Unity, where color is shorthand for that property.
        /// </summary>
        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => properties.TryGetValue(name, out var v) && v is Color c ? c : default;
        public void SetTextureOffset(string name, Vector2 value) => properties[name] = value;
        public Vector2 GetTextureOffset(string name) => properties.TryGetValue(name, out var v) && v is Vector2 o ? o : default;
        public Material() { }
        /// <summary>
        /// Only color and name are copied, and not the properties set through SetColor or
        /// SetTextureOffset, unlike Unity, which copies the whole material.
        /// </summary>
        public Material(Material source) { color = source.color; name = source.name; }
    }
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material, sharedMaterial;
        public Material[] materials = new Material[0];
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class Mesh : Object
    {
        public bool isReadable = true;
        public int[] triangles = new int[0];
        public int vertexCount;
    }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
    public class ParticleSystemRenderer : Renderer { public float lengthScale = 2f; }
    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        [NonSerialized] float playedAt;
        public bool playOnAwake = true, loop;
        /// <summary>Seconds a play lasts unless it loops; then the system stops playing.</summary>
        public float duration = 5f;
        public float simulationSpeed = 1f, startSize = 1f;
        public int maxParticles = 1000;
        public MainModule main => new MainModule(this);
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
            public float startSize { get => ps.startSize; set => ps.startSize = value; }
            public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
        }
        public bool isPlaying => playing && (loop || Time.time < playedAt + duration - 1e-5f);
        public bool isStopped => !isPlaying;
        public void Play() { playing = true; playedAt = Time.time; }
        public void Stop() => playing = false;
        /// <summary>
        /// Clear does nothing here, whereas Unity removes the system's live particles.
        /// </summary>
        public void Clear() { }
    }

    /// <summary>A clip stands for art or sound: a name and a length in seconds.</summary>
    public class AnimationClip : Object { public float length = 1f; }
    public class RuntimeAnimatorController : Object { public virtual AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }
    /// <summary>Swaps the clip of a state by name; the other states keep their clips.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly RuntimeAnimatorController source;
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController(RuntimeAnimatorController controller) { source = controller; name = controller?.name ?? ""; }
        public AnimationClip this[string name] { get => overrides.TryGetValue(name, out var c) ? c : null; set => overrides[name] = value; }
        // A state keeps its name; only its clip (and so its length) is the override's.
        public override AnimationClip[] animationClips
        {
            get => (source?.animationClips ?? new AnimationClip[0]).Select(c => overrides.TryGetValue(c.name, out var o) && o != null ? new AnimationClip { name = c.name, length = o.length } : c).ToArray();
            set { }
        }
    }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public struct AnimatorStateInfo
    {
        internal string state; internal float time, len;
        public float normalizedTime => len <= 0 ? 1 : time / len;
        public float length => len;
        public bool IsName(string name) => state == name || (state != null && state.EndsWith("." + name));
    }
    /// <summary>Plays its controller's clips by name; a state is a clip, and normalizedTime reaches 1 after the clip's length.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        [NonSerialized] string state;
        [NonSerialized] float time;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] bool hooked;
        /// <summary>Raised when a state's clip reaches its end (the start makes animation events with it).</summary>
        public event Action<Animator, string> clipEnded;

        string Current => state ?? runtimeAnimatorController?.animationClips.FirstOrDefault()?.name;
        float Length(string s) => runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == s)?.length ?? 0;
        void Hook() { if (!hooked) { hooked = true; Engine.frameEnd += Advance; } }
        void Advance()
        {
            if (destroyed) { Engine.frameEnd -= Advance; return; }
            if (!isActiveAndEnabled) return;
            var s = Current; float len = Length(s);
            float before = time;
            time += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            if (len > 0 && before < len && time >= len) clipEnded?.Invoke(this, s);
        }
        /// <summary>Back to the default state at its start, as an Animator is when its object is deactivated.</summary>
        internal void ResetState() { state = null; time = 0; }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { Hook(); state = stateName; time = normalizedTime * Length(stateName); }
        /// <summary>
        /// This stub always returns false, whereas Unity reports true while a transition between
        /// states is blending.
        /// </summary>
        public bool IsInTransition(int layer) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { Hook(); return new AnimatorStateInfo { state = Current, time = time, len = Length(Current) }; }
        public void SetBool(string name, bool value) { Hook(); parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetTrigger(string name) { Hook(); parameters[name] = true; }
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetInteger(string name, int value) { Hook(); parameters[name] = value; }
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) { Hook(); parameters[name] = value; }
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        /// <summary>Parameters as set so far (for the start's `show` and the tests).</summary>
        public IReadOnlyDictionary<string, object> Parameters => parameters;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, playOnAwake = true, mute;
        [NonSerialized] bool playing, hooked;
        /// <summary>Playback position in seconds; it advances each frame while the source plays.</summary>
        public float time;
        /// <summary>Seconds left of the one-shots started on this source.</summary>
        [NonSerialized] float oneShotLeft;
        public bool isPlaying => playing || oneShotLeft > 0;
        void Advance()
        {
            if (destroyed) { Engine.frameEnd -= Advance; return; }
            oneShotLeft -= Time.deltaTime;
            if (!playing || clip == null) return;
            time += Time.deltaTime * pitch;
            if (time >= clip.length) { if (loop) time -= clip.length; else { time = 0; playing = false; } }
        }
        public void Play() { if (!hooked) { hooked = true; Engine.frameEnd += Advance; } time = 0; playing = clip != null; if (clip != null) Console.WriteLine("[Audio] " + name + ": " + clip.name); }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f)
        {
            if (c == null) return;
            if (!hooked) { hooked = true; Engine.frameEnd += Advance; }
            oneShotLeft = Math.Max(oneShotLeft, c.length);
            Console.WriteLine("[Audio] " + name + ": " + c.name);
        }
        public void Stop() { playing = false; oneShotLeft = 0; }
        public void Pause() => playing = false;
        public void UnPause() => playing = clip != null;
    }
}
