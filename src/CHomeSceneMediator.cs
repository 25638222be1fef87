/*
 * Builds the home screen: a horizontally scrolling list of stage items created from the stage CSV,
 * a coin label, and buttons that swap this panel for the settings or music panel. The list's width
 * and starting scroll offset are computed from the stage count and the last selected stage index.
 * DestroyAll removes the language subscription made in the constructor and disposes every stage
 * item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CHomeSceneMediator : BaseMediator {
    private Dictionary<uint, CHomeStageComponent> m_StageComponents;
    private CDynamicComponent m_pStageComponent;
    private ButtonUI m_ButtonSetting;
    private ButtonUI m_ButtonMusic;
    private TextUI m_TextCoin;
    private ImageUI m_LockWindow;
    private ButtonUI m_CloseLockWindow;
    private ScrollRect m_ScrollRect;

    public CHomeSceneMediator() : base() {
        PanelName = "Panel_Home";
        CHomeSettingMediator.OnLanguageChanged += OnLanguageChanged;
    }


    protected override void InitComponent() {
        base.InitComponent();

        m_ButtonSetting = panel.GetElementBase("(Button)Setting") as ButtonUI;
        m_ButtonSetting.SetClickDelegate(OnButtonSettingClick);

        m_ButtonMusic = panel.GetElementBase("(Button)Music") as ButtonUI;
        m_ButtonMusic.SetClickDelegate(OnButtonMusicClick);

        m_TextCoin = panel.GetElementBase("(Text)Coin") as TextUI;
        m_LockWindow = panel.GetElementBase("(Image)LockWindow") as ImageUI;
        m_CloseLockWindow = panel.GetElementBase("(Button)CloseLockWindow") as ButtonUI;
        m_CloseLockWindow.SetClickDelegate(OnButtonCloseLockWindow);

        RefreshCoin();
        DefaultSwitchLanguage();
        InitDynamicComponent();

        m_LockWindow.SetActive(false);
    }

    /// <summary>
    /// Also called by the music panel after ad rewards and purchases.
    /// </summary>
    public void RefreshCoin() {
        m_TextCoin.Content = Singleton<CPlayerData>.Instance.gameData.iCoin.ToString();
    }

    protected override void OnLoadPanelDone() {
        base.OnLoadPanelDone();
    }

    public override void DestroyAll() {
        base.DestroyAll();
        CHomeSettingMediator.OnLanguageChanged -= OnLanguageChanged;

        // Each stage item is disposed before the dictionary is cleared and set to null.
        foreach (var stage in m_StageComponents) {
            stage.Value.Dispose();
        }

        m_StageComponents.Clear();
        m_StageComponents = null;
    }

    public void ShowLockWindow() {
        m_LockWindow.SetActive(true);
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Home_Lock);
    }

    public override void Open() {
        base.Open();
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Home);
    }

    void OnButtonSettingClick() {
        Close();
        Driver.Instance.uiManager.GetMediator("Panel_Setting").Open();
        ((CHomeBackgroundDefault)Driver.Instance.uiManager.GetMediator("Panel_Home_BGDefault")).ShowSetting(true);
    }

    void OnButtonMusicClick() {
        Close();
        Driver.Instance.uiManager.GetMediator("Panel_BuyMusic").Open();
    }
    
    void OnButtonCloseLockWindow() {
        m_LockWindow.SetActive(false);
    }

    private void OnLanguageChanged() {
        DefaultSwitchLanguage();
    }

    void OnScrollRectChanged(Vector2 vector) {
        Debug.Log("OnScrollRectChanged");
    }
    private void InitDynamicComponent() {
        m_StageComponents = new Dictionary<uint, CHomeStageComponent>();
        m_pStageComponent = panel.GetElementBase("(DynamicComponent)Stages") as CDynamicComponent;
        m_ScrollRect = m_pStageComponent.rectTransform.parent.GetComponent<ScrollRect>();
        m_ScrollRect.gameObject.AddComponent<EventBeginDrag>();
        int index = 0;
        foreach (var setting in CSV.CSVStages.dataMap) {
            // Keys below 4 get no item; index counts only created items, so the first created one
            // gets 0.
            if (setting.Key < 4) continue;
            var stagePanel = m_pStageComponent.AddItem(Component_Name.Home_Stage);
            var stage = new CHomeStageComponent(setting.Value, stagePanel, index);
            m_StageComponents[setting.Key] = stage;
            index++;
        }
        Vector2 v2 = m_pStageComponent.rectTransform.sizeDelta;
        // Example: with 10 stage rows the list becomes (10 - 3) * 552 = 3864 wide.
        v2.x = ((CSV.CSVStages.dataMap.Count - 3) * 552);
        m_pStageComponent.rectTransform.sizeDelta = v2;

        v2 = m_pStageComponent.rectTransform.anchoredPosition;
        // Example: a last selected index of 4 gives x = 600, and 6 gives -(2 * 552) + 600 = -504,
        // one 552 step further left per index.
        v2.x = (-((Singleton<CWorld>.Instance.iLastStageIndexSlected - 4) * 552)) + 552 + 48;
        m_pStageComponent.rectTransform.anchoredPosition = v2;

    }
}
