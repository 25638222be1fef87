/*
 * A mediator for the tutorial game-over panel. InitComponent finds the Retry button, the two
 * challenge texts and the wing root, then requests a wing object. Open fills both texts from the
 * current stage's challenge number, plays the game-over sound and logs an event. Retry runs the
 * optional callback and reloads the game scene. DestroyAll unsubscribes and unloads the wing.
 */
using UnityEngine;

public class CTutorial_GameOver : BaseMediator
{
    private ButtonUI m_ButtonRetry;
    private TextUI m_TextChallenge;
    private TextUI m_TextChallenge_EN;

    private Transform m_WingRoot;
    private CGameObject m_wing;

    public System.Action OnRetryClick;


    public CTutorial_GameOver()
    {
        PanelName = "Panel_TutorialGameOver";
        CLanguageChoiceMediator.OnLanguageChanged += OnLanguageChanged;
    }

    protected override void InitComponent()
    {
        base.InitComponent();

        m_ButtonRetry = panel.GetElementBase("(Button)Retry") as ButtonUI;
        m_ButtonRetry.SetClickDelegate(OnButtonRetry_Click);
        m_TextChallenge = panel.GetElementBase("(Text)Challenge") as TextUI;
        m_TextChallenge_EN = panel.GetElementBase("(Text)Challenge_EN") as TextUI;

        m_WingRoot = Panelobj.transform.Find("Background/WingRoot");

        OnChangeLangauge();
        // The wing arrives through this callback, so m_wing is set only once it runs. Passing
        // false to SetParent keeps its local pose under WingRoot.
        Utility.CreateWing((go) =>
        {
            m_wing = go;
            m_wing.transform.SetParent(m_WingRoot,false);
        });
    }


    public override void Open()
    {
        base.Open();
        this.panel.rectTransform.SetAsLastSibling();



        // The number comes from the stage being played. For example, 3 shows "3" in the plain text
        // and the FormatChallenge result in the English text.
        int iChallenge = Singleton<CStageManager>.Instance.playingStageData.iChallenge;
        m_TextChallenge.Content = iChallenge.ToString();
        m_TextChallenge_EN.Content = Utility.FormatChallenge(iChallenge);

        Singleton<CSoundManager>.Instance.PlaySound("09_gameover");

        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_Tutorial_GameOver);
    }

    public override void Update()
    {
        base.Update();
    }
    public override void DestroyAll()
    {
        base.DestroyAll();
        CLanguageChoiceMediator.OnLanguageChanged -= OnLanguageChanged;
        // The wing, if it has arrived, is unloaded here and the field cleared, so the panel keeps no
        // reference to a destroyed object.
        if (m_wing != null)
            m_wing.DestroyObject(eObjectDestroyType.UnloadAll);
        m_wing = null;
    }
    void OnButtonRetry_Click()
    {
        if (OnRetryClick != null)
            OnRetryClick();
        Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.GAME);
    }
    protected override void OnChangeLangauge()
    {
        base.OnChangeLangauge();
        DefaultSwitchLanguage();
    }

    void OnLanguageChanged()
    {
        OnChangeLangauge();
    }

}
