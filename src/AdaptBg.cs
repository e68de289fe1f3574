/*
 * Sizes the background sprite to the camera view. Its height is 1080 / PIXELSPERUNIT units when
 * the orthographic size is 5.4 and grows in step with the size. Its width follows the standard
 * width-to-height ratio.
 */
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
            float standardSize = 5.4f;
            float curHeight = (curSize / standardSize) * 1080f / GameConfig.PIXELSPERUNIT;
            sr.size = new Vector2(curHeight / (GlobalGameData.StandardH / GlobalGameData.StandardW), curHeight);
        }
    }
}
