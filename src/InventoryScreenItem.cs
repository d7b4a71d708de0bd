/*
 * Drives one inventory item's visuals and actions. Wake caches its resting and doubled scale and
 * sorts its HotspotAction components into examine, use and item-on-item lookups. PopOut starts a
 * drag: it grows the item, shifts it by -300 on z and registers it with InventoryScreenPanel,
 * after which Update makes it follow the input position. PopIn reverses that into a given slot and
 * links slot and item both ways; it can also close the panel once the move finishes, passing along
 * a stored action. Wake must run before any other call, and PopOut needs a slot already set.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryScreenItem : MonoBehaviour
{
	/// <summary>
	/// Seconds taken by both the pop-out and pop-in scale and move animations.
	/// </summary>
	protected const float TransitionLength = 0.25f;
	public PublicConstants.ItemType Item;
	
	protected InventorySlot CurrentSlot;
	
	protected bool bDragging;
	
	protected Vector3 OriginalScale;
	
	protected Vector3 BigScale;
	
	protected AnimateScale ScaleAnim;
	
	
	/// <summary>
	/// Set by PopIn and consumed once by NowClose, which clears it after handing it to the panel.
	/// </summary>
	protected HotspotAction OnCloseAction;
	
	private HotspotAction ExamineAction;
	private HotspotAction UseAction;
	
	/// <summary>
	/// Keyed by the other item's type; holds the action run when that item is dropped onto this
	/// one.
	/// </summary>
	private Dictionary<PublicConstants.ItemType, HotspotAction> ItemActions;

	/// <summary>
	/// Called by InventoryScreenPanel.Awake for every listed item. BigScale is twice the scale at
	/// that moment, so (1,1,1) becomes (2,2,2).
	/// </summary>
	public void Wake()
	{
		this.OriginalScale = this.transform.localScale;
		this.BigScale = this.OriginalScale * 2.0f;
	
		ReadActions();
	}
	
	public Vector3 GetOriginalScale()
	{
		return OriginalScale;
	}
	
	//Get all the hotspot actions on this object, break them up into Use, Examine, and ItemToItem maps
	private void ReadActions()
	{
		ItemActions = new Dictionary<PublicConstants.ItemType, HotspotAction>();
		
		// Only components on this object are read; if several share the Examine or Use type, the
		// last one returned wins.
		HotspotAction [] Actions = GetComponents<HotspotAction>();
		
		foreach(HotspotAction A in Actions)
		{
			if(A.Action == HotspotAction.ActionType.Examine)
			{
				ExamineAction = A;
			}
			else if (A.Action == HotspotAction.ActionType.Use)
			{
				UseAction = A;
			}
			else if (A.Action == HotspotAction.ActionType.Item)
			{
				// Both casts run on every Item action, so a component of that type that is not
				// both an ItemHotspotAction and an ItemOnItemHotspotAction throws
				// InvalidCastException here.
				ItemHotspotAction I = (ItemHotspotAction) A;
				ItemOnItemHotspotAction IOInterface = (ItemOnItemHotspotAction) A;
				
				//we need to tell this item that we are, in fact, ItemOnItem, so it can
				//set up the CustomItem object for the Objective List
				IOInterface.Wake();
				
				// Dictionary.Add throws ArgumentException if two Item actions name the same item
				// type.
				ItemActions.Add(I.Item, A);
			}
		}
	}
	
	public bool IsDragging()
	{
		return bDragging;
	}
	
	public void PopOut()
	{
		bDragging = true;
		
		// Grows from the current scale to BigScale; the handle is kept so PopIn can stop it if the
		// drag ends early.
		ScaleAnim = AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.FromTo,
		this.transform.localScale, BigScale , new EZAnimation.Interpolator(EZAnimation.backOut), TransitionLength);
		
		// PopIn adds the 300 back, so each PopOut must be matched by exactly one PopIn to keep z
		// where it started.
		this.transform.localPosition -= new Vector3(0,0,300);
		InventoryScreenPanel.GetInstance().SetDragging(this);
		
		//if this slots Item references us, whack it so the slot can find new things
		CurrentSlot.Item = null;
	}
	
	public void PopIn()
	{
		PopIn(CurrentSlot, false);
	}
	
	public void SetSlot(InventorySlot S)
	{
		CurrentSlot = S;
	}
	
	public bool CanBeUsedWith(InventoryScreenItem I)
	{
		return ItemActions.ContainsKey(I.Item);
	}
	
	public HotspotAction GetAction(HotspotAction.ActionType A)
	{
		if(A == HotspotAction.ActionType.Examine)
		{
			return ExamineAction;
		}
		else if (A == HotspotAction.ActionType.Use)
		{
			return UseAction;
		}
		return null;
	}
	
	/// <summary>
	/// Should only follow a true CanBeUsedWith; otherwise it logs an error and returns null.
	/// </summary>
	public HotspotAction GetAction(InventoryScreenItem I)
	{
		HotspotAction A;
		if(ItemActions.TryGetValue(I.Item, out A))
		{
			return A;
		}
		Debug.LogError("We reported that this item:" + Item + " can be used with:"+
		I.Item + " but we cannot find a HotspotAction for it");
		
		return null;
	}
	
	public void SetPosition(InventorySlot S)
	{
		this.transform.localPosition = S.GetItemPosition();
	}
	
	public void PopIn(InventorySlot S, bool CloseWhenDone)
	{
		PopIn(S, CloseWhenDone, null);
	}
	
	/// <summary>
	/// Keeps the current z plus 300 and takes x and y from the target slot. For example, an item
	/// dragged at (40,60,-300) into a slot at (100,200,-50) ends at (100,200,0).
	/// </summary>
	public void PopIn(InventorySlot S, bool CloseWhenDone, HotspotAction CloseAction)
	{
		OnCloseAction = CloseAction;
		bDragging = false;
		Vector3 RestorePos = this.transform.localPosition;
		Vector3 NewPos = S.GetItemPosition();
		RestorePos.x = NewPos.x;
		RestorePos.y = NewPos.y;
		RestorePos.z += 300;
			
		// Stops an unfinished pop-out grow so the two scale animations don't run together.
		if(ScaleAnim != null && ScaleAnim.running)
		{
			ScaleAnim.Stop();
		}
		
		//WTF UNITY!? EZAnimation is supposed to work from objectdidstart or on complete,
		//but for some reason when it's done it's popped all the way out?!?!?
		//so now I have to add extra causality
		AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.FromTo,
		this.transform.localScale, OriginalScale , new EZAnimation.Interpolator(EZAnimation.backIn), 
		TransitionLength, 0, null, RestoreScale);
		
		// With CloseWhenDone, the move's completion calls NowClose, so the panel closes only after
		// the item has settled.
		if(!CloseWhenDone)
		{
			AnimatePosition.Do(this.gameObject, EZAnimation.ANIM_MODE.FromTo,
			this.transform.localPosition, RestorePos, new EZAnimation.Interpolator(EZAnimation.backOut), TransitionLength);
		}
		else
		{
			AnimatePosition.Do(this.gameObject, EZAnimation.ANIM_MODE.FromTo,
			this.transform.localPosition, RestorePos, new EZAnimation.Interpolator(EZAnimation.backOut), TransitionLength, 0, null, NowClose);
		}
		
		// Clears the panel's drag reference, then points the slot and the item at each other; S
		// becomes the item's slot even if it differs from the one it left.
		InventoryScreenPanel.GetInstance().SetDragging(null);
		CurrentSlot = S;
		CurrentSlot.Item = this;
	}
	
	//looks like EZAnimation can't cope well with changing the size of objects
	private void RestoreScale(EZAnimation A)
	{
		// Snaps to OriginalScale when the shrink completes, overriding wherever the eased
		// animation left the scale.
		this.transform.localScale = OriginalScale;
	}
	
	
	private void NowClose(EZAnimation A)
	{
		// Runs the stored action through the panel's Close, then clears it so a later close
		// doesn't trigger it again.
		if(OnCloseAction != null)
		{
			InventoryScreenPanel.GetInstance().Close(OnCloseAction);
			OnCloseAction = null;
		}
		else
		{
			InventoryScreenPanel.GetInstance().Close();
		}
	}
	
	void Update()
	{	
		if(bDragging)
		{
			// Only x and y follow the input; z keeps the offset from PopOut. Input (1000,600)
			// gives local (40,60).
			Vector3 P = this.transform.localPosition;
			Vector3 M = CrossPlatformInput.GetVirtualInputPosition(0);
			P.x = M.x;
			P.y = M.y;
			P.x -= 960;
			P.y -= 540;
			this.transform.localPosition = P;
		}
	}
}
