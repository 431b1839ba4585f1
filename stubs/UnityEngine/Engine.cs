// Stand-in for the Unity player's own loop (Unity engine): keeps the scene's objects, calls the
// scripts' Awake/OnEnable/Start/Update/OnDisable/OnDestroy by name as Unity does, runs coroutines,
// animators and tweens a frame at a time, and loads the scenes that the host registered.
// The host (example/ and the tests) drives it through the public members here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitFor;
        internal float waitLeft;
        internal int stepFrame = -1;
        internal bool done;
    }

    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> building;
        static string pendingScene;
        static Action sceneLoaded;
        internal static event Action<float> Ticked;
        public static string ActiveScene { get; private set; } = "";
        public static int FrameCount { get; private set; }
        // スクリプトが投げた例外（Unity と同じく記録して続ける）
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void RegisterScene(string sceneName, Action build) => scenes[sceneName] = build;

        // テスト用：すべてを捨てて最初の状態に戻す
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyTree();
            objects.Clear(); coroutines.Clear(); scenes.Clear(); Errors.Clear();
            Ticked = null; pendingScene = null; building = null; ActiveScene = ""; FrameCount = 0;
            Time.Reset();
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Unregister(GameObject go) { objects.Remove(go); }
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !go.Root.isPrefab) yield return go;
        }
        public static IEnumerable<GameObject> Objects => AllSceneObjects();

        // プレハブ：シーンの外に置く（Awake も Update もされず、Find にもかからない）
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null);
            go.isPrefab = true;
            return go;
        }

        public static void LoadScene(string sceneName)
        {
            pendingScene = null; sceneLoaded = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) go.DestroyTree();
            foreach (Coroutine c in coroutines) if (c.owner.destroyed) c.done = true;
            building = new List<Component>();
            scenes[sceneName]();
            List<Component> made = building;
            Placeholders.Fill(made);
            building = null;
            ActiveScene = sceneName;
            foreach (Component c in made) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }
        internal static void RequestScene(string sceneName, Action loaded) { pendingScene = sceneName; sceneLoaded = loaded; }

        // 1 フレーム：Start、Update、コルーチン、アニメーター、トゥイーン、シーン切り替えの順
        public static void Frame(float dt)
        {
            FrameCount++;
            Time.Advance(dt);
            List<MonoBehaviour> live = LiveScripts();
            foreach (MonoBehaviour m in live)
                if (!m.started && m.isActiveAndEnabled && !m.destroyed)
                {
                    m.started = true;
                    object r = Call(m, "Start");
                    if (r is IEnumerator e) StartCoroutine(m, e);
                }
            foreach (MonoBehaviour m in live) if (m.isActiveAndEnabled && !m.destroyed && m.started) Call(m, "Update");
            foreach (Coroutine c in coroutines.ToArray()) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (GameObject go in AllSceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (!(c is Behaviour b) || b.enabled) c.EngineTick(Time.deltaTime);
            Ticked?.Invoke(Time.deltaTime);
            foreach (MonoBehaviour m in LiveScripts()) if (m.isActiveAndEnabled && m.started) Call(m, "LateUpdate");
            if (pendingScene != null)
            {
                Action loaded = sceneLoaded;
                LoadScene(pendingScene);
                loaded?.Invoke();
            }
        }

        public static void Run(float seconds, float fps = 30f)
        {
            int n = (int)Math.Round(seconds * fps);
            for (int i = 0; i < n; i++) Frame(1f / fps);
        }

        // アプリが裏に回る／戻る
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour m in LiveScripts()) Call(m, "OnApplicationPause", paused);
        }

        static List<MonoBehaviour> LiveScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in AllSceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour m && m.awoken) list.Add(m);
            return list;
        }

        // 名前でスクリプトのメソッドを呼ぶ（private も、Unity のマジックメソッドと同じく）
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo mi = Find(target.GetType(), method, args.Length);
            if (mi == null) return null;
            try { return mi.Invoke(target, args.Length == 0 && mi.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        internal static MethodInfo Find(Type t, string method, int argc)
        {
            if (methods.TryGetValue((t, method + argc), out MethodInfo mi)) return mi;
            for (Type k = t; k != null && mi == null; k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length == argc) { mi = m; break; }
            return methods[(t, method + argc)] = mi;
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake");
            }
            if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Enable(c);
        }
        static void Enable(Component c)
        {
            c.EngineEnable();
            if (c is MonoBehaviour) Call(c, "OnEnable");
        }
        static void Disable(Component c)
        {
            if (c is MonoBehaviour m)
            {
                Call(m, "OnDisable");
                // Disabling only the script stops its coroutines here too. Unity keeps them
                // running in that case and stops a script's coroutines only when its GameObject is
                // deactivated or the script is destroyed.
                StopCoroutines(m);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (building != null) { building.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Wake(c);
        }
        internal static void ComponentRemoved(Component c)
        {
            if (c.gameObject.activeInHierarchy && c.awoken && (!(c is Behaviour b) || b.enabled)) Disable(c);
            Destroyed(c);
        }
        internal static void Destroyed(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour m) StopCoroutines(m);
        }
        internal static void EnabledChanged(Behaviour b, bool on)
        {
            if (!b.awoken) { if (on) Wake(b); return; }
            if (on) Enable(b); else Disable(b);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isPrefab && go.transform.parent == null) return;
            if (building != null && active) { foreach (Component c in go.components) if (!building.Contains(c)) building.Add(c); }
            else
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (active) Wake(c);
                    else if (c.awoken && (!(c is Behaviour b) || b.enabled)) Disable(c);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        // コルーチン：yield の中身（null、WaitForSeconds、入れ子、別のコルーチン、非同期ロード）を待つ
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
        }
        static void Step(Coroutine c)
        {
            if (c.done || c.stepFrame == FrameCount) return;
            if (c.waitFor is WaitForSeconds) { c.waitLeft -= Time.deltaTime; if (c.waitLeft > 1e-5f) return; }
            else if (c.waitFor is Coroutine other && !other.done) return;
            else if (c.waitFor is AsyncOperation op && !op.isDone) return;
            Advance(c);
        }
        static void Advance(Coroutine c)
        {
            c.stepFrame = FrameCount;
            c.waitFor = null;
            while (!c.done && c.stack.Count > 0)
            {
                bool more;
                try { more = c.stack.Peek().MoveNext(); }
                catch (Exception e) { Errors.Add(e); Console.Error.WriteLine(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = c.stack.Peek().Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds w) c.waitLeft = w.seconds;
                return;
            }
            c.done = true;
        }

        // シーンを組むときに作った GameObject を写す（Instantiate）
        internal static GameObject CopyTree(GameObject src, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>();
            GameObject copy = CopyObject(src, map, made);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.transform.SetParent(parent);
            if (building != null) { building.AddRange(made); return copy; }
            foreach (Component c in made) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            return copy;
        }
        static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map, List<Component> made)
        {
            List<Component> saved = building;
            building = new List<Component>();
            // Every copy keeps its source's name, the root included. Unity's Instantiate names the
            // root copy with "(Clone)" appended.
            GameObject go = new GameObject(src.name);
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            RectTransform from = (RectTransform)src.transform, to = (RectTransform)go.transform;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            to.anchorMin = from.anchorMin; to.anchorMax = from.anchorMax; to.pivot = from.pivot;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = go.AddComponent(c.GetType());
                map[c] = n;
                made.Add(n);
            }
            building = saved;
            foreach (Transform child in src.transform.children.ToArray())
                CopyObject(child.gameObject, map, made).transform.SetParent(go.transform);
            return go;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Placeholders.IsStub(t) && !Placeholders.Serialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array a && (typeof(Object).IsAssignableFrom(a.GetType().GetElementType())))
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
                return n;
            }
            if (v is Array plain) return plain.Clone();
            // Lists and other plain objects in fields come back unchanged, so the copy shares them
            // with its source, and cloned arrays are shallow. Unity's Instantiate gives the copy
            // its own instances of serialized lists and classes.
            return v;
        }
    }
}
