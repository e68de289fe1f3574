/// <summary>
/// Creates one T per closed generic type on the first Instance read. A per-type lock makes
/// concurrent first reads share one object.
/// </summary>
public class SingleDataMgr<T> where T : new()
{
    protected static T m_Instance;
    private static object mLock = new object();

    public static T Instance
    {
        get
        {
            lock (mLock)
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                }
            }
            return m_Instance;
        }
    }
}
