/*
 * Singleton that owns three AudioSources on its GameObject: looping music, one-shot effects, and
 * pitch-varied random effects. Volumes are exposed as integers 0 to 100, mapped onto AudioSource
 * volume 0 to 1, and the effects volume covers both effect sources. The private constructor keeps
 * other code from calling new on it.
 */
using UnityEngine;

public sealed class SoundManager : Singleton<SoundManager>
{
    public AudioSource MusicSource;
    public AudioSource SFXSource;
    public AudioSource RandomSFXSource;
    public float LowPitchRange = 0.9f;
    public float HighPitchRange = 1.1f;

    public int MusicVolume
    {
        get { return GetVolume(MusicSource); }
        set { SetVolume(value, MusicSource); }
    }

    public int SoundFXVolume
    {
        get { return GetVolume(SFXSource); }
        set
        {
            SetVolume(value, SFXSource);
            SetVolume(value, RandomSFXSource);
        }
    }

    public bool Mute
    {
        // Reports muted only when all three sources are muted.
        get { return MusicSource.mute
                && SFXSource.mute
                && RandomSFXSource.mute; }
        set
        {
            MusicSource.mute = value;
            SFXSource.mute = value;
            RandomSFXSource.mute = value;
        }
    }

    private SoundManager() { }

    private void Awake ()
    {
        // Awake replaces any sources assigned in the Inspector with fresh ones, so these fields
        // are always set here.
        MusicSource = gameObject.AddComponent<AudioSource>();
        MusicSource.loop = true;

        SFXSource = gameObject.AddComponent<AudioSource>();

        RandomSFXSource = gameObject.AddComponent<AudioSource>();
    }   

    public void PlayMusic(AudioClip clip)
    {
        MusicSource.clip = clip;
        MusicSource.Play();
    }

    public void PlaySfx(AudioClip clip)
    {
        SFXSource.PlayOneShot(clip);
    }

    public void PlayRandomSfx(params AudioClip[] clips)
    {
        // Integer Random.Range excludes its max, so index stays inside clips, which must not be
        // empty; the float pitch range includes both ends.
        var index = Random.Range(0, clips.Length);
        var pitch = Random.Range(LowPitchRange, HighPitchRange);

        RandomSFXSource.pitch = pitch;
        RandomSFXSource.PlayOneShot(clips[index]);
    }

    public void PlayDelayedSfx(AudioClip clip, float delay)
    {
        SFXSource.clip = clip;
        SFXSource.PlayDelayed(delay);
    }

    private int GetVolume(AudioSource source)
    {
        // Truncates: a volume of 0.555 gives 55.
        return (int)(source.volume * 100);
    }

    private void SetVolume(int volume, AudioSource source)
    {
        // Clamps to 0..100: 150 becomes volume 1.0, and -5 becomes 0.
        if (volume > 100)
        {
            volume = 100;
        }
        else if (volume < 0)
        {
            volume = 0;
        }

        source.volume = volume / 100f;
    }

}
