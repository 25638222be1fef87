/*
 * Runs one stage tile on the home screen. The constructor looks up the elements, collects the
 * collectible slots under FuniRoot and derives the status from the player's saved stage data. It
 * then checks three one-shot CWorld ids (medal, unlock, clear) against this stage. Each match
 * starts a delayed coroutine on Driver, and the unlock and clear matches also force an earlier
 * status so the effect can animate the change. A click on a closed tile shows the lock window; any
 * other status zooms in and loads the game scene for this stage. Sprites load asynchronously
 * through CTextureDynamic, keyed by the stage number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using CSV;
using UnityEngine.UI;
using UnityEngine.Events;
public class CHomeStageComponent : IDisposable
{
    #region Constant
    /// <summary>
    /// These hex strings have no alpha digits and are passed to Utility.HexToColor. The Clear
    /// status has no constants here and uses Color.white instead.
    /// </summary>
    private static string COLOR_COUNTRY_Challenge = "3F97D8";
    private static string COLOR_TOPBG_Challenge = "62C8E8";
    private static string COLOR_BG_Challenge = "FFFFFF";

    private static string COLOR_COUNTRY_CLOSE = "7C7C7C";
    private static string COLOR_TOPBG_CLOSE = "C0C3C4";
    private static string COLOR_BG_CLOSE = "D9DBDB";

    /// <summary>
    /// CheckStatus maps the data as follows: no saved stage data gives Close, saved data that is
    /// not cleared gives Challenge, and isClear() gives Clear.
    /// </summary>
    public enum eHomeStageStatus
    {
        Close,
        Challenge,
        Clear
    }
    #endregion

    #region Field
    Button m_Button;
    private CSVStages m_StageData;
    private PanelUI m_pPanel;
    ImageUI m_Background;
    ImageUI m_TopColor;
    ImageUI m_TopClear;
    ImageUI m_TopStageIcon;
    ImageUI m_Icon;
    ImageUI m_Hard;
    ImageUI m_Medium;
    ImageUI m_Easy;
    ImageUI m_Challenge;
    ImageUI m_Lock;
    ImageUI m_OpenFrame;
    ImageUI m_LockFrame;
    TextUI m_StageOpen;
    TextUI m_StageLock;
    /// <summary>
    /// Each child of FuniRoot is one slot. A slot's position in this list is compared with the
    /// collected count in CheckStatus.
    /// </summary>
    List<Transform> m_FuniList;
    Transform funiRoot;
    Transform m_Clear;

    eHomeStageStatus m_eStatus;
    int m_iIndex;
    #endregion
    #region Property
    #endregion
    #region Method
    public CHomeStageComponent(CSVStages itemData, PanelUI panel, int index)
    {
        m_iIndex = index;
        m_StageData = itemData;
        m_pPanel = panel;
        
        m_Button = m_pPanel.ElementObj.GetComponent<Button>();
        m_Button.onClick.AddListener(()=>{
            OnStageClick();
        });

        m_TopColor = m_pPanel.GetElementBase("(Image)TopColor") as ImageUI;
        m_TopClear = m_pPanel.GetElementBase("(Image)TopClear") as ImageUI;
        m_TopStageIcon = m_pPanel.GetElementBase("(Image)TopStageIcon") as ImageUI;
        m_Icon = m_pPanel.GetElementBase("(Image)Icon") as ImageUI;
        m_Hard = m_pPanel.GetElementBase("(Image)Hard") as ImageUI;
        m_Medium = m_pPanel.GetElementBase("(Image)Medium") as ImageUI;
        m_Easy = m_pPanel.GetElementBase("(Image)Easy") as ImageUI;
        m_Challenge = m_pPanel.GetElementBase("(Image)Challenge") as ImageUI;
        m_Lock = m_pPanel.GetElementBase("(Image)Lock") as ImageUI;
        m_Background = m_pPanel.GetElementBase("(Image)Background") as ImageUI;

        m_OpenFrame = m_pPanel.GetElementBase("(Image)OpenFrame") as ImageUI;
        m_LockFrame = m_pPanel.GetElementBase("(Image)LockFrame") as ImageUI;
        m_StageOpen = m_pPanel.GetElementBase("(Text)StageOpen") as TextUI;
        m_StageLock = m_pPanel.GetElementBase("(Text)StageLock") as TextUI;
        // Transform.Find returns null when no child is named "Clear", and all three status methods
        // dereference m_Clear.
        m_Clear = m_pPanel.ElementObj.transform.Find("Clear");

        m_FuniList = new List<Transform>();
        funiRoot = m_pPanel.ElementObj.transform.Find("FuniRoot");
        // FuniRoot must exist, because childCount is read without a null check.
        for (int i = 0; i < funiRoot.childCount; i++)
        {
            m_FuniList.Add(funiRoot.GetChild(i));
        }

        // CheckStatus runs first, so the unlock and clear branches below can override the status
        // it set.
        CheckStatus();
        //获取最后一次的状态，（在玩过关后）
        if (Singleton<CWorld>.Instance.iLastStageHaveMedal > 0 &&
            Singleton<CWorld>.Instance.iLastStageHaveMedal == m_StageData.id)
        {
            
            Driver.Instance.StartCoroutine(PlayEffectMedal());
        }

        //解锁
        if (Singleton<CWorld>.Instance.iUnlockStage > 0 &&
            Singleton<CWorld>.Instance.iUnlockStage == m_StageData.id)
        {
            Driver.Instance.StartCoroutine(PlayEffectUnlock());
            ChangeStatus(eHomeStageStatus.Close);
        }

        //clear状态
        if (Singleton<CWorld>.Instance.iStageClear > 0 &&
            Singleton<CWorld>.Instance.iStageClear == m_StageData.id)
        {
            Driver.Instance.StartCoroutine(PlayEffectClear());
            ChangeStatus(eHomeStageStatus.Challenge);
        }
    }

    /// <summary>
    /// Once m_pPanel is null, pending unlock or clear coroutines skip their effect and CheckStatus,
    /// but they still reset the CWorld ids.
    /// </summary>
    public void Dispose()
    {
        m_Button = null;
        m_pPanel = null;
    }

    private void OnStageClick()
    {
        // A closed stage only shows the lock window and plays a sound, then returns before any
        // scene change. Challenge and Clear tiles both start the stage.
        if (m_eStatus == eHomeStageStatus.Close)
        {
            CHomeSceneMediator mediator = (CHomeSceneMediator)Driver.Instance.uiManager.GetMediator("Panel_Home");
            mediator.ShowLockWindow();
            Singleton<CSoundManager>.Instance.PlaySound("18_unlock");
            return;
        }

        // SetStage and LoadScene run in the callback, so the scene loads only after the zoom-in
        // transition ends. The start sound plays right away.
        Singleton<CWindowManager>.Instance.SwitchingZoomIn(true, () =>
        {
            Singleton<CStageManager>.Instance.SetStage(m_StageData.id);
            Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.GAME);
        });

        Singleton<CSoundManager>.Instance.PlaySound("19_playstart");
    }

    private void CheckStatus()
    {
        CStageData p = Singleton<CPlayerData>.Instance.gameData.GetStage(m_StageData.id);
        // The early return leaves no data for the medal switch. CloseStatus has already hidden the
        // medals.
        if (p == null)
        {
            ChangeStatus(eHomeStageStatus.Close);
            return;
        }
        if (p.isClear())
            ChangeStatus(eHomeStageStatus.Clear);
        else 
        {
            ChangeStatus(eHomeStageStatus.Challenge);
            // The first iFuniCollected slots hide their own Image and show child 0, and the rest
            // do the reverse. For example, with 3 slots and iFuniCollected = 2, slots 0 and 1 show
            // as collected and slot 2 does not. Each slot needs at least one child.
            for (int i = 0; i < m_FuniList.Count; i++)
            {
                if (i < p.iFuniCollected)
                {
                    m_FuniList[i].GetComponent<Image>().enabled = false;
                    m_FuniList[i].GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    m_FuniList[i].GetComponent<Image>().enabled = true;
                    m_FuniList[i].GetChild(0).gameObject.SetActive(false);
                }
            }
        }
        // All three medals are hidden, then at most one is shown for eMaxClearType. Any other
        // value leaves none visible.
        m_Easy.SetActive(false);
        m_Medium.SetActive(false);
        m_Hard.SetActive(false);
        switch (p.eMaxClearType)
        {
            case eStageClearType.Easy:
                m_Easy.SetActive(true);
                break;
            case eStageClearType.Medium:
                m_Medium.SetActive(true);
                break;
            case eStageClearType.Hard:
                m_Hard.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void ChangeStatus(eHomeStageStatus status)
    {
        m_eStatus = status;
        switch (m_eStatus)
        {
            case eHomeStageStatus.Close:
                CloseStatus();
                break;
            case eHomeStageStatus.Challenge:
                ChallengeStatus();
                break;
            case eHomeStageStatus.Clear:
                ClearStatus();
                break;
            default:
                break;
        }
    }

    private void CloseStatus()
    {
        m_Background.image.color = Utility.HexToColor(COLOR_BG_CLOSE);
        m_TopColor.SetActive(true);
        m_TopColor.image.color = Utility.HexToColor(COLOR_TOPBG_CLOSE);
        m_TopClear.SetActive(false);

        // The sprite may arrive later through the callback, while the tint on the icon is set
        // right away. The sprite and the color are applied independently.
        GetCountryCloseSprite((Sprite s) =>
        {
            if(m_TopStageIcon != null && m_TopStageIcon.image != null)
            {
                m_TopStageIcon.image.sprite = s;
                m_TopStageIcon.image.SetNativeSize();
            }
        });
        GetHideFuniSprite((Sprite s) =>
        {
            if(m_Icon != null && m_Icon.image != null)
            {
                m_Icon.image.sprite = s;
                m_Icon.image.SetNativeSize();
            }
        });
        m_TopStageIcon.image.color = Utility.HexToColor(COLOR_COUNTRY_CLOSE);
        m_StageOpen.SetActive(false);
        m_StageLock.SetActive(true);
        m_StageLock.Content = m_StageData.sName;
        m_Challenge.SetActive(false);
        // In Close the collectible row is hidden, and only the lock icon and the lock frame mark
        // the tile.
        funiRoot.gameObject.SetActive(false);
        m_Lock.SetActive(true);
        m_OpenFrame.SetActive(false);
        m_LockFrame.SetActive(true);
        m_Easy.SetActive(false);
        m_Medium.SetActive(false);
        m_Hard.SetActive(false);
        m_Clear.gameObject.SetActive(false);
    }

    /// <summary>
    /// Challenge loads the same sprites as Close. It differs by its tints, the visible collectible
    /// row and the Challenge badge, and the lock frame stays shown.
    /// </summary>
    private void ChallengeStatus()
    {
        m_Background.image.color = Utility.HexToColor(COLOR_BG_Challenge);
        m_TopColor.SetActive(true);
        m_TopColor.image.color = Utility.HexToColor(COLOR_TOPBG_Challenge);
        m_TopClear.SetActive(false);
        GetCountryCloseSprite((Sprite s) =>
        {
            if (m_TopStageIcon != null && m_TopStageIcon.image != null)
            {
                m_TopStageIcon.image.sprite = s;
                m_TopStageIcon.image.SetNativeSize();
            }
        });
        GetHideFuniSprite((Sprite s) =>
        {
            if (m_Icon != null && m_Icon.image != null)
            {
                m_Icon.image.sprite = s;
                m_Icon.image.SetNativeSize();
            }
        });
        m_TopStageIcon.image.color = Utility.HexToColor(COLOR_COUNTRY_Challenge);
        m_StageOpen.SetActive(true);
        m_StageOpen.Content = m_StageData.sName;
        m_StageLock.SetActive(false);
        m_Challenge.SetActive(true);
        funiRoot.gameObject.SetActive(true);
        m_Lock.SetActive(false);
        m_OpenFrame.SetActive(false);
        m_LockFrame.SetActive(true);
        m_Clear.gameObject.SetActive(false);
    }

    /// <summary>
    /// Color.white replaces the tints left by the other statuses. The medals are not touched here;
    /// CheckStatus sets them.
    /// </summary>
    private void ClearStatus()
    {
        m_Background.image.color = Color.white;
        m_TopColor.SetActive(false);
        m_TopClear.SetActive(true);
        GetCountryClearSprite((Sprite s) =>
        {
            if (m_TopStageIcon != null && m_TopStageIcon.image != null)
            {
                m_TopStageIcon.image.sprite = s;
                m_TopStageIcon.image.SetNativeSize();
            }
        });
        GetClearFuniSprite((Sprite s) =>
        {
            if (m_Icon != null && m_Icon.image != null)
            {
                m_Icon.image.sprite = s;
                m_Icon.image.SetNativeSize();
            }
        });
        m_TopStageIcon.image.color = Color.white;
        m_StageOpen.SetActive(true);
        m_StageOpen.Content = m_StageData.sName;
        m_StageLock.SetActive(false);
        m_Challenge.SetActive(false);
        funiRoot.gameObject.SetActive(false);

        m_Lock.SetActive(false);
        m_OpenFrame.SetActive(true);
        m_LockFrame.SetActive(false);
    
        m_Clear.gameObject.SetActive(true);
    }

    private void GetHideFuniSprite(Action<Sprite> callback)
    {
        // Names use the stage number with at least two digits. For example, iStageNum 3 gives
        // "Character_challenge-03", 12 gives "-12" and 123 gives "-123".
        Singleton<CTextureDynamic>.Instance.LoadTexture(string.Format("Character_challenge-{0}", m_StageData.iStageNum.ToString("00")), callback);
    }

    private void GetClearFuniSprite(Action<Sprite> callback)
    {
        Singleton<CTextureDynamic>.Instance.LoadTexture(string.Format("Character_complete-{0}", m_StageData.iStageNum.ToString("00")), callback);
    }

    private void GetCountryClearSprite(Action<Sprite> callback)
    {
        Singleton<CTextureDynamic>.Instance.LoadTexture(string.Format("Country_Clear-{0}", m_StageData.iStageNum.ToString("00")), callback);
    }

    private void GetCountryCloseSprite(Action<Sprite> callback)
    {
        Singleton<CTextureDynamic>.Instance.LoadTexture(string.Format("Country_Challenge-{0}", m_StageData.iStageNum.ToString("00")), callback);
    }

    //获取勋章时发出的闪光
    private IEnumerator PlayEffectMedal()
    {
        // After 2 s the FX_05 effect plays on the medal for the highest clear type. The id is
        // reset to -1 even when no medal is found, so the effect never repeats.
        yield return new WaitForSeconds(2);

        Transform root = null;
        CStageData stagePlayedData = Singleton<CPlayerData>.Instance.gameData.GetStage(m_StageData.id);
        if (stagePlayedData != null)              
        {
            switch (stagePlayedData.eMaxClearType)
            {
                case eStageClearType.Easy:
                    root = m_Easy.rectTransform;
                    break;
                case eStageClearType.Medium:
                    root = m_Medium.rectTransform;
                    break;
                case eStageClearType.Hard:
                    root = m_Hard.rectTransform;
                    break;
                default:
                    break;
            }
        }
        if (root != null)
        {
            Singleton<CEffectManager>.Instance.Create("FX_05", Vector3.zero, 0.5f, root, false, null);
        }
        Singleton<CWorld>.Instance.iLastStageHaveMedal = -1;
    }

    //解锁 美术修改播放后变成Challenge状态
    private IEnumerator PlayEffectUnlock()
    {
        // After 2.75 s the FX_06 effect plays over the tile, and CheckStatus replaces the Close
        // status forced by the constructor.
        yield return new WaitForSeconds(2.75f);
        if (m_pPanel != null)
        {
            Singleton<CEffectManager>.Instance.Create("FX_06", Vector3.zero, 1, m_pPanel.rectTransform, false, null);
            CheckStatus();
        }
        Singleton<CWorld>.Instance.iUnlockStage = -1;
    }

    private IEnumerator PlayEffectClear()
    {
        // The effect starts at 2.75 s and the status changes 0.3 s later, about 3.05 s after
        // construction.
        yield return new WaitForSeconds(2.75f);
        if (m_pPanel != null)
            Singleton<CEffectManager>.Instance.Create("FX_HomeStage_Clear", Vector3.zero, 2, m_pPanel.rectTransform, false, null);
        yield return new WaitForSeconds(0.3f);
        if (m_pPanel != null)
            CheckStatus();
        Singleton<CWorld>.Instance.iStageClear = -1;
    }
    #endregion
}
