// Stand-in for UnityEngine (engine core): the engine loop (boot, frames, lifecycle messages, coroutines, destroys, scene loads, cloning, serialized-field fill).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameSeconds = 1f / 60f;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(Object).Assembly;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> pendingSet = new HashSet<MonoBehaviour>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();
        static readonly object Skip = new object();
        static int deferWake;
        static double fixedDue;
        static bool shutDown;
        static GameObject hovered, pressed;
        [ThreadStatic] internal static GameObject constructing;

        // ---- entry points for the host and the tests ----
        public static void Boot()
        {
            RunInitializers(true);
            LoadNow(0);
            RunInitializers(false);
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Each frame advances a fixed 1/60 s of game time, scaled by timeScale, whatever the
            // wall-clock time; Unity measures the real frame instead.
            Time.dt = FrameSeconds * Time.timeScale;
            Time.udt = FrameSeconds;
            Input.BeginFrame();
            var mbs = Behaviours();
            foreach (var mb in mbs)
            {
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator e && Runs(mb)) mb.StartCoroutine(e);
                }
            }
            // Unlike Unity, nothing like Time.maximumDeltaTime limits the catch-up here. At
            // timeScale 10, a frame adds 0.1667 s, which runs 8 FixedUpdates at 0.02 and carries
            // the rest.
            for (fixedDue += Time.dt; Time.fixedDeltaTime > 0 && fixedDue >= Time.fixedDeltaTime - 1e-6; fixedDue -= Time.fixedDeltaTime)
            {
                foreach (var mb in mbs)
                {
                    if (Runs(mb) && mb.started) Send(mb, "FixedUpdate");
                }
            }
            MouseEvents();
            foreach (var mb in mbs)
            {
                if (Runs(mb) && mb.started) Send(mb, "Update");
            }
            RunCoroutines(false);
            foreach (var mb in mbs)
            {
                if (Runs(mb) && mb.started) Send(mb, "LateUpdate");
            }
            RunCoroutines(true);
            while (toDestroy.Count > 0)
            {
                var l = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in l) DestroyNow(o);
            }
            foreach (var op in loads.ToArray())
            {
                if (op.isAsync && (op.progress < 0.9f || !op.allowSceneActivation))
                {
                    op.progress = 0.9f;
                    continue;
                }
                loads.Remove(op);
                LoadNow(op.scene);
                op.Complete();
                break;
            }
            if (Application.quitRequested) Shutdown();
            Time.t += Time.dt;
            Time.ut += Time.udt;
        }

        public static void Shutdown()
        {
            if (shutDown) return;
            shutDown = true;
            Application.quitRequested = true;
            foreach (var mb in Behaviours())
            {
                if (Runs(mb)) Send(mb, "OnApplicationQuit");
            }
            try
            {
                Application.RaiseQuitting();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            foreach (var r in roots.ToArray()) DestroyNow(r.go);
        }

        public static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r.go);
            roots.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            pendingWake.Clear();
            pendingSet.Clear();
            loads.Clear();
            deferWake = 0;
            fixedDue = 0;
            shutDown = false;
            hovered = pressed = null;
            Time.t = Time.ut = 0;
            Time.dt = Time.udt = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Input.Clear();
            Resources.Clear();
            PlayerPrefs.Forget();
            SceneManager.activeIndex = -1;
            Application.ResetSettings();
        }

        public static void FillSerializedFields()
        {
            deferWake++;
            try
            {
                var scene = AllObjects().Where(g => !g.transform.root.gameObject.keep).SelectMany(g => g.comps).Where(c => !c.destroyed).ToList();
                foreach (var c in scene.ToArray()) FillObject(c, c.go, scene, 0);
            }
            finally
            {
                deferWake--;
            }
            FlushWake();
        }

        // ---- queries ----
        internal static List<GameObject> AllObjects()
        {
            var l = new List<GameObject>();
            foreach (var r in roots.ToArray()) AddTree(r.go, l);
            return l;
        }

        internal static List<GameObject> Subtree(GameObject g)
        {
            var l = new List<GameObject>();
            AddTree(g, l);
            return l;
        }

        static void AddTree(GameObject g, List<GameObject> l)
        {
            l.Add(g);
            foreach (var c in g.transform.children) AddTree(c.go, l);
        }

        internal static List<GameObject> ActiveSubtree(GameObject g) => Subtree(g).Where(x => x.activeInHierarchy).ToList();
        internal static IEnumerable<T> FindAll<T>(bool inactive) where T : Object
        {
            foreach (var g in AllObjects())
            {
                if (!inactive && !g.activeInHierarchy) continue;
                if (g is T t) yield return t;
                foreach (var c in g.comps.ToArray())
                {
                    if (c is T tc && !c.destroyed) yield return tc;
                }
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
        static bool Runs(MonoBehaviour mb) => mb.awoken && mb.isActiveAndEnabled;

        // ---- messages and lifecycle ----
        static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethod(name, Fields, null, Type.EmptyTypes, null);
            return methods[(t, name)] = m;
        }

        internal static object Send(MonoBehaviour mb, string name)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        static void SendAll(GameObject g, string name)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c is MonoBehaviour mb && Runs(mb)) Send(mb, name);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (deferWake > 0)
            {
                if (pendingSet.Add(mb)) pendingWake.Add(mb);
                return;
            }
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.destroyed && mb.enabledFlag && !mb.onEnabled && mb.go.activeInHierarchy)
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        static void FlushWake()
        {
            while (deferWake == 0 && pendingWake.Count > 0)
            {
                var l = pendingWake.ToArray();
                pendingWake.Clear();
                pendingSet.Clear();
                foreach (var mb in l) Wake(mb);
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Send(mb, "OnDisable");
        }

        internal static void Awaken(GameObject g)
        {
            foreach (var x in Subtree(g))
            {
                if (x.activeInHierarchy)
                {
                    foreach (var c in x.comps.ToArray())
                    {
                        if (c is MonoBehaviour mb) Wake(mb);
                    }
                }
            }
        }

        internal static void Dormant(List<GameObject> was)
        {
            foreach (var x in was)
            {
                if (!x.activeInHierarchy)
                {
                    foreach (var c in x.comps.ToArray())
                    {
                        if (c is MonoBehaviour mb)
                        {
                            Disable(mb);
                            mb.StopAllCoroutines();
                        }
                    }
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!Object.Alive(go)) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return go.transform as RectTransform ?? MakeRect(go);
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("Cannot add component of type " + type.Name + ".");
                return null;
            }
            var c = Construct(type, go);
            if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
            return c;
        }

        static Component Construct(Type type, GameObject go)
        {
            var prev = constructing;
            constructing = go;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.go = go;
                go.comps.Add(c);
                return c;
            }
            finally
            {
                constructing = prev;
            }
        }

        static RectTransform MakeRect(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform { go = go, parentT = old.parentT };
            rt.CopyFrom(old);
            var sib = old.parentT != null ? old.parentT.children : go.asset ? null : roots;
            if (sib != null)
            {
                int i = sib.IndexOf(old);
                if (i >= 0) sib[i] = rt;
            }
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentT = rt;
            go.comps[0] = rt;
            go.transform = rt;
            old.destroyed = true;
            return rt;
        }

        // ---- destroy ----
        internal static void DestroyLater(Object o)
        {
            if (Object.Alive(o) && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o) || o.dying) return;
            if (o is GameObject g)
            {
                DestroyObject(g);
            }
            else if (o is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (o is Component c)
            {
                c.dying = true;
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    mb.StopAllCoroutines();
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void DestroyObject(GameObject g)
        {
            var all = Subtree(g);
            foreach (var x in all) x.dying = true;
            foreach (var x in all)
            {
                foreach (var c in x.comps.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Disable(mb);
                        mb.StopAllCoroutines();
                    }
                }
            }
            foreach (var x in all)
            {
                foreach (var c in x.comps.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                }
            }
            var t = g.transform;
            if (t.parentT != null)
            {
                t.parentT.children.Remove(t);
            }
            else
            {
                roots.Remove(t);
            }
            foreach (var x in all)
            {
                x.destroyed = true;
                foreach (var c in x.comps) c.destroyed = true;
            }
            if (hovered == g) hovered = null;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Object.Alive(mb) || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastStep = Time.frameCount;
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    break;
                }
                var e = c.stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    c.done = true;
                    break;
                }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator ie && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(ie);
                    continue;
                }
                if (y is Coroutine other && other.done) continue;
                c.wait = y;
                if (y is CustomYieldInstruction && Ready(c)) continue; // as in Unity: a condition already met goes on at once
                if (y is WaitForSeconds w) c.resumeAt = Time.t + w.seconds;
                break;
            }
        }

        static bool Ready(Coroutine c)
        {
            try
            {
                return c.wait switch
                {
                    WaitForSeconds _ => Time.t >= c.resumeAt - 1e-9,
                    CustomYieldInstruction y => !y.keepWaiting,
                    Coroutine o => o.done,
                    AsyncOperation op => op.isDone,
                    _ => true,
                };
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                c.done = true;
                return false;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.Where(c => !c.done && (c.wait is WaitForEndOfFrame) == endOfFrame).ToArray())
            {
                if (c.done) continue;
                if (!Object.Alive(c.owner) || !c.owner.go.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (endOfFrame || c.lastStep != Time.frameCount && Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- mouse ----
        static void MouseEvents()
        {
            var h = Input.objectUnderMouse;
            if (h == null || !h.activeInHierarchy || h.GetComponent<Collider>() is Collider off && !off.enabled) h = null;
            if (h != hovered)
            {
                if (hovered != null) SendAll(hovered, "OnMouseExit");
                hovered = h;
                if (h != null) SendAll(h, "OnMouseEnter");
            }
            if (h != null) SendAll(h, "OnMouseOver");
            if (Input.GetMouseButtonDown(0))
            {
                pressed = h;
                if (h != null) SendAll(h, "OnMouseDown");
            }
            else if (pressed != null && Input.GetMouseButton(0))
            {
                SendAll(pressed, "OnMouseDrag");
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                var p = pressed;
                pressed = null;
                SendAll(p, "OnMouseUp");
                if (p == h) SendAll(p, "OnMouseUpAsButton");
            }
        }

        // ---- scenes ----
        internal static AsyncOperation QueueLoad(int index, bool isAsync)
        {
            // With no scene names registered, any non-negative index is accepted here; Unity
            // rejects an index outside the build list.
            if (index < 0 || SceneManager.sceneNames.Length > 0 && index >= SceneManager.sceneNames.Length)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { scene = index, isAsync = isAsync };
            loads.Add(op);
            return isAsync ? op : null;
        }

        static void LoadNow(int index)
        {
            foreach (var r in roots.ToArray())
            {
                if (!r.go.keep) DestroyNow(r.go);
            }
            SceneManager.activeIndex = index;
            deferWake++;
            try
            {
                SceneManager.sceneBuilder?.Invoke(index);
                FillSerializedFields();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                deferWake--;
            }
            FlushWake();
            SceneManager.RaiseLoaded();
        }

        static void RunInitializers(bool beforeScene)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
            {
                foreach (var n in a.GetReferencedAssemblies())
                {
                    if (!Framework(n.Name))
                    {
                        try
                        {
                            Assembly.Load(n);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !Framework(a.GetName().Name)))
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var at = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        // Every load type other than AfterSceneLoad runs together before the first
                        // scene, in reflection order, rather than in Unity's separate earlier
                        // stages.
                        if (at == null || (at.loadType == RuntimeInitializeLoadType.AfterSceneLoad) == beforeScene) continue;
                        try
                        {
                            m.Invoke(null, null);
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException ?? e);
                        }
                    }
            }
        }

        static bool Framework(string n) => n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("xunit") || n.StartsWith("testhost");

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot) where T : Object
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var a = original.CloneAsset();
                a.name = original.name + "(Clone)";
                return (T)a;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(src, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map, 0);
            root.name = src.name + "(Clone)";
            root.asset = false;
            var rt = root.transform;
            rt.parentT = parent;
            if (parent != null)
            {
                parent.children.Add(rt);
            }
            else
            {
                roots.Add(rt);
            }
            if (pos.HasValue)
            {
                rt.position = pos.Value;
                rt.rotation = rot.Value;
            }
            else if (parent != null && worldStays)
            {
                rt.position = src.transform.position;
                rt.rotation = src.transform.rotation;
            }
            Awaken(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
            map[src] = g;
            if (src.transform is RectTransform) MakeRect(g);
            g.transform.CopyFrom(src.transform);
            map[src.transform] = g.transform;
            foreach (var c in src.comps.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var d = Construct(c.GetType(), g);
                if (c is Behaviour b) ((Behaviour)d).enabledFlag = b.enabledFlag;
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var ch in src.transform.children.ToArray())
            {
                var cg = CloneTree(ch.go, map, pairs);
                cg.asset = false;
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static bool Core(Type k) => k == typeof(object) || k == typeof(Object) || k == typeof(Component) || k == typeof(Behaviour) || k == typeof(MonoBehaviour) || k == typeof(Transform) || k == typeof(RectTransform);
        internal static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            for (var k = s.GetType(); !Core(k) && k != typeof(ValueType); k = k.BaseType)
                foreach (var f in k.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || k.Assembly != stubs && !IsSerialized(f)) continue;
                    var v = CopyValue(f.GetValue(s), map, depth);
                    if (v != Skip) f.SetValue(d, v);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (v is Array a)
            {
                var et = t.GetElementType();
                if (a.Rank != 1 || !SerializableType(et)) return Skip;
                var n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var x = CopyValue(a.GetValue(i), map, depth);
                    if (x == Skip) return Skip;
                    n.SetValue(x, i);
                }
                return n;
            }
            if (IsList(t))
            {
                if (!SerializableType(t.GetGenericArguments()[0])) return Skip;
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v)
                {
                    var x = CopyValue(e, map, depth);
                    if (x == Skip) return Skip;
                    n.Add(x);
                }
                return n;
            }
            if (!SerializableClass(t) || depth > 10) return Skip;
            var c = New(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool SerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(string) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
            && (t.Assembly == stubs || (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System"));
        static bool SerializableType(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || SerializableClass(t) || t.IsValueType && !t.IsGenericType;
        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // ---- serialized-field fill and placeholders ----
        static void FillObject(object target, GameObject owner, List<Component> scene, int depth)
        {
            for (var k = target.GetType(); k != null && k.Assembly != stubs; k = k.BaseType)
                foreach (var f in k.GetFields(Fields))
                {
                    if (!IsSerialized(f)) continue;
                    var v = f.GetValue(target);
                    if (v is null)
                    {
                        var n = Blank(f.FieldType, f.Name, owner, scene, depth);
                        if (n != null) f.SetValue(target, n);
                    }
                    else
                    {
                        FillInside(v, f.Name, owner, scene, depth);
                    }
                }
        }

        static void FillInside(object v, string name, GameObject owner, List<Component> scene, int depth)
        {
            if (v is Object || v is string) return;
            var t = v.GetType();
            if (v is IList list && (t.IsArray || IsList(t)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                if (t.IsArray && t.GetArrayRank() != 1 || !SerializableType(et)) return;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] is null)
                    {
                        var n = Blank(et, name + i, owner, scene, depth);
                        if (n != null) list[i] = n;
                    }
                    else
                    {
                        FillInside(list[i], name + i, owner, scene, depth);
                    }
                }
            }
            else if (SerializableClass(t) && depth < 8)
            {
                FillObject(v, owner, scene, depth + 1);
            }
        }

        static object Blank(Type t, string name, GameObject owner, List<Component> scene, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType()) ? Array.CreateInstance(t.GetElementType(), 0) : null;
            if (IsList(t)) return SerializableType(t.GetGenericArguments()[0]) ? Activator.CreateInstance(t) : null;
            if (SerializableClass(t))
            {
                // Nesting stops eight levels down here; Unity's serializer goes to ten.
                if (depth >= 8) return null;
                var n = New(t);
                FillObject(n, owner, scene, depth + 1);
                return n;
            }
            if (!typeof(Object).IsAssignableFrom(t) || depth >= 4) return null;
            if (typeof(Component).IsAssignableFrom(t) && t != typeof(Transform) && t != typeof(RectTransform))
            {
                // A stand-in's widget is wired from its own object, else gets its own placeholder; a game
                // script's reference finds the scene's component, else stays unwired (null) as Unity leaves it.
                bool game = t.Assembly != stubs;
                var found = owner.GetComponent(t) ?? (game ? scene.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)) : null);
                if (found != null || game) return found;
            }
            var o = Placeholder(t, name, owner);
            if (o is Component pc)
            {
                foreach (var c in pc.go.comps.ToArray()) FillObject(c, pc.go, scene, depth + 1);
            }
            return o;
        }

        internal static Object Placeholder(Type t, string name, GameObject parent)
        {
            var conc = Concrete(t);
            if (conc == null) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var g = new GameObject(name, parent == null);
                if (parent != null) g.transform.SetParent(parent.transform, false);
                var ns = conc.Namespace ?? "";
                if (parent?.transform is RectTransform || ns == "UnityEngine.UI" || ns == "TMPro" || ns == "UnityEngine.EventSystems" || conc == typeof(Canvas)) MakeRect(g);
                return t == typeof(GameObject) ? g : AddComponent(g, conc);
            }
            var ctor = conc.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var ints = ctor != null ? null : conc.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(c => c.GetParameters().All(p => p.ParameterType == typeof(int))).OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            var o = (Object)(ctor != null ? ctor.Invoke(null) : ints != null ? ints.Invoke(ints.GetParameters().Select(p => (object)1).ToArray()) : RuntimeHelpers.GetUninitializedObject(conc));
            o.name = name;
            return o;
        }

        static Type Concrete(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters) return t;
            if (concrete.TryGetValue(t, out var c)) return c;
            Func<Type, int> depthOf = x =>
            {
                int n = 0;
                for (var k = x; k != t && k != null; k = k.BaseType) n++;
                return n;
            };
            c = new[] { stubs, t.Assembly }.Distinct().SelectMany(a =>
            {
                try
                {
                    return a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    return e.Types.Where(x => x != null).ToArray();
                }
            })
                .Where(x => x.IsSubclassOf(t) && !x.IsAbstract && !x.ContainsGenericParameters).OrderBy(depthOf).FirstOrDefault();
            return concrete[t] = c;
        }
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }
}
