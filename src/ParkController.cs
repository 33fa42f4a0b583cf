/*
 * Switches the park between realtime lighting with fog and its other look whenever a
 * PARK_REALTIME_LIGHT event arrives, listening only while enabled.
 */
using UnityEngine;

public class ParkController : MonoBehaviour {
    private bool _applicationIsQuitting;

    private void OnApplicationQuit()
    {
        _applicationIsQuitting = true;
    }

    public GameObject realtimeLight;

    private void OnEnable()
    {
        Debug.Log("ParkController подписка на события");
        EventManager.Instance.StartListening<bool>(EventNames.Game.PARK_REALTIME_LIGHT, OnParkRealtimeLight);
    }

    private void OnDisable()
    {
        // Unsubscribing is skipped once OnApplicationQuit has run.
        if(_applicationIsQuitting == false)
        {
            Debug.Log("ParkController отписка от событий");
            EventManager.Instance.StopListening<bool>(EventNames.Game.PARK_REALTIME_LIGHT, OnParkRealtimeLight);
        }
    }

    private void OnParkRealtimeLight(bool isRealtime)
    {
        realtimeLight.SetActive(isRealtime);
        // Fog follows the flag. The colour and a linear range from 0 to the quality setting's
        // FogDistance are written on every call, even when fog is turned off.
        RenderSettings.fog = isRealtime;
        RenderSettings.fogColor = GameSettings.Instance.FogColor;
        RenderSettings.fogStartDistance = 0.0f;
        RenderSettings.fogEndDistance = Quality.QualitySettings.FogDistance;
    }
}
