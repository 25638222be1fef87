/*
 * Base of a scene's loading (CHomeSceneLoading, CGameSceneLoading, ClientInitLoading).
 * StartLoading hands it to Driver's LoadingManager, which from then on ticks it once a frame:
 * UpdateProgress runs the subclass's Update for as long as the scene lives. EnterScene runs the
 * data loadings, then the other loadings (panels, sounds). EndLoading closes the list and ends
 * with LoadSceneCompleted. Dispose takes it off the LoadingManager if it is still the one there.
 */
using UnityEngine;

public class BaseSceneLoading : LoadingBase
{
    // Parallel loads per frame for the queued resources.
    private const int APACHE_NUM = 4;

    public virtual void StartLoading()
    {
        Driver.Instance.loadingManager.StartAddUrl(this, APACHE_NUM, true);
    }

    public virtual void EnterScene(uint sceneID, bool bEnterLoading)
    {
        OtherDataLoadings();
        OtherLoadings();
    }

    public virtual void EndLoading()
    {
        if (Driver.Instance.loadingManager.loadingBase == this)
        {
            Driver.Instance.loadingManager.EndAddUrl();
        }
        else
        {
            EndAddUrl();
        }
        LoadSceneCompleted();
    }

    public virtual void Dispose()
    {
        if (Driver.Instance != null && Driver.Instance.loadingManager.loadingBase == this)
        {
            Driver.Instance.loadingManager.Release();
        }
    }

    public override void UpdateProgress()
    {
        base.UpdateProgress();
        Update();
    }

    protected virtual void OtherDataLoadings()
    {
    }

    protected virtual void OtherLoadings()
    {
    }

    protected virtual void LoadSceneCompleted()
    {
        Debug.Log("Scene loaded " + GetType().Name);
    }

    protected virtual void Update()
    {
    }
}
