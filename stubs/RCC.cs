// Stand-in for the car-physics asset (RCC_Camera, RCC_CarControllerV3, RCC_SceneManager): a camera mode,
// a control flag and the scene's active player camera.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode { TPS, CINEMATIC }

    public CameraMode cameraMode;

    public void ChangeCamera(CameraMode mode)
    {
        cameraMode = mode;
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
}

public class RCC_SceneManager
{
    public static RCC_SceneManager Instance = new RCC_SceneManager();
    public RCC_Camera activePlayerCamera;
}
