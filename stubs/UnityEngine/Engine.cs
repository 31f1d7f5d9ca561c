// Stand-in for the Unity engine's player loop: messages by reflection (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy, OnLevelWasLoaded, triggers), coroutines, Destroy, Instantiate and time. The start (host/) and the
// tests drive it one frame at a time with Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, Object>> _toDestroy = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Runs one frame of deltaTime seconds, as Unity's player loop does.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (var mb in Behaviours())
            {
                // Checked one by one: a Start may enable, disable or start others.
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            foreach (var mb in Behaviours().Where(b => b.started))
                if (mb.isActiveAndEnabled) Send(mb, "Update");
            // Trigger messages come after Update here, and no FixedUpdate is sent at all, whereas
            // in Unity the physics step and its OnTrigger messages run before Update.
            Physics.SendTriggers();
            RunCoroutines(false);
            foreach (var mb in Behaviours().Where(b => b.started))
                if (mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in _toDestroy.Where(d => d.Key <= Time.time).ToList())
            {
                _toDestroy.Remove(d);
                DestroyNow(d.Value);
            }
            SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
        }

        /// <summary>Destroys every object, ends every coroutine and sets the clock back, for a new start in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in LiveObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
            _objects.Clear();
            _coroutines.Clear();
            _toDestroy.Clear();
            Time.Reset();
            SceneManagement.SceneManager.Reset();
        }

        internal static void Register(GameObject go) { _objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects() { return _objects.Where(g => !g.destroyed).ToList(); }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return LiveObjects().SelectMany(g => g.LiveComponents()).OfType<MonoBehaviour>().ToList();
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type type)
        {
            var active = LiveObjects().Where(g => g.activeInHierarchy);
            if (type == typeof(GameObject)) return active;
            return active.SelectMany(g => g.LiveComponents()).Where(type.IsInstanceOfType);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (_methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(AllInstance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return _methods[key] = m;
        }

        /// <summary>Sends a message by name, as Unity does: a missing method is skipped, an exception is logged.</summary>
        public static void Send(Component target, string message, params object[] args)
        {
            var m = FindMethod(target.GetType(), message);
            if (m == null) return;
            try
            {
                // Every argument given is passed on, unlike Unity's SendMessage, which carries at
                // most one value.
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Sends a message to every active and enabled behaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in Behaviours())
                if (mb.isActiveAndEnabled) Send(mb, message, args);
        }

        private static void Sync(MonoBehaviour mb)
        {
            bool active = !mb.destroyed && mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                active = !mb.destroyed && mb.gameObject.activeInHierarchy;
            }
            bool enabled = active && mb.enabled;
            if (enabled && !mb.enabledSent)
            {
                mb.enabledSent = true;
                Send(mb, "OnEnable");
            }
            else if (!enabled && mb.enabledSent)
            {
                mb.enabledSent = false;
                Send(mb, "OnDisable");
            }
            if (!active) StopCoroutines(mb, c => true);
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null) Sync(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb != null && mb.awoken) Sync(mb);
        }

        internal static void ActivationChanged(GameObject go)
        {
            foreach (var t in go.transform.Descendants(true).ToList())
                foreach (var mb in t.gameObject.LiveComponents().OfType<MonoBehaviour>())
                    Sync(mb);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            _toDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.LiveComponents().Reverse()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                _objects.Remove(go);
                return;
            }
            var comp = (Component)obj;
            if (comp is Transform) DestroyNow(comp.gameObject);
            else
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
        }

        private static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enabledSent) { mb.enabledSent = false; Send(mb, "OnDisable"); }
                StopCoroutines(mb, x => true);
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- Instantiate: copies the objects and the fields Unity serializes, pointing references inside the copy at the copy.

        internal static Object Clone(Object original, Transform parent)
        {
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, false);
            GoLive(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, true) { tag = src.tag };
            dst.SetActiveSilently(src.activeSelf);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (var c in src.LiveComponents().Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = dst;
                dst.components.Add(copy);
                map[c] = copy;
                if (c is Behaviour) ((Behaviour)copy).SetEnabledSilently(((Behaviour)c).enabled);
            }
            foreach (var child in src.transform.children.ToList())
                CloneTree(child.gameObject, map).transform.SetParentSilently(dst.transform);
            return dst;
        }

        /// <summary>Turns an object built as an asset (a prefab, or a scene object being built) into a live one and sends Awake and OnEnable.</summary>
        public static void GoLive(GameObject root)
        {
            foreach (var t in root.transform.Descendants(true).ToList())
            {
                t.gameObject.asset = false;
                Register(t.gameObject);
            }
            ActivationChanged(root);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            // A field declared in the same assembly as Engine is copied whether or not it is
            // public, unlike Unity, which serializes only public fields and fields marked
            // SerializeField.
            if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                object value = CopyValue(f.GetValue(src), f.FieldType, map);
                if (value != Skip) f.SetValue(dst, value);
            }
        }

        private static readonly object Skip = new object();

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            // A null stays null in the copy, unlike Unity, which gives a null field of a
            // serializable class type a new instance when it deserializes.
            if (value == null) return null;
            var obj = value as Object;
            if (obj != null) { Object mapped; return map.TryGetValue(obj, out mapped) ? mapped : obj; }
            if (type.IsValueType || value is string) return value;
            if (type.IsArray)
            {
                var arr = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elem = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, elem, map));
                return list;
            }
            // The copy takes the value's runtime type, unlike Unity, which serializes a plain
            // field by its declared type, so there an instance of a subclass comes back as the
            // base class.
            if (value.GetType().IsSerializable && value.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return Skip;
        }

        // ---- Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in _coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                co.done = true;
                _coroutines.Remove(co);
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in _coroutines.ToList())
            {
                if (co.done || co.frame == Time.frameCount && !(co.waitFor is WaitForEndOfFrame)) continue;
                if ((co.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
                if (co.waitFor is WaitForSeconds && Time.time < co.resumeAt) continue;
                if (co.waitFor is AsyncOperation && !((AsyncOperation)co.waitFor).isDone) continue;
                if (co.waitFor is Coroutine && !((Coroutine)co.waitFor).done) continue;
                Advance(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                bool more;
                try
                {
                    more = co.stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!more) { co.stack.Pop(); continue; }
                var current = co.stack.Peek().Current;
                if (current is IEnumerator) { co.stack.Push((IEnumerator)current); continue; }
                co.waitFor = current;
                co.frame = Time.frameCount;
                if (current is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
            co.done = true;
            _coroutines.Remove(co);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps straight from 0 to 1 when the operation is done, whereas Unity reports
        /// values in between, and a scene load there holds at 0.9 until it is activated.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            time = deltaTime = smoothDeltaTime = 0;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            time += dt;
            deltaTime = dt;
            smoothDeltaTime = frameCount == 1 ? dt : smoothDeltaTime + (dt - smoothDeltaTime) * 0.2f;
        }
    }
}
