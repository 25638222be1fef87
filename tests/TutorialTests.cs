/*
 * Drives the tutorial through scripted commands and checks indexed steps of the output. Each Steps
 * entry holds one echoed command with what it printed, so an index counts commands from the
 * script's start. Tests that restart reuse one data folder to check that progress and the language
 * choice are saved between starts.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The first-start tutorial, the tutorial's game over and Home button, and the rules they rest on.
public class TutorialTests
{
    /// <summary>
    /// This opening is four commands, so commands appended after it start at index 5.
    /// </summary>
    const string Start = "wait 10;click (Button)English;click (Button)Exit;click (Button)TabToStart;";

    [Fact]
    public void FirstStartPlaysTheTutorialToTheClearPanelAndLaterStartsAtHome()
    {
        string data = PlayerRun.NewData();
        // s[3] and s[5] are the screens after English and Exit, s[15] the 5 s wait after the last
        // Go, s[16] its screen, s[17] the Play click and s[19] the final screen.
        var s = PlayerRun.Steps("wait 10;click (Button)English;screen;click (Button)Exit;screen;click (Button)TabToStart;wait 3;" +
            "click (Button)Go;wait 1;click (Button)Go;wait 4;click (Button)Go;wait 3.5;click (Button)Go;wait 5;screen;" +
            "click (Button)Play;wait 3;screen", data);
        Assert.Contains("(Text)FooterEN", s[3]);
        Assert.DoesNotContain("(Button)Home", s[3]);
        Assert.Contains("Panel_Tutorial_Tap", s[5]);
        // This counts over all steps joined, so any count other than three fails.
        Assert.Equal(3, Regex.Matches(string.Join("", s), @"\[audio\] 07_great").Count);
        Assert.Contains("[audio] 15_goal", s[15]);
        Assert.Contains("Panel_TutorialGameClear", s[16]);
        // The folder started empty, so the player wrote this value during the run.
        Assert.Contains("FirstPlayTutorial=0", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
        Assert.Contains("Scene loaded CHomeSceneLoading", s[17]);
        Assert.Contains("Panel_Home", s[19]);
        PlayerRun.Clean(s);

        // With the same folder, the saved progress must send a second start straight to Home.
        string again = PlayerRun.Run("wait 10;screen", data);
        Assert.Contains("Scene loaded CHomeSceneLoading", again);
        Assert.DoesNotContain("Panel_LanguageChoice", again);
        Assert.DoesNotContain("CGameSceneLoading", again);
        PlayerRun.Clean(new[] { again });
    }

    [Fact]
    public void TutorialDeathOpensItsGameOverRetryReplaysAndTheHomeButtonLeavesAfterTheFirstPlay()
    {
        // Steps 5 to 8 are a tap at 0.3 s, then 3 s to die and the screen; step 9 is Retry.
        var s = PlayerRun.Steps(Start + "wait 0.3;tap;wait 3;screen;click (Button)Retry;wait 3;screen", PlayerRun.NewData());
        Assert.Contains("[audio] 05_die", s[7]);
        Assert.Contains("Panel_TutorialGameOver", s[8]);
        // The newline and indent require Retry to be the entry right after the 1st text.
        Assert.Contains("(Text)Challenge_EN text=\"1st\"\n      (Button)Retry", s[8]);
        Assert.Contains("Scene loaded CGameSceneLoading", s[9]);
        Assert.Contains("Panel_Tutorial_Tap", s[11]);
        Assert.Contains("(Text)Challenge_EN text=\"2nd\"", s[11]);
        Assert.DoesNotContain("Panel_TutorialGameOver", s[11]);
        PlayerRun.Clean(s);

        // Opens the tutorial from Settings on a finished save; h[5] follows the 5 s wait, h[9] the
        // wait after Home.
        var h = PlayerRun.Steps("wait 10;click (Button)Setting;click (Button)Tutorial;wait 5;screen;click (Button)TabToStart;" +
            "wait 0.3;click (Button)Home;wait 3;screen", PlayerRun.NewData(Saves.Player()));
        Assert.Contains("(Text)Stage text=\"Tutorial\"", h[5]);
        Assert.Contains("(Button)Home [button]", h[5]);
        Assert.Contains("Scene loaded CHomeSceneLoading", h[9]);
        Assert.Contains("Panel_Home", h[10]);
        PlayerRun.Clean(h);
    }

    // A guide popup holds the game (time stands, scale 0) with the mask on its points until Go;
    // a dialog popup closes itself 2 s after it opens.
    [Fact]
    public void GuidePopupHoldsTheGameUntilGoAndDialogPopupClosesAfterTwoSeconds()
    {
        var s = PlayerRun.Steps(Start + "wait 3;screen;wait 5;screen;click (Button)Go;wait 0.2;screen;wait 1;click (Button)Go;" +
            "wait 1.2;screen;wait 1.6;screen;wait 0.3;screen", PlayerRun.NewData());
        // This keeps the text above the first line ending in UI; without one, Substring throws on
        // -1.
        string paused = s[6].Substring(0, s[6].IndexOf("UI\n"));
        Assert.Contains("scale 0", paused);
        // The dump 5 s later must begin with the same text, so nothing in the held scene changed.
        Assert.StartsWith(paused, s[8]);
        Assert.Contains("      2\n        Text_En", s[8]);
        Assert.Equal(3, Regex.Matches(s[8], " Circle\\(Clone\\)").Count);
        Assert.Contains("scale 1", s[11]);
        Assert.DoesNotContain("Tutorial_Mask", s[11]);
        Assert.DoesNotContain("Panel_Tutorial_Play", s[11]);
        // s[15], s[17] and s[19] come 1.2 s, 2.8 s and 3.1 s after the second Go.
        Assert.Contains("Text_En text=\"Great!\"", s[15]);
        Assert.DoesNotContain("(Button)Go", s[15]);
        Assert.Contains("Text_En text=\"Great!\"", s[17]);
        Assert.DoesNotContain("Panel_Tutorial_Play", s[19]);
        PlayerRun.Clean(s);
    }

    // Japanese: the tutorial panels show their Japanese parts, and the choice is saved for the next start.
    [Fact]
    public void JapaneseChoiceIsFollowedAndKeptAcrossARestart()
    {
        string data = PlayerRun.NewData();
        var s = PlayerRun.Steps("wait 10;click (Button)Japanese;screen;click (Button)Exit;screen;click (Button)TabToStart;wait 3;screen", data);
        Assert.Contains("(Text)FooterJP", s[3]);
        Assert.DoesNotContain("FooterEN", s[3]);
        Assert.Contains("(Image)JP", s[5]);
        Assert.DoesNotContain("(Image)En", s[5]);
        Assert.Contains("      2\n        Text_JP", s[8]);
        Assert.DoesNotContain("Text_En", s[8]);
        PlayerRun.Clean(s);

        // Challenge_JP after the restart shows that the player read the saved language back.
        string again = PlayerRun.Run("wait 10;screen", data);
        Assert.Contains("Challenge_JP", again);
        Assert.DoesNotContain("Challenge_EN", again);
        PlayerRun.Clean(new[] { again });
    }
}
