// The host's typed commands: wait, tap, touch, press and show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps two pieces of state for the whole run: the last two touch positions, and the table of
/// wired buttons that Press checks before it calls a method.
/// </summary>
public static class Commands
{
    /// <summary>
    /// The two finger positions from the previous touch command, or null before the first one; only
    /// the touch case sets it.
    /// </summary>
    static Vector2[] lastTouch;

    /// <summary>The buttons (or objects) that the scene builders wire to a press, "Type.Method" or "Type.Method arg".</summary>
    static readonly Dictionary<string, List<UnityEngine.Object>> wiring = new Dictionary<string, List<UnityEngine.Object>>();

    /// <summary>
    /// Adds the button under the exact key Press rebuilds and makes the list on first use; several
    /// buttons can share one key, and a button added twice is kept twice.
    /// </summary>
    public static void Wire(string press, UnityEngine.Object button)
    {
        if (!wiring.TryGetValue(press, out List<UnityEngine.Object> buttons)) wiring[press] = buttons = new List<UnityEngine.Object>();
        buttons.Add(button);
    }

    static bool Clickable(UnityEngine.Object button)
    {
        // A wired object must be a GameObject or a Component; anything else fails this cast.
        GameObject g = button as GameObject ?? ((Component)button).gameObject;
        Canvas canvas = g.GetComponentInParent<Canvas>();
        // Clickable only if active in the hierarchy, enabled when it is a Behaviour, under no
        // disabled Canvas (the object's own Canvas counts), and, when it is an Image, with
        // raycastTarget on.
        return g.activeInHierarchy && !(button is Behaviour b && !b.enabled) && !(canvas != null && !canvas.enabled) && !(button is Image i && !i.raycastTarget);
    }

    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "wait":
                Application.Run(Number(w[1]));
                break;
            case "tap":
                Input.Tap(new Vector3(Number(w[1]), Number(w[2]), 0f));
                Application.Run(Application.frameTime);
                break;
            case "touch":
                // Two fingers from four numbers, x0 y0 x1 y1: "touch 100 200 300 400" followed by
                // "touch 110 200 300 390" gives deltas (10, 0) and (0, -10).
                var touches = new Touch[2];
                for (int i = 0; i < 2; i++)
                {
                    touches[i].position = new Vector2(Number(w[1 + 2 * i]), Number(w[2 + 2 * i]));
                    // Each finger's delta is taken from the same finger in the previous touch
                    // command, so the first touch of a run has no movement.
                    touches[i].deltaPosition = lastTouch == null ? Vector2.zero : touches[i].position - lastTouch[i];
                }
                lastTouch = new[] { touches[0].position, touches[1].position };
                Input.touches = touches;
                Application.Run(Application.frameTime);
                break;
            case "press":
                // Only the Type.Method and one optional argument are read; any further words are
                // ignored.
                Press(w[1], w.Length > 2 ? w[2] : null);
                break;
            case "show":
                // An empty word matches every name in Show, so a bare "show" prints all enabled
                // texts.
                Show(w.Length > 1 ? w[1] : "");
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" parses with a dot on any locale; text that is not a
    /// number throws FormatException.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Calls Type.Method on the active component of that type, as a wired button or event trigger does;
    /// a button that is switched off or not shown clicks nothing. An exception is logged and the run goes on.</summary>
    public static void Press(string typeAndMethod, string argument)
    {
        string press = argument == null ? typeAndMethod : typeAndMethod + " " + argument;
        if (wiring.TryGetValue(press, out List<UnityEngine.Object> buttons))
        {
            buttons.RemoveAll(b => b == null);
            // A press with no live wired buttons goes straight through; one that has some is
            // refused only when none of them is clickable.
            if (buttons.Count > 0 && !buttons.Exists(Clickable))
            {
                Console.WriteLine(press + ": its button is switched off or not shown; nothing is clicked");
                return;
            }
        }
        string[] parts = typeAndMethod.Split('.');
        // Looks up the bare name in TitleManager's assembly first, then under
        // UnityEngine.Purchasing in the assembly that holds GameObject.
        Type type = typeof(TitleManager).Assembly.GetType(parts[0]) ?? typeof(GameObject).Assembly.GetType("UnityEngine.Purchasing." + parts[0]);
        UnityEngine.Object target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        if (target == null)
        {
            Console.WriteLine("no active " + parts[0]);
            return;
        }
        int count = argument == null ? 0 : 1;
        MethodInfo method = null;
        // Walks up the base types one level at a time with DeclaredOnly, so private base methods
        // are found; the most derived level with a matching name and parameter count wins.
        for (Type t = type; t != null && method == null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name == parts[1] && m.GetParameters().Length == count) method = m;
            }
        }
        if (method == null)
        {
            Console.WriteLine("no method " + typeAndMethod);
            return;
        }
        // The string becomes the parameter's type, for example "3" becomes an int; this runs
        // before the try, so a conversion error reaches the caller.
        object[] args = count == 0 ? new object[0] : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // Invoke wraps the method's own exception, so the inner exception is the one logged.
            Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + Environment.NewLine + e.InnerException.StackTrace);
        }
    }

    /// <summary>Prints each active, enabled Text whose object name holds the word.</summary>
    public static void Show(string word)
    {
        foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
        {
            // Matches the object's name, not its text, and is case-sensitive; FindObjectsOfType
            // skips inactive objects.
            if (t.enabled && t.name.Contains(word)) Console.WriteLine(t.name + ": " + t.text);
        }
    }
}
