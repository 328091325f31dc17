// Stands in for UnityEngine.GameObject, Component and Behaviour: components, activation, find, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, inScene, keep, declared; // declared: written in a view
        internal readonly HashSet<string> unset = new HashSet<string>(); // fields a view leaves unset
        internal readonly Dictionary<string, string> values = new Dictionary<string, string>(); // fields a view gives a value
        Transform tr;
        /// <summary>
        /// tag is a plain field that accepts any string. Unity checks the tag against the defined
        /// tags and raises an error when it is not defined.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// layer is a plain int with no range check. Unity accepts only layers 0 through 31 and
        /// logs an error otherwise.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            inScene = EngineHost.templateDepth == 0;
            tr = new Transform(); tr.gameObject = this; this.components.Add(tr);
            if (inScene) EngineHost.roots.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy { get { return activeSelfFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool Live { get { return inScene && !destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (inScene && was != activeInHierarchy) { if (value) EngineHost.Activate(this); else EngineHost.Deactivate(this); }
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform c in tr.children.ToArray()) c.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }
        /// <summary>
        /// CompareTag is a plain string comparison. An undefined tag just gives false, unlike
        /// Unity, which also logs an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public Component AddComponent(Type type)
        {
            // Activator.CreateInstance with true runs the component's own constructor, including a
            // non-public one.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this; components.Add(c);
            // RequireComponent is followed here only at the moment AddComponent runs. Each missing
            // required type is added recursively before the new component wakes.
            if (type.IsDefined(typeof(RequireComponent), true))
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                        if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            // While Spawn holds activation, the object is queued in held, and Awake and OnEnable
            // run later when ReleaseHold drops the hold to zero.
            if (Live) { if (EngineHost.holdActivation == 0) EngineHost.Wake(c as MonoBehaviour); else EngineHost.held.Add(this); }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(EngineHost.FindType(className)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in tr.children.ToArray())
                foreach (GameObject g in c.gameObject.SelfAndDescendants(includeInactive)) yield return g;
        }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type); if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> r = new List<T>();
            for (Transform t = tr; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) r.AddRange(t.gameObject.GetComponents<T>());
            return r.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            if (!EngineHost.Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject g in SelfAndDescendants(false).ToList()) any |= EngineHost.Deliver(g, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            if (!activeInHierarchy) return;
            for (Transform t = tr; t != null; t = t.parent) any |= EngineHost.Deliver(t.gameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // Unity 4 shortcut properties.
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        /// <summary>
        /// A leading slash means an absolute path from a root object. Without it, the name is
        /// matched against the end of each active object's path, in the order AllSceneObjects
        /// yields them. For example, "Arm/Hand" matches any active Hand whose parent is named Arm.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string path = name.TrimStart('/');
            foreach (GameObject g in EngineHost.AllSceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (name.StartsWith("/")) { if (g.transform.parent == null && g.transform.PathFrom(null) == path) return g; }
                else if (EngineHost.PathEndsWith(g, path)) return g;
            }
            // When the first pass finds nothing, the absolute path is resolved from each active
            // root by splitting off the root name and calling Transform.Find on the rest.
            if (name.StartsWith("/"))
                foreach (GameObject r in EngineHost.roots.ToArray())
                {
                    if (!r.activeSelf || r.destroyed) continue;
                    int i = path.IndexOf('/');
                    if (i > 0 && r.name == path.Substring(0, i)) { Transform t = r.transform.Find(path.Substring(i + 1)); if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
                }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go != null ? go.transform : null; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool active { get { return go.active; } set { go.active = value; } }
        public bool CompareTag(string t) { return go.tag == t; }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
        public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }

        public Animation animation { get { return go.animation; } }
        public AudioSource audio { get { return go.audio; } }
        public Collider collider { get { return go.collider; } }
        public Camera camera { get { return go.camera; } }
        public Renderer renderer { get { return go.renderer; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        /// <summary>
        /// Setting enabled on a Behaviour that is not a MonoBehaviour only stores the flag. Unity's
        /// built-in behaviours, such as Camera, actually stop or resume working.
        /// </summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                MonoBehaviour mb = this as MonoBehaviour;
                // OnEnable and OnDisable fire only after Awake and only while the object is live.
                // A flag changed earlier takes effect when Wake later calls Enable.
                if (mb != null && mb.awoken && go != null && go.Live) { if (value) EngineHost.Enable(mb); else EngineHost.Disable(mb); }
            }
        }
    }
}
