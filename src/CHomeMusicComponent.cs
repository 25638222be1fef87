/*
 * Runs one music entry in the buy-music list. The constructor looks up the entry's child elements
 * by name, wires the clicks and attaches a looping effect under the Selected image. Refresh
 * compares the entry's index with the player's selected and owned music and picks one of three
 * states. ChangeState then sets each element's visibility and colors. A click either buys the
 * track for 100 coins or selects an owned one, plays a preview and refreshes the shared mediator.
 * A coroutine on CInput switches back to the home music five seconds after the latest preview.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
public class CHomeMusicComponent : IDisposable
{
    #region Constant
    /// <summary>
    /// Each hex string is turned into a Color by Utility.HexToColor on every state change, and
    /// every state method sets both the background and the name color.
    /// </summary>
    private static string BACKGROUND_COLOR_SELECTED = "F9F998FF";
    private static string BACKGROUND_COLOR_NOTBUY = "AEAEA9FF";
    private static string BACKGROUND_COLOR_NOSELECTED = "FFFFFFFF";
    private static string NAME_COLOR_SELECTED = "F95C38FF";
    private static string NAME_COLOR_NOSELECTED = "23A9D8FF";
    private static string NAME_COLOR_NOTBUY = "6B6B6BFF";

    #endregion
    #region Field
    Button m_Button;
    private PanelUI m_pPanel;

    ImageUI m_Background;
    ImageUI m_IconSelected;
    ImageUI m_IconSleep;
    ImageUI m_IconNotSelected;
    ImageUI m_ImagePrice;
    ImageUI m_ImageUseFrame;
    ImageUI m_ImageNotUseFrame;
    ButtonUI m_ButtonAudion_JP;
    ButtonUI m_ButtonAudion_EN;
    ImageUI m_Selected;
    TextUI m_TextName;

    /// <summary>
    /// This index is used for Constants.MUSIC_NAME_DISPLAY and MUSIC_NAME_SOUND and is compared
    /// with the saved selection and owned list, so it must be valid in both arrays.
    /// </summary>
    int m_iMusicIndex;
    /// <summary>
    /// Only ChangeState writes this field. OnClick branches on the state from the last Refresh or
    /// ChangeState, not on freshly read player data.
    /// </summary>
    eMusicComponentState m_eState;
    /// <summary>
    /// This field is filled by the Create callback, so it can still be null at first.
    /// ToogleSelectedEffect checks for that.
    /// </summary>
    CEffect m_SelectedEffect;
    #endregion

    #region Property
    #endregion

    #region Method
    public CHomeMusicComponent(int musicIndex, PanelUI panel)
    {
        m_iMusicIndex = musicIndex;
        m_pPanel = panel;

        // Each element is found by its name string and cast with `as`. A missing name or a wrong
        // type gives null, and the state methods use these fields without checking.
        m_Background = m_pPanel.GetElementBase("(Image)Background") as ImageUI;
        m_IconSelected = m_pPanel.GetElementBase("(Image)IconSelected") as ImageUI;
        m_IconSleep = m_pPanel.GetElementBase("(Image)IconSleep") as ImageUI;
        m_IconNotSelected = m_pPanel.GetElementBase("(Image)IconNotSelected") as ImageUI;
        m_ImagePrice = m_pPanel.GetElementBase("(Image)Price") as ImageUI;
        m_ImageUseFrame = m_pPanel.GetElementBase("(Image)UseFrame") as ImageUI;
        m_ImageNotUseFrame = m_pPanel.GetElementBase("(Image)NotUseFrame") as ImageUI;

        m_ButtonAudion_JP = m_pPanel.GetElementBase("(Button)Audition_JP") as ButtonUI;
        // Both language variants share one handler. NotBuyState shows at most one of them at a
        // time.
        m_ButtonAudion_JP.SetClickDelegate(OnAudionClick);
        m_ButtonAudion_EN = m_pPanel.GetElementBase("(Button)Audition_EN") as ButtonUI;
        m_ButtonAudion_EN.SetClickDelegate(OnAudionClick);

        m_Selected = m_pPanel.GetElementBase("(Image)Selected") as ImageUI;
        m_TextName = m_pPanel.GetElementBase("(Text)Name") as TextUI;
        m_TextName.Content = Constants.MUSIC_NAME_DISPLAY[musicIndex];

        // The Button sits on the panel's root object, so a click anywhere on the entry reaches
        // OnClick.
        m_Button = m_pPanel.ElementObj.GetComponent<Button>();

        m_Button.onClick.AddListener(()=>{
            OnClick();
        });
        // The effect is created under m_Selected's transform. Its reference arrives through the
        // callback and is stored for ToogleSelectedEffect.
        Singleton<CEffectManager>.Instance.Create("FX_05_Loop", Vector3.zero, -1, m_Selected.rectTransform, false, (CEffect e) => { m_SelectedEffect = e; });
    }

    /// <summary>
    /// Selection is checked before ownership. An index that equals iMusicSlected shows as Selected
    /// even when it is not in listMusicOwn.
    /// </summary>
    public void Refresh()
    {
        if (m_iMusicIndex == Singleton<CPlayerData>.Instance.gameData.musicData.iMusicSlected)
        {
            ChangeState(eMusicComponentState.Selected);
        }
        else
        {
            if (Singleton<CPlayerData>.Instance.gameData.musicData.listMusicOwn.Contains(m_iMusicIndex))
            {
                ChangeState(eMusicComponentState.NoSelected);
            }
            else
            {
                ChangeState(eMusicComponentState.NotBuy);
            }
        }
    }

    /// <summary>
    /// Only the button and panel references are cleared. The element fields and m_SelectedEffect
    /// keep their values.
    /// </summary>
    public void Dispose()
    {
        m_Button = null;
        m_pPanel = null;
    }
    private void OnAudionClick()
    {
        PlayCurSelectMusic();
    }

    /// <summary>
    /// The mediator is fetched again on each click and cast directly, so the Panel_BuyMusic
    /// mediator must be a CHomeMusicMediator.
    /// </summary>
    private void OnClick()
    {
        CHomeMusicMediator mediator = (CHomeMusicMediator)Driver.Instance.uiManager.GetMediator("Panel_BuyMusic");
        if (m_eState == eMusicComponentState.NotBuy)       //还没买,判断能不能买
        {
            // The price is a fixed 100. With 100 coins the purchase goes through and leaves 0,
            // while 99 coins leads to ShowBuyMusicFail.
            if (Singleton<CPlayerData>.Instance.gameData.iCoin >= 100)
            {
                Singleton<CPlayerData>.Instance.gameData.musicData.BuyMusic(m_iMusicIndex);
                mediator.ShowBuyMusicSuccess(m_iMusicIndex);
                PlayCurSelectMusic();
                Singleton<CPlayerData>.Instance.gameData.iCoin -= 100;
                // SaveData runs after both BuyMusic and the coin deduction, so the saved data
                // holds the purchase and the new balance together.
                Singleton<CPlayerData>.Instance.SaveData();
                mediator.RefreshCoin();
                // This component is stored in a static field on the mediator as the latest
                // purchase.
                CHomeMusicMediator.Buyed = this;
            }
            else
            {
                mediator.ShowBuyMusicFail();
            }
            
            
        }
        else if(m_eState == eMusicComponentState.NoSelected)//已经买了,没选中
        {
            // This path changes the selection in memory only; SaveData is not called on it.
            Singleton<CPlayerData>.Instance.gameData.musicData.iMusicSlected = m_iMusicIndex;
            PlayCurSelectMusic();
        }
        // The mediator is refreshed after every branch, including a failed purchase and a click on
        // the already selected entry, which otherwise does nothing.
        mediator.Refresh();
    }

    public void PlayOpenEffect()
    {
        Singleton<CEffectManager>.Instance.Create("FX_06_Music", Vector3.zero, 1, m_pPanel.rectTransform, false, null);
    }

    public void ToogleSelectedEffect(bool b)
    {
        if (m_SelectedEffect != null)
            m_SelectedEffect.SetActive(b);
    }

    #region  State
    /// <summary>
    /// The state is stored before the visuals are applied. A value outside the three cases is
    /// stored but changes nothing on screen.
    /// </summary>
    public void ChangeState(eMusicComponentState state)
    {
        m_eState = state;
        switch (m_eState)
        {
            case eMusicComponentState.Selected:
                SelectedState();
                break;
            case eMusicComponentState.NoSelected:
                NoSelectedState();
                break;
            case eMusicComponentState.NotBuy:
                NotBuyState();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Selected is the only state that shows the Selected image. It hides the price and both
    /// audition buttons.
    /// </summary>
    private void SelectedState()
    {
        m_Background.image.color = Utility.HexToColor(BACKGROUND_COLOR_SELECTED);
        m_IconSelected.SetActive(true);
        m_IconSleep.SetActive(false);
        m_IconNotSelected.SetActive(false);
        m_ImagePrice.SetActive(false);
        m_ImageUseFrame.SetActive(true);
        m_ImageNotUseFrame.SetActive(false);
        m_ButtonAudion_EN.SetActive(false);
        m_ButtonAudion_JP.SetActive(false);
        m_Selected.SetActive(true);

        m_TextName.Text.color = Utility.HexToColor(NAME_COLOR_SELECTED);
    }

    private void NoSelectedState()
    {
        m_Background.image.color = Utility.HexToColor(BACKGROUND_COLOR_NOSELECTED);
        m_IconSelected.SetActive(false);
        m_IconSleep.SetActive(false);
        m_IconNotSelected.SetActive(true);
        m_ImagePrice.SetActive(false);
        m_ImageUseFrame.SetActive(false);
        m_ImageNotUseFrame.SetActive(true);
        m_ButtonAudion_EN.SetActive(false);
        m_ButtonAudion_JP.SetActive(false);
        m_Selected.SetActive(false);

        m_TextName.Text.color = Utility.HexToColor(NAME_COLOR_NOSELECTED);
    }

    /// <summary>
    /// NotBuy is the only state that shows the price and an audition button. CWorld.eLanguage
    /// English shows the EN button, and any other language shows the JP button.
    /// </summary>
    private void NotBuyState()
    {
        m_Background.image.color = Utility.HexToColor(BACKGROUND_COLOR_NOTBUY);
        m_IconSelected.SetActive(false);
        m_IconSleep.SetActive(true);
        m_IconNotSelected.SetActive(false);
        m_ImagePrice.SetActive(true);
        m_ImageUseFrame.SetActive(false);
        m_ImageNotUseFrame.SetActive(true);
        m_Selected.SetActive(false);

        if (CWorld.eLanguage == eLanguageType.English)
        {
            m_ButtonAudion_EN.SetActive(true);
            m_ButtonAudion_JP.SetActive(false);
        }
        else
        {
            m_ButtonAudion_EN.SetActive(false);
            m_ButtonAudion_JP.SetActive(true);
        }

        m_TextName.Text.color = Utility.HexToColor(NAME_COLOR_NOTBUY);
    }
    #endregion  State

    #region Play Music
    /// <summary>
    /// StopAllCoroutines cancels every coroutine running on the CInput instance, including the
    /// pending PlayHomeMusic timer, before a new one starts. For example, previews at t=0 and t=3
    /// bring the home music back at t=8, not at t=5.
    /// </summary>
    private void PlayCurSelectMusic()
    {
        Singleton<CSoundManager>.Instance.PlayMusic(Constants.MUSIC_NAME_SOUND[m_iMusicIndex]);

        CInput.Instance.StopAllCoroutines();
        CInput.Instance.StartCoroutine(PlayHomeMusic());
    }

    /// <summary>
    /// After the wait the home music is restored only if both mediators exist and at least one of
    /// the two panels is open. Otherwise the preview keeps playing.
    /// </summary>
    IEnumerator PlayHomeMusic()       //播放完5秒音乐后再切回Home的背景音乐
    {
        yield return new WaitForSeconds(5);
        BaseMediator mediatorHome = Driver.Instance.uiManager.GetMediator("Panel_Home");
        BaseMediator mediatorMusic = Driver.Instance.uiManager.GetMediator("Panel_BuyMusic");
        if (mediatorHome == null || mediatorMusic == null)
        {
            yield break;
        }
        if (mediatorHome.IsOpen || mediatorMusic.IsOpen)
        {
            Singleton<CSoundManager>.Instance.PlayMusic("game_home");

        }

    }
    #endregion
    #endregion
}
