// Stand-in for the Unity engine: the part Unity's player does (frames, messages, activation, Destroy, Instantiate, coroutines, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        //live objects: the loaded scene's and the kept ones, no prefabs
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pending = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly List<(Animator animator, string method, int frame)> animationEvents = new List<(Animator, string, int)>();
        internal static List<string> gui = new List<string>();
        internal static double now, sinceLoad;
        internal static int frame;
        internal static Scene active;

        static readonly List<string> sceneNames = new List<string>();
        static readonly List<Action> sceneBuilders = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();

        public static List<string> GuiLabels { get; private set; } = new List<string>();

        public static IEnumerable<GameObject> Roots => objects.FindAll(g => g.transform.parent == null);

        //build index = order of registration
        public static void RegisterScene(string name, Action build)
        {
            int i = sceneNames.IndexOf(name);
            if (i >= 0)
            {
                sceneBuilders[i] = build;
                return;
            }
            sceneNames.Add(name);
            sceneBuilders.Add(build);
        }

        public static void Boot(string scene) => Load(SceneIndex(scene));

        public static void Frame()
        {
            frame++;
            Input.key = Input.next;
            Input.next = KeyCode.None;
            // Each frame lasts a fixed 1/60 s scaled by timeScale here, so with timeScale 0.5 now
            // grows by about 0.0083 s a frame; Unity measures the real time between frames.
            Time.deltaTime = 1f / 60f * Time.timeScale;
            now += Time.deltaTime;
            sinceLoad += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // No FixedUpdate is ever sent here; Unity runs it on its own fixed time step, apart
            // from Update.
            Broadcast("Update");
            int count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = coroutines[i];
                if (!co.done && co.frame < frame && now >= co.until - 1e-6)
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
            List<(Animator animator, string method, int frame)> due = animationEvents.FindAll(e => e.frame < frame);
            animationEvents.RemoveAll(e => e.frame < frame);
            foreach ((Animator animator, string method, int _) in due)
            {
                if (animator && animator.enabled && animator.gameObject.activeInHierarchy)
                {
                    foreach (Component c in animator.gameObject.components.ToArray())
                    {
                        if (c is MonoBehaviour b)
                        {
                            Send(b, method);
                        }
                    }
                }
            }
            Broadcast("LateUpdate");
            gui = new List<string>();
            // OnGUI is sent once a frame here; Unity sends it at least twice a frame, for layout
            // and repaint, and again for each input event.
            Broadcast("OnGUI");
            GuiLabels = gui;
            Flush();
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    Load(op.index);
                    op.isDone = true;
                }
            }
            Input.key = KeyCode.None;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
            {
                Frame();
            }
        }

        //Input.GetKeyUp(key) is true during the next frame only
        public static void PressKey(KeyCode key) => Input.next = key;

        /// <summary>
        /// Pause is always sent as the opposite of focus here; in Unity a player can lose focus
        /// without being paused.
        /// </summary>
        public static void SetFocus(bool focused)
        {
            Tell("OnApplicationFocus", focused);
            Tell("OnApplicationPause", !focused);
        }

        public static void Quit() => Tell("OnApplicationQuit");

        //an asset: in no scene, found by no Find, sent no message
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Transform t in go.transform)
            {
                MakePrefab(t.gameObject);
            }
            return go;
        }

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            pending.Clear();
            coroutines.Clear();
            loads.Clear();
            animationEvents.Clear();
            EventSystem.Clear();
            SceneManager.Clear();
            active = default;
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            now = sinceLoad = 0;
            frame = 0;
            Input.key = Input.next = KeyCode.None;
            gui = new List<string>();
            GuiLabels = new List<string>();
            AndroidJavaObject.Calls.Clear();
            Debug.isDebugBuild = true;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.version = "1.0";
            Screen.width = 1080;
            Screen.height = 1920;
            ResetServices();
        }

        static partial void ResetServices();

        internal static int SceneIndex(string name)
        {
            int i = sceneNames.IndexOf(name);
            // An unknown name throws ArgumentException here; Unity logs an error for a scene that
            // is not in the build instead.
            return i >= 0 ? i : throw new ArgumentException("Scene '" + name + "' is not registered with Host.RegisterScene");
        }

        //destroys what DontDestroyOnLoad did not keep, then builds the scene
        static void Load(int index)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parent == null && !g.kept)
                {
                    DestroyNow(g);
                }
            }
            active = new Scene { name = sceneNames[index], buildIndex = index };
            sinceLoad = 0;
            sceneBuilders[index]();
            SceneManager.Loaded(active);
            Flush();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour b)
                    {
                        all.Add(b);
                    }
                }
            }
            return all;
        }

        static List<MonoBehaviour> Tree(GameObject g, List<MonoBehaviour> all)
        {
            foreach (Component c in g.components)
            {
                if (c is MonoBehaviour b)
                {
                    all.Add(b);
                }
            }
            foreach (Transform t in g.transform.children)
            {
                Tree(t.gameObject, all);
            }
            return all;
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Runs(b) && b.started)
                {
                    Send(b, message);
                }
            }
        }

        static void Tell(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.gameObject.activeInHierarchy)
                {
                    Send(b, message, args);
                }
            }
        }

        //calls the message method of any access level, declared on the type or a base class
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            (Type, string, int) key = (b.GetType(), message, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                //Unity logs it and goes on with the next behaviour
                Debug.Log(e.InnerException);
            }
        }

        //Awake once, then OnEnable when enabled
        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enabledSent && b.gameObject.activeInHierarchy)
            {
                b.enabledSent = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour b)
        {
            if (b.enabledSent)
            {
                b.enabledSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Changed(GameObject g, bool was)
        {
            if (!was && g.activeInHierarchy)
            {
                Activate(g);
            }
            else if (was && !g.activeInHierarchy)
            {
                Deactivate(g);
            }
        }

        //stops the coroutines too, as Unity does
        static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour b in Tree(g, new List<MonoBehaviour>()))
            {
                Stop(b);
                Sleep(b);
            }
        }

        //depth first, in add order, skipping objects deactivated meanwhile
        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (g.activeInHierarchy && c is MonoBehaviour b)
                {
                    Wake(b);
                }
            }
            foreach (Transform t in g.transform)
            {
                Activate(t.gameObject);
            }
        }

        static void Flush()
        {
            while (pending.Count > 0)
            {
                Object o = pending[0];
                pending.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                Deactivate(g);
                foreach (MonoBehaviour b in Tree(g, new List<MonoBehaviour>()))
                {
                    if (b.awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                }
                Kill(g);
                g.transform.up?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Stop(b);
                    Sleep(b);
                    if (b.awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            foreach (Transform t in g.transform.children)
            {
                Kill(t.gameObject);
            }
        }

        internal static void Stop(MonoBehaviour b)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, b))
                {
                    co.done = true;
                }
            }
        }

        //runs a coroutine until its next yield: null waits a frame, WaitForSeconds game time, an IEnumerator runs first
        internal static void Step(Coroutine co)
        {
            try
            {
                while (!co.done)
                {
                    IEnumerator e = co.stack.Peek();
                    bool more = e.MoveNext();
                    if (co.done)
                    {
                        return;
                    }
                    if (!more)
                    {
                        co.stack.Pop();
                        co.done = co.stack.Count == 0;
                        continue;
                    }
                    if (e.Current is IEnumerator nested)
                    {
                        co.stack.Push(nested);
                        continue;
                    }
                    co.frame = frame;
                    co.until = e.Current is WaitForSeconds w ? now + w.seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.Log(e);
            }
        }

        //deep copy of the hierarchy; fields that referred into the original point at the copies
        internal static T Clone<T>(T original, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                return (T)original.Copy();
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> copies = new List<GameObject>();
            GameObject root = Copy(source, null, map, copies);
            foreach (GameObject g in copies)
            {
                g.components.ForEach(c => Remap(c, map));
            }
            root.transform.localPosition = position ?? source.transform.position;
            root.self |= source.prefab;
            objects.AddRange(copies);
            if (root.activeInHierarchy)
            {
                Activate(root);
            }
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> copies)
        {
            GameObject g = (GameObject)source.Copy();
            g.prefab = g.kept = false;
            g.components = new List<Component>();
            map[source] = g;
            copies.Add(g);
            foreach (Component c in source.components)
            {
                Component k = (Component)c.Copy();
                k.gameObject = g;
                if (k is MonoBehaviour b)
                {
                    b.awoken = b.enabledSent = b.started = false;
                }
                g.components.Add(k);
                map[c] = k;
            }
            g.transform = (Transform)map[source.transform];
            g.transform.children = new List<Transform>();
            g.transform.up = parent;
            parent?.children.Add(g.transform);
            foreach (Transform t in source.transform.children)
            {
                Copy(t.gameObject, g.transform, map, copies);
            }
            return g;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            if (!fields.TryGetValue(c.GetType(), out List<FieldInfo> list))
            {
                list = new List<FieldInfo>();
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fields[c.GetType()] = list;
            }
            foreach (FieldInfo f in list)
            {
                object v = f.GetValue(c);
                if (v is Array a)
                {
                    Array copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Mapped(copy.GetValue(i), map), i);
                    }
                    f.SetValue(c, copy);
                }
                else if (v is IList l && v.GetType().IsGenericType)
                {
                    IList copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l)
                    {
                        copy.Add(Mapped(x, map));
                    }
                    f.SetValue(c, copy);
                }
                else if (v is Object)
                {
                    f.SetValue(c, Mapped(v, map));
                }
            }
        }

        static object Mapped(object v, Dictionary<object, object> map) => v != null && map.TryGetValue(v, out object copy) ? copy : v;
    }
}
