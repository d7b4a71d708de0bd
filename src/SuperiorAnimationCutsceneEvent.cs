/*
 * Cutscene event that plays a legacy AnimationClip on the affected object. FireEvent plays it
 * through the object's Character with BlendTime, then applies weight, blend mode, layer and speed
 * to the returned state. ProcessEvent drives the clip through the Animation component and samples
 * it outside play mode. StopEvent either replays the clip through Character when keepPlaying is
 * set or stops the component, and EndEvent reuses StopEvent.
 */
using UnityEngine;
using USequencerFSM;

[USequencerFriendlyName("Play Superior Animation (Legacy)")]
[USequencerEvent("Animation/Play Animation Superior")]
public class SuperiorAnimationCutsceneEvent : USEventBase
{
    public AnimationClip animationClip;
    public WrapMode wrapMode;
    public AnimationBlendMode blendMode;
    public bool crossFadeAnimation;
    public bool keepPlaying;
    public float playbackSpeed = 1f;
    public float animationWeight = 1f;
    public int animationLayer = 1;

    //Adhoc over Cross Fade for Quick Blending
    public float BlendTime = 0.25f;

    public void Update()
    {
        // Applies only in edit mode. A non-looping event's length is the clip length divided by
        // speed, so a 2 s clip at speed 0.5 gives 4 s.
        if (!Application.isPlaying)
        {
            if (wrapMode != WrapMode.Loop && animationClip)
                Duration = animationClip.length / playbackSpeed;
        }
    }

    public override void FireEvent()
    {
        if (!animationClip)
        {
            Debug.Log(
                "Attempting to play an animation on a GameObject but you haven't given the event an animation clip from USPlayAnimEvent::FireEvent");
            return;
        }

        Animation comp = AffectedObject.GetComponent<Animation>();

        if (!comp)
        {
            Debug.Log(
                "Attempting to play an animation on a GameObject without an Animation Component from USPlayAnimEvent.FireEvent");
            return;
        }

        // Adds the clip under its own name so later lookups by animationClip.name find it.
        if (comp[animationClip.name] == null)
        {
            Debug.LogError("Trying to play an animation : " + animationClip.name +
                           " but it isn't in the animation list. I will add it, this time, though you should add it manually.");
            comp.AddClip(animationClip, animationClip.name);
        }

        comp.wrapMode = wrapMode;
        AnimationState state = null;


        // Looping clips use the Character overload without a wrap mode, and every other mode is
        // passed explicitly.
        if (wrapMode == WrapMode.Loop)
        {
            CharacterAnimationController act = AffectedObject.GetComponent<Character>().PlayAnimation(animationClip.name, BlendTime, 1f);
            state = act.GetAnimState();
        }
        else
        {
            CharacterAnimationController act = AffectedObject.GetComponent<Character>().PlayAnimation(animationClip.name, BlendTime, 1f, wrapMode);
            state = act.GetAnimState();
        }

        // If no state comes back, the weight, layer and speed overrides are skipped.
        if (!state)
        {
            return;
        }

        state.enabled = true;
        state.weight = animationWeight;
        state.blendMode = blendMode;
        state.layer = animationLayer;
        state.speed = playbackSpeed;
    }

    public override void ProcessEvent(float deltaTime)
    {
        // A missing Animation component is added here, whereas FireEvent returns early in that
        // case.
        Animation anim = AffectedObject.GetComponent<Animation>();

        if (!anim)
        {
            Debug.LogError("Trying to play an animation : " + animationClip.name + " but : " + AffectedObject +
                           " doesn't have an animation component, we will add one, this time, though you should add it manually");
            anim = AffectedObject.AddComponent<Animation>();
        }

        if (anim[animationClip.name] == null)
        {
            Debug.LogError("Trying to play an animation : " + animationClip.name + " but it isn't in the animation list. I will add it, this time, though you should add it manually.");
            anim.AddClip(animationClip, animationClip.name);
        }

        AnimationState state = anim[animationClip.name];

        // Plays or cross-fades only when the clip isn't already playing, so repeated calls don't
        // restart it.
        if (!anim.IsPlaying(animationClip.name))
        {
            anim.wrapMode = wrapMode;

            if (crossFadeAnimation)
            {
                anim.CrossFade(animationClip.name);
            }
            else
            {
                anim.Play(animationClip.name);
            }
        }

        state.weight = animationWeight;
        state.blendMode = blendMode;
        state.layer = animationLayer;
        state.speed = playbackSpeed;
        // Clip time is the passed value multiplied by speed, so 1.5 at speed 2 places the clip at
        // 3 s.
        state.time = deltaTime*playbackSpeed;

        state.enabled = true;

        // Outside play mode nothing advances the animation, so Sample applies the pose for the
        // time just set.
        if (!Application.isPlaying)
        {
            anim.Sample();
        }
    }

    public override void StopEvent()
    {
        // With keepPlaying the clip is handed back to Character to continue. Otherwise every
        // animation on the component is stopped.
        if (keepPlaying)
        {
            Debug.Log("Keep Playing");
            Animation comp = AffectedObject.GetComponent<Animation>();

            if (comp[animationClip.name] == null)
            {
                comp.AddClip(animationClip, animationClip.name);
            }

            if (wrapMode == WrapMode.Loop)
            {
                comp.gameObject.GetComponent<Character>().PlayAnimation(animationClip.name, BlendTime, 1f);
            }
            else
            {
                comp.gameObject.GetComponent<Character>().PlayAnimation(animationClip.name, BlendTime, 1f, wrapMode);
            }
        }
        else
        {
            if (!AffectedObject)
                return;
            Animation comp = AffectedObject.GetComponent<Animation>();

            if (comp)
                comp.Stop();
        }
    }

    public override void EndEvent()
    {
        StopEvent();
    }
}
