/*
 * Plays clips chosen by SFX value: effects as one-shots on sfxSource, which can overlap, and music
 * on musicSource, where PlayMusic swaps the clip and restarts it. Instance is assigned in Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    /// <summary>
    /// One clip for each SFX value, in the enum's order.
    /// </summary>
    [SerializeField] private AudioClip[] clips;
    [SerializeField] private AudioSource sfxSource, musicSource;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySFX(SFX sfx, float volume = 1f)
    {
        sfxSource.PlayOneShot(clips[(int)sfx], volume);
    }

    public void PlayMusic(SFX music)
    {
        musicSource.clip = clips[(int)music];
        musicSource.Play();
    }

    public void PauseMusic()
    {
        musicSource.Pause();
    }
}
