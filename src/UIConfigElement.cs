/*
 * One entry of a panel's UI config: the element below the panel root (sName), the font of its
 * Text, and the atlas, sprite name, pivot, rect and border its Image sprite is cut with;
 * trans = SpriteSwap puts the sprite on the Button's pressed state instead.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIConfigElement
{
    public string sName;
    public string fontName;
    public string atlasName;
    public string spriteName;
    public Vector2 pivot;
    public Rect rect;
    public Vector4 border;
    public Selectable.Transition trans;

    public UIConfigElement()
    {
    }

    public UIConfigElement(UIConfigElement other)
    {
        sName = other.sName;
        fontName = other.fontName;
        atlasName = other.atlasName;
        spriteName = other.spriteName;
        pivot = other.pivot;
        rect = other.rect;
        border = other.border;
        trans = other.trans;
    }
}
