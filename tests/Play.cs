using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one per process, as in Unity: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes as the example does: loads one, sends input, plays frames.
static class Play
{
    public static int Scene => SceneManager.GetActiveScene().buildIndex;
    public static Transform Player => Scenes.Player.transform;
    public static Health Health => Scenes.Player.GetComponent<Health>();

    public static void Load(int index, string controller = nameof(Movement))
    {
        // Completing a game sets timeScale to 0. Resetting it here starts every test unpaused.
        Time.timeScale = 1f;
        Scenes.Load(index, controller);
    }

    // Back to the menu from a game, and into a new one.
    public static void Restart()
    {
        Load(2);
        Scenes.UI.ReturnToMenu();
        Frames(0.04f);
        Scenes.Menu.StartClick();
        Frames(0.04f);
    }

    public static void Frames(float seconds)
    {
        // Steps of FixedStep repeat until the total reaches seconds. The float sum can add one
        // more step than seconds / FixedStep.
        for (var t = 0f; t < seconds; t += Engine.FixedStep) Engine.Frame(Engine.FixedStep);
    }

    public static void Press(string path, float x = 1f, float y = 0f)
    {
        InputSystem.Send(path, new Vector2(x, y));
        // One frame per press lets the game see the press before the next one. Interact needs
        // press and release in separate frames.
        Engine.Frame(Engine.FixedStep);
    }

    public static void Interact()
    {
        Press("<Keyboard>/e");
        Press("<Keyboard>/e", 0f);
    }

    public static void MoveTo(float x, float z)
    {
        // The position is placed directly at y = 0. The frames after it let triggers and prompts
        // react.
        Player.position = new Vector3(x, 0f, z);
        Frames(0.04f);
    }

    // Plays in real time until the condition holds: the health timer ticks once a real second.
    public static bool Until(Func<bool> condition, float seconds = 2f)
    {
        var clock = Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < seconds)
        {
            // The sleep lets real time pass for the health timer. The result is false if the
            // condition still fails at the limit.
            Thread.Sleep(20);
            Engine.Frame(Engine.FixedStep);
        }
        return condition();
    }

    public static bool Flag(GameObject gameObject, string name)
    {
        return gameObject.GetComponent<Animator>().GetBool(name);
    }

    public static AudioSource Source(string name)
    {
        return Scenes.Sources.Single(s => s.gameObject.name == name);
    }

    public static string Playing(string name)
    {
        var source = Source(name);
        // Null when not playing, else the clip's name, or the source's name when it has no clip.
        return source.isPlaying ? source.clip?.name ?? name : null;
    }

    public static bool Quits(Action click)
    {
        var quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        click();
        Application.quitting -= quitting;
        return quit;
    }
}
