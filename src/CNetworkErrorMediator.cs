/*
 * Shows a network error dialog with refresh and exit buttons. The handlers are bound once in
 * InitComponent and forward to whatever callbacks SetCallback last stored. A null callback is
 * ignored, and the callbacks can be replaced at any time before a click.
 */
using System;
using UnityEngine;
public class CNetworkErrorMediator : BaseMediator
{
    private System.Action OnRefresh;
    private System.Action OnExit;

    ButtonUI m_ButtonRefresh;
    ButtonUI m_ButtonExit;
    public CNetworkErrorMediator()
        : base()
    {
        this.PanelName = "Panel_Network_Error";
    }
    
    protected override void InitComponent()
    {
        base.InitComponent();
        m_ButtonRefresh = panel.GetElementBase("(Button)Update") as ButtonUI;
        m_ButtonRefresh.SetClickDelegate(OnButtonRefresh_Click);
        m_ButtonExit = panel.GetElementBase("(Button)Exit") as ButtonUI;
        m_ButtonExit.SetClickDelegate(OnButtonExit_Click);
        DefaultSwitchLanguage();
    }

    public void SetCallback(System.Action refreshEvent, System.Action exitCallback)
    {
        OnRefresh = refreshEvent;
        OnExit = exitCallback;
    }

    public override void Open()
    {
        base.Open();
    }

    private void OnButtonRefresh_Click()
    {
        if (OnRefresh != null)
        {
            OnRefresh();
        }
    }

    private void OnButtonExit_Click()
    {
        if (OnExit != null)
            OnExit();
    }

    
    
}
