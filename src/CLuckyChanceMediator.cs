/*
 * Runs a one-pick lucky chance minigame: the player taps one of three buttons, a short animation
 * plays, and a random coin reward based on the current stage difficulty is shown as a win or a
 * loss. Control moves through ChangeState from Default, set in InitComponent, to ChoiceFuni on a
 * tap; a coroutine on the Driver then switches to ShowResult about 1.8 seconds later.
 * m_iFuniIndexChose records the picked button and places the light, enemy and coin displays over
 * it. The reward is added to CStageManager.iCoinCollect, and the exit button, hidden until the
 * result appears, raises OnExitClick for the owner to handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CLuckyChanceMediator : BaseMediator
{
    #region Delegate
    /// <summary>
    /// Set by the owner and invoked when exit is tapped, after the coin effect and lights have been
    /// hidden.
    /// </summary>
    public System.Action OnExitClick;
    #endregion

    #region Variable
    private ButtonUI m_BtnExit;
    private ButtonUI m_BtnFuni1;
    private ButtonUI m_BtnFuni2;
    private ButtonUI m_BtnFuni3;

    private ImageUI m_ImgBackgroundLight;
    private ImageUI m_ImgLight;

    private ImageUI m_ImgTitleBestWin_JP;
    private ImageUI m_ImgTitleBestWin_EN;
    private ImageUI m_ImgCoin3;
    private ImageUI m_ImgCoin5;
    private ImageUI m_ImgCoin1;
    private ImageUI m_ImgTitleWin_JP;
    private ImageUI m_ImgTitleWin_EN;
    private ImageUI m_ImgTitleLose_EN;
    private ImageUI m_ImgTitleLose_JP;
    private TextUI m_TextGetCoin2_JP;
    private TextUI m_TextGetCoin2_EN;
    private TextUI m_TextGetCoin3_EN;
    private TextUI m_TextCoin;


    private ImageUI m_ImgEnemy;
    private ImageUI m_ImgFuni1_Default;
    private ImageUI m_ImgFuni1_Down;
    private ImageUI m_ImgFuni2_Default;
    private ImageUI m_ImgFuni2_Down;
    private ImageUI m_ImgFuni3_Default;
    private ImageUI m_ImgFuni3_Down;

    private Transform m_ResultRoot;
    private Transform m_WinRoot;
    private Transform m_LoseRoot;
    private Transform m_BeginRoot;
    private Transform m_CoinRoot;

    private Transform m_ImageHeader;

    /// <summary>
    /// -1 means no pick yet. The button handlers set it to 1, 2 or 3, and after that further picks
    /// are ignored.
    /// </summary>
    private int m_iFuniIndexChose = -1;

    private eLuckyChanceState m_eLuckyState;

    /// <summary>
    /// Coin effect returned through the Create callback on a win, kept so exit can deactivate it.
    /// It stays null until a win.
    /// </summary>
    private CEffect m_CoinEffect;
    #endregion

    public CLuckyChanceMediator() : base()
    {
        PanelName = "Panel_LuckyChance";
        m_iFuniIndexChose = -1;
    }

    protected override void InitComponent()
    {
        base.InitComponent();

        //Images

        m_ImgBackgroundLight = panel.GetElementBase("(Image)BackgroundLight") as ImageUI;
        m_ImgLight = panel.GetElementBase("(Image)Light") as ImageUI;
		
        m_ImgTitleBestWin_JP = panel.GetElementBase("(Image)TitleBestWin_JP") as ImageUI;
        m_ImgTitleBestWin_EN = panel.GetElementBase("(Image)TitleBestWin_EN") as ImageUI;
        m_ImgCoin3 = panel.GetElementBase("(Image)Coin3") as ImageUI;
        m_ImgCoin5 = panel.GetElementBase("(Image)Coin5") as ImageUI;
        m_ImgCoin1 = panel.GetElementBase("(Image)Coin1") as ImageUI;
        m_ImgTitleWin_JP = panel.GetElementBase("(Image)TitleWin_JP") as ImageUI;
        m_ImgTitleWin_EN = panel.GetElementBase("(Image)TitleWin_EN") as ImageUI;
        m_ImgTitleLose_EN = panel.GetElementBase("(Image)TitleLose_EN") as ImageUI;
        m_ImgTitleLose_JP = panel.GetElementBase("(Image)TitleLose_JP") as ImageUI;
        m_TextGetCoin2_JP = panel.GetElementBase("(Text)GetCoin2_JP") as TextUI;
        m_TextGetCoin2_EN = panel.GetElementBase("(Text)GetCoin2_EN") as TextUI;

        m_ImgEnemy = panel.GetElementBase("(Image)Enemy") as ImageUI;

        m_TextCoin = panel.GetElementBase("(Text)Coin") as TextUI;

        m_TextGetCoin3_EN = panel.GetElementBase("(Text)GetCoin3_EN") as TextUI;

        m_ImgFuni1_Default = panel.GetElementBase("(Image)Funi1_Default") as ImageUI;
        m_ImgFuni1_Down = panel.GetElementBase("(Image)Funi1_Down") as ImageUI;
        m_ImgFuni2_Default = panel.GetElementBase("(Image)Funi2_Default") as ImageUI;
        m_ImgFuni2_Down = panel.GetElementBase("(Image)Funi2_Down") as ImageUI;
        m_ImgFuni3_Default = panel.GetElementBase("(Image)Funi3_Default") as ImageUI;
        m_ImgFuni3_Down = panel.GetElementBase("(Image)Funi3_Down") as ImageUI;

        //Buttons

        m_BtnFuni1 = panel.GetElementBase("(Button)Funi1") as ButtonUI;
        m_BtnFuni1.SetClickDelegate(OnButtonFuni1Click);

        m_BtnFuni2 = panel.GetElementBase("(Button)Funi2") as ButtonUI;
        m_BtnFuni2.SetClickDelegate(OnButtonFuni2Click);

        m_BtnFuni3 = panel.GetElementBase("(Button)Funi3") as ButtonUI;
        m_BtnFuni3.SetClickDelegate(OnButtonFuni3Click);

        m_BtnExit = panel.GetElementBase("(Button)Exit") as ButtonUI;
        m_BtnExit.SetClickDelegate(OnButtonExitClick);

        // The result, win, lose, begin, coin and header nodes are found by hierarchy path, not
        // through the panel's element lookup.
        m_ResultRoot = Panelobj.transform.Find("Background/Result");

        m_WinRoot = Panelobj.transform.Find("Background/Result/Win");

        m_LoseRoot = Panelobj.transform.Find("Background/Result/Lose");

        m_BeginRoot = Panelobj.transform.Find("Background/Begin");

        m_CoinRoot = Panelobj.transform.Find("Background/Result/Win/CoinRoot");

        m_ImageHeader = Panelobj.transform.Find("Background/ImageHeader");

        // Exit stays hidden until ShowResultState, so the player cannot leave before a result is
        // shown.
        m_BtnExit.SetActive(false);

        DefaultSwitchLanguage();

        // Entering Default shows only the begin view with all three buttons unpressed.
        ChangeState(eLuckyChanceState.Default);

        RefreshCoin();
    }

    protected override void OnLoadPanelDone()
    {
        base.OnLoadPanelDone();
    }

    public override void DestroyAll()
    {
        base.DestroyAll();
    }

    public override void Open()
    {
        base.Open();

        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Play_LuckyChance);
    }

    #region PublicMethod
    /// <summary>
    /// Shows the stored coin count; ShowResultState later overwrites this text with the count plus
    /// the win.
    /// </summary>
    public void RefreshCoin()
    {
        m_TextCoin.Content = Singleton<CPlayerData>.Instance.gameData.iCoin.ToString();
    }
    #endregion

    #region ButtonClick
    void OnButtonExitClick()
    {
        if(m_CoinEffect != null)
        {
            m_CoinEffect.SetActive(false);
        }
        m_ImgLight.SetActive(false);

        m_ImgBackgroundLight.SetActive(false);

        if (OnExitClick != null)
            OnExitClick();
    }

    void OnButtonFuni1Click()
    {
        // Any earlier pick (a value from 1 to 3) blocks this one, so a second tap cannot restart
        // the sequence.
        if (m_iFuniIndexChose > 0)
            return;

        m_iFuniIndexChose = 1;

        ChangeState(eLuckyChanceState.ChoiceFuni);
    }

    void OnButtonFuni2Click()
    {
        if (m_iFuniIndexChose > 0)
            return;

        m_iFuniIndexChose = 2;

        ChangeState(eLuckyChanceState.ChoiceFuni);
    }

    void OnButtonFuni3Click()
    {
        if (m_iFuniIndexChose > 0)
            return;

        m_iFuniIndexChose = 3;

        ChangeState(eLuckyChanceState.ChoiceFuni);
    }
    #endregion

    #region Method
    /// <summary>
    /// Stores the state and runs its setup. A value not listed is stored with no setup run.
    /// </summary>
    void ChangeState(eLuckyChanceState state)
    {
        m_eLuckyState = state;

        switch (m_eLuckyState)
        {
            case eLuckyChanceState.Default:
                DefaultState();
                break;
            case eLuckyChanceState.ChoiceFuni:
                ChoiceFuniState();
                break;
            case eLuckyChanceState.ShowResult:
                ShowResultState();
                break;
        }
    }

    /// <summary>
    /// Restores the start view: the begin root is visible, every button shows its default image,
    /// and every result node is hidden.
    /// </summary>
    void DefaultState()
    {
        m_BeginRoot.gameObject.SetActive(true);

        m_ImgFuni1_Default.SetActive(true);
        m_ImgFuni1_Down.SetActive(false);

        m_ImgFuni2_Default.SetActive(true);
        m_ImgFuni2_Down.SetActive(false);

        m_ImgFuni3_Default.SetActive(true);
        m_ImgFuni3_Down.SetActive(false);

        m_ResultRoot.gameObject.SetActive(false);
        m_WinRoot.gameObject.SetActive(false);
        m_LoseRoot.gameObject.SetActive(false);

        m_CoinRoot.gameObject.SetActive(false);
    }

    void ChoiceFuniState()
    {
        // Reparents the header under the result root at child index 2, which fixes its draw order
        // among the result children.
        m_ImageHeader.SetParent(m_ResultRoot);

        m_ImageHeader.SetSiblingIndex(2);

        Singleton<CSoundManager>.Instance.PlaySound("13_switchfuni");

        m_BeginRoot.gameObject.SetActive(false);

        m_ResultRoot.gameObject.SetActive(true);

        // Only x is copied from the chosen button, so the light keeps its own y and z.
        Vector3 pos = m_ImgLight.rectTransform.localPosition;

        if (m_iFuniIndexChose == 1)
        {
            m_ImgFuni1_Default.SetActive(false);
            m_ImgFuni1_Down.SetActive(true);

            pos.x = m_BtnFuni1.rectTransform.localPosition.x;
        }
        else if(m_iFuniIndexChose == 2)
        {
            m_ImgFuni2_Default.SetActive(false);
            m_ImgFuni2_Down.SetActive(true);
            pos.x = m_BtnFuni2.rectTransform.localPosition.x;
        }
        else if(m_iFuniIndexChose == 3)
        {
            m_ImgFuni3_Default.SetActive(false);
            m_ImgFuni3_Down.SetActive(true);
            pos.x = m_BtnFuni3.rectTransform.localPosition.x;
        }

        m_ImgLight.rectTransform.localPosition = pos;

        // The state switch to ShowResult happens inside this coroutine, which is started on
        // Driver.Instance.
        Driver.Instance.StartCoroutine(ShowResultDelay());
    }

    /// <summary>
    /// After 0.2 s all three buttons show pressed. After a further 1.6 s all return to default and
    /// the result state begins, about 1.8 s after the tap in total.
    /// </summary>
    IEnumerator ShowResultDelay()
    {
        yield return new WaitForSeconds(0.2f);

        Singleton<CSoundManager>.Instance.PlaySound("23_waiting");

        m_ImgFuni1_Default.SetActive(false);
        m_ImgFuni1_Down.SetActive(true);

        m_ImgFuni2_Default.SetActive(false);
        m_ImgFuni2_Down.SetActive(true);

        m_ImgFuni3_Default.SetActive(false);
        m_ImgFuni3_Down.SetActive(true);

        yield return new WaitForSeconds(1.6f);

        m_ImgFuni1_Default.SetActive(true);
        m_ImgFuni1_Down.SetActive(false);

        m_ImgFuni2_Default.SetActive(true);
        m_ImgFuni2_Down.SetActive(false);

        m_ImgFuni3_Default.SetActive(true);
        m_ImgFuni3_Down.SetActive(false);

        ChangeState(eLuckyChanceState.ShowResult);
    }

    void ShowResultState()
    {
        m_BeginRoot.gameObject.SetActive(false);

        // 0 means a loss; 1, 3 or 5 selects the matching win display.
        int iCoinWin = GetCoinWin();

        if (iCoinWin == 0)
        {
            m_WinRoot.gameObject.SetActive(false);
            m_LoseRoot.gameObject.SetActive(true);

            // The enemy is moved over the chosen button, changing x only.
            Vector3 pos = m_ImgEnemy.rectTransform.localPosition;

            if (m_iFuniIndexChose == 1)
            {
                pos.x = m_BtnFuni1.rectTransform.localPosition.x;
            }
            else if (m_iFuniIndexChose == 2)
            {
                pos.x = m_BtnFuni2.rectTransform.localPosition.x;
            }
            else if (m_iFuniIndexChose == 3)
            {
                pos.x = m_BtnFuni3.rectTransform.localPosition.x;
            }

            m_ImgEnemy.rectTransform.localPosition = pos;

            Singleton<CSoundManager>.Instance.PlaySound("26_lose");

            Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Play_LuckyChance_Lose);

            // The effect is parented to the enemy, 166 units above its origin. The enemy image is
            // hidden now and re-enabled 0.3 s later by DelayShowEnemy.
            Singleton<CEffectManager>.Instance.Create("FX_LuckyChain_Result", Vector3.up * 166, 2.0f, m_ImgEnemy.rectTransform);

            m_ImgEnemy.image.enabled = false;

            Driver.Instance.StartCoroutine(DelayShowEnemy(m_ImgEnemy));
        }
        else
        {
            Singleton<CEffectManager>.Instance.Create("FX_LuckyChain_Result", Vector3.zero, 2.0f, m_CoinRoot);

            // The coin effect is stored through the callback so OnButtonExitClick can switch it
            // off later.
            Singleton<CEffectManager>.Instance.Create("FX_LuckyChain_Coin", Vector3.zero, -1.0f, m_CoinRoot, false, (e) =>
            {
                m_CoinEffect = e;
            });

            m_WinRoot.gameObject.SetActive(true);
            m_LoseRoot.gameObject.SetActive(false);

            m_CoinRoot.gameObject.SetActive(true);

            Vector3 pos = m_CoinRoot.transform.localPosition;

            if (m_iFuniIndexChose == 1)
            {
                pos.x = m_BtnFuni1.rectTransform.localPosition.x;
            }
            else if (m_iFuniIndexChose == 2)
            {
                pos.x = m_BtnFuni2.rectTransform.localPosition.x;
            }
            else if (m_iFuniIndexChose == 3)
            {
                pos.x = m_BtnFuni3.rectTransform.localPosition.x;
            }

            m_CoinRoot.transform.localPosition = pos;

            // All coin images and titles are hidden first, so only the ones matching this win are
            // turned on.
            m_ImgCoin1.SetActive(false);
            m_ImgCoin3.SetActive(false);
            m_ImgCoin5.SetActive(false);

            m_ImgTitleBestWin_JP.SetActive(false);
            m_ImgTitleBestWin_EN.SetActive(false);
            m_ImgTitleWin_JP.SetActive(false);
            m_ImgTitleWin_EN.SetActive(false);


            if (iCoinWin == 1)
            {
                if (CWorld.eLanguage == eLanguageType.Japanese)
                {
                    m_ImgTitleWin_JP.SetActive(true);
                }
                else
                {
                    m_ImgTitleWin_EN.SetActive(true);
                }
                m_TextGetCoin2_EN.Content = "1";
                m_TextGetCoin2_JP.Content = "1枚";
                m_TextGetCoin3_EN.Content = "coin!!!!";

                Singleton<CSoundManager>.Instance.PlaySound("25_win");

                // The matching coin image appears 0.3 s later through DelayShow.
                Driver.Instance.StartCoroutine(DelayShow(m_ImgCoin1.image.gameObject));
            }
            else if (iCoinWin == 3)
            {
                if (CWorld.eLanguage == eLanguageType.Japanese)
                {
                    m_ImgTitleWin_JP.SetActive(true);
                }
                else
                {
                    m_ImgTitleWin_EN.SetActive(true);
                }
                m_TextGetCoin2_EN.Content = "3";
                m_TextGetCoin2_JP.Content = "3枚";
                m_TextGetCoin3_EN.Content = "coins!!!!";

                Singleton<CSoundManager>.Instance.PlaySound("25_win");

                Driver.Instance.StartCoroutine(DelayShow(m_ImgCoin3.image.gameObject));
            }
            else if (iCoinWin == 5)
            {
                // A win of 5 uses the best-win title and the big-win sound, while 1 and 3 share
                // the normal win title and sound.
                if (CWorld.eLanguage == eLanguageType.Japanese)
                {
                    m_ImgTitleBestWin_JP.SetActive(true);
                }
                else
                {
                    m_ImgTitleBestWin_EN.SetActive(true);
                }
                m_TextGetCoin2_EN.Content = "5";
                m_TextGetCoin2_JP.Content = "5枚";
                m_TextGetCoin3_EN.Content = "coins!!!!";

                Singleton<CSoundManager>.Instance.PlaySound("24_bigwin");

                Driver.Instance.StartCoroutine(DelayShow(m_ImgCoin5.image.gameObject));
            }

            Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Play_LuckyChance_win);
        }

        // The win is added to the stage's collected coins, and gameData.iCoin is not changed here.
        // The text shows the stored count plus the win; for example, 12 stored and 3 won shows 15.
        Singleton<CStageManager>.Instance.iCoinCollect += iCoinWin;

        m_TextCoin.Content = (Singleton<CPlayerData>.Instance.gameData.iCoin + iCoinWin).ToString();

        m_BtnExit.SetActive(true);

        // The extra effect on the coin counter plays only for a win.
        if(iCoinWin > 0)
        {
            Singleton<CEffectManager>.Instance.Create("FX_03", Vector3.zero, 2.0f, m_TextCoin.rectTransform);
        }
    }

    IEnumerator DelayShow(GameObject go)
    {
        yield return new WaitForSeconds(0.3f);
        go.SetActive(true);
    }

    IEnumerator DelayShowEnemy(ImageUI image)
    {
        yield return new WaitForSeconds(0.3f);
        image.image.enabled = true;
    }

    /// <summary>
    /// Builds a three-entry list for the current difficulty and returns one entry picked by
    /// Random.Range, whose int upper bound is exclusive, so indices run from 0 to 2. For example,
    /// Hard returns 0, 3 or 5 with one chance in three each, and Easy returns 0 two times in three.
    /// </summary>
    int GetCoinWin()
    {
        int iCoin = 0;
        List<int> listTempCoin = new List<int>();
        switch (Singleton<CStageManager>.Instance.curStageType)
        {
            case eStageClearType.Easy:
                listTempCoin.AddRange(new int[] { 0, 0, 1 });
                break;
            case eStageClearType.Medium:
                listTempCoin.AddRange(new int[] { 0, 0, 3 });
                break;
            case eStageClearType.Hard:
                listTempCoin.AddRange(new int[] { 0, 3, 5 });
                break;
        }
        iCoin = listTempCoin[Random.Range(0, listTempCoin.Count)];

        return iCoin;
    }
    #endregion
}
