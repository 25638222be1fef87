/*
 * Runs the built game as a player, from its Home screen into a stage. Play prefixes each script
 * with a wait for Home, a click on a stage card and a wait for the game scene, then hands it to
 * PlayerRun.Steps with a new save data directory or one the caller gives. The result is one output
 * string per command. Assertions look for audio, ads and scene lines and for UI text in screen
 * dumps at fixed indices, and read PlayerPrefs.txt in the data directory to check what was saved.
 * The tap scripts are tuned to stage 4's timing, so a change in jump timing or stage layout moves
 * these indices and results.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// A stage from its Home card (start, play, pause, lose, continue, win) and the rules it rests on.
// Stage 4 is the first card ("Stage 1"); the taps below are the README's.
public class GameTests
{
    const string Medium = "tap;wait 1.62;tap";            // stage 4: no tap reaches Easy, these Medium
    /// <summary>
    /// Hard is Medium plus one more tap 1.34 s later, the tap that moves the level from Medium to
    /// Hard.
    /// </summary>
    const string Hard = Medium + ";wait 1.34;tap";
    const string Lose = "tap;wait 0.3;tap";               // stage 4: the egg lands on the enemy of column 2
    /// <summary>
    /// Starts with ';' so it can be appended straight after another command.
    /// </summary>
    const string Collect = ";click (Button)Funi1;wait 3;click (Button)Exit;wait 3";   // lucky chance, clear panel

    // Starts at Home with a saved player, opens card N (stage N + 3), waits for the game scene, runs the
    // script and returns each command's output: [4] is the script's first command.
    static string[] Play(string script, string data = null, int card = 1)
    {
        // Without data a directory is made from the default player save; passing one in lets the
        // caller read its PlayerPrefs.txt once the run is over. The steps go through
        // PlayerRun.Clean before being returned.
        var steps = PlayerRun.Steps($"wait 10;click Home_Stage {card};wait 5;{script}", data ?? PlayerRun.NewData(Saves.Player()));
        PlayerRun.Clean(steps);
        return steps;
    }

    /// <summary>
    /// Each stage entry is four comma-separated numbers ending in '|', the first being the stage
    /// number, as in "4,10,1,3|".
    /// </summary>
    static string Stages(string stages) => PlayerRun.NewData(Saves.Player(stages: stages));

    static string Saved(string data) => File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt"));

    /// <summary>
    /// Multiline makes ^ match at every line start, which the indented Funi, Broken and Character
    /// lines rely on.
    /// </summary>
    static int Count(string text, string pattern) => Regex.Matches(text, pattern, RegexOptions.Multiline).Count;

    /// <summary>
    /// Takes the x before the first comma after the egg's name, parsed with the invariant culture
    /// so '.' is the decimal point on any machine.
    /// </summary>
    static float EggX(string screen) => float.Parse(Regex.Match(screen, @"egg\(Clone\) @ ([-\d.]+),").Groups[1].Value,
        System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void ACardLoadsItsStageAndCountsTheChallenge()
    {
        string data = PlayerRun.NewData(Saves.Player());
        var s = Play("screen", data);
        Assert.Contains("[audio] 19_playstart", s[2]);
        Assert.Contains("Scene loaded CGameSceneLoading", s[3]);
        Assert.Contains("(Text)Stage text=\"Stage 1\"", s[4]);
        Assert.Contains("(Text)Challenge_EN text=\"1st\"", s[4]);
        Assert.Contains("(Image)TabToStart_EN", s[4]);
        Assert.Contains("Main Camera @ 6.7,2.5", s[4]);
        Assert.Equal(20, Count(s[4], @"^  Character_\d+ @"));
        Assert.Equal(3, Count(s[4], @"FX_GoalCircle\(Clone\)"));
        Assert.Equal(2, Count(s[4], @"coin\(Clone\) @"));
        Assert.Contains("background(Clone)", s[4]);
        Assert.Contains("ground(Clone)", s[4]);
        // Merely opening the card has already saved an entry for stage 4 next to stage 3.
        Assert.Contains("StagePlayed=3,0,1,0|4,0,1,0|", Saved(data));
    }

    [Fact]
    public void TapsCoinsLevelsFadesSwitchesAndSprings()
    {
        var s = Play(Hard + ";wait 0.5;screen");
        // Joining all outputs lets the counts cover the whole run: two coin sounds and two level
        // changes, one for the Medium tap and one for the Hard tap.
        string log = string.Join("", s);
        Assert.Equal(2, Count(log, @"\[audio\] 12_coin"));
        Assert.Equal(2, Count(log, @"\[audio\] 16_changelevel"));
        Assert.Contains("[audio] 01_jump01_short", s[7]);
        Assert.Contains("(Image)Level_Hard", s[10]);
        Assert.Contains("(Text)Coin text=\"152\"", s[10]);
        // Only a range is checked for the percentage, 60 to 99, because the exact value depends on
        // where the egg is when the screen is taken.
        Assert.InRange(int.Parse(Regex.Match(s[10], "Percent text=\"(\\d+)%\"").Groups[1].Value), 60, 99);

        // Stage 5: the first funi it lands on has faded, so it drops to the floor below in that column.
        s = Play("tap;wait 0.2;screen;wait 0.4;screen", Stages("3,0,1,0|4,10,1,3|5,0,0,0|"), 2);
        Assert.Contains("Character_0 @ 1.2,1 alpha 0", s[6]);
        Assert.Matches(@"egg\(Clone\) @ 1\.2,1\.\d", s[8]);

        // Stage 6: the switch funi of column 4 brings down the hidden funis of columns 5 and 6.
        s = Play("screen;tap;wait 1.5;screen", Stages("3,0,1,0|4,10,1,3|5,10,1,3|6,0,0,0|"), 3);
        Assert.Contains("Character_4 @ 6,6", s[4]);
        Assert.Contains("[audio] 13_switchfuni", s[6]);
        Assert.Contains("Character_4 @ 6,0", s[7]);
        Assert.Contains("Character_5 @ 7.2,0", s[7]);

        // Stage 7: on the spring of column 4 it bounces in place until a tap throws it on.
        s = Play("tap;wait 2;screen;wait 1;screen;tap;wait 1;screen", Stages("3,0,1,0|4,10,1,3|5,10,1,3|6,10,1,3|7,0,0,0|"), 4);
        // The same x at 2 s and at 3 s is the bounce in place; only after the tap must x pass 6.
        Assert.Equal(4.8f, EggX(s[6]));
        Assert.Equal(4.8f, EggX(s[8]));
        Assert.True(EggX(s[11]) > 6);
    }

    [Fact]
    public void PauseStopsTheGameResumeGoesOnAndTheTutorialsHomeLeaves()
    {
        var s = Play("tap;wait 0.5;click (Button)Pause;screen;wait 2;screen;click (Button)Resume;wait 3");
        Assert.Contains("[audio] 20_pause", s[6]);
        Assert.Contains("scale 0", s[7]);
        Assert.Contains("(Button)Resume [button]", s[7]);
        // Takes the egg's full position text from the paused screen and expects the very same text
        // 2 s later, so nothing moved during the pause.
        string egg = Regex.Match(s[7], @"egg\(Clone\) @ \S+").Value;
        Assert.Contains(egg, s[9]);
        Assert.Contains("[audio] 15_goal", s[11]);

        // Run returns the whole log as one string, unlike Steps; the tutorial's Home button must
        // load the Home scene a second time without errors.
        string tutorial = PlayerRun.Run("wait 10;click (Button)Setting;click (Button)Tutorial;wait 6;click (Button)Home;wait 5;screen",
            PlayerRun.NewData(Saves.Player()));
        Assert.Equal(2, Count(tutorial, "Scene loaded CHomeSceneLoading"));
        Assert.Contains("Panel_Home", tutorial.Substring(tutorial.LastIndexOf("[screen]")));
        Assert.DoesNotMatch(@"\[(error|exception)\]", tutorial);
    }

    [Fact]
    public void LosingBreaksTheEggAndOpensGameOverWithRetryAndHome()
    {
        var s = Play(Lose + ";wait 0.5;wait 2;screen;click (Button)Retry;wait 5;screen;" + Lose + ";wait 3;click (Button)Home;wait 5;screen");
        Assert.Contains("[audio] 05_die", s[7]);
        Assert.Contains("[audio-stop] game_music01", s[7]);
        Assert.Contains("[audio] 09_gameover", s[8]);
        Assert.Contains("Panel_GameOver", s[9]);
        Assert.Contains("(Text)Stage text=\"Stage 1\"", s[9]);
        // On the game-over panel Percent must be two digits starting with 1, that is 10 to 19.
        Assert.Matches("Panel_GameOver[^>]*\\(Text\\)Percent text=\"1\\d\"", s[9]);
        Assert.Contains("(Button)Retry [button]", s[9]);
        Assert.Contains("fx_eggbroken(Clone)", s[9]);
        Assert.DoesNotContain("Panel_GameOver", s[12]);
        Assert.Contains("(Text)Challenge_EN text=\"2nd\"", s[12]);
        Assert.Contains("(Text)Percent text=\"0%\"", s[12]);
        // A single background after Retry means the first game's map objects were removed rather
        // than stacked.
        Assert.Equal(1, Count(s[12], @"background\(Clone\)"));   // the last game's map is gone
        Assert.Equal(2, Count(s[12], @"coin\(Clone\)"));
        Assert.Contains("Scene loaded CHomeSceneLoading", s[17]);
        Assert.Contains("Panel_Home", s[19]);
        // Two deaths in one run are not enough for an interstitial.
        Assert.DoesNotContain("[ads] show interstitial", string.Join("", s));
    }

    [Fact]
    public void ContinueAfterARewardedAdRevivesOnTheLastFuni()
    {
        var s = Play(Lose + ";wait 3;click (Button)Continue;wait 2;screen;tap;wait 3");
        Assert.Contains("[ads] show rewarded", s[8]);
        Assert.Contains("[ads] reward", s[9]);
        Assert.DoesNotContain("Panel_GameOver", s[10]);
        Assert.Contains("(Image)TabToStart_EN", s[10]);
        // The egg is revived at (1.2, 2.25) with the start prompt shown again and no broken-egg
        // effect.
        Assert.Contains("egg(Clone) @ 1.2,2.25", s[10]);
        Assert.DoesNotContain("fx_eggbroken", s[10]);
        Assert.Contains("[audio] game_music01", s[11]);
        Assert.Contains("[audio] 15_goal", s[12]);
    }

    [Fact]
    public void WinningGoesThroughLuckyChanceToTheClearPanelAndHomeEffects()
    {
        string data = PlayerRun.NewData(Saves.Player());
        var s = Play(Hard + ";wait 3.5;click (Button)Funi2;wait 3;click (Button)Exit;wait 3;screen;click (Button)Home;wait 2.2;screen;wait 0.8;screen", data);
        Assert.Contains("[audio] 15_goal", s[9]);
        Assert.Contains("[audio] 23_waiting", s[11]);
        Assert.Contains("(Button)Exit [button]", s[14]);
        // Lucky chance pays 0 when 26_lose is heard, otherwise the single digit shown on
        // GetCoin2_EN, which must be 3 or 5; the saved coin total must then be 152 plus that
        // amount.
        int won = s[11].Contains("26_lose") ? 0 : int.Parse(Regex.Match(s[14], "GetCoin2_EN text=\"(\\d)\"").Groups[1].Value);
        Assert.Contains(won, new[] { 0, 3, 5 });
        Assert.Contains("[audio] 10_clear", s[13]);
        Assert.Contains("Unlock stage 5", s[13]);
        string clear = s[14].Substring(s[14].IndexOf("Panel_GameClear"));
        Assert.Contains("(Image)Medal_Hard", clear);
        Assert.Contains("(Image)Caught_10_EN", clear);
        Assert.Equal(10, Count(clear, @"^\s+Broken$"));
        Assert.DoesNotContain("TotalCollect", clear);
        Assert.Contains("(Button)NextStage [button]", clear);
        Assert.Contains("(Button)Replay [button]", clear);
        Assert.Contains("Coin=" + (152 + won) + "\n", Saved(data));
        // Stage 4's entry becomes 4,10,1,3 and the unlocked stage 5 is added as 5,0,0,0.
        Assert.Contains("StagePlayed=3,0,1,0|4,10,1,3|5,0,0,0|", Saved(data));
        Assert.Matches(@"\(Image\)Hard\s+FX_05\(Clone\)", s[17]);
        Assert.Contains("FX_HomeStage_Clear(Clone)", s[19]);
        Assert.Contains("FX_06(Clone)", s[19]);
        Assert.Contains("(Text)StageOpen text=\"Stage 2\"", s[19]);
    }

    // Replay starts the level count afresh; funis add up across wins; Next opens the next stage even
    // before it is unlocked (the stage is added to the saved ones).
    [Fact]
    public void ClearPanelReplayAddsUpFunisAndNextOpensAStageNotYetUnlocked()
    {
        string data = PlayerRun.NewData(Saves.Player());
        var s = Play("tap;wait 3.5" + Collect + ";screen;click (Button)Replay;wait 5;" + Medium + ";wait 1;screen;wait 3" + Collect +
            ";screen;click (Button)NextStage;wait 5;screen", data);
        Assert.Contains("(Image)Medal_Easy", s[10]);
        Assert.Contains("(Text)TotalCollect text=\"2\"", s[10]);
        Assert.Contains("(Image)Level_Medium", s[17]);
        Assert.Contains("(Text)TotalCollect text=\"7\"", s[23]);
        Assert.Equal(2, Count(s[23], @"^\s+Funi$"));
        Assert.Equal(5, Count(s[23], @"^\s+Broken$"));
        Assert.DoesNotContain("Unlock stage", string.Join("", s));
        Assert.Contains("(Text)Stage text=\"Stage 2\"", s[26]);
        // Stage 4 keeps 7 funis (2 from the Easy win and 5 from the Medium win) without being
        // cleared, and NextStage adds 5,0,1,0 without any unlock line.
        Assert.Contains("StagePlayed=3,0,1,0|4,7,2,2|5,0,1,0|", Saved(data));
    }

    // Funis past 10 stop at 10, which clears the stage and unlocks the next; the best medal is kept.
    [Fact]
    public void TenFunisInAllClearTheStageAndUnlockTheNext()
    {
        // Stage 4 is saved with 9 funis, so a single more reaches 10.
        string data = Stages("3,0,1,0|4,9,3,3|");
        var s = Play("tap;wait 3.5" + Collect + ";screen", data);
        Assert.Contains("Unlock stage 5", s[9]);
        Assert.Equal(9, Count(s[10], @"^\s+Funi$"));
        Assert.Equal(1, Count(s[10], @"^\s+Broken$"));
        Assert.DoesNotContain("TotalCollect", s[10]);
        // The funi count stops at 10, the third field goes from 3 to 4, and stage 5 is added on
        // unlock.
        Assert.Contains("StagePlayed=3,0,1,0|4,10,4,3|5,0,0,0|", Saved(data));
    }

    [Fact]
    public void EveryFifthDeathShowsAnInterstitialBeforeTheGameOverPanel()
    {
        string death = Lose + ";wait 3;click (Button)Retry;wait 5;";
        // Splitting the joined output on the game-over sound gives one piece before each of the
        // five panels plus a tail, hence 6 pieces; deaths[4] is the stretch that leads up to the
        // fifth panel.
        string[] deaths = Regex.Split(string.Join("", Play(string.Concat(Enumerable.Repeat(death, 5)))), @"\[audio\] 09_gameover");
        Assert.Equal(6, deaths.Length);
        Assert.All(deaths.Take(4), d => Assert.DoesNotContain("[ads] show interstitial", d));
        Assert.Contains("[ads] show interstitial", deaths[4]);
        Assert.Contains("[ads] closed", deaths[4]);
    }
}
