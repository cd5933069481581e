/*
 * Drives the game from text. BuildScene is passed to Engine.Launch as scene 0, so it recreates
 * every object and inspector link on each scene load. Run either steps frames or assigns one
 * public GameController field, then reports the state, and Main feeds it each non-blank console
 * line. Objects are looked up by the string given to their GameObject, which the engine keeps as
 * the tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's part: builds the scene, runs the frames and sets fields as the inspector would.</summary>
public static class Example
{
    public static void BuildScene()
    {
        GameController gC = new GameObject("GameController").AddComponent<GameController>();
        // Three colours and three spline points; the tests index colours modulo 3 and expect the
        // ball to end on the last point.
        gC.colorsList = new List<Color> { new(1f, 0f, 0f), new(0f, 1f, 0f), new(0f, 0f, 1f) };
        gC.splinePointsPositionList = new List<Vector3> { new(3f, 1f, 0f), new(6f, 0f, 0f), new(9f, 1f, 0f) };
        GameObject ball = new GameObject("Player");
        gC.splineController = ball.AddComponent<SplineController>();
        gC.splineController.mSplineInterp = ball.AddComponent<SplineInterpolator>();
        SoundController sC = new GameObject("SoundController").AddComponent<SoundController>();
        // Every public SoundController field gets its own AudioSource on the same object, so the
        // report can name each one that is playing; a public field of another type would make
        // SetValue throw.
        foreach (FieldInfo field in typeof(SoundController).GetFields())
        {
            field.SetValue(sC, sC.gameObject.AddComponent<AudioSource>());
        }
        GameObject camera = new GameObject("MainCamera");
        camera.transform.localPosition = new Vector3(-3f, 4f, -10f);
        camera.AddComponent<CameraFollow>();
        GameObject ui = new GameObject("UI");
        ui.AddComponent<Image>();
        ui.AddComponent<ColorPingPong>();
        ui.AddComponent<FPSDisplay>().fpsDisplayText = ui.AddComponent<Text>();
    }

    /// <summary>Carries out one typed line: "wait SECONDS" runs frames at 60 a second, "FIELD VALUE" sets that field.</summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait")
        {
            // Seconds become whole 60 Hz frames by rounding: wait 2.5 runs 150 frames, wait 0.1
            // runs 6, and anything under 1/120 s runs none.
            for (int i = (int)Math.Round(float.Parse(words[1]) * 60f); i > 0; i--)
            {
                Engine.Frame(1f / 60f);
            }
        }
        else
        {
            // Only a public field is found; any other word gives null here, and SetValue then
            // throws. ChangeType turns the text into the field's type, such as true for a bool or
            // 100 for an int.
            FieldInfo field = typeof(GameController).GetField(words[0]);
            field.SetValue(Find<GameController>("GameController"), Convert.ChangeType(words[1], field.FieldType));
        }
        // Looked up again after the frames, since a scene reload during them replaces all objects.
        GameController gC = Find<GameController>("GameController");
        SoundController sC = Find<SoundController>("SoundController");
        return $"score {gC.score} highscore {gC.highscore} lastScore {gC.lastScore} ballSpeed {gC.ballSpeed} tutorialShown {gC.tutorialShown} dead {gC.dead} ball {Find<Transform>("Player").localPosition} camera {Find<Transform>("MainCamera").localPosition}\n"
            + $"  currentColor {gC.currentColor} image {Find<Image>("UI").color} fps {Find<Text>("UI").text} playing: {string.Join(" ", typeof(SoundController).GetFields().Where(f => ((AudioSource)f.GetValue(sC)).isPlaying).Select(f => f.Name))}";
    }

    public static T Find<T>(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<T>();

    static void Main()
    {
        Engine.Launch(typeof(GameController).Assembly, BuildScene);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(Run(line));
            }
        }
    }
}
