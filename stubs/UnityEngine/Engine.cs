// Part of the stand-in for the Unity engine: the frame loop, life cycle, coroutines and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What Unity's player does around the game: frames, input, prefabs. The host drives it.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static Vector3 mouse;
        internal static bool held, wasHeld;
        internal static string pendingScene;

        /// <summary>When true, Application.internetReachability is NotReachable.</summary>
        public static bool Offline { get; set; }

        /// <summary>Advances one frame: a pending scene load, Start, Update, coroutines, LateUpdate, then the destroys.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            if (pendingScene != null)
            {
                SceneManager.Load();
            }
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time_ += Time.deltaTime;
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour b && !b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Frame never calls FixedUpdate, unlike Unity, which calls it on scripts at the fixed
            // time step.
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.frame != Time.frameCount && Ready(c))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i].due <= Time.time_)
                {
                    Object o = doomed[i].obj;
                    doomed.RemoveAt(i--);
                    DestroyNow(o);
                }
            }
            wasHeld = held;
        }

        /// <summary>Sets the mouse position and whether button 0 is held; a press deselects the UI, as a press on the scene does.</summary>
        public static void SetMouse(Vector3 position, bool held)
        {
            if (held && !Engine.held)
            {
                EventSystem.current?.SetSelectedGameObject(null);
            }
            mouse = position;
            Engine.held = held;
        }

        /// <summary>Clicks a UI object: its click handlers run; the object becomes the selected one.</summary>
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            PointerEventData data = new PointerEventData { position = mouse };
            EventSystem.current?.SetSelectedGameObject(go);
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        /// <summary>Drags a UI object by dx: begin-drag, drag and end-drag handlers, each with delta (dx, 0).</summary>
        public static void Drag(GameObject go, float dx)
        {
            GameObject target = Send<IDragHandler>(go, null);
            if (go == null || !go.activeInHierarchy || target == null)
            {
                return;
            }
            PointerEventData data = new PointerEventData { position = mouse, delta = new Vector2(dx, 0) };
            Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data), false);
            data.position = (Vector2)mouse + data.delta;
            Send<IDragHandler>(target, h => h.OnDrag(data), false);
            Send<IEndDragHandler>(target, h => h.OnEndDrag(data), false);
        }

        /// <summary>Makes Resources.Load(path) return prefab; a game object becomes an asset: out of the scene, copied by Instantiate.</summary>
        public static void RegisterPrefab(string path, Object prefab)
        {
            assets[path] = prefab;
            if (prefab is GameObject go)
            {
                MakeAsset(go);
            }
        }

        /// <summary>For tests: forgets every object, prefab, saved pref, coroutine, scene handler and input state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            assets.Clear();
            doomed.Clear();
            coroutines.Clear();
            PlayerPrefs.DeleteAll();
            SceneManager.Reset();
            EventSystem.current = null;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Time.time_ = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            mouse = Vector3.zero;
            held = wasHeld = false;
            pendingScene = null;
            Offline = false;
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            go.activeSelf = true;
            foreach (GameObject g in go.Tree())
            {
                objects.Remove(g);
                components.RemoveAll(c => c.gameObject == g);
            }
        }

        /// <summary>Finds the first object from go upwards with an enabled handler T and calls them all on it.</summary>
        static GameObject Send<T>(GameObject go, Action<T> call, bool bubble = true)
        {
            for (Transform t = go?.transform; t != null; t = bubble ? t.parent : null)
            {
                List<T> handlers = t.gameObject.components.Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).OfType<T>().ToList();
                if (handlers.Count > 0)
                {
                    handlers.ForEach(h => Guard(() => call?.Invoke(h)));
                    return t.gameObject;
                }
            }
            return null;
        }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    Call(b, message);
                }
            }
        }

        /// <summary>Runs Awake/OnEnable/OnDisable below t as the active flags now ask.</summary>
        internal static void Sync(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray())
            {
                (c as MonoBehaviour)?.Sync();
            }
            foreach (Transform child in t.children.ToArray())
            {
                Sync(child);
            }
        }

        /// <summary>The parameterless method of that name, declared on the type or a base script (private ones too).</summary>
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(c => c.Name == name && c.GetParameters().Length == 0);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message such as "Update" on a script if it has one; an IEnumerator Start runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour b, string message)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m != null)
            {
                Guard(() =>
                {
                    if (m.Invoke(b, null) is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                });
            }
        }

        /// <summary>Runs an action; an exception is logged and the frame goes on, as in Unity.</summary>
        static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return false;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return;
            }
            Coroutine c = new Coroutine { owner = owner, method = method, routine = routine };
            coroutines.Add(c);
            Step(c);
        }

        internal static void StopCoroutines(Predicate<Coroutine> match) => coroutines.FindAll(match).ForEach(c => c.done = true);

        static bool Ready(Coroutine c)
        {
            bool ready = true;
            if (c.owner.destroyed)
            {
                c.done = true;
                return false;
            }
            switch (c.wait)
            {
                case WaitForSeconds _:
                    return Time.time_ >= c.until;
                case WaitUntil y:
                    if (!Guard(() => ready = y.predicate()))
                    {
                        c.done = true;
                    }
                    return ready && !c.done;
                default:
                    return true;
            }
        }

        /// <summary>Runs the coroutine up to its next yield.</summary>
        static void Step(Coroutine c)
        {
            bool moved = false;
            if (!Guard(() => moved = c.routine.MoveNext()) || !moved)
            {
                c.done = true;
            }
            if (!c.done)
            {
                c.wait = c.routine.Current;
                c.until = Time.time_ + (c.wait as WaitForSeconds)?.seconds ?? 0;
                c.frame = Time.frameCount;
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                doomed.Add((obj, Time.time_ + t));
            }
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy of the scripts, then the object leaves the scene.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component[] parts = go != null ? go.Tree().SelectMany(g => g.components).ToArray() : obj is Component one ? new[] { one } : new Component[0];
            foreach (Component c in parts)
            {
                if (c is MonoBehaviour b && b.notified)
                {
                    b.notified = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (Component c in parts)
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    b.StopAllCoroutines();
                    Call(b, "OnDestroy");
                }
            }
            foreach (Component c in parts)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
                if (c is Transform t)
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            go?.transform.Attach(null);
            obj.destroyed = true;
        }
    }

    /// <summary>Frame time; deltaTime is scaled by timeScale.</summary>
    public static class Time
    {
        internal static double time_;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>The mouse, as the host sets it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => Engine.mouse;
        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2 always read as not held, unlike Unity,
        /// which also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Engine.held;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.held && !Engine.wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !Engine.held && Engine.wasHeld;
    }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 in this stub, unlike Unity, which reports the real
        /// screen or window size in pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>
    /// Only two reachability values exist in this stub; Unity also has
    /// ReachableViaCarrierDataNetwork.
    /// </summary>
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability => Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>No device to shake here.</summary>
    public static class Handheld
    {
        /// <summary>
        /// The body is empty in this stub, unlike Unity, which vibrates a supporting handheld
        /// device.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    /// <summary>No renderer here.</summary>
    public static class GL
    {
        /// <summary>
        /// The body is empty in this stub, unlike Unity, which clears the current render target.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }

    /// <summary>Logs go to standard output; nothing is drawn.</summary>
    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output, unlike Unity, which writes them to its console and
        /// player log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Errors are printed exactly like plain messages here, unlike Unity, which marks them with
        /// the error log type.
        /// </summary>
        public static void LogError(object message) => Log(message);
        public static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        /// <summary>
        /// The body is empty in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    /// <summary>Saved values, kept in memory.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends, unlike Unity,
        /// which saves PlayerPrefs to persistent storage.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    /// <summary>Loads what the host registered, text tables from the output's Resources folder, or a blank placeholder for missing art.</summary>
    public static class Resources
    {
        /// <summary>
        /// A missing Sprite, AudioClip or GameObject yields a new blank placeholder that is cached
        /// under its type and path, unlike Unity, which returns null when nothing exists at the
        /// path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path, file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (Engine.assets.TryGetValue(path, out Object o) && o is T t)
            {
                return t;
            }
            if (Engine.assets.TryGetValue(key, out o))
            {
                return (T)o;
            }
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && System.IO.File.Exists(file))
            {
                o = new TextAsset(System.IO.File.ReadAllText(file)) { name = name };
            }
            else if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip))
            {
                o = (Object)Activator.CreateInstance(typeof(T));
                o.name = name;
            }
            else if (typeof(T) == typeof(GameObject))
            {
                GameObject go = new GameObject(name);
                Engine.MakeAsset(go);
                o = go;
            }
            else
            {
                return null;
            }
            Engine.assets[key] = o;
            return (T)o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists in this stub; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single
    }

    /// <summary>A scene, known by its name.</summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Scenes: LoadScene takes effect at the start of the next frame; the host builds the scene in sceneLoaded.</summary>
    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void Load()
        {
            string sceneName = Engine.pendingScene;
            Engine.pendingScene = null;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform != null && go.transform.parent == null && !go.kept)
                {
                    Engine.DestroyNow(go);
                }
            }
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene { name = "" };
            sceneLoaded = null;
        }
    }
}
