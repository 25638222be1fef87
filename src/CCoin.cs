/*
 * Coin pickup that loads its prefab, adds a CActor and listens for that actor's trigger enters.
 */
using UnityEngine;

public class CCoin : CGameObject
{
	const string PATH = "resources/prefab/coin.x";


	private CActor m_Actor;

	public CCoin() : base(string.Empty)
	{
		m_path = PATH;
	}

	protected override void LoadObjectCompleted(string interim, Object asset)
	{
		base.LoadObjectCompleted(interim, asset);
		m_Actor = GameObject.AddComponent<CActor>();
		m_Actor.EventTriggerEnter += EventTriggerEnter;
	}

	void EventTriggerEnter(GameObject go)
	{
		// Any object whose name contains EGG, in any case, collects the coin: the count rises, the
		// coin hides, both panels redraw the count and a sound plays.
		if (go.name.ToUpper().Contains("EGG"))
		{
			Debug.Log("Egg");
			Singleton<CPlayerData>.Instance.gameData.iCoin++;
			SetActive(false);

			((CGameSceneMediator)Driver.Instance.uiManager.GetMediator("Panel_Game")).RefreshCoin();

			((CLuckyChanceMediator)Driver.Instance.uiManager.GetMediator("Panel_LuckyChance")).RefreshCoin();

			Singleton<CSoundManager>.Instance.PlaySound("12_coin");
		}
	}

}
