/*
 * Singleton implementing IResourceMgr. Load returns default(T), which is null for Object types,
 * and LoadAsync returns without invoking its callback.
 */
using System;
using UnityEngine;

public class AssetBundleLoader :Singleton<AssetBundleLoader>,IResourceMgr
{
    public T Load<T>(string path, AssetType type) where T : UnityEngine.Object
    {
        return default(T);
    }

    public void LoadAsync<T>(string path, AssetType type, Action<T> callBack) where T : UnityEngine.Object
    {
        
    }
}
