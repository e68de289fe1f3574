/*
 * Puts a flowing-light material on a UI image and feeds it the color, speed and direction set in
 * the inspector. Awake gives an Image a new material built from the flow-light shader and measures
 * where its sprite sits in its texture. Start then calls SetShader to pass all these values to the
 * material.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFlowLight : MonoBehaviour
{
    public Color tintCol = Color.white; //反光颜色
    public float speed = 12f;//速度
    //WidthRate,HeightRate,XOffect,YOffset 是为了解决 反光只能照射在整个图片上，而不能照射在图片的空白地方
    // WidthRate  为 width / 整张大图的width  ,HeightRate为height / 整张图的height, XOffset = x/width  ,YOffset = y/height
    // 在运行时获取 图片的 x .y .width .height 图片所在大图 的width 和 height
    private float widthRate = 1;
    private float heightRate = 1;
    private float xOffsetRate;
    private float yOffsetRate;
    private MaskableGraphic maskableGraphic;

    public bool directR;
    void Awake()
    {
        maskableGraphic = GetComponent<MaskableGraphic>();
        if (maskableGraphic)
        {
            Image image = maskableGraphic as Image;
            if (image)
            {
                //将反光材质赋予UI
                image.material = new Material(Shader.Find("MyGame/UI/Flowlight"));
                //获取meshData.  width,height,x,y 
                widthRate = image.sprite.textureRect.width * 1f / image.sprite.texture.width;
                heightRate = image.sprite.textureRect.height * 1f / image.sprite.texture.height;
                xOffsetRate = image.sprite.textureRect.xMin * 1f / image.sprite.texture.width;
                yOffsetRate = image.sprite.textureRect.yMin * 1f / image.sprite.texture.height;
            }
        }
        Debug.Log(string.Format(" widthRate{0}, heightRate{1}， xOffsetRate{2}， yOffsetRate{3}", widthRate, heightRate, xOffsetRate, yOffsetRate));
    }
    // Start is called before the first frame update
    void Start()
    {
        SetUIFlow();
    }

    public void SetUIFlow()
    {
        SetShader();
    }

    /// <summary>
    /// Can be called again after changing tintCol, speed or directR; it needs the MaskableGraphic
    /// that Awake looked up on the same object.
    /// </summary>
    public void SetShader()
    {
        maskableGraphic.material.SetColor("_FlowlightColor", tintCol);
        maskableGraphic.material.SetFloat("_MoveSpeed", speed);
        maskableGraphic.material.SetFloat("_WidthRate", widthRate);
        maskableGraphic.material.SetFloat("_HeightRate", heightRate);
        maskableGraphic.material.SetFloat("_XOffset", xOffsetRate);
        maskableGraphic.material.SetFloat("_YOffset", yOffsetRate);
        maskableGraphic.material.SetFloat("_ClipSoftX", 10);
        maskableGraphic.material.SetFloat("_ClipSoftY", 10);
        maskableGraphic.material.SetFloat("_DirectR", directR ? 1 : 0);
    }
}
