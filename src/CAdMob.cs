/*
 * AdMob provider: loads and shows interstitial and rewarded ads through the Google Mobile Ads SDK
 * and reports back through CBaseAd's Handle helpers. A shown ad cannot show again, so the ad is
 * loaded only once it was asked for again (CAdManager does that after each show). A Show with no
 * loaded ad finishes at once (no reward) so the caller goes on.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class CAdMob : CBaseAd
{
	// Placeholder ad units: the app's unit ids are not in the sources (the SDK stand-in serves any unit).
	const string INTERSTITIAL_ID = "interstitial";
	const string REWARDED_ID = "rewarded";

	InterstitialAd m_Interstitial;
	RewardedAd m_Rewarded;
	bool m_bLoadingInterstitial;
	bool m_bLoadingRewarded;

	public CAdMob()
	{
		Init();
	}

	public override void Init()
	{
		MobileAds.Initialize(status => { });
	}

	public override void Dispose()
	{
		if (m_Interstitial != null)
			m_Interstitial.Destroy();
		if (m_Rewarded != null)
			m_Rewarded.Destroy();
		m_Interstitial = null;
		m_Rewarded = null;
	}

	public override void RequestInterstitial()
	{
		if (m_bLoadingInterstitial)
			return;
		if (m_Interstitial != null)
			m_Interstitial.Destroy();
		m_Interstitial = null;
		m_bLoadingInterstitial = true;
		InterstitialAd.Load(INTERSTITIAL_ID, new AdRequest(), (ad, error) =>
		{
			m_bLoadingInterstitial = false;
			if (error != null || ad == null)
			{
				Debug.LogWarning("Interstitial load failed: " + (error != null ? error.GetMessage() : "no ad"));
				return;
			}
			m_Interstitial = ad;
			ad.OnAdFullScreenContentClosed += () => HandleInterstitialFinished();
			HandleInterstitialLoadedCallback();
		});
	}

	public override bool IsLoadedInterstitial()
	{
		return m_Interstitial != null && m_Interstitial.CanShowAd();
	}

	public override void ShowInterstitial(Action callback)
	{
		base.ShowInterstitial(callback);
		if (IsLoadedInterstitial())
			m_Interstitial.Show();
		else
			HandleInterstitialFinished();
	}

	public override void RequestRewardBasedVideo()
	{
		if (m_bLoadingRewarded)
			return;
		if (m_Rewarded != null)
			m_Rewarded.Destroy();
		m_Rewarded = null;
		m_bLoadingRewarded = true;
		RewardedAd.Load(REWARDED_ID, new AdRequest(), (ad, error) =>
		{
			m_bLoadingRewarded = false;
			if (error != null || ad == null)
			{
				Debug.LogWarning("Rewarded load failed: " + (error != null ? error.GetMessage() : "no ad"));
				HandleRewardBasedVideoFailCallback();
				return;
			}
			m_Rewarded = ad;
			ad.OnAdFullScreenContentClosed += HandleRewardBasedVideoClose;
			HandleRewardBasedVideoLoadedCallback();
		});
	}

	public override bool IsLoadedBasedVideo()
	{
		return m_Rewarded != null && m_Rewarded.CanShowAd();
	}

	public override void ShowRewardBasedVideo(Action callbackReward, Action callbackClose)
	{
		base.ShowRewardBasedVideo(callbackReward, callbackClose);
		if (IsLoadedBasedVideo())
			m_Rewarded.Show(reward => HandleRewardBasedFinished());
		else
			HandleRewardBasedVideoClose();
	}
}
