/*
 * Wraps one LoadingBase and forwards URL registration, progress queries and per-frame updates to
 * it. StartAddUrl must come first because it stores the base. Until then, or after Release, every
 * forwarding call does nothing and GetProgress reports 0.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LoadingManager {
    private LoadingBase m_LoadingBase;

    public static int APACHE_CONNECT_NUM;

    public LoadingBase loadingBase => this.m_LoadingBase;

    public void StartAddUrl(LoadingBase pLoadingBase, int apacheNum, bool bEnterLoading) {
        // Static, so the last value passed is shared by every LoadingManager.
        APACHE_CONNECT_NUM = apacheNum;
        this.m_LoadingBase = pLoadingBase;
        this.m_LoadingBase.StartAddUrl(bEnterLoading);
    }

    public void EndAddUrl() {
        if (this.m_LoadingBase != null) {
            this.m_LoadingBase.EndAddUrl();
        }
    }

    public void AddUrl(ResourceInfo info) {
        if (this.m_LoadingBase == null) {
            return;
        }
        this.m_LoadingBase.AddUrl(info);
    }

    public float GetProgress() {
        if (this.m_LoadingBase == null) {
            return 0;
        }
        return this.m_LoadingBase.GetProgress();
    }

    public void Release() {
        this.m_LoadingBase = null;
    }

    public void Update() {
        if (this.m_LoadingBase == null) {
            return;
        }
        this.m_LoadingBase.UpdateProgress();
    }
}
