/*
 * Shows one numbered tutorial popup at a time, with an optional guide button that raises OnGoClick
 * when pressed. The constructor hooks the static language-changed event and DestroyAll removes
 * that hook. SetStep relies on the button and popup references that InitComponent stores. It sets
 * the button's visibility, opens the panel, shows the chosen popup and hides the rest. Inside the
 * shown popup it turns on either its Japanese or its English children.
 */
using UnityEngine;
using System;

public class CTutorial_Play_Mediator : BaseMediator
{
#region System.Action Delegate
    public Action OnGoClick;  //点击开始指引
#endregion

#region UIFunction
    private ButtonUI m_ButtonGo;        //开始指引
    /// <summary>
    /// Holds nine slots so that an index equals its popup's child name; slots 0 and 1 stay null and
    /// only 2 to 8 are used.
    /// </summary>
    private Transform[] childs;
#endregion

#region UnityFunciton
    public CTutorial_Play_Mediator()
    : base()
    {
        PanelName = "Panel_Tutorial_Play";
        childs = new Transform[9];
        // The static event keeps a reference to this mediator until DestroyAll removes the
        // handler.
        CLanguageChoiceMediator.OnLanguageChanged += OnLanguageChanged;
    }
    public override void DestroyAll()
    {
        base.DestroyAll();
        CLanguageChoiceMediator.OnLanguageChanged -= OnLanguageChanged;
    }
    protected override void InitComponent()
    {
        base.InitComponent();
        m_ButtonGo = panel.GetElementBase("(Button)Go") as ButtonUI;
        m_ButtonGo.SetClickDelegate(OnButtonGo_Click);
        childs[0] = null;
        childs[1] = null;
        for (int i = 2; i <= 8; i++)
        {
            // Transform.Find returns null when no child matches the path, and SetStep then
            // dereferences that slot.
            childs[i] = Panelobj.transform.Find("Popup/" + i.ToString());
        }
        Debug.Log("Tu " + Singleton<CPlayerData>.Instance.gameData.bFirstPlayTutorial);
    }
    public override void Open()
    {
        base.Open();
        // Moving the panel to the last sibling draws it over the other panels under the same
        // parent.
        panel.rectTransform.SetAsLastSibling();
    }
    public override void Update()
    {
        base.Update();
    }
#endregion

#region CallBack
    private void OnButtonGo_Click()
    {
        if (OnGoClick != null)
        {
            OnGoClick();
        }
    }
#endregion

    /// <summary>
    /// An id of 5, for example, shows Popup/5 and hides 2 to 4 and 6 to 8; an id outside 2 to 8
    /// hides all seven. Each call with bGuide true creates another FX_04 effect under the button.
    /// </summary>
    public void SetStep(uint id, bool bGuide)
    {
        if (bGuide)
        {
            m_ButtonGo.SetActive(true);
            Singleton<CEffectManager>.Instance.Create("FX_04", Vector3.zero, 0.5f, m_ButtonGo.rectTransform, false, delegate (CEffect e)
            {
                // The effect is parented to the button, so it is scaled up 200 times in that local
                // space.
                e.transform.localScale = Vector3.one * 200;
            });
        }
        else
        {
            m_ButtonGo.SetActive(false);
        }
        Open();
        for (int i = 2; i <= 8; i++)
        {
            if (i == id)
            {
                childs[i].gameObject.SetActive(true);
                foreach (Transform tr in childs[i].transform)
                {
                    // Children whose names contain neither marker keep their current active state.
                    if (!tr.name.Contains("_JP") && !tr.name.Contains("_En"))
                        continue;
                    // Japanese shows the _JP children and hides the others, and every other
                    // language does the reverse, so "Title_JP" shows only in Japanese.
                    if (CWorld.eLanguage == eLanguageType.Japanese)
                    {
                        if (tr.name.Contains("_JP"))
                        {
                            tr.gameObject.SetActive(true);
                        }
                        else
                        {
                            tr.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (tr.name.Contains("_JP"))
                        {
                            tr.gameObject.SetActive(false);
                        }
                        else
                        {
                            tr.gameObject.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                childs[i].gameObject.SetActive(false);
            }
        }
    }

    void OnLanguageChanged()
    {
        DefaultSwitchLanguage();
    }
}
