/*
 * Applies two global camera events to this camera object. PARK_REALTIME_LIGHT switches clearing
 * between the fog colour and the skybox. UPDATE_POST_PROCESS sets six post-processing effects on
 * or off together from the ImageEffects setting. Listeners are added in OnEnable and removed in
 * OnDisable unless the application is quitting.
 */
using Tayx.Graphy.Utils.NumString;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using static EventNames;

public class CameraBedroom : MonoBehaviour
{
    private bool isApplicationQuit = false;

    private void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening<bool>(Game.PARK_REALTIME_LIGHT, SetRealtimeLight);
        EventManager.Instance.StartListening(Game.UPDATE_POST_PROCESS, UpdatePostProcess);
    }

    private void OnDisable()
    {
        if (!isApplicationQuit)
        {
            EventManager.Instance.StopListening<bool>(Game.PARK_REALTIME_LIGHT, SetRealtimeLight);
            EventManager.Instance.StopListening(Game.UPDATE_POST_PROCESS, UpdatePostProcess);
        }
    }

    private void SetRealtimeLight(bool isPark)
    {
        // Looks up the Camera on every call, so this object must carry one.
        Camera camera = GetComponent<Camera>();

        if (isPark)
        {
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = GameSettings.Instance.FogColor;
        }
        else
        {
            camera.clearFlags = CameraClearFlags.Skybox;

            // RenderSettings.skybox is the scene's shared skybox material, so resetting its
            // rotation affects every camera that uses it.
            RenderSettings.skybox.SetFloat("_Rotation", 0);
        }
    }

    private void UpdatePostProcess()
    {
        var volume = GetComponent<PostProcessVolume>();

        // Writes to the shared profile asset, so every volume that uses this profile changes with
        // it. All six effects are expected to be present in the profile.
        var profile = volume.sharedProfile;
        var state = GameSettings.Instance.ImageEffects;

        profile.GetSetting<MotionBlur>().active = state;
        profile.GetSetting<Grain>().active = state;
        profile.GetSetting<Bloom>().active = state;
        profile.GetSetting<ChromaticAberration>().active = state;
        profile.GetSetting<DepthOfField>().active = state;
        profile.GetSetting<AmbientOcclusion>().active = state;
    }
}
