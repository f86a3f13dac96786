using UnityEngine;

/// <summary>
/// Plays the game's sounds: the button, drop and level sounds and the numbered clips on SoundSource,
/// the activity sounds on ParticleSource.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    public static SettingsManager Instance;
    public AudioSource SoundSource;
    public AudioSource ParticleSource;
    public AudioClip DropClip, BtnClickClip, LevelFinishClip;
    public AudioClip[] ParticleClips, AtOnceClips;

    void Awake()
    {
        Instance = this;
    }

    public void DropSnd()
    {
        Play(SoundSource, DropClip);
    }

    public void BtnClickSnd()
    {
        Play(SoundSource, BtnClickClip);
    }

    public void LevelFinishSnd()
    {
        Play(SoundSource, LevelFinishClip);
    }

    public void PlayParticleSnd(int n)
    {
        Play(ParticleSource, ParticleClips[n]);
    }

    public void PlayAtOnce1(int n)
    {
        Play(SoundSource, AtOnceClips[n]);
    }

    public void StopSounds()
    {
        SoundSource.Stop();
        ParticleSource.Stop();
    }

    void Play(AudioSource source, AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }
}
