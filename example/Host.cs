// The start: a console host that plays Unity's part for the game script. It creates the `game`
// component with its inspector values and drives its frames from typed commands, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
    public static float seconds = 60;

    public static float delay = 2;

    public static game level;

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            seconds = Number(args[0]);
        }

        if (args.Length > 1)
        {
            delay = Number(args[1]);
        }

        NewLevel();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var running = Run(line);
            Console.WriteLine(Report());
            if (!running)
            {
                return;
            }
        }
    }

    // The level's set-up, as the scene gives it: inspector values, blank objects and art, and each
    // GUIStyle field a style named after the field; then Start.
    public static void NewLevel()
    {
        Screen.width = 1024;
        Screen.height = 768;
        level = new game
        {
            timeLeft = seconds,
            timerDelay = delay,
            skin = new GUISkin(),
            buttonclicksound = new AudioSource(),
            featurebg = new Texture2D { name = "featurebg" },
            accel = new GameObject(),
            brake = new GameObject(),
            brake2 = new GameObject()
        };
        foreach (var field in typeof(game).GetFields())
        {
            if (field.FieldType == typeof(GUIStyle))
            {
                field.SetValue(level, (GUIStyle) field.Name);
            }
        }

        level.Start();
    }

    // One command; false once the main menu (level 0) is loaded, which ends the run.
    public static bool Run(string command)
    {
        var words = command.Split(' ');
        switch (words[0])
        {
            case "wait":
                for (var frames = (int) Math.Round(Number(words[1]) * 50); frames > 0; frames--)
                {
                    if (!Frame())
                    {
                        return false;
                    }
                }

                return true;
            case "click":
                GUI.click = (Number(words[1]), Number(words[2]));
                break;
            case "park":
                level.carParked = true;
                break;
            case "crash":
                PlayerPrefs.SetInt("Outoftime", 1);
                break;
        }

        return Frame();
    }

    // One frame, as Unity runs it; then the level asked for is loaded. False for level 0.
    public static bool Frame()
    {
        Time.deltaTime = 0.02f * Time.timeScale;
        if (Time.timeScale > 0)
        {
            level.FixedUpdate();
        }

        level.Update();
        GUI.drawn.Clear();
        level.OnGUI();
        GUI.click = null;
        var next = Application.levelToLoad;
        Application.levelToLoad = null;
        if (next != null)
        {
            Console.WriteLine("LoadLevel " + next);
        }

        if (next == 1)
        {
            NewLevel();
        }

        return next != 0;
    }

    public static string Report()
    {
        return string.Join("\n", GUI.drawn)
            + $"\naccel {level.accel.activeSelf}, brake {level.brake.activeSelf}, brake2 {level.brake2.activeSelf}"
            + $"\ndisplayads {PlayerPrefs.GetInt("displayads")}, Restart {PlayerPrefs.GetInt("Restart")}\n";
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
