/*
 * The start: the MonoBehaviour on the start scene's Driver object. Awake makes the managers the
 * game reaches through Instance; Start (once the canvases of the scene exist) initialises the
 * game, the UI and enters the init scene. Each frame it ticks the game manager, the open windows
 * and, through the LoadingManager, the current scene's loading. It also runs everyone's
 * coroutines and delayed actions.
 */
using System.Collections;
using UnityEngine;

public class Driver : MonoBehaviour
{
    public static Driver Instance;

    public bool bUseServerStorage;
    public bool auto;

    public UIManager uiManager;
    public TextureManager textureManager;
    public LoadingManager loadingManager;

    void Awake()
    {
        Instance = this;
        uiManager = new UIManager();
        textureManager = new TextureManager();
        loadingManager = new LoadingManager();
    }

    void Start()
    {
        Singleton<CGameManager>.Instance.Init();
        uiManager.Init();
        Singleton<SceneWrapper>.Instance.EnterInitScene();
    }

    void Update()
    {
        Singleton<CGameManager>.Instance.Update();
        uiManager.Update();
        loadingManager.Update();
    }

    void FixedUpdate()
    {
        Singleton<CGameManager>.Instance.FixedUpdate();
        uiManager.FixedUpdate();
    }

    void LateUpdate()
    {
        uiManager.LateUpdate();
    }

    void OnApplicationQuit()
    {
        Singleton<CGameManager>.Instance.Dispose();
    }

    public void DoDelayAction(float seconds, System.Action action)
    {
        StartCoroutine(DelayAction(seconds, action));
    }

    private IEnumerator DelayAction(float seconds, System.Action action)
    {
        yield return new WaitForSeconds(seconds);
        if (action != null)
        {
            action();
        }
    }
}
