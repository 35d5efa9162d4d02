/*
 * Caches named clips and holds the game's audio sources. Init must run first, since language clips
 * load from Sounds/ plus the current language, others from the given folder. A name never loaded
 * throws on lookup. ReleaseLanguageSounds stops Clara's sources and empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageAudio : MonoBehaviour
{
    public static LanguageAudio Instance;
    public AudioSource ClaraVoice;
    public AudioSource ClaraCrying;
    public List<AudioSource> Environment;
    public List<AudioSource> LevelBG;
    private string language;
    private readonly Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        language = Languages.Instance.currentLanguage;
    }

    public void LoadSoundByName(string name, bool fromLanguageFolder, string folder)
    {
        sounds[name] = Resources.Load<AudioClip>((fromLanguageFolder ? "Sounds/" + language : folder) + "/" + name);
    }

    public AudioClip GetSoundByName(string name, bool fromLanguageFolder)
    {
        return sounds[name];
    }

    public void ReleaseLanguageSounds()
    {
        AudioController.StopMusic(ClaraVoice);
        AudioController.StopMusic(ClaraCrying);
        sounds.Clear();
    }

    public AudioSource getFreeAudiosource(List<AudioSource> sources)
    {
        // Null when every source is playing.
        return sources.Find(source => !source.isPlaying);
    }
}
