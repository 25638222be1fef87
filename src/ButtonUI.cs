/*
 * Wraps a UI Button element so callers can read its Button and label on first use and attach click
 * handlers that also play a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUI : ElementBaseUI
{
    private Text m_Text;
    private Button m_Button;
    /// <summary>
    /// Passed to the sound manager after every click handled through SetClickDelegate.
    /// </summary>
    public string sSoundName = "06_buttom";

    public ButtonUI()
    {
        m_elementType = EElementType.Button;
    }

    public Button Button
    {
        get
        {
            if (null == m_Button)
            {
                m_Button = m_Obj.GetComponent<Button>();
            }
            return m_Button;
        }
    }

    public Text Text
    {
        get
        {
            if (m_Text == null)
            {
                m_Text = UITool.GetUIText(m_Obj);
            }
            return m_Text;
        }
    }

    /// <summary>
    /// Each call adds another listener and earlier ones stay; the caller's handler runs before the
    /// sound plays.
    /// </summary>
    public void SetClickDelegate(ClickDelegate clickDelegate)
    {
        if (Button != null)
        {
            Button.onClick.AddListener(delegate {
                clickDelegate();
                Singleton<CSoundManager>.Instance.PlaySound(sSoundName);
            });
        }
    }
}
