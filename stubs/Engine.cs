/*
 * Stand-in of the Unity player loop. UnityPlayer is this stand-in's own hook for host/: it loads
 * the scenes that host/ registers and runs the frames (Awake, Start, FixedUpdate and 2D physics,
 * Update, Invoke and coroutines, animation events, LateUpdate, then the Destroy calls). An
 * exception in one call is printed to standard error and the loop goes on, as in Unity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        const float FIXED_STEP = 0.02f;

        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<GameObject> roots = new List<GameObject>();
        static List<Object> toDestroy = new List<Object>();
        static List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<Action> later = new List<Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static float fixedTime;
        static int holdAwake;
        internal static string activeScene = string.Empty;
        internal static Vector3 mouse;
        internal static bool mouseHeld;
        internal static bool mouseDown;
        static bool mouseSet;
        static bool mouseBefore;

        public static List<GameObject> Roots
        {
            get { return roots.FindAll(g => g.inWorld); }
        }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void Boot(string firstScene)
        {
            pendingScene = firstScene;
            LoadPendingScene();
        }

        public static void SetMouse(Vector2 worldPoint, bool down)
        {
            mouse = worldPoint;
            mouseSet = down;
        }

        public static void Later(Action action)
        {
            later.Add(action);
        }

        public static GameObject Prefab(GameObject go)
        {
            Root(go).inWorld = false;
            roots.Remove(Root(go));
            return go;
        }

        public static void Pause()
        {
            SendAll("OnApplicationPause", true);
            SendAll("OnApplicationPause", false);
        }

        public static void Quit()
        {
            SendAll("OnApplicationQuit");
        }

        public static void Clear()
        {
            scenes.Clear();
            roots.Clear();
            toDestroy.Clear();
            invokes.Clear();
            routines.Clear();
            later.Clear();
            Physics2D.Clear();
            pendingScene = null;
            activeScene = string.Empty;
            Time.time = 0f;
            fixedTime = 0f;
            mouseSet = mouseBefore = mouseHeld = mouseDown = false;
            Application.targetFrameRate = -1;
            Random.Reset();
            PlayerPrefs.Reset();
        }

        public static void Frame()
        {
            // Without a target frame rate each frame counts as 1/30 s, so Time.time moves in even
            // steps, unlike Unity, where frame time depends on the machine.
            float step = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30f;
            Action[] answers = later.ToArray();
            later.Clear();
            foreach (Action a in answers)
            {
                Guard(a);
            }
            LoadPendingScene();
            mouseHeld = mouseSet;
            mouseDown = mouseSet && !mouseBefore;
            mouseBefore = mouseSet;
            RunStarts();
            Time.time += step;
            while (fixedTime + FIXED_STEP <= Time.time + 0.0001f)
            {
                fixedTime += FIXED_STEP;
                Time.deltaTime = FIXED_STEP;
                CallAll("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = step;
            RunStarts();
            CallAll("Update");
            RunInvokes();
            RunRoutines();
            Animator.StepAll(step);
            CallAll("LateUpdate");
            Flush();
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null)
            {
                return;
            }
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in roots.ToArray())
            {
                if (!g.kept)
                {
                    DestroyNow(g);
                }
            }
            activeScene = name;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            holdAwake++;
            Guard(build);
            holdAwake--;
            foreach (GameObject g in roots.ToArray())
            {
                Activate(g);
            }
        }

        internal static void AddRoot(GameObject g)
        {
            if (!roots.Contains(g))
            {
                roots.Add(g);
            }
            if (g.transform.parentTransform == null && !g.destroyed)
            {
                g.inWorld = true;
            }
        }

        internal static void RemoveRoot(GameObject g)
        {
            roots.Remove(g);
        }

        internal static GameObject Root(GameObject g)
        {
            while (g.transform.parentTransform != null)
            {
                g = g.transform.parentTransform.gameObject;
            }
            return g;
        }

        static bool Live(GameObject g)
        {
            return !g.destroyed && Root(g).inWorld;
        }

        // Awake for every behaviour that is now active for the first time (held back while a scene is built);
        // an animator starts its clip over.
        internal static void Activate(GameObject g)
        {
            if (holdAwake > 0 || !Live(g) || !g.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                Animator a = c as Animator;
                if (a != null)
                {
                    a.playTime = 0f;
                }
            }
            foreach (Transform t in g.transform.children.ToArray())
            {
                Activate(t.gameObject);
            }
        }

        internal static List<GameObject> World(bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in roots.ToArray())
            {
                if (g.inWorld)
                {
                    Collect(g, list, activeOnly, false);
                }
            }
            return list;
        }

        static void Collect(GameObject g, List<GameObject> list, bool activeOnly, bool skipPending)
        {
            if (g.destroyed || (activeOnly && !g.activeFlag) || (skipPending && g.pending))
            {
                return;
            }
            list.Add(g);
            foreach (Transform t in g.transform.children.ToArray())
            {
                Collect(t.gameObject, list, activeOnly, skipPending);
            }
        }

        internal static List<T> Running<T>() where T : Behaviour
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in roots.ToArray())
            {
                if (g.inWorld)
                {
                    Collect(g, list, true, true);
                }
            }
            List<T> found = new List<T>();
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components)
                {
                    T b = c as T;
                    if (b != null && b.enabled && !b.destroyed && !b.pending)
                    {
                        found.Add(b);
                    }
                }
            }
            return found;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Running<MonoBehaviour>())
            {
                if (b.awoken && !b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour b in Running<MonoBehaviour>())
            {
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Send(b, method);
                }
            }
        }

        static void SendAll(string method, params object[] args)
        {
            foreach (MonoBehaviour b in Running<MonoBehaviour>())
            {
                Send(b, method, args);
            }
        }

        internal static void SendToObject(GameObject g, string method, params object[] args)
        {
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.destroyed)
                {
                    Send(b, method, args);
                }
            }
        }

        // Message methods are found by name whatever their access, in base classes too.
        internal static MethodInfo Method(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), method, args.Length);
            if (m != null)
            {
                Guard(() => m.Invoke(b, args));
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine(e);
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time)
        {
            // A method that does not exist is dropped silently when it falls due; Unity logs an
            // error instead.
            MethodInfo m = Method(b.GetType(), method, 0);
            invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () =>
            {
                if (!b.destroyed && m != null)
                {
                    m.Invoke(b, null);
                }
            }));
        }

        static void RunInvokes()
        {
            List<KeyValuePair<float, Action>> due = invokes.FindAll(i => i.Key <= Time.time + 0.0001f);
            invokes.RemoveAll(i => i.Key <= Time.time + 0.0001f);
            due.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (KeyValuePair<float, Action> i in due)
            {
                Guard(i.Value);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (Step(c))
            {
                routines.Add(c);
            }
            return c;
        }

        // Runs the routine to its next yield; false when it has ended.
        static bool Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
            // Only WaitForSeconds delays a routine here; any other yielded value resumes it on the
            // next frame. Unity instead waits for a yielded coroutine to finish and treats
            // WaitForEndOfFrame and WaitForFixedUpdate in their own ways.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.waitUntil = wait == null ? Time.time : Time.time + wait.seconds;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(c);
                }
                else if (c.waitUntil <= Time.time + 0.0001f && !Step(c))
                {
                    routines.Remove(c);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            obj.pending = true;
            toDestroy.Add(obj);
            GameObject g = obj as GameObject;
            if (g != null)
            {
                foreach (GameObject child in AllIn(g))
                {
                    child.pending = true;
                }
            }
        }

        static List<GameObject> AllIn(GameObject g)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(g, list, false, false);
            return list;
        }

        static void Flush()
        {
            Object[] list = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object obj in list)
            {
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            foreach (GameObject child in AllIn(g))
            {
                child.destroyed = true;
                foreach (Component c in child.components)
                {
                    c.destroyed = true;
                }
            }
            if (g.transform.parentTransform != null)
            {
                g.transform.parentTransform.children.Remove(g.transform);
            }
            roots.Remove(g);
            g.inWorld = false;
        }

        // Instantiate: the tree is copied as Unity serializes it, then the active copies awake.
        internal static Object Clone(Object original)
        {
            Component comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            holdAwake++;
            GameObject copy = CloneTree(source, map, null);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component)
                {
                    Serialization.CopyFields(pair.Key, pair.Value, map);
                }
            }
            holdAwake--;
            copy.name = source.name + "(Clone)";
            Activate(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = copy;
                    copy.components.Add(n);
                    map[c] = n;
                }
            }
            foreach (Transform t in source.transform.children)
            {
                CloneTree(t.gameObject, map, copy.transform);
            }
            return copy;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            // This gives the world point passed to SetMouse, where Unity gives pixel coordinates.
            get { return UnityPlayer.mouse; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is tracked here; Unity also reports the other buttons.
            return button == 0 && UnityPlayer.mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && UnityPlayer.mouseDown;
        }
    }
}
