/*
 * Draws a trail under the pointer only while Input.touchCount is above zero. Each frame it turns
 * the trail object on or off to match. It clears old points at every switch so that a new stroke
 * never joins the previous one. While the trail is on, it moves the trail to the pointer's world
 * position.
 */
using UnityEngine;
using Application = UnityEngine.Application;

public class MouseMove : MonoBehaviour
{
    [SerializeField]
    private TrailRenderer m_TrailRenderer;
    private bool m_PointDown;
    private void Awake()
    {
        m_TrailRenderer.Clear();
        m_PointDown = false;
    }

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            if ( !m_TrailRenderer.gameObject.activeSelf)
            {
                m_TrailRenderer.Clear();
                m_TrailRenderer.gameObject.SetActive(true);
            }
        }
        else
        {
            if ( m_TrailRenderer.gameObject.activeSelf)
            {
                m_TrailRenderer.Clear();
                m_TrailRenderer.gameObject.SetActive(false);
            }
        }

        if (m_TrailRenderer.gameObject.activeSelf)
        {
            // Mobile uses the first touch. Other platforms use the mouse position, even though the
            // trail is only on while a touch exists.
            Vector3 pos = (Application.isMobilePlatform && Input.touchCount > 0) ? Input.GetTouch(0).position : Input.mousePosition;
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(pos);
            // Flattens the point onto the z = 0 plane used by the 2D scene.
            mousePosition.z = 0;
            m_TrailRenderer.transform.position = mousePosition;
        }
      
   
    }
}
