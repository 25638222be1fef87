/*
 * Shows the language choice panel, where each of two buttons stores English or Japanese through
 * CPlayerData and then raises this class's static OnLanguageChanged event. Open moves the panel to
 * the last sibling, so it draws above the other panels under the same parent.
 */
using UnityEngine;

public class CLanguageChoiceMediator : BaseMediator
{
    #region Delegate

    /// <summary>
    /// Separate from CHomeSettingMediator.OnLanguageChanged, so listeners must subscribe here to
    /// hear choices made on this panel.
    /// </summary>
    public static System.Action OnLanguageChanged;

    #endregion Delegate

    #region Variable
    ButtonUI m_ButtonEN;
    ButtonUI m_ButtonJP;

    #endregion

    public CLanguageChoiceMediator() : base()
    {
        PanelName = "Panel_LanguageChoice";
    }

    protected override void InitComponent()
    {
        base.InitComponent();

        m_ButtonEN = (panel.GetElementBase("(Button)English") as ButtonUI);
        m_ButtonEN.SetClickDelegate(OnButtonEnglish_Click);

        m_ButtonJP = (panel.GetElementBase("(Button)Japanese") as ButtonUI);
        m_ButtonJP.SetClickDelegate(OnButtonJapanese_Click);
    }

    public override void Open()
    {
        base.Open();

        panel.rectTransform.SetAsLastSibling();
    }

    public override void Update()
    {
        base.Update();
    }

    #region Button Click

    void OnButtonEnglish_Click()
    {
        Singleton<CPlayerData>.Instance.SetLanguage(eLanguageType.English);
    
        if(OnLanguageChanged != null)
            OnLanguageChanged();
    }

    void OnButtonJapanese_Click()
    {
        Singleton<CPlayerData>.Instance.SetLanguage(eLanguageType.Japanese);

        if(OnLanguageChanged != null)
            OnLanguageChanged();
    }

    #endregion
}
