/*
 * Draws the guide mask. Mask takes a GuideData, passes it to the MaskEvent raycast filter and
 * writes its center and size into the shader properties of the mask material. Awake reads that
 * material once from the Image on the MaskEvent object.
 */
using UnityEngine;
using static GlobalEnum;

public class MaskPanel : UIBasePanel
{
    [SerializeField]
    private MaskEvent m_MaskEvent;
    private Material m_MaskMat;

    protected override void Awake()
    {
        base.Awake();
        // A missing material throws right away, because Mask writes to this material on every
        // call.
        m_MaskMat = m_MaskEvent.GetComponent<UnityEngine.UI.Image>().material;
        if (m_MaskMat == null)
        {
            throw new System.Exception("MaskPanel Material 初始化失败");
        }
    }

    public override void InitData(object objet)
    {

    }

    protected override void InitPanel()
    {

    }

    public override void Close(System.Action callBack = null)
    {
        base.Close(callBack);
    }

    protected override void PreOpen()
    {
        m_Mask = false;
        base.PreOpen();
    }

    public void Mask(MaskEvent.GuideData data)
    {
        // BlurOffset is copied from the shader's _BlurRate before SetTarget. This makes the click
        // test shrink the target by the same blurred edge the shader draws.
        data.BlurOffset = m_MaskMat.GetFloat("_BlurRate");
        m_MaskEvent.SetTarget(data);

        m_MaskMat.SetVector("_Center", new Vector4(data.CenterPos.x, data.CenterPos.y, 0, 0));
        // _toggle picks the shape in the shader: 1 for the circle, which uses _Radius, and 0 for
        // the rectangle, which uses _RectW and _RectH.
        if (data.MaskType == MaskType.Sector)
        {
            //圆形
            m_MaskMat.SetFloat("_Radius", data.Rect.x);
            m_MaskMat.SetInt("_toggle", 1);
        }
        else
        {
            //方形
            m_MaskMat.SetFloat("_toggle", 0);
            m_MaskMat.SetFloat("_RectW", data.Rect.x);
            m_MaskMat.SetFloat("_RectH", data.Rect.y);
        }
    }

}
