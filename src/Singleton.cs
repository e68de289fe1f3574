/*
 * Lazily gives one component per T: it finds an existing one in the scene, or else creates a
 * GameObject named after the type with T added. After an instance has been destroyed, Instance
 * returns null unless ResetSingleton is set.
 */
using UnityEngine;
public class Singleton<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// Static fields in a generic class are separate for each T, so this flag covers only one
    /// singleton type.
    /// </summary>
    protected static bool Destroyed = false;
    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (Destroyed && !GlobalGameData.ResetSingleton)
                {
                    return null;
                }
                if (instance == null)
                {
                    // A destroyed instance also compares equal to null, so the lookup runs again
                    // and can find or create a replacement.
                    instance = (T)FindObjectOfType(typeof(T));
                    if (instance == null)
                    {
                        instance = new GameObject { name = typeof(T).Name }.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }

    private static T instance;
    private static object _lock = new object();
    protected virtual void OnDestroy()
    {
        Destroyed = true;
    }
}
