// The host: what Unity's editor and player would do. It builds the scenes (Scenes.cs), runs the
// engine's frames and turns typed commands into clicks, key presses and waits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public static void Main(string[] args)
    {
        // The first command-line argument, if there is one, names the starting scene; without it,
        // Start falls back to Scenes.First.
        Start(args.Length > 0 ? args[0] : null);
        string line;
        // The loop ends when the engine sets quit, when input runs out, or on a line that trims to
        // quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(Command(line));
    }

    /// <summary>Registers the scenes, loads SCENE (else build index 0) and runs its first frame.</summary>
    public static void Start(string scene)
    {
        Scenes.Register();
        Engine.LoadScene(scene ?? Scenes.First);
        Step(1);
    }

    /// <summary>Runs that many frames, then more while the last one ended in a scene load.</summary>
    static void Step(int frames)
    {
        bool loaded = false;
        for (int i = 0; i < frames; i++) loaded = Engine.Frame();
        // Up to ten more frames run while frames keep reporting a load, so a command that changes
        // scene returns with the new scene built, and a chain of loads stops.
        for (int i = 0; loaded && i < 10; i++) loaded = Engine.Frame();
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Command(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm: "  click  Yes  2 " gives click,
        // Yes and 2.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        string arg = w.Length > 1 ? w[1] : null;
        try
        {
            switch (w[0])
            {
                case "show": return Show();
                case "list": return List(arg);
                // The optional third word picks the nth active object with that name, counting
                // from 1; a non-number throws FormatException and gets the bad-arguments reply.
                case "click": return Click(arg, w.Length > 2 ? int.Parse(w[2]) : 1);
                case "down":
                case "up": return Pointer(arg, w[0] == "down");
                case "key":
                    // The key name is matched against KeyCode ignoring case; an unknown or missing
                    // name throws an ArgumentException, which is caught below.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    Step(1);
                    return "";
                case "hold":
                case "release":
                    // No frame runs here, so the change is seen only on frames that a later
                    // command runs.
                    Input.SetButton(arg, w[0] == "hold");
                    return "";
                case "axis":
                    // If the second number is missing, w[2] throws after Horizontal has already
                    // been set.
                    Input.SetAxis("Horizontal", Number(arg));
                    Input.SetAxis("Vertical", Number(w[2]));
                    return "";
                case "mouse":
                    Input.mousePosition = new Vector3(Number(arg), Number(w[2]), 0f);
                    return "";
                case "wait":
                    // Seconds become frames at 0.02 s each: wait 1 runs 50 frames, wait 0.3 runs
                    // 15, and wait 0.005 rounds to 0 and runs none.
                    Step((int)Math.Round(Number(arg) / 0.02f));
                    return "";
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            return "Bad arguments: " + line + "\n";
        }
        return "Unknown command: " + w[0] + "\n";
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static List<GameObject> Active()
    {
        return Engine.Hierarchy().FindAll(go => go.activeInHierarchy);
    }

    static GameObject Find(string name, int n)
    {
        List<GameObject> found = Active().FindAll(go => go.name == name);
        // With 0, a negative n, or an n past the last match, the result is null, which callers
        // report as not found.
        return n >= 1 && n <= found.Count ? found[n - 1] : null;
    }

    /// <summary>Whether it, and every CanvasGroup above it, lets the player interact.</summary>
    static bool Interactable(Selectable s)
    {
        // The component's own flags are checked first; after that, a single CanvasGroup with
        // interactable off, on this object or any ancestor, is enough to block it.
        if (!s.interactable || !s.enabled) return false;
        for (Transform t = s.transform; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (g != null && !g.interactable) return false;
        }
        return true;
    }

    static bool Hidden(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            // Show still lists a hidden object and only adds a suffix to it.
            if (g != null && g.alpha <= 0f) return true;
        }
        return false;
    }

    static string Show()
    {
        var sb = new StringBuilder(Engine.sceneName + "\n");
        foreach (GameObject go in Active())
        {
            string hidden = Hidden(go) ? " (hidden)" : "";
            // One object can produce several lines, for example a button that also carries text;
            // TextMesh lines never get the hidden suffix.
            if (go.GetComponent<Text>() != null) sb.Append(go.name + ": \"" + go.GetComponent<Text>().text + "\"" + hidden + "\n");
            if (go.GetComponent<TextMesh>() != null) sb.Append(go.name + ": \"" + go.GetComponent<TextMesh>().text + "\"\n");
            Image image = go.GetComponent<Image>();
            if (image != null) sb.Append(go.name + ": image " + (image.sprite == null ? "none" : image.sprite.name) + hidden + "\n");
            Slider slider = go.GetComponent<Slider>();
            if (slider != null) sb.Append(go.name + ": slider " + slider.value + "/" + slider.maxValue + hidden + "\n");
            Selectable s = go.GetComponent<Selectable>();
            string state = s != null && !Interactable(s) ? " (not interactable)" : "";
            if (s is Button) sb.Append(go.name + ": button" + state + hidden + "\n");
            if (s is Toggle toggle) sb.Append(go.name + ": toggle " + (toggle.isOn ? "on" : "off") + state + hidden + "\n");
        }
        return sb.ToString();
    }

    static string List(string prefix)
    {
        var sb = new StringBuilder();
        foreach (GameObject go in Active())
            if (prefix == null || go.name.StartsWith(prefix)) sb.Append(go.name + " " + go.transform.position + "\n");
        return sb.ToString();
    }

    static string Click(string name, int n)
    {
        GameObject go = Find(name, n);
        Selectable s = go == null ? null : go.GetComponent<Selectable>();
        // Sliders and other selectables are refused, as are unknown names and indexes past the
        // matches.
        if (!(s is Button) && !(s is Toggle)) return "No active button or toggle named " + name + "\n";
        if (!Interactable(s)) return name + " is not interactable\n";
        if (s is Button button) button.onClick.Invoke();
        else ((Toggle)s).isOn = true;
        Step(1);
        return "";
    }

    static string Pointer(string name, bool down)
    {
        GameObject go = Find(name, 1);
        if (go == null) return "No active object named " + name + "\n";
        foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
        {
            // Each handling MonoBehaviour on the object gets its own new PointerEventData.
            if (down && m is IPointerDownHandler d) d.OnPointerDown(new PointerEventData());
            if (!down && m is IPointerUpHandler u) u.OnPointerUp(new PointerEventData());
        }
        Step(1);
        return "";
    }
}
