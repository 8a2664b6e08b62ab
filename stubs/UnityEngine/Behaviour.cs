// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, messages, Invoke, coroutines, Instantiate copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public void Invoke(string methodName, float time) => Scene.invokes.Add(new Scene.Invocation { mb = this, name = methodName, at = Time.timeD + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Scene.invokes.Add(new Scene.Invocation { mb = this, name = methodName, at = Time.timeD + time, rate = repeatRate });
        public void CancelInvoke() => Scene.invokes.RemoveAll(i => i.mb == (object)this);
        public void CancelInvoke(string methodName) => Scene.invokes.RemoveAll(i => i.mb == (object)this && i.name == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.Running)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            Scene.coroutines.Add(co);
            Scene.Advance(co);
            return co;
        }

        internal override void OnCloned() { awoken = started = onEnabled = false; }
    }

    public partial class YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeTime = double.MinValue;
    }
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // 场景：所有对象、消息、激活、延迟销毁、计时调用、协程、实例化复制
    internal static partial class Scene
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal partial class Invocation { internal MonoBehaviour mb; internal string name; internal double at; internal float rate; }

        internal static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Method(mb.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // 激活状态改变后：Awake、OnEnable 或 OnDisable
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            if (!go.Running) coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (var ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (mb.gameObject.Running)
            {
                if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                if (mb.enabled && !mb.onEnabled && mb.gameObject.Running && !mb.destroyed) { mb.onEnabled = true; Send(mb, "OnEnable"); }
                else if (!mb.enabled && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
            }
            else if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in all.ToArray())
                if (go.Running)
                    foreach (var c in go.comps.ToArray())
                        if (c is MonoBehaviour mb) yield return mb;
        }

        internal static void Broadcast(string message)
        {
            foreach (var mb in Behaviours())
                if (!mb.destroyed && mb.onEnabled && mb.started && mb.gameObject.Running && Method(mb.GetType(), message, 0) != null)
                    Send(mb, message);
        }

        internal static void StartPending()
        {
            foreach (var mb in Behaviours())
                if (!mb.destroyed && mb.onEnabled && !mb.started && mb.gameObject.Running) { mb.started = true; Send(mb, "Start"); }
        }

        internal static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
                if (Time.timeD + 1e-6 < inv.at) continue;
                if (inv.rate > 0) inv.at += inv.rate; else invokes.Remove(inv);
                var m = Method(inv.mb.GetType(), inv.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.name + " couldn't be called.");
                else Send(inv.mb, inv.name);
            }
        }

        internal static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.Running) { coroutines.Remove(co); continue; }
                if (Time.frameCount < co.resumeFrame || Time.timeD + 1e-6 < co.resumeTime) continue;
                Advance(co);
            }
        }

        internal static void Advance(Coroutine co)
        {
            co.resumeTime = double.MinValue;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            co.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds holds the routine past the next frame; any other yielded value,
            // a Coroutine included, resumes one frame later in this stub, whereas Unity waits for
            // a yielded Coroutine to finish.
            if (co.routine.Current is WaitForSeconds w) co.resumeTime = Time.timeD + w.seconds;
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go) DestroyObject(go);
                else DestroyComponent((Component)o);
            }
        }

        static void DestroyObject(GameObject go)
        {
            var list = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            foreach (var g in list) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
            foreach (var g in list) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
            go.transform._parent?.children.Remove(go.transform);
            go.transform._parent = null;
            foreach (var g in list) { foreach (var c in g.comps) c.destroyed = true; g.destroyed = true; all.Remove(g); }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.gameObject.comps.Remove(c);
            c.destroyed = true;
        }

        internal static void Clear()
        {
            foreach (var go in all) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
            all.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
        }

        // 实例化：深复制层级与组件字段，层级内部的引用指向复制品
        internal static GameObject Clone(GameObject src, Transform parent)
        {
            if (Object.IsNull(src)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, map);
            root.asset = true;
            foreach (var pair in map.ToArray())
                if (pair.Value is Component cc) { CopyFields(cc, cc.GetType(), map); cc.OnCloned(); }
            root.transform._parent = null;
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            root.asset = false;
            if (root.Running) Refresh(root);
            return root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, _active = src._active };
            map[src] = dst;
            foreach (var c in src.comps) { var cc = (Component)c.ShallowCopy(); map[c] = cc; dst.comps.Add(cc); }
            foreach (var ch in src.transform.children) CopyTree(ch.gameObject, map);
            return dst;
        }

        static void CopyFields(object obj, Type type, Dictionary<object, object> map)
        {
            // Only public fields and fields declared in UnityEngine types are deep-copied, so a
            // private [SerializeField] field holding a [Serializable] class keeps sharing the
            // source's object in the clone, unlike Unity's Instantiate, which copies it.
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsValueType)
                        f.SetValue(obj, CopyValue(f.GetValue(obj), map, f.IsPublic || (f.DeclaringType.Namespace ?? "").StartsWith("UnityEngine")));
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CopyValue(object v, Dictionary<object, object> map, bool deep)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            if (v is Events.UnityEvent ev) return map[v] = ev.CloneEvent();
            if (v is Array arr)
            {
                var na = (Array)arr.Clone();
                map[v] = na;
                for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(na.GetValue(i), map, deep), i);
                return na;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                map[v] = nl;
                foreach (var x in (IList)v) nl.Add(CopyValue(x, map, deep));
                return nl;
            }
            if (deep && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                var copy = memberwise.Invoke(v, null);
                map[v] = copy;
                CopyFields(copy, type, map);
                return copy;
            }
            return v;
        }
    }
}
