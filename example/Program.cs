/*
 * Runs a scripted session against the game: command-line flags set the build, platform and
 * recording state, the scenes are registered, the main menu is booted and one frame is drawn. Each
 * line read from standard input then has any '#' comment and surrounding blanks removed, is
 * echoed, and is passed to Commands.Execute. Commands.Execute picks an action by the first word.
 * Tap resolves a slash path with Find and calls a method or sets a member by reflection, key and
 * focus advance one frame, wait runs for a number of seconds, and show prints the active
 * hierarchy. An exception from one command is printed and the next line still runs; Host.Quit
 * follows the end of input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The example host: loads the main menu, then plays the commands read from standard input.
static class Program
{
    static void Main(string[] args)
    {
        // Each argument is checked on its own, so flags can be combined in any order and unknown
        // ones are ignored.
        foreach (string arg in args)
        {
            if (arg == "--release")
                Debug.isDebugBuild = false;
            if (arg == "--android")
            {
                Application.platform = RuntimePlatform.Android;
                Vibration.hasVibrator = true;
            }
            if (arg == "--recording")
                Everyplay.SetReadyForRecording(true);
        }
        // Register maps each scene name to its builder, and it runs before Boot so that "mainmenu"
        // has a builder to load.
        Scenes.Register();
        Host.Boot("mainmenu");
        // The first frame is drawn before a player can tap anything.
        Host.Frame();
        string line;
        // ReadLine returns null at the end of input, which ends the loop and reaches Host.Quit.
        while ((line = Console.ReadLine()) != null)
        {
            // A '#' anywhere starts a comment, so "wait 1 # settle" becomes "wait 1"; a '#' inside
            // an argument is cut off as well.
            int comment = line.IndexOf('#');
            line = (comment < 0 ? line : line.Substring(0, comment)).Trim();
            if (line.Length == 0)
                continue;
            // The echo puts each command ahead of its output, so a transcript shows which line
            // printed what.
            Console.WriteLine("> " + line);
            // A bad number, an unknown key name or a failing conversion throws here; it is printed
            // and the loop moves on to the next line.
            try
            {
                Commands.Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        Host.Quit();
    }
}

public static class Commands
{
    public static void Execute(string line)
    {
        // At most four pieces are made and the last keeps the rest of the line, spaces included:
        // "tap A/B SetText hello world" gives words[3] = "hello world". Runs of spaces between the
        // earlier words are skipped.
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? words[1] : null;
        // The when guards send a command with missing arguments to default, so a bare "wait"
        // prints "Unknown command: wait".
        switch (words[0])
        {
            case "tap" when words.Length >= 3:
                Tap(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "key" when rest != null:
                // Names are matched ignoring case, so "escape" gives KeyCode.Escape; an unknown
                // name throws and is reported by the loop in Main.
                Host.PressKey(Enum.Parse<KeyCode>(rest, true));
                // One frame is run after the press so that scripts polling input in that frame
                // react to it.
                Host.Frame();
                break;
            case "wait" when rest != null:
                // The invariant culture makes "0.5" parse with a dot whatever the machine's
                // locale.
                Host.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            // Only "on" and "off" match; any other word falls through to default.
            case "focus" when rest == "on" || rest == "off":
                Host.SetFocus(rest == "on");
                Host.Frame();
                break;
            case "remote" when words.Length >= 3:
                // as the remote-config service does: a new value, then the update
                RemoteSettings.Set(words[1], words[2]);
                RemoteSettings.ForceUpdate();
                break;
            // With no path, rest is null and Show prints every root.
            case "show":
                Show(rest);
                break;
            case "prefs":
                foreach (KeyValuePair<string, object> pref in PlayerPrefs.All)
                    Console.WriteLine(pref.Key + " = " + pref.Value);
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    // Names from a root joined by '/': a root of the loaded scene (or kept across loads), then its children.
    public static GameObject Find(string path)
    {
        // The first name must equal a root's name exactly and each later name is a direct child,
        // e.g. "MainMenuCanvas/Options/MainPanel/SoundButton".
        string[] names = path.Split('/');
        GameObject found = null;
        foreach (GameObject root in Host.Roots)
        {
            // A root with another name leaves t null, so its child loop does not run and it is
            // passed over.
            Transform t = root.name == names[0] ? root.transform : null;
            for (int i = 1; i < names.Length && t != null; i++)
                t = t.Find(names[i]);
            // A later match replaces the one kept only while that one is inactive in the
            // hierarchy, so the result is the first active match, or the last match when none is
            // active.
            if (t != null && (found == null || !found.activeInHierarchy))
                found = t.gameObject;
        }
        // Null when no root matches the whole path.
        return found;
    }

    // Like a button's OnClick: the object is selected, then the first component holding the method
    // (on the object, the GameObject itself, or up its parents) is called, or the property set.
    static void Tap(string path, string name, string arg)
    {
        // The whole path is resolved first; a wrong path prints a message and nothing is selected
        // or called.
        GameObject go = Find(path);
        if (go == null)
        {
            Console.WriteLine("No object at " + path);
            return;
        }
        // Scenes without an EventSystem skip the selection step.
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(go);
        // "" stands for empty text
        arg = arg == "\"\"" ? "" : arg;
        // The search climbs from the tapped object to its root, trying at each level the
        // components in GetComponents order.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            List<object> targets = new List<object>(t.gameObject.GetComponents<Component>());
            // The GameObject itself is tried only at the tapped level and after its components, so
            // "tap X SetActive false" calls GameObject.SetActive(false) unless a component there
            // has a public SetActive taking one argument.
            if (t == go.transform)
                targets.Add(go);
            foreach (object target in targets)
            {
                // The first target that accepts the name ends the search, after one frame has run
                // so the effects can be shown.
                if (Call(target, name, arg))
                {
                    Host.Frame();
                    return;
                }
            }
        }
        // Reached only when no level from the object up to its root had a matching method,
        // property or field.
        Console.WriteLine("Nothing at " + path + " has " + name);
    }

    static bool Call(object target, string name, string arg)
    {
        Type type = target.GetType();
        // Only public methods are seen, inherited ones included; a method matches by name and by
        // taking no parameter when arg is null, or exactly one otherwise. Among overloads, the
        // first in GetMethods order is used and its parameter type decides the conversion.
        foreach (MethodInfo method in type.GetMethods())
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (method.Name != name || parameters.Length != (arg == null ? 0 : 1))
                continue;
            try
            {
                // A failed conversion throws before the call and, not being a
                // TargetInvocationException, goes up to the loop in Main.
                method.Invoke(target, arg == null ? null : new[] { Convert(arg, parameters[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                // logged as Unity logs a handler's error; the frame still runs
                Debug.Log(e.InnerException);
            }
            // True even when the handler threw, so Tap still runs its frame and stops searching.
            return true;
        }
        // Properties and fields are tried only when an argument was given; a tap without one can
        // only call a method.
        PropertyInfo property = arg == null ? null : type.GetProperty(name);
        // A read-only property is skipped and the field of that name is tried next.
        if (property != null && property.CanWrite)
        {
            property.SetValue(target, Convert(arg, property.PropertyType));
            return true;
        }
        FieldInfo field = arg == null ? null : type.GetField(name);
        if (field != null)
        {
            field.SetValue(target, Convert(arg, field.FieldType));
            return true;
        }
        // False lets Tap try the next component, the GameObject, or the parent level.
        return false;
    }

    static object Convert(string arg, Type type)
    {
        // Enum names are matched ignoring case, e.g. "hard" gives Difficulty.Hard.
        if (type.IsEnum)
            return Enum.Parse(type, arg, true);
        // Vectors are written "x,y" or "x,y,z": "1.5,2" gives Vector2(1.5, 2), or Vector3(1.5, 2,
        // 0) for a Vector3. Fewer than two parts throws.
        if (type == typeof(Vector2) || type == typeof(Vector3))
        {
            string[] xy = arg.Split(',');
            float x = float.Parse(xy[0], CultureInfo.InvariantCulture), y = float.Parse(xy[1], CultureInfo.InvariantCulture);
            return type == typeof(Vector2) ? new Vector2(x, y) : new Vector3(x, y, xy.Length > 2 ? float.Parse(xy[2], CultureInfo.InvariantCulture) : 0);
        }
        // Other types go through ChangeType with the invariant culture, so "true" becomes a bool
        // and "3" an int; a type that cannot be converted from a string throws.
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static void Show(string path)
    {
        // Inactive roots are passed to Print too, which prints nothing for them.
        if (path == null)
        {
            foreach (GameObject root in Host.Roots)
                Print(root, 0);
        }
        else if (Find(path) == null)
            Console.WriteLine("No object at " + path);
        else
            Print(Find(path), 0);
        // GUI labels are printed after the tree in every case, including when the path was not
        // found.
        foreach (string label in Host.GuiLabels)
            Console.WriteLine("GUI: " + label);
    }

    static void Print(GameObject go, int depth)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!go.activeSelf)
            return;
        // Two spaces of indent per level of depth.
        StringBuilder line = new StringBuilder().Append(' ', depth * 2).Append(go.name);
        TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        Toggle toggle = go.GetComponent<Toggle>();
        // TextMeshPro text is preferred when both text components exist; newlines are written as
        // \n so each object stays on one line.
        if (tmp != null || text != null)
            line.Append(" \"").Append((tmp != null ? tmp.text : text.text)?.Replace("\n", "\\n")).Append('"');
        if (tmp != null)
            Colour(line, tmp.color);
        if (text != null)
            Colour(line, text.color);
        if (image != null)
        {
            Colour(line, image.color);
            if (image.sprite != null)
                line.Append(" sprite ").Append(image.sprite.name);
        }
        if (sprite != null)
        {
            Colour(line, sprite.color);
            if (sprite.sprite != null)
                line.Append(" sprite ").Append(sprite.sprite.name);
            // Up to one decimal with a dot: a position of (2, -3.5) is written " at 2,-3.5".
            line.Append(sprite.flipX ? " flipped" : "").Append(FormattableString.Invariant($" at {go.transform.position.x:0.#},{go.transform.position.y:0.#}"));
        }
        if (toggle != null)
            line.Append(toggle.isOn ? " [on]" : " [off]");
        Console.WriteLine(line);
        // Children are printed in sibling order, one level deeper.
        for (int i = 0; i < go.transform.childCount; i++)
            Print(go.transform.GetChild(i).gameObject, depth + 1);
    }

    static void Colour(StringBuilder line, Color c)
    {
        // A colour is printed only when some channel is below 1, so white is left out and alpha is
        // ignored; (1, 0.5, 0) is written " colour 255,128,0".
        if (c.r < 1 || c.g < 1 || c.b < 1)
            line.Append(" colour ").Append(Math.Round(c.r * 255)).Append(',').Append(Math.Round(c.g * 255)).Append(',').Append(Math.Round(c.b * 255));
    }
}
