using Spine.Unity;
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class AdaptSpineBg : MonoBehaviour
{
    void Start()
    {
        SkeletonAnimation sr = GetComponent<SkeletonAnimation>();
        if (sr != null)
        {
            float curSize = Camera.main.orthographicSize;
            float standerSize = 9.6f;
            // Scales relative to a 9.6 reference; an orthographicSize of 12 gives a scale of 1.25.
            float scale = curSize / standerSize;
            sr.transform.localScale = new Vector2(scale, scale);
        }
    }
}
