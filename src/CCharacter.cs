/*
 * Base entity for a map column. It loads a character prefab named by its CSV row, places it at an
 * x based on the column, and attaches a CActorCharacter that points back to it. Animator, sprite
 * and head are looked up only after loading, so they are null until then.
 */
using UnityEngine;
using System;

public class CCharacter : CGameObject
{
	private const string RESOURCE_PATH = "resources/prefab/character/{0}.x";

	protected CActorCharacter m_pActor;

	protected CSV.CSVCharacter m_pData;

	public bool bCanJumpOn = true;

	public CCharacter(CSV.CSVCharacter data, int column) : base (string.Empty)
	{        
		m_pData = data;
        // Column 0 sits one DISTANCE_FUNI right of the origin, and column 2 sits three.
        m_fXOffset = Constants.DISTANCE_FUNI * (column + 1);
        m_path = string.Format(RESOURCE_PATH, m_pData.sPrefab);
		m_iFloor = data.iFloor;

        iComlumnIndex = column;
	}

	public int floor
	{
		get { return m_iFloor; }
	}

    public Vector3 headPosition
    {
        get { return m_Head.position; }
	}

	public eCharacterType eType
	{
		get { return m_pData.eType; }
	}

    public int iComlumnIndex
    {
        get;
        protected set;
    }

	public Animator animator
	{
		get;
		protected set;
	}

    protected float m_fXOffset;
    protected Transform m_Head;
    protected SpriteRenderer m_Sprite;
	protected int m_iFloor;

	protected override void LoadObjectCompleted (string interim, UnityEngine.Object asset)
	{
		base.LoadObjectCompleted (interim, asset);
		animator = GameObject.GetComponent<Animator> ();
        m_Sprite = GameObject.GetComponent<SpriteRenderer>();
		m_pActor = GameObject.AddComponent<CActorCharacter>();
		m_pActor.SetEntity(this);
        // Resets y to 0; subclasses such as CFuni raise it afterwards.
        transform.position = new Vector3(m_fXOffset, 0f, 0f);

        m_Head = transform.Find("Head");

		// A missing Head child is only logged, which leaves m_Head null.
		if (m_Head == null) {
			Debug.Log (GameObject + " No head");
		}
        Name = "Character_" + iComlumnIndex;
    }

    public void SetColor(Color c)
    {
        if (m_Sprite != null)
        {
            m_Sprite.color = c;
        }
    }

	public void SetFloor(int iFloor)
	{
		m_iFloor = iFloor;
	}
}
