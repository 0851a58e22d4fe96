/*
 * Plays sound effects and music clips, each on its own spawned GameObject with an AudioSource, and
 * ramps their volume in or out over time. PlayFX and PlayMusic create and configure that object,
 * and schedule its destruction after the clip length unless it loops. FadeIn and FadeOut only
 * store fade state (direction, seconds left, volume change per second), which Update then applies
 * each frame until the time runs out. Settings and skip events received through EventAggregator,
 * and scene loads, start those fades.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GameSound : MonoBehaviour {
    private enum EFageType : int {fadeIn=0, fadeOut=1}
    private AudioSource audio;
    public bool isMusic;
    private bool faded;
    private EFageType currentFadeType;
    private bool destroyOnFadeOut;
    /// <summary>
    /// Start reads this to decide whether to subscribe to the skip event, so the static factories
    /// must set it before Start runs.
    /// </summary>
    private bool useSkipSound = true;
    public float volume = 1;
    public float max_volume = 1;
    /// <summary>
    /// Seconds left in the current fade, counted down in Update.
    /// </summary>
    private float fade_time = 0.3f;
    /// <summary>
    /// Volume change per second for the current fade.
    /// </summary>
    private float fade_coef = 3.33f;
	// Use this for initialization
    void Awake(){
        // Awake runs inside AddComponent, so the factories can use audio right after creating the
        // component.
        audio = GetComponent<AudioSource>();
    }
    void Start () 
    {
        if (useSkipSound)
            EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimation);
        audio.volume = volume;
        EventAggregator.AddListener(ESlotEvent.SlotEventSettingsMusicOn, OnMusicOn);
        EventAggregator.AddListener(ESlotEvent.SlotEventSettingsMusicOff, OnMusicOff);
    }

    void OnDestroy()
    {
        if (useSkipSound)
            EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimation);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSettingsMusicOn, OnMusicOn);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSettingsMusicOff, OnMusicOff);
    }

    void OnMusicOn(EventMessage mes)
    {
        if (isMusic)
            FadeIn(0.3f);
    }

    void OnMusicOff(EventMessage mes)
    {
        if (isMusic)
            FadeOut(0.3f);
    }

    void OnSkipAnimation(EventMessage mes)
    {
        FadeOut(0.1f);
    }

    void OnLevelWasLoaded(int level)
    {
        // On a scene load the sound fades out over half a second and its object is then destroyed.
        FadeOut(0.5f, true);
    }



	public static GameSound PlayFX(AudioClip clip,bool loop = false,bool useSkipSound = true)
    {
        if (clip == null)
            return null;
        // When sound is off no effect object is created at all, so callers must handle a null
        // result.
        if (!GameSettings.SoundEnable)
            return null;
        GameSound snd = new GameObject(clip.name).AddComponent<GameSound>();
        DontDestroyOnLoad(snd.gameObject);
        snd.audio.clip = clip;
        snd.audio.loop = loop;
        snd.audio.Play();
        snd.isMusic = false;
        snd.useSkipSound = useSkipSound;
        if (!loop)
            Destroy(snd.gameObject, clip.length);
        return snd;
    }

    public static GameSound PlayMusic(AudioClip clip, bool loop = false, bool useSkipSound = false, float pitch = 1, float max_volume = 1)
    {
        if (clip == null)
            return null;
        GameSound snd = new GameObject(clip.name).AddComponent<GameSound>();
        snd.max_volume = max_volume;
        snd.volume = max_volume;
        snd.audio.clip = clip;
        snd.audio.loop = loop;
        snd.isMusic = true;
        // Music is still created while disabled, only not played, so a later music-on event can
        // fade it in.
        if (GameSettings.MusicEnable)
            snd.audio.Play();
        snd.audio.pitch = pitch;
        snd.useSkipSound = useSkipSound;
        if (!loop)
            Destroy(snd.gameObject, clip.length);
        return snd;
    }

    public void FadeOut(float fade_time = 0.3f, bool destroyOnFadeOut = false)
    {
        // Unity's overloaded equality makes this true for a destroyed component, so calls through
        // a stale reference do nothing.
        if (this == null)
            return;

        currentFadeType = EFageType.fadeOut;
        faded = true;
        // The rate makes volume reach zero exactly when the time runs out, e.g. volume 0.6 over
        // 0.3 s gives 2 per second.
        fade_coef = audio.volume / fade_time;
        this.fade_time = fade_time;
        this.destroyOnFadeOut = destroyOnFadeOut;
    }

    public void FadeIn(float fade_time = 0.3f)
    {
        if (this == null)
            return;
        if (isMusic && (!GameSettings.MusicEnable))
            return;
        volume = 0;
        faded = true;
        audio.Play();
        currentFadeType = EFageType.fadeIn;
        audio.volume = 0f;
        // The fade always starts from silence; with max_volume 1 over 0.3 s the rate is about 3.33
        // per second.
        fade_coef = max_volume / fade_time;
        this.fade_time = fade_time;
    }

    void Update () 
    {
        if (faded)
        {
            if(currentFadeType == EFageType.fadeOut)
            {
                fade_time -= Time.deltaTime;
                if (fade_time <= 0)
                {
                    faded = false;
                    audio.volume = 0;
                    // The source is paused, not stopped, and the object survives unless
                    // destroyOnFadeOut was requested.
                    audio.Pause();
                    if (destroyOnFadeOut)
                        Destroy(gameObject);
                }
                else
                {
                    // Volume is recomputed from the remaining time, e.g. 0.15 s left at rate 2
                    // gives 0.3.
                    audio.volume = fade_time * fade_coef;
                }
            }
            else
            {
                fade_time -= Time.deltaTime;
                if (fade_time <= 0)
                {
                    // Snapping to the target keeps per-frame accumulation from ending short of or
                    // past it.
                    audio.volume = max_volume;
                    faded = false;
                }
                else
                {
                    audio.volume += fade_coef * Time.deltaTime;
                }
            }
        }
	}

    void OnApplicationQuit()
    {
        Destroy(gameObject);

    }


}
