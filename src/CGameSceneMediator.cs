/*
 * Drives the in-game HUD: it binds the pause, resume and home buttons, the coin, stage, percent
 * and challenge texts, the difficulty badges and the tap-to-start images, then offers setters that
 * gameplay code calls as play goes on. Pausing and resuming set Time.timeScale to 0 and 1, and the
 * home button reads that same value to ignore clicks while paused. Language switching is
 * re-applied whenever the static language event fires; the constructor subscribes and DestroyAll
 * unsubscribes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CGameSceneMediator : BaseMediator {
    private ButtonUI m_ButtonPause;
    private ButtonUI m_ButtonResume;
    private ButtonUI m_ButtonHome;
    private TextUI m_TextPercent;
    private TextUI m_TextCoin;
    private TextUI m_TextStage;
    private TextUI m_TextChallenge;
    private ImageUI m_ImageTabJP;
    private ImageUI m_ImageTabEn;
    private ImageUI m_ImageEasy;
    private ImageUI m_ImageMedium;
    private ImageUI m_ImageHard;
    private TextUI m_TextChallenge_EN;

    private RectTransform m_BalloonRoot;
    private Toggle m_Auto;

    /// <summary>
    /// Next progress threshold for the percent effect; SetPercent raises it by 0.1 each time it is
    /// reached.
    /// </summary>
    float next = 0.1f;

    public CGameSceneMediator() : base() {
        PanelName = "Panel_Game";
        // The event is static, so it keeps this mediator referenced until DestroyAll unsubscribes.
        CLanguageChoiceMediator.OnLanguageChanged += OnLanguageChanged;
    }


    protected override void InitComponent() {
        base.InitComponent();
        m_ButtonPause = panel.GetElementBase("(Button)Pause") as ButtonUI;
        m_ButtonPause.SetClickDelegate(OnPause_Click);
        m_ButtonPause.sSoundName = "20_pause";

        m_ButtonResume = panel.GetElementBase("(Button)Resume") as ButtonUI;
        m_ButtonResume.SetClickDelegate(OnResume_Click);
        m_ButtonHome = panel.GetElementBase("(Button)Home") as ButtonUI;
        m_ButtonHome.SetClickDelegate(OnButtonHome_Click);

        m_TextPercent = panel.GetElementBase("(Text)Percent") as TextUI;
        m_TextCoin = panel.GetElementBase("(Text)Coin") as TextUI;
        m_TextStage = panel.GetElementBase("(Text)Stage") as TextUI;
        m_TextChallenge = panel.GetElementBase("(Text)Challenge") as TextUI;
        m_ImageEasy = panel.GetElementBase("(Image)Level_Easy") as ImageUI;
        m_ImageMedium = panel.GetElementBase("(Image)Level_Medium") as ImageUI;
        m_ImageHard = panel.GetElementBase("(Image)Level_Hard") as ImageUI;

        m_ImageTabJP = panel.GetElementBase("(Image)TabToStart_JP") as ImageUI;
        m_ImageTabEn = panel.GetElementBase("(Image)TabToStart_EN") as ImageUI;

        m_TextChallenge_EN = panel.GetElementBase("(Text)Challenge_EN") as TextUI;

        m_BalloonRoot = Panelobj.transform.Find("Root/Balloon").GetComponent<RectTransform>();

        DefaultSwitchLanguage();
        m_TextCoin.Content = Singleton<CPlayerData>.Instance.gameData.iCoin.ToString();

        SetStage(Singleton<CStageManager>.Instance.curStage.sName);

        // Tutorial stages hide the percent, difficulty badges and coin display.
        if (Singleton<CStageManager>.Instance.curStage.iTutorialID > 0) {
            SetTutorial();
        }

        // Example: vCameraPos.x = 2 and vStartPos (5, 1, 0) give (3, 0.5, 0); on a 3:2 screen the
        // offset drops to 1.2, giving (3.8, 0.5, 0).
        float moveXCameraOnPc = Singleton<CStageManager>.Instance.curStage.vCameraPos.x;
        if (Utility.IsAsPect3_2()) {
            moveXCameraOnPc -= 0.8f;
        }
        SetBalloonPos(Singleton<CStageManager>.Instance.curStage.vStartPos - Vector3.right * moveXCameraOnPc - Vector3.up * 0.5f);

        m_ButtonResume.SetActive(false);

        SetStageClearType(eStageClearType.Easy);

        // Applies a ToogleTabToStart(false) request that arrived before the images were bound.
        if (m_bHideWait) {
            m_ImageTabEn.SetActive(false);
            m_ImageTabJP.SetActive(false);
            m_bHideWait = false;
        }

        // On tutorial stages the home button appears only once the first-play tutorial flag is
        // cleared; on every other stage it is hidden.
        if (Singleton<CStageManager>.Instance.curStage.iTutorialID > 0) {
            m_ButtonHome.SetActive(!Singleton<CPlayerData>.Instance.gameData.bFirstPlayTutorial);
        } else {
            m_ButtonHome.SetActive(false);
        }
    }

    protected override void OnLoadPanelDone() {
        base.OnLoadPanelDone();
        RefreshChallenge();
    }

    public override void Open() {
        base.Open();
        // The toggle is looked up on the first Open only and kept hidden; IsAuto reads it, so it
        // needs Open to have run.
        if (m_Auto == null) {
            m_Auto = panel.rectTransform.Find("Root/(Toggle)Auto").GetComponent<Toggle>();
            m_Auto.gameObject.SetActive(false);
        }
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Play);
    }


    public override void DestroyAll() {
        base.DestroyAll();
        CLanguageChoiceMediator.OnLanguageChanged -= OnLanguageChanged;
    }

    void OnButtonHome_Click() {
        // A timeScale below 1 means the game is paused, so leaving is refused until resume.
        if (Time.timeScale < 1) {
            return;
        }
        // bExiting stays true through the zoom transition and is cleared only in the callback,
        // after the home scene load is started.
        Singleton<CWorld>.Instance.bExiting = true;
        Singleton<CWindowManager>.Instance.SwitchingZoomIn(true, () => {
            Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.HOME);
            Singleton<CWorld>.Instance.bExiting = false;
        });
    }

    void OnResume_Click() {
        m_ButtonResume.SetActive(false);
        Time.timeScale = 1;
    }


    void OnPause_Click() {
        // Ignored once the egg has died or while time is already stopped, so the analytics event
        // fires once per actual pause.
        if (Singleton<CGamePlayController>.Instance.egg.eState == eBallState.Die) {
            return;
        }
        if (Time.timeScale == 0) {
            return;
        }
        m_ButtonResume.SetActive(true);
        Time.timeScale = 0;
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Puase);
    }
    private void OnToggleAuto() {
        Driver.Instance.auto = IsAuto();
    }

    /// <summary>
    /// Hides the resume button without touching Time.timeScale.
    /// </summary>
    public void CheckAndHideResume() {
        if (m_ButtonResume.Button.gameObject.activeInHierarchy) {
            m_ButtonResume.SetActive(false);
        }
    }

    public void RefreshCoin() {
        // Parses the shown value to detect a gain: shown "10" with iCoin 15 plays FX_03 on the
        // coin text, then the text becomes "15"; no change or a drop updates the text silently.
        if (Singleton<CPlayerData>.Instance.gameData.iCoin > int.Parse(m_TextCoin.Content)) {
            Singleton<CEffectManager>.Instance.Create("FX_03", Vector3.zero, 2, m_TextCoin.rectTransform);
        }
        m_TextCoin.Content = Singleton<CPlayerData>.Instance.gameData.iCoin.ToString();
    }

    /// <summary>
    /// All three badges are hidden first, so at most one is visible afterwards; only Medium and
    /// Hard play the change sound.
    /// </summary>
    public void SetStageClearType(eStageClearType type) {
        m_ImageEasy.SetActive(false);
        m_ImageHard.SetActive(false);
        m_ImageMedium.SetActive(false);
        switch (type) {
            case eStageClearType.Easy: m_ImageEasy.SetActive(true); break;
            case eStageClearType.Medium: m_ImageMedium.SetActive(true); Singleton<CSoundManager>.Instance.PlaySound("16_changelevel"); break;
            case eStageClearType.Hard: m_ImageHard.SetActive(true); Singleton<CSoundManager>.Instance.PlaySound("16_changelevel"); break;
        }
    }

    public void SetTutorial() {
        m_TextPercent.SetActive(false);
        m_ImageEasy.SetActive(false);
        m_ImageMedium.SetActive(false);
        m_ImageHard.SetActive(false);
        m_TextCoin.Text.transform.parent.gameObject.SetActive(false);
    }

    public void SetBalloonPos(Vector3 worldPos) {
        m_BalloonRoot.position = worldPos;
    }

    public void HideBallon() {
        m_BalloonRoot.gameObject.SetActive(false);
    }

    public void SetStage(string stage) {
        m_TextStage.Content = stage;
    }

    /// <summary>
    /// Set when a hide request comes before InitComponent has bound the images; cleared there once
    /// applied.
    /// </summary>
    bool m_bHideWait;

    public void ToogleTabToStart(bool b) {
        if (b) {
            // English shows the EN image, any other language the JP one.
            if (CWorld.eLanguage == eLanguageType.English) {
                m_ImageTabEn.SetActive(b);
            } else {
                m_ImageTabJP.SetActive(b);
            }
        } else {
            // A null EN image means the panel isn't bound yet, so hiding is deferred through
            // m_bHideWait.
            if (m_ImageTabEn == null) {
                m_bHideWait = true;
            } else {
                m_ImageTabEn.SetActive(b);
                m_ImageTabJP.SetActive(b);
            }
        }
    }

    public void SetPercent(float percent) {
        // The cast truncates: 0.257 shows "25%", 0.999 shows "99%".
        m_TextPercent.Content = ((int)(percent * 100)) + "%";
        // At most one effect per call: with next at 0.1, a call with 0.35 fires once and moves
        // next to 0.2, so later calls keep firing until next passes the percent.
        if (percent >= next) {
            Singleton<CEffectManager>.Instance.Create("FX_Percent", Vector3.zero, 1.5f, m_TextPercent.rectTransform);
            next += 0.1f;
        }
    }

    public bool IsAuto() {
        return m_Auto.isOn;
    }

    public void RefreshChallenge() {
        if(m_TextChallenge == null) {
            return;
        }
        // The raw count goes to the default text and Utility.FormatChallenge's form to the English
        // one.
        int c = Singleton<CStageManager>.Instance.playingStageData.iChallenge;
        m_TextChallenge.Content = c.ToString();
        m_TextChallenge_EN.Content = Utility.FormatChallenge(c);
    }
    private void OnLanguageChanged() {
        DefaultSwitchLanguage();
    }
}
