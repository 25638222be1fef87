/*
 * Base for window styles: holds the owning mediator and the RectTransform to animate, which
 * SetRectTranform can supply or which is otherwise taken from the owner's Panelobj on first use
 * and cached.
 */
using UnityEngine;

public abstract class CMediatorStyle
{
    protected BaseMediator m_pOwner;
    RectTransform localRect;
    public CMediatorStyle(BaseMediator uibase)
    {
        m_pOwner = uibase;
    }

    protected RectTransform m_pRectTransform
    {
        get
        {
            if(localRect == null)
            {
                localRect = m_pOwner.Panelobj.GetComponent<RectTransform>();
            }
            return localRect;
        }
        set
        {
            localRect = value;
        }
    }
    public virtual void SetRectTranform(RectTransform root)
    {
        m_pRectTransform = root;
    }
    public virtual void Update()
    {
    }
    public virtual void Open()
    {
    }

    public virtual void Close()
    {
    }
}
