using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The example host: does Unity's part for the game (builds the scenes, runs the frames) and
/// feeds it input from a command script.
/// </summary>
public static class Host
{
    /// <summary>
    /// Frames per simulated second.
    /// </summary>
    public const int Fps = 60;
    /// <summary>
    /// Set once the first built scene registers the prefabs; Begin clears it so each fresh engine
    /// registers them again.
    /// </summary>
    static bool prefabs;
    static Vector3 mouse;
    static bool held;

    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SCRIPT (a file, or - for standard input)");
            // Exit code 2 means a usage error; 0 means the script ran, even if some of its
            // commands failed.
            return 2;
        }
        // "-" reads the script from standard input; any other argument is a file path.
        using (TextReader script = args[0] == "-" ? Console.In : new StreamReader(args[0]))
        {
            Run(script, Console.Out);
        }
        return 0;
    }

    /// <summary>
    /// A fresh engine with the host's scene builder subscribed first to sceneLoaded.
    /// </summary>
    public static void Begin()
    {
        Engine.Reset();
        prefabs = false;
        mouse = Vector3.zero;
        held = false;
        // Subscribed once per Begin, after the engine reset and the host state are cleared.
        SceneManager.sceneLoaded += OnLoaded;
    }

    static void OnLoaded(Scene scene, LoadSceneMode mode)
    {
        Console.WriteLine("scene: " + scene.name);
        // Cleared on every load so that Find only sees the new scene's roots. "LoadScene" and
        // "Balance" get no objects built, so every path there is missing.
        Scenes.Roots.Clear();
        if (scene.name == "LoadScene" || scene.name == "Balance")
        {
            return;
        }
        // Prefabs are registered before the first scene that needs them is built, and only once
        // per Begin.
        if (!prefabs)
        {
            Prefabs.Register();
            prefabs = true;
        }
        Scenes.Build(scene.name);
    }

    /// <summary>
    /// Loads a scene and runs the frame that builds and starts it.
    /// </summary>
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // The extra frame lets the sceneLoaded handler build the scene and start its scripts
        // before the next command runs.
        Engine.Frame();
    }

    /// <summary>
    /// Runs the frames of that many simulated seconds.
    /// </summary>
    public static void Wait(float seconds)
    {
        // Seconds are rounded to whole frames at a fixed step of 1/60: 0.5 s is 30 frames and
        // 0.005 s is 0 frames. A zero or negative time runs no frame.
        for (int i = (int)Math.Round(seconds * Fps); i > 0; i--)
        {
            Engine.Frame(1f / Fps);
        }
    }

    /// <summary>
    /// The object at a path of names from a scene root, e.g. "Canvas/UIStatusView/btn_Pause";
    /// a part "[N]" is the N-th child. Null if there is none.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        // The first part names a root; destroyed roots are skipped, and the first root with that
        // name wins.
        Transform t = Scenes.Roots.Where(r => r && r.name == parts[0]).Select(r => r.transform).FirstOrDefault();
        for (int i = 1; i < parts.Length && t; i++)
        {
            // "[2]" means child index 2. An index past the last child gives null, and a non-number
            // throws, which Run reports as an error. Any other part matches a direct child by
            // name.
            int n = parts[i].StartsWith("[") ? int.Parse(parts[i].Trim('[', ']')) : -1;
            t = n < 0 ? t.Find(parts[i]) : n < t.childCount ? t.GetChild(n) : null;
        }
        return t ? t.gameObject : null;
    }

    /// <summary>
    /// One line about an object: active state, text, sprite and colour, slider value, alpha,
    /// camera, child count, and the place and turn of a scene (not UI) object.
    /// </summary>
    public static string Describe(string path)
    {
        GameObject go = Find(path);
        if (!go)
        {
            return path + " missing";
        }
        string s = path + " active=" + go.activeInHierarchy;
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        Slider slider = go.GetComponent<Slider>();
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        Camera camera = go.GetComponent<Camera>();
        if (text)
        {
            s += " text=\"" + text.text + "\" color=" + Format(text.color);
        }
        if (image)
        {
            s += " sprite=" + (image.sprite ? image.sprite.name : "none") + " color=" + Format(image.color) + " fill=" + F(image.fillAmount);
        }
        if (slider)
        {
            s += " value=" + F(slider.value);
        }
        if (group)
        {
            s += " alpha=" + F(group.alpha);
        }
        if (camera)
        {
            s += " camera=" + camera.enabled + " fov=" + F(camera.fieldOfView);
        }
        if (go.transform.childCount > 0)
        {
            s += " children=" + go.transform.childCount;
        }
        // Only non-UI objects get pos and rot; UI objects are laid out by their RectTransform.
        if (!(go.transform is RectTransform))
        {
            Vector3 p = go.transform.position, r = go.transform.localEulerAngles;
            s += " pos=" + F(p.x) + "," + F(p.y) + "," + F(p.z) + " rot=" + F(r.x) + "," + F(r.y) + "," + F(r.z);
        }
        return s;
    }

    static string F(float v)
    {
        // At most two decimals with '.', whatever the machine's culture: 2 prints "2" and 0.333
        // prints "0.33".
        return v.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string Format(Color c)
    {
        return F(c.r) + "," + F(c.g) + "," + F(c.b) + "," + F(c.a);
    }

    /// <summary>
    /// Runs a command script on a fresh engine; the game's log, scene loads and prints go to output.
    /// </summary>
    public static void Run(TextReader script, TextWriter output)
    {
        TextWriter console = Console.Out;
        // Console output is redirected so that the game's log, the scene lines and prints all go
        // to output. The finally block restores the console even if a command escapes.
        Console.SetOut(output);
        try
        {
            Begin();
            string line;
            while ((line = script.ReadLine()) != null)
            {
                // '#' starts a comment, so no argument can contain '#'.
                line = line.Split('#')[0].Trim();
                if (line.Length > 0)
                {
                    // A failing command prints one error line and the script goes on with the next
                    // line.
                    try
                    {
                        Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                    }
                    catch (Exception e)
                    {
                        // Reflection wraps what the called method threw, so the inner exception is
                        // shown instead.
                        Exception cause = e is TargetInvocationException ? e.InnerException : e;
                        Console.WriteLine("error: " + line + ": " + cause.GetType().Name + ": " + cause.Message);
                    }
                }
            }
        }
        finally
        {
            Console.Out.Flush();
            Console.SetOut(console);
        }
    }

    static void Command(string[] a)
    {
        // A missing argument throws IndexOutOfRangeException, which is reported like any other
        // error.
        switch (a[0])
        {
            case "seed":
                UnityEngine.Random.InitState(int.Parse(a[1]));
                break;
            case "pref":
                Pref(a[1], string.Join(" ", a.Skip(2)));
                break;
            case "load":
                Load(a[1]);
                break;
            case "click":
                Engine.Click(Need(a[1]));
                break;
            case "drag":
                Engine.Drag(Need(a[1]), Number(a[2]));
                break;
            case "press":
            case "move":
                mouse = new Vector3(Number(a[1]), Number(a[2]));
                // "press" sets held, "move" keeps the current held state, and only "release"
                // clears it.
                held |= a[0] == "press";
                Engine.SetMouse(mouse, held);
                break;
            case "release":
                held = false;
                Engine.SetMouse(mouse, false);
                break;
            case "wait":
                Wait(Number(a[1]));
                break;
            case "print":
                Console.WriteLine(Describe(a[1]));
                break;
            case "offline":
                Engine.Offline = true;
                break;
            case "call":
                Call(a[1], a[2], a.Skip(3).ToArray());
                break;
            default:
                throw new ArgumentException("unknown command");
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static GameObject Need(string path)
    {
        // Throws, rather than passing null on to the engine or to a reflected call.
        return Find(path) ?? throw new ArgumentException("no object " + path);
    }

    /// <summary>
    /// Sets a saved value: an int if it parses, else a float, else a string. The purchase flag is
    /// never set from a script.
    /// </summary>
    static void Pref(string key, string value)
    {
        // A case-insensitive substring match, so any key containing it is refused.
        if (key.IndexOf("BuySubscrip", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            throw new ArgumentException("a purchase is not set from a script");
        }
        // Int is tried before float: "3" is saved as an int, "3.5" as a float, and anything else
        // (even an empty value) as a string.
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
        {
            PlayerPrefs.SetInt(key, i);
        }
        else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
        {
            PlayerPrefs.SetFloat(key, f);
        }
        else
        {
            PlayerPrefs.SetString(key, value);
        }
    }

    /// <summary>
    /// Calls a public method of a component on the object, the arguments parsed to its parameter
    /// types (an object argument is a path); prints what it returns.
    /// </summary>
    public static void Call(string path, string method, params string[] args)
    {
        foreach (Component c in Need(path).GetComponents<Component>())
        {
            // The first component, in GetComponents order, that has a public method of that name
            // wins. Extra parameters must all have defaults, and they get those defaults.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(e => e.Name == method && e.GetParameters().Length >= args.Length
                && e.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue));
            if (m != null)
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] values = ps.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                object result = m.Invoke(c, values);
                if (m.ReturnType != typeof(void))
                {
                    // A returned Unity object is printed by its name; a null result prints nothing
                    // after the arrow.
                    Console.WriteLine(path + " " + method + " -> " + (result is Object o ? o.name : result));
                }
                return;
            }
        }
        throw new ArgumentException("no method " + method);
    }

    static object Parse(string s, Type t)
    {
        if (t == typeof(GameObject))
        {
            // An object-typed parameter takes a path. For a component type, the component is taken
            // from the object at that path and may be null if the object has none.
            return Need(s);
        }
        if (typeof(Component).IsAssignableFrom(t))
        {
            return Need(s).GetComponent(t);
        }
        if (t.IsEnum)
        {
            return Enum.Parse(t, s);
        }
        // Other types are converted with invariant culture, so "1.5" parses the same everywhere.
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }
}
