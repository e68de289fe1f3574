/*
 * Returns the Resources-based loader for LoadType.Resource and the asset-bundle loader for any
 * other value.
 */
using UnityEngine;
using UnityEngine.U2D;
using DG.Tweening;

public class ResourceMgr
{
    public static IResourceMgr GetManager(LoadType type = LoadType.Resource)
    {
        if (type == LoadType.Resource)
            return Singleton<ResourcesLoader>.Instance;
        else
            return Singleton<AssetBundleLoader>.Instance;
    }
}
