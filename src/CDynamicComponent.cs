/*
 * Container element that builds child panels at runtime from prefab instances, parents them under
 * its own rect and keeps them in a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CDynamicComponent : ElementBaseUI
{
    public CDynamicComponent()
    {
        m_elementType = EElementType.DynamicComponent;
        m_list = new List<PanelUI>();
    }

    private const string ComponentPath = "";
    private List<PanelUI> m_list;

    public PanelUI AddItem(string itemName, bool bShow = true)
    {
        var ret = new PanelUI();
        ret.ElementName = itemName;
        ret.ElementObj = Singleton<CDynamicElementManager>.Instance.GetPrefabInstance(itemName);
        // ElementName was set before ElementObj, so its setter could not rename the instance.
        ret.ElementObj.name = itemName;
        ret.ParentObj = this.rectTransform;
        ret.SetLayer(this.m_Obj.layer, false);
        ret.Init();
        ret.PreloadUI();
        // A panel still loading only records a show request here; it appears once its loading
        // finishes.
        ret.SetActive(bShow);

        m_list.Add(ret);
        return ret;
    }
}
