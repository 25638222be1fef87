/*
 * Shows the home screen's background layer and lets other mediators switch it between the default
 * image and the settings image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CHomeBackgroundDefault : BaseMediator {
    private ImageUI m_Title;
    private ImageUI m_BgSetting;
    private ImageUI m_BgDefault;

    public CHomeBackgroundDefault() : base() {
        PanelName = "Panel_Home_BGDefault";
        m_eMediatorLayer = eMediatorLayer.Layer1;
    }


    protected override void InitComponent() {
        base.InitComponent();

        m_Title = panel.GetElementBase("(Image)Tittle") as ImageUI;
        m_BgDefault = panel.GetElementBase("(Image)Background_Default") as ImageUI;
        m_BgSetting = panel.GetElementBase("(Image)Background_Setting") as ImageUI;

        // Starts on the default image.
        ShowSetting(false);
    }


    protected override void OnLoadPanelDone() {
        base.OnLoadPanelDone();
    }

    public override void DestroyAll() {
        base.DestroyAll();
    }

    void OnButtonSettingClick() {
        
    }
    
    void OnButtonMusicClick() {

    }

    /// <summary>
    /// The two images are toggled as opposites: ShowSetting(true) shows the settings background and
    /// hides the default, false does the reverse.
    /// </summary>
    public void ShowSetting(bool b) {
        m_BgSetting.SetActive(b);
        m_BgDefault.SetActive(!b);
    }
}
