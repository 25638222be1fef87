/*
 * After a loss, waits one second and opens the game-over window. From the fifth loss on, an
 * interstitial ad is tried first.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 输掉状态
/// </summary>
public class CGameLoseState : CGamePlayBaseState
{
    /// <summary>
    /// Static, so the loss count carries across runs and state instances; it resets only when an ad
    /// is shown.
    /// </summary>
    static int iDie = 0;
    public CGameLoseState()
    {
    }

    public override void Dispose()
    {
    }

    public override void Enter(params object[] args)
    {
        Driver.Instance.StartCoroutine(ShowDieDialog());
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
    }

    IEnumerator ShowDieDialog()
    {
        yield return new WaitForSeconds(1.0f);
        iDie++;
        // Losses 1 to 4 open the dialog directly. From the 5th, a loaded ad shows and the dialog
        // opens in its callback; if none is loaded, one is requested and the next loss tries
        // again.
        if (iDie >= 5)
        {
            Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Play_Interstitial);
            if (Singleton<CAdManager>.Instance.IsLoadedInterstitial())
            {
                Singleton<CAdManager>.Instance.ShowInterstitial(() =>
                {
                    OpenDieDialog();
                    Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Play_Interstitial_succsess);
                });
                iDie = 0;
            }
            else
            {
                Singleton<CAdManager>.Instance.RequestInterstitial();
                OpenDieDialog();
            }
        }
        else
        {
            OpenDieDialog();
        }

    }

    /// <summary>
    /// After the zoom-in transition, opens the tutorial's game-over window during the tutorial and
    /// the regular panel otherwise.
    /// </summary>
    void OpenDieDialog()
    {

        Singleton<CWindowManager>.Instance.SwitchingZoomIn(true, () =>
        {

            if (Singleton<CTutorialManager>.Instance.inTutorial)
            {
                Singleton<CTutorialManager>.Instance.tutorialGameOverMediator.Open();
            }
            else
            {
                Driver.Instance.uiManager.GetMediator("Panel_GameOver").Open();
            }
        });
    }
}
