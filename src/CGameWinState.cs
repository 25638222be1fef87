/*
 * Handles a won run: after a short delay and a zoom transition it shows either the tutorial clear
 * screen or the lucky-chance panel. Closing the lucky-chance panel leads to a second transition,
 * the game-clear panel and saving of the rewards, so SaveWinData runs only on the non-tutorial
 * path.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CGameWinState : CGamePlayBaseState
{
    private CLuckyChanceMediator luckyChanceMediator = null;

    public CGameWinState()
    {
    }

    public override void Dispose()
    {
    }

    public override void Enter(params object[] args)
    {
        // A hard clear ends at the final goal, so the progress bar is forced to full.
        if (Singleton<CStageManager>.Instance.curStageType == eStageClearType.Hard)
        {
            var gameScreen = (CGameSceneMediator) Driver.Instance.uiManager.GetMediator("Panel_Game");
            gameScreen.SetPercent(1);
        }

        Driver.Instance.StartCoroutine(ShowDialog());
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
    }

    IEnumerator ShowDialog()
    {
        yield return new WaitForSeconds(0.5f);

        Singleton<CWindowManager>.Instance.SwitchingZoomIn(true, () =>
        {
            // Finishing the tutorial clears the first-play flag and saves it at once.
            if (Singleton<CTutorialManager>.Instance.inTutorial)
            {
                Singleton<CTutorialManager>.Instance.tutorialGameClearMediator.Open();
                Singleton<CSoundManager>.Instance.StopAllMusic();
                Singleton<CPlayerData>.Instance.gameData.bFirstPlayTutorial = false;
                Singleton<CPlayerData>.Instance.SaveData();
            }
            else
            {
                luckyChanceMediator = ((CLuckyChanceMediator) Driver.Instance.uiManager.GetMediator("Panel_LuckyChance"));
                luckyChanceMediator.Open();
                // The handler unsubscribes itself when called so repeated wins do not stack
                // handlers.
                luckyChanceMediator.OnExitClick += OnHideLuckyChance;
            }
        });
    }

    void OnHideLuckyChance()
    {
        luckyChanceMediator.OnExitClick -= OnHideLuckyChance;
        Singleton<CSoundManager>.Instance.StopAllMusic();

        Singleton<CWindowManager>.Instance.SwitchingZoomIn(true, () =>
        {
            Driver.Instance.uiManager.GetMediator("Panel_GameClear").Open();
            SaveWinData();
        });
    }

    void SaveWinData()
    {
        // Compares tiers by enum order, so the stored best tier only rises; a rise also records
        // this stage as the last one given a medal.
        if (Singleton<CStageManager>.Instance.curStageType > Singleton<CStageManager>.Instance.playingStageData.eMaxClearType)
        {
            Singleton<CStageManager>.Instance.playingStageData.eMaxClearType = Singleton<CStageManager>.Instance.curStageType;
            Singleton<CWorld>.Instance.iLastStageHaveMedal = (int)Singleton<CStageManager>.Instance.curStage.id;
        }

        // Run coins move into the saved total and the run counter is reset so they cannot be added
        // twice.
        Singleton<CPlayerData>.Instance.gameData.iCoin += Singleton<CStageManager>.Instance.iCoinCollect;
        Singleton<CStageManager>.Instance.iCoinCollect = 0;

        // Reward by tier: Easy 2, Medium 5, Hard 10 funi. AddFuni saves player data afterwards,
        // which also persists the coin total added above.
        switch (Singleton<CStageManager>.Instance.curStageType)
        {
            case eStageClearType.Easy:
                Singleton<CStageManager>.Instance.AddFuni(2);
                break;
            case eStageClearType.Medium:
                Singleton<CStageManager>.Instance.AddFuni(5);
                break;
            case eStageClearType.Hard:
                Singleton<CStageManager>.Instance.AddFuni(10);
                break;
        }
    }
}
