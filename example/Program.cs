// The start: plays the engine's part for the game. Registers the scenes and assets, runs the
// BeforeSceneLoad methods, loads Main, then carries out typed commands from standard input.
// Settings: PERSISTENT_DATA_PATH, RANDOM_SEED and http_proxy (read by the stand-ins); PROMO_SERVER_PORT
// starts the promo-banner server replacement on this machine (and points http_proxy at it if unset).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Command type names are resolved only in the assembly that holds Init. Assembly.GetType
    /// matches full names, so a class inside a namespace must be typed with that namespace.
    /// </summary>
    static readonly Assembly Game = typeof(Init).Assembly;

    static int Main()
    {
        var promo = PromoServer.StartFromEnvironment();
        if (promo != null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + promo.Port);
        // This must come before LoadScene, because the Main builder copies Assets' prefab fields,
        // and those stay null until Register has run.
        Assets.Register();
        Scenes.Register();
        Engine.RunBeforeSceneLoad(Game);
        SceneManager.LoadScene("Main");
        // Main gets 0.1 seconds of running before the first typed command, so commands meet a
        // scene that has already started.
        Engine.Run(0.1f);

        string line;
        // The loop ends at end of input (ReadLine returns null) or once the engine reports a quit
        // request.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the
            // gaps, so "  click   Shop.Buy " becomes ["click", "Shop.Buy"]. Blank lines and lines
            // starting with # are skipped.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            string problem;
            // A throw from Run itself, such as one during a wait, becomes the same "threw"
            // message, so one bad command does not end the session. Nothing is printed for a
            // command that succeeds.
            try { problem = Run(words); }
            catch (Exception e) { problem = "threw " + e.GetType().Name + ": " + e.Message.Replace("\n", " "); }
            if (problem != null) Console.WriteLine("host: " + line.Trim() + ": " + problem);
        }
        // At end of input the game is asked to quit unless it already has, and the promo server,
        // if one was started, is stopped.
        if (!Engine.QuitRequested) Application.Quit();
        promo?.Stop();
        return 0;
    }

    /// <summary>Carries out one command; returns why it could not, or null.</summary>
    static string Run(string[] w)
    {
        // Each case's when clause checks the word count, so a known command with the wrong number
        // of words falls to the usage message.
        switch (w[0])
        {
            case "click" when w.Length >= 2: return Click(w[1], w.Skip(2).ToArray());
            case "open" when w.Length == 2: return Open(w[1]);
            case "choose" when w.Length == 3: return Choose(w[1], w[2]);
            case "key" when w.Length == 2:
                // Key names are matched without regard to case, so "escape" parses as
                // KeyCode.Escape.
                if (!Enum.TryParse(w[1], true, out KeyCode key)) return "no such key";
                Input.PressKey(key);
                Engine.Frame();
                return null;
            case "wait" when w.Length == 2:
                // The invariant culture makes "0.5" parse the same on every machine.
                // NumberStyles.Float allows no thousands separator, so "0,5" is rejected.
                if (!float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "not a number of seconds";
                Engine.Run(seconds);
                return null;
            case "show" when w.Length == 1:
                // Only texts on objects active in the hierarchy and with non-empty content are
                // listed. Newlines are printed as \n so each text stays on one output line.
                foreach (Text text in Engine.FindAll(typeof(Text), false).Cast<Text>())
                    if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
                        Console.WriteLine(text.gameObject.name + ": " + text.text.Replace("\n", "\\n"));
                return null;
            case "quit" when w.Length == 1:
                Application.Quit();
                return null;
            default:
                return "unknown command (click Type.Method [args] | open Type | choose Type.field N | key escape | wait S | show | quit)";
        }
    }

    /// <summary>click Type.Method [args]: calls the method on the active component, or invokes the
    /// onClick of a Button field of that name; then runs one frame.</summary>
    static string Click(string target, string[] args)
    {
        // Split divides at the first dot, so "Shop.Buy" gives the type Shop and the member "Buy".
        string problem = Split(target, out Type type, out string member);
        if (problem != null) return problem;
        Component component = Active(type);
        if (component == null) return "no active " + type.Name;

        // Non-public fields are searched as well, since serialized Button fields are often
        // private. A Button field is used only when no arguments follow; with arguments, the
        // lookup falls through to methods.
        var field = type.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field != null && field.FieldType == typeof(Button) && args.Length == 0)
        {
            var button = (Button)field.GetValue(component);
            // Hidden and non-interactable buttons are refused, as they could not be clicked in the
            // scene.
            if (button == null || !button.gameObject.activeInHierarchy) return member + " is not shown";
            if (!button.interactable) return member + " is not interactable";
            return Call(() => button.onClick.Invoke());
        }

        // Only public instance methods are considered. Among overloads, the first with a matching
        // argument count wins, and the error reports the parameter count of the first overload
        // found.
        var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == member).ToList();
        if (methods.Count == 0) return "no public method or Button " + member + " on " + type.Name;
        var method = methods.FirstOrDefault(m => m.GetParameters().Length == args.Length);
        if (method == null) return member + " takes " + methods[0].GetParameters().Length + " argument(s)";
        var parameters = method.GetParameters();
        var values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
            if (!Parse(args[i], parameters[i].ParameterType, out values[i]))
                return "bad argument '" + args[i] + "' for " + parameters[i].ParameterType.Name + " " + parameters[i].Name;
        return Call(() => method.Invoke(component, values));
    }

    /// <summary>
    /// The frame runs even when the action throws, so the scene always advances one frame per click
    /// or choice. A TargetInvocationException from reflection is unwrapped so the message names the
    /// game's own exception.
    /// </summary>
    static string Call(Action action)
    {
        string problem = null;
        try { action(); }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            problem = "threw " + e.GetType().Name + ": " + e.Message.Replace("\n", " ");
        }
        Engine.Frame();
        return problem;
    }

    /// <summary>open Type: activates the hidden object holding that component and its hidden parents.</summary>
    static string Open(string typeName)
    {
        Type type = GameType(typeName);
        if (type == null) return "no such type";
        var all = Engine.FindAll(type, true);
        if (all.Length == 0) return "no " + typeName + " in the scene";
        // The command is refused if any instance is already active, so the same window cannot be
        // opened twice.
        if (all.Any(c => c.gameObject.activeInHierarchy)) return typeName + " is already open";
        // This walks from the first instance up to the scene root and turns on each object that is
        // itself inactive, until the component is active in the hierarchy. Objects that are
        // already active are left alone.
        for (Transform t = all[0].transform; t != null; t = t.parent)
            if (!t.gameObject.activeSelf) t.gameObject.SetActive(true);
        Engine.Frame();
        return null;
    }

    /// <summary>choose Type.field N: the player picks option N of that Dropdown.</summary>
    static string Choose(string target, string value)
    {
        string problem = Split(target, out Type type, out string member);
        if (problem != null) return problem;
        Component component = Active(type);
        if (component == null) return "no active " + type.Name;
        var field = type.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field == null || field.FieldType != typeof(Dropdown)) return "no Dropdown " + member + " on " + type.Name;
        var dropdown = (Dropdown)field.GetValue(component);
        // Valid options run from 0 to Count - 1. With 5 options, "7" fails with "(0..4)".
        if (!int.TryParse(value, out int n) || n < 0 || n >= dropdown.options.Count)
            return "no option " + value + " (0.." + (dropdown.options.Count - 1) + ")";
        return Call(() => dropdown.value = n);
    }

    /// <summary>
    /// A dot at index 0 or no dot at all (-1) both give "expected Type.Member". The out values are
    /// always assigned before return.
    /// </summary>
    static string Split(string target, out Type type, out string member)
    {
        int dot = target.IndexOf('.');
        type = dot > 0 ? GameType(target.Substring(0, dot)) : null;
        member = dot > 0 ? target.Substring(dot + 1) : null;
        if (dot <= 0) return "expected Type.Member";
        return type == null ? "no such type " + target.Substring(0, dot) : null;
    }

    static Type GameType(string name)
    {
        var type = Game.GetType(name);
        // A class that is not a Component, such as AES, gives "no such type".
        return type != null && typeof(Component).IsAssignableFrom(type) ? type : null;
    }

    static Component Active(Type type) => Engine.FindAll(type, false).FirstOrDefault();

    /// <summary>
    /// Only string, int, float, bool and enum parameters can be parsed. Enum.TryParse accepts
    /// numbers such as "7" even when no member has that value, so IsDefined rejects undefined ones.
    /// A null value means failure, which strings never hit.
    /// </summary>
    static bool Parse(string text, Type type, out object value)
    {
        value = null;
        var inv = CultureInfo.InvariantCulture;
        if (type == typeof(string)) value = text;
        else if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, inv, out int i)) value = i;
        else if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, inv, out float f)) value = f;
        else if (type == typeof(bool) && bool.TryParse(text, out bool b)) value = b;
        else if (type.IsEnum && Enum.TryParse(type, text, true, out object e) && Enum.IsDefined(type, e)) value = e;
        return value != null;
    }
}
