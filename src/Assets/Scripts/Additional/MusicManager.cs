/*
 * Keeps four layered music tracks and moves each track's volume toward its own target every frame.
 * SetTrackVolumes changes only the targets, and SetTrackFade changes only how fast they are
 * reached.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public AudioSource bassTrack;
    public AudioSource melodyTrack;
    public AudioSource metalTrack;
    public AudioSource choirTrack;

    public float bassTrackVolume;
    public float melodyTrackVolume;
    public float metalTrackVolume;
    public float choirTrackVolume;


    /// <summary>
    /// Fade rates are in volume units per real second; for example, a fade of 0.2 takes a track
    /// from 1 to 0 in 5 seconds.
    /// </summary>
    public float bassTrackFade;
    public float melodyTrackFade;
    public float metalTrackFade;
    public float choirTrackFade;

    void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        // Uses unscaled time so fades keep running while timeScale is 0 or slowed.
        bassTrack.volume = Mathf.MoveTowards(bassTrack.volume, bassTrackVolume, bassTrackFade * Time.unscaledDeltaTime);
        melodyTrack.volume = Mathf.MoveTowards(melodyTrack.volume, melodyTrackVolume, melodyTrackFade * Time.unscaledDeltaTime);
        metalTrack.volume = Mathf.MoveTowards(metalTrack.volume, metalTrackVolume, metalTrackFade * Time.unscaledDeltaTime);
        choirTrack.volume = Mathf.MoveTowards(choirTrack.volume, choirTrackVolume, choirTrackFade * Time.unscaledDeltaTime);
    }

    public void  SetTrackVolumes(float bass, float melody, float metal, float choir)
    {
        bassTrackVolume = bass;
        melodyTrackVolume = melody;
        metalTrackVolume = metal;
        choirTrackVolume = choir;
    }

    public void SetTrackFade(float bass, float melody, float metal, float choir)
    {
        bassTrackFade = bass;
        melodyTrackFade = melody;
        metalTrackFade = metal;
        choirTrackFade = choir;
    }
}
