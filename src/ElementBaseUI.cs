/*
 * Shared base for UI element wrappers: holds the GameObject, its name, owning panel and parent,
 * caches the RectTransform on first use, and gives virtual hooks for init, showing and teardown
 * that subclasses extend.
 */
using System;
using UnityEngine;

public class ElementBaseUI
{
    protected EElementType m_elementType;
    protected GameObject m_Obj;
    protected string m_name;
    protected PanelUI m_parentPanel;
    protected RectTransform m_RectTransform;
    protected RectTransform m_parentObj;

    public RectTransform ParentObj
    {
        get
        {
            return m_parentObj;
        }
        // Reparents with worldPositionStays false, so the element keeps its local position,
        // rotation and scale under the new parent; null only clears the field.
        set
        {
            m_parentObj = value;
            if (value != null)
            {
                rectTransform.SetParent(value, false);
            }
        }
    }

    public RectTransform rectTransform
    {
        get
        {
            if (m_RectTransform == null)
            {
                m_RectTransform = m_Obj.GetComponent<RectTransform>();
            }
            return m_RectTransform;
        }
    }

    public EElementType ElementType
    {
        get
        {
            return m_elementType;
        }
    }

    public string ElementName
    {
        get
        {
            return m_name;
        }
        // Renames the GameObject only if one is already assigned, so ElementObj must be set first
        // when the object's name has to follow.
        set
        {
            m_name = value;
            if (ElementObj != null)
            {
                ElementObj.name = m_name;
            }
        }
    }

    public GameObject ElementObj
    {
        get
        {
            return m_Obj;
        }
        set
        {
            m_Obj = value;
        }
    }

    public PanelUI ParentPanel
    {
        get
        {
            return m_parentPanel;
        }
        set
        {
            m_parentPanel = value;
        }
    }

    /// <summary>
    /// Reads activeSelf, so an element under a hidden parent still reports true.
    /// </summary>
    public bool Active
    {
        get
        {
            return m_Obj.activeSelf;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void SetActive(bool value)
    {
        m_Obj.SetActive(value);
    }

    /// <summary>
    /// Unity destroys the GameObject at the end of the frame; m_Obj and m_name keep their values.
    /// </summary>
    public virtual void Destroy()
    {
        UnityEngine.Object.Destroy(m_Obj);
        m_parentPanel = null;
        m_RectTransform = null;
        m_parentObj = null;
    }
}
