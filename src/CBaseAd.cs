/*
 * Base ad provider whose virtual members do nothing and report nothing loaded, for a subclass to
 * override. The Show calls only store the caller's callbacks. The protected Handle helpers are for
 * a subclass to call from its ad events: they run those stored callbacks or forward load and
 * failure notices to CAdManager.Instance.
 */
using UnityEngine;
using System;
public class CBaseAd : IDisposable
{
    /// <summary>
    /// Both interstitial and rewarded shows write this field, so the most recent Show call replaces
    /// it, and both finish handlers invoke whichever callback was stored last.
    /// </summary>
    protected Action m_CallbackReward;
    protected Action m_CallbackRewardClose;

	public virtual void Init()
	{
	}
	public virtual void Dispose()
	{

	}
	
	//배너.
	public virtual void RequestBanner()
	{

	}
    /// <summary>
    /// The base answers false, so CAdManager reports nothing loaded unless a subclass overrides
    /// this.
    /// </summary>
    public virtual bool IsLoadedPanel()
    {
        return false;
    }
	public virtual void ShowPanel()
	{

	}

	public virtual void HidePanel()
	{

	}

	//전면.
	public virtual void RequestInterstitial()
	{

	}

	public virtual bool IsLoadedInterstitial()
	{
		return false;
	}

	/// <summary>
	/// 전면보기. 
    /// 광고 플만 하면 호출될 콜백은 발생하지 않는다(취소에 의한), 
    /// 보통 게임 진행을 광고 종료 시점에 맞추어 실행하므로 콜백을 이쪽으로 오더로 실행하자.
	/// </summary>
	public virtual void ShowInterstitial(Action callback)
	{
		this.m_CallbackReward = callback;
	}
	
	//보상형.
	public virtual void RequestRewardBasedVideo()
	{

	}

    public virtual bool IsLoadedBasedVideo()
    {
        return false;
    }

	/// <summary>
	/// 보상형 보기, 
    /// 광고 플만 하면 호출될 콜백은 발생하지 않는다(취소에 의한), 
    /// 보통 게임 진행을 광고 종료 시점에 맞추어 실행하므로 콜백을 이쪽으로 오더로 실행하자.
	/// </summary>
	public virtual void ShowRewardBasedVideo(Action callbackReward, Action callbackClose)
	{
		this.m_CallbackReward = callbackReward;
        this.m_CallbackRewardClose = callbackClose;
    }

	protected void HandleInterstitialFinished(params object[] args)
	{
		if (m_CallbackReward != null)
			m_CallbackReward();
	}

	protected void HandleRewardBasedFinished(params object[] args)
	{
		if (m_CallbackReward != null)
			m_CallbackReward();
	}

	protected void HandleInterstitialLoadedCallback()
	{
		CAdManager.Instance.HandleInterstitialLoaded();
	}

	protected void HandleRewardBasedVideoLoadedCallback()
	{
		CAdManager.Instance.HandleRewardBasedVideoLoaded();
	}

    protected void HandleRewardBasedVideoFailCallback()
    {
        CAdManager.Instance.HandleRewardBasedVideoFail();
    }

    protected void HandleRewardBasedVideoClose()
    {
        // Runs the close callback stored by the last ShowRewardBasedVideo; if there is none,
        // nothing happens.
        if (m_CallbackRewardClose != null)
            m_CallbackRewardClose();
    }
}
