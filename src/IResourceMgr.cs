using System;

/// <summary>
/// 资源加载接口
/// </summary>
public interface IResourceMgr
{
    /// <summary> 同步加载 </summary>
    T Load<T>(string path, AssetType type) where T : UnityEngine.Object;

    /// <summary> 异步加载 </summary>
    void LoadAsync<T>(string path, AssetType type, Action<T> callBack) where T : UnityEngine.Object;
}
