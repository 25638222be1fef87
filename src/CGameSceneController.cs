/*
 * Scene controller that starts a loading screen and enters scene 2 when constructed. It ends
 * loading once the base class reports the scene loaded, and Dispose releases the loader after the
 * base.
 */
using UnityEngine;

public class CGameSceneController : SceneController
{
	private CGameSceneLoading m_GameSceneLoading;
	
	public CGameSceneController():base()
	{
		m_GameSceneLoading = new CGameSceneLoading();
		
		m_GameSceneLoading.StartLoading();
		
		m_GameSceneLoading.EnterScene(2u, true);
	}
	
	public override void Dispose()
	{
		base.Dispose();
		m_GameSceneLoading.Dispose();
		m_GameSceneLoading = null;
	}
	
	protected override void LoadSceneCompleted(GameObject o, params object[] args)
	{
		base.LoadSceneCompleted(o, args);
		m_GameSceneLoading.EndLoading();
	}
	
	protected override void Update()
	{
		base.Update();
	}
}
