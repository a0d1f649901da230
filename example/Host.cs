// The start: plays Unity's part for the Level scene. Builds it, runs the player loop, and reads one
// command a line: key, axis, mouse, call, wait, show (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One frame is 0.02 seconds of game time, so "wait 1" runs Math.Round(1/0.02) = 50 frames and
    /// "wait 0.5" runs 25.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// Set once a scene other than Level is requested; it stops both the read loop in Main and the
    /// frame loop in Run.
    /// </summary>
    public static bool ended;

    public static void Main ()
    {
        Start();
        string line;
        while (!ended && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Start ()
    {
        // Makes float.Parse and Convert.ChangeType read a dot as the decimal point, and printed
        // numbers use it too, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        ended = false;
        SceneManager.sceneRequested = Load;
        SceneManager.LoadScene("Level");
    }

    /// <summary>
    /// For Level, builds the objects and runs one frame, so active scripts get Awake, OnEnable,
    /// Start and a first Update before any command is read.
    /// </summary>
    static void Load (string scene)
    {
        if (scene == "Level")
        {
            Level.Build();
            Engine.Frame(FrameTime);
        }
        else
        {
            Console.WriteLine("scene " + scene + " is not part of this project: the host ends");
            ended = true;
        }
    }

    // Each command but wait is followed by one frame, in which a key pressed is seen.
    public static void Run (string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        int frames = 1;
        // A missing word, a bad number or key name, or a failed lookup lands in the catch below,
        // and the frame still runs afterwards.
        try
        {
            switch (words[0])
            {
                // The key stays in keysDown only until Engine.Frame clears it at its end, so only
                // the one frame after this command sees it.
                case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(words[1])); break;
                case "axis": Input.axes[words[1]] = float.Parse(words[2]); break;
                case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0); break;
                case "call": Call(words[1].Split('.'), words.Skip(2).ToArray()); break;
                // Replaces the single frame; "wait 0" runs none.
                case "wait": frames = (int)Math.Round(float.Parse(words[1])/FrameTime); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke wraps an exception thrown inside the called method, so the inner
            // one's message is shown when present.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        for (int i = 0; i < frames && !ended; i++)
            Engine.Frame(FrameTime);
    }

    // A button, slider or another script calling a public method of the scene's component of that type.
    static void Call (string[] target, string[] args)
    {
        // Takes the first component, in object creation order and active or not, whose class name
        // equals the part before the dot; the part after names a public method.
        Component script = Engine.objects.SelectMany(o => o.components).First(c => c.GetType().Name == target[0]);
        MethodInfo method = script.GetType().GetMethod(target[1]);
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < values.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            // Vector3 and Color arguments are comma lists with no spaces, such as 1,2,3 or
            // 1,0,0,1, since spaces already split the words.
            float[] n = type == typeof(Vector3) || type == typeof(Color) ? args[i].Split(',').Select(float.Parse).ToArray() : null;
            if (type == typeof(Vector3))
                values[i] = new Vector3(n[0], n[1], n[2]);
            else if (type == typeof(Color))
                values[i] = new Color(n[0], n[1], n[2], n[3]);
            else if (type == typeof(Transform))
                values[i] = Engine.objects.First(o => o.name == args[i]).transform;
            else
                values[i] = Convert.ChangeType(args[i], type);
        }
        method.Invoke(script, values);
    }

    static void Show ()
    {
        foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToList())
            Show(root, "");
    }

    static void Show (GameObject o, string indent)
    {
        if (!o.activeSelf) return;
        string line = indent + o.name + " " + o.transform.position;
        Text text = o.GetComponent<Text>();
        Image image = o.GetComponent<Image>();
        if (text != null)
            line += " text \"" + text.text + "\" " + text.color;
        if (image != null)
            line += " fill " + image.fillAmount + (image.sprite != null ? " sprite " + image.sprite.name : "");
        Console.WriteLine(line);
        foreach (Transform child in o.transform.children)
            Show(child.gameObject, indent + "  ");
    }
}
