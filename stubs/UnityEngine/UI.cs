// Stand-in for Unity's UI components (Unity is not on this machine): UnityEngine.UI Graphic/Image/Text,
// Selectable/Button/Slider/Toggle, ScrollRect, and UnityEngine's Canvas and CanvasGroup. Nothing is
// drawn; a Button takes a click (IPointerClickHandler, sent by Host.Click) while it is active, enabled
// and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        // Its own material, else the shared default UI material.
        public virtual Material material
        {
            get { return m_Material ?? (s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")))); }
            set { m_Material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        // The rect takes the sprite's size in pixels (a canvas of 100 reference pixels per unit).
        public void SetNativeSize()
        {
            var rt = transform as RectTransform;
            if (m_Sprite != null && rt != null)
            {
                rt.m_AnchorMax = rt.m_AnchorMin;
                rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height) * (100f / m_Sprite.pixelsPerUnit);
            }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] SpriteState m_SpriteState;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }

        /// <summary>
        /// Only the flag counts here, since this CanvasGroup has no interactable setting; Unity
        /// also treats a Selectable as not interactable under a parent CanvasGroup that blocks
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable())
                m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // Clamped to min..max; a change is sent to onValueChanged.
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;
        /// <summary>
        /// The setter here only stores the flag; Unity's Toggle also raises onValueChanged and
        /// updates its ToggleGroup.
        /// </summary>
        public bool isOn { get { return m_IsOn; } set { m_IsOn = value; } }
    }

    public class ScrollRect : UIBehaviour { }
}
