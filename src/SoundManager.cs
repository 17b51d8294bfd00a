using UnityEngine;

/// <summary>
/// Music and sound-effect switches, kept in PlayerPrefs (on by default), and the two sources they
/// act on.
/// </summary>
public class SoundManager
{
    private const string MusicSwitchKey = "MusicSwitch";
    private const string SFXSwitchKey = "SFXSwitch";

    protected static AudioSource musicSource;
    protected static AudioSource sfxSource;

    public static bool getMusicSwitchSetting()
    {
        return PlayerPrefs.GetString(MusicSwitchKey, "1") == "1";
    }

    public static void setMusicSwitchSetting(bool on)
    {
        PlayerPrefs.SetString(MusicSwitchKey, on ? "1" : "0");
    }

    public static bool getSFXSwitchSetting()
    {
        return PlayerPrefs.GetString(SFXSwitchKey, "1") == "1";
    }

    public static void setSFXSwitchSetting(bool on)
    {
        PlayerPrefs.SetString(SFXSwitchKey, on ? "1" : "0");
    }

    /// <summary>
    /// Music that was switched off stops; switched back on, the current piece plays again.
    /// </summary>
    public static void configMusic()
    {
        if (musicSource == null)
        {
            return;
        }
        if (!getMusicSwitchSetting())
        {
            musicSource.Stop();
        }
        else if (!musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }

    public static void configSFX()
    {
        if (sfxSource == null)
        {
            return;
        }
        if (!getSFXSwitchSetting())
        {
            sfxSource.Stop();
        }
    }
}
