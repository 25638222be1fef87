/*
 * Controls the home scene: CHomeSceneController starts CHomeSceneLoading at once and ends it when
 * the scene reports it has loaded. CHomeSceneLoading creates the home panels and preloads their
 * UI, plus the home music on the first home visit of the run. After a delay it sets the FloorScene
 * state, opens the home and background panels and starts the home music. A static flag makes the
 * first visit wait longer than later ones.
 */
using System.Collections;
using UnityEngine;

public class CHomeSceneController : SceneController
{
    private CHomeSceneLoading m_HomeSceneLoading;

    public CHomeSceneController()
    {
        m_HomeSceneLoading = new CHomeSceneLoading();
        m_HomeSceneLoading.StartLoading();
        // Loading is started before the scene is entered, and it is ended in LoadSceneCompleted
        // once the scene object is ready.
        m_HomeSceneLoading.EnterScene(1U, true);
    }

    public override void Dispose()
    {
        base.Dispose();
        m_HomeSceneLoading.Dispose();
        m_HomeSceneLoading = null;
    }

    protected override void LoadSceneCompleted(GameObject o, params object[] args)
    {
        base.LoadSceneCompleted(o, args);
        m_HomeSceneLoading.EndLoading();
    }

    protected override void Update()
    {
        base.Update();
    }
}

public class CHomeSceneLoading : BaseSceneLoading
{
    /// <summary>
    /// Static, so it outlives each loading instance and stays false after the first home visit for
    /// the rest of the run.
    /// </summary>
    private static bool _bFirst = true;
    private CHomeBackgroundDefault m_BackgroundDefault;
    private CHomeMusicMediator m_HomeMusicMediator;
    private CHomeSceneMediator m_HomeSceneMediator;
    private CHomeSettingMediator m_SettingMediator;
    private CWebviewMediator m_WebviewMediagor;

    public CHomeSceneLoading()
    {
        Singleton<CGameManager>.Instance.ChangeState(eGameSceneState.LOADING);

        m_HomeSceneMediator = new CHomeSceneMediator();
        m_BackgroundDefault = new CHomeBackgroundDefault();
        m_HomeMusicMediator = new CHomeMusicMediator();
        m_SettingMediator = new CHomeSettingMediator();
        m_WebviewMediagor = new CWebviewMediator();
    }

    protected override void OtherLoadings()
    {
        base.OtherLoadings();
        m_BackgroundDefault.PreloadUI();
        m_HomeSceneMediator.PreloadUI();
        m_HomeMusicMediator.PreloadUI();
        m_SettingMediator.PreloadUI();
        m_WebviewMediagor.PreloadUI();

        // Later visits skip the preload; PlayMusic then takes the clip from CSoundManager's pool
        // if it is still cached, or loads it at that point.
        if (_bFirst)
        {
            Singleton<CSoundManager>.Instance.Preload("game_home");
        }
    }

    protected override void OtherDataLoadings()
    {
        base.OtherDataLoadings();
    }

    protected override void LoadSceneCompleted()
    {
        base.LoadSceneCompleted();
        float delayTime = 0.5f;

        if (_bFirst)
        {
            // Example: the first visit opens the panels after 2 seconds, and every later visit
            // after 0.5 seconds.
            delayTime = 2f;
            _bFirst = false;
        }

        Driver.Instance.StartCoroutine(LoadSceneDelay(delayTime));
    }

    private IEnumerator LoadSceneDelay(float t)
    {
        yield return new WaitForSeconds(t);
        Singleton<CGameManager>.Instance.ChangeState(eGameSceneState.FloorScene);
        m_HomeSceneMediator.Open();
        m_BackgroundDefault.Open();

        Singleton<CSoundManager>.Instance.PlayMusic("game_home");
    }

    public override void Dispose()
    {
        base.Dispose();
        // Stops the home track so it does not keep playing into the next scene.
        Singleton<CSoundManager>.Instance.StopAllMusic();

        m_HomeSceneMediator.DestroyAll();
        m_HomeSceneMediator = null;
        m_BackgroundDefault.DestroyAll();
        m_BackgroundDefault = null;
        m_HomeMusicMediator.DestroyAll();
        m_HomeMusicMediator = null;
        m_SettingMediator.DestroyAll();
        m_SettingMediator = null;
        m_WebviewMediagor.DestroyAll();
        m_WebviewMediagor = null;
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetMouseButtonDown(0))
        {
            if (Camera.main == null)
            {
                return;
            }

            Vector3 mousePos = Input.mousePosition;
            mousePos.z = 0;
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            // Unlike the game scene, this uses the world point without subtracting the camera
            // position.
            worldPos.z = 0;

            Singleton<CEffectManager>.Instance.Create("FX_04", worldPos, 0.5f);
        }
    }
}
