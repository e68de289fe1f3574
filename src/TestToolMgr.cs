/*
 * Keeps a debug singleton across scene loads. When CannonDrawLine is ticked in the Inspector,
 * Start creates a child "Draw" object with a LineRenderer and exposes it as CannonlineRend.
 */
using UnityEngine;

public class TestToolMgr : Singleton<TestToolMgr> {

    [Header("开启炮台画线功能")]
    public bool CannonDrawLine;

    public LineRenderer CannonlineRend;

    // Use this for initialization
    void Awake()
    {
        GameObject.DontDestroyOnLoad(this);
    }

    void Start()
    {
        if (CannonDrawLine)
        {
            GameObject empty = new GameObject("Draw");
            empty.transform.SetParent(transform);
            CannonlineRend = empty.AddComponent<LineRenderer>();
        }
    }
}
