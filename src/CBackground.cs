/*
 * Loads the stage background prefab. Once it is loaded, it tints the back layer with the current
 * stage's two colours and fills the front layer with a per-stage sprite that arrives
 * asynchronously.
 */
using UnityEngine;
public class CBackground:CGameObject
{

	const string PATH="resources/prefab/environment/background.x";
	private SpriteRenderer m_Background;
	private SpriteRenderer m_Foreground;
	public CBackground():base(string.Empty)
	{
		m_path=PATH;
		
	}
	protected override void LoadObjectCompleted(string interim, Object asset)
	{
		base.LoadObjectCompleted(interim, asset);
		// Children named "1" and "2" must exist in the prefab, because the result of Find is used
		// without a null check.
		m_Background=transform.Find("1").gameObject.GetComponent<SpriteRenderer>();
		m_Foreground=transform.Find("2").gameObject.GetComponent<SpriteRenderer>();

		Color cBottom;
		Color cTop;
		cBottom=Utility.HexToColor(Singleton<CStageManager>.Instance.curStage.sBotomColor);
		cTop=Utility.HexToColor(Singleton<CStageManager>.Instance.curStage.sTopColor);

		m_Background.material.SetColor("_Color",cBottom);
		m_Background.material.SetColor("_Color2",cTop);

		int stage=Singleton<CStageManager>.Instance.curStage.iStageNum;

		// Stage numbers below 1 fall back to 1, so stage 0 loads play_background_1 and stage 4
		// loads play_background_4.
		if(stage<1)
		{
			stage=1;
		}

		string textureName=string.Format("play_background_{0}",stage);

		Singleton<CTextureDynamic>.Instance.LoadTexture(textureName,(Sprite sprite)=>{
			m_Foreground.sprite=sprite;
		});
	}
}
