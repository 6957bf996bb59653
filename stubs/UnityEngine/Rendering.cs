// Stand-in for the Unity engine: rendering, audio and animation as plain objects that keep the values
// set on them (nothing is drawn or heard), written from the game's calls. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public int width, height; public TextureWrapMode wrapMode; }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, RGB565, ARGB4444, ARGB1555, Default }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public void Release() { }
        /// <summary>
        /// Unlike Unity, where Create allocates the texture on the GPU, this stub allocates nothing
        /// and always returns true.
        /// </summary>
        public bool Create() { return true; }
    }
    public class Sprite : Object { }
    public class Font : Object { }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Shader : Object
    {
        public static int globalMaximumLOD = int.MaxValue;
        public int maximumLOD = int.MaxValue;
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.m_values) m_values[p.Key] = p.Value; }
        T Get<T>(string key, T fallback) { object v; return m_values.TryGetValue(key, out v) ? (T)v : fallback; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_offset", Vector2.zero); } set { m_values["_MainTex_ST_offset"] = value; } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_ST_scale", Vector2.one); } set { m_values["_MainTex_ST_scale"] = value; } }
        /// <summary>
        /// Always true in this stub, unlike Unity, which returns false when the material's shader
        /// lacks the property.
        /// </summary>
        public bool HasProperty(string propertyName) { return true; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetColor(string propertyName, Color value) { m_values[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetFloat(string propertyName, float value) { m_values[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTexture(string propertyName, Texture value) { m_values[propertyName] = value; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_values[propertyName + "_offset"] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_offset", Vector2.zero); }
        public void SetVector(string propertyName, Vector4 value) { m_values[propertyName] = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Bounds bounds;
        public int vertexCount { get { return vertices.Length; } }
        /// <summary>
        /// Unlike Unity, which clears all vertex data, this stub keeps the colors array.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public class Renderer : Component
    {
        public bool enabled = true, castShadows, receiveShadows;
        public int lightmapIndex = -1, sortingOrder;
        Material[] m_materials = { new Material((Shader)null) };
        public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return m_materials; } set { m_materials = value; } }
        public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value; } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        /// <summary>
        /// Unity gives the world bounds of the rendered geometry; here the box is centred on the
        /// transform's position and sized by its lossy scale.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleEmitter : Component { public bool emit = true; }
    public class SkinnedMeshRenderer : Renderer { public bool updateWhenOffscreen; public Mesh sharedMesh; public Transform[] bones = new Transform[0]; public Transform rootBone; }
    public class TrailRenderer : Renderer { public float time = 5f, startWidth = 1f, endWidth; }

    public class LineRenderer : Renderer
    {
        public Vector3[] Positions = new Vector3[2];
        public bool useWorldSpace = true;
        public void SetVertexCount(int count) { System.Array.Resize(ref Positions, count); }
        public void SetPosition(int index, Vector3 position) { Positions[index] = position; }
        /// <summary>
        /// The width and colours are ignored here, whereas Unity applies them to the line.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetColors(Color start, Color end) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public bool loop = true, playOnAwake = true, enableEmission = true;
        public float duration = 5f, startDelay, startLifetime = 5f, startSpeed = 5f, startSize = 1f, playbackSpeed = 1f, emissionRate = 10f, time;
        public Color startColor = Color.white;
        /// <summary>
        /// Reports 1 while playing and 0 otherwise, not the real particle count that Unity returns.
        /// </summary>
        public int particleCount { get { return isPlaying ? 1 : 0; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForAll(withChildren, p => { p.isPlaying = true; p.isPaused = false; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { ForAll(withChildren, p => { p.isPlaying = false; p.isPaused = false; }); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { ForAll(withChildren, p => { p.isPlaying = false; p.isPaused = true; }); }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren) { }
        public bool IsAlive() { return IsAlive(true); }
        /// <summary>
        /// The argument is ignored: inactive children are skipped, but active children are always
        /// checked, while Unity checks only this system when withChildren is false.
        /// </summary>
        public bool IsAlive(bool withChildren) { return GetComponentsInChildren<ParticleSystem>().Any(p => p.isPlaying); }
        void ForAll(bool withChildren, System.Action<ParticleSystem> act) { foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) act(p); }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>A pinhole camera: world points map to the screen by its position, rotation and field of view.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f, aspect = (float)Screen.width / Screen.height;
        public bool orthographic;
        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
        public int cullingMask = -1;
        public Color backgroundColor;
        public CameraClearFlags clearFlags;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
        /// <summary>
        /// Unity scales this by the camera's viewport rect; the stub always returns the full screen
        /// size.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            if (orthographic) return new Vector3(0.5f + local.x / (2f * orthographicSize * aspect), 0.5f + local.y / (2f * orthographicSize), local.z);
            float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Mathf.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            return new Vector3(0.5f + local.x / (z * half * aspect) * 0.5f, 0.5f + local.y / (z * half) * 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            if (orthographic) return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z));
            float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return transform.position + transform.TransformDirection(new Vector3((v.x - 0.5f) * 2f * v.z * half * aspect, (v.y - 0.5f) * 2f * v.z * half, v.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { Vector3 v = WorldToViewportPoint(position); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
        public Ray ViewportPointToRay(Vector3 v) { Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)); return new Ray(transform.position, far - transform.position); }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
        public void Render() { }
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f, range = 10f; public LightType type; }

    public class AudioClip : Object
    {
        public float length = 1f;
        public int samples, frequency = 44100, channels = 1;
    }

    public class AudioSource : Behaviour
    {
        float m_startTime = -1f, m_pausedTime;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, panLevel = 1f, spatialBlend, priority = 128;
        public bool loop, mute, playOnAwake = true, ignoreListenerVolume, ignoreListenerPause, bypassEffects, bypassListenerEffects;
        public AudioRolloffMode rolloffMode;
        public AudioClip LastOneShot { get; private set; }
        public bool isPlaying { get { return m_startTime >= 0f && clip != null && (loop || Time.time - m_startTime < clip.length); } }
        public float time { get { return isPlaying ? Time.time - m_startTime : m_pausedTime; } set { m_startTime = Time.time - value; } }
        /// <summary>Resumes a paused clip where it was paused, else starts it.</summary>
        public void Play() { m_startTime = Time.time - m_pausedTime; m_pausedTime = 0f; }
        /// <summary>
        /// The delay is ignored and the clip starts at once, unlike Unity, which delays by that
        /// many samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { m_startTime = Time.time + delay; }
        public void Stop() { m_startTime = -1f; m_pausedTime = 0f; }
        public void Pause() { m_pausedTime = time; m_startTime = -1f; }
        public void PlayOneShot(AudioClip oneShot) { LastOneShot = oneShot; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { LastOneShot = oneShot; }
        /// <summary>
        /// Does nothing here; Unity plays the clip from a temporary object at the position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }
    public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000f, lowpassResonaceQ = 1f; }

    public enum AnimatorCullingMode { AlwaysAnimate, BasedOnRenderers, CullUpdateTransforms = 1, CullCompletely }
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        internal float m_normalizedTime, m_length;
        public float normalizedTime { get { return m_normalizedTime; } }
        public float length { get { return m_length; } }
        public int nameHash { get { return Animator.StringToHash(m_name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_name); } }
        public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
        public bool IsTag(string tag) { return tag == m_name; }
        public bool loop { get { return false; } }
    }

    /// <summary>Keeps parameters and triggers. The last triggered or played state is the current state;
    /// its normalized time grows with time (StateLength seconds to reach 1); one length after it ends
    /// the animator goes back to DefaultState.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        string m_state;
        float m_stateStart;
        public string DefaultState = "Idle";
        public float StateLength = 1f;
        public float speed = 1f;
        public AnimatorCullingMode cullingMode;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public Avatar avatar;

        /// <summary>
        /// This hash is not Unity's algorithm, so its values differ from hashes that Unity computes
        /// for the same names.
        /// </summary>
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }

        public string CurrentState
        {
            get
            {
                if (m_state != null && (Time.time - m_stateStart) * speed >= 2f * StateLength) m_state = null;
                return m_state ?? DefaultState;
            }
        }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { m_state = stateName == DefaultState ? null : stateName; m_stateStart = Time.time - normalizedTime * StateLength; }
        /// <summary>
        /// Ignored here, unlike Unity, which plays the state with that hash.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = 0f) { Play(stateName, layer, normalizedTime); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = CurrentState;
            return new AnimatorStateInfo { m_name = state, m_length = StateLength, m_normalizedTime = (Time.time - m_stateStart) * speed / StateLength };
        }
        /// <summary>
        /// Always false, and CrossFade switches state at once, while Unity reports true during a
        /// blend.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }
        /// <summary>
        /// Unlike Unity, which only sets the parameter, the stub also plays a state named after the
        /// trigger.
        /// </summary>
        public void SetTrigger(string name) { m_parameters[name] = true; Play(name); }
        public void ResetTrigger(string name) { m_parameters[name] = false; }
        public void SetBool(string name, bool value) { m_parameters[name] = value; }
        public bool GetBool(string name) { object v; return m_parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetFloat(string name, float value) { m_parameters[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_parameters[name] = value; }
        public float GetFloat(string name) { object v; return m_parameters.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetInteger(string name, int value) { m_parameters[name] = value; }
        public int GetInteger(string name) { object v; return m_parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public void SetLayerWeight(int layerIndex, float weight) { }
        public void Rebind() { m_state = null; }
    }
    public class Avatar : Object { }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; }
    public class AnimationState { public float time, speed = 1f, normalizedTime, length = 1f, weight; public WrapMode wrapMode; public string name; public bool enabled; }

    /// <summary>The legacy animation component: it keeps the playing clip name.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public string Playing { get; private set; }
        public bool isPlaying { get { return Playing != null; } }
        public AnimationState this[string name] { get { AnimationState s; if (!m_states.TryGetValue(name, out s)) m_states[name] = s = new AnimationState { name = name }; return s; } }
        public bool Play() { Playing = clip != null ? clip.name : ""; return true; }
        public bool Play(string animation) { Playing = animation; return true; }
        public void CrossFade(string animation) { Playing = animation; }
        public void CrossFade(string animation, float fadeLength) { Playing = animation; }
        public void Stop() { Playing = null; }
        public bool IsPlaying(string name) { return Playing == name; }
        public void Sample() { }
    }

    public enum AnimationCurveKind { Linear }
    [System.Serializable]
    public class Keyframe { public float time, value; public Keyframe() { } public Keyframe(float time, float value) { this.time = time; this.value = value; } }

    /// <summary>Piecewise linear between its keys.</summary>
    [System.Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd)); }
        /// <summary>
        /// Gives a straight line here, while Unity's curve eases in and out.
        /// </summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) { return Linear(timeStart, valueStart, timeEnd, valueEnd); }
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }
}
