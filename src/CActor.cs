/*
 * MonoBehaviour that turns Unity's Update, FixedUpdate and 2D trigger callbacks into public
 * delegates, so plain C# objects such as coins and characters can react to them without their own
 * component. Trigger delegates receive the other collider's GameObject.
 */
using UnityEngine;

public class CActor : MonoBehaviour
{

	public System.Action<GameObject> EventTriggerEnter;
	public System.Action<GameObject> EventTriggerExit;
	public System.Action EventUpdate;
	public System.Action EventFixedUpdate;
	private Transform m_Transform;
	/// <summary>
	/// Caches transform on first access and reuses it afterwards.
	/// </summary>
	public Transform pTransform
	{
		get
		{
			if (m_Transform == null)
			{
				m_Transform = transform;
			}
			return m_Transform;
		}
	}

	protected virtual void wake()
	{

	}

	/// <summary>
	/// Clears EventUpdate so a destroyed actor drops its per-frame handler.
	/// </summary>
	protected virtual void OnDestroy()
	{
		EventUpdate = null;
	}

	// Update is called once per frame
	protected virtual void Update()
	{
		if (EventUpdate != null)
			EventUpdate();
	}
	protected virtual void FixedUpdate()
	{
		if (EventFixedUpdate != null)
			EventFixedUpdate();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (EventTriggerEnter != null)
			EventTriggerEnter(other.gameObject);
	}
	private void OnTriggerExit2D(Collider2D other)
	{
		if (EventTriggerExit != null)
			EventTriggerExit(other.gameObject);
	}
}
