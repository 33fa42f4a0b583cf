/*
 * Rotates the scene's skybox by writing val to the _Rotation property of its material.
 */
using UnityEngine;

public class SkyboxRotate : MonoBehaviour
{
    public void RotateSkybox(int val)
    {
        RenderSettings.skybox.SetFloat("_Rotation", val);
    }
}
