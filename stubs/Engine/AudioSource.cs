// Stand-in for Unity's engine API (UnityEngine): AudioSource, which plays nothing but keeps its state.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] double endsAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        // A non-looping source stops after its clip's length (1 s if none) of unscaled time.
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && Time.ut >= endsAt) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            if (!enabled || !Alive || !go.activeInHierarchy) return;
            playing = true;
            endsAt = Time.ut + (clip != null && clip.length > 0 ? clip.length : 1f);
        }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }

        internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
        internal override void EngineDisable() => playing = false;
    }
}
