/*
 * Wraps a UI Slider element, fetching the component on first use and forwarding value changes to a
 * caller's delegate.
 */
using UnityEngine.UI;

public class SliderUI : ElementBaseUI
{
    private Slider m_Slider;

    public SliderUI()
    {
        m_elementType = EElementType.Slider;
    }

    public Slider slider
    {
        get
        {
            if (m_Slider == null)
            {
                m_Slider = m_Obj.GetComponent<Slider>();
            }
            return m_Slider;
        }
    }

    public void SetOnValueChanged(OnValueChangedDelegate onValueChangedDelegate)
    {
        if (slider != null)
        {
            // Each call adds another listener; the delegate receives the slider's value read when
            // the event fires.
            slider.onValueChanged.AddListener(delegate
            {
                onValueChangedDelegate(slider.value);
            });
        }
    }
}
