/*
 * Serializable sound entry whose Play applies a random spread to volume and pitch before playing
 * its assigned source.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class IsoSound
{
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume = 0.75f;
    [Range(0f, 1f)]
    public float volumeVariance = 0.1f;

    [Range(.1f, 3f)]
    public float pitch = 1f;
    [Range(0f, 1f)]
    public float pitchVariance = 0.1f;

    public bool loop;
    public AudioMixerGroup mixerGroup;

    public AudioSource source;

    public void Play()
    {

        // The factor is 1 ± variance/2, so volume 0.75 with variance 0.1 gives 0.7125 to 0.7875.
        source.volume = volume * (1 + Random.Range(-volumeVariance / 2f, volumeVariance / 2f));
        source.pitch = pitch * (1 + Random.Range(-pitchVariance / 2f, pitchVariance / 2f));
        Debug.Log(source.volume);
        source.Play();
    }
}
