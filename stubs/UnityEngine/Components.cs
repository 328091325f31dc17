// Stands in for Unity's built-in components and assets (physics, camera, rendering, animation, audio, GUI): state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // ---- physics ----
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        // World bounds, axis-aligned (rotation is not applied).
        internal void Bounds(out Vector3 lo, out Vector3 hi) { Physics.Box(transform, center, size, out lo, out hi); }
    }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float stepOffset { get; set; } = 0.3f;
        public Vector3 center { get; set; }
        // Moves by motion; going down (or level) it stands on the top of a solid BoxCollider under it, reached or just passed.
        public CollisionFlags Move(Vector3 motion)
        {
            // Unlike Unity's CharacterController, which sweeps its capsule against every collider
            // and stops at walls and ceilings, this stub never blocks sideways or upward motion
            // and only ever reports Below.
            Vector3 to = transform.position + motion;
            float foot = to.y + center.y - height / 2, top = float.MinValue;
            isGrounded = false;
            if (motion.y <= 0)
                foreach (BoxCollider b in Physics.Boxes(~0))
                {
                    Vector3 lo, hi; b.Bounds(out lo, out hi);
                    if (b.isTrigger || b.gameObject == gameObject || to.x < lo.x || to.x > hi.x || to.z < lo.z || to.z > hi.z) continue;
                    if (hi.y <= foot - motion.y + stepOffset && hi.y >= foot - 0.05f && hi.y > top) top = hi.y;
                }
            if (top > float.MinValue) { to.y += top - foot; isGrounded = true; }
            velocity = Time.deltaTime > 0 ? (to - transform.position) / Time.deltaTime : Vector3.zero;
            transform.position = to;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }
    // Ray casts hit the enabled BoxColliders of active objects by their world bounds (slab test), nearest first.
    // Triggers: after the fixed step, two colliders of active objects that overlap by their world bounds, one of them
    // a trigger and one of them moving (a CharacterController or a Rigidbody), send OnTriggerEnter to both objects
    // when they start to overlap and OnTriggerExit when they stop.
    public static class Physics
    {
        internal static void Box(Transform t, Vector3 center, Vector3 size, out Vector3 lo, out Vector3 hi)
        {
            Vector3 c = t.TransformPoint(center), e = Vector3.Scale(size, t.lossyScale) / 2;
            e = new Vector3(Mathf.Abs(e.x), Mathf.Abs(e.y), Mathf.Abs(e.z));
            lo = c - e; hi = c + e;
        }
        static Vector3[] Bounds(Collider c)
        {
            Vector3 lo, hi;
            if (c is BoxCollider) ((BoxCollider)c).Bounds(out lo, out hi);
            else if (c is CharacterController) { CharacterController cc = (CharacterController)c; Box(c.transform, cc.center, new Vector3(cc.radius * 2, cc.height, cc.radius * 2), out lo, out hi); }
            else { SphereCollider sc = (SphereCollider)c; Box(c.transform, sc.center, Vector3.one * sc.radius * 2, out lo, out hi); }
            return new[] { lo, hi };
        }
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
        internal static void ResetTriggers() { touching.Clear(); }
        internal static void Triggers()
        {
            // The colliders of active objects with their bounds and whether they move (a Rigidbody here or above).
            List<Collider> all = new List<Collider>(); List<Vector3[]> box = new List<Vector3[]>(); List<bool> moves = new List<bool>();
            Stack<KeyValuePair<Transform, bool>> open = new Stack<KeyValuePair<Transform, bool>>();
            foreach (GameObject r in EngineHost.roots) if (!r.destroyed && r.activeSelf) open.Push(new KeyValuePair<Transform, bool>(r.transform, false));
            while (open.Count > 0)
            {
                KeyValuePair<Transform, bool> top = open.Pop();
                List<Component> cs = top.Key.gameObject.components;
                bool body = top.Value || cs.Exists(c => c is Rigidbody && !c.destroyed);
                foreach (Component c in cs)
                {
                    Collider k = c as Collider;
                    if (k == null || k.destroyed || !k.enabled || !(k is BoxCollider || k is CharacterController || k is SphereCollider)) continue;
                    all.Add(k); box.Add(null); moves.Add(body || k is CharacterController);
                }
                foreach (Transform ch in top.Key.children) if (!ch.destroyed && ch.gameObject.activeSelf) open.Push(new KeyValuePair<Transform, bool>(ch, body));
            }
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                if (!all[i].isTrigger) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(moves[i] || moves[j]) || a.gameObject == b.gameObject || b.isTrigger && j < i) continue;
                    Vector3[] x = box[i] ?? (box[i] = Bounds(a)), y = box[j] ?? (box[j] = Bounds(b));
                    if (x[0].x > y[1].x || y[0].x > x[1].x || x[0].y > y[1].y || y[0].y > x[1].y || x[0].z > y[1].z || y[0].z > x[1].z) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider t = a; a = b; b = t; }
                    now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }
            List<KeyValuePair<Collider, Collider>> gone = touching.Where(p => !now.Contains(p)).ToList();
            List<KeyValuePair<Collider, Collider>> came = now.Where(p => !touching.Contains(p)).ToList();
            touching.Clear(); touching.UnionWith(now);
            foreach (KeyValuePair<Collider, Collider> p in gone)
                if (p.Key != null && p.Value != null && p.Key.gameObject.activeInHierarchy && p.Value.gameObject.activeInHierarchy && p.Key.enabled && p.Value.enabled)
                    Send(p, "OnTriggerExit");
            foreach (KeyValuePair<Collider, Collider> p in came) Send(p, "OnTriggerEnter");
        }
        static void Send(KeyValuePair<Collider, Collider> p, string message)
        {
            if (p.Key.gameObject.activeInHierarchy) EngineHost.Deliver(p.Key.gameObject, message, p.Value);
            if (p.Value != null && p.Value.gameObject.activeInHierarchy) EngineHost.Deliver(p.Value.gameObject, message, p.Key);
        }
        const int DefaultLayers = ~(1 << 2);
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        internal static IEnumerable<BoxCollider> Boxes(int layerMask)
        {
            return Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>().Where(b => b.enabled && ((1 << b.gameObject.layer) & layerMask) != 0);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, float.PositiveInfinity, DefaultLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(origin, direction, out h, distance, DefaultLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            RaycastHit[] all = Cast(new Ray(origin, direction), distance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray) { return Raycast(ray.origin, ray.direction); }
        public static bool Raycast(Ray ray, float distance) { return Raycast(ray.origin, ray.direction, distance); }
        public static bool Raycast(Ray ray, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, distance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }
        public static RaycastHit[] RaycastAll(Ray ray) { return Cast(ray, float.PositiveInfinity, DefaultLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return Cast(ray, distance, layerMask); }
        /// <summary>
        /// Unlike Unity, a cast here can hit only BoxColliders, tested by axis-aligned bounds that
        /// ignore rotation; sphere, mesh and character colliders are never hit.
        /// </summary>
        static RaycastHit[] Cast(Ray ray, float distance, int layerMask)
        {
            Vector3 o = ray.origin, d = ray.direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider b in Boxes(layerMask))
            {
                Vector3 lo, hi; b.Bounds(out lo, out hi);
                float near = 0, far = distance; int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-6f) { if (o[i] < lo[i] || o[i] > hi[i]) near = far + 1; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > near) { near = t1; axis = i; }
                    far = Mathf.Min(far, t2);
                }
                if (near > far) continue;
                Vector3 n = Vector3.zero;
                if (axis >= 0) n[axis] = -Mathf.Sign(d[axis]);
                hits.Add(new RaycastHit { point = o + d * near, normal = n, distance = near, collider = b });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    // ---- camera ----
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public static Camera mainCamera { get { return main; } }
        /// <summary>
        /// In Unity, current is the camera rendering at that moment and null outside rendering;
        /// this stub always gives main.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Unity keeps an aspect set by a script until ResetAspect; this stub drops the value and
        /// always derives it from the screen size.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        // Half extents of the view at distance z.
        Vector2 Half(float z)
        {
            float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 h = Half(l.z);
            return new Vector3(h.x == 0 ? 0.5f : (l.x / h.x + 1) / 2, h.y == 0 ? 0.5f : (l.y / h.y + 1) / 2, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 h = Half(v.z);
            return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * h.x, (v.y * 2 - 1) * h.y, v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 a = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), b = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane + 1));
            return new Ray(a, b - a);
        }
    }

    // ---- rendering ----
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
        public Material[] sharedMaterials { get { return mats; } set { mats = value ?? new Material[0]; } }
        public Material material
        {
            // Unity's material getter makes a copy of the shared material on first use; here it
            // returns the shared one itself, so changes reach every renderer holding it, and it
            // creates a material with no shader only when none is set.
            get { if (mats.Length == 0) mats = new[] { new Material((Shader)null) { name = name } }; return mats[0]; }
            set { sharedMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class TrailRenderer : Renderer { public float time { get; set; } = 5f; }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        /// <summary>
        /// Unity reports true while any particles remain; this stub keeps no particles and reports
        /// true only while it is playing with loop set, and Clear does nothing.
        /// </summary>
        public bool IsAlive() { return isPlaying && loop; }
        public bool IsAlive(bool withChildren) { return IsAlive(); }
    }
    public class MeshFilter : Component
    {
        Mesh m;
        /// <summary>
        /// Unity's mesh getter makes a copy of the shared mesh on first use; this stub hands out
        /// the same object as sharedMesh and creates an empty mesh only when none is set.
        /// </summary>
        public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
        public Mesh sharedMesh { get { return m; } set { m = value; } }
    }
    public class TextMesh : Component { public string text { get; set; } = ""; public Color color { get; set; } = Color.white; }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader it cannot find; this stub always builds a new shader
        /// under the given name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); renderQueue = source.renderQueue; }
        Material() { }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { object v; return props.TryGetValue(propertyName, out v) ? (Texture)v : null; }
        public void SetColor(string propertyName, Color c) { props[propertyName] = c; }
        public Color GetColor(string propertyName) { object v; return props.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
        public void SetFloat(string propertyName, float f) { props[propertyName] = f; }
        public float GetFloat(string propertyName) { object v; return props.TryGetValue(propertyName, out v) ? (float)v : 0f; }
    }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat, Clamp }
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// EncodeToPNG gives an empty array here, and LoadImage decodes nothing: width and height
        /// stay as they were, where Unity resizes the texture to the image, and it only reports
        /// whether the data is non-empty.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void Apply() { }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" }; }
    }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
    }
    /// <summary>
    /// Does nothing here, unlike Unity, which combines the meshes under the root.
    /// </summary>
    public static class StaticBatchingUtility { public static void Combine(GameObject staticBatchRoot) { } }
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
    }

    // ---- animation ----
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }
    public class AnimationState
    {
        internal Animation owner;
        internal bool playing;
        internal double startTime;
        float timeAtStart;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time
        {
            get { return playing ? timeAtStart + (float)(Time.timeD - startTime) * speed : timeAtStart; }
            set { timeAtStart = value; startTime = Time.timeD; }
        }
        public float normalizedTime { get { return length > 0 ? time / length : 1f; } set { time = value * length; } }
        internal bool Running
        {
            get
            {
                if (!playing) return false;
                WrapMode w = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
                return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || time < length;
            }
        }
        internal void Start() { playing = enabled = true; timeAtStart = 0; startTime = Time.timeD; }
        internal void Halt() { if (playing) timeAtStart = time; playing = enabled = false; }
    }
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;
        public WrapMode wrapMode { get; set; }
        public AnimationClip clip { get { return defaultClip; } set { defaultClip = value; if (value != null) State(value.name, value); } }
        AnimationState State(string n, AnimationClip c)
        {
            AnimationState s = states.FirstOrDefault(x => x.name == n);
            if (s == null) { s = new AnimationState { owner = this, name = n, clip = c ?? new AnimationClip { name = n } }; states.Add(s); }
            else if (c != null) s.clip = c;
            return s;
        }
        public AnimationState this[string name] { get { return State(name, null); } }
        public bool isPlaying { get { return states.Any(s => s.Running); } }
        public bool IsPlaying(string name) { AnimationState s = states.FirstOrDefault(x => x.name == name); return s != null && s.Running; }
        public bool Play() { return defaultClip != null && Play(defaultClip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// Unity returns false when no clip has that name and, unless StopAll is given, stops only
        /// states on the same layer; here any name gets a new empty state, every state stops
        /// whatever the mode, and the result is always true.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            foreach (AnimationState s in states) s.Halt();
            State(animation, null).Start();
            return true;
        }
        /// <summary>
        /// No blending happens: each overload switches straight to the named state, ignoring fade
        /// length and mode.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
        /// <summary>
        /// Unity queues a copy of the state to start after the others end; this stub starts the
        /// named state at once only when nothing runs or PlayNow is given, and otherwise returns
        /// the state without queuing it.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
            return State(animation, null);
        }
        public void Stop() { foreach (AnimationState s in states) s.Halt(); }
        public void Stop(string name) { AnimationState s = states.FirstOrDefault(x => x.name == name); if (s != null) s.Halt(); }
        public void Sample() { }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
        public void Rewind(string name) { this[name].time = 0; }
        public AnimationClip GetClip(string name) { AnimationState s = states.FirstOrDefault(x => x.name == name); return s != null ? s.clip : null; }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
    }
    public class RuntimeAnimatorController : Object { }
    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float time;
        public bool IsName(string name) { return stateName == name || stateName != null && stateName.EndsWith("." + name); }
        public float normalizedTime { get { return time; } }
        public float length { get { return 0f; } }
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>
        /// Unlike Unity's Animator, this one only records the last state name: the parameters set
        /// below drive no transitions, a trigger stays set, and the state info reports zero time
        /// and zero length.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = state }; }
    }

    // ---- audio ----
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public class AudioClip : Object
    {
        public float length { get; set; }
    }
    public class AudioSource : Behaviour
    {
        bool playing; double started;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        /// <summary>
        /// Unity scales playback time by pitch and seeks when time is set; here time is the game
        /// time since Play, and setting it does nothing.
        /// </summary>
        public float time { get { return playing ? (float)(Time.timeD - started) : 0f; } set { } }
        public bool isPlaying { get { return playing && clip != null && (loop || Time.timeD - started < clip.length); } }
        public void Play() { playing = true; started = Time.timeD; }
        /// <summary>
        /// The delay is ignored, so playback starts at once.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
        /// <summary>
        /// PlayOneShot and PlayClipAtPoint do nothing here and leave isPlaying unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    // ---- immediate-mode GUI and gizmos (draw nothing) ----
    public class GUISkin : Object { }
    public sealed class GUILayoutOption { }
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static GUISkin skin { get; set; }
        public static int depth { get; set; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return false; }
        public static void Box(Rect position, string text) { }
    }
    public static class GUILayout
    {
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
    }
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
