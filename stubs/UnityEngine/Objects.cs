// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public partial class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        // 与引擎一样延迟到本帧末尾
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Scene.pendingDestroy.Contains(obj)) Scene.pendingDestroy.Add(obj);
        }

        public static GameObject Instantiate(GameObject original) => Scene.Clone(original, null);
        public static GameObject Instantiate(GameObject original, Transform parent) => Scene.Clone(original, parent);
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool asset, _active = true;
        /// <summary>
        /// Any string is accepted, while Unity throws when a tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Scene.all.Add(this);
            // Every new GameObject gets a RectTransform, where Unity gives a plain Transform.
            Attach(new RectTransform());
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool raw) { this.name = name; Scene.all.Add(this); }

        internal void Attach(Component c) { c.gameObject = this; comps.Add(c); }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !destroyed && !transform.root.gameObject.asset;
        internal bool Running => activeInHierarchy && Live;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = Running;
            _active = value;
            if (was != Running) Scene.Refresh(this);
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool inactive)
        {
            if (!inactive && !go.activeInHierarchy) return;
            foreach (var c in go.comps) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var ch in go.transform.children) Collect(ch.gameObject, list, inactive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && Running) Scene.RefreshBehaviour(mb);
            return c;
        }

        /// <summary>
        /// Only the name is matched, while Unity also accepts a path with '/' separators.
        /// </summary>
        public static GameObject Find(string name) => Scene.all.FirstOrDefault(go => go.Running && go.name == name);
    }

    public partial class Component : Object
    {
        internal GameObject _go;
        public GameObject gameObject { get => _go; internal set => _go = value; }
        public Transform transform => _go.transform;
        public override string name { get => _go.name; set => _go.name = value; }
        public string tag { get => _go.tag; set => _go.tag = value; }
        public T GetComponent<T>() => _go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
        internal virtual void OnCloned() { }
    }

    public partial class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb) Scene.RefreshBehaviour(mb); }
        }
        public bool isActiveAndEnabled => _enabled && _go.activeInHierarchy;
    }

    [AttributeUsage(AttributeTargets.Field)] public partial class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public partial class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public partial class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
