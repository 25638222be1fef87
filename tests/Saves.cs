// PlayerPrefs files of a player who has finished the tutorial, for runs that start at Home.
public static class Saves
{
    public static string Player(int coins = 150, string stages = "3,0,1,0|4,0,0,0|", int language = 0) =>
        "FirstLogin=False\nUserID=0\nAccountType=0\nLastStageSelected=4\nStageUnlocked=1\nDevice=iOS\nToken=\n" +
        "Music_CurSlected=0\nMusic_Own=0,1,2\nCoin=" + coins + "\nFirstPlayTutorial=0\nStagePlayed=" + stages +
        "\nSettingMusic=1\nSettingSound=1\nSettingLanguage=" + language + "\n";
}
