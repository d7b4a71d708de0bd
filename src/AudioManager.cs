/*
 * Plays and blends the game's music, sound effects and voice lines from one scene-wide instance
 * reached through GetInstance. Music is in one of three modes: no music, a looping background
 * track, or a per-character track. Every music method switches on that mode to pick which track's
 * AudioSource to use. Update calls UpdateMusic each frame, which applies any ducking fade and then
 * wraps the track back to its loop point. Volumes come from the profile fetched one frame after
 * Awake, so the play methods need that first frame to have passed.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class AudioManager : MonoBehaviour 
{
    /// <summary>
    /// Selects which track the music methods act on; None means neither track field is used.
    /// </summary>
    public enum MusicModeType
    {
        None = 0,
        Background = 1,
        Character
    }

    /// <summary>
    /// Count of child effect AudioSources that Awake creates up front.
    /// </summary>
    public const int NumEffects = 6;

    /// <summary>
    /// Set by Awake, so the last AudioManager to wake is the one GetInstance returns.
    /// </summary>
    private static AudioManager Instance;

    /// <summary>
    /// Start and end volumes of the current 0.25 second duck fade, which UpdateMusic lerps between.
    /// </summary>
    protected float DuckSource = 1.0f;
    protected float DuckDestination = 0.1f;
    
    protected MusicModeType CurrentMusicMode = MusicModeType.None;
    protected BackgroundTrack CurrentBackgroundTrack;
    protected CharacterTrack CurrentCharacterTrack;

    /// <summary>
    /// bMusicDucked means UpdateMusic is driving the volume. bDuckingIn tells a fade down, set by
    /// DuckMusic, from a fade back up, set by FinishDucking. DuckTime counts seconds since that
    /// fade began.
    /// </summary>
    protected bool bMusicDucked = false;
    protected bool bDuckingIn = false;
    protected float DuckTime;

    public void SetEffectsVolume(float EV)
    {
    }

    public void SetVoiceVolume(float VV)
    {
    }

    public void SetMusicVolume(float MV)
    {
        // Applies the new volume at once unless a duck is active. While ducked, it is written only
        // after the fade down has run its full 0.25 seconds, and never during a fade back up.
        switch (CurrentMusicMode)
        {
            case MusicModeType.Background:
                {

                    if (!bMusicDucked)
                    {
                        CurrentBackgroundTrack.Source.volume = MV;
                    }
                    else
                    {
                        if (bDuckingIn && DuckTime > 0.25f)
                        {
                            CurrentBackgroundTrack.Source.volume = MV;
                        }
                    }
                }
                    break;
            case MusicModeType.Character:
                if (!bMusicDucked || (bDuckingIn && DuckTime > 0.25f))
                {
                    CurrentCharacterTrack.Source.volume = MV;
                }
                break;
            default:
                break;
        }
    }

    protected ProfileManager CurrentProfile = null;

    protected PublicConstants.SimpleCallback OnVoicePlayCallback = null;
    
    public BackgroundTrack[] BackgroundTracks;
    public CharacterTrack[] CharacterTracks;

    public AudioSource PickUpSound;
    public AudioSource ReceiveSound;

    // Trigger new music into the system
    public void StopCharacterTrack()
    {
        // Returns to the background track only when a character track is playing; otherwise the
        // call does nothing.
        if (CurrentMusicMode == MusicModeType.Character)
        {
            StopCurrentTrack();
            PlayBackgroundTrack();
        }
    }

    public void PlayCharacterTrack(PublicConstants.Character C)
    {
        // Uses the first track whose Char matches; with no match the current music keeps playing
        // unchanged.
        foreach (CharacterTrack CT in CharacterTracks)
        {
            if (CT.Char == C)
            {
                StopCurrentTrack();
                CurrentCharacterTrack = CT;
                CurrentCharacterTrack.Source.Play();
                CurrentCharacterTrack.Source.volume = CurrentProfile.GetMusicVolume();
                CurrentMusicMode = MusicModeType.Character;
                return;
            }
        }
    }

    // Kill whatever was going on
    private void StopCurrentTrack()
    {
        // Stops whichever source the mode points at and leaves the mode None; the ducking flags
        // are not touched here.
        switch (CurrentMusicMode)
        {
            case MusicModeType.Background:
                CurrentBackgroundTrack.Source.Stop();
                break;
            case MusicModeType.Character:
                CurrentCharacterTrack.Source.Stop();
                break;
            default:
                break;
        }

        CurrentMusicMode = MusicModeType.None;
    }

    private void InitializeMusic()
    {
        CurrentMusicMode = MusicModeType.None;
        PlayBackgroundTrack();
    }

    private void PlayBackgroundTrack()
    {
        // Always plays the first background track. With a null or empty array nothing changes,
        // including the mode.
        if (BackgroundTracks != null && BackgroundTracks.Length > 0)
        {
            CurrentBackgroundTrack = BackgroundTracks[0];
            CurrentBackgroundTrack.Source.Play();
            CurrentBackgroundTrack.Source.volume = CurrentProfile.GetMusicVolume();
            CurrentMusicMode = MusicModeType.Background;

            // Clears any duck in progress; source and destination both equal the new volume, so no
            // fade is pending.
            bMusicDucked = false;
            bDuckingIn = true;

            DuckSource = CurrentBackgroundTrack.Source.volume;
            DuckDestination = CurrentBackgroundTrack.Source.volume;
            DuckTime = 0.5f;
        }
    }

    private void UpdateMusic()
    {
        // Reading the source's own volume as the target means that, with no duck active, the
        // write-back below leaves the volume as it is.
        float TargetVolume = 0.0f;

        switch (CurrentMusicMode)
        {
            case MusicModeType.Background:
                {
                    TargetVolume = CurrentBackgroundTrack.Source.volume;
                }
                break;
            case MusicModeType.Character:
                TargetVolume = CurrentCharacterTrack.Source.volume;
                break;
            default:
                break;
        }

        // Example: a duck from 1.0 to 0.1 that is 0.125 seconds old gives Lerp(1.0, 0.1, 0.5) =
        // 0.55. After 0.25 seconds the volume holds at DuckDestination. A fade down stays held
        // until FinishDucking, while a finished fade back up ends the duck.
        if (bMusicDucked)
        {
            DuckTime += Time.deltaTime;
            if (DuckTime <= 0.25f)
            {
                TargetVolume = Mathf.Lerp(DuckSource, DuckDestination, DuckTime / 0.25f);
            }
            else
            {
                TargetVolume = DuckDestination;
                if (!bDuckingIn)
                {
                    bMusicDucked = false;
                }
            }
        }

        switch (CurrentMusicMode)
        {
            case MusicModeType.Background:
                {
                    CurrentBackgroundTrack.Source.volume = TargetVolume;
                }
                break;
            case MusicModeType.Character:
                CurrentCharacterTrack.Source.volume = TargetVolume;
                break;
            default:
                break;
        }

        UpdateLooping();
    }

    /// <summary>
    /// EndPoint and LoopPoint are in samples. Once playback reaches EndPoint, or the source has
    /// stopped, the track restarts and jumps to LoopPoint, so the section between them repeats.
    /// </summary>
    private void UpdateLooping()
    {
        switch (CurrentMusicMode)
        {
            case MusicModeType.Background:
                {
                    if (CurrentBackgroundTrack.Source.timeSamples >= CurrentBackgroundTrack.EndPoint
                        || !CurrentBackgroundTrack.Source.isPlaying)
                    {
                        CurrentBackgroundTrack.Source.Play();
                        CurrentBackgroundTrack.Source.timeSamples = CurrentBackgroundTrack.LoopPoint ;
                    }
                }
                break;
            case MusicModeType.Character:
                if (CurrentCharacterTrack.Source.timeSamples >= CurrentCharacterTrack.EndPoint
                    || !CurrentCharacterTrack.Source.isPlaying)
                {
                    CurrentCharacterTrack.Source.Play();
                    CurrentCharacterTrack.Source.timeSamples = CurrentCharacterTrack.LoopPoint;
                }
                break;
            default:
                break;
        }
    }


    public void DuckMusic()
    {
        // Starts a fade to a tenth of the profile music volume; for example, a profile volume of
        // 0.8 gives a target of 0.08. A call during a fade back up restarts from the current
        // volume, while a repeat call while already ducked down is ignored.
        if (!bMusicDucked || !bDuckingIn)
        {
            switch (CurrentMusicMode)
            {
                case MusicModeType.Background:
                    {
                        DuckSource = CurrentBackgroundTrack.Source.volume;
                        DuckDestination = CurrentProfile.GetMusicVolume() * 0.1f;

                        bMusicDucked = true;
                        bDuckingIn = true;
                        DuckTime = 0.0f;
                    }
                    break;
                case MusicModeType.Character:
                    DuckSource = CurrentCharacterTrack.Source.volume;
                    DuckDestination = CurrentProfile.GetMusicVolume() * 0.1f;
                    bMusicDucked = true;
                    bDuckingIn = true;
                    DuckTime = 0.0f;
                    break;
                default:
                    break;
            }
        }
    }

    public void FinishDucking()
    {
        // Acts only while ducked down. It fades from the current volume back to the profile music
        // volume over 0.25 seconds, after which UpdateMusic clears bMusicDucked.
        if (bMusicDucked && bDuckingIn)
        {
            switch (CurrentMusicMode)
            {
                case MusicModeType.Background:
                    {
                        DuckSource = CurrentBackgroundTrack.Source.volume;
                        DuckDestination = CurrentProfile.GetMusicVolume();
                        bMusicDucked = true;
                        bDuckingIn = false;
                        DuckTime = 0.0f;
                    }
                    break;
                case MusicModeType.Character:
                    DuckSource = CurrentCharacterTrack.Source.volume;
                    DuckDestination = CurrentProfile.GetMusicVolume();
                    bMusicDucked = true;
                    bDuckingIn = false;
                    DuckTime = 0.0f;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Effect sources in use: Awake fills the list with pooled children, and PlayEffect appends
    /// each source it plays.
    /// </summary>
    protected List<AudioSource> EffectsSources;
    public AudioSource[] LevelEffects;

    protected AudioSource VoiceSource;

    public AudioSource GetLevelEffect(string Name)
    {
        // Linear search by GameObject name; the first match wins, and null means nothing matched.
        foreach (AudioSource AS in LevelEffects)
        {
            if (AS.gameObject.name == Name)
            {
                return AS;
            }
        }
        return null;
    }

    // Call this when we want to be done with the effect
    public void StopEffect(AudioSource S)
    {
        // Stops every list entry equal to S, but List.Remove drops only the first one. A source
        // not in the list is neither stopped nor removed.
        bool bFound = false;
        foreach (AudioSource AS in EffectsSources)
        {
            if (AS == S)
            {
                bFound = true;
                AS.Stop();
            }
        }

        if (bFound)
        {
            EffectsSources.Remove(S);
        }
    }

    public void PlayPickUpEffect(float BaseVol)
    {
        // A missing PickUpSound is skipped without playing anything.
        if (PickUpSound != null)
        {
            PlayEffect(PickUpSound, BaseVol);
        }
    }

    public void PlayReceiveEffect(float BaseVol)
    {
        if (ReceiveSound != null)
        {
            PlayEffect(ReceiveSound, BaseVol);
        }
    }

    // Call if we want to stop it later!
    public void PlayEffect(AudioSource S, float BaseVol)
    {
        // Volume is BaseVol scaled by the profile's effects volume, for example 0.25 × 0.8 = 0.2;
        // it is set after Play.
        EffectsSources.Add(S);
        S.Play();
        S.volume = BaseVol * CurrentProfile.GetEffectsVolume();
    }

    public AudioSource PlayVoice(AudioClip C)
    {
        // All voice lines share one AudioSource, so a new line cuts off the one playing.
        VoiceSource.clip = C;
        VoiceSource.Play();
        
        float VV = CurrentProfile.GetVoiceVolume();
        VoiceSource.volume = VV;

        return VoiceSource;
    }

    public AudioSource PlayVoice(AudioClip C, float fDelay)
    {
        return this.PlayVoice(C, fDelay, null);
    }

    public AudioSource PlayVoice(AudioClip C, float fDelay, PublicConstants.SimpleCallback CB)
    {
        // Only one callback is kept, so a second delayed call replaces the first one's callback
        // before it fires. The returned source has not started playing yet.
        OnVoicePlayCallback = CB;
        StartCoroutine(PlayVoiceLater(C, fDelay));
        return VoiceSource;
    }

    private IEnumerator PlayVoiceLater(AudioClip C, float fDelay)
    {
        // The clip is assigned before the wait, so the returned source already holds it. The
        // callback runs just before playback starts.
        VoiceSource.clip = C;

        yield return new WaitForSeconds(fDelay);

        if (OnVoicePlayCallback != null)
        {
            OnVoicePlayCallback();
        }

        VoiceSource.Play();

        float VV = CurrentProfile.GetVoiceVolume();

        VoiceSource.volume = VV;
    }

    public static AudioManager GetInstance()
    {
        // Logs a warning and returns null when no instance has woken.
        if (AudioManager.Instance == null)
        {
            Debug.LogWarning("**WARNING** No AudioManager present in scene!");
        }

        return AudioManager.Instance;
    }

    void OnEnable()
    {
        // Paired with the removals in OnDisable, so a disabled manager receives no messages.
        Messenger<bool>.AddListener(MessengerMessageType.EndConversation, OnConversationEnd);
        Messenger<float>.AddListener(MessengerMessageType.SkippingDialogue, OnDialogueSkipped);
    }

    void OnDisable()
    {
        Messenger<bool>.RemoveListener(MessengerMessageType.EndConversation, OnConversationEnd);
        Messenger<float>.RemoveListener(MessengerMessageType.SkippingDialogue, OnDialogueSkipped);
    }

    void OnDialogueSkipped(float f)
    {
        // StopAllCoroutines also ends any pending PlayVoiceLater. Checking CurrentProfile first
        // keeps it from cancelling FinishInitializing before that coroutine has run.
        if (CurrentProfile != null)
        {
            StopAllCoroutines();
        }
    }

    void OnConversationEnd(bool b)
    {
        StopCharacterTrack();
    }

    void Awake()
    {
        Instance = this;

        // Reuses an AudioSource already on this object for voice, adding one if none exists.
        VoiceSource = gameObject.GetComponent<AudioSource>();
        if (VoiceSource == null)
        {
            VoiceSource = gameObject.AddComponent<AudioSource>();
        }


        VoiceSource.playOnAwake = false;
        EffectsSources = new List<AudioSource>();

        for (int i = 0; i < NumEffects; ++i)
        {
            // Each pooled source lives on its own child GameObject, separate from the voice
            // source.
            AudioSource AS = (new GameObject("EffectSource" + 0, typeof(AudioSource))).GetComponent<AudioSource>();
            AS.transform.parent = gameObject.transform;
            AS.playOnAwake = false;
            EffectsSources.Add(AS);
        }

        StartCoroutine(FinishInitializing());
    }

    IEnumerator FinishInitializing()
    {
        // Yielding a plain value waits one frame before the profile is fetched and music begins.
        yield return 1; // one frame later to ensure profile has been nested

        CurrentProfile = ProfileManager.GetInstance();
        
        InitializeMusic();
    }

    void Update()
    {
        UpdateMusic();
    }
}
