/*
 * On Awake, sets the camera's orthographic size so the standard width always fits. Screens wider
 * than the standard aspect keep 9.6, and narrower ones get a larger size.
 */
using UnityEngine;

public class MainCameraAdapt : MonoBehaviour {
    public const float StandardSize = 9.6f;
    Camera mainCamera;
    float StandardH;
    float StandardW;

    void Awake()
    {
        StandardH = GlobalGameData.StandardH;
        StandardW = GlobalGameData.StandardW;
        mainCamera = GetComponent<Camera>();
        float StandardAspect = StandardW / StandardH;
        float windowAspect = (float)Screen.width / (float)Screen.height;
        // For example, a standard aspect of 0.5625 on a 0.5 window gives 0.5625 / 0.5 × 9.6 =
        // 10.8.
        mainCamera.orthographicSize = windowAspect > StandardAspect ? StandardSize : StandardAspect / windowAspect * StandardSize;
        // Because the size is never below StandardSize, this factor is at most 1.
        GlobalGameData.CameraFactor = StandardSize / mainCamera.orthographicSize;
    }
}
