/*
 * Handles each inventory slot's pointer events and the drag-and-drop between slots. Dragging a
 * filled slot pops its item out, and a release queues a delayed return of the dragged item. An
 * OnDrop on any slot cancels that queue and resolves the drop itself. If the slot's item accepts
 * the dragged one, the pair is logged and the action runs as the panel closes; otherwise the
 * dragged item returns to the slot it came from. The queue is static and ticked by every slot's
 * FixedUpdate. Clicking a filled slot examines or uses the item, or opens the radial menu when
 * both apply.
 */
using UnityEngine;
using System.Collections.Generic;

/*
USE THIS TO SEPARATE OUT THAT ONE SPECIAL CASE BULLSHIT
*/
public class QueuedItemDrop
{
	public InventoryScreenItem Item;
	public InventorySlot Slot;
	public int FramesRemaining;
	protected bool MarkedForDeletion = true;
	
	/// <summary>
	/// Counts one tick per call and pops the item into Slot once the count goes negative; starting
	/// from 3, the fourth call returns true.
	/// </summary>
	public bool PassTime() //return true to delete
	{
		FramesRemaining--;
		if(FramesRemaining < 0)
		{
			Item.PopIn(Slot, false);
			return true;
		}
		return false;
	}
}

public class InventorySlot : MonoBehaviour
{
	protected UISprite Sprite;
	/// <summary>
	/// Kept in step with the item's own slot by SetSlot and PopIn; null means the slot is empty.
	/// </summary>
	public InventoryScreenItem Item; //visualization if something is in the slot
	
	/// <summary>
	/// Tracked even while paused so Resume can restart the hover effect.
	/// </summary>
	protected bool Over = false;
	
	protected bool bPaused = false;
	
	/// <summary>
	/// Static, so one queue is shared by every slot. Each slot's FixedUpdate ticks it, so with 15
	/// active slots a queued drop gets 15 ticks per physics step and expires within the first step.
	/// </summary>
	private static List<QueuedItemDrop> EmptyDropQueue = new List<QueuedItemDrop>(); //because on-drop isn't called when you drop into an empty slot
	private static List<QueuedItemDrop> ItemsToDelete = new List<QueuedItemDrop>(); //because on-drop isn't called when you drop into an empty slot
	
	/// <summary>
	/// Added in GetItemPosition, so items sit 50 units further along negative z than the slot's
	/// center.
	/// </summary>
	protected Vector3 ZOffset = new Vector3(0, 0, -50); //we should probably just alter the order the draw layers...
	
	void Awake()
	{
		Sprite = this.GetComponent<UISprite>();
		
		// An item assigned in the scene gets its slot set up front.
		if(Item != null)
		{
			Item.SetSlot(this);
		}
	}
	
	/// <summary>
	/// Stops a running bounce and resets the item's scale; hover messages are suppressed until
	/// Resume.
	/// </summary>
	public void Pause()
	{
		bPaused = true;
		if(Item != null)
		{
			iTween.Stop(Item.gameObject);
			Item.transform.localScale = Item.GetOriginalScale();
		}
	}
	
	public void Resume()
	{
		bPaused = false;
		if(Item != null && Over)
		{
			OnHover(true);
		}
	}
	
	//because UIPanel fucks with our local positions....
	public Vector3 GetItemPosition()
	{
		// Uses the collider's world-space center converted into the parent's local space rather
		// than the slot's own localPosition.
		return ZOffset + this.transform.parent.InverseTransformPoint(this.collider.bounds.center);
	}
	
	public void SetItem(InventoryScreenItem I)
	{
		Item = I;
	}
	
	//dropped in this slot
	
		//if it's empty, easy, just pop back in
		//if it's not empty, then we need
			//1. To know if we're using the item with the slot item
			//2. To know if we're using the slot item with this
		
		
	void OnDrop(GameObject G)
	{
		// Only acts while an item is being dragged; clearing the queue here cancels the delayed
		// return queued on release.
		InventoryScreenItem D = InventoryScreenPanel.GetInstance().GetDragging();
		if(D != null)
		{
			EmptyDropQueue.Clear();
			if(Item == null) //the uncommon case, handled elsewhere for screen pos related reasons
			{
				// PopIn with no slot argument returns D to the slot it was dragged from, not to
				// this empty one.
				D.PopIn();
			}
			else //the common case, one slot has an item and we're dropping another item in it
			{
				// The action belongs to this slot's item. D pops into this slot, and the panel
				// closes and runs that action when the move ends.
				if(Item.CanBeUsedWith(D))
				{
					HotspotAction Action = Item.GetAction(D);
					// Records the pair in the save data before the move starts.
					SaveGameManager.GetInstance().GetCurrentData().LogItemOnItem(Item.Item.ToString(), D.Item.ToString());
					D.PopIn(this, true, Action);
				}
				else
				{
					D.PopIn();
				}
			}
		}
	}
	
	/// <summary>
	/// Queues D to pop back into this slot after its countdown from 3, in case no OnDrop resolves
	/// the drop first.
	/// </summary>
	private void MarkEmptyDrop(InventoryScreenItem I)
	{
		QueuedItemDrop Q = new QueuedItemDrop();
		Q.Item = I;
		Q.Slot = this;
		Q.FramesRemaining = 3;
		
		EmptyDropQueue.Add(Q);		
	}
	
	/// <summary>
	/// Runs on release while something is dragged; an OnDrop handled before the countdown ends
	/// clears this entry.
	/// </summary>
	void OnPress(bool Down)
	{
		if(!Down)
		{
			InventoryScreenItem D = InventoryScreenPanel.GetInstance().GetDragging();
			if(D != null)
			{
				MarkEmptyDrop(D);
			}
		}
	}
	
	public void OnHover(bool bOver)
	{
		Over = bOver;
		if(!bPaused)
		{		
			if(bOver)
			{
				Messenger<InventorySlot>.Broadcast(MessengerMessageType.MouseEntersInventoryPanelSlot, this);
			}
			else
			{
				Messenger<InventorySlot>.Broadcast(MessengerMessageType.MouseExitsInventoryPanelSlot, this);
			}
			InventoryScreenPanel.GetInstance().SetSlotHover(bOver, this);
		}
	}
	
	/// <summary>
	/// Starts a drag only once. The hover bounce is stopped first so PopOut grows the item from its
	/// original scale.
	/// </summary>
	void OnDrag()
	{
		if(!bPaused)
		{
			if(Item != null)
			{
				if(!Item.IsDragging())
				{
					InventoryScreenPanel.GetInstance().SetSlotHover(false, this);
					Item.PopOut();
				}
			}
		}
	}
	
	void OnClick()
	{
		if(!bPaused)
		{
			if(Item != null)
			{
				//this is an approximation of what happens when you hit an inventory item
				//		all inventory items can be used with themselves
				//		all inventory items can be examined
				//		Most inventory items perform an action on something else
				//			We treat them for now as cannot be examined at all
				HotspotAction ExamineAction = Item.GetAction(HotspotAction.ActionType.Examine);
				HotspotAction UseAction = Item.GetAction(HotspotAction.ActionType.Use);
				
				if(UseAction != null || ExamineAction != null)
				{
					// Both actions open the radial menu at the cursor and pause the panel; a
					// single action closes the screen and triggers it; with neither, the click
					// does nothing.
					if(UseAction != null && ExamineAction != null) //options appear...
					{
						Vector3 MousePos = CrossPlatformInput.GetVirtualInputPosition(0);
						RadialMenuPanel.GetInstance().Open(null, Item, true, ExamineAction, 
						Item.GetAction(HotspotAction.ActionType.Use), null, null, null, MousePos);
						InventoryScreenPanel.GetInstance().RadialMenuOpens();
					}
					else if(UseAction != null) //If no options, then close w/ applicable hotspot
					{
						InventoryScreenPanel.GetInstance().Close(UseAction);
					}
					else //can only examine
					{
						InventoryScreenPanel.GetInstance().Close(ExamineAction);
					}
				}
			}
		}
	}
	
	void FixedUpdate()
	{
		// Finished entries are collected and removed after the loop, since removing from a List
		// during foreach throws InvalidOperationException.
		foreach(QueuedItemDrop Q in EmptyDropQueue)
		{
			if(Q.PassTime()) //time to delete!
			{
				ItemsToDelete.Add(Q);
			}	
		}
		
		foreach(QueuedItemDrop Q in ItemsToDelete)
		{
			EmptyDropQueue.Remove(Q);	
		}
		ItemsToDelete.Clear();
	}
}
