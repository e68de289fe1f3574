[System.Serializable]
public class GuidanceTable : BaseTable
{
    /// <summary>
    ///类型
    /// </summary>
    public  int Type;
    /// <summary>
    ///信息
    /// </summary>
    public  string Info;
    /// <summary>
    ///图片路径
    /// </summary>
    public  string PicturePath;
    /// <summary>
    ///世界还是ui
    /// </summary>
    public  int UiorGame;
    /// <summary>
    ///遮罩路径
    /// </summary>
    public  string MaskPath;
    /// <summary>
    ///遮罩类型
    /// </summary>
    public  int MaskType;
}
/// <summary>
/// Copies each guidance row into DataArray in array order; a null GuidanceArray throws.
/// </summary>
public class GuidanceTables : BaseTable
{
    public  GuidanceTable[] GuidanceArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < GuidanceArray.Length; i++)
        {
            DataArray.Add(GuidanceArray[i]);
        }
    }
}
