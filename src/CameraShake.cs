/*
 * Shakes this object's local rotation with random x and y angles that fade over a duration. One
 * coroutine runs at a time, guarded by started, and new ShakeCamera calls add to the shake already
 * running. When the shake ends, the rotation returns to identity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public bool debugMode = true;
    public float shakeAmount;
    public float smoothAmount = 5.0f;

    public float shakeDuration;

    float time;

    float _shakeAmount;
    float _shakeDuration;

    bool started;

    public bool smooth;

    // Use this for initialization
    void Start()
    {
        if (debugMode)
        {
            StartShake();
        }
    }

    void StartShake()
    {
        _shakeAmount = shakeAmount;
        _shakeDuration = shakeDuration;

        if (!started)
        {
            StartCoroutine(ShakeCamera());
        }
    }

    public void ShakeCamera(float shakeAmount,float shakeDuration)
    {
        // Adds to the amounts left from an earlier shake and makes the sums the new baselines that
        // the fade is measured against.
        this.shakeAmount += shakeAmount;
        _shakeAmount = this.shakeAmount;
        this.shakeDuration += shakeDuration;
        _shakeDuration = this.shakeDuration;

        if (!started)
        {
            StartCoroutine(ShakeCamera());
        }
    }

    IEnumerator ShakeCamera()
    {
        started = true;
        while (shakeDuration > 0.01f)
        {
            Vector3 randomPoint = Random.insideUnitSphere * shakeAmount;

            randomPoint.z = 0;

            // This is the remaining fraction of the duration. With a baseline of 2 s and 1 s left,
            // time is 0.5, so amplitude is half the baseline.
            time = shakeDuration / _shakeDuration;
            shakeAmount = _shakeAmount * (time);

            // The Lerp toward zero decays the remaining duration by a factor of Time.deltaTime
            // each frame, for example 1 → 0.98 at 0.02 s. The loop ends once it drops to 0.01 or
            // below.
            shakeDuration = Mathf.Lerp(shakeDuration, 0, Time.deltaTime);

            if (smooth)
            {
                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(randomPoint), Time.deltaTime *
                                                          smoothAmount);
            }
            else
            {
                transform.localRotation = Quaternion.Euler(randomPoint);
            }
            yield return null;
        }
        transform.localRotation = Quaternion.identity;
        started = false;
    }
}
