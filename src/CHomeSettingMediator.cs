/*
 * Drives the settings panel on the home screen. It binds each button to a handler, toggles the
 * language, sound and music values stored in the CPlayerData singleton, and opens web pages for
 * terms, company, contact, privacy and other games. InitComponent must run first, because every
 * handler and RefreshSetting use the elements it looks up. Each toggle handler changes the stored
 * setting and then calls RefreshSetting, which mirrors the stored values onto the on/off and
 * language images. Web links go through OpenURL, which debounces taps, waits for an internet
 * check, and then runs the Open coroutine on the Driver to probe the address before handing it to
 * the webview manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CHomeSettingMediator : BaseMediator
{
    #region Define
    /// <summary>
    /// Format template where {0} takes ENPath or JPPath and {1} takes one of the page names below.
    /// </summary>
    const string URL = "https://webview.example/wv_html/{0}/{1}";
    const string ENPath = "en";
    const string JPPath = "jp";

    const string company = "company.html";
    const string contact = "contact.html?os={0}&version={1}";
    const string contactdone = "contact-done.html";
    const string games = "games.html";
    const string privacy = "privacy.html";
    const string terms = "terms.html";
    #endregion Define

    #region Delegate

    /// <summary>
    /// Static event raised after the language button switches languages, so listeners can refresh
    /// their text. It is a separate field from CLanguageChoiceMediator.OnLanguageChanged, so
    /// subscribers of one are not notified by the other.
    /// </summary>
    public static System.Action OnLanguageChanged;

    #endregion Delegate

    #region Variable
    ButtonUI m_BtnExit;
    ButtonUI m_BtnLangauge;
    ButtonUI m_BtnSound;
    ButtonUI m_BtnBGM;
    ButtonUI m_BtnTutorial;
    ButtonUI m_BtnTerms;
    ButtonUI m_BtnCompany;
    ButtonUI m_BtnInquires;
    ButtonUI m_BtnPolicy;
    ButtonUI m_BtnApp;

    ImageUI m_ImgSoundOff;
    ImageUI m_ImgSoundOn;
    ImageUI m_ImgBGMOn;
    ImageUI m_ImgBGMOff;

    ImageUI m_ImgLang_JP;
    ImageUI m_ImgLang_EN;

    /// <summary>
    /// Time.time of the last accepted web-link tap, which OpenURL uses to drop repeated taps.
    /// </summary>
    float m_fLastTimeClick;
    #endregion

    public CHomeSettingMediator() : base()
    {
        PanelName = "Panel_Setting";
    }

    /// <summary>
    /// Elements are looked up by their panel names. If a name is missing or has the wrong type, the
    /// as-cast yields null and the following SetClickDelegate call throws.
    /// </summary>
    protected override void InitComponent()
    {
        base.InitComponent();

        m_ImgSoundOff = (panel.GetElementBase("(Image)SoundOff") as ImageUI);
        m_ImgSoundOn = (panel.GetElementBase("(Image)SoundOn") as ImageUI);
        m_ImgBGMOn = (panel.GetElementBase("(Image)BGMOn") as ImageUI);
        m_ImgBGMOff = (panel.GetElementBase("(Image)BGMOff") as ImageUI);
        m_ImgLang_JP = (panel.GetElementBase("(Image)LangJP") as ImageUI);
        m_ImgLang_EN = (panel.GetElementBase("(Image)LangEN") as ImageUI);

        m_BtnExit = (panel.GetElementBase("(Button)Exit") as ButtonUI);
        m_BtnExit.SetClickDelegate(OnButtonExitClick);

        m_BtnLangauge = (panel.GetElementBase("(Button)Langauge") as ButtonUI);
        m_BtnLangauge.SetClickDelegate(OnButtonLangaugeClick);

        m_BtnSound = (panel.GetElementBase("(Button)Sound") as ButtonUI);
        m_BtnSound.SetClickDelegate(OnButtonSoundClick);

        m_BtnBGM = (panel.GetElementBase("(Button)BGM") as ButtonUI);
        m_BtnBGM.SetClickDelegate(OnButtonBGMClick);

        m_BtnTutorial = (panel.GetElementBase("(Button)Tutorial") as ButtonUI);
        m_BtnTutorial.SetClickDelegate(OnButtonTutorialClick);

        m_BtnTerms = (panel.GetElementBase("(Button)Terms") as ButtonUI);
        m_BtnTerms.SetClickDelegate(OnButtonTermsClick);

        m_BtnCompany = (panel.GetElementBase("(Button)Company") as ButtonUI);
        m_BtnCompany.SetClickDelegate(OnButtonCompanyClick);

        m_BtnInquires = (panel.GetElementBase("(Button)Inquires") as ButtonUI);
        m_BtnInquires.SetClickDelegate(OnButtonInquiresClick);

        m_BtnPolicy = (panel.GetElementBase("(Button)Policy") as ButtonUI);
        m_BtnPolicy.SetClickDelegate(OnButtonPolicyClick);

        m_BtnApp = ( panel.GetElementBase("(Button)Apps") as ButtonUI);
        m_BtnApp.SetClickDelegate(OnButtonAppClick);

        // The language-specific elements and then the toggle images are synced with the stored
        // settings before the panel is used.
        DefaultSwitchLanguage();

        RefreshSetting();
    }

    public override void Open()
    {
        base.Open();
    }

    protected override void OnLoadPanelDone()
    {
        base.OnLoadPanelDone();
    }

    public override void DestroyAll()
    {
        base.DestroyAll();
    }

    #region Button Click

    /// <summary>
    /// Closes this panel, reopens the home panel and tells the home background to leave its
    /// settings view. The cast requires that mediator to be a CHomeBackgroundDefault.
    /// </summary>
    private void OnButtonExitClick()
    {
        Close();
        Driver.Instance.uiManager.GetMediator("Panel_Home").Open();

        (Driver.Instance.uiManager.GetMediator("Panel_Home_BGDefault") as CHomeBackgroundDefault).ShowSetting(false);
    }

    /// <summary>
    /// Flips between the two languages: English becomes Japanese, and any other value becomes
    /// English.
    /// </summary>
    private void OnButtonLangaugeClick()
    {
        if(Singleton<CPlayerData>.Instance.localSetting.eLanguage == eLanguageType.English)
        {
            Singleton<CPlayerData>.Instance.SetLanguage(eLanguageType.Japanese);         
        }
        else
        {
            Singleton<CPlayerData>.Instance.SetLanguage(eLanguageType.English);     
        }

        // The new language is already stored before the images refresh, the language elements swap
        // and listeners are notified, so every listener reads the new value.
        RefreshSetting();

        DefaultSwitchLanguage();

        if(OnLanguageChanged != null)
            OnLanguageChanged();

        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_BGM_Sound_Language);
    }

    private void OnButtonSoundClick()
    {
        Singleton<CPlayerData>.Instance.ToogleSound();

        RefreshSetting();

        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_BGM_Sound_Language);
    }

    private void OnButtonBGMClick()
    {
        Singleton<CPlayerData>.Instance.ToogleMusic();

        RefreshSetting();

        // bMusic is read after the toggle, so playback follows the new value: off stops all music
        // and on restarts the home track.
        if(!Singleton<CPlayerData>.Instance.localSetting.bMusic)
        {
            Singleton<CSoundManager>.Instance.StopAllMusic();
        }
        else
        {
            Singleton<CSoundManager>.Instance.PlayMusic("game_home");
        }

        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_BGM_Sound_Language);
    }

    /// <summary>
    /// Logs the event, selects the tutorial stage and loads the game scene, which leaves the home
    /// screen.
    /// </summary>
    private void OnButtonTutorialClick()
    {
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_Tutorial);

        Singleton<CStageManager>.Instance.SetStage(CSceneManager.TUTORIAL_STAGE);

        Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.GAME);
    }

    private void OnButtonTermsClick()
    {
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_Term);

        // The language folder comes from CWorld.eLanguage; for example, English fills {0} with
        // ENPath and {1} with terms.
        string url = string.Format(URL, CWorld.eLanguage == eLanguageType.English ? ENPath : JPPath, terms);

        OpenURL(url);
    }

    private void OnButtonCompanyClick()
    {
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_Company);

        string url = string.Format(URL, CWorld.eLanguage == eLanguageType.English ? ENPath : JPPath, company);

        OpenURL(url);
    }

    private void OnButtonInquiresClick()
    {
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_Inquires);

        string url = string.Format(URL, CWorld.eLanguage == eLanguageType.English ? ENPath : JPPath, contact);
        string os = Utility.GetOSSystemAsStringForWebview();
        string version = Constants.version;


        Debug.Log("OnButtonInquiresClick: " + os + " / " + version);

        // The OS string and the build version pass through Utility.ToUTF8 before they are placed
        // in the query.
        os = Utility.ToUTF8(os);
        version = Utility.ToUTF8(version); 

        // The contact page uses its own address layout, with the language folder after a hash and
        // os and version as query values.
        url = string.Format("https://webview.example/wv_html/contact/#/{0}?os={1}&version={2}",CWorld.eLanguage == eLanguageType.English ? ENPath : JPPath, os, version);
		OpenURL(url);
    }

    private void OnButtonPolicyClick()
    {
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_Privacy);

        string url = string.Format(URL, CWorld.eLanguage == eLanguageType.English ? ENPath : JPPath, privacy);

        OpenURL(url);
    }

    private void OnButtonAppClick()
    {
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Setting_App);

        string url = string.Format(URL, CWorld.eLanguage == eLanguageType.English ? ENPath : JPPath, games);

        OpenURL(url);
    }

    void OpenURL(string url)
    {
        // Drops a tap that comes 0.5 seconds or less after the last accepted one. For example,
        // taps at 10.0 s and 10.4 s open only one page, while a tap at 10.6 s goes through.
        if (Time.time - m_fLastTimeClick <= 0.5f)
            return;

        m_fLastTimeClick = Time.time;

        // The coroutine starts only from the internet checker's callback and runs on
        // Driver.Instance rather than on this mediator.
        Singleton<CInternetChecker>.Instance.CheckInternet(() =>
        {
            Driver.Instance.StartCoroutine(Open(url));
        });
    }

    /// <summary>
    /// Fetches the page with WWW as a probe while the mini loading indicator shows. The webview is
    /// opened only if the fetch reports no error.
    /// </summary>
    IEnumerator Open(string url)
    {
        Singleton<CWindowManager>.Instance.ShowMiniLoading();

        WWW www = new WWW(url);

        yield return www;

        Debug.Log(url);

        Singleton<CWindowManager>.Instance.HideMiniLoading();

        if (!string.IsNullOrEmpty(www.error))
        {
            // On error, the first callback retries by restarting this coroutine with the same URL,
            // and the second callback only hides the error window.
            Singleton<CWindowManager>.Instance.ShowNetWorkError(() => {
                Driver.Instance.StartCoroutine(Open(url));
            }, () => {
                Singleton<CWindowManager>.Instance.HideNetWorkError();
            });
        }
        else
        {
            Singleton<CWebviewManager>.Instance.OpenURL(url);
        }
        // The WWW is disposed after either branch; a retry creates a new one.
        www.Dispose();
    }
    #endregion

    #region Method
    /// <summary>
    /// Shows exactly one image of each pair based on the stored settings. For language, English
    /// shows the EN image and any other value shows the JP image.
    /// </summary>
    void RefreshSetting()
    {
        if (Singleton<CPlayerData>.Instance.localSetting.eLanguage == eLanguageType.English)
        {
            m_ImgLang_EN.SetActive(true);
            m_ImgLang_JP.SetActive(false);
        }
        else
        {
            m_ImgLang_EN.SetActive(false);
            m_ImgLang_JP.SetActive(true);
        }

        if(Singleton<CPlayerData>.Instance.localSetting.bSound)
        {
            m_ImgSoundOn.SetActive(true);
            m_ImgSoundOff.SetActive(false);
        }
        else
        {
            m_ImgSoundOn.SetActive(false);
            m_ImgSoundOff.SetActive(true);
        }

        if (Singleton<CPlayerData>.Instance.localSetting.bMusic)
        {
            m_ImgBGMOn.SetActive(true);
            m_ImgBGMOff.SetActive(false);
        }
        else
        {
            m_ImgBGMOn.SetActive(false);
            m_ImgBGMOff.SetActive(true);
        }
    }
    #endregion
}
