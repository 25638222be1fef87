/*
 * Runs the music shop panel: one item per entry in Constants.MUSIC_NAME_DISPLAY, success and
 * not-enough-coins popups, and two rewarded-video buttons that grant coins. Both ad buttons share
 * one 300-second cooldown measured from LastTimeClickAd, which is persisted in PlayerPrefs;
 * CheckButtonViewAd, Update and the ad's second callback keep their interactable state in step
 * with that cooldown and with whether a video is loaded. While a popup is open the items' selected
 * effects are off, and closing it turns them back on. Coin changes are pushed to this panel's
 * label and to the home panel's.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CHomeMusicMediator : BaseMediator {
    private ImageUI m_ImageBuyMusicSuccess;
    private ImageUI m_ImageBuyMusicNotEnough;
    private ButtonUI m_ButtonViewAd;
    private ButtonUI m_ButtonExit;
    private ButtonUI m_ButtonExitBuyMusicSuccess;
    private ButtonUI m_ButtonExitBuyMusicNotEnough;
    private ButtonUI m_BuyMusicNotEnough_ButtonViewAd;
    private TextUI m_TextCoin;
    private TextUI m_BuyMusicSuccess_TextName_JP;
    private TextUI m_BuyMusicSuccess_TextName_EN;

    private Dictionary<int, CHomeMusicComponent> m_MusicComponents;


    private CDynamicComponent m_pMusicComponent;


    /// <summary>
    /// Read and cleared when the success popup closes, after playing that item's open effect.
    /// </summary>
    public static CHomeMusicComponent Buyed = null;

    /// <summary>
    /// Null until first read, so PlayerPrefs is read at most once; the setter writes through on
    /// every assignment.
    /// </summary>
    private System.DateTime? _LastTimeClickAd;
    public System.DateTime LastTimeClickAd {
        get {
            if (_LastTimeClickAd == null) {
                string st = PlayerPrefs.GetString("LastTimeClickAd", string.Empty);
                if (string.IsNullOrEmpty(st)) {
                    // With no saved value a fixed past default is used, so the cooldown counts as
                    // expired and the ad is available at once.
                    _LastTimeClickAd = new System.DateTime(2000, 1, 1, 0, 0, 0);
                } else {
                    _LastTimeClickAd = System.DateTime.Parse(st);
                }
            }
            return _LastTimeClickAd.Value;
        }
        set {
            _LastTimeClickAd = value;
            PlayerPrefs.SetString("LastTimeClickAd", _LastTimeClickAd.ToString());
        }
    }

    public bool CanViewAd {
        get {
            // Example: a click saved at 10:00:00 keeps this false until 10:05:00, when 300 seconds
            // have passed.
            return (System.DateTime.Now - LastTimeClickAd).TotalSeconds >= 300;
        }
    }

    public CHomeMusicMediator() : base() {
        PanelName = "Panel_BuyMusic";
        // Subscribes to the settings panel's static event; DestroyAll removes it.
        CHomeSettingMediator.OnLanguageChanged += OnLanguageChanged;
    }

    protected override void InitComponent() {
        base.InitComponent();

        m_ImageBuyMusicSuccess = panel.GetElementBase("(Image)BuyMusicSuccess") as ImageUI;
        m_ImageBuyMusicNotEnough = panel.GetElementBase("(Image)BuyMusicNotEnough") as ImageUI;

        m_ButtonViewAd = panel.GetElementBase("(Button)ViewAd") as ButtonUI;
        m_ButtonViewAd.SetClickDelegate(OnButtonViewAdClick);
        m_ButtonExit = panel.GetElementBase("(Button)Exit") as ButtonUI;
        m_ButtonExit.SetClickDelegate(OnButtonExitClick);
        m_ButtonExitBuyMusicSuccess = panel.GetElementBase("(Button)ExitBuyMusicSuccess") as ButtonUI;
        m_ButtonExitBuyMusicSuccess.SetClickDelegate(OnButtonExitBuyMusicSuccessClick);
        m_ButtonExitBuyMusicNotEnough = panel.GetElementBase("(Button)ExitBuyMusicNotEnough") as ButtonUI;
        m_ButtonExitBuyMusicNotEnough.SetClickDelegate(OnButtonExitBuyMusicNotEnoughClick);
        m_BuyMusicNotEnough_ButtonViewAd = panel.GetElementBase("(Button)ViewAd (1)") as ButtonUI;
        m_BuyMusicNotEnough_ButtonViewAd.SetClickDelegate(OnButtonViewAdNotEnoughClick);

        m_BuyMusicSuccess_TextName_JP = panel.GetElementBase("(Text)Name_JP") as TextUI;
        m_BuyMusicSuccess_TextName_EN = panel.GetElementBase("(Text)Name_EN") as TextUI;
        m_TextCoin = panel.GetElementBase("(Text)Coin") as TextUI;

        InitDynamicComponent();
        DefaultSwitchLanguage();

        RefreshCoin();
        m_ImageBuyMusicSuccess.SetActive(false);
        m_ImageBuyMusicNotEnough.SetActive(false);

        // Both load and failure re-check the ad buttons, so they change as soon as the ad state
        // does.
        Singleton<CAdManager>.Instance.OnRewardBasedVideoLoaded += CheckButtonViewAd;
        Singleton<CAdManager>.Instance.OnRewardBasedVideoFail += CheckButtonViewAd;

        // Parented to the success popup at init, so it is shown along with that popup.
        Singleton<CEffectManager>.Instance.Create("FX_BuyMusic_Success", Vector3.up * -31f, -1, m_ImageBuyMusicSuccess.rectTransform);
    }

    protected override void OnLoadPanelDone() {
        base.OnLoadPanelDone();
    }

    public override void DestroyAll() {
        base.DestroyAll();
        CHomeSettingMediator.OnLanguageChanged -= OnLanguageChanged;
        Singleton<CAdManager>.Instance.OnRewardBasedVideoLoaded -= CheckButtonViewAd;
        Singleton<CAdManager>.Instance.OnRewardBasedVideoFail -= CheckButtonViewAd;
    }

    public override void Update() {
        // Only enables; disabling happens in ViewAd and CheckButtonViewAd. Checking every frame
        // brings the buttons back once the cooldown ends even without an ad event.
        if (CanViewAd && Singleton<CAdManager>.Instance.IsLoadedBasedVideo() && !m_ButtonViewAd.Button.interactable) {
            m_ButtonViewAd.Button.interactable = true;
        }
        if (CanViewAd && Singleton<CAdManager>.Instance.IsLoadedBasedVideo() && !m_BuyMusicNotEnough_ButtonViewAd.Button.interactable) {
            m_BuyMusicNotEnough_ButtonViewAd.Button.interactable = true;
        }
    }

    public void ShowBuyMusicSuccess(int index) {
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Home_Music_HasCoin);
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Home_Music_BuySuccess);
        Singleton<CSoundManager>.Instance.PlaySound("21_getmusic");
        m_ImageBuyMusicSuccess.SetActive(true);
        // Both labels get the same display name; index must fall within MUSIC_NAME_DISPLAY,
        // matching the keys built in InitDynamicComponent.
        m_BuyMusicSuccess_TextName_JP.Content = Constants.MUSIC_NAME_DISPLAY[index];
        m_BuyMusicSuccess_TextName_EN.Content = Constants.MUSIC_NAME_DISPLAY[index];
        // Selected effects are switched off while the popup covers the list; the exit handlers
        // switch them back on.
        foreach (var item in m_MusicComponents) {
            item.Value.ToogleSelectedEffect(false);
        }
    }

    public void ShowBuyMusicFail() {
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Home_Music_NotEnough);
        Singleton<CSoundManager>.Instance.PlaySound("22_nocoin");
        m_ImageBuyMusicNotEnough.SetActive(true);
        foreach (var item in m_MusicComponents) {
            item.Value.ToogleSelectedEffect(false);
        }
    }

    public void Refresh() {
        foreach (var item in m_MusicComponents) {
            item.Value.Refresh();
        }
    }

    public void RefreshCoin() {
        m_TextCoin.Content = Singleton<CPlayerData>.Instance.gameData.iCoin.ToString();
    }

    public override void Open() {
        base.Open();
        Refresh();
        CheckButtonViewAd();
    }

    void OnButtonViewAdClick() {
        ViewAd(null);
    }

    void OnButtonExitClick() {
        Close();
        Driver.Instance.uiManager.GetMediator("Panel_Home").Open();
    }

    void OnButtonExitBuyMusicSuccessClick() {
        m_ImageBuyMusicSuccess.SetActive(false);
        if (Buyed != null) {
            Buyed.PlayOpenEffect();
            Buyed = null;
        }

        foreach (var item in m_MusicComponents) {
            item.Value.ToogleSelectedEffect(true);
        }

        // Refreshes this label and the home panel's; the cast requires Panel_Home to be a
        // CHomeSceneMediator.
        RefreshCoin();
        ((CHomeSceneMediator)Driver.Instance.uiManager.GetMediator("Panel_Home")).RefreshCoin();
    }

    void OnButtonExitBuyMusicNotEnoughClick() {
        m_ImageBuyMusicNotEnough.SetActive(false);
        foreach (var item in m_MusicComponents) {
            item.Value.ToogleSelectedEffect(true);
        }
    }

    void OnButtonViewAdNotEnoughClick() {
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Home_Music_Ad);
        // The second ad callback closes the not-enough popup through the same handler its exit
        // button uses.
        ViewAd(() => { OnButtonExitBuyMusicNotEnoughClick(); });
    }

    private void OnLanguageChanged() {
        DefaultSwitchLanguage();
    }

    private void ViewAd(System.Action callback) {
        // Shared by both callbacks: the reward callback sets it, so the second callback plays the
        // coin effect only when a reward came before it.
        bool b = false;
        Singleton<CAdManager>.Instance.ShowRewardBasedVideo(() => {
            // Each reward adds 5 coins and saves at once: 12 coins become 17, shown on both
            // panels.
            Singleton<CPlayerData>.Instance.gameData.iCoin += 5;
            Singleton<CPlayerData>.Instance.SaveData();
            RefreshCoin();
            b = true;
            ((CHomeSceneMediator)Driver.Instance.uiManager.GetMediator("Panel_Home")).RefreshCoin();
        }, () => {
            if (callback != null)
                callback();

            if (b) {
                Singleton<CEffectManager>.Instance.Create("FX_03", Vector3.zero, 2, m_TextCoin.rectTransform);
            }

            // Stamping the time starts the 300-second cooldown; both buttons stay disabled until
            // Update or CheckButtonViewAd re-enables them.
            LastTimeClickAd = System.DateTime.Now;
            m_ButtonViewAd.Button.interactable = false;
            m_BuyMusicNotEnough_ButtonViewAd.Button.interactable = false;
        });
    }

    private void CheckButtonViewAd() {
        // Returns if the panel's buttons aren't bound yet.
        if (m_ButtonViewAd == null || m_ButtonViewAd.Button == null) {
            return;
        }
        if (Singleton<CAdManager>.Instance.IsLoadedBasedVideo() && CanViewAd) {
            m_ButtonViewAd.Button.interactable = true;
            m_BuyMusicNotEnough_ButtonViewAd.Button.interactable = true;
        } else {
            m_ButtonViewAd.Button.interactable = false;
            m_BuyMusicNotEnough_ButtonViewAd.Button.interactable = false;
            // A new video is requested only once the cooldown is over, so no request is made while
            // the buttons are cooling down.
            if (CanViewAd) {
                Singleton<CAdManager>.Instance.RequestRewardBasedVideo();
            }
        }
    }

    private void InitDynamicComponent() {
        m_MusicComponents = new Dictionary<int, CHomeMusicComponent>();
        m_pMusicComponent = panel.GetElementBase("(DynamicComponent)Musics") as CDynamicComponent;
        
        // Items are keyed 0..n-1 in MUSIC_NAME_DISPLAY order, so one index is valid for both that
        // array and this dictionary.
        for (int i = 0; i < Constants.MUSIC_NAME_DISPLAY.Length; i++) {
            var itemPanel = m_pMusicComponent.AddItem(Component_Name.Home_Music);
            var item = new CHomeMusicComponent(i, itemPanel);
            m_MusicComponents[i] = item;
        }
    }
}
