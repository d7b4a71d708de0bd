/*
 * Plays one line of dialogue as a timed sequencer event. It shows the line in the conversation
 * panel, drives a lip-sync facial clip and a body clip on the character, and plays a voice file
 * from streaming assets. FireEvent sets everything up and ProcessEvent runs each tick; the panel
 * must already have been supplied through SetConversationPanel. In play mode the voice is
 * requested in one go and started once loading allows. In the editor, loading spreads over several
 * ticks and animation states are rebuilt so the pose and panel match the playhead.
 */
using System;
using System.Linq;
using UnityEngine;
using AnimationController = CharacterAnimationController;

[USequencerEvent("Dialogue/Standard Dialogue")]
[USequencerFriendlyName("Standard Dialogue")]
public class DialogueCutsceneEvent : USEventBase
{
    public Character Char;

    public string LipSyncAnim;

    public string Dialogue;
    /// <summary>
    /// Colour tag for the label; while it still holds the default, the editor fills it in from the
    /// character.
    /// </summary>
    public string CharacterColour = "000000";
    public string AudioClip;

    /// <summary>
    /// Added to the 0.25 s voice delay, so a positive value starts the voice later and a negative
    /// one earlier.
    /// </summary>
    public float NegativeTime;

    public AnimationClip Anim;
    public WrapMode wrapMode;
    public float PlaybackSpeed = 1.0f;

    public AnimationClip PreviousAnim;
    public WrapMode PreviousWrapMode;
    public float PreviousDuration;

    /// <summary>
    /// Firetime plus Duration, kept current in the editor.
    /// </summary>
    public float NextFireTime;

    protected AudioClip VoiceClip;
    protected AudioSource VoiceSource;
    protected AnimationClip LipSyncClip;

    protected CharacterAnimationController LipSyncController;

    /// <summary>
    /// Name under which the lip-sync clip is registered on the character.
    /// </summary>
    protected string LipSyncFullName;

    protected float BlendTime;

    protected bool bLoadingAudio;
    protected bool bLoading;
    protected bool bStreaming;
    protected string File;
    protected WWW VoiceLoader;
    protected bool bUsingOgg;

    /// <summary>
    /// Makes the portrait get set once per firing; FireEvent resets it.
    /// </summary>
    protected bool bShownPortrait;

    protected ConversationPanel CPanel;

    public void Update()
    {
        if (!Application.isPlaying)
        {
            NextFireTime = this.Firetime + this.Duration;
            
            if (CharacterColour == "000000" && Char != null)
            {
                CharacterColour = PublicConstants.GetCharacterColour(Char.Char);
            }
            
            // A negative Duration becomes the lip-sync clip length plus 0.25 s, so a 2 s clip
            // gives 2.25 s.
            if (Duration < 0)
                if (LipSyncClip)
                    Duration = LipSyncClip.length + 0.25f;
              
                

        }
    }

    /// <summary>
    /// Keeps the path segments from the fourth onward, or only the last if there are fewer, joined
    /// by '/'. For example, 'a/b/c/d/e' gives 'd/e', 'x/y' gives 'y', and a name with no '/' comes
    /// back whole.
    /// </summary>
    private string GetFullNameOfAnimation(string FullPath)
    {
        string[] Splits = FullPath.Split('/');
        string NameOnly = string.Empty;


        for (int i = Mathf.Min(3, Splits.Length - 1); i < Splits.Length; i++)
        {
            NameOnly = NameOnly + "/" + Splits[i];
        }
        return NameOnly.Substring(1);
    }

    /// <summary>
    /// Returns the text after the last '/', so 'a/b/c' gives 'c'. Without a '/', LastIndexOf gives
    /// -1 and the whole string is returned.
    /// </summary>
    private string GetNameOfAnimation(string FullPath)
    {
        int LastFind = FullPath.LastIndexOf("/");
        return FullPath.Substring(LastFind + 1, (FullPath.Length - ( LastFind + 1)));
    }

    /// <summary>
    /// Resolves the lip-sync clip once. A path containing '/' is loaded from Resources as either
    /// the clip itself or a GameObject whose Animation holds a clip named after the last segment,
    /// and the clip is added to the character under the shortened name. A plain name is used as the
    /// registered name without loading anything.
    /// </summary>
    private void PreloadLipSync()
    {
        if (LipSyncClip == null)
        {
            if (LipSyncAnim != string.Empty)
            {
                if (LipSyncAnim.Contains("/"))
                {
                    string I = GetNameOfAnimation(LipSyncAnim);
                    LipSyncFullName = GetFullNameOfAnimation(LipSyncAnim);

                    UnityEngine.Object HubOb = Resources.Load(LipSyncAnim);

                    if (HubOb is AnimationClip)
                    {
                        LipSyncClip = HubOb as AnimationClip;
                    }
                    else
                    {
                        Debug.Log("Name Only:" + I);
                        LipSyncClip = ((GameObject)HubOb).animation[I].clip;
                    }


                    Debug.Log("LipSync:" + LipSyncAnim);
                    Char.animation.AddClip(LipSyncClip, LipSyncFullName);
                }
                else
                {
                    LipSyncFullName = LipSyncAnim;
                }
            }

        }
    }

    /// <summary>
    /// Every state except the lip-sync clip, the body clip and the previous clip is disabled with
    /// zero weight.
    /// </summary>
    private void RemoveExtraneousAnims()
    {
        foreach (AnimationState S in Char.gameObject.animation)
        {
            if (S.name != LipSyncClip.name)
                if (S.name != Anim.name)
                {
                    if (PreviousAnim == null)
                    {
                        S.enabled = false;
                        S.weight = 0.0f;
                    }
                    else
                    {
                      if (S.name != PreviousAnim.name)
                        {
                            S.enabled = false;
                            S.weight = 0.0f;
                        }
                    }
                }
        }
    }

    public override void FireEvent()
    {
        // Refiring stops and drops a voice left over from an earlier firing.
        if (VoiceSource != null)
        {
            VoiceSource.Stop();
            VoiceSource.clip = null;
            VoiceSource = null;
        }


            PreloadLipSync();


            if (Char.animation[LipSyncFullName] == null)
            {
                Debug.LogWarning("Trying to play a LIPSYNC animation : " + LipSyncFullName + " but it isn't in the animation list. I will add it, this time, though you should add it manually.");
                Char.animation.AddClip(LipSyncClip, LipSyncFullName);
            }

            Char.PlayFacialAnimation(LipSyncFullName, 0f);
            LipSyncController = Char.GetAnimationController();
            // The facial clip and the body controller both run at speed 0, so ProcessEvent
            // positions them by setting time instead of letting them play.
            LipSyncController.SetFacialAnimSpeed(0);


            // Play Body Anim
            // Check animations.
            if (Char.animation[Anim.name] == null)
            {
                Debug.LogWarning("Trying to play an animation : " + Anim.name + " but it isn't in the animation list. I will add it, this time, though you should add it manually.");
                Char.animation.AddClip(Anim, Anim.name);
            }

            Char.PlayAnimation(Anim.name, 0.25f, PlaybackSpeed, wrapMode);
            LipSyncController.SetSpeed(0);

            // The panel calls below use CPanel, which SetConversationPanel must already have set.
            ConversationManager.GetInstance().Open(this);
            CPanel.OpenByEvent(this, PanelCallback);
            CPanel.OpenDialogue(this);

            // Play mode requests the voice in one step; the editor loads it across ticks through
            // EnsureAudioLoaded.
            if (Application.isPlaying)
            {
               StartLoadingAudio();
            }
            else
            {
                EnsureAudioLoaded();
            }

            bShownPortrait = false;
    }

    /// <summary>
    /// Moves the editor load forward one step per call. The first call starts a WWW request for the
    /// .wav, or the .ogg when no .wav exists. Later calls take the clip once the request is done,
    /// and once a voice source exists without a clip the loaded clip is put on it.
    /// </summary>
    private void EnsureAudioLoaded()
    {
        if (VoiceSource == null)
        {
            if (VoiceClip == null)
            {
                if (VoiceLoader == null)
                {
                    string AudioFile = Application.streamingAssetsPath + "/" + AudioClip + ".wav";
                    
                    if (!System.IO.File.Exists(AudioFile))
                    {
                        bUsingOgg = true; 
                        AudioFile = Application.streamingAssetsPath + "/" + AudioClip + ".ogg";
                    }

                    VoiceLoader = new WWW("file://" + AudioFile);
                }

                else
                {
                    if (VoiceLoader.isDone)
                    {
                        VoiceClip = VoiceLoader.GetAudioClip(false, false);
                    }
                }
            }
        }
        else
        {
            if (VoiceSource.clip == null)
            {
                if (VoiceClip == null)
                {
                    
                    if (VoiceLoader == null)
                    {
                        string AudioFile = Application.streamingAssetsPath + "/" + AudioClip + ".wav";

                        if (!System.IO.File.Exists(AudioFile))
                        {
                            bUsingOgg = true;
                            AudioFile = Application.streamingAssetsPath + "/" + AudioClip + ".ogg";
                        }

                        VoiceLoader = new WWW("file://" + AudioFile);
                    }

                    else
                    {
                        if (VoiceLoader.isDone)
                        {
                            VoiceClip = VoiceLoader.GetAudioClip(false, false);
                        }
                    }
                }
                else
                {
                    VoiceSource.clip = VoiceClip;
                }
            }
        }
    }


    private void PanelCallback()
    {

    }

    private void StartLoadingAudio()
    {
        StartLoadingAudio_Stream();
    }

    /// <summary>
    /// Builds the same .wav-or-.ogg path and asks the WWW for a clip right away with the matching
    /// AudioType, before the download completes. A null clip is logged and pauses the editor
    /// through Debug.Break.
    /// </summary>
    private void StartLoadingAudio_Stream()
    {
        bool bOggFile = false;
        string AudioFile = Application.streamingAssetsPath + "/" + AudioClip + ".wav";

        if (!System.IO.File.Exists(AudioFile))
        {
            bOggFile = true;
            AudioFile = Application.streamingAssetsPath + "/" + AudioClip + ".ogg";
        }

        VoiceLoader = new WWW("file://" + AudioFile);

        if (bOggFile)
        {
            VoiceClip = VoiceLoader.GetAudioClip(false, false, AudioType.OGGVORBIS);
        }
        else
        {
            VoiceClip = VoiceLoader.GetAudioClip(false, false, AudioType.WAV);
        }

        if (VoiceClip != null)
        {
            Debug.Log("Loading Audio!");
            bLoadingAudio = true;
            bStreaming = false;
        }
        else
        {
            Debug.Log("Null Clip!");
            Debug.Break();
        }
    }

    /// <summary>
    /// From 0.25 s into the event, this also wakes the talking-head system and sets the portrait on
    /// every tick.
    /// </summary>
    private void EnsureDialogueBoxShowing(float DT)
    {
        if (!CPanel.ShowingCutsceneEvent())
        {
            // This occurs when changing the time directly into the cut scene event.
            ConversationManager.GetInstance().Open(this);

            CPanel.OpenByEvent(this, PanelCallback);
            CPanel.OpenDialogue(this);
        }

        if (DT >= 0.25f)
        {
            EnsureTalkingHeadWoken();
            CPanel.SetPortrait(Char.Char, Char);
        }
    }

    private void EnsureCharacterManagerSetup()
    {
        CharacterManager.GetInstance();
    }

    private void EnsureTalkingHeadWoken()
    {
        EnsureCharacterManagerSetup();

        TalkingHeadsManager.GetInstance().EditorAwake();
    }

    /// <summary>
    /// Editor rebuild of the slots. Slot 2 gets the body clip when one is set; otherwise slot 1
    /// gets the previous clip or is cleared. Then the facial state is checked against the lip-sync
    /// name, set to ClampForever so it holds its last frame, and enabled.
    /// </summary>
    private void EnsureStatesAreCorrect()
    {
        if ( Anim != null)
        {
            AnimationState AS = LipSyncController.GetAnimState(AnimationController.AnimSlot.ANIM_STATE_2);
            if (AS != null)
            {
                if (AS.name != Anim.name)
                {
                    LipSyncController.SetAnimState(Anim.name, AnimationController.AnimSlot.ANIM_STATE_2, wrapMode);
                }
            }
            else
            {
                LipSyncController.SetAnimState(Anim.name, AnimationController.AnimSlot.ANIM_STATE_2, wrapMode);
            }



        }
        else
        {
            AnimationState AS = LipSyncController.GetAnimState(AnimationController.AnimSlot.ANIM_STATE_2);
            if (AS != null)
            {
                if (AS.name != Anim.name)
                {
                    LipSyncController.SetAnimState(PreviousAnim.name, AnimationController.AnimSlot.ANIM_STATE_1, PreviousWrapMode);
                }
            }
            else
            {
                LipSyncController.RemoveAnimState(AnimationController.AnimSlot.ANIM_STATE_1);
            }
        }

        AnimationState AS2 = LipSyncController.GetFacialAnimState();
        if (AS2.name != LipSyncFullName)
        {
            LipSyncController.SetAnimState(LipSyncFullName, AnimationController.AnimSlot.ANIM_STATE_2, WrapMode.ClampForever);
        }

        if (AS2.wrapMode != WrapMode.ClampForever)
        {
            AS2.wrapMode = WrapMode.ClampForever;
        }

        if (!AS2.enabled)
        {
            AS2.enabled = true;
        }
    }

    /// <summary>
    /// DT is used as time since the event fired. Each tick does the editor repairs first, then
    /// panel timing, body time, portrait, audio, and finally facial time and sampling.
    /// </summary>
    public override void ProcessEvent(float DT)
    {
        if (!Application.isPlaying)
        {
            EnsureStatesAreCorrect();
            EnsureDialogueBoxShowing(DT);
        }

        if (CPanel != null)
        {
            CPanel.SetDialogueBoxTime(this, DT);
        }

               

        LipSyncController.SetTime(DT, PreviousDuration);

        BlendTime = Mathf.Min(DT, 0.25f);
        UpdatePortrait(DT);
        UpdateAudio(DT);
        SyncAnimationAndAudio(DT);
    }

    private void SyncAnimationAndAudio(float DT)
    {
        // The facial clip is set to the event time directly; in the editor, the body slots are
        // then sampled into a pose.
        LipSyncController.SetFacialAnimTime(DT);

        if (!Application.isPlaying)
        {
            if (wrapMode == WrapMode.Loop)
            {
                LipSyncController.SetAnimState1FinishedTime(PreviousDuration);
            }
            else
            {
                LipSyncController.SetAnimState1FinishedTime(PreviousDuration);
            }

            LipSyncController.Sample();
        }
    }

    private void UpdateAudio(float DT)
    {
        // Voice time lags the event by 0.25 s plus NegativeTime, so DT 1.0 with NegativeTime 0.1
        // gives 0.65 s. Zero or less means the voice has not started yet.
        float Time = (DT - (0.25f + NegativeTime));

        if (!Application.isPlaying)
        {
            UpdateAudio_Editor(Time);
        }
        else
        {
            UpdateAudio_Streaming(Time);
        }
    }

    /// <summary>
    /// Without a voice source, this keeps loading and plays once fTime is positive. With one, it
    /// restarts a stopped source while fTime is positive and still inside the clip. ClipTime is
    /// positive exactly when fTime is, for clips longer than 0.01 s.
    /// </summary>
    private void UpdateAudio_Editor(float fTime)
    {
        if (VoiceSource != null)
        {
            if (VoiceSource.clip != null)
            {
                float ClipTime = Mathf.Min(VoiceSource.clip.length - 0.01f, fTime);

                if (ClipTime > 0)
                {
                    if (!VoiceSource.isPlaying)
                    {

                        EnsureAudioLoaded();

                        if (fTime < VoiceSource.clip.length)
                        {
                            VoiceSource.Play();
                        }
                    }
                }

            }
        }
        else
        {
            EnsureAudioLoaded();
            if (fTime > 0)
            {
                PlayVoice();
            }
        }
    }

    /// <summary>
    /// Plays the voice once fTime is positive and either the clip is ready or the request has
    /// finished; otherwise it marks the load as streaming. After PlayVoice clears bLoadingAudio,
    /// nothing further happens here.
    /// </summary>
    private void UpdateAudio_Streaming(float fTime)
    {

        if (VoiceSource != null)
        {
            float ClipTime = Mathf.Min(VoiceSource.clip.length - 0.01f, fTime);
        }


        if (bLoadingAudio)
        {
            if (VoiceClip.isReadyToPlay)
            {
                
                if (fTime > 0)
                {
                    PlayVoice();
                }
            }
            else
            {
                if (VoiceLoader.isDone)
                {
                    if (fTime > 0 )
                    {
                        PlayVoice();
                    }
                }
                else
                {
                    bStreaming = true;
                }
            }
        }
    }

    /// <summary>
    /// The source AudioManager plays on is kept so a later FireEvent can stop it.
    /// </summary>
    private void PlayVoice()
    {
        Debug.Log(">>> Play Voice! <<<");
        VoiceSource = AudioManager.GetInstance().PlayVoice(VoiceClip);
        bLoadingAudio = false;
    }

    public void SetConversationPanel(ConversationPanel P)
    {
        CPanel = P;
    }

    /// <summary>
    /// Checks the facial clip's own time rather than DT, and runs only while a controller and panel
    /// exist.
    /// </summary>
    private void UpdatePortrait(float DT)
    {
        // Display the talking head at 0.25 seconds, so that we don't load it too soon.
        if (LipSyncController != null)
            if (!bShownPortrait)
                if (LipSyncController.GetFacialAnimTime() > 0.25f)
                    if (CPanel != null)
                    {
                        CPanel.SetPortrait(Char.Char, Char);
                        bShownPortrait = true;
                    }
    }

    /// <summary>
    /// Builds the panel label from the colour tag, display name, a reset to 000000 and the line,
    /// for example '[ff0000]Name : [000000]Hello'.
    /// </summary>
    public string GetLabelText()
    {
        return "[" + CharacterColour + "]" + PublicConstants.GetCharacterDisplayName(Char.Char) + " : [000000]" + Dialogue;
    }

    public override void UndoEvent()
    {
        CloseConvoPanel();
    }

    public override void EndEvent()
    {
        CloseConvoPanel();
    }

    private void CloseConvoPanel()
    {
    }
}
