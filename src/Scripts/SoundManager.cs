/*
 * Plays background music and interface sound effects through two AudioSources. It also holds the
 * sound and vibration switches, which are stored in PlayerPrefs as 1 or 0 and loaded in Awake. The
 * static helpers reach the scene object through instance, so they need a SoundManager whose Awake
 * has already run. Every effect passes through PlayEffect, which does nothing while sound is off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public static bool soundOn = true;
    public static bool vibrateOn = true;

    public AudioSource musicSource;
    public AudioSource effectSource;

    public AudioClip clickInterface;
    public AudioClip clickChoiceser;
    public AudioClip clickNext;
    public AudioClip[] soundEffects;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // Missing keys default to 1, so sound and vibration start on for a new player.
        soundOn = PlayerPrefs.GetInt("SoundOn", 1) == 1;
        vibrateOn = PlayerPrefs.GetInt("VibrateOn", 1) == 1;
    }

    public static void SoundOn()
    {
        soundOn = true;
        PlayerPrefs.SetInt("SoundOn", 1);
        PlayerPrefs.Save();
        // Music is started only if it is stopped, so turning sound on twice does not restart the
        // track.
        if (!instance.musicSource.isPlaying)
        {
            instance.musicSource.Play();
        }
    }

    public static void SoundOff()
    {
        soundOn = false;
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.Save();
        instance.musicSource.Stop();
        StopAllEffect();
    }

    public static void VibrateOn()
    {
        vibrateOn = true;
        PlayerPrefs.SetInt("VibrateOn", 1);
        PlayerPrefs.Save();
    }

    public static void VibrateOff()
    {
        vibrateOn = false;
        PlayerPrefs.SetInt("VibrateOn", 0);
        PlayerPrefs.Save();
    }

    public static void Vibrate()
    {
        if (vibrateOn)
        {
            Handheld.Vibrate();
        }
    }

    public static void PlayClickInterface()
    {
        instance.PlayEffect(instance.clickInterface);
    }

    public static void PlayClickChoiceser()
    {
        instance.PlayEffect(instance.clickChoiceser);
    }

    public static void PlayClickNext()
    {
        instance.PlayEffect(instance.clickNext);
    }

    public static void StopAllEffect()
    {
        instance.effectSource.Stop();
    }

    public void SoundAction(string clipName)
    {
        // Clips are matched by their asset name, case-sensitively, and the first match wins.
        foreach (AudioClip clip in soundEffects)
        {
            if (clip.name == clipName)
            {
                PlayEffect(clip);
                return;
            }
        }
        Debug.LogWarning("SoundManager - no sound: " + clipName);
    }

    public void PlayBackgroundMusic(AudioClip clip)
    {
        // If the same clip is already playing it is left alone, so it does not restart. Otherwise
        // the clip is assigned even while sound is off, so a later SoundOn starts the right track.
        if (musicSource.clip == clip && musicSource.isPlaying)
        {
            return;
        }
        musicSource.clip = clip;
        musicSource.Stop();
        if (soundOn)
        {
            musicSource.Play();
        }
    }

    void PlayEffect(AudioClip clip)
    {
        if (soundOn)
        {
            // All effects share one source, so a new effect cuts off the one still playing.
            effectSource.clip = clip;
            effectSource.Play();
        }
    }
}
