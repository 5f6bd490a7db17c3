/*
 * Starts and stops the flame, smoke and collision particle systems together with the flamethrower
 * sound. Start calls EndFlame, so the effect begins off.
 */
using UnityEngine;

public class FlameThrower : MonoBehaviour
{
    public ParticleSystem flame;
    public ParticleSystem smoke;
    public ParticleSystem collisions;

    void Start()
    {
        EndFlame();
    }

    public void StartFlame()
    {
        AudioManager.instance.Play("FlameThrower");
        flame.Play();
        smoke.Play();
        collisions.Play();
    }

    public void EndFlame()
    {
        AudioManager.instance.StopPlaying("FlameThrower");
        flame.Stop();
        smoke.Stop();
        collisions.Stop();
    }
}
