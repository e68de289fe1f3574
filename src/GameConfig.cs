using UnityEngine;

/// <summary>
/// 游戏公共配置信息
/// </summary>
public class GameConfig
{
    /// <summary>
    /// 整数转浮点数因子
    /// </summary>
    public const float I2F_FACTOR = 0.01f;

    /// <summary>
    /// 暴击伤害因子
    /// </summary>
    public const float CRITICAL_FACTOR = 1.5f;

    /// <summary>
    /// 回调失败
    /// </summary>
    public const int HTTPERROR =400;
    /// <summary>
    /// 回调成功
    /// </summary>
    public const int HTTPRIGHT = 200;
    
    
    /// <summary>
    /// 一场怪物最大数量
    /// </summary>
    public const int ENEMYMAX = 5;

    /// <summary>
    /// 设置怪物好龙之间最小距离
    /// </summary>
    public const float DISTANCE = 1.8f;

    /// <summary>
    /// 随机顶点扰动
    /// </summary>
    public const int ANGLE_OFFSET = 10;

    /// <summary>
    /// 随机人物之间的随机偏差
    /// </summary>
    public const float RANDOM_OFFSET = 1.5f;

    /// <summary>
    /// 像素 unit /（世界坐标）
    /// </summary>
    public const float PIXELSPERUNIT = 100;

    /// <summary>
    /// 适配unit 1080
    /// </summary>
    public const float TEXADAPTPIXEL_W = 1080;

    /// <summary>
    /// 适配unit 1080*1920
    /// </summary>
    public const float TEXADAPTPIXEL_H = 1920;
    
    
    /// <summary>
    /// 0.75 world units. With PIXELSPERUNIT at 100, that is 75 pixels at the 1080 by 1920
    /// reference size.
    /// </summary>
    public const float SPINEOFFSETY = 0.75f;
}
