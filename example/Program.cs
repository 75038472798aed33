/*
 * Reads commands from standard input and turns each into engine work through Host, then advances
 * time by frames. Start registers the scene builders once and loads level 0 before any command is
 * read. Run splits a line on spaces and dispatches on its first word, and Find names objects
 * through Host.Find, so inactive objects and child paths are reached too. Call, Set and Show act
 * on an object's components by reflection: Parse turns text into argument and field values, and
 * Format turns values back into text. An exception from a command prints its message, and the loop
 * goes on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The console host: it does Unity's part (the scenes, the frames) and the player's hands (the
/// commands read from standard input, one a line; a frame runs after each).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // A method reached through reflection throws its error wrapped in a
                // TargetInvocationException, so the inner message is printed when there is one.
                // Parse errors and bad indexes come unwrapped.
                Console.WriteLine((e.InnerException ?? e).Message);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Registers the scenes once and loads Menu.
    /// </summary>
    public static void Start()
    {
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        // LoadLevel only records the request. The Frame below carries it out at its end, where
        // Load builds Menu and runs Awake and Start on it.
        Application.LoadLevel(0);
        Host.Frame();
    }

    static bool registered;

    public static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces count as one. No single word can hold a
        // space, which is why set joins its value back from the remaining words.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        int frames = 1;
        switch (w[0])
        {
            case "wait":
                // Seconds become frames at 60 a second: "wait 0.5" runs 30 frames, and "wait 0"
                // runs none.
                frames = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60);
                break;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(w[1]));
                break;
            case "show":
                Show(Find(w[1]));
                return;
            case "set":
                Set(Find(w[1]), w[2], string.Join(" ", w.Skip(3)));
                break;
            case "hit":
                GameObject hit = Find(w[1]);
                // The other body is the first active object with the tag given as the fourth word,
                // or else tagged Ground. The second word is the relative velocity as x,y,z, and
                // the contact point is the hit object's own position.
                GameObject other = GameObject.FindWithTag(w.Length > 3 ? w[3] : "Ground");
                hit?.SendMessage("OnCollisionEnter", new Collision(other, (Vector3)Parse(w[2], typeof(Vector3)), hit.transform.position));
                break;
            case "enter":
            case "stay":
            case "exit":
                Collider zone = GameObject.FindWithTag(w[2])?.GetComponent<Collider>();
                // The command word becomes the message name by upper-casing its first letter, so
                // "enter" sends OnTriggerEnter. A zone tag with no active object sends null.
                Find(w[1])?.SendMessage("OnTrigger" + char.ToUpper(w[0][0]) + w[0].Substring(1), zone);
                break;
            default:
                Call(Find(w[0]), w[1], w.Skip(2).ToArray());
                break;
        }
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
        }
    }

    static GameObject Find(string name)
    {
        GameObject o = Host.Find(name);
        if (o == null)
        {
            Console.WriteLine("no object " + name);
        }
        return o;
    }

    /// <summary>
    /// A button click or another script's call: the public method of that name and argument count
    /// on the object's scripts.
    /// </summary>
    static void Call(GameObject o, string method, string[] args)
    {
        foreach (MonoBehaviour b in o == null ? new MonoBehaviour[0] : o.GetComponents<MonoBehaviour>())
        {
            // The first behaviour in component order that has a public method, inherited ones
            // included, with this name and parameter count wins. Overloads with the same count are
            // not told apart.
            MethodInfo m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m != null)
            {
                m.Invoke(b, m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
                return;
            }
        }
        Console.WriteLine("no method " + method);
    }

    static void Set(GameObject o, string member, string value)
    {
        string[] parts = member.Split('.');
        Component c = o?.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == parts[0]);
        FieldInfo f = c?.GetType().GetField(parts[1]);
        PropertyInfo p = c?.GetType().GetProperty(parts[1]);
        if (f != null)
        {
            f.SetValue(c, Parse(value, f.FieldType));
        }
        else if (p != null && p.CanWrite)
        {
            p.SetValue(c, Parse(value, p.PropertyType));
        }
        else
        {
            Console.WriteLine("no member " + member);
        }
    }

    static object Parse(string s, Type type)
    {
        if (type == typeof(Vector3))
        {
            float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Its active state, position, euler angles and each component's public fields and properties.
    /// </summary>
    static void Show(GameObject o)
    {
        if (o == null)
        {
            return;
        }
        Console.WriteLine(o.name + ": active=" + o.activeSelf + " position=" + o.transform.position + " euler=" + o.transform.eulerAngles + " scale=" + o.transform.localScale);
        foreach (Component c in o.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            string values = "";
            // Walks the class chain from the component's own type up to, but not including,
            // Component, with DeclaredOnly so each member prints once. Behaviour's enabled field
            // is shown this way, while Component's gameObject, transform and name are not.
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                values += string.Concat(t.GetFields(flags).Select(f => " " + f.Name + "=" + Format(f.GetValue(c))));
                values += string.Concat(t.GetProperties(flags).Select(p => " " + p.Name + "=" + Format(p.GetValue(c))));
            }
            string extra = c.GetType().GetMethod("ToString").DeclaringType == c.GetType() ? " " + c : "";
            Console.WriteLine("  " + c.GetType().Name + ":" + values + extra);
        }
    }

    static string Format(object v)
    {
        if (v is UnityEngine.Object o)
        {
            return o == null ? "null" : o.name;
        }
        if (v is float f)
        {
            // Prints at most three decimals with no trailing zeros: 0.33333 prints 0.333, and 2
            // prints 2.
            return f.ToString("0.###", CultureInfo.InvariantCulture);
        }
        if (v is IEnumerable list && !(v is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        if (v != null && v.GetType().Namespace == null && !v.GetType().IsSubclassOf(typeof(UnityEngine.Object)))
        {
            return "{" + string.Join(" ", v.GetType().GetFields().Select(x => x.Name + "=" + Format(x.GetValue(v)))) + "}";
        }
        return v == null ? "null" : v.ToString();
    }
}
