/*
 * Shows a loading spinner drawn above the panels that share its parent. Each Update turns the
 * image by -30 degrees around z, so the speed follows the frame rate; at 60 fps that is 1800
 * degrees per second.
 */
using UnityEngine;
public class CMiniloadingMediator : BaseMediator
{
    ImageUI m_ImageLoading;

    public CMiniloadingMediator()
        :base()
    {
        this.PanelName = "Panel_MiniLoading";
    }

    protected override void InitComponent()
    {
        base.InitComponent();
        m_ImageLoading = panel.GetElementBase("(Image)Loading") as ImageUI;
    }

    public override void Open()
    {
        base.Open();
        panel.rectTransform.SetAsLastSibling();
    }

    public override void Update()
    {
        base.Update();
        if (m_ImageLoading != null)
        {
            m_ImageLoading.rectTransform.Rotate(Vector3.forward, -30);
        }
    }
}
