/*
 * Creates a CGameObject from a path built from the given effect name.
 */
using UnityEngine;

public class CEffect : CGameObject
{
	private const string EFFECT_PATH = "resources/prefab/effects/";

	/// <summary>
	/// For example, the name "fire" gives the base constructor "resources/prefab/effects/fire.x".
	/// </summary>
	public CEffect(string name)
		: base(string.Format("{0}{1}.x", EFFECT_PATH, name))
	{
	}
}
