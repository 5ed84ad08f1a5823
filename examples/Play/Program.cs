// The start: does Unity's part. It registers the scenes (Scenes.cs), loads the first scene and
// runs frames, reading typed commands from stdin, one a line (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Main registers the scenes, loads "Start" and runs two frames before reading any input. After
    /// that, each stdin line is one command, and the loop ends at end of input, on a "quit" line,
    /// or once the game has asked to quit. "frames N" only steps frames. Any other command goes to
    /// Execute, and one frame follows it so the scripts react before the next line is read.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Start");
        // One frame loads the first scene, the next starts its scripts (the version check).
        EngineLoop.Run(2);

        string line;
        // QuitRequested is tested before ReadLine, so no further line is read once a frame has
        // asked to quit.
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Splitting into at most two words keeps everything after the command together. For
            // example, "send A/B Say hi there" gives "send" and "A/B Say hi there". Trim and
            // RemoveEmptyEntries make a blank line give no words, and that line is skipped.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string rest = words.Length > 1 ? words[1] : "";
            if (words[0] == "quit")
            {
                break;
            }
            if (words[0] == "frames")
            {
                int frames;
                // A missing or non-numeric count prints a usage line and steps no frame. A
                // negative count parses, but its loop runs zero times.
                if (!int.TryParse(rest, out frames))
                {
                    Console.WriteLine("error: frames N");
                    continue;
                }
                // Stepping stops as soon as a frame asks to quit. With "frames 100" and a quit
                // during the fifth step, only five frames run.
                for (int i = 0; i < frames && !Application.QuitRequested; i++)
                {
                    EngineLoop.Step();
                }
                continue;
            }
            try
            {
                Execute(words[0], rest);
            }
            catch (Exception e)
            {
                // Only the exception's type name and message are printed, and the session goes on.
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
            // A failed or unknown command is still followed by one frame.
            if (!Application.QuitRequested)
            {
                EngineLoop.Step();
            }
        }
        // This line is printed only when the game quit, not after a "quit" line or the end of
        // input.
        if (Application.QuitRequested)
        {
            Console.WriteLine("The game called Application.Quit: ended.");
        }
    }

    /// <summary>Runs one command other than frames and quit.</summary>
    public static void Execute(string command, string rest)
    {
        // rest is split once more into the object path and an argument that keeps its spaces.
        // Without a space, argument is null, and an empty rest gives the path "".
        string[] args = rest.Split(' ', 2);
        string path = args[0];
        string argument = args.Length > 1 ? args[1] : null;
        switch (command)
        {
            case "send":
                // The argument splits into a method name and at most one string parameter. For
                // "send Main Hello big world", SendMessage("Hello", "big world") is called on
                // Main.
                string[] message = (argument ?? "").Split(' ', 2);
                if (message[0].Length == 0)
                {
                    Console.WriteLine("error: send PATH METHOD [ARG]");
                }
                else if (Find(path) != null && message.Length > 1)
                {
                    Find(path).SendMessage(message[0], message[1]);
                }
                else if (Find(path) != null)
                {
                    Find(path).SendMessage(message[0]);
                }
                break;
            case "click":
                // onClick runs only when a Button sits on that exact object and Pressable allows
                // the press. Every failed check has already printed its own error.
                Button button = Own<Button>(path);
                if (button != null && Pressable(button, path))
                {
                    button.onClick.Invoke();
                }
                break;
            case "input":
                InputField field = Own<InputField>(path);
                if (field != null)
                {
                    // input skips the Pressable check and writes the text directly. A missing
                    // argument clears the field.
                    field.text = argument ?? "";
                }
                break;
            case "toggle":
                Toggle toggle = Own<Toggle>(path);
                // An argument other than on or off is refused before the press check. When the
                // press is allowed, "off" sets isOn to false.
                if (toggle != null && argument != "on" && argument != "off")
                {
                    Console.WriteLine("error: toggle PATH on|off");
                }
                else if (toggle != null && Pressable(toggle, path))
                {
                    toggle.isOn = argument == "on";
                }
                break;
            case "pause":
            case "resume":
                EngineLoop.Pause(command == "pause");
                break;
            case "show":
                // With no path, every root is printed in turn. Otherwise only the subtree at the
                // path is printed.
                if (path.Length == 0)
                {
                    foreach (GameObject root in EngineLoop.Roots)
                    {
                        Show(root);
                    }
                }
                else if (Find(path) != null)
                {
                    Show(Find(path));
                }
                break;
            default:
                Console.WriteLine("error: unknown command " + command);
                break;
        }
    }

    /// <summary>The object at PATH; a part NAME#N is the N-th child of that name (NAME alone, the first).</summary>
    private static GameObject Find(string path)
    {
        // found moves down one level for each '/'-separated part. While it is null, the current
        // part is matched among the scene roots.
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            string[] nameAndNumber = part.Split('#', 2);
            // Without a '#', number stays 1, so a bare NAME takes the first child of that name.
            int number = 1;
            IEnumerable<Transform> level = found == null ? EngineLoop.Roots.Select(root => root.transform) : Enumerable.Range(0, found.childCount).Select(found.GetChild);
            // Skip(number - 1) picks the N-th match. For example, "Grid/Skill#2" skips the first
            // child named Skill under Grid. A number that fails to parse forces null.
            found = nameAndNumber.Length == 2 && !int.TryParse(nameAndNumber[1], out number) ? null : level.Where(t => t.name == nameAndNumber[0]).Skip(number - 1).FirstOrDefault();
            // The first part that matches nothing reports the whole path once and ends the search.
            if (found == null)
            {
                Console.WriteLine("error: no object at " + path);
                return null;
            }
        }
        return found.gameObject;
    }

    /// <summary>The T on the object at PATH, without adding one as GetComponent would.</summary>
    private static T Own<T>(string path) where T : Component
    {
        // Find reports a missing object itself, so the error below prints only when the object
        // exists but lacks a T.
        GameObject go = Find(path);
        T component = go == null ? null : Own<T>(go);
        if (go != null && component == null)
        {
            Console.WriteLine("error: no " + typeof(T).Name + " at " + path);
        }
        return component;
    }

    private static T Own<T>(GameObject go) where T : Component
    {
        // includeInactive true also finds components on inactive objects. The gameObject test
        // keeps only a component on go itself, so a Button on a child does not count as the
        // object's own.
        return go.GetComponentsInChildren<T>(true).FirstOrDefault(component => component.gameObject == go);
    }

    /// <summary>
    /// What a player can press: active, interactable and under no CanvasGroup that blocks no
    /// raycasts (a closed window or page). Anything else refuses the press with one error line.
    /// </summary>
    private static bool Pressable(Selectable selectable, string path)
    {
        // Hidden is checked first, so an object that is both inactive and not interactable reports
        // "hidden".
        string refusal = !selectable.gameObject.activeInHierarchy ? "hidden" : !selectable.interactable ? "not interactable" : null;
        // The walk starts at the selectable itself and climbs through every ancestor. It stops at
        // the first CanvasGroup that blocks no raycasts, the state Scenes.Closed sets, and names
        // that object in the refusal.
        for (Transform t = selectable.transform; t != null && refusal == null; t = t.parent)
        {
            CanvasGroup group = Own<CanvasGroup>(t.gameObject);
            if (group != null && !group.blocksRaycasts)
            {
                refusal = "under the closed " + t.name;
            }
        }
        if (refusal != null)
        {
            Console.WriteLine("error: " + path + " cannot be pressed: " + refusal);
        }
        return refusal == null;
    }

    /// <summary>Prints what the screen shows: non-empty texts of active objects not under a CanvasGroup at alpha 0.</summary>
    private static void Show(GameObject top)
    {
        // The code climbs to the scene root so that closed CanvasGroups above top also hide its
        // texts. Showing an item inside a closed window prints nothing.
        Transform root = top.transform;
        while (root.parent != null)
        {
            root = root.parent;
        }
        HashSet<GameObject> hidden = new HashSet<GameObject>();
        foreach (CanvasGroup group in root.GetComponentsInChildren<CanvasGroup>())
        {
            if (group.alpha == 0f)
            {
                hidden.Add(group.gameObject);
            }
        }
        foreach (Text text in top.GetComponentsInChildren<Text>())
        {
            string path = null;
            // The path is built upward from the text, for example "Root/Window/Text". Meeting a
            // hidden object sets path to "", which ends the loop and suppresses the line. The
            // printed path runs to the scene root, even when top is lower.
            for (Transform t = text.transform; t != null && path != ""; t = t.parent)
            {
                path = hidden.Contains(t.gameObject) ? "" : (path == null ? t.gameObject.name : t.gameObject.name + "/" + path);
            }
            if (text.text.Length > 0 && path != "")
            {
                Console.WriteLine(path + ": " + text.text);
            }
        }
    }
}
