/*
 * Makes a scene object clickable. Wake collects the HotspotAction components on the same
 * GameObject by type. Update compares the shared raycast result with this collider to track hover,
 * flash the highlight and broadcast enter and exit messages. Operate works through a fixed
 * priority and either triggers one action directly or opens a radial menu listing them, logging
 * the choice to the current save data. Two switches gate behaviour: the component's enabled flag,
 * together with its collider, turns the hotspot fully off, while bEnabled is cleared and set by
 * messenger events such as menus, inventory, pause and action queues.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Hotspot : MonoBehaviour
{
	/// <summary>
	/// Seconds a LookAtMe flash lasts before ThenStopHighlight restores the hotspot.
	/// </summary>
	protected const float FlashDuration = 2f;
	
	// Actions
	private HotspotAction ExamineAction;
    private HotspotAction TakeAction;
    private HotspotAction UseAction;
    private HotspotAction SpeakAction;
    private HotspotAction ExitAction;
    /// <summary>
    /// Item actions keyed by the inventory item type they accept; only the first component found
    /// per item type is kept.
    /// </summary>
    private Dictionary<PublicConstants.ItemType, HotspotAction> ItemActions;
	
	/// <summary>
	/// When set, Wake turns the hotspot off without broadcasting.
	/// </summary>
	public bool DisabledAtStart;
	/// <summary>
	/// Inset hotspots show the occluder instead of the flashing highlight during LookAtMe.
	/// </summary>
	public bool Inset;
	
	/// <summary>
	/// Cleared while a menu, inventory, pause, level load or action queue is active, and checked by
	/// every Operate path and by hover highlighting; independent of the component's enabled flag.
	/// </summary>
	private bool bEnabled = true;
	/// <summary>
	/// Per-action switches: an action is offered only when its component exists and its flag is
	/// true.
	/// </summary>
	protected bool bExamineActionEnabled = true;
	protected bool bExitActionEnabled = true;
	protected bool bItemActionEnabled = true;
	protected bool bSpeakActionEnabled = true;
	protected bool bTakeActionEnabled = true;
	protected bool bUseActionEnabled = true;
	
	/// <summary>
	/// Filled by CalculatePlayerRelevancy for controller selection.
	/// </summary>
	protected float Distance;
	protected float Dot;
	protected float Relevancy;
	/// <summary>
	/// Last control type broadcast; it holds the enum's default value until a NewControlMethodSet
	/// message arrives.
	/// </summary>
	protected ProfileManager.ControlType Controls;

	// Hover text for radial menu
	public string DisplayName;

	/// <summary>
	/// Follows the raycast even while bEnabled is false, so Enable can restore the highlight on a
	/// hotspot that is still hovered.
	/// </summary>
	protected bool bMouseOver;
	/// <summary>
	/// Keeps OnEnable from registering the messenger listeners twice.
	/// </summary>
	protected bool bListenersAdded;
	
    /// <summary>
    /// Fallback highlight used when this GameObject has no HighlightableObject of its own; it may
    /// be left empty, hence the null tests below.
    /// </summary>
    public HighlightableObject CharacterHighlight;
    protected HighlightableObject Highlight;

    /// <summary>
    /// Must run before the hotspot is used; HotspotManager.Awake calls it for each listed hotspot.
    /// For Examine, Speak, Take, Use and Exit, a later component of the same type replaces an
    /// earlier one, in GetComponents order.
    /// </summary>
    public void Wake()
    {
        ItemActions = new Dictionary<PublicConstants.ItemType, HotspotAction>();

        Highlight = this.GetComponent<HighlightableObject>();
        if (Highlight == null)
        {
            Highlight = CharacterHighlight;
        }

		HotspotAction[] Actions = this.GetComponents<HotspotAction>();

		foreach(HotspotAction A in Actions)
		{
			switch(A.Action)
			{
				case HotspotAction.ActionType.Examine:
					ExamineAction = A;
					break;
					
				case HotspotAction.ActionType.Speak:
					SpeakAction = A;
					break;

				case HotspotAction.ActionType.Take:
					TakeAction = A;
					break;
					
				case HotspotAction.ActionType.Use:
					UseAction = A;
					break;
					
				case HotspotAction.ActionType.Item:
                    // Any action whose Action is Item must derive from ItemHotspotAction, or this
                    // cast throws.
                    ItemHotspotAction IA = (ItemHotspotAction)A;
                    // For a duplicate item type, the first action found is kept and later ones are
                    // ignored.
                    if (ItemActions.ContainsKey(IA.Item) == false)
                    {
                        ItemActions.Add(IA.Item, A);
                    }
					break;
					
				case HotspotAction.ActionType.Exit:
					ExitAction = A;
					break;
			}
		}

        if (DisabledAtStart == true)
        {
            // Passes false so no HotspotDisabled message is sent during setup; setting enabled to
            // false also runs OnDisable.
            DisableHotspot(false);
        }
	}
	
	// At least one of the main actions implemeted
	public bool HasDefaultAction()
	{
		// Take, Exit and item actions do not count; only an enabled Examine, Use or Speak action
		// returns true.
		if ((ExamineAction != null) && (bExamineActionEnabled == true))
		{
			return true;
		}
		if ((UseAction != null) && (bUseActionEnabled == true))
		{
			return true;
		}
		if ((SpeakAction != null) && (bSpeakActionEnabled == true))
		{
			return true;
		}
		return false;
	}

    public void EnableOccluding()
	{
		// Unity's bool test on the object is false for null or destroyed objects, so a hotspot
		// without a highlight skips the effect.
		if (Highlight)
		{
            Highlight.OccluderOn();
		}	
	}
	
	public void DisableOccluding()
	{
		if (Highlight)
		{
            Highlight.OccluderOff();
		}	
	}
	
	public void EnableHighlighting()
	{
		if (Highlight)
		{
            // Flashes magenta between fully transparent and fully opaque, with a period argument
            // of 1.
            Highlight.FlashingOn(new Color(1f, 0f, 1f, 0f), new Color(1f, 0f, 1f, 1f), 1f);
		}
	}


	public void DisableHighlighting()
	{
		if (Highlight)
		{
            Highlight.FlashingOff();
		}
	}

	public void EnableHotspotAction(HotspotAction.ActionType Action)
	{
		// The overloads without a flag broadcast the change; pass false to change the flag
		// silently.
		EnableHotspotAction(Action, true);
	}
	
	public void DisableHotspotAction(HotspotAction.ActionType Action)
	{
		DisableHotspotAction(Action, true);
	}
	
	public void EnableHotspotAction(HotspotAction.ActionType Action, bool bBroadcast)
	{
		// The message is broadcast before the flag is updated, so listeners run while the old
		// value still holds.
		switch(Action)
		{
			case HotspotAction.ActionType.Examine:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotExamineActionEnabled, this);
				}
				bExamineActionEnabled = true;
				break;
				
				
			case HotspotAction.ActionType.Exit:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotExitActionEnabled, this);
				}
				bExitActionEnabled = true;
				break;
				
				
			case HotspotAction.ActionType.Item:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotItemActionEnabled, this);
				}	
				bItemActionEnabled = true;
				break;
				
				
			case HotspotAction.ActionType.Speak:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotSpeakActionEnabled, this);
				}
				bSpeakActionEnabled = true;
				break;
				
				
			case HotspotAction.ActionType.Take:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotTakeActionEnabled, this);
				}
				bTakeActionEnabled = true;
				break;
				
				
			case HotspotAction.ActionType.Use:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotUseActionEnabled, this);
				}
				bUseActionEnabled = true;
				break;
		}
	}
	
	public void DisableHotspotAction(HotspotAction.ActionType Action, bool bBroadcast)
	{
		// Only the flag changes; the action component stays registered and is simply not offered
		// or triggered until re-enabled.
		switch(Action)
		{
			case HotspotAction.ActionType.Examine:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotExamineActionDisabled, this);
				}
				bExamineActionEnabled = false;
				break;
			
				
			case HotspotAction.ActionType.Exit:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotExitActionDisabled, this);
				}
				bExitActionEnabled = false;
				break;
				
				
			case HotspotAction.ActionType.Item:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotItemActionDisabled, this);
				}	
				bItemActionEnabled = false;
				break;
				
				
			case HotspotAction.ActionType.Speak:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotSpeakActionDisabled, this);
				}
				bSpeakActionEnabled = false;
				break;
				
				
			case HotspotAction.ActionType.Take:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotTakeActionDisabled, this);
				}
				bTakeActionEnabled = false;
				break;
				
				
			case HotspotAction.ActionType.Use:
				if (bBroadcast)
				{
					Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotUseActionDisabled, this);
				}
				bUseActionEnabled = false;
				break;
		}
	}
		
	public void Toggle()
	{
		// Tests the component's enabled flag, not bEnabled, and never broadcasts.
		if (enabled == true)
		{
			DisableHotspot(false);
		}
		else
		{
			EnableHotspot(false);
		}
	}

    public void EnableHotspot()
    {
        EnableHotspot(true);
    }
	
	public void EnableHotspot(bool bBroadcast)
	{
		if (bBroadcast)
		{
			Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotEnabled, this);
		}
		// Re-enabling the component runs OnEnable, which re-registers the messenger listeners, and
		// the re-enabled collider can be hit again.
		enabled = true;
        collider.enabled = true;
	}
	
    public void DisableHotspot()
    {
        DisableHotspot(true);
    }
    
	public void DisableHotspot(bool bBroadcast)
	{

        // If the manager tracks this hotspot as hovered, the exit message makes HotspotManager
        // clear it before the hotspot goes dark.
        if (HotspotManager.GetInstance().GetHighlightedHotspot() == this)
        {
            Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
            DisableHighlighting();
        }
        
		if (bBroadcast)
		{
			Messenger<Hotspot>.Broadcast(MessengerMessageType.HotspotDisabled, this);
		}
		// Disabling the component stops Update and runs OnDisable, which removes the listeners, so
		// ActionQueueEnds and similar messages stop reaching it until EnableHotspot. bMouseOver is
		// reset so a later enable starts from the not-hovered state.
		enabled = false;
        collider.enabled = false;
        bMouseOver = false;
	}
	
	public float GetRelevancy()
	{
		return Relevancy;
	}

    public bool IsExitHotspot()
    {
        return (ExitAction != null);
    }
	
	public void CalculatePlayerRelevancy(Vector3 PlayerPos, Vector3 PlayerForward)
	{
		Vector3 ObjectVectorToPlayer = (transform.position - PlayerPos);
		
		Distance = ObjectVectorToPlayer.magnitude;
		Dot = Vector3.Dot(ObjectVectorToPlayer.normalized, PlayerForward.normalized);
		
		// Rewards being close and in front: Dot lies in [-1, 1], so Dot + 2 ranges from 1 to 3 and
		// is divided by the distance. Example: 2 units straight ahead gives 3 * 0.5 = 1.5, and 1
		// unit straight behind gives 1 * 1 = 1, so the farther hotspot ahead ranks higher.
		Relevancy = (Dot + 2) * (1f / Distance);
	}


	private void OnEnable()
	{
		// Listeners stay registered only while the component is enabled. Opening messages map to
		// Disable and closing messages map to Enable.
		if (!bListenersAdded)
		{
			Messenger<bool>.AddListener(MessengerMessageType.ActionQueueBegins, Disable);
			Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, Enable);
			Messenger<bool>.AddListener(MessengerMessageType.RadialMenuOpens, Disable);
			Messenger<bool>.AddListener(MessengerMessageType.RadialMenuCloses, Enable);
            Messenger<bool>.AddListener(MessengerMessageType.InventoryOpens, Disable);
            Messenger<bool>.AddListener(MessengerMessageType.InventoryCloses, Enable);
            // The level-load message carries a string, hence the Disable(string) overload.
            Messenger<string>.AddListener(MessengerMessageType.PreparingToLoadLevel, Disable);
            Messenger<bool>.AddListener(MessengerMessageType.PauseGame, Disable);
            Messenger<bool>.AddListener(MessengerMessageType.ResumeGame, Enable);
			Messenger<ProfileManager.ControlType>.AddListener(MessengerMessageType.NewControlMethodSet, OnNewControlsSet);
            Messenger<bool>.AddListener(MessengerMessageType.AllHotspotsLookAtMe, LookAtMe);
			bListenersAdded = true;
		}
	}
	
	
	private void OnDisable()
	{
		if (bListenersAdded)
		{
			// Removes exactly the set added in OnEnable.
			Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueBegins, Disable);
			Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueEnds, Enable);
			Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuOpens, Disable);
			Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuCloses, Enable);
            Messenger<bool>.RemoveListener(MessengerMessageType.InventoryOpens, Disable);
            Messenger<bool>.RemoveListener(MessengerMessageType.InventoryCloses, Enable);
            Messenger<string>.RemoveListener(MessengerMessageType.PreparingToLoadLevel, Disable);
            Messenger<bool>.RemoveListener(MessengerMessageType.PauseGame, Disable);
            Messenger<bool>.RemoveListener(MessengerMessageType.ResumeGame, Enable);
			Messenger<ProfileManager.ControlType>.RemoveListener(MessengerMessageType.NewControlMethodSet, OnNewControlsSet);
            Messenger<bool>.RemoveListener(MessengerMessageType.AllHotspotsLookAtMe, LookAtMe);
			bListenersAdded = false;
		}
	}

    private void LookAtMe(bool b)
    {
        // Runs on the AllHotspotsLookAtMe broadcast, and only on currently active hotspots. The
        // hotspot is suppressed for FlashDuration so hovering cannot change the highlight
        // mid-flash, then ThenStopHighlight turns the effect off and calls Enable.
        if (bEnabled == true)
        {
            // Drops any hover highlight first, broadcasting an exit if the pointer was over it.
            Disable(true);
            
            if (Inset == true)
            {
                EnableOccluding();
            }
            else
            {
                EnableHighlighting();
            }
            
            StartCoroutine(ThenStopHighlight(Hotspot.FlashDuration));
        }
    }
    
    private IEnumerator ThenStopHighlight(float f)
    {
        yield return new WaitForSeconds(f);
        
        if (Inset == true)
        {
            DisableOccluding();
        }
        else
        {
            DisableHighlighting();
        }
        
        // Re-highlights the hotspot and re-announces the hover if the pointer is still over it.
        Enable(true);
    }

	private void OnNewControlsSet(ProfileManager.ControlType C)
	{
		Controls = C;
	}
	
	private void Enable(bool b)
	{
		// Only a true argument re-activates. A still-hovered hotspot gets its highlight and enter
		// message back here, because Update announces entry only on the frame the hover begins.
		if (b == true)
		{
			bEnabled = true;
            if (bMouseOver == true)
            {
                EnableHighlighting();
                Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseEntersHotspot, this);
            }
		}
	}
	
	private void Disable(string s)
	{
		Disable(true);
	}
	
	private void Disable(bool b)
	{
		// Ignores its argument. If hovered, it broadcasts an exit and drops the highlight but
		// leaves bMouseOver set, so Enable can restore them.
		bEnabled = false;
        if (bMouseOver == true)
        {
            Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
            DisableHighlighting();
        }
	}

    public void Operate()
    {
        // Used by touch input and the controller action button; the click is treated as not coming
        // from the inventory panel.
        Operate(false);
    }

    public void OperateDefaultAction(bool FromInventoryPanel)
    {
        // Runs the first enabled action among Examine, Use and Speak directly, without a radial
        // menu; Exit, Take and item actions are not considered. The click sound and click message
        // fire even when bEnabled is false and nothing else happens.
        HotspotManager.GetInstance().Click();
        Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseClicksHotspot, this);
		
		if ((ExamineAction != null) && (bExamineActionEnabled == true))
		{				
			if (bEnabled == true)
			{
                // Ends the hover before the action starts; FromInventoryPanel selects the Item
                // variant of each log call.
                DisableHighlighting();
                Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                if (FromInventoryPanel == true)
                {
                    SaveGameManager.GetInstance().GetCurrentData().LogExamineItem(DisplayName);
                }
                else
                {
                    SaveGameManager.GetInstance().GetCurrentData().LogExamine(DisplayName);
                }
				ExamineAction.Trigger();	
			}
		}
		else if ((UseAction != null) && (bUseActionEnabled == true))
		{
			if (bEnabled == true)
			{
                DisableHighlighting();
                Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                if (FromInventoryPanel == true)
                {
                    SaveGameManager.GetInstance().GetCurrentData().LogUseItem(DisplayName);
                }
                else
                {
                    SaveGameManager.GetInstance().GetCurrentData().LogUse(DisplayName);
                }
				UseAction.Trigger();	
			}
		}
		else if ((SpeakAction != null) && (bSpeakActionEnabled == true))
		{
            if (bEnabled == true)
			{
                DisableHighlighting();
                Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                if (FromInventoryPanel == true)
                {
                    SaveGameManager.GetInstance().GetCurrentData().LogSpeakItem(DisplayName);
                }
                else
                {
                    SaveGameManager.GetInstance().GetCurrentData().LogSpeak(DisplayName);
                }
				SpeakAction.Trigger();		
			}
		}
    }
	
	public void Operate(bool FromInventoryPanel)
	{
        // Resolves a click in a fixed priority. An enabled Exit triggers at once. Otherwise the
        // first enabled of Examine, Use and Speak opens the radial menu when any lower-priority or
        // item action is also enabled, or else triggers alone; Take alone triggers; anything else
        // opens the menu. Example: Examine with an enabled Take opens the menu, while Examine
        // alone runs at once. Unlike OperateDefaultAction, no click sound plays.
        Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseClicksHotspot, this);
		
		if ((ExitAction != null) && (bExitActionEnabled == true))
		{
            if (bEnabled == true)
            {
                DisableHighlighting();
                Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                SaveGameManager.GetInstance().GetCurrentData().LogExit(DisplayName);
                ExitAction.Trigger();
            }
		}
		else if ((ExamineAction != null) && (bExamineActionEnabled == true))
		{	
			
			// Any other enabled action means a choice is needed, so the menu opens instead of
			// examining. Item actions count here for any item type, even if the selected inventory
			// item has no matching action.
			if ((UseAction != null) && (bUseActionEnabled == true) || 
				(SpeakAction != null) && (bSpeakActionEnabled == true) || 
				(TakeAction != null) && (bTakeActionEnabled == true) ||
				(ItemActions.Count > 0) && (bItemActionEnabled == true))
			{
                if (bEnabled == true)
				{
					// Only these two control types open a menu in this branch; under any other
					// type the click does nothing more.
					if (Controls == ProfileManager.ControlType.PointAndClick)
                    {
                        HotspotAction ItemAction = null;
                        // The item entry is the action registered for the selected inventory item
                        // type, or null when none matches.
                        if (ItemActions.TryGetValue(SaveGameManager.GetInstance().GetCurrentData().GetSelectedInventoryItemType(), out ItemAction) == true)
                        {
                            RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, 
                                                                      ItemAction, CrossPlatformInput.GetVirtualInputPosition());
                        }
                        else
                        {
                            RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, 
                                                                      null, CrossPlatformInput.GetVirtualInputPosition());
                        }
                    }
					if (Controls == ProfileManager.ControlType.Controller)
					{
						// Controller menus open at the hotspot's projected screen position shifted
						// by a fixed offset, rather than at the pointer.
						Vector3 V = CrossPlatformInput.GetUIPosition(gameObject.transform.position);
						V += new Vector3(960, 540, 0);
                        HotspotAction ItemAction = null;
                        if (ItemActions.TryGetValue(SaveGameManager.GetInstance().GetCurrentData().GetSelectedInventoryItemType(), out ItemAction) == true)
                        {
                            RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, ItemAction, (Vector2)V);
                        }
                        else
                        {
                            RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, null, (Vector2)V);
                        }
					}
				}
				
			}
			else
			{
                if (bEnabled == true)
                {
                    DisableHighlighting();
                    Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                    if (FromInventoryPanel == true)
                    {
                        SaveGameManager.GetInstance().GetCurrentData().LogExamineItem(DisplayName);
                    }
                    else
                    {
                        SaveGameManager.GetInstance().GetCurrentData().LogExamine(DisplayName);
                    }
                    ExamineAction.Trigger();
                }
			}
		}
		else if ((UseAction != null) && (bUseActionEnabled == true))
		{	
			// Examine is known to be unavailable here, so only Speak, Take or items can force the
			// menu, which opens at the virtual pointer position whatever the control type.
			if ((SpeakAction != null) && (bSpeakActionEnabled == true) || 
				(TakeAction != null) && (bTakeActionEnabled == true) ||
				(ItemActions.Count > 0) && (bItemActionEnabled == true))
			{
                if (bEnabled == true)
				{
                    HotspotAction ItemAction = null;
                    if (ItemActions.TryGetValue(SaveGameManager.GetInstance().GetCurrentData().GetSelectedInventoryItemType(), out ItemAction) == true)
                    {
                        RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, ItemAction, CrossPlatformInput.GetVirtualInputPosition());
                    }
                    else
                    {
                        RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, null, CrossPlatformInput.GetVirtualInputPosition());
                    }
				}
			}
			else
			{
                if (bEnabled == true)
                {
                    DisableHighlighting();
                    Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                    if (FromInventoryPanel == true)
                    {
                        SaveGameManager.GetInstance().GetCurrentData().LogUseItem(DisplayName);
                    }
                    else
                    {
                        SaveGameManager.GetInstance().GetCurrentData().LogUse(DisplayName);
                    }
                    UseAction.Trigger();
                }
			}
		}
		else if ((SpeakAction != null) && (bSpeakActionEnabled == true))
		{	
			// Only Take or item actions can still compete with Speak.
			if ((TakeAction != null) && (bTakeActionEnabled == true) ||
				(ItemActions.Count > 0) && (bItemActionEnabled == true))
			{
                if (bEnabled == true)
				{
                    HotspotAction ItemAction = null;
                    if (ItemActions.TryGetValue(SaveGameManager.GetInstance().GetCurrentData().GetSelectedInventoryItemType(), out ItemAction) == true)
                    {
                        RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, ItemAction, CrossPlatformInput.GetVirtualInputPosition());
                    }
                    else
                    {
                        RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, null, CrossPlatformInput.GetVirtualInputPosition());
                    }
                }
			}
			else
			{
                if (bEnabled == true)
                {
                    DisableHighlighting();
                    Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                    if (FromInventoryPanel == true)
                    {
                        SaveGameManager.GetInstance().GetCurrentData().LogSpeakItem(DisplayName);
                    }
                    else
                    {
                        SaveGameManager.GetInstance().GetCurrentData().LogSpeak(DisplayName);
                    }
                    SpeakAction.Trigger();
                }
			}
		}
		else if ((TakeAction != null) && (bTakeActionEnabled == true))
		{
			// Take never opens the menu; it runs directly once it is the highest enabled action.
			if (bEnabled == true)
			{
                DisableHighlighting();
                Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                SaveGameManager.GetInstance().GetCurrentData().LogTake(DisplayName);
                TakeAction.Trigger();
			}
		}
		else // Either disabled item actions or nothing (probably just the item action)
		{
            // Reached when Exit, Examine, Use, Speak and Take are all unavailable. The menu is
            // opened with the action for the selected inventory item, or with null when none
            // matches.
            if (bEnabled == true)
            {
                HotspotAction ItemAction = null;
                if (ItemActions.TryGetValue(SaveGameManager.GetInstance().GetCurrentData().GetSelectedInventoryItemType(), out ItemAction) == true)
                {
                    RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, ItemAction, CrossPlatformInput.GetVirtualInputPosition());
                }
                else
                {
                    RadialMenuPanel.GetInstance().Open(this, null, FromInventoryPanel, ExamineAction, UseAction, SpeakAction, TakeAction, null, CrossPlatformInput.GetVirtualInputPosition());
                }
            }
        }
	}

    private void Update()
    {
        // Polls the shared raycast each frame. Enter and exit messages are sent only while
        // bEnabled is true, whereas bMouseOver always follows the raycast.
        RaycastManager RM = RaycastManager.GetInstance();

		// Reveal the Hotspot text here
        if (RM.IsHit() == true)
		{
			if (RM.GetCollider() == collider)
			{
                if(bMouseOver == false && bEnabled == true)
                {
                    EnableHighlighting();
                    Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseEntersHotspot, this);
                }
                bMouseOver = true;
				// A touch while this collider is hit operates the hotspot directly, on every frame
				// the touch count is non-zero and the hotspot is enabled.
				if (CrossPlatformInput.GetTouchCount() > 0)
				{
                    if (bEnabled == true)
                    {
                        Operate();
                    }
				}
			}
			else
			{
                // The raycast hit some other collider, so the hover on this one ends.
                if (bMouseOver == true && bEnabled == true)
                {
                    Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                    DisableHighlighting();
                }
                bMouseOver = false;
			}
		}
		else
		{
            if (bMouseOver == true && bEnabled == true)
            {
                Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, this);
                DisableHighlighting();
            }
            bMouseOver = false;
        }
    }
}
