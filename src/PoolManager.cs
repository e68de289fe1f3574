/*
 * Reuses entities keyed by their resource path. GetEntity dequeues a live pooled instance for the
 * path, or else loads a new prefab copy, and it creates the path's queue on first use.
 * DisposeEntity deactivates an entity and queues it under its DestroyPath. It destroys the entity
 * instead when asked to, or when the queue is over its limit. A path has a queue only once
 * GetEntity has been called for it, so returns for other paths are rejected with an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

//对象重用池子
public class PoolManager : Singleton<PoolManager>
{
    /// <summary>
    /// The check is Count &gt; MaxCount, so a queue reaches 21 entries: at 20 the entity is queued,
    /// and at 21 the next returned entity is destroyed.
    /// </summary>
    const int MaxCount = 20;
    Dictionary<string, Queue<Entity>> pools = new Dictionary<string, Queue<Entity>>();

    protected override void OnDestroy()
    {
        pools.Clear();
        base.OnDestroy();
    }

    /// <summary>
    /// Returns true when the type, any of its base classes or any interface it implements equals
    /// the given type, comparing generic types by their open definition; for example
    /// List&lt;int&gt; against List&lt;&gt; gives true.
    /// </summary>
    public static bool HasImplementedRawGeneric([NotNull]Type type, [NotNull]Type generic)
    {
        if (type == null) throw new ArgumentNullException("type");
        if (generic == null) throw new ArgumentNullException("generic");
        if (type.GetInterfaces().Any(test =>
          generic == (test.IsGenericType ? test.GetGenericTypeDefinition() : test)))
        {
            return true;
        }
        while (type != null && type != typeof(object))
        {
            if (generic == (type.IsGenericType ? type.GetGenericTypeDefinition() : type))
            {
                return true;
            }

            type = type.BaseType;
        }
        return false;
    }

    T Load<T>(string path) where T : Entity
    {
        GameObject go = null;
        // The Prefab path of the loader instantiates a copy, so each miss in the pool creates a
        // new scene object, or null when the prefab is missing.
        go = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(path, AssetType.Prefab);
        if (go == null)
        {
            return null;
        }

        T entity = go.GetComponent<T>();
        if (entity == null)
        {
            // A prefab without the component gets it added to the new copy.
            return go.AddComponent<T>();
        }
        return entity;
    }

    public T GetEntity<T>(string path) where T : Entity
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        if (pools.ContainsKey(path))
        {
            if (pools[path].Count > 0)
            {
                var temp = pools[path].Dequeue();
                // Destroyed Unity objects compare equal to null, so dead entries are skipped by
                // recursing until a live one is found or the queue is empty.
                if (temp == null)
                {
                    return GetEntity<T>(path);
                }
                temp.Active = true;
                // The cast assumes that everything queued under this path is a T.
                return (T)temp;
            }
            return Load<T>(path);
        }
        pools.Add(path, new Queue<Entity>());
        return Load<T>(path);
    }

    public void DisposeEntity(Entity entity, bool destroy = false)
    {
        if (entity == null)
        {
            return;
        }

        // With destroy set, the pool is bypassed and the object is removed immediately.
        if (destroy)
        {
            entity.Dipose();
            entity.Active = false;
            GameObject.DestroyImmediate(entity.gameObject);
            return;
        }
        if (!string.IsNullOrEmpty(entity.DestroyPath))
        {
            if (pools.ContainsKey(entity.DestroyPath))
            {
                // This membership test stops one entity from being queued twice; it scans the
                // whole queue.
                if (!pools[entity.DestroyPath].Contains(entity))
                {
                    // Entities flagged Released keep their scale and skip Dipose when pooled.
                    if (!entity.Released)
                    {
                        entity.LocalScale = Vector3.one;
                        entity.Dipose();
                    }

                    entity.Active = false;
                    if (pools[entity.DestroyPath].Count > MaxCount)
                    {
                        Tools.Debug(GlobalEnum.DebugColor.Red, entity.name + "真正销毁！对象池已满！");
                        UnityEngine.Object.Destroy(entity.gameObject);
                        return;
                    }

                    pools[entity.DestroyPath].Enqueue(entity);
                    return;
                }
                Tools.Debug(GlobalEnum.DebugColor.Yellow, "对象已经回收过了-->" + entity.DestroyPath);
            }
            else
                Debug.LogError("资源不是来自对象池：" + entity.DestroyPath);
        }
        else
            Debug.LogError("回收对象资源路径不能为空！" + entity.DestroyPath);
    }
}
