/*
 * Checks connectivity and offers a retry dialog. CheckInternet stores a callback and sets
 * Connected or DisConnected. Connected runs the callback and drops back to None. DisConnected
 * shows a network error whose retry button moves to ShowLoading and whose other button gives up to
 * None. While bBeginCheck is set, Update drives the timed steps: after a second of loading, it
 * checks again with the same callback.
 */
using System;
using UnityEngine;

public class CInternetChecker : Singleton<CInternetChecker> 
{
	public enum eStatus
	{
		None,
		Connected,
		DisConnected,
		ShowLoading
	}

	/// <summary>
	/// Time of the last status change, used for the one-second loading delay.
	/// </summary>
	float m_fLastTime;

	float m_fLastTimeCheckInternet;

	Action m_pCallback;

	#region properties
	public bool bBeginCheck
	{
		get;
		set;
	}

	public eStatus eInternetStatus
	{
		get;
		protected set;
	}
	#endregion properties
	public void Init()
	{
		ChangeStatus(eStatus.None);
		m_fLastTimeCheckInternet = Time.time;
		bBeginCheck = false;
	}

	public void Update()
	{
		if(bBeginCheck)
			UpdateStatus();
	}

	public bool CheckInternet(Action callBack = null)
	{
		// Kept so the timed retries in UpdateStatus can pass the same callback again.
		m_pCallback = callBack;
		var result = _CheckInternet();
		if(!result)
			ChangeStatus(eStatus.DisConnected);
		else
			ChangeStatus(eStatus.Connected);
		return result;
	}

	bool _CheckInternet()
	{
		var status = Application.internetReachability;
		if(status == NetworkReachability.NotReachable)
			return false;
		else
			return true;
	}

	#region handle status
	void ChangeStatus(eStatus status)
	{
		// Repeating the current status does nothing, so no callback runs or window opens twice.
		if (status == eInternetStatus)
			return;
		eInternetStatus = status;
		m_fLastTime = Time.time;
		switch(eInternetStatus)
		{
		case eStatus.ShowLoading:
			CWindowManager.Instance.ShowMiniLoading();
			break;
		case eStatus.Connected:
			if(m_pCallback != null)
				m_pCallback();
			ChangeStatus(eStatus.None);
			break;
		case eStatus.DisConnected:
			Singleton<CWindowManager>.Instance.ShowNetWorkError(()=>
			{
				Singleton<CWindowManager>.Instance.HideNetWorkError();
				ChangeStatus(eStatus.ShowLoading);
			},
			()=>
			{
				Singleton<CWindowManager>.Instance.HideNetWorkError();
				ChangeStatus(eStatus.None);
			});
			break;
		}
	}

	void UpdateStatus()
	{
		switch(eInternetStatus)
		{
		case eStatus.ShowLoading:
			if(Time.time - m_fLastTime >= 1.0f)
			{
				CWindowManager.Instance.HideMiniLoading();
				CheckInternet(m_pCallback);
			}
			break;
		case eStatus.Connected:
			if(Time.time - m_fLastTimeCheckInternet >= 0.25f)
			{
				CheckInternet(m_pCallback);
				m_fLastTimeCheckInternet = Time.time;
			}
			break;
		case eStatus.DisConnected:
			if(!Singleton<CWindowManager>.Instance.IsShowNetworkError())
			{
				// Resets to None first because ChangeStatus ignores an unchanged status; this
				// reopens the error window if it closed some other way.
				eInternetStatus = eStatus.None;
				ChangeStatus(eStatus.DisConnected);
			}
			break;
		}
	}
	#endregion
}
