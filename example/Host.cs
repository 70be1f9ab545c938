using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene, then reads commands from standard input, one per line, and answers on
/// standard output. wait S | send OBJECT METHOD [ARG...] | open OBJECT | close OBJECT | show OBJECT.
/// </summary>
public static class Host
{
    public static void Main()
    {
        GameScene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
            foreach (string answer in Execute(line)) Console.WriteLine(answer);
        PlayerPrefs.Save();
    }

    // An active object of that name comes before an inactive one, and a newer before an older (prefabs are
    // inactive and older than their copies).
    public static GameObject Find(string name) =>
        EngineHost.objects.Where(o => o.name == name).Reverse().OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();

    public static List<string> Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return new List<string>();
        if (words[0] == "wait" && words.Length == 2)
        {
            EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return new List<string>();
        }
        // open, close and show take the rest of the line as the name (Main Camera has a space).
        GameObject target = words.Length > 1 ? Find(words[0] == "send" ? words[1] : string.Join(" ", words.Skip(1))) : null;
        if (target == null) return new List<string> { "unknown object: " + line };
        switch (words[0])
        {
            case "open":
            case "close":
                target.SetActive(words[0] == "open");
                break;
            case "show":
                return Show(target);
            case "send":
                if (!target.activeInHierarchy) return new List<string> { "hidden: " + line }; // a hidden button takes no tap
                if (words.Length < 3 || !Send(target, words[2], words.Skip(3).ToArray()))
                    return new List<string> { "unknown method: " + line };
                break;
            default:
                return new List<string> { "unknown command: " + line };
        }
        EngineHost.FlushDestroyed();
        return new List<string>();
    }

    private static List<string> Show(GameObject target)
    {
        Vector3 p = target.transform is RectTransform rect ? rect.anchoredPosition : target.transform.position;
        List<string> lines = new List<string> { string.Format(CultureInfo.InvariantCulture, "{0}: {1} at ({2:F2}, {3:F2}), scale {4:F2}, rotation {5:F0}",
            target.name, target.activeInHierarchy ? "active" : target.activeSelf ? "active, under an inactive parent" : "inactive", p.x, p.y,
            target.transform.localScale.x, target.transform.localEulerAngles.z) };
        lines.AddRange(target.GetComponentsInChildren<Text>().Select(t => t.name + ": " + t.text));
        return lines;
    }

    // What a tap on a button wired to METHOD does: the method is called on each component that has it.
    private static bool Send(GameObject target, string method, string[] args)
    {
        bool found = false;
        foreach (Component c in ComponentsOf(target))
        {
            // Of overloads with as many parameters, the first whose parameters take the arguments.
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == method && m.GetParameters().Length == args.Length))
            {
                object[] values;
                try { values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray(); }
                catch (FormatException) { continue; }
                found = true;
                try { m.Invoke(c, values); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                break;
            }
        }
        return found;
    }

    private static List<Component> ComponentsOf(GameObject g) =>
        g == null ? new List<Component>() : g.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == g).ToList();

    private static object Convert(string arg, Type type)
    {
        if (type == typeof(GameObject)) return Find(arg);
        if (typeof(Component).IsAssignableFrom(type)) return ComponentsOf(Find(arg)).FirstOrDefault(type.IsInstanceOfType);
        if (type == typeof(PointerEventData)) return new PointerEventData { delta = new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), 0f) };
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
