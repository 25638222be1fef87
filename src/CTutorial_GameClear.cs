/*
 * A mediator for the tutorial clear panel. The constructor names the panel and subscribes to
 * language changes. InitComponent wires the Play button. Open brings the panel to the front, plays
 * the clear sound and sends an analytics event. Clicking Play runs the optional callback and then
 * loads the home scene.
 */
using UnityEngine;


public class CTutorial_GameClear : BaseMediator
{
    private ButtonUI m_ButtonPlay;


    public System.Action OnPlayClick;   
    public CTutorial_GameClear()
    {
        PanelName = "Panel_TutorialGameClear";
        // The handler stays attached to this static event until DestroyAll removes it.
        CLanguageChoiceMediator.OnLanguageChanged += OnLanguageChanged;
    }

    protected override void InitComponent()
    {
        base.InitComponent();
        m_ButtonPlay = panel.GetElementBase("(Button)Play") as ButtonUI;   
        m_ButtonPlay.SetClickDelegate(OnButtonPlay_Click);
        OnChangeLangauge();

    }


    public override void Open()
    {
        base.Open();
        // Making the panel the last sibling draws it above the other UI under the same parent.
        this.panel.rectTransform.SetAsLastSibling();

        Singleton<CSoundManager>.Instance.PlaySound("10_clear");
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_Tutorial_Clear);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void DestroyAll()
    {
        base.DestroyAll();
        CLanguageChoiceMediator.OnLanguageChanged -= OnLanguageChanged;
    }



    void OnButtonPlay_Click()
    {

        // The optional callback runs before the home scene load starts. The null check skips it
        // when none is assigned.
        if (OnPlayClick != null)
            OnPlayClick();
        
        Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.HOME);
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
