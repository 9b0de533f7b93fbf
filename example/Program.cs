/*
 * Drives the game from standard input with no player. Main sets the data folder, creates Entry and
 * lets the game run one second, then reads one command per line. Run dispatches each command on
 * its first word; a thrown exception is printed as an "error:" line and reading goes on. Call uses
 * reflection to find a component by type name and a method by name and argument count, converting
 * the text arguments to the parameter types. PlayerPrefs are saved after the loop ends, on quit or
 * at the end of input.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: does Unity's part. It sets the data folder (first argument), creates the Entry object,
/// steps the player loop and reads typed input, one line each:
///   call Component Method [numbers]   calls the handler on the first active such component
///   tap object                        clicks the named object's Button (or Toggle)
///   key KeyCode                       presses a key for one frame
///   wait seconds                      lets the game run
///   show                              prints every active Text with its object path
///   quit
/// </summary>
public static class Program
{
    /// <summary>
    /// Frames stepped after every command line, even a failed one, so a tap or key press takes
    /// effect before the next line is read.
    /// </summary>
    const int FramesPerLine = 5;

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // With no argument, the data folder is .motorace in the user's profile folder.
        Application.persistentDataPath = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".motorace");
        new GameObject("Entry").AddComponent<Entry>();
        // The game runs one second before input is read, as "wait 1" would, so Entry gets its
        // first frames before any command.
        EngineLoop.Run(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits on single spaces and drops empty entries, so repeated or leading spaces
            // change nothing; tabs are not separators.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Reflection wraps a handler's exception in TargetInvocationException, so the
                // inner message is the one printed; a command with too few words also ends here
                // with an index error.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            for (int i = 0; i < FramesPerLine; i++)
            {
                EngineLoop.Step();
            }
        }
        PlayerPrefs.Save();
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "call":
                Call(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "tap":
                GameObject target = GameObject.Find(words[1]);
                // Button is checked before Toggle, so an object with both gets the Button click.
                if (target != null && target.GetComponent<Button>() != null)
                {
                    target.GetComponent<Button>().Click();
                }
                else if (target != null && target.GetComponent<Toggle>() != null)
                {
                    target.GetComponent<Toggle>().Click();
                }
                else
                {
                    throw new ArgumentException("no button " + words[1]);
                }
                break;
            case "key":
                // Parsing ignores case, so "key escape" presses KeyCode.Escape.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "wait":
                EngineLoop.Run(float.Parse(words[1]));
                break;
            case "show":
                foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                {
                    Console.WriteLine(PathOf(text.transform) + ": " + text.text);
                }
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    static void Call(string typeName, string methodName, string[] args)
    {
        // The game's assembly is searched by the full name first, then UnityEngine.UI with the
        // prefix added, so "call Button ..." finds UnityEngine.UI.Button.
        Type type = typeof(Entry).Assembly.GetType(typeName) ?? typeof(Text).Assembly.GetType("UnityEngine.UI." + typeName);
        UnityEngine.Object component = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        if (component == null)
        {
            throw new ArgumentException("no active " + typeName);
        }
        // Takes the first method of that name with at least as many parameters as given arguments;
        // First throws when none matches.
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .First(m => m.Name == methodName && m.GetParameters().Length >= args.Length);
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            Type p = parameters[i].ParameterType;
            if (i < args.Length)
            {
                // For bool, anything but "0" or "false" is true, so "call HUD ShowRate 1" passes
                // true; other types go through Convert.ChangeType, e.g. "3" to an int 3.
                values[i] = p == typeof(bool) ? args[i] != "0" && args[i] != "false" : Convert.ChangeType(args[i], p);
            }
            else
            {
                // Missing trailing arguments take their declared defaults, else zero or null;
                // "call AdManager ShowInterstitial 0 main" gets delay 0, customType 0 and null
                // callbacks.
                values[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : (p.IsValueType ? Activator.CreateInstance(p) : null);
            }
        }
        method.Invoke(component, values);
    }

    static string PathOf(Transform t)
    {
        // Builds the path from the root down, joining names with "/".
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
