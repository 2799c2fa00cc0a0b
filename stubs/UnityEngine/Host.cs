// Stand-in of the engine's player loop and services (UnityEngine, old API), driven by a host program
// (example/ or the tests): it registers scenes and resources, sets input, screen and time, and plays
// frames. It is not the engine: nothing is drawn, no physics is simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Drives scripts the way the engine's player loop would, for a host program. Scripts attached
    /// to an object wake (Awake, then OnEnable) once that object is active; inside Build they wait
    /// until the build ends. Frame then runs Start, Update, the due Invokes and the coroutines,
    /// removes the objects queued for destruction and loads any level asked for. Messages are found
    /// by name through reflection and cached per type, and a returned IEnumerator starts as a
    /// coroutine. Reset clears the shared lists and the static engine state between runs.
    /// </summary>
    public static class Host
    {
        /// <summary>Every line printed (scripts, stand-ins, level loads), also written to Output.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static Action<string> Output = Console.WriteLine;
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour mb, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(MonoBehaviour mb, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool deferring;
        static string nextLevel;

        public static void Log(string line)
        {
            Lines.Add(line);
            Output?.Invoke(line);
        }

        /// <summary>Destroys every object and forgets every scene, resource and input; the player prefs are read again from dataPath.</summary>
        public static void Reset(string dataPath)
        {
            objects.Where(g => g.transform.parent == null).ToList().ForEach(DestroyNow);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear();
            scenes.Clear(); resources.Clear(); doomed.Clear(); pending.Clear(); Lines.Clear();
            deferring = false; nextLevel = null; quit = false;
            Time.time = 0; Time.frameCount = 0;
            Input.Reset();
            iPhoneKeyboard.current = null;
            RenderTexture.active = null;
            Application.persistentDataPath = dataPath;
            Application.loadedLevelName = "";
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;
        internal static Object Resource(string path) => resources.TryGetValue(path, out Object o) ? o : null;

        /// <summary>Runs the action as a scene load does: scripts added in it wake only when it ends, so their fields can be wired first.</summary>
        public static void Build(Action action)
        {
            bool outer = !deferring;
            deferring = true;
            try { action(); }
            finally
            {
                if (outer)
                {
                    deferring = false;
                    List<MonoBehaviour> woken = pending.ToList();
                    pending.Clear();
                    woken.ForEach(Refresh);
                }
            }
        }

        /// <summary>Takes the object and its children out of the scene: a template for Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Subtree().ToList())
            {
                g.prefab = true;
                objects.Remove(g);
                behaviours.RemoveAll(b => b.gameObject == g);
                pending.RemoveAll(b => b.gameObject == g);
            }
            return go;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (deferring) pending.Add(mb); else Refresh(mb);
        }

        /// <summary>Wakes the script on its object's first activation, and sends OnEnable / OnDisable as it turns on or off.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (deferring || mb.destroyed || mb.gameObject.prefab) return;
            if (!mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool on = mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
            if (on == mb.on) return;
            mb.on = on;
            Call(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void ChangeActive(GameObject go, Action change)
        {
            change();
            foreach (MonoBehaviour mb in go.Subtree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) Refresh(mb);
        }

        internal static List<T> LiveComponents<T>() where T : Behaviour =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => c.enabled).ToList();

        /// <summary>Calls the method of that name, of any access, with no argument or the one given.</summary>
        static void Call(MonoBehaviour mb, string method, object value = null)
        {
            if (!methods.TryGetValue((mb.GetType(), method), out MethodInfo m))
            {
                for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                methods[(mb.GetType(), method)] = m;
            }
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object arg = ps.Length == 0 ? null : value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
            try
            {
                object result = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        internal static void Send(IEnumerable<GameObject> targets, string method, object value)
        {
            foreach (GameObject g in targets.Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed) Call(mb, method, value);
        }

        internal static void Destroy(Object o)
        {
            if (!doomed.Contains(o)) doomed.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                foreach (GameObject g in go.Subtree().ToList())
                {
                    g.components.ToList().ForEach(DestroyNow);
                    objects.Remove(g);
                    g.destroyed = true;
                }
                go.transform.SetParentRaw(null);
                return;
            }
            if (o is MonoBehaviour mb)
            {
                if (mb.on) Call(mb, "OnDisable");
                mb.on = false;
                behaviours.Remove(mb);
            }
            if (o is Component c && !(c is Transform)) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        /// <summary>Instantiate: a copy of the object's tree whose references inside the tree point at the copies.</summary>
        public static Object Clone(Object original)
        {
            GameObject source = (GameObject)original, result = null;
            Build(() =>
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                result = CloneTree(source, map);
                foreach (Component c in map.Values.OfType<Component>())
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped)) f.SetValue(c, mapped);
                            if (f.GetValue(c) is Object[] arr && !(arr is Material[]))
                            {
                                Array copy = (Array)arr.Clone();
                                for (int i = 0; i != arr.Length; i++)
                                    if (arr[i] != null && map.TryGetValue(arr[i], out Object e)) copy.SetValue(e, i);
                                f.SetValue(c, copy);
                            }
                        }
            });
            return result;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)c.CloneRaw();
                if (copy is MonoBehaviour mb) { mb.awoken = mb.started = mb.on = false; }
                if (copy is Renderer r) r.materials = r.materials.Select(m => new Material(m)).ToArray();
                map[c] = copy;
                Attach(dst, copy);
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentRaw(dst.transform);
            return dst;
        }

        /// <summary>Sends OnApplicationPause(paused) to every script.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.Where(b => b.awoken).ToList()) Call(mb, "OnApplicationPause", paused);
        }

        internal static void LoadLevel(string name) => nextLevel = name;

        /// <summary>
        /// One frame: Start for scripts new since the last one, Update, the due Invokes, the coroutines;
        /// then the objects destroyed in it go, and a level asked for is loaded.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            List<MonoBehaviour> now = behaviours.ToList();
            foreach (MonoBehaviour mb in now)
                if (mb.on && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in now)
                if (mb.on && mb.started && !mb.destroyed) Call(mb, "Update");
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (!due.mb.destroyed) Call(due.mb, due.method);
            }
            foreach (var c in coroutines.ToList())
                if (c.frame != Time.frameCount && (c.mb.destroyed || !c.routine.MoveNext())) coroutines.Remove(c);
            while (doomed.Count > 0)
            {
                List<Object> batch = doomed.ToList();
                doomed.Clear();
                batch.ForEach(DestroyNow);
            }
            if (nextLevel != null) LoadNow();
            Input.EndFrame();
        }

        static void LoadNow()
        {
            string name = nextLevel;
            nextLevel = null;
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("No scene registered as " + name);
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            invokes.RemoveAll(i => i.mb.destroyed);
            coroutines.RemoveAll(c => c.mb.destroyed);
            Application.loadedLevelName = name;
            Log("Loading level: " + name);
            Build(build);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString() ?? "Null");
        public static void LogError(object message) => Host.Log("Error: " + message);
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// A fixed step of 1/30 second each frame, unlike Unity, where deltaTime is the measured
        /// time of the last frame.
        /// </summary>
        public static float deltaTime = 1 / 30f;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Input
    {
        /// <summary>Set by the host: the finger's place, whether it is down, the device's acceleration.</summary>
        public static Vector3 mousePosition;
        public static bool fingerDown;
        public static Vector3 acceleration;
        static bool wasDown, down, up;
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releasing = new HashSet<KeyCode>();

        internal static void Reset()
        {
            fingerDown = wasDown = down = up = false;
            mousePosition = Vector3.zero;
            acceleration = new Vector3(0, 0, -1);
            released.Clear(); releasing.Clear();
        }

        /// <summary>The key counts as released during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) => releasing.Add(key);

        internal static void BeginFrame()
        {
            down = fingerDown && !wasDown;
            up = !fingerDown && wasDown;
            wasDown = fingerDown;
            released.Clear();
            released.UnionWith(releasing);
            releasing.Clear();
        }

        internal static void EndFrame() => released.Clear();

        /// <summary>
        /// Only button 0 is backed here, and the other buttons always give false, unlike Unity,
        /// which reports buttons 1 and 2 too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && fingerDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
    }

    public static class Application
    {
        public static string persistentDataPath = "";
        public static string loadedLevelName = "";
        /// <summary>
        /// Always false here, unlike Unity, which gives true when running in the editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>The level loads at the end of this frame, in place of all but the kept objects.</summary>
        public static void LoadLevel(string name) => Host.LoadLevel(name);
        /// <summary>
        /// Here Quit only sets Host.quit and logs a line, while Unity ends the player (and ignores
        /// the call in the editor) without printing anything.
        /// </summary>
        public static void Quit()
        {
            Host.quit = true;
            Debug.Log("Application.Quit");
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.Resource(path);
        public static Object Load(string path, Type type)
        {
            Object o = Host.Resource(path);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }
    }

    /// <summary>Kept in prefs.json under Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
        }

        static Store store = new Store();
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        internal static void Load() =>
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        public static string GetString(string key, string defaultValue = "") => store.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => store.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static bool HasKey(string key) => store.Strings.ContainsKey(key) || store.Ints.ContainsKey(key);
        /// <summary>
        /// Each SetString, SetInt and DeleteKey writes the file at once here, unlike Unity, which
        /// keeps changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) { store.Strings[key] = value; Save(); }
        public static void SetInt(string key, int value) { store.Ints[key] = value; Save(); }
        public static void DeleteKey(string key) { store.Strings.Remove(key); store.Ints.Remove(key); Save(); }
    }

    /// <summary>The on-screen keyboard: the host types into the open one, which then closes.</summary>
    public class iPhoneKeyboard
    {
        public static iPhoneKeyboard current;
        public string text;
        public bool active;

        public static iPhoneKeyboard Open(string text)
        {
            Debug.Log("Keyboard opened");
            return current = new iPhoneKeyboard { text = text, active = true };
        }

        public static void Type(string text)
        {
            if (current == null || !current.active) { Debug.Log("No keyboard is open"); return; }
            current.text = text;
            current.active = false;
        }
    }
}
