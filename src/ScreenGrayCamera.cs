/*
 * Fades the camera image toward gray and dark through a full-screen shader pass. GrayCamera starts
 * the fade and sets its targets, and Update then eases the _Gray and _Black material values toward
 * those targets each frame. OnRenderImage applies the material only while the fade is active, and
 * ResetCamera switches it off and restores the starting values.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
public class ScreenGrayCamera : MonoBehaviour
{
    Shader grayShader;
    Material grayMat;
    float gray;
    float endGray;
    /// <summary>
    /// Starts at 1, the value ResetCamera also restores.
    /// </summary>
    float black = 1;
    bool graying;
    float speed;
    private float endBlack;

    void Start()
    {
        grayShader = Shader.Find("Game/ScreenGray");
        grayMat = new Material(grayShader);
    }
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // Falls back to a plain copy when not graying or when Shader.Find found nothing.
        if (graying && grayShader != null)
        {
            Graphics.Blit(src, dest, grayMat);
        }
        else
        {
            Graphics.Blit(src, dest);
        }
    }
    public void GrayCamera(float speed = 3f, float endGray = 0.85f, float endBlack = 0.5f)
    {
        graying = true;
        this.speed = speed;
        this.endGray = endGray;
        this.endBlack = endBlack;
    }
    public void ResetCamera()
    {
        graying = false;
        gray = 0;
        // The values are pushed to the material immediately, because Update stops writing them
        // once graying is false.
        grayMat.SetFloat("_Gray", gray);
        black = 1;
        grayMat.SetFloat("_Black", black);
    }
    void Update()
    {
        if (graying)
        {
            // Lerp by deltaTime times speed approaches the target exponentially. At 60 fps with
            // speed 3, t is 0.05, so the first frame moves gray from 0 to 0.0425.
            gray = Mathf.Lerp(gray, endGray, Time.deltaTime * speed);
            black = Mathf.Lerp(black, endBlack, Time.deltaTime * speed);
            grayMat.SetFloat("_Gray", gray);
            grayMat.SetFloat("_Black", black);
        }
    }
}
