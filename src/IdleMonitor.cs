/*
 * Counts seconds of uninterrupted idle time and, once more than 20 seconds have built up, starts a
 * hint or idle conversation through a one-event ActionQueue. Messenger events stop the count when
 * an action queue, radial menu, inventory, pause, walk or run begins, and the matching end events
 * restart it from zero. Both conversations are loaded one frame after Awake, so they are null
 * until then. The help setting from ProfileManager and the scene name decide which conversation
 * plays, and bHintLastTime keeps the alternation going between calls.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Class to trigger idle events if the player fails to click the mouse
/// for some stretch of time. E.g. triggers conversations.
/// </summary>
public class IdleMonitor : MonoBehaviour
{
	/// <summary>
	/// Time to wait in seconds.
	/// </summary>
	private const float TriggerTime = 20f;

	/// <summary>
	/// Set by Awake, so the most recently woken monitor is the one GetInstance returns.
	/// </summary>
	protected static IdleMonitor Instance;

    /// <summary>
    /// Seconds counted since the last reset; Update adds to it only while bCounting is true.
    /// </summary>
    protected float fCounter = 0f;
	protected bool bCounting = true;

	/// <summary>
	/// Hint to be played alternatingly.
	/// </summary>
	public TextAsset HintConversation;

	/// <summary>
	/// Hint convo.
	/// </summary>
	protected Conversation HintConvo;

	/// <summary>
	/// Idle conversation to play.
	/// </summary>
	public TextAsset IdleConversation;

	/// <summary>
	/// Conversation to play.
	/// </summary>
	protected Conversation Convo;

	/// <summary>
	/// Alternate between idle and other conversation?
	/// </summary>
	public bool bAlternate = false;

	/// <summary>
	/// Whether the hint was played last time.
	/// </summary>
	protected bool bHintLastTime = false;

	/// <summary>
	/// Whether a conversation was played.
	/// </summary>
	protected bool bPlayed = false;

	/// <summary>
	/// Whether another conversation is running.
	/// </summary>
	protected bool bConversation = false;

	/// <summary>
	/// Whether another action queue is running.
	/// </summary>
	protected bool bActionQueue = false;

	private void Awake()
	{
		Instance = this;
		// The graphs are loaded one frame later, so Convo and HintConvo stay null for the first
		// frame and IdleEvent skips any that are null.
		StartCoroutine(ReadGraph());
	}

	/// <summary>
	/// Gets the instance of this singleton in the current scene.
	/// </summary>
	/// <returns>The instance.</returns>
	public static IdleMonitor GetInstance()
	{
		return Instance;
	}

	/// <summary>
	/// Reads the idle and hint graph.
	/// </summary>
	/// <returns>The graph.</returns>
	private IEnumerator ReadGraph()
	{
		yield return 1;

		// A missing asset leaves its conversation null, and IdleEvent then quietly plays nothing
		// for that choice.
		if(IdleConversation != null)
		{
			Convo = GraphReader.GetInstance().LoadConversation(IdleConversation);
		}

		if(HintConversation != null)
		{
			HintConvo = GraphReader.GetInstance().LoadConversation(HintConversation, true);
		}
	}

    private void OnEnable()
    {
        // Each registration here has a matching RemoveListener in OnDisable with the same handler;
        // if one side changes and the other does not, the delegate stays in the messenger table.
        Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneBegin);
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueBegins, Disable_ActionQueue);
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, Enable_ActionQueue);
		Messenger<bool>.AddListener(MessengerMessageType.RadialMenuOpens, Disable);
		Messenger<bool>.AddListener(MessengerMessageType.RadialMenuCloses, Enable);
		Messenger<bool>.AddListener(MessengerMessageType.InventoryOpens, Disable);
		Messenger<bool>.AddListener(MessengerMessageType.InventoryCloses, Enable);
		Messenger<bool>.AddListener(MessengerMessageType.PauseGame, Disable);
		Messenger<bool>.AddListener(MessengerMessageType.ResumeGame, Enable);
		Messenger<Character>.AddListener(MessengerMessageType.CharacterBeginsRunning, Disable);
		Messenger<Character>.AddListener(MessengerMessageType.CharacterEndsRunning, Enable);
		Messenger<Character>.AddListener(MessengerMessageType.CharacterBeginsWalking, Disable);
		Messenger<Character>.AddListener(MessengerMessageType.CharacterEndsWalking, Enable);
    }


    private void OnDisable()
    {
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneBegin);
		Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueBegins, Disable_ActionQueue);
		Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueEnds, Enable_ActionQueue);
		Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuOpens, Disable);
		Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuCloses, Enable);
		Messenger<bool>.RemoveListener(MessengerMessageType.InventoryOpens, Disable);
		Messenger<bool>.RemoveListener(MessengerMessageType.InventoryCloses, Enable);
		Messenger<bool>.RemoveListener(MessengerMessageType.PauseGame, Disable);
		Messenger<bool>.RemoveListener(MessengerMessageType.ResumeGame, Enable);
		Messenger<Character>.RemoveListener(MessengerMessageType.CharacterBeginsRunning, Disable);
		Messenger<Character>.RemoveListener(MessengerMessageType.CharacterEndsRunning, Enable);
		Messenger<Character>.RemoveListener(MessengerMessageType.CharacterBeginsWalking, Disable);
		Messenger<Character>.RemoveListener(MessengerMessageType.CharacterEndsWalking, Enable);
    }

	private void Enable_Conversation(bool b)
	{
		bConversation = false;
		Enable(true);
	}

	private void Disable_Conversation(bool b)
	{
		bConversation = true;
		Disable(true);
	}

	private void Enable_ActionQueue(bool b)
	{
		// Clearing the flag before calling Enable lets the restart go through; Enable refuses
		// while this flag is still set.
		bActionQueue = false;
		Enable(true);
	}

	private void Disable_ActionQueue(bool b)
	{
		bActionQueue = true;
		Disable(true);
	}

	private void Enable(Character C)
	{
		Enable(true);
	}

	private void Disable(Character C)
	{
		Disable(true);
	}

    /// <summary>
    /// Stops counting but keeps fCounter; Enable sets it back to zero, so a pause never resumes a
    /// partial count.
    /// </summary>
    private void Disable(bool b)
    {
        bCounting = false;
    }

    private void Enable(bool b)
    {
		// Restarting is blocked while an action queue or conversation is marked as running; for
		// example, a walk that ends inside an action queue leaves counting off until
		// ActionQueueEnds arrives.
		if(bConversation == false && bActionQueue == false)
		{
	        fCounter = 0;
	        bCounting = true;
		}
    }
		
	/// <summary>
	/// Unlike Enable, this restarts counting no matter which blocking flags are set.
	/// </summary>
	private void OnSceneBegin(bool b)
	{
		bCounting = true;
        fCounter = 0f;
	}

    /// <summary>
    /// Are we timing in the IdleMonitor
    /// </summary>
    /// <returns><c>true</c> if this instance is counting; otherwise, <c>false</c>.</returns>
    public bool IsCounting()
    {
        return bCounting;
    }

    // Update is called once per frame
    private void Update()
    {
        if (bCounting == true)
        {
			fCounter += Time.deltaTime;
            // The counter must go strictly past TriggerTime; IdleEvent sets it back to zero, so
            // while counting stays on, an event fires roughly every 20 seconds.
            if (fCounter > TriggerTime)
            {
				IdleEvent();
            }
        }
	}

	/// <summary>
	/// Event triggered after the configured interval of time has passed
	/// without user input or non-skippable action.
	/// </summary>
	protected virtual void IdleEvent()
	{
		fCounter = 0f;

		ProfileManager.HelpType Help = ProfileManager.GetInstance().GetHelp();
		// Hints are allowed when the help setting is Reminder or Both, and always in the level
		// named "Tutorial" whatever the setting.
		if(Help == ProfileManager.HelpType.Reminder || Application.loadedLevelName == "Tutorial" || Help == ProfileManager.HelpType.Both)
		{
			// Without alternation only the hint plays, and the idle conversation is never used in
			// this branch.
			if (bAlternate == false )
			{
				if(HintConvo != null)
				{
	                ActionQueue Q = new ActionQueue();
					Q.AddEvent(new ConversationActionEvent(HintConvo));
					ActionQueueManager.GetInstance().Begin(Q);
				}
			}
			else
			{
				// Alternation goes hint, idle, hint, and so on; the flag flips only when the
				// chosen conversation exists, so if HintConvo is null the flag stays false and
				// nothing plays each time.
				if(!bHintLastTime)
				{
					if(HintConvo != null)
                    {
	                    ActionQueue Q = new ActionQueue();
						Q.AddEvent(new ConversationActionEvent(HintConvo));
						ActionQueueManager.GetInstance().Begin(Q);
						bHintLastTime = true;
					}
				}
				else
				{
					if(Convo != null)
					{
	                    ActionQueue Q = new ActionQueue();
	                    Q.AddEvent(new ConversationActionEvent(Convo));
						ActionQueueManager.GetInstance().Begin(Q);
						bHintLastTime = false;
					}
				}
			}
		}
		else
		{
			// With hints off, only the idle conversation can play.
			if(Convo != null)
			{
	            ActionQueue Q = new ActionQueue();
	            Q.AddEvent(new ConversationActionEvent(Convo));
				ActionQueueManager.GetInstance().Begin(Q);
			}
		}
	}
}
