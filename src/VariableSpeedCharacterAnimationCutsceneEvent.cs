/*
 * Cutscene event that plays a character animation at an adjustable speed, with an optional
 * previous clip. FireEvent plays the clip through the Character and keeps the returned controller,
 * which ProcessEvent sets the time on at each call. In edit mode, ProcessEvent also restores the
 * controller's two slots (slot 1 for PreviousAnim, slot 2 for Anim) and samples the pose. All
 * other AnimationStates on the character are disabled, so only these two can contribute.
 */
using System;
using UnityEngine;
using USequencerFSM;

[USequencerFriendlyName("Character Animation (Vari-speed)")]
[USequencerEvent("Animation/Character Animation (Vari-Speed)")]
public class VariableSpeedCharacterAnimationCutsceneEvent : USEventBase
{
    public Character Char;
    public AnimationClip PreviousAnim;
    public WrapMode PreviousWrapMode;
    public float PreviousDuration;
    public AnimationClip Anim;
    public WrapMode wrapMode;
    public bool keepPlaying;
    public float PlaybackSpeed = 1f;
    public float NextFireTime = 0f;
    protected CharacterAnimationController AnimController;
    //Adhoc over Cross Fade for Quick Blending
    public float BlendTime = 0.25f;

    public void Update()
    {
        // In edit mode NextFireTime tracks the event's end. A negative Duration on a non-looping
        // clip becomes clip length over speed, so a 3 s clip at speed 1.5 gives 2 s.
        if(!Application.isPlaying)
        {
            NextFireTime = Firetime+Duration;
            if ((Duration < 0) && (wrapMode != WrapMode.Loop) && Anim)
            {
                        Duration = Anim.length/PlaybackSpeed;
            }
        }
    }

    public override void FireEvent()
    {
        // Adds the clip when it is missing so it can be played by name.
        if (Char.animation[Anim.name] == null)
        {
            Debug.LogError("Trying to play an animation : " + Anim.name + " but it isn't in the animation list. I will add it, this time, though you should add it manually.");
            Char.animation.AddClip(Anim, Anim.name);
        }
        
        AnimController = Char.PlayAnimation(Anim.name, BlendTime, PlaybackSpeed, wrapMode);

        RemoveExtraneousAnims();
    }

    void RemoveExtraneousAnims()
    {
        // Disables and zeroes every state except Anim and, when set, PreviousAnim.
        foreach (AnimationState s in Char.gameObject.animation)
        {
            if (s.name != Anim.name)
            {
                if (PreviousAnim == null)
                {
                    //disable our anim
                    s.enabled = false;
                    s.weight = 0;
                }
                else
                {
                    if (s.name != PreviousAnim.name)
                    {
                        s.enabled = false;
                        s.weight = 0;
                    }
                }
            }
        }      
    }

    void EnsureStatesAreCorrect()
    {
        //make sure our first animation is the right one
        //otherwise overwrite it
        if (PreviousAnim != null)
        {
            // Slot 1 must hold PreviousAnim. It is reassigned when empty or holding another clip,
            // and cleared when there is no previous clip.
            AnimationState prevState = AnimController.GetAnimState(CharacterAnimationController.AnimSlot.ANIM_STATE_1);

            if (prevState != null)
            {
                if (prevState.name != PreviousAnim.name)
                {
                    AnimController.SetAnimState(PreviousAnim.name, CharacterAnimationController.AnimSlot.ANIM_STATE_1, PreviousWrapMode);
                }
            }
            else
            {
                AnimController.SetAnimState(PreviousAnim.name, CharacterAnimationController.AnimSlot.ANIM_STATE_1, PreviousWrapMode);
            }
        }
        else
        {
            AnimationState prevState = AnimController.GetAnimState(CharacterAnimationController.AnimSlot.ANIM_STATE_1);
            
            if (prevState != null)
            {
                AnimController.RemoveAnimState(CharacterAnimationController.AnimSlot.ANIM_STATE_1);
            }
        }

        // Slot 2 is read without a null check, so it must already hold a state. It is then made to
        // hold Anim with wrapMode and enabled.
        AnimationState currState = AnimController.GetAnimState(CharacterAnimationController.AnimSlot.ANIM_STATE_2);

        if (currState.name != Anim.name)
        {
            currState = AnimController.SetAnimState(Anim.name, CharacterAnimationController.AnimSlot.ANIM_STATE_2, wrapMode);
        }
        if (currState.wrapMode != wrapMode)
        {
            currState.wrapMode = wrapMode;
        }
        
        if (!currState.enabled)
        {
            currState.enabled = true;
        }
    }

    public override void ProcessEvent(float deltaTime)
    {
        // Fires first when no controller exists yet, so ProcessEvent can run without an earlier
        // FireEvent.
        if (AnimController == null)
        {
            FireEvent();
        }

        if (!Application.isPlaying)
        {
            EnsureStatesAreCorrect();
        }

        //we need to control this a bit with our previous anim state
        AnimController.SetTime(deltaTime * PlaybackSpeed, PreviousDuration);
        
        // Both branches set slot 1's finished time from PreviousDuration before Sample applies the
        // pose in edit mode.
        if (!Application.isPlaying)
        {
            if (PreviousWrapMode == WrapMode.Loop)
            {
                AnimController.SetAnimState1FinishedTime(PreviousDuration);
            }
            else
            {
                AnimController.SetAnimState1FinishedTime(PreviousDuration);
            }

            AnimController.Sample();
        }
    }

    public override void StopEvent()
    {
    }

    public override void EndEvent()
    {
        StopEvent();
    }

    /// <summary>
    /// Undo restores the two-slot layout instead of stopping playback.
    /// </summary>
    public override void UndoEvent()
    {
        EnsureStatesAreCorrect();
    }
}
