/*
 * On start, the camera clears to the fog colour, and its far clip plane is set to the quality
 * setting's fog distance, so geometry beyond the fog is not drawn.
 */
using UnityEngine;

public class CameraFog : MonoBehaviour
{
    private void Start()
    {
        Camera camera = GetComponent<Camera>();

        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = GameSettings.Instance.FogColor;
        camera.farClipPlane = Quality.QualitySettings.FogDistance;
    }
}
