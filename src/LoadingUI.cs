/*
 * Mediator for the full-screen loading panel: it loads its prefab from Resources when constructed,
 * clears camera fade and reports an analytics event on open, and on close waits one second before
 * closing and calling the window manager's SwitchingZoomOut.
 */
using UnityEngine;
using System.Collections;

public class LoadingUI : BaseMediator
{
    private GameObject m_loadingGameObject;
    private TextUI m_TextPercent;
    private SliderUI m_SliderProgress;
    private bool m_isLoading;
    private int m_startTime;
    private int m_endTime;
    public LoadingUI()
    {
        // Holds the prefab asset returned by Resources.Load, not a scene instance.
        m_loadingGameObject = (GameObject)Resources.Load("Loading/Panel_FullScreen_Loading");
    }

    public GameObject LoadingGameObject
    {
        // Logs an error and returns null when the prefab failed to load.
        get
        {
            if (m_loadingGameObject != null)
            {
                return m_loadingGameObject;
            }
            else
            {
                Debug.LogError("the loading game object is null");
            }
            return null;
        }
    }


    protected override void InitComponent()
    {
        base.InitComponent();
    }

    public override void Close()
    {
        Driver.Instance.StartCoroutine(DelayClose());
    }

    private IEnumerator DelayClose()
    {
        // WaitForSeconds uses scaled time, so a time scale of zero keeps the loading panel open.
        yield return new WaitForSeconds(1.0f);
        base.Close();
        Singleton<CWindowManager>.Instance.SwitchingZoomOut(true);
    }

    public override void Open()
    {

        // A second Open while already open skips the fade clean-up and the analytics event.
        if (IsOpen == true)
        {
            return;
        }

        CCameraFade.ForceDestroy();
        Singleton<CFirebaseAnalytics>.Instance.Analytics(FireBaseID.Loading);

        base.Open();
    }

    public override void Update()
    {
        base.Update();
    }
}
