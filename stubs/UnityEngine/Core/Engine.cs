// Stand-in for the Unity engine's player loop (no Unity here): object registry, script messages, Instantiate/Destroy, coroutines, frames and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static bool building, initialized;
        internal static int sceneIndex;
        static long tick;

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => g.inScene);
        }

        internal static Object[] FindObjects(Type type)
        {
            if (type == typeof(GameObject)) return SceneObjects().ToArray();
            return SceneObjects().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }

        internal static GameObject FindGameObject(string name)
        {
            if (!name.Contains('/')) return SceneObjects().FirstOrDefault(g => g.name == name);
            var path = name.TrimStart('/');
            var first = path.Split('/')[0];
            foreach (var g in SceneObjects())
            {
                if (g.transform.parent != null || g.name != first) continue;
                var t = path == first ? g.transform : g.transform.Find(path.Substring(first.Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // ---- messages ----

        /// <summary>The message methods of a script type: the most derived method of each name, with or without its one parameter.</summary>
        internal sealed class Script
        {
            readonly Type type;
            readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
            internal readonly MethodInfo fixedUpdate, update, lateUpdate, gui;

            internal Script(Type type)
            {
                this.type = type;
                fixedUpdate = this["FixedUpdate"];
                update = this["Update"];
                lateUpdate = this["LateUpdate"];
                gui = this["OnGUI"];
            }

            internal MethodInfo this[string name]
            {
                get
                {
                    if (methods.TryGetValue(name, out var m)) return m;
                    for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                    }
                    return methods[name] = m;
                }
            }
        }

        static readonly Dictionary<Type, Script> scripts = new Dictionary<Type, Script>();
        static readonly object[] noArgs = new object[0];

        static Script ScriptOf(MonoBehaviour m)
        {
            if (m.script == null && !scripts.TryGetValue(m.GetType(), out m.script)) scripts[m.GetType()] = m.script = new Script(m.GetType());
            return m.script;
        }

        internal static object Send(MonoBehaviour target, string name, object arg = null)
        {
            var m = ScriptOf(target)[name];
            return m == null ? null : Call(target, m, m.GetParameters().Length == 1 ? new[] { arg } : noArgs);
        }

        static object Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            if (target.destroyed) return null;
            try
            {
                var result = m.Invoke(target, args);
                // Any message method that returns an IEnumerator starts a coroutine here, Awake
                // and Update included; Unity runs only some messages, such as Start, as
                // coroutines.
                if (result is IEnumerator routine) StartCoroutine(target, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Brings the scripts of a GameObject (and its children) in line with its state: Awake, OnEnable, OnDisable; stops coroutines of inactive ones.</summary>
        internal static void Refresh(GameObject go, Component only = null)
        {
            if (!building) RefreshTree(go, go.isScene, only);
        }

        static void RefreshTree(GameObject go, bool scene, Component only)
        {
            foreach (var c in only != null ? new[] { only } : go.components.ToArray())
            {
                if (!(c is MonoBehaviour m) || m.destroyed) continue;
                if (!m.awoken && scene && !go.dying && go.activeInHierarchy)
                {
                    m.awoken = true;
                    Send(m, "Awake");
                }
                bool active = scene && !go.dying && !go.destroyed && go.activeInHierarchy;
                bool on = active && m.awoken && m.enabled && !m.destroyed;
                if (on && !m.live)
                {
                    m.live = true;
                    live.Add(m);
                    Send(m, "OnEnable");
                }
                else if (!on && m.live)
                {
                    m.live = false;
                    live.Remove(m);
                    Send(m, "OnDisable");
                }
                if (!active) m.StopAllCoroutines();
            }
            if (only == null) foreach (var child in go.transform.children.ToArray()) RefreshTree(child.gameObject, scene, null);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(source, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), typeof(Component), map);
            }
            clone.name = source.name + "(Clone)";
            if (parent != null) clone.transform.SetParentQuiet(parent);
            if (setPose)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            Refresh(clone);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType() == typeof(RectTransform) ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.SetActiveQuiet(source.activeSelf);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect) ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, map).transform.SetParentQuiet(go.transform);
            return go;
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<object, object> map)
        {
            for (var t = type; t != stop && t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Copies(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        /// <summary>Whether a field of this type is carried into a clone (as Unity serializes it).</summary>
        static bool Copies(Type t)
        {
            // This copies far more than Unity's serializer. Private fields are carried over
            // without SerializeField, and so are fields of type object and delegates. An instance
            // shared by two fields stays shared in the clone, and cycles are kept through map.
            // Unity, by contrast, leaves unserialized fields at their initial values and
            // duplicates plain objects per field.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray || typeof(Delegate).IsAssignableFrom(t)
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                || (t.Assembly == typeof(Object).Assembly && t.IsDefined(typeof(SerializableAttribute), false)) || t == typeof(object);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Object) return value;
            // Delegates are copied, with each target inside the cloned tree moved to its clone;
            // Unity does not carry delegates into a clone at all.
            if (value is Delegate d)
            {
                return Delegate.Combine(d.GetInvocationList().Select(x =>
                    x.Target != null && map.TryGetValue(x.Target, out var target) ? Delegate.CreateDelegate(x.GetType(), target, x.Method) : x).ToArray());
            }
            var type = value.GetType();
            if (!Copies(type)) return value;
            if (value is Array array)
            {
                if (type.GetElementType().IsValueType || type.GetElementType() == typeof(string)) return array.Clone();
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            var obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null
                ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type, true);
            map[value] = obj;
            CopyFields(value, obj, type, typeof(object), map);
            return obj;
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
                foreach (var g in tree) g.dying = true;
                RefreshTree(go, go.isScene, null);
                foreach (var g in tree)
                {
                    foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m)
                {
                    if (m.live) { m.live = false; live.Remove(m); Send(m, "OnDisable"); }
                    m.StopAllCoroutines();
                    if (m.awoken) Send(m, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            owner.coroutines.Add(c);
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.done) return;
            if (!more)
            {
                c.Stop();
                var waiting = c.parent;
                if (waiting != null && !waiting.done) Advance(waiting);
                return;
            }
            var y = c.routine.Current;
            c.wait = y;
            c.frame = Time.frameCount;
            c.tick = tick;
            if (y is WaitForSeconds w) c.due = Time.now + w.seconds;
            else if (y is IEnumerator inner) y = c.wait = StartCoroutine(c.owner, inner);
            if (c.wait is Coroutine child)
            {
                if (child.done) c.wait = null;
                else child.parent = c;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            tick++;
            foreach (var c in routines.ToArray())
            {
                if (c.done || c.wait is Coroutine) continue;
                bool ready = endOfFrame ? c.wait is WaitForEndOfFrame && c.tick < tick
                    : c.wait is WaitForEndOfFrame ? false
                    : c.wait is AsyncOperation op ? op.isDone
                    : c.frame < Time.frameCount && (!(c.wait is WaitForSeconds) || Time.now >= c.due);
                if (ready) Advance(c);
            }
        }

        // ---- frames ----

        static void RunStarts()
        {
            foreach (var m in live.ToArray())
            {
                if (m.live && !m.started)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
        }

        static void Phase(Func<Script, MethodInfo> pick)
        {
            foreach (var m in live.ToArray())
            {
                var method = pick(ScriptOf(m));
                if (method != null && m.live) Call(m, method, noArgs);
            }
        }

        internal static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            while (Time.fixedDeltaTime > 0 && Time.fixedNow + Time.fixedDeltaTime <= Time.now)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Phase(s => s.fixedUpdate);
                Physics.Step();
                Time.inFixedStep = false;
            }
            RunStarts();
            Phase(s => s.update);
            ResumeCoroutines(false);
            Phase(s => s.lateUpdate);
            // OnGUI is called once per frame with no event; Unity calls it once per GUI event,
            // several times a frame.
            Phase(s => s.gui);
            ResumeCoroutines(true);
            foreach (var op in loads.ToArray())
            {
                if (!op.allowSceneActivation || op.frame >= Time.frameCount) continue;
                loads.Remove(op);
                LoadScene(op.sceneName, true);
                op.isDone = true;
                op.progress = 1f;
            }
            // After the load, so what the new scene's Awake destroys is gone before the next frame's Start.
            var due = destroys.Where(d => d.Value <= Time.now).ToArray();
            destroys.RemoveAll(d => d.Value <= Time.now);
            foreach (var d in due) if (d.Key) DestroyNow(d.Key);
            Input.EndFrame();
        }

        internal static void LoadScene(string name, bool sendLoaded)
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && go.isScene && !go.keep) DestroyNow(go);
            }
            sceneIndex = scenes.Keys.ToList().IndexOf(name);
            // [RuntimeInitializeOnLoadMethod] methods run once: BeforeSceneLoad ones before the first scene is built,
            // the rest after its objects' Awake.
            var methods = initialized ? new MethodInfo[0] : typeof(Object).Assembly.GetTypes().OrderBy(t => t.FullName, StringComparer.Ordinal)
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)).ToArray();
            initialized = true;
            void Initialize(RuntimeInitializeLoadType type)
            {
                // methods holds only static methods from this assembly's types, sorted by full
                // name; Unity finds them in every script assembly and sets no order among them.
                foreach (var m in methods.Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType == type))
                {
                    try { m.Invoke(null, null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
            Initialize(RuntimeInitializeLoadType.BeforeSceneLoad);
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null) Refresh(go);
            }
            Initialize(RuntimeInitializeLoadType.AfterSceneLoad);
            if (sendLoaded) foreach (var m in live.ToArray()) if (m.live) Send(m, "OnLevelWasLoaded", sceneIndex);
        }

        /// <summary>Destroys every object (scene objects with their messages) and clears the frame state.</summary>
        internal static void Clear(bool assetsToo)
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && (assetsToo || go.isScene)) DestroyNow(go);
            }
            foreach (var c in routines.ToArray()) c.Stop();
            destroys.Clear();
            loads.Clear();
        }
    }
}
