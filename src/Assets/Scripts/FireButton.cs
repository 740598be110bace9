/*
 * Plays a particle system when OnButtonPressed is called, and after emissionDuration seconds turns
 * looping off so the system winds down. Presses are ignored while a run is active.
 */
using UnityEngine;

public class FireButton : MonoBehaviour
{
    public ParticleSystem particleSystem;
    public float emissionDuration = 5f;

    private bool isEmissionActive = false;
    private float emissionTimer = 0f;

    private void Update()
    {
        if (isEmissionActive)
        {
            emissionTimer += Time.deltaTime;
            if (emissionTimer >= emissionDuration)
            {
                StopParticleEmission();
            }
        }
    }

    public void OnButtonPressed()
    {
        if (!isEmissionActive)
        {
            StartParticleEmission();
        }
    }

    private void StartParticleEmission()
    {
        ParticleSystem.EmissionModule emissionModule = particleSystem.emission;
        emissionModule.enabled = true;
        particleSystem.Play();
        isEmissionActive = true;
        emissionTimer = 0f;
    }

    private void StopParticleEmission()
    {
        ParticleSystem.MainModule mainModule = particleSystem.main;
        // Switching looping off, rather than stopping the system, lets the current loop finish
        // playing instead of cutting particles off.
        mainModule.loop = false;
        isEmissionActive = false;
        emissionTimer = 0f;
    }
}
