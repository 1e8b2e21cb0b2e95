/*
 * Drives the game from text commands with no player. It resets the engine host, registers the
 * scenes, and loads the scene named by the first argument, or Home if there is none. It then reads
 * one command per console line. Commands turns each line into engine actions: frames run by
 * EngineHost, button clicks, reflected method calls or member writes, simulated ball contacts, and
 * mouse or key input. It writes results and errors to the writer it is given. Main runs no frames
 * between lines; frames pass only inside commands such as wait, drag, key or a GUI click.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        EngineHost.Reset();
        Scenes.RegisterAll();
        // Any name passed to RegisterScene can be loaded here. For example, Level starts play at
        // once with the saved current level, and Home is the default.
        EngineHost.Load(args.Length > 0 ? args[0] : "Home");
        string line;
        // The loop stops on a quit request from the game, at the end of input (ReadLine returns
        // null), or when Run returns false for quit. The condition does all the work, so the body
        // is empty.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && Commands.Run(line, Console.Out)) { }
    }
}

public static class Commands
{
    const string Help = @"wait S            run S seconds of frames
click NAME        press the active Button named NAME, else the GUI button with that text
send OBJ M [ARG]  call public method M on a component of active object OBJ (ARG: int, float,
                  bool, text or an object's name); with no such method, set field/property M
touch NAME        the ball touches NAME: an active object's name, a tag (first active object
                  with it, e.g. Key) or TAG#INDEX for a placed maze object (e.g. Artefact#2)
leave NAME        the ball leaves NAME (e.g. leave Start)
drag DX DY        hold the mouse at the press point + (DX, DY) pixels (first drag presses at the
                  screen centre); one frame
release           let the mouse go; one frame
key KEYCODE       press a key (e.g. key Escape); one frame
screen            the scene's name, every active text and GUI text
help, quit";

    /// <summary>
    /// Screen point where the current drag began. It is set only when a drag starts with the left
    /// button up, so later drags while the button is held are offsets from this same point, not
    /// from the last one. On an 800x600 screen, "drag 10 0" and then "drag 20 0" move to (410,300)
    /// and then (420,300).
    /// </summary>
    static Vector3 press;

    /// <summary>
    /// This is queried again on every use, so it reflects objects that earlier commands activated
    /// or deactivated.
    /// </summary>
    static IEnumerable<GameObject> Live => EngineHost.AllObjects().Where(g => g.activeInHierarchy);
    /// <summary>
    /// Invariant culture makes "0.5" parse the same on any locale. Bad text throws FormatException,
    /// which Run reports.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static bool Run(string line, TextWriter o)
    {
        // The split makes at most two parts: the command word and the rest. The rest is then only
        // trimmed at its ends, so arguments such as send's ARG keep their inner spaces.
        var w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string a = w.Length > 1 ? w[1].Trim() : "";
        try
        {
            switch (w.Length > 0 ? w[0] : "")
            {
                case "": break;
                case "quit": return false;
                case "help": o.WriteLine(Help); break;
                case "wait": EngineHost.Run(F(a)); break;
                case "click": Click(a, o); break;
                case "send": Send(a); break;
                case "touch": case "leave": Touch(w[0] == "touch", a); break;
                case "drag":
                    var d = a.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    // With the button up, the first drag presses at the centre and spends a frame
                    // there, so it takes two frames in all. While the button is held, only the
                    // move frame runs.
                    if (!Input.GetMouseButton(0))
                    {
                        press = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                        EngineHost.SetMouse(press, true);
                        EngineHost.Step(1);
                    }
                    // If DX or DY is missing, d[1] throws, and the catch below reports it as an
                    // error line.
                    EngineHost.SetMouse(press + new Vector3(F(d[0]), F(d[1]), 0), true);
                    EngineHost.Step(1);
                    break;
                // Releases at the last mouse position, so the game sees the button go up with no
                // final move.
                case "release": EngineHost.SetMouse(Input.mousePosition, false); EngineHost.Step(1); break;
                case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(a, true)); EngineHost.Step(1); break;
                case "screen": Show(o); break;
                default: o.WriteLine("unknown command: " + w[0] + " (try help)"); break;
            }
        }
        catch (Exception e)
        {
            // Send calls members through reflection, which wraps the target's own exception.
            // Unwrapping it prints that exception's type and message instead of the wrapper's.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            o.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
        // Errors and unknown commands keep the loop going; only quit returns false.
        return true;
    }

    /// <summary>
    /// A UI Button takes priority over a GUI button. Among active objects named NAME that have a
    /// Button, the first interactable one has its onClick invoked at once, with no frame step. Only
    /// when no such object exists is NAME sent to the host as GUI button text, with one frame to
    /// handle it. "no button" is printed when no GUI text equal to NAME is listed after that frame.
    /// </summary>
    static void Click(string a, TextWriter o)
    {
        var bs = Live.Where(g => g.name == a).Select(g => g.GetComponent<Button>()).Where(b => b != null).ToList();
        if (bs.Count > 0)
        {
            var b = bs.FirstOrDefault(x => x.interactable);
            if (b == null) o.WriteLine(a + " is not interactable");
            else b.onClick.Invoke();
            return;
        }
        EngineHost.ClickGui(a);
        EngineHost.Step(1);
        if (!EngineHost.GuiTexts.Any(t => t.text == a)) o.WriteLine("no button " + a);
    }

    /// <summary>
    /// Active objects are searched first, then inactive ones, so a GameObject or Transform argument
    /// can name a hidden window.
    /// </summary>
    static GameObject Named(string n) =>
        Live.FirstOrDefault(g => g.name == n) ?? EngineHost.AllObjects().FirstOrDefault(g => g.name == n) ?? throw new Exception("no object " + n);

    /// <summary>
    /// Other types go through Convert.ChangeType with invariant culture, e.g. "1.5" to float or
    /// "true" to bool. A target type with no such conversion throws.
    /// </summary>
    static object Arg(string s, Type t) =>
        t == typeof(GameObject) ? Named(s) : t == typeof(Transform) ? Named(s).transform : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);

    /// <summary>
    /// Splits into object, member and one argument holding everything after the member. Components
    /// are tried in GetComponents order, and the first match wins: first a public non-generic
    /// method with that many parameters. Only when an argument is given does it then try a public
    /// field, and then a writable public property, of that name.
    /// </summary>
    static void Send(string a)
    {
        var p = a.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        var go = Live.FirstOrDefault(g => g.name == p[0]) ?? throw new Exception("no active object " + p[0]);
        int n = p.Length - 2;
        foreach (Component c in go.GetComponents<Component>())
        {
            var t = c.GetType();
            // Overloads are chosen by parameter count alone. The first one-parameter method found
            // is used whatever its parameter type, and Arg converts the text to that type.
            var m = t.GetMethods().FirstOrDefault(x => x.Name == p[1] && !x.IsGenericMethodDefinition && x.GetParameters().Length == n);
            if (m != null) { m.Invoke(c, n == 0 ? null : new[] { Arg(p[2], m.GetParameters()[0].ParameterType) }); return; }
            if (n == 0) continue;
            var f = t.GetField(p[1]);
            if (f != null) { f.SetValue(c, Arg(p[2], f.FieldType)); return; }
            var pr = t.GetProperty(p[1]);
            if (pr != null && pr.CanWrite) { pr.SetValue(c, Arg(p[2], pr.PropertyType)); return; }
        }
        throw new Exception("no " + p[1] + " on " + p[0]);
    }

    /// <summary>
    /// With '#', both tag and name must match; "Artefact#2" means tag Artefact and name 2. Without
    /// '#', an exact name match is preferred over a tag match.
    /// </summary>
    static void Touch(bool on, string a)
    {
        var s = a.Split('#');
        var t = (s.Length > 1 ? Live.FirstOrDefault(g => g.tag == s[0] && g.name == s[1])
            : Live.FirstOrDefault(g => g.name == a) ?? Live.FirstOrDefault(g => g.tag == a)) ?? throw new Exception("nothing active named " + a);
        // GetComponentInChildren also checks the object itself. This finds the collider on an
        // object such as ObstacleObject, whose collider sits on a child.
        var c = t.GetComponentInChildren<Collider>();
        if (c == null || !c.enabled) throw new Exception(a + " has no collider on");
        // The ball is the first Player-tagged object found. If there is none, the [0] index throws
        // and Run reports it.
        var ball = GameObject.FindGameObjectsWithTag("Player")[0];
        if (on) EngineHost.Touch(ball, c); else EngineHost.Leave(ball, c);
    }

    /// <summary>
    /// Only non-empty texts are listed, and newlines become spaces so each text stays on one output
    /// line.
    /// </summary>
    static void Show(TextWriter o)
    {
        o.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (var g in Live)
        {
            var t = g.GetComponent<Text>();
            if (t != null && !string.IsNullOrEmpty(t.text)) o.WriteLine(g.name + ": " + t.text.Replace('\n', ' '));
        }
        foreach (var (obj, text) in EngineHost.GuiTexts)
            if (!string.IsNullOrEmpty(text)) o.WriteLine(obj + ": " + text);
    }
}
