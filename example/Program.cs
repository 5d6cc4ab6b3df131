// Starts the garage and reads typed lines, each a press on screen, a UIButton click, a message from
// another part of the game, or a wait; after each line it runs two seconds of frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// How many Engine.log entries have been printed already, so each screen shows only the new
    /// ones.
    /// </summary>
    private static int logShown;

    public static void Main(string[] args) {
        // Invariant culture makes float.Parse and printed numbers use a dot on any machine, e.g.
        // "wait 1.5".
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Save folder: the first argument, else GARAGE_SAVE_DIR, else save under the working
        // directory.
        string saveDir = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GARAGE_SAVE_DIR") ?? "save";
        GarageLoader.Start(Path.GetFullPath(saveDir));
        Engine.Run(2);
        Console.WriteLine(ScreenText());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            // The # must be the first character, because this check uses the untrimmed line.
            if (line.Trim().Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            try {
                Do(line.Trim());
            } catch (Exception e) {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            Engine.Run(2);
            // A command that started a scene load is answered by rebuilding the garage instead.
            if (Engine.loadingScene != null) {
                Console.WriteLine("scene " + Engine.loadingScene + " is a race, not part of this project: back to the garage");
                GarageLoader.LoadScene();
                Engine.Run(2);
            }
            Console.WriteLine(ScreenText());
        }
        PlayerPrefs.Save();
    }

    /// <summary>Runs one typed line: "msg Type [body]", "click path index", "wait seconds" or "path method [arg]".</summary>
    public static void Do(string line) {
        // At most three words, and the third keeps its spaces, e.g. "msg ShowGarage some text"
        // gives the body "some text".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0]) {
            case "msg":
                MsgFacade.sendMsg(Enum.Parse<MsgFacade.MsgType>(words[1]), words.Length > 2 ? Body(words[2]) : null);
                break;
            case "click":
                // Clicks the UIButton on the child at that index, e.g. "click
                // GarageScene/Garage/OperateCarList 2" uses the third child.
                Find(words[1]).transform.GetChild(int.Parse(words[2])).GetComponent<UIButton>().click();
                break;
            case "wait":
                Engine.Run(float.Parse(words[1]));
                break;
            default:
                Press(Find(words[0]), words[1], words.Length > 2 ? words[2] : null);
                break;
        }
    }

    /// <summary>
    /// Calls the first public method with this name and zero or one parameter, on the first
    /// component that has one. The text argument is converted to the parameter type: a GameObject
    /// path via Find, an enum by member name, anything else by Convert. E.g. "setShopTab Vip" gives
    /// ShopTabState.Vip.
    /// </summary>
    private static void Press(GameObject target, string method, string arg) {
        foreach (Component c in target.GetComponents<Component>()) {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null)
                continue;
            Type type = arg == null ? null : m.GetParameters()[0].ParameterType;
            object value = type == null ? null : type == typeof(GameObject) ? Find(arg)
                : type.IsEnum ? Enum.Parse(type, arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            m.Invoke(c, value == null ? null : new[] { value });
            return;
        }
        throw new ArgumentException("no method " + method + " on " + target.name);
    }

    /// <summary>
    /// Tries int, then bool, then Enum.Member for any enum in the game's assembly, e.g.
    /// "CarSaleFrom.TestDrive". Anything else stays a string, such as "1.5", whose first part names
    /// no enum.
    /// </summary>
    private static object Body(string text) {
        if (int.TryParse(text, out int number))
            return number;
        if (bool.TryParse(text, out bool flag))
            return flag;
        string[] parts = text.Split('.');
        Type enumType = typeof(GarageScene).Assembly.GetTypes().FirstOrDefault(t => t.IsEnum && t.Name == parts[0]);
        return enumType != null && parts.Length == 2 ? Enum.Parse(enumType, parts[1]) : text;
    }

    /// <summary>
    /// A path is a root name, or a root name, a slash and a path under that root; roots are tried
    /// in Engine.roots order, and the first hit wins.
    /// </summary>
    public static GameObject Find(string path) {
        foreach (GameObject root in Engine.roots) {
            if (root.name == path)
                return root;
            Transform found = path.StartsWith(root.name + "/") ? root.transform.Find(path.Substring(root.name.Length + 1)) : null;
            if (found != null)
                return found.gameObject;
        }
        throw new ArgumentException("nothing at " + path);
    }

    public static string PathOf(Transform t) {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The screen: active texts, active panels, the car shown and what the stand-ins logged.</summary>
    public static string ScreenText() {
        var lines = new List<string>();
        foreach (GameObject root in GarageLoader.sceneRoots.Concat(Engine.roots.Where(r => r.name == "Global")))
            Walk(root.transform, lines);
        foreach (string entry in Engine.log.Skip(logShown))
            lines.Add("  log: " + entry);
        logShown = Engine.log.Count;
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Inactive subtrees are skipped whole. A node with non-empty text prints that text, with line
    /// breaks shown as |. Otherwise, dialogs and the direct children of the named panels print as
    /// panels. A car also prints its color, its texture name and its active parts.
    /// </summary>
    private static void Walk(Transform t, List<string> lines) {
        if (!t.gameObject.activeInHierarchy)
            return;
        Text text = t.GetComponent<Text>();
        if (text != null && text.text.Length > 0)
            lines.Add("  " + PathOf(t) + " = " + text.text.Replace("\n", " | "));
        else if (t.GetComponent<BaseDlg>() != null || t.parent != null && (t.parent.name == "GarageScene" || t.parent.name == "Garage" || t.parent.name == "TOP" || t.parent.name == "OperateCarList" || t.parent.name == "OperateModShop"))
            lines.Add("  panel " + PathOf(t));
        CarInGarage car = t.GetComponent<CarInGarage>();
        if (car != null)
            lines.Add("  car " + t.name + ": " + car.bodyRenderer.material.color + " " + car.bodyRenderer.material.mainTexture.name + Shown(t, "Wheels") + Shown(t, "Tails"));
        foreach (Transform child in t)
            Walk(child, lines);
    }

    /// <summary>
    /// Names of the active children, e.g. " Wheel" when only the base wheel is on.
    /// </summary>
    private static string Shown(Transform car, string parts) {
        return " " + string.Join(",", car.Find(parts).Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name));
    }
}
