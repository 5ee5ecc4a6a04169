/*
 * Drives the game from typed text commands. The constructor must run first: it resets Host to the
 * game's assembly, points Host's output at the writer, registers every scene builder and starts
 * scene 0. Execute splits a line into words and hands it to Act, which dispatches on the first
 * word. Reflection helpers resolve COMPONENT.MEMBER chains on a found object to read, set or call
 * members, converting typed words into the needed parameter types. Input errors come back as "?"
 * lines, and exceptions thrown inside game code go to Host.Report; after either, the frame still
 * ends.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, which Unity and its scene files play in the game: starts the game at scene 0
/// and carries out a player's typed actions, one a line (see README).
/// </summary>
public class Player
{
    /// <summary>
    /// Non-public members are included so private serialized fields can be read and set; static
    /// members are left out.
    /// </summary>
    const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    readonly TextWriter output;

    public Player(TextWriter output)
    {
        this.output = output;
        Host.Reset(typeof(GamePlayInfo).Assembly);
        Host.Output = output;
        // Scenes are registered before Start(0), so index 0 already has a builder to run.
        Scenes.Register();
        Host.Start(0);
    }

    /// <summary>
    /// One typed action; a mistyped one is answered with a line starting with "?".
    /// </summary>
    public void Execute(string line)
    {
        // Runs of spaces collapse, so "wait   0.5" gives the two words "wait" and "0.5". Lines
        // that are blank or start with # are ignored entirely.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        // A missing word raises IndexOutOfRangeException, and a bad number raises FormatException.
        // An unknown enum name, object or member raises ArgumentException. Each of these is
        // printed as "? " plus its message. A TargetInvocationException from a reflective get or
        // set means game code threw, so its inner exception goes to Host.Report instead.
        try
        {
            Act(words);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            output.WriteLine("? " + e.Message);
        }
        catch (TargetInvocationException e)
        {
            Host.Report(e.InnerException);
        }
        // This call sits outside the try, so a frame ends after every non-blank action, even one
        // that failed.
        Host.EndOfFrame();
    }

    void Act(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Seconds are parsed with the invariant culture, so "wait 1.5" reads the same on
                // every machine.
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "call":
                // Form: call PATH COMPONENT.MEMBER...METHOD ARG...; every word after the method
                // name is one argument.
                Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                break;
            case "click":
                Button button = Find(words[1]).GetComponent<Button>();
                // A click that fails any of these checks does nothing and prints nothing, just as
                // a tap on a hidden or disabled control would.
                if (button != null && button.interactable && button.enabled && button.gameObject.activeInHierarchy)
                {
                    button.onClick.Invoke();
                }
                break;
            case "set":
                Set(Find(words[1]), words[2], words[3]);
                break;
            case "enter":
            case "stay":
            case "exit":
                // Builds the message name from the action word: "enter" becomes "OnTriggerEnter"
                // and "exit" becomes "OnTriggerExit".
                string message = "OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1);
                // The first object receives the message. The second object must carry a Collider,
                // or the action fails with "? NAME has no collider".
                Host.Send(Find(words[1]), message, Find(words[2]).GetComponent<Collider>() ?? throw new ArgumentException(words[2] + " has no collider"));
                break;
            case "collide":
                Host.Send(Find(words[1]), "OnCollisionEnter", new Collision(Find(words[2])));
                break;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "show":
                // "show PATH" prints the object summary. "show GameManager
                // GameManager.level_reward" prints "GameManager.level_reward = [500, 800, 1200]".
                output.WriteLine(words.Length > 2 ? words[2] + " = " + Format(Resolve(Find(words[1]), words[2])) : Show(Find(words[1])));
                break;
            case "tree":
                // Without a path, every object with no parent is printed as the root of its own
                // tree.
                foreach (GameObject go in words.Length > 1 ? new[] { Find(words[1]) } : Host.Objects.Where(o => o.transform.parent == null))
                {
                    Tree(go.transform, "");
                }
                break;
            default:
                throw new ArgumentException("unknown action " + words[0]);
        }
    }

    static GameObject Find(string path)
    {
        // An object that is not found turns into "? no object PATH".
        return Host.Find(path, true) ?? throw new ArgumentException("no object " + path);
    }

    static object Component(GameObject go, string type_name)
    {
        foreach (Component c in Host.Components(go))
        {
            // Each component's base types are checked as well, so a base class name also matches a
            // derived component. The first match in Host's component order wins.
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                if (t.Name == type_name)
                {
                    return c;
                }
            }
        }
        throw new ArgumentException(go.name + " has no " + type_name);
    }

    /// <summary>
    /// COMPONENT.MEMBER[.MEMBER...]: a field, a property, or a method that takes nothing.
    /// </summary>
    static object Resolve(GameObject go, string chain)
    {
        // The first name selects a component by type name. Each later name steps into a field, a
        // property or a parameterless method of the previous value.
        string[] names = chain.Split('.');
        object target = Component(go, names[0]);
        foreach (string name in names.Skip(1))
        {
            target = Member(target, name, out _, out _);
        }
        return target;
    }

    static object Member(object target, string name, out Action<object> setter, out Type type)
    {
        // The field is looked up on the value's runtime type and then on its direct base type
        // only.
        FieldInfo field = target.GetType().GetField(name, members) ?? target.GetType().BaseType?.GetField(name, members);
        if (field != null)
        {
            setter = value => field.SetValue(target, value);
            type = field.FieldType;
            return field.GetValue(target);
        }
        PropertyInfo property = target.GetType().GetProperty(name, members);
        if (property != null)
        {
            setter = value => property.SetValue(target, value);
            type = property.PropertyType;
            return property.GetValue(target);
        }
        // Only methods with no parameters can form part of a chain. Such a link has no setter, and
        // its return value becomes the next target.
        MethodInfo method = target.GetType().GetMethod(name, members, Type.EmptyTypes) ?? throw new ArgumentException(target.GetType().Name + " has no " + name);
        setter = null;
        type = method.ReturnType;
        return method.Invoke(target, null);
    }

    static void Set(GameObject go, string chain, string text)
    {
        // The chain is split at its last dot: "FuelHandling.burn_rate" resolves the FuelHandling
        // component and then sets burn_rate on it. A chain with no dot makes Substring throw an
        // ArgumentOutOfRangeException, which prints as a "?" line.
        int last = chain.LastIndexOf('.');
        object target = Resolve(go, chain.Substring(0, last));
        Member(target, chain.Substring(last + 1), out Action<object> setter, out Type type);
        setter(Convert(text, type));
    }

    /// <summary>
    /// A tap on a control wired in the scene to a public handler.
    /// </summary>
    static void Call(GameObject go, string chain, string[] args)
    {
        int last = chain.LastIndexOf('.');
        object target = Resolve(go, chain.Substring(0, last));
        string name = chain.Substring(last + 1);
        // The first public method with this name and exactly this many parameters is chosen; the
        // parameter types play no part in the choice.
        MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException(target.GetType().Name + " has no " + name + " of " + args.Length + " arguments");
        // Each word is converted to the type of the parameter in its position.
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        // Exceptions thrown inside the called method are reported here, so Execute goes on to end
        // the frame as normal.
        try
        {
            method.Invoke(target, values);
        }
        catch (TargetInvocationException e)
        {
            Host.Report(e.InnerException);
        }
    }

    /// <summary>
    /// Plain types are tried first. GameObject and Component parameters take an object path, and a
    /// component is found on that object by the parameter's type name.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(text);
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(GameObject)) return Find(text);
        if (typeof(Component).IsAssignableFrom(type)) return Component(Find(text), type.Name);
        // Any other type is read as comma-separated floats: "1,2,3" becomes a Vector3 and "1,2" a
        // Vector2. Text that is not numeric fails here with a FormatException before the "cannot
        // type" message is reached.
        float[] xyz = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        if (type == typeof(Vector3)) return new Vector3(xyz[0], xyz[1], xyz[2]);
        if (type == typeof(Vector2)) return new Vector2(xyz[0], xyz[1]);
        throw new ArgumentException("cannot type a " + type.Name);
    }

    static string Format(object value)
    {
        // Unity's overloaded == treats destroyed objects as null, so they print as "null"; live
        // objects print their name.
        if (value is UnityEngine.Object o) return o == null ? "null" : o.name;
        // Arrays are formatted element by element, recursively, inside brackets.
        if (value is Array array) return "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Whether the object is active, and its text, sprite or fill.
    /// </summary>
    static string Show(GameObject go)
    {
        // Tells three cases apart: active in the hierarchy; active itself but under an inactive
        // parent; or inactive itself.
        string line = go.name + (go.activeInHierarchy ? " active" : go.activeSelf ? " active, under an inactive parent" : " inactive");
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        if (text != null) line += ", text \"" + text.text + "\"";
        if (image != null) line += ", sprite " + Format(image.sprite) + ", fill " + Format(image.fillAmount);
        return line;
    }

    void Tree(Transform t, string indent)
    {
        // Each line shows the object's name, the type names of every component Host lists after
        // the first, and "(inactive)" when the object's own flag is off. Each level of children is
        // indented two more spaces.
        output.WriteLine(indent + t.name + " [" + string.Join(", ", Host.Components(t.gameObject).Skip(1).Select(c => c.GetType().Name)) + "]" + (t.gameObject.activeSelf ? "" : " (inactive)"));
        for (int i = 0; i < t.childCount; i++)
        {
            Tree(t.GetChild(i), indent + "  ");
        }
    }
}
