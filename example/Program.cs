/*
 * Drives the game from standard input. Main registers the scenes, loads MainMenu, then passes each
 * line to Commands.Run until Run returns false or input ends. Run splits a line into a command
 * word, one argument and the rest. It then either calls Host (frames, keys, axes, clicks,
 * collisions) or acts on UI controls and scene objects found by name. The show command walks the
 * active hierarchy and prints the state each component exposes. Each line's exception is caught
 * and printed, so one bad command does not end the loop.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>The start: loads MainMenu, then runs the typed commands, one a line, until quit or the end of input.</summary>
public static class Program
{
    public static void Main()
    {
        bool running = true;
        Application.quitting += () => running = false;
        // Register hands Host the MainMenu and Game builders, so it runs before LoadScene asks for
        // MainMenu by name.
        Scenes.Register();
        Host.LoadScene("MainMenu");

        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            try
            {
                running &= Commands.Run(line);
            }
            catch (Exception e)
            {
                // A mistyped command gets its message; a script's error its whole trace, as Unity's console shows it.
                Console.WriteLine($"Error: {(e is ArgumentException || e is FormatException || e is InvalidOperationException ? e.Message : e)}");
            }
        }
    }
}

/// <summary>The commands of the start, as a player (or the engine's physics) would give them.</summary>
public static class Commands
{
    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        // Split keeps at most three parts, so the rest keeps its spaces: "click Hi Scores" gives
        // click, Hi and Scores. A blank line gives one empty word, which case "" ignores.
        var words = line.Trim().Split(' ', 3);
        string argument = words.ElementAtOrDefault(1);
        string rest = words.ElementAtOrDefault(2) ?? "";

        switch (words.FirstOrDefault())
        {
            case "":
                break;
            case "quit":
                return false;
            case "frames":
                // A missing or non-numeric count throws ArgumentException or FormatException, so
                // Main prints only the message.
                Host.Step(int.Parse(argument));
                break;
            case "key":
                Host.Release(Enum.Parse<KeyCode>(argument));
                break;
            case "axis":
                Host.SetAxis(argument, Number(rest));
                break;
            case "click":
                // Argument and rest are joined again so labels with a space match: "click Hi
                // Scores" looks for "Hi Scores" as an object name or as the text of the first Text
                // under the control.
                string name = $"{argument} {rest}".Trim();
                var control = Controls<Selectable>().FirstOrDefault(c => c.name == name || c.GetComponentInChildren<Text>()?.text == name);
                if (control == null || !Host.Click(control.gameObject))
                {
                    Console.WriteLine($"Nothing to click: {name}");
                }
                break;
            case "type":
                // First throws InvalidOperationException when no interactable field has that name,
                // and Main prints it as a plain message.
                var field = Controls<InputField>().First(f => f.name == argument && f.interactable);
                field.text = rest;
                break;
            case "slide":
                var slider = Controls<Slider>().First(s => s.name == argument && s.interactable);
                slider.value = Number(rest);
                // onEndDrag is invoked by hand after the value is set, so end-of-drag listeners
                // such as the sound-effect slider's run as if the player let go.
                slider.onEndDrag.Invoke();
                break;
            case "hit":
                Host.Touch(Named(argument), Named(rest));
                break;
            case "show":
                var roots = argument == null
                    ? Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null)
                    : new[] { Named(argument).transform };
                foreach (var root in roots)
                {
                    Show(root, 0);
                }
                break;
            default:
                Console.WriteLine($"Unknown command: {line}");
                break;
        }

        return true;
    }

    private static float Number(string text)
    {
        // Invariant culture makes the dot the decimal separator whatever the locale, so "axis
        // Horizontal 0.5" parses the same everywhere.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static T[] Controls<T>() where T : Object
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    /// <summary>The active object with that name, else the first active object with that tag.</summary>
    private static GameObject Named(string name)
    {
        // Name is tried before tag: "hit Ball1 Bottom" finds both by name, while the tag Brick
        // finds an active brick.
        return GameObject.Find(name) ?? GameObject.FindGameObjectWithTag(name) ?? throw new ArgumentException($"No active object {name}");
    }

    private static void Show(Transform transform, int depth)
    {
        var gameObject = transform.gameObject;

        // Children are reached only through this method, so an inactive object hides its whole
        // subtree, such as hidden panels and unspawned powerups.
        if (!gameObject.activeSelf)
        {
            return;
        }

        var state = gameObject.GetComponents<Component>().Select(Describe).Where(s => s != null);
        // Each level of depth adds two spaces of indent. The cast drops z, and TrimEnd removes the
        // trailing space when no component describes itself.
        Console.WriteLine($"{new string(' ', depth * 2)}{gameObject.name} {(Vector2)transform.position} {string.Join(" ", state)}".TrimEnd());

        foreach (Transform child in transform)
        {
            Show(child, depth + 1);
        }
    }

    private static string Describe(Component component)
    {
        switch (component)
        {
            case Text text:
                // Newlines become " | " so each object stays on one output line. Alpha is shown
                // only below 1, as for the overlay's PauseText at 0.
                return $"\"{text.text.Replace("\n", " | ")}\"" + (text.color.a < 1 ? $" alpha={text.color.a:0.00}" : "");
            case SpriteRenderer renderer:
                var offset = renderer.sharedMaterial.GetTextureOffset("_MainTex");
                return $"sprite={renderer.sprite?.name}" + (renderer.color.a < 1 ? $" alpha={renderer.color.a:0.00}" : "") + (offset.x != 0 ? $" offset={offset}" : "");
            case Image image:
                return $"image={image.sprite?.name}" + (image.enabled ? "" : " (hidden)");
            case Button button:
                return button.interactable ? "button" : "button (disabled)";
            case Toggle toggle:
                return $"on={toggle.isOn}";
            case Slider slider:
                return $"value={slider.value}";
            case AudioSource audio:
                return $"[audio clip={audio.clip?.name} volume={audio.volume:0.00} mute={audio.mute} played={string.Join(",", audio.played.Select(c => c?.name))}]";
            case Rigidbody2D body:
                // A body at rest returns null and so prints nothing.
                return body.velocity.sqrMagnitude > 0 ? $"velocity={body.velocity}" : null;
            default:
                return null;
        }
    }
}
