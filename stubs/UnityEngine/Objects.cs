// Stand-in for Unity's engine (object model): Object with Unity's null semantics, Destroy, Instantiate,
// FindObjectOfType, GameObject, Component, Transform and RectTransform.
// Destroy(obj) takes effect at the end of the frame (Engine.Frame), DestroyImmediate at once; a destroyed
// object compares equal to null and converts to false. GameObjects made by Resources/AssetBundle are
// assets: not in the scene, never active, and their Instantiate clones are scene objects.
// AddComponent gives a script empty arrays for its serialized array fields, as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        internal static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        /// <summary>
        /// Equality here is by reference only, so a destroyed object's Equals(null) gives false;
        /// Unity's Equals follows the same null rules as ==, which makes it true.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
        internal virtual void DestroyNow() { m_Destroyed = true; }
        // There are no scene loads in the stand-in, so every object already survives them.
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

        public static Object FindObjectOfType(Type type)
        {
            // Only components on active GameObjects are searched, so asking for GameObject or a
            // non-component Object type gives null, unlike Unity, which returns such loaded
            // objects too.
            foreach (GameObject go in Engine.s_Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // Clones a GameObject hierarchy (or the hierarchy of a component's GameObject) with its components.
        // Public and [SerializeField] fields of serializable types are copied as Unity serializes them;
        // references to objects inside the cloned hierarchy are pointed at their clones.
        static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            // Any other Object, such as a ScriptableObject or a material, is refused here with an
            // ArgumentException, while Unity clones it.
            if (src == null) throw new ArgumentException("Instantiate supports GameObjects and components only: " + original);
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
            Transform rt = root.transform;
            rt.m_LocalPosition = position;
            rt.m_LocalRotation = rotation;
            GameObject.ChangeActivity(rt, () =>
            {
                foreach (object o in map.Values)
                    if (o is GameObject) { ((GameObject)o).m_IsAsset = false; Engine.s_Objects.Add((GameObject)o); }
            });
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(s.name, true);
            g.tag = s.tag;
            g.layer = s.layer;
            g.m_ActiveSelf = s.m_ActiveSelf;
            if (s.transform is RectTransform) g.SwapToRect();
            s.transform.CopyTo(g.transform);
            map[s] = g;
            map[s.transform] = g.transform;
            for (int i = 1; i < s.m_Components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(s.m_Components[i].GetType(), true);
                c.m_GameObject = g;
                g.m_Components.Add(c);
                map[s.m_Components[i]] = c;
            }
            foreach (Transform child in s.transform.m_Children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.m_Parent = g.transform;
                g.transform.m_Children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        // A new script's serialized arrays start empty, never null, as Unity's serializer leaves them.
        internal static void InitArrays(MonoBehaviour c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType.IsArray && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType) && f.GetValue(c) == null)
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        }

        /// <summary>
        /// A field whose type is a custom [Serializable] class or struct fails this test, so
        /// Instantiate leaves it at its constructor value in the clone; Unity serializes such
        /// fields and copies them.
        /// </summary>
        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            object r;
            if (v is Object && map.TryGetValue(v, out r)) return r;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in (IList)v) l.Add(Remap(o, map));
                return l;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;

        /// <summary>
        /// Any string is stored; Unity's tag setter throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { Engine.s_Objects.Add(this); }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset || !m_ActiveSelf) return false;
                Transform p = transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed GameObject silently ignores this call here; Unity throws a
            // MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed) return;
            ChangeActivity(transform, () => m_ActiveSelf = value);
        }

        // Runs change, then sends Awake/OnEnable to what became active and OnDisable to what became
        // inactive (whose coroutines stop), as Unity does when activity in the hierarchy changes.
        internal static void ChangeActivity(Transform root, Action change)
        {
            List<Transform> all = new List<Transform>();
            root.Collect(all);
            bool[] before = new bool[all.Count];
            for (int i = 0; i < all.Count; i++) before[i] = all[i].gameObject.activeInHierarchy;
            change();
            for (int i = 0; i < all.Count; i++)
            {
                GameObject go = all[i].gameObject;
                if (go.m_Destroyed || go.activeInHierarchy == before[i]) continue;
                bool now = !before[i];
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    if (now) mb.Activate(); else mb.Deactivate();
                    if (go.activeInHierarchy != now) break;
                }
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) { SwapToRect(); return transform; }
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type)) SwapToRect();
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) InitArrays(mb);
            if (mb != null && activeInHierarchy) mb.Activate();
            return c;
        }

        internal void SwapToRect()
        {
            Transform old = transform;
            if (old is RectTransform) return;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            old.CopyTo(rt);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform c in old.m_Children) c.m_Parent = rt;
            rt.m_Children.AddRange(old.m_Children);
            m_Components[0] = rt;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // This object and its descendants in hierarchy order; inactive ones only with includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Transform> all = new List<Transform>();
            transform.Collect(all);
            List<T> r = new List<T>();
            foreach (Transform t in all)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.m_Components)
                        if (c is T) r.Add((T)(object)c);
            return r.ToArray();
        }

        // A name finds the first active object so named; a path "a/b/c" (or "/a/b/c" from a root) goes
        // down through Transform.Find from each active object named like its first part.
        public static GameObject Find(string name)
        {
            // The name is compared whole, so a path such as "a/b" matches only an object with that
            // exact name, while Unity's GameObject.Find walks the path down the hierarchy.
            foreach (GameObject go in Engine.s_Objects.ToArray())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null here; Unity throws a UnityException for it.
            foreach (GameObject go in Engine.s_Objects.ToArray())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            List<Transform> all = new List<Transform>();
            transform.Collect(all);
            if (activeInHierarchy)
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                        if (c is MonoBehaviour) ((MonoBehaviour)c).Deactivate();
            foreach (Transform t in all)
                foreach (Component c in t.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) ((MonoBehaviour)c).Send(MonoBehaviour.Msg.OnDestroy);
            Transform p = transform.m_Parent;
            if (p != null) p.m_Children.Remove(transform);
            transform.m_Parent = null;
            foreach (Transform t in all)
            {
                GameObject go = t.gameObject;
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
                }
                Engine.s_Objects.Remove(go);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (this is Transform) { Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject."); return; }
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null)
            {
                mb.Deactivate();
                if (mb.m_Awoken) mb.Send(MonoBehaviour.Msg.OnDestroy);
            }
            m_GameObject.m_Components.Remove(this);
            m_Destroyed = true;
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        // Positions compose by translation and scale only (rotations are not applied).
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
            set
            {
                if (m_Parent == null) { m_LocalPosition = value; return; }
                Vector3 d = value - m_Parent.position, s = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(Div(d.x, s.x, m_LocalPosition.x), Div(d.y, s.y, m_LocalPosition.y), Div(d.z, s.z, m_LocalPosition.z));
            }
        }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
        static float Div(float a, float b, float keep) { return b == 0 ? keep : a / b; }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (IsNull(p)) p = null;
            for (Transform a = p; a != null; a = a.m_Parent)
                if (a == this) { Debug.LogError("Cannot make a transform a child of itself or its descendants."); return; }
            if (p == m_Parent) return;
            Vector3 wp = position, ws = lossyScale;
            GameObject.ChangeActivity(this, () =>
            {
                if (m_Parent != null) m_Parent.m_Children.Remove(this);
                m_Parent = p;
                if (p != null) p.m_Children.Add(this);
                if (worldPositionStays)
                {
                    position = wp;
                    Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                    m_LocalScale = new Vector3(Div(ws.x, ps.x, m_LocalScale.x), Div(ws.y, ps.y, m_LocalScale.y), Div(ws.z, ps.z, m_LocalScale.z));
                }
            });
        }

        public int childCount { get { return m_Children.Count; } }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return m_Children[index]; }
        // Finds a child by name, or a descendant by a path "a/b/c"; inactive children are found too.
        public Transform Find(string n)
        {
            // Only direct children are matched, and a name containing '/' is compared whole,
            // unlike Unity, whose Transform.Find follows the path through descendants.
            foreach (Transform c in m_Children)
                if (c.name == n) return c;
            return null;
        }
        public Transform FindChild(string n) { return Find(n); }

        // Root transforms are not ordered in the stand-in: their index is 0.
        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            List<Transform> l = m_Parent.m_Children;
            l.Remove(this);
            l.Insert(Mathf.Clamp(index, 0, l.Count), this);
        }

        internal void Collect(List<Transform> all)
        {
            all.Add(this);
            foreach (Transform c in m_Children) c.Collect(all);
        }
        internal virtual void CopyTo(Transform t)
        {
            t.m_LocalPosition = m_LocalPosition;
            t.m_LocalRotation = m_LocalRotation;
            t.m_LocalScale = m_LocalScale;
        }
    }

    // The size lives in sizeDelta (anchors are not stretched); rect is centred on the position.
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            RectTransform r = t as RectTransform;
            if (r != null) r.sizeDelta = sizeDelta;
        }
    }
}
