/*
 * Wraps a UI Text element; Content reads and writes that component's text, looked up once and
 * cached.
 */
using UnityEngine.UI;

public class TextUI : ElementBaseUI
{
    private Text m_Text;

    public TextUI()
    {
        m_elementType = EElementType.Text;
    }

    public string Content
    {
        get
        {
            return Text.text;
        }
        set
        {
            Text.text = value;
        }
    }

    public Text Text
    {
        get
        {
            if (m_Text == null)
            {
                m_Text = m_Obj.GetComponent<Text>();
            }
            return m_Text;
        }
    }
}
