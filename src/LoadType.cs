/// <summary>
/// 资源加载方式
/// </summary>
public enum LoadType
{
    /// <summary>
    /// Resources文件夹
    /// </summary>
    Resource,
    /// <summary>
    /// AssetBundle
    /// </summary>
    AssetBundle
}
