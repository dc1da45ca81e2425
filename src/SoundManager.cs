/*
 * Plays the game's sound through two AudioSources on its own object: one looping for the
 * background music (BGM) and one for effects (SE). Each can be muted on its own.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    private AudioSource bgm;
    private AudioSource se;

    private void Awake()
    {
        bgm = gameObject.AddComponent<AudioSource>();
        bgm.playOnAwake = false;
        bgm.loop = true;

        se = gameObject.AddComponent<AudioSource>();
        se.playOnAwake = false;
    }

    /// <summary>
    /// An effect on top of whatever else is playing.
    /// </summary>
    public void SEPlay(AudioClip _clip)
    {
        se.PlayOneShot(_clip);
    }

    /// <summary>
    /// The effect of the current screen: it replaces the one before instead of adding to it.
    /// </summary>
    public void SEScenePlay(AudioClip _clip)
    {
        se.clip = _clip;
        se.Play();
    }

    public void BGMPlay(AudioClip _clip)
    {
        bgm.clip = _clip;
        bgm.Play();
    }

    public void BGMStop()
    {
        bgm.Stop();
    }

    public void BGMSetVolume(float _volume)
    {
        bgm.volume = _volume;
    }

    /// <summary>
    /// Adds _value to the BGM volume (kept in 0..1) and returns the new volume.
    /// </summary>
    public float BGMSumVolume(float _value)
    {
        bgm.volume = Mathf.Clamp01(bgm.volume + _value);
        return bgm.volume;
    }

    public void BGMMute(bool _mute)
    {
        bgm.mute = _mute;
    }

    /// <summary>
    /// Switches the BGM between muted and not, and returns true when it is now muted.
    /// </summary>
    public bool BGMMute()
    {
        bgm.mute = !bgm.mute;
        return bgm.mute;
    }

    public void SEMute(bool _mute)
    {
        se.mute = _mute;
    }

    /// <summary>
    /// Switches the effects between muted and not, and returns true when they are now muted.
    /// </summary>
    public bool SEMute()
    {
        se.mute = !se.mute;
        return se.mute;
    }

    public bool IsBGMMute()
    {
        return bgm.mute;
    }
}
