/*
 * Turns off vsync so that Application.targetFrameRate can cap rendering at targetFPS, which
 * defaults to 30.
 */
using UnityEngine;

public class FPSTarget : MonoBehaviour
{
    void Start()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = targetFPS;
    }

    void Update()
    {

    }

    public int targetFPS = 30;
}
