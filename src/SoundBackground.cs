/*
 * Background music player that persists across scenes, plays only in scenes whose names are listed
 * in levelsForPlay, and follows the music on and off settings events. Start subscribes and either
 * fades in from silence or disables the AudioSource when music is off. Scene loads fade out
 * outside the listed scenes, and restart playback with a fade in when nothing is playing. FadeIn
 * and FadeOut set shared fade state that Update applies every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class SoundBackground : MonoBehaviour
{
    private bool startded;
    public AudioSource audio;
    private bool faded;
    private bool fadeIn = false;
    public List<string> levelsForPlay = new List<string>();

    private float fade_time = 0.3f;
    private float fade_coef = 3.33f;

    void Awake()
    {
        audio = GetComponent<AudioSource>();
        faded = false;
        audio.playOnAwake = false;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        startded = true;
        EventAggregator.AddListener(ESlotEvent.SlotEventSettingsMusicOn, OnMusicEnable);
        EventAggregator.AddListener(ESlotEvent.SlotEventSettingsMusicOff, OnMusicDisable);
        if (GameSettings.MusicEnable)
        {
            audio.volume = 0;
            audio.Play();
            FadeIn(0.5f);
        }
        else
        {
            audio.enabled = false;
        }
    }

    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSettingsMusicOn, OnMusicEnable);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSettingsMusicOff, OnMusicDisable);
    }


    /// <summary>
    /// OnEnable runs before Start, so with music off the source is paused here and then disabled in
    /// Start.
    /// </summary>
    void OnEnable()
    {
        if (!GameSettings.MusicEnable)
        {
            audio.Pause();
            audio.enabled = true;
        }
    }

    void OnMusicEnable(EventMessage mes)
    {
        if (levelsForPlay.Contains(SceneManager.GetActiveScene().name))
        {
            audio.enabled = true;
            audio.Play();
            FadeIn(0.5f);
        }
    }

    void OnMusicDisable(EventMessage mes)
    {
        audio.Pause();
        // Turning music off stops at once, with no fade.
        audio.enabled = false;
    }

    public void FadeOut(float fade_time = 0.3f)
    {
        if (this == null)
            return;
        fadeIn = false;
        faded = true;
        fade_coef = audio.volume / fade_time;
        this.fade_time = fade_time;
    }

    public void FadeIn(float fade_time = 0.3f)
    {
        if (this == null)
            return;
        fadeIn = true;
        faded = true;
        fade_coef = 1 / fade_time;
        // A fade in counts elapsed time up from zero rather than down.
        this.fade_time = 0;
    }

    void Update()
    {
        if (faded)
        {
            if (fadeIn)
            {
                fade_time += Time.deltaTime;
                if (audio.volume >= 1)
                {
                    faded = false;
                }
                else
                {
                    // Volume is elapsed time times rate, e.g. 0.25 s into a 0.5 s fade gives 0.5;
                    // the fade ends on the first frame after volume reaches 1.
                    audio.volume = Mathf.Clamp01(fade_time * fade_coef);
                }
            }
            else
            {
                fade_time -= Time.deltaTime;
                if (fade_time <= 0)
                {
                    faded = false;
                    // Volume is left at its last value; a later FadeIn recomputes it from zero.
                    audio.Pause();
                }
                else
                {
                    audio.volume = fade_time * fade_coef;
                }
            }
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (!levelsForPlay.Contains(SceneManager.GetActiveScene().name))
        {
            FadeOut(0.5f);
        }
        else
        {
            if (!audio.isPlaying)
            {
                if (GameSettings.MusicEnable)
                {
                    audio.enabled = true;
                    audio.Play();
                    FadeIn(0.5f);
                }
            }
        }

    }
}
