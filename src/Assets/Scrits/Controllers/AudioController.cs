/*
 * Plays clips on given sources, muted when the Music or Sounds preference is 0 (1, the default,
 * means on). PlayMusic remembers its sources so SwitchMusic can re-mute them at once. SwitchSounds
 * only flips the preference, so the change reaches sounds from the next PlayStream on.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    private static readonly HashSet<AudioSource> musicSources = new HashSet<AudioSource>();

    public static void PlayMusic(AudioSource source, AudioClip clip, bool loop)
    {
        musicSources.Add(source);
        Play(source, clip, loop, PlayerPrefs.GetInt("Music", 1) == 0);
    }

    public static void PlayStream(AudioSource source, AudioClip clip, bool loop)
    {
        Play(source, clip, loop, PlayerPrefs.GetInt("Sounds", 1) == 0);
    }

    private static void Play(AudioSource source, AudioClip clip, bool loop, bool mute)
    {
        source.clip = clip;
        source.loop = loop;
        source.mute = mute;
        source.Play();
    }

    public static void StopMusic(AudioSource source)
    {
        source.Stop();
    }

    public static void SwitchSounds()
    {
        // 1 − value flips between 1 and 0.
        PlayerPrefs.SetInt("Sounds", 1 - PlayerPrefs.GetInt("Sounds", 1));
    }

    public static void SwitchMusic()
    {
        PlayerPrefs.SetInt("Music", 1 - PlayerPrefs.GetInt("Music", 1));
        foreach (var source in musicSources)
        {
            source.mute = PlayerPrefs.GetInt("Music") == 0;
        }
    }
}
