/*
 * Plays named sounds. Awake gives each IsoSound its own AudioSource, copying clip, loop and mixer
 * group. Play, StopPlaying and noInteruptPlay look the sound up by clip name, and when nothing
 * matches they log a warning and do nothing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public IsoSound[] sounds;

    void Awake()
    {
        instance = this;
        foreach (IsoSound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;
            s.source.outputAudioMixerGroup = s.mixerGroup;
        }
    }

    IsoSound Find(string name)
    {
        foreach (IsoSound s in sounds)
        {
            if (s.clip != null && s.clip.name == name) return s;
        }
        Debug.LogWarning("Sound: " + name + " not found");
        return null;
    }

    public void Play(string name)
    {
        IsoSound s = Find(name);
        if (s != null) s.Play();
    }

    public void StopPlaying(string name)
    {
        IsoSound s = Find(name);
        if (s != null) s.source.Stop();
    }

    public void noInteruptPlay(string name)
    {
        IsoSound s = Find(name);
        // A sound that is still playing is left alone rather than restarted.
        if (s != null && !s.source.isPlaying) s.Play();
    }
}
