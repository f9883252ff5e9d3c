// Stand-in for Unity's player loop (lifecycle messages, coroutines, Invoke, deferred Destroy, Instantiate cloning) so the game runs under .NET; also the host's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> Log = Console.WriteLine;
        public static List<string> OpenedUrls = new List<string>();
        public static bool QuitCalled;

        internal class Invocation { public MonoBehaviour target; public string method; public double time; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string sceneToLoad;
        internal static int frameCount;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double time)> doomed = new List<(Object, double)>();
        static readonly List<Component> pending = new List<Component>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly object Keep = new object();
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static int defer;
        static bool inEndOfFrame;
        static double fixedTime;

        public static void Reset(string dataPath)
        {
            PlayerPrefs.Flush();
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); invokes.Clear(); loads.Clear(); coroutines.Clear(); doomed.Clear(); pending.Clear();
            defer = 0; frameCount = 0; fixedTime = 0; sceneToLoad = null; inEndOfFrame = false;
            SceneManager.Clear(); Resources.Clear(); Input.Clear(); Physics.Clear();
            Time.Clear();
            OpenedUrls.Clear(); QuitCalled = false;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load();
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Frame()
        {
            if (sceneToLoad != null) LoadPending();
            frameCount++;
            Input.BeginFrame();
            // Every frame advances the clock by exactly 1/60 s, whereas Unity measures real
            // elapsed time. With a fixed step of 0.02 s, the loop below runs FixedUpdate on 5 of
            // every 6 frames. The carry goes 0.0167 (none), then 0.0333 to 0.0133, 0.03 to 0.01,
            // and so on.
            Time.Advance(1f / 60f);
            RunStarts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Dispatch("FixedUpdate");
                Physics.Step();
                Time.deltaTime = dt;
            }
            RunStarts();
            Dispatch("Update");
            RunInvokes();
            RunCoroutines();
            Dispatch("LateUpdate");
            inEndOfFrame = true;
            RunCoroutines();
            inEndOfFrame = false;
            coroutines.RemoveAll(c => c.done);
            for (int i = 0; i < doomed.Count; i++)
                if (doomed[i].time <= Time.timeAsDouble) { var o = doomed[i].obj; doomed.RemoveAt(i--); DestroyNow(o); }
            foreach (var op in loads.ToArray())
            {
                // No real loading happens here, unlike Unity, where progress follows the actual
                // load. Progress climbs by 0.3 per frame and stops at 0.9, reaching 0.3, 0.6 and
                // 0.9 over three frames. On the next frame with allowSceneActivation set, the
                // scene is built, progress becomes 1 and isDone becomes true.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation) { loads.Remove(op); LoadNow(op.scene); op.progress = 1f; op.isDone = true; }
            }
            if (sceneToLoad != null) LoadPending();
            PlayerPrefs.Flush();
            Input.EndFrame();
        }

        public static void Broadcast(string message, object arg)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Send(mb, message, arg);
        }

        // What Unity does when the app goes away: the pause and quit messages to the scripts, then PlayerPrefs saved.
        public static void Quit()
        {
            Broadcast("OnApplicationPause", true);
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        public static void Build(Action build)
        {
            int mark = pending.Count;
            defer++;
            try
            {
                build?.Invoke();
                if (defer == 1)
                    for (int i = mark, n = pending.Count; i < n; i++)
                        if (!pending[i].destroyed && !pending[i].go.IsAsset) FillBlanks(pending[i]);
            }
            finally { defer--; }
            if (defer > 0) return;
            var list = pending.ToArray();
            pending.Clear();
            foreach (var c in list) if (c is MonoBehaviour mb) AwakeEnable(mb);
        }

        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name) { asset = true };
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        public static void FillBlanks(GameObject go)
        {
            foreach (var c in go.components.ToArray()) FillBlanks(c);
            foreach (var child in go.tr.children.ToArray()) FillBlanks(child.go);
        }

        static void FillBlanks(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f) || f.GetValue(c) != null) continue;
                    // Unity leaves an unassigned serialized object reference null, but this code
                    // fills it. A component field takes a matching component of the same object.
                    // Otherwise a new child named after the field is made, and either returned for
                    // a GameObject field or given the component (BoxCollider for Collider, Image
                    // for Graphic, and so on). Other engine types get a fresh asset. Object types
                    // from outside the engine assembly stay null.
                    if (typeof(Object).IsAssignableFrom(ft)) { if (ft.Assembly == typeof(Object).Assembly) f.SetValue(c, Blank(ft, f.Name, c.go)); }
                    else f.SetValue(c, Empty(ft)); // Unity never leaves a serialized string, array, list or serializable class null

                }
        }

        static object Empty(Type ft)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            bool serializable = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly != typeof(object).Assembly;
            return serializable && ft.IsClass && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : null;
        }

        static Object Blank(Type ft, string name, GameObject owner)
        {
            if (typeof(Component).IsAssignableFrom(ft) && ft != typeof(Transform) && owner.GetComponent(ft) is Component own) return own; // a part of the same object
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                var child = new GameObject(name);
                child.tr.SetParent(owner.tr, false);
                if (ft == typeof(GameObject)) return child;
                Type ct = ft == typeof(Collider) ? typeof(BoxCollider) : ft == typeof(Collider2D) ? typeof(BoxCollider2D)
                    : ft == typeof(Renderer) ? typeof(MeshRenderer) : ft == typeof(UI.Graphic) ? typeof(UI.Image) : ft;
                return ct.IsAbstract ? null : child.AddComponent(ct);
            }
            return NewAsset(ft == typeof(Texture) ? typeof(Texture2D) : ft, name);
        }

        internal static Object NewAsset(Type type, string name)
        {
            if (type.IsAbstract) return null;
            Object asset;
            try { asset = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { asset = (Object)RuntimeHelpers.GetUninitializedObject(type); }
            asset.name = name;
            return asset;
        }

        static bool Serialized(FieldInfo f) => !f.IsInitOnly && (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField), true));

        // ---- registry and lifecycle ----

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (defer > 0) pending.Add(c);
            else if (c is MonoBehaviour m) AwakeEnable(m);
        }

        static void AwakeEnable(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (defer > 0) { pending.Add(mb); return; }
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb) { if (mb.enabled) AwakeEnable(mb); else Disable(mb); }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.activeInHierarchy == was) return;
            if (was) Deactivate(go); else Activate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) AwakeEnable(mb);
            foreach (var t in go.tr.children.ToArray()) if (t.go.active) Activate(t.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) { Disable(mb); StopCoroutines(mb); }
            foreach (var t in go.tr.children.ToArray()) if (t.go.active) Deactivate(t.go);
        }

        static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var mb = behaviours[i];
                if (mb.started || !mb.onEnabled || mb.destroyed) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        static void Dispatch(string message)
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                var mb = behaviours[i];
                if (mb.started && mb.onEnabled && !mb.destroyed) Call(mb, message);
            }
        }

        internal static void QueueDestroy(Object obj, float t) => doomed.Add((obj, Time.timeAsDouble + t));

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                Kill(go);
                go.tr.parentT?.children.Remove(go.tr);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                if (c is MonoBehaviour mb) Disable(mb);
                c.go.components.Remove(c);
                Kill(c);
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Kill(c);
            foreach (var t in go.tr.children.ToArray()) Kill(t.go);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.target == mb);
            }
            c.destroyed = true;
        }

        internal static void LoadPending() { var name = sceneToLoad; sceneToLoad = null; LoadNow(name); }

        internal static void LoadNow(string name)
        {
            foreach (var go in objects.ToArray())
                if (go.tr.parentT == null && !go.asset && !go.dontDestroy) DestroyNow(go);
            var scene = SceneManager.SetActive(name);
            Build(SceneManager.Builder(name));
            SceneManager.RaiseLoaded(scene);
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- reflection dispatch ----

        static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) { found = m; break; }
            return methods[(type, name, argc)] = found;
        }

        static object Call(MonoBehaviour mb, string name, object[] args = null)
        {
            var m = Method(mb.GetType(), name, args?.Length ?? 0);
            return m == null ? null : Run(mb, m, args);
        }

        static object Run(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException; // the script's own exception, as Unity logs it
            Log($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
        }

        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            Type t = mb.GetType();
            MethodInfo m1 = Method(t, name, 1), m0 = Method(t, name, 0);
            var m = value != null ? m1 ?? m0 : m0 ?? m1;
            if (m == null) return false;
            Run(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        internal static void SendTrigger(GameObject go, string message, Collider other)
        {
            var args = new object[] { other };
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, message, args);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.time > Time.timeAsDouble || !invokes.Remove(inv)) continue;
                var m = Method(inv.target.GetType(), inv.method, 0);
                if (m == null) Debug.LogError($"Trying to Invoke method: {inv.target.GetType().Name}.{inv.method} couldn't be called.");
                else Run(inv.target, m, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb) { foreach (var co in coroutines) if (co.owner == mb) co.done = true; }

        static void Step(Coroutine co)
        {
            object cur;
            try
            {
                if (!co.routine.MoveNext()) { Finish(co); return; }
                cur = co.routine.Current;
            }
            catch (Exception e) { LogException(e); Finish(co); return; }
            if (co.done) return;
            co.wait = cur;
            co.frame = frameCount;
            co.endOfFrame = false;
            switch (cur)
            {
                case WaitForSeconds w: co.until = Time.timeAsDouble + w.seconds; break;
                case WaitForEndOfFrame _: co.endOfFrame = true; if (inEndOfFrame) co.frame++; break;
                case Coroutine c: c.waiter = co; break;
                case IEnumerator e when !(e is CustomYieldInstruction):
                    var inner = StartCoroutine(co.owner, e);
                    co.wait = inner;
                    if (inner != null) inner.waiter = co;
                    break;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            var w = co.waiter;
            if (w != null && !w.done && w.wait == co && w.frame < frameCount) Step(w);
        }

        static bool Ready(Coroutine co)
        {
            if (co.endOfFrame) return inEndOfFrame && co.frame <= frameCount;
            if (inEndOfFrame || co.frame >= frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.timeAsDouble >= co.until;
                case Coroutine c: return c.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            for (int i = 0, n = coroutines.Count; i < n; i++)
            {
                var co = coroutines[i];
                if (!co.done && Ready(co)) Step(co);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            Build(() =>
            {
                root = CloneTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                Transform t = root.tr, s = src.tr;
                bool local = parent != null && !worldPositionStays;
                t.localPosition = position ?? (local ? s.localPosition : s.position);
                t.localRotation = rotation ?? (local ? s.localRotation : s.rotation);
                if (parent != null) t.SetParent(parent, worldPositionStays);
            });
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            if (src.tr is RectTransform sr)
            {
                var r = new RectTransform { anchorMin = sr.anchorMin, anchorMax = sr.anchorMax, sizeDelta = sr.sizeDelta };
                go.tr.ReplaceWith(r);
            }
            map[src.tr] = go.tr;
            go.tr.localPosition = src.tr.localPosition;
            go.tr.localRotation = src.tr.localRotation;
            go.tr.localScale = src.tr.localScale;
            foreach (var sc in src.components)
            {
                if (sc is Transform) continue;
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.go = go;
                if (c is Behaviour b) b.enabled = ((Behaviour)sc).enabled;
                go.components.Add(c);
                map[sc] = c;
                Added(c);
            }
            foreach (var child in src.tr.children)
            {
                var cc = CloneTree(child.go, map);
                cc.tr.parentT = go.tr;
                go.tr.children.Add(cc.tr);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !Serialized(f)) continue;
                    var v = CopyValue(f.GetValue(src), map, depth);
                    if (v != Keep) f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a when a.Rank == 1:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) { var e = a.GetValue(i); var x = CopyValue(e, map, depth + 1); arr.SetValue(x == Keep ? e : x, i); }
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) { var x = CopyValue(e, map, depth + 1); list.Add(x == Keep ? e : x); }
                    return list;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && t.Namespace?.StartsWith("System") != true)
            {
                var copy = memberwise.Invoke(v, null);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return Keep;
        }
    }
}
