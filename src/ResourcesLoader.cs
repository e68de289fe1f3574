/*
 * Loads assets synchronously from Resources. Prefabs are returned as instantiated copies, renamed
 * to the last path segment. Atlas sprites are looked up by name inside the atlas at the parent
 * path. Other listed types are returned as loaded. Any null result is logged as an error and
 * returned.
 */
using UnityEngine;
using System;
using UnityEngine.U2D;

public class ResourcesLoader : Singleton<ResourcesLoader>, IResourceMgr
{
    string m_BasePath = "Json/";

    /// <summary>
    /// Gives the last segment of a slash-separated path, for example "UI/Panels/Main" gives "Main".
    /// </summary>
    string GetName(string path)
    {
        string[] s = path.Split("/".ToCharArray());
        if (s.Length == 0)
            return path;
        return s[s.Length - 1];
    }

    #region 同步加载
    public T Load<T>(string path, AssetType type) where T : UnityEngine.Object
    {
        T t = null;
        switch (type)
        {
            case AssetType.Prefab:
                T obj = Resources.Load<T>(path);
                if (obj != null)
                {
                    t = GameObject.Instantiate(obj);
                    t.name = GetName(path);
                }
                break;
            case AssetType.AudioClip:
            case AssetType.TextAsset:
            case AssetType.Sprite:
            case AssetType.Shader:
                t = Resources.Load<T>(path);
                break;
            case AssetType.Atlas:
                string[] split = path.Split("/".ToCharArray());
                var spriteName = split[split.Length - 1];
                // "UI/Atlas/icon" loads the atlas "UI/Atlas" and asks it for "icon". For a
                // single-segment path, Math.Max keeps one segment, so that segment serves as both
                // atlas path and sprite name.
                t = Resources.Load<SpriteAtlas>(string.Join("/", split, 0, Math.Max(1, split.Length - 1)))?.GetSprite(spriteName) as T;
                break;
        }
        // An unlisted AssetType also reaches this branch, because t stays null.
        if (t == null)
        {
            UnityEngine.Debug.LogError(path + " load fail!");
        }
        return t;
    }

    #endregion

    #region 异步加载
    public void LoadAsync<T>(string path, AssetType type, Action<T> callBack) where T : UnityEngine.Object
    {
    }
    #endregion
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
