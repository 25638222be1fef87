/*
 * Wraps an element holding a UI Image and fetches that component on first access.
 */
using UnityEngine.UI;

public class ImageUI : ElementBaseUI
{
    private Image m_Image;

    public ImageUI()
    {
        m_elementType = EElementType.Sprite;
    }

    public Image image
    {
        get
        {
            if (m_Image == null)
            {
                // Returns null without caching while no object is assigned, so a later call can
                // still find the Image.
                if (m_Obj == null)
                    return null;
                m_Image = m_Obj.GetComponent<Image>();
            }
            return m_Image;
        }
    }
}
