/*
 * Character subclass that, after loading, sits at a height chosen by its floor and loads its coin.
 * Collider plays a short animator Action sequence and slides any linked hidden CFuni objects down
 * into place. Fading flips alpha between 0 and 1, and the static m_eLastStatus makes consecutive
 * BeginFade calls across all instances start in opposite phases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CFuni : CCharacter
{
	List<CFuni> m_ListDynamic;


	public CFuni(CSV.CSVCharacter data, int column) : base(data, column)
	{

	}

    public CCoin coin
    {
        get;
        protected set;
    }

    protected override void LoadObjectCompleted(string interim, UnityEngine.Object asset)
	{
		base.LoadObjectCompleted(interim, asset);
		animator.speed = 8.85f;

		SetHeight();
        CreateCoin();

	}

	/// <summary>
	/// Shared by every CFuni. It starts as FadeOut, so the first BeginFade picks FadeIn with alpha
	/// 0.
	/// </summary>
	static public eFadeStatus m_eLastStatus;
	bool m_bFade;
	eFadeStatus m_eFade;
	public float alpha=1.0f;


    public void Collider()
    {
        if (eType == eCharacterType.Spring)
        {
            animator.SetInteger("Action", 2);
        }
		// Action goes to 1 after 0.09 s and back to 0 another 0.02 s later.
		m_pActor.StartCoroutine ( DelayTrigger ());
        if (m_ListDynamic != null)
        {
            foreach (CFuni dy in m_ListDynamic)
            {
                dy.ShowAndDown();
            }
        }
    }

    public void AddDynamic(List<CFuni> listDynamic)
    {
        m_ListDynamic = listDynamic;
    }

    /// <summary>
    /// Parks the object at y 6 and marks it not jumpable until ShowAndDown slides it back.
    /// </summary>
    public void HideAndUp()
    {
        bCanJumpOn = false;
        transform.position = new Vector3(m_fXOffset, 6f, 0f);
    }

    public void ShowAndDown()
    {
        bCanJumpOn = true;
        m_pActor.StartCoroutine(MoveTo(new Vector3(m_fXOffset, GetHeight(), 0f)));
    }

    public void AddCoin(CCoin c)
    {
        coin = c;
        CreateCoin();
    }

    /// <summary>
    /// Called both from AddCoin and after this object loads, so the coin loads 1.5 units above it
    /// once both exist, whichever comes last.
    /// </summary>
    void CreateCoin()
    {
        if (coin != null)
        {
            if (coin.GameObject == null)
            {
                if (GameObject != null)
                {
                    coin.BornPosition = Position + Vector3.up * 1.5f;
                    coin.LoadObject();
                }
            }
        }
    }

    IEnumerator MoveTo(Vector3 target)
    {
        float startTime = Time.time;
        Vector3 startPos = transform.position;
        float step = 0;
        // step reaches 1 after 0.1 s; Lerp clamps any overshoot, and the final assignment lands
        // exactly on target.
        while (step < 1)
        {
            step = (Time.time - startTime) / 0.1f;
            transform.position = Vector3.Lerp(startPos, target, step);
            yield return null;
        }
        transform.position = target;
    }

   

	IEnumerator DelayTrigger()
	{
		yield return new WaitForSeconds(0.09f); 


		if (animator!=null) {
			animator.SetInteger("Action", 1);
		}

		Driver.Instance.StartCoroutine (ResetAction ());
	}

	IEnumerator ResetAction()
	{
		yield return new WaitForSeconds(0.02f); 


		if (animator!=null) {
			animator.SetInteger("Action", 0);
		}
	}




	/// <summary>
	/// Floors 1, 2 and 3 map to heights 0, 1 and 2; any other floor gives 0.
	/// </summary>
	public float GetHeight(){

		switch(m_iFloor){
		case 1:
			return 0;
		case 2:
			return 1;
		case 3:
			return 2;
		}


		return 0;
	}

	private void SetHeight()
	{
		float height = GetHeight();

		Vector3 p = Position;

		p.y = height;
		Position = p;
	}

    public void SetFade()
    {
        m_bFade = true;
    }

	public enum eFadeStatus
	{
		FadeOut,
		FadeIn,
	}


    public void BeginFade()
    {
        if (!m_bFade)
        {
            return;
        }

        if (m_eLastStatus == eFadeStatus.FadeIn)
        {
            m_eFade = eFadeStatus.FadeOut;
            m_eLastStatus = eFadeStatus.FadeOut;
            SetApla(1.0f);
        }
        else
        {
            m_eFade = eFadeStatus.FadeIn;
            m_eLastStatus = eFadeStatus.FadeIn;
            SetApla(0f);
        }

    }

	/// <summary>
	/// Flips this instance's own phase without touching the shared m_eLastStatus.
	/// </summary>
	public void ToogleFade()
	{
        if (!m_bFade)
        {
            return;
        }
		if(m_eFade==eFadeStatus.FadeIn)
		{
			m_eFade=eFadeStatus.FadeOut;

			SetApla(1.0f);
		}
		else
		{
			m_eFade=eFadeStatus.FadeIn;
			SetApla(0f);
		}
	}

	void SetApla(float a)
	{
		// Before loading there is no sprite, so alpha stays unchanged.
		if(m_Sprite==null)
		{
			return;
		}

		alpha=a;
		Color c=m_Sprite.color;
		c.a=a;
		m_Sprite.color=c;
	}

	IEnumerator SetAlpha0()
	{
		yield return null;
		if (m_Sprite != null) {
			Color c = m_Sprite.color;
			c.a = 0;
			m_Sprite.color = c;
		} 
	}


}
