/*
 * Checks the game end to end through Example. Each test launches the engine with
 * Example.BuildScene, drives it with the same text lines a user would type, and reads state
 * through tag lookups. Launch deletes the PlayerPrefs file first unless fresh is false, so a
 * relaunch keeps the saved scores. Engine state is static, so every test begins with its own
 * Launch.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// These properties find the object again on every read, because a scene reload replaces the
    /// objects an earlier reference would point to.
    /// </summary>
    static GameController gC => Example.Find<GameController>("GameController");
    static SoundController sC => Example.Find<SoundController>("SoundController");
    static Vector3 Ball => Example.Find<Transform>("Player").localPosition;
    static Vector3 Camera => Example.Find<Transform>("MainCamera").localPosition;

    static void Launch(bool fresh = true)
    {
        if (fresh)
        {
            File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        }
        Engine.Launch(typeof(GameController).Assembly, Example.BuildScene);
    }

    static void Run(params string[] lines) => Array.ForEach(lines, line => Example.Run(line));

    /// <summary>
    /// Sums the absolute differences of r, g and b, ignoring alpha, and fails at 0.02 or more.
    /// </summary>
    static void Near(Color expected, Color actual) =>
        Assert.True(Math.Abs(expected.r - actual.r) + Math.Abs(expected.g - actual.g) + Math.Abs(expected.b - actual.b) < 0.02f, $"{expected} != {actual}");

    [Fact]
    public void StartSwitchesToGameMusicAndTheBallRidesTheSpline()
    {
        Launch();
        Run("wait 1");
        Assert.True(sC.bgMusicMainMenu.isPlaying);
        Assert.Equal(new Vector3(0f, 4f, -10f), Camera);
        Run("gameStarted true", "tutorialShown true", "wait 2");
        Assert.False(sC.bgMusicMainMenu.isPlaying);
        Assert.True(sC.bgMusic.isPlaying && sC.ballStartSond.isPlaying);
        Assert.Equal(2.3f, Camera.y, 0.01f);
        Run("wait 2");
        Assert.Equal(1, gC.splinePositionNumber);
        Run("wait 8");
        // The ball halts on the last spline point, (9, 1, 0).
        Assert.Equal(new Vector3(9f, 1f, 0f), Ball);
    }

    [Fact]
    public void TutorialGatesTheBallAndIsSkippedAfterAScoreAboveOneThisSession()
    {
        Launch();
        Run("gameStarted true", "wait 1");
        Assert.Equal(Vector3.zero, Ball);
        Run("tutorialShown true", "score 1", "dead true", "wait 3");
        Assert.False(gC.tutorialShown || gC.dead);
        Run("gameStarted true", "tutorialShown true", "score 2", "dead true", "wait 3");
        Assert.True(gC.tutorialShown && !gC.dead);
        Launch(false);
        Assert.False(gC.tutorialShown);
    }

    [Fact]
    public void BallSpeedFollowsSpeedScoreUpToTheMaximum()
    {
        Launch();
        Run("gameStarted true", "tutorialShown true", "speedScore 100", "wait 1");
        Assert.Equal(2.25f, gC.ballSpeed);
        // At 2.25 units a second for 60 frames of 1/60 s, the ball travels 2.25 from the origin
        // toward (3, 1, 0). That point is about 3.16 away, so the ball is still short of it.
        Assert.Equal(2.25f, MathF.Sqrt(Ball.x * Ball.x + Ball.y * Ball.y), 0.01f);
        Run("speedScore 150", "wait 0.1");
        Assert.Equal(2.5f, gC.ballSpeed);
        Run("score 201", "wait 0.1");
        Assert.Equal(2.5f, gC.ballSpeed);
    }

    [Fact]
    public void ColourFadesToTheNextOfTheListAndTheImagePulses()
    {
        Launch();
        Color first = gC.currentColor;
        int i = gC.colorsList.IndexOf(first);
        Run("gameStarted true", "tutorialShown true", "wait 2.5");
        // After 2.5 s the fade is checked at its midpoint between the starting colour and the next
        // one.
        Near(Color.Lerp(first, gC.colorsList[(i + 1) % 3], 0.5f), gC.currentColor);
        Near(Color.Lerp(Color.white, gC.currentColor, 0.5f), Example.Find<Image>("UI").color);
        Run("wait 2.5");
        Near(gC.colorsList[(i + 1) % 3], gC.currentColor);
        Run("wait 5");
        Near(gC.colorsList[(i + 2) % 3], gC.currentColor);
    }

    [Fact]
    public void DeathStopsTheBallSavesTheScoresAndReloadsAfterTheDelay()
    {
        Launch();
        Run("gameStarted true", "tutorialShown true", "wait 1", "score 5", "dead true");
        Vector3 stopped = Ball;
        Run("wait 2.4");
        Assert.False(sC.bgMusic.isPlaying || gC.splineController.mSplineInterp.enabled);
        Assert.True(sC.deathSound.isPlaying && gC.dead);
        Assert.Equal(stopped, Ball);
        Assert.Equal(5, gC.highscore);
        Run("wait 0.2");
        Assert.Equal((5, 5f, false), (gC.highscore, gC.lastScore, gC.dead));
        Run("gameStarted true", "tutorialShown true", "score 3", "dead true", "wait 3");
        Assert.Equal((5, 3f), (gC.highscore, gC.lastScore));
    }

    [Fact]
    public void ANewLaunchLoadsTheSavedScores()
    {
        Launch();
        Run("gameStarted true", "tutorialShown true", "score 4", "dead true", "wait 0.1");
        // Relaunching without deleting the file makes PlayerPrefs.Load read back the scores saved
        // at death.
        Launch(false);
        Assert.Equal((4, 4f), (gC.highscore, gC.lastScore));
    }

    [Fact]
    public void FpsTextShowsTheFrameRate()
    {
        Launch();
        // One frame of 0.02 s corresponds to 1 / 0.02 = 50 frames a second.
        Engine.Frame(0.02f);
        Assert.Equal("50 FPS", Example.Find<Text>("UI").text);
    }
}
