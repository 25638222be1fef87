/*
 * Switches this object's Animation and particle emission off when Unity reports its renderer
 * invisible, and back on when it becomes visible.
 */
using UnityEngine;

public class SceneDynamicHide : MonoBehaviour
{
	Animation m_animation;
	ParticleSystem m_ps;

	void Awake ()
	{
		m_animation = GetComponent<Animation>();
		m_ps = GetComponent<ParticleSystem>();
	}

	void OnBecameVisible() {
		SetAniEnable(true);
    }

	void OnBecameInvisible() {
		SetAniEnable(false);
    }
	/// <summary>
	/// Components missing at Awake stay null and are skipped.
	/// </summary>
	void SetAniEnable(bool enable){
		if(m_animation != null){
			m_animation.enabled = enable;
		}
		if(m_ps != null){
			m_ps.enableEmission = enable;
		}
	}
}
