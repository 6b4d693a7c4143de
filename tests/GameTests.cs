/*
 * Drives the game through Host as a scripted player and checks the HUD lines, panels, PlayerPrefs
 * and level reloads that follow. Host, GUI, Time and PlayerPrefs keep their state in static
 * fields, so each test first rebuilds the level through NewLevel and resets any preference it
 * asserts on. One "wait" second is 50 frames of 0.02 s.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class: the stand-ins' state is static, so these tests run one after another.
public class GameTests
{
    private static void NewLevel(float seconds)
    {
        // A test that pauses leaves timeScale at 0, which would zero deltaTime and skip
        // FixedUpdate in every later frame.
        Time.timeScale = 1;
        // NewLevel copies this into timeLeft; the delay keeps its default of 2 seconds.
        Host.seconds = seconds;
        Host.NewLevel();
    }

    private static void AssertControlsOff()
    {
        Assert.False(Host.level.accel.activeSelf);
        Assert.False(Host.level.brake.activeSelf);
        Assert.False(Host.level.brake2.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("displayads"));
    }

    // timerDelay later, level 1 is loaded anew with "Restart" at 1, not the main menu.
    private static void AssertRestartsAfterTheDelay()
    {
        PlayerPrefs.SetInt("Restart", 0);
        var timedOut = Host.level;
        // Rounding 2.1 × 50 gives 105 frames, or 2.1 s, just past the 2-second delay. Run stays
        // true because level 1, not 0, is loaded.
        Assert.True(Host.Run("wait 2.1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Restart"));
        // Frame builds a new level only when level 1 is asked for.
        Assert.NotSame(timedOut, Host.level);
    }

    [Fact]
    public void CountdownStepsDownAndShowsOnTheHud()
    {
        PlayerPrefs.SetInt("displayads", 1);
        NewLevel(60);
        // Start must reset displayads, since it was set to 1 just before.
        Assert.Equal(0, PlayerPrefs.GetInt("displayads"));
        Host.Run("wait 1");
        Assert.Contains("label timestyle 00:59", GUI.drawn);
    }

    [Fact]
    public void PauseFreezesTheCountdownAndShowsHelpUntilClickedAgain()
    {
        NewLevel(60);
        // The click is in screen pixels and is taken by the first button whose scaled rectangle
        // holds it.
        Host.Run("click 50 50");
        Assert.Equal(0, Time.timeScale);
        var timeLeft = Host.level.timeLeft;
        Host.Run("wait 2");
        Assert.Contains("button Helpstyle", GUI.drawn);
        // With timeScale 0, deltaTime is 0 and FixedUpdate is skipped, so 100 paused frames leave
        // the time unchanged.
        Assert.Equal(timeLeft, Host.level.timeLeft);
        Host.Run("click 50 50");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("button Helpstyle", GUI.drawn);
    }

    [Fact]
    public void OutOfTimeShowsItsPanelAndTurnsTheControlsOff()
    {
        NewLevel(1);
        Host.Run("wait 1.1");
        Assert.Equal(0, Host.level.timeLeft);
        Assert.Contains("label outoftime", GUI.drawn);
        Assert.Contains("button playagainbutton Play Again", GUI.drawn);
        Assert.DoesNotContain("button pausebutton", GUI.drawn);
        AssertControlsOff();
        AssertRestartsAfterTheDelay();
    }

    [Fact]
    public void TimeoutThatCoincidesWithParkingRestartsTheLevel()
    {
        // With no time left, the timeout and the parking fall in the same first frame.
        NewLevel(0);
        Host.Run("park");
        AssertRestartsAfterTheDelay();
    }

    [Fact]
    public void CrashSignalShowsTheCrashPanelAndIsCleared()
    {
        NewLevel(60);
        Host.Run("crash");
        Assert.Contains("button playagainbutton Main Menu", GUI.drawn);
        Assert.DoesNotContain("label outoftime", GUI.drawn);
        Assert.DoesNotContain("label timestyle 01:00", GUI.drawn);
        AssertControlsOff();
        Assert.Equal(0, PlayerPrefs.GetInt("Outoftime"));
    }

    [Fact]
    public void ParkingStopsTheCountdownShowsClearAndLoadsTheMainMenu()
    {
        NewLevel(60);
        Host.Run("park");
        var timeLeft = Host.level.timeLeft;
        Host.Run("wait 1");
        Assert.Equal(timeLeft, Host.level.timeLeft);
        Assert.Contains("label clear", GUI.drawn);
        Assert.False(Host.Run("wait 2"));
    }

    [Fact]
    public void PanelButtonsOpenTheStoreRaiseAdsRestartAndGoToTheMenu()
    {
        // OpenURL only prints, so the output is captured and then restored before asserting.
        var stdout = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        NewLevel(60);
        Host.Run("crash");
        Host.Run("click 100 400");
        Host.Run("click 100 600");
        Host.Run("click 900 600");
        Console.SetOut(stdout);
        Assert.Equal(
            "OpenURL https://play.google.com/store/apps/details?id=com.example.racing\n"
            + "OpenURL https://play.google.com/store/apps/details?id=com.example.action\n"
            + "OpenURL https://play.google.com/store/apps/details?id=com.example.thisgame\n",
            output.ToString());
        // Cleared first so that the assertion shows the click set it.
        PlayerPrefs.SetInt("displayads", 0);
        Host.Run("click 500 600");
        Assert.Equal(1, PlayerPrefs.GetInt("displayads"));
        PlayerPrefs.SetInt("Restart", 0);
        var crashed = Host.level;
        Host.Run("click 300 300");
        Assert.Equal(1, PlayerPrefs.GetInt("Restart"));
        Assert.NotSame(crashed, Host.level);
        Host.Run("crash");
        // The Main Menu button loads level 0, which makes Run return false.
        Assert.False(Host.Run("click 500 500"));
    }

    [Fact]
    public void StartClearsAStaleCrashSignal()
    {
        PlayerPrefs.SetInt("Outoftime", 1);
        NewLevel(60);
        Host.Frame();
        Assert.True(Host.level.accel.activeSelf);
        Assert.Contains("button pausebutton", GUI.drawn);
    }

    [Theory]
    [InlineData(89.6f, "01:30")]
    [InlineData(307f, "05:07")]
    [InlineData(0.4f, "00:00")]
    [InlineData(6000f, "100:00")]
    public void FormatTimeShowsTheRoundedTimeAsPaddedMinutesAndSeconds(float timeLeft, string shown)
    {
        // Built without Start or a host frame; Update runs before FormatTime. For example, 89.6
        // rounds to 90, shown as 01:30, and 6000 gives 100 minutes, so minutes can take more than
        // two digits.
        var level = new game { timeLeft = timeLeft };
        level.Update();
        Assert.Equal(shown, level.FormatTime());
    }
}
