/*
 * Drives the stage-clear panel: InitComponent binds the panel's widgets and the wing, and each
 * Open fills them from CStageManager's current stage and clear type. RefreshData turns the clear
 * type into a reward of 2, 5 or 10 new collectibles and shows the matching medal, bird and
 * language-specific caught image. It then passes the earlier and new counts to CreateFuni, which
 * draws ten slots. The buttons go to the home scene, replay the same stage, or move on to the next
 * stage id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CGameClearMediator : BaseMediator
{
    private ImageUI m_ImageMedal_Hard;
    private ImageUI m_ImageMedal_Medium;
    private ImageUI m_ImageMedal_Easy;

    private ImageUI m_ImageBird_Hard;
    private ImageUI m_ImageBird_Medium;
    private ImageUI m_ImageBird_Easy;

    private ImageUI m_ImageCaught_JP_2;
    private ImageUI m_ImageCaught_JP_5;
    private ImageUI m_ImageCaught_JP_10;

    private ImageUI m_ImageCaught_EN_2;
    private ImageUI m_ImageCaught_EN_5;
    private ImageUI m_ImageCaught_EN_10;

    private ButtonUI m_ButtonHome;
    private ButtonUI m_ButtonReplay;
    private ButtonUI m_ButtonShare;
    private ButtonUI m_ButtonNext;
    private TextUI m_TextStage;
    private TextUI m_TextChallenge;
    private TextUI m_TextTotalCollect;
    private TextUI m_TextChallenge_EN;

    private Transform m_CollectRoot;
    private Transform m_CaughtRoot;
    private GameObject m_CaughtPrefab;

    private List<GameObject> m_FuniCollected;

    private Transform m_WingRoot;
    /// <summary>
    /// Set only when the CreateWing callback runs, so it can still be null when DestroyAll checks
    /// it.
    /// </summary>
    private CGameObject m_wing;

    public CGameClearMediator()
    {
        PanelName = "Panel_GameClear";
        m_FuniCollected = new List<GameObject>();
    }

    protected override void InitComponent()
    {
        base.InitComponent();

        m_ButtonNext = panel.GetElementBase("(Button)NextStage") as ButtonUI;
        m_ButtonNext.SetClickDelegate(OnButtonNext_Click);

        m_ButtonReplay = panel.GetElementBase("(Button)Replay") as ButtonUI;
        m_ButtonReplay.SetClickDelegate(OnButtonReplay_Click);

        m_ButtonShare = panel.GetElementBase("(Button)Share") as ButtonUI;
        m_ButtonShare.SetClickDelegate(OnButtonShare_Click);
        // The share button has its click handler wired up, but it is hidden from the start.
        m_ButtonShare.SetActive(false);

        m_ButtonHome = panel.GetElementBase("(Button)Home") as ButtonUI;
        m_ButtonHome.SetClickDelegate(OnButtonHome_Click);
        m_ImageMedal_Hard = panel.GetElementBase("(Image)Medal_Hard") as ImageUI;
        m_ImageMedal_Medium = panel.GetElementBase("(Image)Medal_Medium") as ImageUI;
        m_ImageMedal_Easy = panel.GetElementBase("(Image)Medal_Easy") as ImageUI;

        m_ImageBird_Hard = panel.GetElementBase("(Image)Bird_Hard") as ImageUI;
        m_ImageBird_Medium = panel.GetElementBase("(Image)Bird_Medium") as ImageUI;
        m_ImageBird_Easy = panel.GetElementBase("(Image)Bird_Easy") as ImageUI;

        m_ImageCaught_JP_2 = panel.GetElementBase("(Image)Caught_2_JP") as ImageUI;
        m_ImageCaught_JP_5 = panel.GetElementBase("(Image)Caught_5_JP") as ImageUI;
        m_ImageCaught_JP_10 = panel.GetElementBase("(Image)Caught_10_JP") as ImageUI;

        m_ImageCaught_EN_2 = panel.GetElementBase("(Image)Caught_2_EN") as ImageUI;
        m_ImageCaught_EN_5 = panel.GetElementBase("(Image)Caught_5_EN") as ImageUI;
        m_ImageCaught_EN_10 = panel.GetElementBase("(Image)Caught_10_EN") as ImageUI;

        m_TextChallenge_EN = panel.GetElementBase("(Text)Challenge_EN") as TextUI;
        m_TextStage = panel.GetElementBase("(Text)Stage") as TextUI;
        m_TextChallenge = panel.GetElementBase("(Text)Challenge") as TextUI;
        m_TextTotalCollect = panel.GetElementBase("(Text)TotalCollect") as TextUI;

        m_CollectRoot = Panelobj.transform.Find("Background/Collect");
        m_CaughtRoot = Panelobj.transform.Find("Background/CaughtRoot");
        // The first child of CaughtRoot is the template for the ten slots; it is hidden so that
        // only the copies CreateFuni activates are shown.
        m_CaughtPrefab = m_CaughtRoot.GetChild(0).gameObject;
        m_CaughtPrefab.gameObject.SetActive(false);

        // Applies the current language to the widgets just bound, before the panel is first
        // opened.
        OnChangeLangauge();

        m_WingRoot = Panelobj.transform.Find("Background/WingRoot");
        Utility.CreateWing((go) =>
        {
            m_wing = go;
            m_wing.transform.SetParent(m_WingRoot, false);
        });

        // The effect is placed 110 units below the Background origin, since Vector3.up * -110
        // gives (0, -110, 0).
        Singleton<CEffectManager>.Instance.Create("FX_Clear_EarnFuni", Vector3.up * -110, -1, Panelobj.transform.Find("Background"));
    }

    public override void Open()
    {
        base.Open();
        // Moving the panel to the last sibling draws it above the other panels under the same
        // parent.
        panel.rectTransform.SetAsLastSibling();
        RefreshData();

        // The clear jingle goes through the music channel, so it obeys the music setting and
        // replaces whatever background track is playing.
        Singleton<CSoundManager>.Instance.PlayMusic("10_clear");

        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Play_Clear);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void DestroyAll()
    {
        base.DestroyAll();
        m_FuniCollected.Clear();

        // The null check covers a wing whose creation callback never ran; clearing the field keeps
        // a second call from destroying it again.
        if (m_wing != null)
            m_wing.DestroyObject(eObjectDestroyType.UnloadAll);
        m_wing = null;
    }

    private void OnButtonHome_Click()
    {
        Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.HOME);
    }

    /// <summary>
    /// The current stage is left unchanged, so reloading the game scene plays the same stage again.
    /// </summary>
    private void OnButtonReplay_Click()
    {
        Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.GAME);
    }

    private void OnButtonShare_Click()
    {
        string content, url, hashTag;
        Utility.GetStringForShare(out content, out url, out hashTag);

        Singleton<CShareManager>.Instance.ShareContent(content, url, hashTag, null);

        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Play_Clear_Share);
    }

    private void OnButtonNext_Click()        
    {
        // Example: clearing stage 5 gives 6; clearing stage 23 gives 24, which is above the
        // accepted range and returns to the home scene.
        uint nextStage = Singleton<CStageManager>.Instance.curStage.id + 1;

        if (nextStage > 23)
        {
            Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.HOME);
        }
        else
        {
            // Adds a player-data record for the next stage when none exists yet, before the stage
            // manager selects that stage and the game scene loads.
            if (Singleton<CPlayerData>.Instance.gameData.GetStage(nextStage) == null)
                Singleton<CPlayerData>.Instance.gameData.AddNewStage(nextStage);
            Singleton<CStageManager>.Instance.SetStage(nextStage);
            Singleton<SceneWrapper>.Instance.LoadScene(eSceneType.GAME);
        }
    }

    protected override void OnChangeLangauge()
    {
        base.OnChangeLangauge();

        DefaultSwitchLanguage();
    }

    /// <summary>
    /// Hides every medal, bird and caught image first, so that only the set for this clear type
    /// stays visible after the switch. A clear type outside the three cases shows none of them and
    /// awards nothing.
    /// </summary>
    private void RefreshData()
    {
        int iNew = 0;

        m_ImageMedal_Hard.SetActive(false);
        m_ImageMedal_Medium.SetActive(false);
        m_ImageMedal_Easy.SetActive(false);

        m_ImageBird_Easy.SetActive(false);
        m_ImageBird_Medium.SetActive(false);
        m_ImageBird_Hard.SetActive(false);

        m_ImageCaught_JP_2.SetActive(false);
        m_ImageCaught_JP_5.SetActive(false);
        m_ImageCaught_JP_10.SetActive(false);

        m_ImageCaught_EN_2.SetActive(false);
        m_ImageCaught_EN_5.SetActive(false);
        m_ImageCaught_EN_10.SetActive(false);

        switch (Singleton<CStageManager>.Instance.curStageType)
        {
            case eStageClearType.Easy:
                m_ImageMedal_Easy.SetActive(true);
                m_ImageBird_Easy.SetActive(true);
                // English shows the EN image; every other language falls back to the JP one, and
                // the same choice is made in each case below.
                if (CWorld.eLanguage == eLanguageType.English)
                {
                    m_ImageCaught_EN_2.SetActive(true);
                }
                else
                {
                    m_ImageCaught_JP_2.SetActive(true);
                }

                iNew = 2;

                break;
            case eStageClearType.Medium:
                m_ImageMedal_Medium.SetActive(true);
                m_ImageBird_Medium.SetActive(true);
                if (CWorld.eLanguage == eLanguageType.English)
                {
                    m_ImageCaught_EN_5.SetActive(true);
                }
                else
                {
                    m_ImageCaught_JP_5.SetActive(true);
                }
                iNew = 5;
                break;
            case eStageClearType.Hard:
                m_ImageMedal_Hard.SetActive(true);
                m_ImageBird_Hard.SetActive(true);
                if (CWorld.eLanguage == eLanguageType.English)
                {
                    m_ImageCaught_EN_10.SetActive(true);
                }
                else
                {
                    m_ImageCaught_JP_10.SetActive(true);
                }
       
                iNew = 10;
                // Only a Hard clear plays the extra sound, and the coroutine runs on Driver's
                // instance.
                Driver.Instance.StartCoroutine(DelayPlayStageOpenSound());
                break;
        }

        m_TextStage.Content = Singleton<CStageManager>.Instance.curStage.sName;
        int myChallenge = Singleton<CStageManager>.Instance.playingStageData.iChallenge;
        m_TextChallenge.Content = myChallenge.ToString();
        m_TextChallenge_EN.Content = Utility.FormatChallenge(myChallenge);
        // Example: 7 already collected plus 10 for Hard gives 17, which is capped to 10; 3 plus 5
        // for Medium gives 8.
        int curColletct = Singleton<CStageManager>.Instance.playingStageData.iFuniCollected + iNew;
        if (curColletct > 10) curColletct = 10;

        // CreateFuni receives the uncapped inputs, but it draws only ten slots, so any overflow
        // simply goes undrawn.
        CreateFuni(Singleton<CStageManager>.Instance.playingStageData.iFuniCollected, iNew);

        // At the cap the counter is hidden and an effect is attached to the Next button, instead
        // of a number being shown.
        if (curColletct == 10)
        {
            m_CollectRoot.gameObject.SetActive(false);
            Singleton<CEffectManager>.Instance.Create("FX_Clear_Collect", Vector3.zero
                , 1.5f, m_ButtonNext.rectTransform, false);
        }
        else
        {
            m_TextTotalCollect.Content = curColletct.ToString();
        }
    }

    /// <summary>
    /// Waits 0.2 seconds so the stage-open sound starts after the clear music, which Open plays
    /// right after RefreshData returns.
    /// </summary>
    IEnumerator DelayPlayStageOpenSound()
    {
        yield return new WaitForSeconds(0.2f);
        Singleton<CSoundManager>.Instance.PlaySound("11_stageopen");   
    }

    /// <summary>
    /// Builds ten slots from the template. Indexes below iColletect show the Funi child, the next
    /// iNew show Broken with an effect, and the rest show Egg. Example: 7 and 10 give Funi in slots
    /// 0 to 6 and Broken in slots 7 to 9, because every index from 7 up is below 17.
    /// </summary>
    private void CreateFuni(int iColletect, int iNew)
    {
        m_FuniCollected = new List<GameObject>();
        for (int i = 0; i < 10; i++)
        {
            GameObject caught = Object.Instantiate(m_CaughtPrefab, m_CaughtRoot);
            caught.SetActive(true);

            var egg = caught.transform.Find("Egg");
            var funi = caught.transform.Find("Funi");
            var broken = caught.transform.Find("Broken");

            egg.gameObject.SetActive(false);
            funi.gameObject.SetActive(false);
            broken.gameObject.SetActive(false);
            if (i < iColletect)
            {
                funi.gameObject.SetActive(true);
            }
            else if(i < iColletect + iNew)
            {
                broken.gameObject.SetActive(true);
                Singleton<CEffectManager>.Instance.Create("FX_Clear_Broken", Vector3.zero, 1.5f, broken, false);
            }
            else
            {
                egg.gameObject.SetActive(true);
            }
        }
    }
}
