/*
 * Holds five boss music tracks and eases each one's volume toward a target set by SetTrackVolumes.
 */
using UnityEngine;


public class FinalBossMusicManager : MonoBehaviour
{

    public static FinalBossMusicManager instance;

    /// <summary>
    /// Each source's volume is rewritten every frame, so any change made to it elsewhere is pulled
    /// back toward the stored target.
    /// </summary>
    public AudioSource CreepyDrums;
    public AudioSource SlowDrums;
    public AudioSource Orchestra;
    public AudioSource Metal;
    public AudioSource HeavyMetal;

    public float CreepyDrumsVolume;
    public float SlowDrumsVolume;
    public float OrchestraVolume;
    public float MetalVolume;
    public float HeavyMetalVolume;


    void Awake()
    {
        instance = this;

    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the fades running while time is paused. At 0.5 per second, a fade
        // from 0 to 0.6 takes 1.2 s.
        CreepyDrums.volume = Mathf.MoveTowards(CreepyDrums.volume, CreepyDrumsVolume, 0.5f * Time.unscaledDeltaTime);
        SlowDrums.volume = Mathf.MoveTowards(SlowDrums.volume, SlowDrumsVolume, 0.5f * Time.unscaledDeltaTime);
        Orchestra.volume = Mathf.MoveTowards(Orchestra.volume, OrchestraVolume, 0.5f * Time.unscaledDeltaTime);
        Metal.volume = Mathf.MoveTowards(Metal.volume, MetalVolume, 0.5f * Time.unscaledDeltaTime);
        HeavyMetal.volume = Mathf.MoveTowards(HeavyMetal.volume, HeavyMetalVolume, 0.5f * Time.unscaledDeltaTime);

    }

    /// <summary>
    /// Only sets the targets, in the order creepy drums, slow drums, orchestra, metal, heavy metal;
    /// Update does the fading.
    /// </summary>
    public void SetTrackVolumes(float CD, float SD, float O, float M, float HM)
    {
        CreepyDrumsVolume = CD;

        SlowDrumsVolume = SD;

        OrchestraVolume = O;

        MetalVolume = M;

        HeavyMetalVolume = HM;



    }

}
