/*
 * Drives one scene character through a small state machine: each public command (Idle, TurnTo,
 * WalkTo, RunTo, BeginWalking) builds a CharacterState and hands it to SetCurrentState, which
 * finishes the old state before beginning the new one. Every frame Update ticks the current state,
 * then advances the lazily created CharacterAnimationController, then pulls the character back to
 * a pinned position if SetTruePosition was used. Components are cached in Awake. Message listeners
 * for conversations, pause, scene setup and CharacterManager registration are added in OnEnable
 * and removed in OnDisable. Lockdown calls are delegated to an optional CharacterLockdown
 * component.
 */
using UnityEngine;
using System.Collections;

public class Character : MonoBehaviour
{
	/// <summary>
	/// Holds whatever PlayFacialAnimation last returned.
	/// </summary>
	private AnimationState CurrentFacialAnimationState = null;
	private NavMeshPath CurrentPath = null;
	private Path CurrentPathSpline = null;
	/// <summary>
	/// Created on first use by any PlayAnimation or PlayFakeFaceAnimation overload; stays null
	/// until then, so the null checks elsewhere skip animation work.
	/// </summary>
	protected CharacterAnimationController AnimationController = null;

	public string IdleAnimName = "Idle";
	
	protected string WalkAnimName = "Walk";
	public float WalkAnimSpeed = 1.0f;

	public float WalkSpeed = 0.1f;
	public float RunSpeed = 0.2f;

	public Transform NeckBone = null;
	public Transform RightHandBone = null;
	
	public Transform StartingPoint = null;
	public PublicConstants.Character Char = PublicConstants.Character.None;
	
	protected CharacterState CurrentState = null;
	
	protected NavMeshAgent Agent = null;
	protected PlayerCharacter Player = null;
	protected FootstepsManager FootstepManager = null;

    protected CharacterLockdown MyLockdown = null;

	/// <summary>
	/// Cleared by DoNotFindStartingPoint, after which OnSceneSetup leaves the character where it is
	/// instead of snapping it to StartingPoint.
	/// </summary>
	protected bool FindStartingPoint = true;

	/// <summary>
	/// Set by SetTruePosition and cleared by every walk, run and free-walk command and by
	/// ConversationBegins, so only an explicit pin makes KeepInCorrectPosition warp the character.
	/// </summary>
	protected bool KeepTruePosition = false;
	private Vector3 TruePosition = Vector3.zero;

	public void	Idle()
	{
		Idle ( false );
	}

	public void DoNotFindStartingPoint()
	{
		FindStartingPoint = false;
	}

	/// <summary>
	/// Advances the animation controller by f seconds in one step, so skipped dialogue leaves
	/// animations where they would have been.
	/// </summary>
	public void OnDialogueSkipped(float f)
	{
		if (AnimationController != null)
		{	
			AnimationController.Update(f);
		}
	}

    public void Lockdown()
    {
        if (MyLockdown != null)
        {
            MyLockdown.Lockdown();
        }
        else
        {
            Debug.LogWarning("Trying to Lockdown Character:" + Char + " in scene:" + Application.loadedLevelName + " but it has no CharacterLockdown.");
        }
    }
    public Conversation GetLockdownConversation()
    {
        if (MyLockdown != null)
        {
            return MyLockdown.GetConversation();
        }
        else
        {
            Debug.LogWarning("Trying to GetLockdownConversation Character:" + Char + " in scene:" + Application.loadedLevelName + " but it has no CharacterLockdown.");
        }

        return null;
    }

    public void RemoveLockdown()
    {
        if (MyLockdown != null)
        {
            MyLockdown.RemoveLockdown();
        }
        else
        {
            Debug.LogWarning("Trying to RemoveLockdown Character:" + Char + " in scene:" + Application.loadedLevelName + " but it has no CharacterLockdown.");
        }
    }

    /// <summary>
    /// Reports false when there is no CharacterLockdown component, without the warning the other
    /// lockdown methods log.
    /// </summary>
    public bool IsLockedDown()
    {
        if (MyLockdown != null)
        {
            return MyLockdown.IsLockedDown();
        }
        return false;
    }

    public float GetWalkAnimationSpeed()
	{
		return WalkAnimSpeed;
	}

	public string GetWalkAnimationName()
	{
		return (WalkAnimName);
	}

	public void SetWalkAnimationName(string W)
	{
		WalkAnimName = W;
	}

	public void SetDefaultIdle(string A)
	{
		IdleAnimName = A;	
	}

	/// <summary>
	/// Replaces whatever the character is doing with a fresh IdleState; bInstant does not change
	/// what is built.
	/// </summary>
	public void Idle(bool bInstant)
	{
		SetCurrentState(new IdleState(this));	
	}
	
	/// <summary>
	/// Removal is deferred 0.5 seconds through a coroutine rather than done at once.
	/// </summary>
	public void RemoveClip(AnimationClip C)
	{
		StartCoroutine(RemoveClipLater(C));
	}
	
	IEnumerator RemoveClipLater(AnimationClip C)
	{
		yield return new WaitForSeconds(0.5f);
		
		animation.RemoveClip(C);
	}

	/// <summary>
	/// Shorthand that plays with WrapMode.Loop.
	/// </summary>
	public CharacterAnimationController PlayAnimation(string AnimName, float BlendTime, float PlaybackSpeed)
	{
		return ( PlayAnimation ( AnimName, BlendTime, PlaybackSpeed, WrapMode.Loop ) );
	}

	/// <summary>
	/// Always calls DebugAnimsPlaying after playing, whatever bDebug holds.
	/// </summary>
	public CharacterAnimationController PlayAnimation(string AnimName, float BlendTime, float PlaybackSpeed, WrapMode W, bool bDebug)
	{
		if ( AnimationController == null )
		{
			AnimationController = new CharacterAnimationController(this);
		}
		
		// Play new animation:
		AnimationController.PlayAnimation(AnimName, BlendTime, PlaybackSpeed, W);
        AnimationController.DebugAnimsPlaying();

        return AnimationController;
	}

    public CharacterAnimationController PlayFakeFaceAnimation(string AnimName, float BlendTime, float PlaybackSpeed, WrapMode W)
    {
        if ( AnimationController == null )
		{
			AnimationController = new CharacterAnimationController(this);
		}
		
		// Play new animation:
		AnimationController.PlayFakeFaceAnimation(AnimName, BlendTime, PlaybackSpeed, W);

		return AnimationController;
    }

	public CharacterAnimationController PlayAnimation(string AnimName, float BlendTime, float PlaybackSpeed, WrapMode W)
	{
		if ( AnimationController == null )
		{
			AnimationController = new CharacterAnimationController(this);
		}

		// Play new animation:
		AnimationController.PlayAnimation(AnimName, BlendTime, PlaybackSpeed, W);

		return AnimationController;
	}

	public Transform GetRightHandBone()
	{
		return ( RightHandBone );
	}
		
	/// <summary>
	/// Uses AnimationController without creating it, so one of the PlayAnimation overloads must
	/// have run first.
	/// </summary>
	public AnimationState PlayFacialAnimation(string AnimName, float BlendTime)
	{
		CurrentFacialAnimationState = AnimationController.PlayFacialAnimation(AnimName, BlendTime, NeckBone);
		
		return ( CurrentFacialAnimationState );
	}
	
	public float GetAnimationLength(string AnimName)
	{
		return ( animation[AnimName].clip.length);
	}
	
	public CharacterAnimationController GetAnimationController()
	{
		return ( AnimationController );
	}
	
	public void SetLayer(int iLayer)
	{
		SetLayer ( transform, iLayer );
	}
	
	/// <summary>
	/// Walks the hierarchy depth first, so the root and every descendant end up on iLayer.
	/// </summary>
	protected void SetLayer ( Transform T, int iLayer )
	{
		T.gameObject.layer = iLayer;

		foreach ( Transform c in T )
		{
			SetLayer ( c, iLayer );
		}
	}
	
	public FootstepsManager GetFootstepManager()
	{
		return ( FootstepManager );
	}
	
	// Use this for initialization
	void Awake ( ) 
	{
		CurrentPath = new NavMeshPath();
		Agent = GetComponent<NavMeshAgent>();
		Player = GetComponent<PlayerCharacter>();
		FootstepManager = GetComponent<FootstepsManager>();
        MyLockdown = GetComponent<CharacterLockdown>();
	}

	void OnEnable () 
    {
        Messenger<bool>.AddListener(MessengerMessageType.OpenConversation, ConversationBegins);
        Messenger<bool>.AddListener(MessengerMessageType.EndConversation, ConversationEnds);
        Messenger<bool>.AddListener(MessengerMessageType.CharacterManagerTakingRegistrations, RegisterWithCM);
		Messenger<bool>.AddListener( MessengerMessageType.PauseGame, OnPause);
		Messenger<bool>.AddListener( MessengerMessageType.ResumeGame, OnResume);
		Messenger<bool>.AddListener( MessengerMessageType.InitialSceneSetupBegin, OnSceneSetup);
	}
	
	void OnDisable () 
	{
        Messenger<bool>.RemoveListener(MessengerMessageType.OpenConversation, ConversationBegins);
        Messenger<bool>.RemoveListener(MessengerMessageType.EndConversation, ConversationEnds);
        Messenger<bool>.RemoveListener(MessengerMessageType.CharacterManagerTakingRegistrations, RegisterWithCM);
		Messenger<bool>.RemoveListener( MessengerMessageType.PauseGame, OnPause);
		Messenger<bool>.RemoveListener( MessengerMessageType.ResumeGame, OnResume);
		Messenger<bool>.RemoveListener( MessengerMessageType.InitialSceneSetupBegin, OnSceneSetup);
	}
	
	/// <summary>
	/// Runs when initial scene setup begins: optionally snaps to StartingPoint, then starts an
	/// IdleState built with the extra true argument.
	/// </summary>
	void OnSceneSetup ( bool b )
	{
		if ( FindStartingPoint && StartingPoint != null )
		{
			Debug.LogWarning("Starting Point Set:" + Char);
			transform.position = StartingPoint.position;
			transform.rotation = StartingPoint.rotation;		
		}

		SetCurrentState ( new IdleState(this, true ) );
	}

	void OnPause ( bool b )
	{
		if ( AnimationController != null )
		{
			AnimationController.Pause();
		}
		if ( CurrentState != null )
		{
			CurrentState.Pause();
		}
	}
	
	void OnResume ( bool b )
	{
		if ( AnimationController != null )
		{
			AnimationController.Resume();
		}
		if ( CurrentState != null )
		{
			CurrentState.Resume();
		}
	}

    void RegisterWithCM(bool b)
    {
        CharacterManager.GetInstance().RegisterCharacter(this);
    }

	/// <summary>
	/// Drops any position pin so KeepInCorrectPosition stops re-warping, and stops the agent only
	/// when it is enabled.
	/// </summary>
	public void ConversationBegins(bool b)
	{
		KeepTruePosition = false;

        if (Agent.enabled == true)
		{
			Agent.Stop(true);
		}
	}
	
	public void ConversationEnds(bool b)
	{
        if (Agent.enabled == true)
		{
			Agent.Resume();
		}
	}

	public PlayerCharacter GetPlayerCharacter()
	{
		return ( Player );
	}
	
	/// <summary>
	/// Flattens the facing onto the horizontal plane after applying Rot; for example a forward of
	/// (0, -0.5, 0.866) from a pitched rotation becomes (0, 0, 1).
	/// </summary>
	public void	Warp ( Vector3 Pos, Quaternion Rot )
	{
		transform.position = Pos;
		transform.rotation = Rot;
		
		Vector3 F = transform.forward;
		F.y = 0;
		transform.forward = F.normalized;
	}

	/// <summary>
	/// Copies T's world position and rotation onto the character by briefly parenting to T with a
	/// zero local pose, then unparenting.
	/// </summary>
	public void	Warp ( Transform T, bool EnableDisablePaths )
	{
        NavMeshAgent a = GetAgent();

        // If Nav Mesh is enabled - disable - reenable at end
        bool bReenable = false;
        // The agent is switched off first so it cannot pull the transform back while it is being
        // set.
        if (a.enabled == true)
        {
            bReenable = true;
            a.enabled = false;
        }

        transform.parent = T;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.Euler(0,0,0);
        transform.parent = null;

        // Re-enables the agent if it was on before or if EnableDisablePaths asks for it, and aims
        // it at T so it holds there; otherwise a disabled agent stays disabled.
        if ( EnableDisablePaths || bReenable )
        {
            a.enabled = true;
            a.SetDestination(T.position);
        }
	}

	public void	Warp ( Transform T )
	{
		Warp ( T, true );
	}
	
	public NavMeshAgent	GetAgent()
	{
		return ( Agent );
	}
	
	public void TurnTo ( Quaternion Quat )
	{
		SetCurrentState(new TurningState(this, Quat));
	}
	
	public void	TurnTo ( Quaternion Quat, PublicConstants.SimpleCallback DoneCallback)
	{
		SetCurrentState(new TurningState(this, Quat, DoneCallback));
	}

	/// <summary>
	/// When the agent is disabled no turn happens and DoneCallback runs at once, so callers still
	/// get their completion.
	/// </summary>
	public void	TurnTo ( Quaternion Quat, PublicConstants.SimpleCallback DoneCallback, bool bIdleWhenDone)
	{
		if ( Agent.enabled == true )
		{
			SetCurrentState ( new TurningState ( this, Quat, DoneCallback, bIdleWhenDone ));	
		}
		else
		{
			DoneCallback.Invoke();
		}
	}

	/// <summary>
	/// Does nothing when the agent is disabled, and has no callback to report that.
	/// </summary>
	public void	WalkTo(Vector3 Pos, bool AvoidObstacles )
	{
		KeepTruePosition = false;

		if ( Agent.enabled == true )
		{
			SetCurrentState(new WalkingState(this, Pos, AvoidObstacles));	
		}
	}

	public void	WalkTo(Vector3 Pos, PublicConstants.SimpleCallback DoneCallback)
	{
		KeepTruePosition = false;

		if ( Agent.enabled == true )
		{
			SetCurrentState(new WalkingState(this, Pos, false, DoneCallback));	
		}
		else
		{
			DoneCallback.Invoke();
		}
	}
	
	public void	WalkTo(Vector3 Pos, PublicConstants.SimpleCallback DoneCallback, bool bIdleWhenDone)
	{
		KeepTruePosition = false;

		if ( Agent.enabled == true )
		{
			SetCurrentState ( new WalkingState ( this, Pos, false, DoneCallback, bIdleWhenDone ));
		}
		else
		{
			DoneCallback.Invoke();
		}			
	}

	public void BeginWalking(GamepadController G)
	{
		KeepTruePosition = false;
        SetCurrentState(new FreeWalkingState(this, G));	
	}
	
	/// <summary>
	/// CurrentState is null before any state is set and after a finished state that does not idle,
	/// so this must not be called then.
	/// </summary>
	public CharacterState.State GetCurrentState()
	{
		return ( CurrentState.GetState() );	
	}
	
	/// <summary>
	/// A null NewState is logged and ignored, leaving the current state running. The old state's
	/// Finish always runs before the new state's Begin.
	/// </summary>
	void SetCurrentState ( CharacterState NewState )
	{
        if (NewState != null)
        {
            if (CurrentState != null)
            {
                CurrentState.Finish();
            }
            CurrentState = NewState;
            CurrentState.Begin();
		}
		else
		{
			Debug.Log("Null NewState!");
		}
	}
	
	public void	RunTo(Vector3 Pos)
	{
		KeepTruePosition = false;
        SetCurrentState ( new RunningState(this, Pos) );	
	}

	// Update is called once per frame
	void Update () 
	{
		// The second null check and the IdleWhenDone test use whatever state is current after
		// Update, which a callback run inside Update may have replaced.
		if ( CurrentState != null )
		{
			bool Continue = CurrentState.Update();
			if ( CurrentState != null && Continue == false )
			{
				// A finished state either hands over to a new IdleState or is finished and
				// cleared, leaving the character with no state.
				if ( CurrentState.IdleWhenDone() )
				{
					SetCurrentState(new IdleState(this));	
				}
				else
				{
					CurrentState.Finish();
					CurrentState = null;
				}
			}
		}

		UpdateAnimation();
		
		// Runs last so that any movement from the state or animation this frame is undone if the
		// character is pinned.
		KeepInCorrectPosition();
	}


	public void SetTruePosition(Vector3 V)
	{
		KeepTruePosition = true;
		TruePosition = V;
	}

	/// <summary>
	/// Drift above 0.01 units from TruePosition triggers a warp back; for example 0.02 units of
	/// drift snaps back, 0.005 is tolerated. The agent is turned off around the warp so it does not
	/// fight the move.
	/// </summary>
	void KeepInCorrectPosition()
	{
		if ( KeepTruePosition == true )
		{
			float Delta = (TruePosition - transform.position).magnitude;
			if ( Delta > 0.01f )
			{
				Agent.enabled = false;
				Warp(TruePosition, transform.rotation);
				Agent.enabled = true;
			}
		}
	}

	void UpdateAnimation()
	{
		if ( AnimationController != null )
		{
			AnimationController.Update(Time.deltaTime);
		}
	}
	
	public string GetIdleAnimName ( )
	{
		return ( IdleAnimName );
	}

	void Start () 
    {
        
	}
}
