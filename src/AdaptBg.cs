using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AdaptBg : MonoBehaviour
{
    void Start()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            float curSize = Camera.main.orthographicSize;
            float standerSize = 5.4f;
            // Example: orthographicSize 5.4 gives a height of 10.8 units (1080 px at 100 px per
            // unit); the width follows the StandardW/StandardH ratio.
            float curHeight = (curSize / standerSize) * 1080f / 100f;
            sr.size = new Vector2(curHeight / (GlobalGameData.StandardH / GlobalGameData.StandardW), curHeight);
        }
    }
}
