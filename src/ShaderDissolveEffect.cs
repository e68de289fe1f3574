/*
 * Animates a dissolve on a material by driving its _DissolveIntensity each frame. StartDissolve
 * swaps in the dissolve shader, sets the edge color and noise texture, and runs the value from 0
 * up to 1; StopDissolve runs it from 1 back down to 0. Update advances whichever is playing by
 * dissolveSpeed per second. On reaching the end it calls the matching finish action, and after a
 * start it first restores the saved shader. Only one material is driven at a time, since each call
 * replaces m_Mat.
 */
using DG.Tweening;
using System;
using UnityEngine;

//Shader的溶解特效
public class ShaderDissolveEffect : MonoBehaviour
{

    private bool isDissolving = false;
    private float dissolveIntensity = 0.0f;
    private float dissolveSpeed = 1f;//溶解速度

    private Shader m_Shader;//溶解特效使用的Shader
    private Shader m_TempShader;// 溶解结束前 透明物体的材质球存储
    private MeshRenderer m_MeshRenderer;//需要拿到MeshRender使用哪个材质球
    private Material m_Mat;
    private Texture m_DissolveTex;

    /// <summary>
    /// 溶解开始完成时候的回调
    /// </summary>
    private Action m_StartFinishNotify;

    /// <summary>
    /// 溶解结束完成时候的回调
    /// </summary>
    private Action m_StopFinishNotify;

    /// <summary>
    /// 正在播放 溶解
    /// </summary>
    private bool m_Playing = false;

    private void Awake()
    {
        // Both assets are loaded once here and shared by every dissolve this component plays.
        m_Shader = ResourceMgr.GetManager(LoadType.Resource).Load<Shader>("Shaders/MyDissolve", AssetType.Shader);
        m_DissolveTex = ResourceMgr.GetManager(LoadType.Resource).Load<Texture>("Testures/Noise/Noise02",AssetType.Sprite);
    }

    private void Update()
    {

        // Keys A and B start and stop a dissolve on this object's own renderer; Renderer.material
        // gives that renderer its own material instance.
        if (Input.GetKeyDown(KeyCode.A))
        {
            StartDissolve(GetComponent<MeshRenderer>().material, new Color(0f, 0.99215686f, 0.76862746f, 0.7058824f), 1);
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            StopDissolve(GetComponent<MeshRenderer>().material, 1);
        }

        if (m_Playing == false) { return; }
        if (isDissolving)
        {
            // Example: speed 1 takes one second from 0 to 1 and speed 2 half a second; Clamp01
            // makes the value land exactly on 1, so the check below is met. A speed of 0 never
            // finishes.
            dissolveIntensity = Mathf.Clamp01(dissolveIntensity + dissolveSpeed * Time.deltaTime);
            m_Mat.SetFloat("_DissolveIntensity", dissolveIntensity);
            if (dissolveIntensity >= 1)
            {
                m_Playing = false;
                if(m_TempShader != null)
                {
                    m_Mat.shader = m_TempShader;
                }
                Tools.Notify(m_StartFinishNotify);
            }
            else
            {
                m_Playing = true;
            }
        }
        else
        {
            dissolveIntensity = Mathf.Clamp01(dissolveIntensity - dissolveSpeed * Time.deltaTime);
            m_Mat.SetFloat("_DissolveIntensity", dissolveIntensity);
            if (dissolveIntensity <= 0)
            {
                m_Playing = false;
                Tools.Notify(m_StopFinishNotify);
                Debug.Log(" m_StopFinishNotify ");
            }
            else
            {
                m_Playing = true;
            }
        }

    }

    public void StartDissolve(Material mat,Color dissolveColor,float dissolveSpeed = 1f, Action finish = null)
    {
        if (!mat) { return; }
        m_Mat = mat;
        // Saves the material's own shader, unless a dissolve already holds it, so it can be
        // restored at the end.
        if (m_Mat.shader != m_Shader) m_TempShader = m_Mat.shader;
        m_Mat.shader = m_Shader;
        m_Mat.SetColor(("_DlvEdgeColor"),dissolveColor);
        m_Mat.SetTexture("_DissTex",m_DissolveTex);
        isDissolving = true;
        // A dissolve still running when this is called loses its finish action, which is then
        // never called.
        m_StartFinishNotify = finish;
        m_Playing = true;
        dissolveIntensity = 0;
        this.dissolveSpeed = dissolveSpeed;
    }
    /// <summary>
    /// Unlike StartDissolve, this leaves the shader, color and texture untouched, so the material
    /// must already use a shader that reads _DissolveIntensity.
    /// </summary>
    public void StartUiDissolve(Material mat, float dissolveSpeed = 1f, Action finish = null)
    {
        if (!mat) { return; }
        m_Mat = mat;
        isDissolving = true;
        m_StartFinishNotify = finish;
        m_Playing = true;
        dissolveIntensity = 0;
        this.dissolveSpeed = dissolveSpeed;
    }

    public void StopDissolve(Material mat, float dissolveSpeed = 1f, Action finish = null)
    {
        if (!mat) { return; };
        m_Mat = mat;
        // A material that StartDissolve gave its own shader back runs the reverse on the dissolve
        // shader; the saved shader stays for the next start.
        if (m_TempShader != null)
        {
            m_Mat.shader = m_Shader;
        }
        isDissolving = false;
        this.dissolveSpeed = dissolveSpeed;
        m_StopFinishNotify = finish;
        m_Playing = true;
        // Restarts from fully dissolved, even if a start was still under way.
        dissolveIntensity = 1;
        
    }

}
