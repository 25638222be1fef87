/*
 * Fronts a single ad provider created in Init, which must run before any other call because
 * m_AdInstance stays null until then. Show calls wrap the caller's callbacks so a new ad is
 * requested after each one finishes. Provider load and fail notices come back through the Handle
 * methods and are raised as the public Action events.
 */
using UnityEngine;
using System;

public class CAdManager : Singleton<CAdManager> {
	public Action OnInterstitialLoaded;
	public Action OnRewardBasedVideoLoaded;
    public Action OnRewardBasedVideoFail;

    CBaseAd						m_AdInstance;
	
	public void Init()
	{	
		m_AdInstance = new CAdMob();

		RequestInterstitial();
		RequestRewardBasedVideo();
	}
	
	public void RequestInterstitial()
	{
		m_AdInstance.RequestInterstitial();
	}

	public void RequestRewardBasedVideo()
	{
		m_AdInstance.RequestRewardBasedVideo();
	}

	public void ShowPanel()
	{

	}

	//Interstitial을 보여줌.
	public void ShowInterstitial(Action callback)
	{
		m_AdInstance.ShowInterstitial(delegate()
		{
			// The caller's code runs first, then the next interstitial is requested for later
			// shows.
			callback();
			m_AdInstance.RequestInterstitial();
		});
		
	}

	public void ShowRewardBasedVideo(Action callbackReward, Action callBackClose)
	{
		m_AdInstance.ShowRewardBasedVideo(delegate()
		{
				callbackReward();
		}, delegate()
        {
            // The replacement video is requested before the caller's close code runs.
            m_AdInstance.RequestRewardBasedVideo();
            callBackClose();
        });
	}

	//이벤트가 발생하면 CBaseAd에서 호출시킨다.
	public void HandleInterstitialLoaded()
	{
		if (OnInterstitialLoaded != null)
			OnInterstitialLoaded();
	}

	public void HandleRewardBasedVideoLoaded()
	{
		if (OnRewardBasedVideoLoaded != null)
			OnRewardBasedVideoLoaded();
	}

    public void HandleRewardBasedVideoFail()
    {
        if (OnRewardBasedVideoFail != null)
            OnRewardBasedVideoFail();
    }

    public virtual bool IsLoadedPanel()
    {
        return m_AdInstance.IsLoadedPanel();
    }

    public virtual bool IsLoadedInterstitial()
    {
        return m_AdInstance.IsLoadedInterstitial();
    }

    public virtual bool IsLoadedBasedVideo()
    {
        return m_AdInstance.IsLoadedBasedVideo();
    }
}
