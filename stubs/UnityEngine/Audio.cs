// Stand-in for Unity's AudioClip and AudioSource: no sound; playing writes "sound: <clip name>" to stdout.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f; // seconds
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public int samples => (int)(length * frequency);
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1f;

        bool playing;
        float startedAt; // Time.realtimeSinceStartup when Play was called (audio ignores timeScale)

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        /// <summary>
        /// Real time since Play, not wrapped at the clip's end or scaled by pitch as Unity's
        /// playback position is.
        /// </summary>
        public float time => playing ? Time.realtimeSinceStartup - startedAt : 0f;
        public bool isPlaying => playing && m_Clip != null && (loop || Time.realtimeSinceStartup - startedAt < m_Clip.length) && isActiveAndEnabled;

        void OnEnable() { if (playOnAwake && m_Clip != null) Play(); }
        void OnDisable() { playing = false; }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
            Announce(m_Clip);
        }

        public void Stop() => playing = false;
        /// <summary>
        /// Same as Stop; Unity keeps the position for resuming.
        /// </summary>
        public void Pause() => playing = false;

        public void PlayOneShot(AudioClip clip) => Announce(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => Announce(clip);

        void Announce(AudioClip c)
        {
            if (!mute && c != null) Console.WriteLine("sound: " + c.name);
        }
    }
}
