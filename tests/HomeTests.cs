/*
 * Runs the player from its Home scene on saves made by Saves.Player, scripted through
 * PlayerRun.Steps, and checks screen dumps, audio and ad lines and the PlayerPrefs.txt left in the
 * data directory. Covers the stage list, settings, the music shop and what a second run on the
 * same data directory shows.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// Home, settings, the music shop, saved progress, and the rules they rest on.
public class HomeTests
{
    /// <summary>
    /// Escaping makes part literal, so parentheses and brackets in names such as "(Image)Lock" are
    /// matched as plain text.
    /// </summary>
    static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

    [Fact]
    public void HomeShowsACardPerStageInItsStateAndTheLockWindow()
    {
        var s = PlayerRun.Steps("wait 10;screen;click Home_Stage 3;screen;click (Button)CloseLockWindow;drag StageList;screen",
            PlayerRun.NewData(Saves.Player(stages: "3,10,1,3|4,10,2,3|5,3,4,1|")));
        // Card N is stage N + 3, so only cards 1 and 2 are open and 18 of 20 show Lock; the test
        // expects one Hard and one Easy medal, matching the last fields 3 and 1.
        Assert.Equal(20, Count(s[2], "Home_Stage [button]"));
        Assert.Equal(1, Count(s[2], "  Clear\n"));
        Assert.Equal(1, Count(s[2], "(Image)Hard"));
        Assert.Equal(1, Count(s[2], "(Image)Easy"));
        Assert.Equal(3, Count(s[2], "  Got\n"));
        Assert.Equal(18, Count(s[2], "(Image)Lock\n"));
        Assert.DoesNotContain("(Image)LockWindow", s[2]);
        // Card 3 is locked, so its click plays the unlock sound and opens the lock window; after
        // closing it, dragging the list plays the slide sound and leaves the window closed.
        Assert.Contains("[audio] 18_unlock", s[3]);
        Assert.Contains("(Button)CloseLockWindow [button]", s[4]);
        Assert.Contains("[audio] 17_slide", s[6]);
        Assert.DoesNotContain("(Image)LockWindow", s[7]);
        PlayerRun.Clean(s);
    }

    [Fact]
    public void SettingsSwitchLanguageSoundMusicAndStartTheTutorial()
    {
        var s = PlayerRun.Steps("wait 10;click (Button)Setting;click (Button)Langauge;screen;click (Button)Sound;click (Button)BGM;" +
            "click (Button)Exit;click (Button)Setting;click (Button)Sound;click (Button)BGM;click (Button)Exit;screen;" +
            "click (Button)Setting;click (Button)Tutorial;wait 8;screen", PlayerRun.NewData(Saves.Player()));
        Assert.Contains("(Image)Background_Setting", s[4]);
        Assert.Contains("Title_JP text=\"設定\"", s[4]);
        Assert.Contains("(Image)LangJP", s[4]);
        // One language click switches the setting panel entirely, leaving no _EN node.
        Assert.DoesNotContain("_EN", s[4]);
        Assert.Contains("[audio-stop] game_home", s[6]);
        // The first Sound and BGM clicks stop the home music and silence everything through Exit
        // and reopening Settings; the second pair brings back the home music and the button sound.
        Assert.DoesNotContain("[audio]", s[6] + s[7] + s[8]);
        Assert.Contains("[audio] game_home", s[10]);
        Assert.Contains("[audio] 06_buttom", s[10]);
        Assert.Contains("Header_JP", s[12]);
        Assert.DoesNotContain("Header_EN", s[12]);
        Assert.Contains("(Image)Background_Default", s[12]);
        Assert.DoesNotContain("Panel_Setting", s[12]);
        Assert.Contains("(Text)Stage text=\"Tutorial\"", s[16]);
        PlayerRun.Clean(s);
    }

    [Fact]
    public void MusicShopBuysSelectsAuditionsRewardsAdsAndSetsTheGameMusic()
    {
        // Buying track 4 with 150 coins leaves 50; track 2 and the audition each play before home
        // music returns; the ad adds 5 for 55 and turns its button off; the game then plays track
        // 2, the one last selected.
        var s = PlayerRun.Steps("wait 10;click (Button)Music;click Home_Music 4;screen;click (Button)ExitBuyMusicSuccess;" +
            "click Home_Music 2;wait 6;click (Button)Audition_EN;wait 6;click (Button)ViewAd;wait 2;screen;" +
            "click (Button)Exit;screen;click Home_Stage 1;wait 6;tap", PlayerRun.NewData(Saves.Player(coins: 150)));
        Assert.Contains("[audio] 21_getmusic", s[3]);
        Assert.Contains("[audio] game_music04", s[3]);
        Assert.Contains("(Text)Coin text=\"50\"", s[4]);
        Assert.Contains("(Text)Name_EN text=\"Sky Walk\"", s[4]);
        Assert.Contains("[audio] game_music02", s[6]);
        Assert.Contains("[audio] game_home", s[7]);
        Assert.Contains("[audio] game_music05", s[8]);
        Assert.Contains("[audio] game_home", s[9]);
        Assert.Contains("[ads] reward", s[11]);
        Assert.Contains("(Text)Coin text=\"55\"", s[12]);
        Assert.Contains("(Button)ViewAd [button off]", s[12]);
        Assert.Contains("Panel_Home", s[14]);
        Assert.Contains("(Text)Coin text=\"55\"", s[14]);
        Assert.Contains("[audio] game_music02", s[17]);
        PlayerRun.Clean(s);
    }

    [Fact]
    public void CoinsStagesMusicSettingsAndTutorialFlagSurviveARestart()
    {
        string data = PlayerRun.NewData(Saves.Player(coins: 150, stages: "3,10,1,3|4,10,2,3|5,3,4,2|"));
        var first = PlayerRun.Steps("wait 10;click (Button)Music;click Home_Music 4;click (Button)ExitBuyMusicSuccess;click (Button)Exit;" +
            "click (Button)Setting;click (Button)Langauge;click (Button)Sound;click (Button)BGM;click (Button)Exit", data);
        // A second run on the same data directory: the audio stays silent because Sound and BGM
        // were switched off and saved in the first run, and language, coins and medals come back
        // too.
        var s = PlayerRun.Steps("wait 10;screen;click (Button)Music;screen", data);
        Assert.Contains("Scene loaded CHomeSceneLoading", s[1]);
        Assert.DoesNotContain("[audio", string.Join("", s));
        Assert.Contains("Header_JP", s[2]);
        Assert.DoesNotContain("Header_EN", s[2]);
        Assert.Contains("(Text)Coin text=\"50\"", s[2]);
        Assert.Contains("(Image)Hard", s[2]);
        Assert.Contains("(Image)Medium", s[2]);
        Assert.Equal(3, Count(s[2], "  Got\n"));
        // The bought track must be marked Selected on the line right after its name.
        Assert.Matches("Sky Walk\"\n *\\(Image\\)Selected", s[4]);
        Assert.Equal(2, Count(s[4], "(Button)Audition_JP [button]"));
        PlayerRun.Clean(first);
        PlayerRun.Clean(s);
    }

    [Fact]
    public void BuyingATrackTakesAtLeastAHundredCoins()
    {
        // 100 and 99 coins lie on either side of the price: the first save ends at 0 and owns
        // index 3 too, while the second keeps 99 and its list stays 0,1,2.
        string rich = PlayerRun.NewData(Saves.Player(coins: 100)), poor = PlayerRun.NewData(Saves.Player(coins: 99));
        var bought = PlayerRun.Steps("wait 10;click (Button)Music;click Home_Music 4;screen", rich);
        var refused = PlayerRun.Steps("wait 10;click (Button)Music;click Home_Music 4;screen;click (Button)ExitBuyMusicNotEnough;screen", poor);
        Assert.Contains("(Image)BuyMusicSuccess", bought[4]);
        Assert.Contains("(Text)Coin text=\"0\"", bought[4]);
        Assert.Contains("Music_Own=0,1,2,3\n", File.ReadAllText(Path.Combine(rich, "PlayerPrefs.txt")));
        Assert.Contains("[audio] 22_nocoin", refused[3]);
        Assert.Contains("(Image)BuyMusicNotEnough", refused[4]);
        Assert.Contains("(Text)Coin text=\"99\"", refused[4]);
        Assert.DoesNotContain("BuyMusicNotEnough", refused[6]);
        Assert.Contains("Music_Own=0,1,2\n", File.ReadAllText(Path.Combine(poor, "PlayerPrefs.txt")));
    }

    [Fact]
    public void TheAdButtonsWaitFiveMinutesAfterTheLastAd()
    {
        // Appends LastTimeClickAd in the sortable "s" format, minutesAgo before now; 4 minutes
        // lies inside the five-minute wait and 6 lies past it.
        string Save(int minutesAgo) => PlayerRun.NewData(Saves.Player(coins: 50) + "LastTimeClickAd=" + DateTime.Now.AddMinutes(-minutesAgo).ToString("s") + "\n");
        var waiting = PlayerRun.Steps("wait 10;click (Button)Music;screen", Save(4));
        var ready = PlayerRun.Steps("wait 10;click (Button)Music;click Home_Music 5;click \"(Button)ViewAd (1)\";wait 2;screen", Save(6));
        Assert.Contains("(Button)ViewAd [button off]", waiting[3]);
        Assert.Contains("[ads] reward", ready[5]);
        Assert.Contains("(Text)Coin text=\"55\"", ready[6]);
        Assert.Contains("(Button)ViewAd [button off]", ready[6]);
        // After a reward the ad button must be off again, and the 55 coins must not trigger the
        // not-enough panel.
        Assert.DoesNotContain("BuyMusicNotEnough", ready[6]);
    }
}
