/*
 * Runs the game headless from standard input. Main checks the controller argument and has Scenes
 * build scene 0, then passes each line to Run and calls Show after every line Run accepts. Run
 * does one of three things and then steps the engine: it advances real time by frames, invokes a
 * public method on the current menu or UI manager, or sends a control value. Show prints a scene's
 * placed objects once, when its build index differs from _shown, and then prints the player,
 * panel, animator and audio state.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

// The start: does the engine's part. Builds scene 0 and plays the game from commands on standard
// input, one a line, printing a state line after each and the layout of each scene that loads.
public static class Program
{
    private const string Usage = "usage: <control path> <value> [<value>] | wait <seconds> | click <method>";
    /// <summary>
    /// Animator bool parameters reported for the player and the pod, in this order.
    /// </summary>
    private static readonly string[] Flags = { "Camminata", "Corsa", "Jump", "Grounded", "FreeFall", "Morto", "Idle", "Pod" };

    private static bool _quit;
    /// <summary>
    /// -1 matches no scene, so the first Show prints scene 0's layout.
    /// </summary>
    private static int _shown = -1;

    public static int Main(string[] args)
    {
        var controller = args.Length > 0 ? args[0] : nameof(Movement);
        if (controller != nameof(Movement) && controller != nameof(ThirdPersonMovement) && controller != nameof(PlayerMovement))
        {
            Console.WriteLine("usage: dotnet run --project example [Movement | ThirdPersonMovement | PlayerMovement]");
            return 2;
        }

        Application.quitting += () => _quit = true;
        Scenes.Load(0, controller);
        Show();
        string line;
        while (!_quit && (line = Console.ReadLine()) != null)
        {
            if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine(Usage);
            else if (!_quit) Show();
        }
        return 0;
    }

    private static bool Run(string[] words)
    {
        // Every word after the first is parsed with invariant culture, and one that fails becomes
        // NaN. The wait and control checks both reject NaN.
        var values = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : float.NaN).ToArray();
        if (words.Length == 2 && words[0] == "wait" && values[0] >= 0f)
        {
            var clock = Stopwatch.StartNew();
            var last = 0.0;
            // Each pass sleeps about 20 ms and steps by the real time that has passed, so wait 1
            // gives roughly fifty frames; quitting ends the loop early.
            while (!_quit && clock.Elapsed.TotalSeconds < values[0])
            {
                Thread.Sleep(20);
                var now = clock.Elapsed.TotalSeconds;
                Engine.Frame((float)(now - last));
                last = now;
            }
            return true;
        }
        if (words.Length == 2 && words[0] == "click")
        {
            // Build sets exactly one of the two, so clicks go to UIManager in scene 2 and to
            // MenuManager in any other scene.
            var target = (MonoBehaviour)Scenes.UI ?? Scenes.Menu;
            var method = target.GetType().GetMethod(words[1], Type.EmptyTypes);
            // Only parameterless public methods declared on the manager's own type can be called,
            // so inherited MonoBehaviour methods are refused.
            if (method == null || !method.IsPublic || method.DeclaringType != target.GetType()) return false;
            method.Invoke(target, null);
        }
        else if (words.Length is 2 or 3 && words[0].StartsWith('<') && !values.Any(float.IsNaN))
        {
            InputSystem.Send(words[0], new Vector2(values[0], values.Length > 1 ? values[1] : 0f));
        }
        else
        {
            return false;
        }
        // Clicks and inputs advance one fixed step. If that step changed the active scene, a
        // zero-second frame follows so the new scene runs once before Show, with no game time
        // passing.
        Engine.Frame(Engine.FixedStep);
        if (SceneManager.GetActiveScene().buildIndex != _shown) Engine.Frame(0f);
        return true;
    }

    private static void Show()
    {
        var scene = SceneManager.GetActiveScene().buildIndex;
        if (scene != _shown)
        {
            _shown = scene;
            Console.WriteLine($"scene {scene} loaded");
            foreach (var placed in Scenes.Placed) Console.WriteLine($"  {placed.name} at {placed.transform.position}");
        }

        var state = $"scene {scene}";
        // Only scene 2 has a player; menu scenes print just the scene, audio, cursor and time
        // scale.
        if (Scenes.Player != null)
        {
            state += $" | player {Scenes.Player.transform.position} | health {Scenes.Player.GetComponent<Health>().CurrentHealth}"
                + $" | panels {string.Join(",", Scenes.Panels.Where(p => p.activeSelf).Select(p => p.name))}"
                + $" | anim {Animated(Scenes.Player)} | pod {Animated(Scenes.Pod)}";
        }
        // A playing source shows its object name, plus its clip's name when a clip is set.
        var playing = Scenes.Sources.Where(s => s.isPlaying).Select(s => s.clip == null ? s.gameObject.name : $"{s.gameObject.name}({s.clip.name})");
        Console.WriteLine($"{state} | audio {string.Join(",", playing)} | cursor {Cursor.lockState} | timeScale {Time.timeScale}");
    }

    private static string Animated(GameObject gameObject)
    {
        var animator = gameObject.GetComponent<Animator>();
        return string.Join(",", Flags.Where(animator.GetBool));
    }
}
