/*
 * Starts the player twice and takes one screen dump after a ten-second wait each time. On fresh
 * data it must load the tutorial game scene with the language choice, and on a finished save it
 * must load Home.
 */
using Xunit;

// The start: splash, start scene, data, window panels, loading panel, then the first scene.
public class StartTests
{
    [Fact]
    public void FirstStartOpensTheTutorialStageAndLaterStartsOpenHome()
    {
        string first = PlayerRun.Run("wait 10;screen");
        Assert.Contains("Scene loaded CGameSceneLoading", first);
        Assert.Contains("(Text)Stage text=\"Tutorial\"", first);
        Assert.Contains("Panel_LanguageChoice", first);
        Assert.DoesNotContain("[error]", first);
        Assert.DoesNotContain("[exception]", first);

        string home = PlayerRun.Run("wait 10;screen", PlayerRun.NewData(Saves.Player(coins: 150)));
        Assert.Contains("Scene loaded CHomeSceneLoading", home);
        // The 150 coins written into the save must come back as the coin text.
        Assert.Contains("(Text)Coin text=\"150\"", home);
        Assert.Contains("Home_Stage [button]", home);
        Assert.DoesNotContain("Panel_LanguageChoice", home);
        Assert.DoesNotContain("[error]", home);
    }
}
