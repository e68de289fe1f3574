/*
 * Adds bloom to the camera image in OnRenderImage. Parts of the source above a soft-knee threshold
 * are blurred down a chain of temporary textures that halve in size. The blur is then added back
 * up the chain level by level, and the result is combined with the source into dest. The chain
 * length follows the image size and diffusion, and all temporaries are released in the same frame.
 */
using System;
using UnityEngine;

/// <summary>
/// 自定义泛光组件/等级：★★★★☆
/// </summary>
[ExecuteInEditMode]
public class Bloom : MonoBehaviour
{
    [Tooltip("要有发光效果必须开启")]
    public bool HDR = true;
    [Tooltip("颜色")]
    public Color BloomColor = Color.white;
    [Range(0, 100)]
    [Tooltip("发光强度")]
    public float intensity = 1.0f;
    [Range(0, 10)]
    [Tooltip("屏幕上的高光亮度阀值")]
    public float threshold = 1.0f;
    [Range(0, 1)]
    [Tooltip("光线过度柔和程度")]
    public float softKnee = 0.5f;
    [Tooltip("散射程度")]
    [Range(0, 20)]
    public float diffusion = 7.0f;
    [Tooltip("方框模糊采样屏幕比值")]
    [Range(1, 8)]
    public int downSample = 2;

    private Material _bloomMaterial;
    public Material bloomMaterial
    {
        get
        {
            if (_bloomMaterial == null)
            {
                _bloomMaterial = new Material(Shader.Find("MyGame/MBloom"));
            }
            return _bloomMaterial;
        }
    }


    void Awake()
    {

    }

    void OnDestroy()
    {
        // The material built on first access is this component's own, so it goes with it.
        if (_bloomMaterial != null) DestroyImmediate(_bloomMaterial);
    }

    /// <summary>
    /// Returns 2 to the power x as e^(x·ln 2), where ln 2 ≈ 0.6931472.
    /// </summary>
    public static float Exp2(float x)
    {
        return Mathf.Exp(x * 0.6931472f);
    }

    RenderTexture[] rtDowns, rtUps;
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (bloomMaterial != null)
        {
            bloomMaterial.SetColor("_Bloom_Color", BloomColor);
            float lthresholdGamma = Mathf.GammaToLinearSpace(threshold);
            // The 1e-5 keeps knee above zero, so 0.25 / knee stays finite when threshold or
            // softKnee is 0.
            float knee = lthresholdGamma * softKnee + 1e-5f;
            //获取阀值带
            Vector4 thresholdVec = new Vector4(lthresholdGamma, lthresholdGamma - knee, knee * 2f, 0.25f / knee);
            bloomMaterial.SetVector("_Threshold", thresholdVec);

            //获取强度
            float lintensity = Bloom.Exp2(intensity / 10f) - 1f;
            bloomMaterial.SetFloat("_Intensity", lintensity);

            //方框模糊的分辨率
            int width = src.width / downSample;
            int height = src.height / downSample;

            float soff = Mathf.Min(diffusion, 10.0f);
            // Example: a 1920×1080 source with downSample 2 gives 960×540; log2(960) ≈ 9.91, so
            // diffusion 7 gives 6.91, which means 6 levels and a sample scale of 1.41.
            float diffusionRatio = Mathf.Log(Mathf.Max(height, width), 2f) + soff - 10f;

            //方框模糊的采样次数
            var rtCount = Mathf.FloorToInt(diffusionRatio);
            int diffusionMax = 16;
            var rtMips = Mathf.Clamp(rtCount, 1, diffusionMax);

            //降噪比
            float BloomScale = 0.5f + diffusionRatio - rtCount;
            bloomMaterial.SetFloat("_SampleScale", BloomScale);

            rtDowns = new RenderTexture[rtMips];
            rtUps = new RenderTexture[rtMips];

            // ARGB32 stores only 0..1, so values above 1 survive the chain only in the half-float
            // format.
            RenderTextureFormat rtFormat = HDR ? RenderTextureFormat.ARGBHalf : RenderTextureFormat.ARGB32;

            for (int i = 0; i < rtMips; i++)
            {
                var prevDowns = RenderTexture.GetTemporary(width, height, 0, rtFormat);
                prevDowns.filterMode = FilterMode.Bilinear;
                rtDowns[i] = prevDowns;

                var prevUp = RenderTexture.GetTemporary(width, height, 0, rtFormat);
                prevUp.filterMode = FilterMode.Bilinear;
                rtUps[i] = prevUp;

                // Level 0 reads the source with pass 0; each later level reads the level before it
                // with pass 1.
                if (i == 0)
                {
                    Graphics.Blit(src, rtDowns[i], bloomMaterial, 0);
                }
                else
                {
                    //方框模糊采样，拷贝降噪图像
                    Graphics.Blit(rtDowns[i - 1], rtDowns[i], bloomMaterial, 1);
                }

                // Sizes halve at each level but never drop below 1.
                width = Mathf.Max(width / 2, 1);
                height = Mathf.Max(height / 2, 1);
            }

            var lastRtUp = rtDowns[rtMips - 1];

            // Walks back from the smallest level: pass 2 reads the previous result with the
            // matching down level bound as _BloomTex, and writes into rtUps[i].
            for (int i = rtMips - 2; i >= 0; i--)
            {
                var rtDown = rtDowns[i];
                bloomMaterial.SetTexture("_BloomTex", rtDown);
                Graphics.Blit(lastRtUp, rtUps[i], bloomMaterial, 2);
                lastRtUp = rtUps[i];
            }

            bloomMaterial.SetTexture("_BloomTex", lastRtUp);
            // Pass 3 combines the source with the last upsampled level, or with the one filtered
            // level when rtMips is 1 and the loop above did not run.
            Graphics.Blit(src, dest, bloomMaterial, 3);

            //清除临时渲染贴图
            foreach (var rtUp in rtUps)
            {
                if (rtUp != null)
                    RenderTexture.ReleaseTemporary(rtUp);
            }
            foreach (var rtDown in rtDowns)
            {
                if (rtDown != null)
                    RenderTexture.ReleaseTemporary(rtDown);
            }
        }
        else
        {
            Graphics.Blit(src, dest);
        }
    }
}
