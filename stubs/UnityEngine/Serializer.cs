// Stands in for Unity's serializer: filling of unset serialized fields, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Type[] engineBases = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object) };

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared)) yield return f;
        }
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return SerializableType(f.FieldType);
        }
        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (IsList(t)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static bool PlainClass(Type t) { return t.IsClass && !t.IsArray && t != typeof(string) && !IsList(t) && !typeof(Object).IsAssignableFrom(t) && SerializableType(t); }
        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- filling (scene objects and views, before Awake) ----
        internal static void Fill(Component c, int depth)
        {
            foreach (FieldInfo f in Fields(c.GetType()).ToList())
                if (IsSerialized(f)) FillField(c, f, c.gameObject, depth);
        }
        // Fields of the stand-ins themselves (stub assembly) get only empty strings and collections.
        static void FillField(object target, FieldInfo f, GameObject host, int depth)
        {
            object v = f.GetValue(target);
            if (host.unset.Contains(f.Name)) return;
            string text;
            if (host.values.TryGetValue(f.Name, out text)) { f.SetValue(target, Parse(f.FieldType, text)); return; }
            if (f.DeclaringType.Assembly == typeof(Object).Assembly && !(f.FieldType == typeof(string) || f.FieldType.IsArray || IsList(f.FieldType))) return;
            object n = FillValue(v, f.FieldType, host, f.Name, depth);
            if (!ReferenceEquals(v, n)) f.SetValue(target, n);
        }
        static object FillValue(object v, Type t, GameObject host, string name, int depth)
        {
            if (t == typeof(string)) return v ?? "";
            if (t.IsArray)
            {
                // Unlike Unity, an empty or missing array is built from the children of the object
                // named after the field, one element per child, but only when every child yields
                // an element of the array's type.
                IList kids = (v == null || ((Array)v).Length == 0) ? FromChildren(t.GetElementType(), host, name) : null;
                if (kids != null) { Array a = Array.CreateInstance(t.GetElementType(), kids.Count); kids.CopyTo(a, 0); return a; }
                if (v == null) return Array.CreateInstance(t.GetElementType(), 0);
                if (PlainClass(t.GetElementType())) foreach (object e in (Array)v) FillPlain(e, host, depth);
                return v;
            }
            if (IsList(t))
            {
                IList kids = (v == null || ((IList)v).Count == 0) ? FromChildren(t.GetGenericArguments()[0], host, name) : null;
                if (kids != null) return kids;
                if (v == null) return Activator.CreateInstance(t);
                if (PlainClass(t.GetGenericArguments()[0])) foreach (object e in (IList)v) FillPlain(e, host, depth);
                return v;
            }
            // Unity leaves an unassigned object reference null, but this stub fills it. A
            // GameObject field gets the child named after the field, created if absent. A concrete
            // component field gets that child's component of the field type, added and filled in
            // turn, until three levels of such placeholders are reached.
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v != null || t.IsAbstract || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return v;
                if (t == typeof(GameObject)) return Child(host, name);
                if (typeof(Component).IsAssignableFrom(t))
                {
                    if (depth >= 3) return v;
                    GameObject g = Child(host, name);
                    Component c = g.GetComponent(t);
                    if (c == null) { c = g.AddComponent(t); Fill(c, depth + 1); }
                    return c;
                }
                // Any other unassigned asset type, such as a texture or material, gets a fresh
                // instance named after the field instead of staying null as in Unity.
                Object a = (Object)New(t); a.name = name; return a;
            }
            if (PlainClass(t) && depth < 6)
            {
                if (v == null) v = New(t);
                Transform own = Named(host, name);   // a record's own object, where the view wrote one
                FillPlain(v, own != null && own.gameObject.declared ? own.gameObject : host, depth);
            }
            return v;
        }
        static IList FromChildren(Type elem, GameObject host, string name)
        {
            Transform c = Named(host, name);
            if (c == null || c.childCount == 0) return null;
            IList l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
            for (int i = 0; i < c.childCount; i++)
            {
                GameObject g = c.GetChild(i).gameObject;
                object e = elem == typeof(GameObject) ? (object)g : elem == typeof(string) ? (object)g.name : typeof(Component).IsAssignableFrom(elem) ? g.GetComponent(elem) : null;
                if (PlainClass(elem)) { e = New(elem); FillPlain(e, g, 1); }
                if (e == null) return null;
                l.Add(e);
            }
            return l;
        }
        // Records nest inside records without using up the depth of component placeholders.
        static int plainNesting;
        static void FillPlain(object o, GameObject host, int depth)
        {
            if (o == null || plainNesting >= 6) return;
            plainNesting++;
            try
            {
                foreach (FieldInfo f in Fields(o.GetType()).ToList())
                    if (IsSerialized(f)) FillField(o, f, host, depth);
            }
            finally { plainNesting--; }
        }
        // A field is wired by an object named after it: a direct child, else the nearest descendant
        // that a view wrote (so a view can place it deeper, as `Buffer/spPropLogo: UISprite`).
        static Transform Named(GameObject host, string name)
        {
            Queue<Transform> q = new Queue<Transform>(host.transform.children);
            bool direct = true;
            while (q.Count > 0)
            {
                int n = q.Count;
                for (int i = 0; i < n; i++)
                {
                    Transform t = q.Dequeue();
                    if (t.name == name && !t.destroyed && (direct || t.gameObject.declared)) return t;
                    foreach (Transform c in t.children) q.Enqueue(c);
                }
                direct = false;
            }
            return null;
        }
        static GameObject Child(GameObject host, string name)
        {
            Transform t = Named(host, name);
            if (t != null) return t.gameObject;
            GameObject g = new GameObject(name);
            g.transform.SetParent(host.transform, false);
            return g;
        }

        // ---- values that the inspector sets (a view's "field=value") ----
        // A number, a word (a string, an enum's name, true/false), a vector as "x:y:z", a list of them
        // separated by spaces, or a curve as "time:value" keys separated by spaces.
        // A field takes it when the object's components (or the record that the object stands for) are filled;
        // a property of a component takes it at once.
        internal static void SetValue(GameObject g, string name, string text)
        {
            g.values[name] = text;
            foreach (Component c in g.components)
            {
                PropertyInfo p = c.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite) p.SetValue(c, Parse(p.PropertyType, text));
            }
        }
        static object Parse(Type t, string text)
        {
            string[] words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (t == typeof(AnimationCurve))
                return new AnimationCurve(words.Select(w => w.Split(':')).Select(k => new Keyframe(Convert.ToSingle(k[0], CultureInfo.InvariantCulture), Convert.ToSingle(k[1], CultureInfo.InvariantCulture))).ToArray());
            if (t == typeof(Vector3))
            {
                float[] v = text.Split(':').Select(x => Convert.ToSingle(x, CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
            }
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (string w in words) l.Add(Parse(e, w));
                if (!t.IsArray) return l;
                Array a = Array.CreateInstance(e, l.Count); l.CopyTo(a, 0); return a;
            }
            if (t == typeof(string)) return text;
            if (t.IsEnum) return Enum.Parse(t, text);
            return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object orig, Vector3? pos, Quaternion? rot)
        {
            if (orig == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = orig as GameObject ?? (orig is Component ? ((Component)orig).gameObject : null);
            // An object outside any GameObject is copied field by field without going deeper, so
            // reference fields such as lists stay shared with the original, unlike Unity, which
            // copies the serialized data.
            if (src == null) { Object a = orig.CloneAsset(); a.name = orig.name + "(Clone)"; return a; }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            EngineHost.holdActivation++;
            try
            {
                root = CloneTree(src, map);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = pos ?? src.transform.position;
                root.transform.localRotation = rot ?? src.transform.rotation;
                foreach (KeyValuePair<Object, Object> kv in map.ToList())
                    if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
            }
            finally { EngineHost.ReleaseHold(); }
            if (root.Live) EngineHost.Activate(root);
            return orig is GameObject ? root : map[orig];
        }
        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(s.name);
            g.activeSelfFlag = s.activeSelfFlag; g.tag = s.tag; g.layer = s.layer; g.declared = s.declared; g.unset.UnionWith(s.unset);
            Transform st = s.transform, gt = g.transform;
            gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
            map[s] = g; map[st] = gt;
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g; g.components.Add(n); map[c] = n;
                if (c is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
            }
            foreach (Transform ct in st.children)
            {
                if (ct.destroyed) continue;
                GameObject cg = CloneTree(ct.gameObject, map);
                EngineHost.roots.Remove(cg);
                cg.transform.parentT = gt; gt.children.Add(cg.transform);
            }
            return g;
        }
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            bool stub = false;
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                stub = f.DeclaringType.Assembly == typeof(Object).Assembly;
                if (IsSerialized(f) || stub && !f.IsStatic && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    bool ok; object v = CopyValue(f.GetValue(src), map, 0, out ok);
                    if (ok) f.SetValue(dst, v);
                }
            }
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null) return null;
            Type t = v.GetType();
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (t.IsValueType || t == typeof(string)) return v;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { bool eok; object e = CopyValue(a.GetValue(i), map, depth + 1, out eok); r.SetValue(eok ? e : a.GetValue(i), i); }
                return r;
            }
            if (IsList(t))
            {
                IList l = (IList)v, r = (IList)Activator.CreateInstance(t);
                foreach (object x in l) { bool eok; object e = CopyValue(x, map, depth + 1, out eok); r.Add(eok ? e : x); }
                return r;
            }
            if (PlainClass(t) && depth < 7)
            {
                object r = New(t);
                foreach (FieldInfo f in Fields(t))
                    if (IsSerialized(f)) { bool fok; object e = CopyValue(f.GetValue(v), map, depth + 1, out fok); if (fok) f.SetValue(r, e); }
                return r;
            }
            ok = false;
            return null;
        }
    }
}
