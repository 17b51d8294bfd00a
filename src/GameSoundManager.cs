/*
 * Creates one persistent GameObject holding a looping music source and an effect source. It then
 * plays clips loaded by name from Resources under Sound/. Music and effects each obey their switch
 * setting from the SoundManager base, which also owns both sources. Until startConfigAll has
 * created the sources, the play and stop calls do nothing.
 */
using UnityEngine;

/// <summary>
/// Plays the game's music and effects (clips from Resources/Sound) on one music and one effect source.
/// </summary>
public class GameSoundManager : SoundManager
{
    private const string SoundPath = "Sound/";
    private const string ButtonSFX = "ButtonClick";
    private const string QuickBuyButtonSFX = "QuickBuyButtonClick";

    public static void startConfigAll()
    {
        // Guarded on musicSource so repeat calls only reapply the configuration instead of adding
        // more sources.
        if (musicSource == null)
        {
            GameObject obj = new GameObject("GameSound");
            // Survives scene loads, so music keeps playing across scenes.
            Object.DontDestroyOnLoad(obj);
            musicSource = obj.AddComponent<AudioSource>();
            musicSource.loop = true;
            sfxSource = obj.AddComponent<AudioSource>();
        }
        configMusic();
        configSFX();
    }

    private static AudioClip loadClip(string name)
    {
        // For example, "ButtonClick" loads Resources/Sound/ButtonClick; the result is null when no
        // clip exists there.
        return Resources.Load<AudioClip>(SoundPath + name);
    }

    public static AudioClip loadButtonSFX()
    {
        return loadClip(ButtonSFX);
    }

    public static AudioClip loadQuickBuyButtonSFX()
    {
        return loadClip(QuickBuyButtonSFX);
    }

    public static void playMusic(string name, float volume = 1f)
    {
        if (musicSource == null)
        {
            return;
        }
        musicSource.clip = loadClip(name);
        musicSource.volume = volume;
        // The clip and volume are set even with music switched off, so the source already holds
        // this clip for a later Play.
        if (getMusicSwitchSetting())
        {
            musicSource.Play();
        }
    }

    public static void stopMusic()
    {
        if (musicSource != null)
        {
            musicSource.Stop();
        }
    }

    public static void playSFX(string name, float volume = 1f)
    {
        if (sfxSource == null || !getSFXSwitchSetting())
        {
            return;
        }
        AudioClip clip = loadClip(name);
        // A missing clip leaves the previous effect and volume untouched.
        if (clip != null)
        {
            sfxSource.clip = clip;
            sfxSource.volume = volume;
            sfxSource.Play();
        }
    }
}
