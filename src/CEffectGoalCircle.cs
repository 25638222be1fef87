/*
 * Animates a ring of twelve sprites circling at a fixed radius, tinted by goal difficulty. When
 * the asset finishes loading, the template sprite under Root/Item is colored and cloned eleven
 * times under Root, and an added CActor's update event starts driving the animation. Each frame
 * places every sprite 30 degrees apart around the circle, then advances the shared rotation angle.
 * Destroying the object unsubscribes the update handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CEffectGoalCircle : CGameObject
{
    private const string EFFECT_PATH = "resources/prefab/effects/FX_GoalCircle.x";
    /// <summary>
    /// Distance of every sprite from the Root origin, in local units.
    /// </summary>
    private const float m_fRadius = 0.7f;
    private CActor m_Actor;
    private eCharacterType m_eType;
    /// <summary>
    /// Rotation offset in degrees shared by all sprites, reset to 0 once it reaches 360.
    /// </summary>
    private float m_CurAngle;
    private List<SpriteRenderer> m_Sprites;

    public CEffectGoalCircle(eCharacterType charType)
        : base(EFFECT_PATH)
    {
        m_eType = charType;
    }

    protected override void LoadObjectCompleted(string interim, UnityEngine.Object asset)
    {
        base.LoadObjectCompleted(interim, asset);
        m_Actor = GameObject.AddComponent<CActor>();
        m_Actor.EventUpdate += Update;

        GameObject itemObject = transform.Find("Root/Item").gameObject;
        Transform root = transform.Find("Root");

        m_Sprites = new List<SpriteRenderer>();
        SpriteRenderer spriteRenderer = itemObject.GetComponent<SpriteRenderer>();
        SetColor(spriteRenderer);
        m_Sprites.Add(spriteRenderer);

        // Eleven clones plus the template make twelve sprites, which at 30 degrees apart fill the
        // whole circle.
        for (int i = 0; i < 11; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(itemObject);
            spriteRenderer = item.GetComponent<SpriteRenderer>();
            // Passing false keeps the clone's local transform rather than its world pose.
            spriteRenderer.transform.SetParent(root, false);
            SetColor(spriteRenderer);
            m_Sprites.Add(spriteRenderer);
            spriteRenderer.name = i.ToString();
        }
    }

    public override void DestroyObject(eObjectDestroyType type)
    {
        base.DestroyObject(type);
        m_Actor.EventUpdate -= Update;
    }

    private void Update()
    {
        CalculatorPos();
        AddAngle();
    }

    private void SetColor(SpriteRenderer sprite)
    {
        // Character types other than the three goal types leave the sprite's prefab color
        // unchanged.
        switch (m_eType)
        {
            case eCharacterType.Goal_Easy:
                sprite.color = Utility.HexToColor("EDBE7E");
                break;
            case eCharacterType.Goal_Medium:
                sprite.color = Utility.HexToColor("FEEAEA");
                break;
            case eCharacterType.Goal_Hard:
                sprite.color = Utility.HexToColor("F4F431");
                break;
        }
    }

    private void AddAngle()
    {
        // Turns at 60 degrees per second, so one lap takes six seconds; the reset to 0 drops any
        // overshoot past 360.
        m_CurAngle += 60 * Time.deltaTime;
        if (m_CurAngle >= 360)
        {
            m_CurAngle = 0;
        }
    }

    private void CalculatorPos()
    {
        for (int i = 0; i < m_Sprites.Count; i++)
        {
            // The negated angle makes the ring turn clockwise; e.g. sprite 3 at m_CurAngle 15 sits
            // at -(90 + 15) = -105 degrees.
            float targetAngle = (-(i * 30f + m_CurAngle)) * Mathf.Deg2Rad; //Convert degress to radians
            float x = (m_fRadius * Mathf.Cos(targetAngle)); //Find the offset of the new position
            float y = (m_fRadius * Mathf.Sin(targetAngle));
            m_Sprites[i].transform.localPosition = new Vector3(x, y, 0f);
        }
    }
}
