/*
 * Scales the Spine background uniformly by the orthographic size over StandardSize. A size of 9.6
 * gives scale 1 and 12 gives 1.25.
 */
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
            float scale = curSize / MainCameraAdapt.StandardSize;
            sr.transform.localScale = new Vector2(scale, scale);
        }
    }
}
