// The example host: does the engine's part for the scripts. It fills the build list with the scene
// builders, loads a scene, runs frames and carries out typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the scene builders as a console game: Start registers and loads a scene, and Execute turns
/// each typed line into frames, input or a printout.
/// </summary>
public static class Host
{
    public static void Start(string scene)
    {
        // The build list is cleared after the reset, so each Start call begins from the same five
        // scenes.
        Engine.Reset();
        Engine.buildList.Clear();
        // Build indices follow the order of these calls: Splash is 0, Menu 1, Game 2, MainMenu 3
        // and GamePlay 4.
        Engine.AddScene("Splash", NewerScenes.Splash);
        Engine.AddScene("Menu", NewerScenes.Menu);
        Engine.AddScene("Game", NewerScenes.Game);
        Engine.AddScene("MainMenu", ClassicScenes.MainMenu);
        Engine.AddScene("GamePlay", ClassicScenes.GamePlay);
        int index;
        // A numeric argument is used as the index directly. A name is looked up in the build list,
        // and FindIndex gives -1 for an unknown name.
        Engine.LoadNow(int.TryParse(scene, out index) ? index : Engine.buildList.FindIndex(s => s.Key == scene));
    }

    /// <summary>Carries out one command line; false once the game has quit.</summary>
    public static bool Execute(string line)
    {
        // Splits at most once. "move Player 0 0 5" becomes "move" and "Player 0 0 5", so the
        // argument keeps its inner spaces.
        string[] p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = p.Length > 1 ? p[1].Trim() : "";
        // A blank line leaves no parts, so it is matched as the empty command and does nothing.
        switch (p.Length == 0 ? "" : p[0])
        {
            case "": break;
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "click": Click(arg); break;
            case "press": Widget<PointerTrigger>(arg).down(); break;
            case "release": Widget<PointerTrigger>(arg).up(); break;
            case "move":
                // Skip(1) drops the name. "Player 0 0 5" gives 0, 0 and 5; fewer than three
                // numbers throws on indexing.
                float[] v = arg.Split(' ').Skip(1).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                Widget<Transform>(First(arg)).position = new Vector3(v[0], v[1], v[2]);
                break;
            // The key goes in and then one step runs.
            case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Engine.Step(); break;
            // First takes the first word and Number the last. "Horizontal 0.5" sets axis
            // Horizontal to 0.5.
            case "axis": CnInputManager.SetAxis(First(arg), Number(arg)); break;
            case "slide": Widget<Slider>(First(arg)).value = Number(arg); break;
            // Flips the current state rather than setting a given value.
            case "toggle": Toggle toggle = Widget<Toggle>(arg); toggle.isOn = !toggle.isOn; break;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("Commands: wait S, click NAME, press NAME, release NAME, key NAME, axis NAME VALUE, move NAME X Y Z, slide NAME VALUE, toggle NAME, show"); break;
        }
        return !Engine.quit;
    }

    static string First(string arg) { return arg.Split(' ')[0]; }
    static float Number(string arg) { return float.Parse(arg.Split(' ').Last(), CultureInfo.InvariantCulture); }

    static T Widget<T>(string name) where T : Component
    {
        // FindObjectsOfType returns only active objects. With several objects of the same name,
        // the first one found wins.
        T widget = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(w => w.name == name);
        if (widget == null) throw new ArgumentException("No active " + typeof(T).Name + " named " + name);
        return widget;
    }

    /// <summary>
    /// Clicks the active, interactable button of that name. A button whose next sibling is an
    /// active object named Lock… lies under that lock image and gets no click.
    /// </summary>
    public static void Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable && !Covered(b.transform));
        // Unlike Widget, a missing button only prints a message and does not throw.
        if (button == null) { Console.WriteLine("No clickable button named " + name); return; }
        button.onClick.Invoke();
    }

    static bool Covered(Transform t)
    {
        if (t.parent == null) return false;
        // Finds t's position among its siblings. Because t is a child of its parent, a match
        // always exists.
        int i = Enumerable.Range(0, t.parent.childCount).First(n => t.parent.GetChild(n) == t);
        // The last child has no next sibling, so it can never be covered.
        if (i + 1 >= t.parent.childCount) return false;
        GameObject next = t.parent.GetChild(i + 1).gameObject;
        // In the newer Story panel, Lock1 is built right after Level1. Level1 is therefore covered
        // while Lock1 is active.
        return next.activeSelf && next.name.StartsWith("Lock");
    }

    /// <summary>The active objects as an indented tree, with what each widget shows.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        // The roots are the transforms with no parent. Each one is printed as its own tree.
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
            Show(root.transform, 0, sb);
        return sb.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        // Markers such as waypoints (a leaf with nothing but its transform) are left out.
        if (!t.gameObject.activeSelf || (t.childCount == 0 && t.GetComponent<Behaviour>() == null && t.GetComponent<Collider>() == null)) return;
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        Text text = t.GetComponent<Text>();
        if (text != null) sb.Append(" \"").Append(text.text).Append('"');
        Image image = t.GetComponent<Image>();
        if (image != null && image.sprite != null) sb.Append(" [sprite ").Append(image.sprite.name).Append(']');
        // The fill is shown only when it is below 1, so full images print nothing extra.
        if (image != null && image.fillAmount < 1f) sb.Append(" [fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
        Slider slider = t.GetComponent<Slider>();
        if (slider != null) sb.Append(" [slider ").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null) sb.Append(toggle.isOn ? " [on]" : " [off]");
        Button button = t.GetComponent<Button>();
        if (button != null && !button.interactable) sb.Append(" [not interactable]");
        sb.AppendLine();
        foreach (Transform child in t) Show(child, depth + 1, sb);
    }
}
