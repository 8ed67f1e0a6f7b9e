using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh world: the example's scenes, the main menu booted and one second
// played (signed in as a new player), with what the stand-ins print captured.
public abstract class World : IDisposable
{
    protected readonly StringWriter Printed = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly CultureInfo culture = CultureInfo.CurrentCulture;

    protected World()
    {
        Console.SetOut(Printed);
        Boot(null);
    }

    // setup runs after the reset and before the main menu is built (platform, build, services)
    protected static void Boot(Action setup)
    {
        Host.Reset();
        Scenes.Register();
        setup?.Invoke();
        Host.Boot("mainmenu");
        Host.Run(1);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentCulture = culture;
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Execute(command);
        }
    }

    protected static GameObject Find(string path)
    {
        return Commands.Find(path);
    }

    protected static string Text(string path)
    {
        return Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    // From the main menu into a game of that mode, as the Play button and the game-mode pop-up do.
    protected static void Play(string button = "NormalButton PlayNormal")
    {
        PlayerPrefs.SetInt("OpenedTutorial", 1);
        Do("tap MainMenuCanvas/MainMenu/PlayButton StartGame",
            "tap MainMenuCanvas/MainMenu/GameModePopUp/" + button,
            "wait 0.5");
    }

    // What the ball does when it dies, the caller the first commit does not hold.
    protected static void Die()
    {
        Do("tap ParticleManager SpawnParticles 0,0",
            "tap Ball SetActive false",
            "tap GameStatusManager CurrentStatus GameOver",
            "tap UICanvas StartGameOverButtonsRoutine",
            "wait 1.5");
    }
}
