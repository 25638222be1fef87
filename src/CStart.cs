/*
 * Loads the start prefab through the CGameObject base using a fixed path.
 */
using UnityEngine;

public class CStart:CGameObject
{
	const string PATH="resources/prefab/start.x";
	public CStart():base(string.Empty)
	{
		m_path=PATH;
	}

}
