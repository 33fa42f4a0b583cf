/*
 * Applies the quality setting's fog particle count as this particle system's maximum, and
 * deactivates the object when that count is zero.
 */
using UnityEngine;

public class ParkFog : MonoBehaviour
{
    private void Start()
    {
        if (Quality.QualitySettings.FogParticles == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        ParticleSystem particle = GetComponent<ParticleSystem>();
        ParticleSystem.MainModule particleSystem = particle.main;
        particleSystem.maxParticles = Quality.QualitySettings.FogParticles;
    }
}
