/*
 * Plays a body animation on a character as a timed sequencer event and keeps it scrubbable in the
 * editor. Firing registers the clip if it is missing, starts it through the character, and keeps
 * the returned controller. It then disables every other state except the previous clip. Each tick
 * sets the controller's time. Outside play mode it also rebuilds slot 1 with the previous clip and
 * slot 2 with this clip, then samples the pose so scrubbing shows the blend.
 */
using System;
using UnityEngine;
using AnimationController = CharacterAnimationController;

[USequencerFriendlyName("Character Animation (Controller)")]
[USequencerEvent("Animation/Character Animation (Controller)")]
public class CharacterAnimationCutsceneEvent : USEventBase
{
    public Character Char;

    public AnimationClip PreviousAnim;    
    public WrapMode PreviousWrapMode;   
    public float PreviousDuration;

    public AnimationClip Anim;
    public WrapMode wrapMode;
    public bool keepPlaying;

    public float PlaybackSpeed = 1.0f;
    public float BlendTime = 0.25f;

    /// <summary>
    /// Firetime plus Duration, refreshed in the editor; for example, firing at 2 with a duration of
    /// 1.5 gives 3.5.
    /// </summary>
    public float NextFireTime;

    protected CharacterAnimationController AnimController;

    public void Update()
    {
        if (!Application.isPlaying)
        {
            NextFireTime = this.Firetime + this.Duration;


            // A negative Duration on a non-looping event becomes clip length divided by speed, so
            // a 3 s clip at speed 1.5 gives 2 s.
            if (Duration < 0)
               if (wrapMode != WrapMode.Loop)
                    if (Anim)
                        Duration = Anim.length / PlaybackSpeed;

          
        }
    }

    public override void FireEvent()
    {

        // A clip not yet on the character is added under its own name so PlayAnimation can find
        // it.
        if (Char.animation[Anim.name] == null)
        {
            Debug.LogWarning("Trying to play an animation : " + Anim.name + " but it isn't in the animation list. I will add it, this time, though you should add it manually.");
            Char.animation.AddClip(Anim, Anim.name);
        }

        AnimController = Char.PlayAnimation(Anim.name, BlendTime, PlaybackSpeed, wrapMode);
        RemoveExtraneousAnims();
    }

    private void RemoveExtraneousAnims()
    {
        // This clip and the previous clip are left alone; every other state is disabled with zero
        // weight.
        foreach (AnimationState S in Char.gameObject.animation)
        {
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

    private void EnsureStatesAreCorrect()
    {
        // Slot 1 gets the previous clip when it holds something else or nothing, and is cleared
        // when there is no previous clip. Slot 2 is forced to hold this clip with this wrap mode,
        // enabled.
        if (PreviousAnim != null)
        {
            AnimationState AS = AnimController.GetAnimState(AnimationController.AnimSlot.ANIM_STATE_1);
            if (AS != null)
            {
                if (AS.name != PreviousAnim.name)
                {
                    AnimController.SetAnimState(PreviousAnim.name, AnimationController.AnimSlot.ANIM_STATE_1, PreviousWrapMode);
                }
            }
            else
            {
                AnimController.SetAnimState(PreviousAnim.name, AnimationController.AnimSlot.ANIM_STATE_1, PreviousWrapMode);
            }
        }
        else
        {
            AnimationState AS = AnimController.GetAnimState(AnimationController.AnimSlot.ANIM_STATE_1);
            if (AS != null)
            {
                AnimController.RemoveAnimState(AnimationController.AnimSlot.ANIM_STATE_1);
            }
        }

        AnimationState AS2 = AnimController.GetAnimState(AnimationController.AnimSlot.ANIM_STATE_2);
        if (AS2.name != Anim.name)
        {
            AS2 = AnimController.SetAnimState(Anim.name, AnimationController.AnimSlot.ANIM_STATE_2, wrapMode);
        }

        if (AS2.wrapMode != wrapMode)
        {
            AS2.wrapMode = wrapMode;
        }

        if (!AS2.enabled)
        {
            AS2.enabled = true;
        }
    }

    public override void ProcessEvent(float deltaTime)
    {
        // Scrubbing can reach this event without FireEvent having run, so the controller is
        // created on first use.
        if (AnimController == null)
        {
            FireEvent();
        }

        if (!Application.isPlaying)
        {
            EnsureStatesAreCorrect();
        }

        AnimController.SetTime(deltaTime, PreviousDuration);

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

            // Applies the pose straight away, since the editor is not advancing animations on its
            // own.
            AnimController.Sample();
        }
    }

    public override void StopEvent()
    {
        if (!keepPlaying)
        {
        }
    }

    public override void EndEvent()
    {
        StopEvent();
    }

    /// <summary>
    /// Undo restores the slot layout rather than stopping the animation.
    /// </summary>
    public override void UndoEvent()
    {
        EnsureStatesAreCorrect();
    }
}
