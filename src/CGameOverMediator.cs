/*
 * Drives the game-over panel, which shows the stage name, progress percent and challenge count. It
 * offers home, retry, and a continue that is paid for by watching a rewarded video. The continue
 * button is interactable only while CAdManager reports a loaded video. CheckButtonViewAd checks
 * this again on Open and whenever the ad manager raises its loaded or fail events, which
 * InitComponent subscribes to and DestroyAll unsubscribes from.
 */
using UnityEngine;
using UnityEngine.UI;

public class CGameOverMediator : BaseMediator
{
    private ButtonUI m_ButtonHome;
    private ButtonUI m_ButtonReplay;
    private ButtonUI m_ButtonShare;
    private ButtonUI m_ButtonContinue;
    private TextUI m_TextStage;
    private TextUI m_TextChallenge;
    private TextUI m_TextPercent;
    private TextUI m_TextChallenge_EN;

    private Transform m_WingRoot;
    private CGameObject m_wing;

    public CGameOverMediator()
    {
        PanelName = "Panel_GameOver";
    }

    protected override void InitComponent()
    {
        base.InitComponent();

        m_ButtonContinue = panel.GetElementBase("(Button)Continue") as ButtonUI;
        m_ButtonContinue.SetClickDelegate(OnButtonContinue_Click);

        m_ButtonReplay = panel.GetElementBase("(Button)Retry") as ButtonUI;
        m_ButtonReplay.SetClickDelegate(OnButtonReplay_Click);

        m_ButtonShare = panel.GetElementBase("(Button)Share") as ButtonUI;
        m_ButtonShare.SetClickDelegate(OnButtonShare_Click);
        m_ButtonShare.SetActive(false);

        m_ButtonHome = panel.GetElementBase("(Button)Home") as ButtonUI;
        m_ButtonHome.SetClickDelegate(OnButtonHome_Click);

        m_TextChallenge_EN = panel.GetElementBase("(Text)Challenge_EN") as TextUI;
        m_TextStage = panel.GetElementBase("(Text)Stage") as TextUI;
        m_TextChallenge = panel.GetElementBase("(Text)Challenge") as TextUI;
        m_TextPercent = panel.GetElementBase("(Text)Percent") as TextUI;

        OnChangeLangauge();
        m_WingRoot = Panelobj.transform.Find("Background/WingRoot");
        Utility.CreateWing(
            (go) =>
        {
            m_wing = go;
            m_wing.transform.SetParent(m_WingRoot, false);
        });

        // Both events lead to the same check, so the button follows the current load state
        // whichever way a request ends.
        Singleton<CAdManager>.Instance.OnRewardBasedVideoLoaded += CheckButtonViewAd;
        Singleton<CAdManager>.Instance.OnRewardBasedVideoFail += CheckButtonViewAd;
    }

    public override void Open()
    {
        base.Open();
        panel.rectTransform.SetAsLastSibling();
        RefreshData();

        Singleton<CSoundManager>.Instance.PlaySound("09_gameover");

        CheckButtonViewAd();

        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.GameOver);
    }

    public override void DestroyAll()
    {
        base.DestroyAll();

        if (m_wing != null)
            m_wing.DestroyObject(eObjectDestroyType.UnloadAll);
        m_wing = null;

        // Unsubscribing is needed because the ad manager singleton outlives this panel and would
        // otherwise keep calling the handler after the panel is destroyed.
        Singleton<CAdManager>.Instance.OnRewardBasedVideoLoaded -= CheckButtonViewAd;
        Singleton<CAdManager>.Instance.OnRewardBasedVideoFail -= CheckButtonViewAd;
    }

    private void OnButtonHome_Click()
    {
        Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.HOME);
    }

    private void OnButtonReplay_Click()
    {
        // Unlike the clear screen's replay, this asks the stage manager to reset for a replay
        // before reloading the game scene.
        Singleton<CStageManager>.Instance.Replay();
        Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.GAME);
    }

    private void OnButtonShare_Click()
    {
        string content, url, hashTag;
        Utility.GetStringForShare(out content, out url, out hashTag);

        Singleton<CShareManager>.Instance.ShareContent(content, url, hashTag, null);

        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.GameOver_share);
    }

    private void OnButtonContinue_Click()
    {
        // Sound effects are stopped before the video starts; music is left playing.
        Singleton<CSoundManager>.Instance.StopAllSound();
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.GameOver_ad);

        // Disabled at once so a second tap cannot request another video while this one is running.
        m_ButtonContinue.Button.interactable = false;

        bool viewAd = false;
        // viewAd is captured by both callbacks. The panel closes and play continues only if the
        // reward callback has set it by the time the second callback runs; otherwise the button
        // stays disabled until the next check.
        Singleton<CAdManager>.Instance.ShowRewardBasedVideo(
            ()=> {    // User get reward
                viewAd = true;
            }, 
            () =>
            {
                if (viewAd)
                {
                    Close();
                    Singleton<CGamePlayController>.Instance.Continue();
                }
            });
    }

    private void CheckButtonViewAd()
    {
        // Returns early when the widgets are not bound, for example if an ad event arrives before
        // InitComponent has found the button.
        if (m_ButtonContinue == null || m_ButtonContinue.Button == null)
        {
            return;
        }

        if (Singleton<CAdManager>.Instance.IsLoadedBasedVideo())
        {
            m_ButtonContinue.Button.interactable = true;
        }
        else
        {
            m_ButtonContinue.Button.interactable = false;
            // When no video is ready, the button is disabled and another load is requested; the
            // resulting loaded or fail event then calls back into this method.
            Singleton<CAdManager>.Instance.RequestRewardBasedVideo();
        }
    }

    protected override void OnChangeLangauge()
    {
        base.OnChangeLangauge();

        DefaultSwitchLanguage();
    }

    private void RefreshData()
    {
        m_TextStage.Content = Singleton<CStageManager>.Instance.curStage.sName;
        // Multiplying by 100 and casting truncates toward zero: 0.456 becomes 45.6 and then 45.
        m_TextPercent.Content = ((int)(Singleton<CStageManager>.Instance.fPecent * 100)).ToString();
        int myChallenge = Singleton<CStageManager>.Instance.playingStageData.iChallenge;
        m_TextChallenge.Content = myChallenge.ToString();
        m_TextChallenge_EN.Content = Utility.FormatChallenge(myChallenge);
    }
}
