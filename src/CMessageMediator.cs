/*
 * Shows a general message dialog with one or two buttons. SetMessage and SetCallback only store
 * values, so they must be called before Open. Open copies the stored text into the elements and
 * binds the click handlers. OneButton hides Button2 and moves Button1 to a fixed center position;
 * TwoButton puts back the position recorded in InitComponent. The dialog does not close itself on
 * a click, so each callback decides what happens next.
 */
using UnityEngine;
public class CMessageMediator : BaseMediator
{
    #region Constant
    public enum eMessageType
    {
        TwoButton,
        OneButton
    }

    /// <summary>
    /// When this Vector3 is assigned to anchoredPosition, it is converted to a Vector2 and z is
    /// dropped.
    /// </summary>
    private Vector3 centertButtonPos = new Vector3(300,110,0);
    private Vector2 m_Button1Pos;
    #endregion

    #region Field
    private ButtonUI m_Button1;
    private ButtonUI m_Button2;
    private TextUI m_TextHeader;
    private TextUI m_TextMessage;
    private System.Action m_pButton1Callback;
    private System.Action m_pButton2Callback;
    private string m_sHeader;
    private string m_sContent;
    private eMessageType m_eMessageType;
    private string m_sButton1Text;
    private string m_sButton2Text;
    #endregion

    #region Property
    #endregion

    #region Method
    public CMessageMediator()
        :base()
    {
        this.PanelName = "Panel_Message";
    }

    protected override void InitComponent()
    {
        base.InitComponent();
        m_Button1 = panel.GetElementBase("(Button)Button1") as ButtonUI;
        m_Button2 = panel.GetElementBase("(Button)Button2") as ButtonUI;
        // The position is recorded once, before any Open moves the button, so the two-button
        // layout can restore it.
        m_Button1Pos = m_Button1.Button.GetComponent<RectTransform>().anchoredPosition;
        m_TextHeader = panel.GetElementBase("(Text)Header") as TextUI;
        m_TextMessage = panel.GetElementBase("(Text)Message") as TextUI;
    }
        

    public override void Open()
    {
        base.Open();
        m_Button1.SetClickDelegate(OnButton1_Click);
        m_Button1.Text.text = m_sButton1Text;
        m_Button2.SetClickDelegate(OnButton2_Click);
        m_Button2.Text.text = m_sButton2Text;
        m_TextHeader.Content = m_sHeader;
        m_TextMessage.Content = m_sContent;

        if (m_eMessageType == eMessageType.OneButton)
        {
            m_Button2.Button.gameObject.SetActive(false);
            m_Button1.Button.GetComponent<RectTransform>().anchoredPosition = centertButtonPos;
        }
        else
        {
            m_Button2.Button.gameObject.SetActive(true);
            m_Button1.Button.GetComponent<RectTransform>().anchoredPosition = m_Button1Pos;
        }

        // Moving the panel to the last sibling draws it above the panels that share its parent.
        this.panel.rectTransform.SetAsLastSibling();
    }

    /// <summary>
    /// A null callback makes the click a no-op.
    /// </summary>
    private void OnButton1_Click()
    {
        if (m_pButton1Callback != null)
        {
            m_pButton1Callback();
        }
    }

    private void OnButton2_Click()
    {
        if (m_pButton2Callback != null)
        {
            m_pButton2Callback();
        }
    }

    public void SetMessage(string sHeader, string sContent, CMessageMediator.eMessageType type, 
        string sButton1Text, string sButton2Text)
    {
        m_sHeader = sHeader;
        m_sContent = sContent;
        m_eMessageType = type;
        m_sButton1Text = sButton1Text;
        m_sButton2Text = sButton2Text;
    }

    public void SetCallback(System.Action button1Callback, System.Action button2Callback)
    {
        m_pButton1Callback = button1Callback;
        m_pButton2Callback = button2Callback;
    }
    #endregion
}
