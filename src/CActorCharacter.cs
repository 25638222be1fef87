/*
 * Actor component holding a back-reference to the CCharacter that attached it.
 */
using UnityEngine;

public class CActorCharacter : CActor
{
	private CCharacter m_Entity;
	public void SetEntity(CCharacter entity)
	{
		m_Entity = entity;
	}
	public CCharacter GetEntity()
	{
		return m_Entity;
	}

}
