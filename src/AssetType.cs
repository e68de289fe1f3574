/// <summary>
/// 资源类型
/// </summary>
public enum AssetType
{
    /// <summary>
    /// 预制体，加载后实例化
    /// </summary>
    Prefab,
    AudioClip,
    TextAsset,
    Sprite,
    Shader,
    /// <summary>
    /// 图集中的图片，路径为 图集路径/图片名
    /// </summary>
    Atlas
}
