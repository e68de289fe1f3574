[System.Serializable]
public class TalkTable : BaseTable
{
    /// <summary>
    ///名字
    /// </summary>
    public  string Name;
    /// <summary>
    ///对话内容
    /// </summary>
    public  string Info;
    /// <summary>
    ///对话左右
    /// </summary>
    public  int LiftRight;
    /// <summary>
    ///需要翻转
    /// </summary>
    public  int Mirror;
    /// <summary>
    ///图片路径
    /// </summary>
    public  string PicturePath;
    /// <summary>
    ///图片缩放倍数
    /// </summary>
    public  int Multiple;
}
/// <summary>
/// Copies each talk row into DataArray; LiftRight and Mirror are int flags.
/// </summary>
public class TalkTables : BaseTable
{
    public  TalkTable[] TalkArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < TalkArray.Length; i++)
        {
            DataArray.Add(TalkArray[i]);
        }
    }
}
