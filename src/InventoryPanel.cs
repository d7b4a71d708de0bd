/*
 * Runs a belt-style inventory bar: widgets slide up from spots WidgetHeight below their editor
 * positions, the item holders grow outward from the centre slot in timed ranks, and the holders
 * are then filled from the save game's inventory list. Scrolling rotates that list, writes it back
 * to the save data, works out each item's old and new slot, and animates the belt items between
 * slots or off one edge and back in from the other. Messenger events switch bEnabled and the pause
 * state. bOpen, bInTransition, bClosing and bSilent decide when Update may open or close the bar
 * and whether open and close are broadcast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class InventoryPanel : MonoBehaviour {

	/// <summary>
	/// Singleton set by Awake or EditorAwake; the last panel to run either one is the one
	/// GetInstance returns.
	/// </summary>
	static InventoryPanel Instance;

	public UIPanel Panel;
	public UISprite Base;
	public UISprite BuckleHover;
	public UISprite BuckleOverlay;
	public UISprite Buckle;
	public UIImageButton LeftArrow;
	public UIImageButton RightArrow;
	/// <summary>
	/// The code indexes holders 0 to 6 directly, so at least seven are needed; index 3 is the
	/// centre slot whose item can be used.
	/// </summary>
	public InventoryItemHolder[] ItemHolders;
	
	protected LeftInventoryButton RealLeftArrow;
	protected RightInventoryButton RealRightArrow;

	/// <summary>
	/// Each ItemType may appear once here, because SetupItems adds them to a Dictionary with Add,
	/// which throws on a duplicate key.
	/// </summary>
	public InventoryItem[] Items;
	/// <summary>
	/// Needs unique Item values for the same reason, and at least seven entries, since
	/// StorePositions reads BeltItems[0] to [6].
	/// </summary>
	public InventoryBeltItem[] BeltItems;
	/// <summary>
	/// Per-slot offsets from a holder sprite to its belt item, in the holder parent's local units;
	/// StorePositions scales them by lossyScale and subtracts y.
	/// </summary>
	public Vector2[] BeltItemOffsets;
	/// <summary>
	/// World-space target position of each slot's belt item; the array has one extra element, but
	/// only indices 0 to 6 are filled.
	/// </summary>
	Vector3[] BeltItemPositions;

	/// <summary>
	/// iTween ScaleBy arguments, built once in CreateTweenHashtables and reused for every bounce or
	/// zoom.
	/// </summary>
	Hashtable BounceItemHashtable;
	Hashtable ZoomLoopHashtable;

	/// <summary>
	/// Lookups from item type to its pickup animation object and its belt icon, filled by
	/// SetupItems.
	/// </summary>
	Dictionary<PublicConstants.ItemType, InventoryItem> ItemMap;
	Dictionary<PublicConstants.ItemType, InventoryBeltItem> BeltItemMap;
	
	/// <summary>
	/// Distance each widget drops when closed; a base at y 100 sits at y -190 while closed.
	/// </summary>
	public float WidgetHeight = 290;
	
	Vector3 BaseOpenPosition;
	Vector3 BaseClosedPosition;
	
	Vector3 BuckleHoverOpenPosition;
	Vector3 BuckleHoverClosedPosition;
	Vector3 BuckleOverlayOpenPosition;
	Vector3 BuckleOverlayClosedPosition;
	
	Vector3 BuckleOpenPosition;
	
	Vector3 LeftArrowOpenPosition;
	Vector3 RightArrowOpenPosition;
	Vector3[] ItemHolderOpenPositions;
	
	Vector3 BuckleClosedPosition;
	
	Vector3 LeftArrowClosedPosition;
	Vector3 RightArrowClosedPosition;
	Vector3[] ItemHolderClosedPositions;
	
	/// <summary>
	/// Closed scales are zero except at the centre slot, so only the centre holder is visible while
	/// the bar slides up.
	/// </summary>
	Vector3[] ItemHolderOpenScales;
	Vector3[] ItemHolderClosedScales;
	
	/// <summary>
	/// bOpen is set only in FullyOpen and cleared only in FullyClosed, so it stays false throughout
	/// the opening animation.
	/// </summary>
	bool bOpen = false;
	/// <summary>
	/// True while an open or close animation runs; Update ignores open/close input while it is set.
	/// </summary>
	bool bInTransition = false;
	/// <summary>
	/// Suppresses the InventoryOpens and InventoryCloses broadcasts; FullyClosed resets it.
	/// </summary>
	bool bSilent = false;
	bool bPaused = false;
	
	/// <summary>
	/// True from Close until FullyClosed, so OnPause can tell that a close is already running.
	/// </summary>
	bool bClosing = false;
	
	/// <summary>
	/// InvList is fetched in FullyOpen and stays null until the first full open; ReverseInvList is
	/// its reversed copy, used to fill the left slots.
	/// </summary>
	List<SaveGameItem> InvList;
	List<SaveGameItem> ReverseInvList;

	/// <summary>
	/// Starts false and becomes true only through SceneSetupEnd, Enable(true) or OnResume, so Open
	/// does nothing non-silent before scene setup finishes.
	/// </summary>
	bool bEnabled = false;

	/// <summary>
	/// Holds a bounce request that arrived before the bar was fully open; -1 means none, and
	/// FullyOpen replays it.
	/// </summary>
	int FullyOpenBouncingIndex = -1;
	
	/// <summary>
	/// Hotspot whose default action FullyClosed runs once the bar has finished sliding away.
	/// </summary>
	Hotspot OnExitHotspot = null;
	
	public static InventoryPanel GetInstance ()
	{
		return Instance;
	}

	/// <summary>
	/// Runs the same setup as Awake, so it can be started on demand.
	/// </summary>
	public void EditorAwake ()
	{
		Instance = this;
		CreateTweenHashtables ();
		SetupButtons ();
		StorePositions ();
		MoveOffScreen ();
		SetupItems ();
	}
	
	/// <summary>
	/// Order matters: StorePositions reads the current local positions as the open positions, so it
	/// must run before MoveOffScreen moves everything to the closed positions.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		CreateTweenHashtables ();
		SetupButtons ();
		StorePositions ();
		MoveOffScreen ();
		SetupItems ();
	}

	/// <summary>
	/// Maps each object being scale-tweened to the scale it had before its first tween, so stopping
	/// can restore that scale.
	/// </summary>
	Dictionary<GameObject, TweeningObject> TweeningObjectList;

	/// <summary>
	/// Bounce ping-pongs scale by 1.5 and zoom by 2.5, each cycle 0.25 s; a scale of 1 bounces
	/// between 1 and 1.5.
	/// </summary>
	void CreateTweenHashtables ()
	{
		TweeningObjectList = new Dictionary<GameObject, TweeningObject> ();

		BounceItemHashtable = new Hashtable ();
		BounceItemHashtable.Add ("amount", new Vector3 (1.5f, 1.5f, 1.5f));
		BounceItemHashtable.Add ("time", 0.25f);
		BounceItemHashtable.Add ("easetype", iTween.EaseType.easeInOutBounce);
		BounceItemHashtable.Add ("looptype", iTween.LoopType.pingPong);

		ZoomLoopHashtable = new Hashtable ();
		ZoomLoopHashtable.Add ("amount", new Vector3 (2.5f, 2.5f, 2.5f));
		ZoomLoopHashtable.Add ("time", 0.25f);
		ZoomLoopHashtable.Add ("easetype", iTween.EaseType.easeInOutSine);
		ZoomLoopHashtable.Add ("looptype", iTween.LoopType.pingPong);
	}
	
	/// <summary>
	/// Every "begins/opens" event disables the panel and every "ends/closes" event re-enables it.
	/// The panel's own InventoryOpens broadcast therefore disables further opens until its
	/// InventoryCloses arrives.
	/// </summary>
	void ActionQueueBegins (bool b)
	{
		Disable(b);
	}

	void ActionQueueEnds (bool b)
	{
		Enable(b);
	}


	void RadialMenuOpens (bool b)
	{
		Disable(b);
	}

	void RadialMenuCloses (bool b)
	{
		Enable(b);
	}

	void InventoryOpens (bool b)
	{
		Disable(b);
	}
	
	void InventoryCloses (bool b)
	{
		Enable(b);
	}
	
	/// <summary>
	/// Each listener added here must be removed in OnDisable with the same delegate, or Messenger
	/// keeps calling a disabled panel.
	/// </summary>
	void OnEnable ()
	{
		Messenger<bool>.AddListener( MessengerMessageType.ActionQueueBegins, ActionQueueBegins);
		Messenger<bool>.AddListener( MessengerMessageType.ActionQueueEnds, ActionQueueEnds);
		Messenger<bool>.AddListener( MessengerMessageType.RadialMenuOpens, RadialMenuOpens);
		Messenger<bool>.AddListener( MessengerMessageType.RadialMenuCloses, RadialMenuCloses);
		Messenger<bool>.AddListener( MessengerMessageType.InventoryOpens, InventoryOpens);
		Messenger<bool>.AddListener( MessengerMessageType.InventoryCloses, InventoryCloses);
		
		Messenger<bool>.AddListener( MessengerMessageType.PauseGame, OnPause);
		Messenger<bool>.AddListener( MessengerMessageType.ResumeGame, OnResume);

		Messenger<bool>.AddListener( MessengerMessageType.SceneSetupFullyFinished, SceneSetupEnd);
		Messenger<string>.AddListener( MessengerMessageType.PreparingToLoadLevel, OnLevelBeginsLoading);
		Messenger<float>.AddListener( MessengerMessageType.SkippingDialogue, OnDialogueSkipped);

	}

	void OnDisable ()
	{
		Messenger<bool>.RemoveListener( MessengerMessageType.ActionQueueBegins, ActionQueueBegins);
		Messenger<bool>.RemoveListener( MessengerMessageType.ActionQueueEnds, ActionQueueEnds);
		Messenger<bool>.RemoveListener( MessengerMessageType.RadialMenuOpens, RadialMenuOpens);
		Messenger<bool>.RemoveListener( MessengerMessageType.RadialMenuCloses, RadialMenuCloses);
		Messenger<bool>.RemoveListener( MessengerMessageType.InventoryOpens, InventoryOpens);
		Messenger<bool>.RemoveListener( MessengerMessageType.InventoryCloses, InventoryCloses);
		
		Messenger<bool>.RemoveListener( MessengerMessageType.PauseGame, OnPause);
		Messenger<bool>.RemoveListener( MessengerMessageType.ResumeGame, OnResume);

		Messenger<bool>.RemoveListener( MessengerMessageType.SceneSetupFullyFinished, SceneSetupEnd);
		Messenger<string>.RemoveListener( MessengerMessageType.PreparingToLoadLevel, OnLevelBeginsLoading);

		Messenger<float>.RemoveListener( MessengerMessageType.SkippingDialogue, OnDialogueSkipped);

	}

	/// <summary>
	/// Hides an item partway through its pickup or drop animation when dialogue is skipped.
	/// </summary>
	void OnDialogueSkipped (float f)
	{
		if (AnimatingItem != null) {
			AnimatingItem.Hide();
			AnimatingItem = null;
		}
	}

	/// <summary>
	/// Blocks opening until the next SceneSetupFullyFinished sets bEnabled again.
	/// </summary>
	void OnLevelBeginsLoading (string L)
	{
		bEnabled = false;
	}

	AudioSource ClickSound;

	/// <summary>
	/// Silent until SceneSetupEnd has fetched the level's click effect.
	/// </summary>
	public void Click ()
	{
		if (ClickSound != null)
			AudioManager.GetInstance().PlayEffect(ClickSound, 0.5f);
	}

	/// <summary>
	/// Fetches the click sound for the new level and unlocks the panel, also clearing any pause
	/// left over from the previous scene.
	/// </summary>
	void SceneSetupEnd (bool b)
	{
		ClickSound = AudioManager.GetInstance().GetLevelEffect ("Click");
		bEnabled = true;
		bPaused = false;
	}

	void OnConversationOpens (bool b)
	{
		OnPause(b);
	}
	
	void OnConversationCloses (bool b)
	{
		OnResume(b);
	}

	/// <summary>
	/// If the bar is fully open and no close is running, it closes without broadcasting. Otherwise
	/// it locks the filled holders and the arrows; if a close is already running, that close is
	/// made silent. If the bar is still opening, bPaused makes FullyOpen close it as soon as it
	/// arrives.
	/// </summary>
	void OnPause (bool b)
	{
		if (bOpen && !bPaused && !bClosing) {
			Debug.Log ("We should close!");

			bSilent = true;
			Close ();
			bEnabled = false;
			bPaused = true;
		} else {
			bEnabled = false;
			bPaused = true;
			
			PublicConstants.ItemType IType;
			
			// Fixed to holders 0 to 6; empty holders are skipped.
			for (int i = 0; i < 7; i++) {
				IType = ItemHolders [i].GetItem ();
				if (IType != PublicConstants.ItemType.None)
					ItemHolders [i].Disable ();
			}
			
			RealLeftArrow.Disable ();
			RealRightArrow.Disable ();
			
			LeftArrow.isEnabled = false;
			RightArrow.isEnabled = false;
			
			if (bClosing) {
				bSilent = true;
			}
		}
	}
	
	/// <summary>
	/// Re-enables every filled holder and both arrows whether or not the bar is open.
	/// </summary>
	void OnResume (bool b)
	{
		bEnabled = true;
		bPaused = false;
		
		PublicConstants.ItemType IType;
		
		for (int i = 0; i < 7; i++) {
			IType = ItemHolders [i].GetItem ();
			if (IType != PublicConstants.ItemType.None)
				ItemHolders [i].Enable ();
		}
		
		RealLeftArrow.Enable ();
		RealRightArrow.Enable ();
		
		LeftArrow.isEnabled = true;
		RightArrow.isEnabled = true;
	}

	/// <summary>
	/// Only a true argument re-enables; Enable(false) leaves bEnabled unchanged.
	/// </summary>
	void Enable(bool b)
	{
		if (b) {
			bEnabled = true;
		}
	}

	/// <summary>
	/// Disables regardless of the argument.
	/// </summary>
	void Disable(bool b)
	{
		bEnabled = false;
	}

	/// <summary>
	/// Every pickup item is hidden and every belt icon deactivated at start; they are shown only
	/// when an item is taken, dropped or placed on the belt.
	/// </summary>
	void SetupItems ()
	{
		ItemMap = new Dictionary<PublicConstants.ItemType, InventoryItem> ();
		
		foreach (InventoryItem I in Items) {
			ItemMap.Add (I.ItemType, I);
			I.Hide ();
		}
		
		BeltItemMap = new Dictionary<PublicConstants.ItemType, InventoryBeltItem> ();
		
		foreach (InventoryBeltItem BI in BeltItems) {
			BeltItemMap.Add (BI.Item, BI);
			NGUITools.SetActiveSelf (BI.gameObject, false);
		}
	}
	
	/// <summary>
	/// The arrow buttons must carry these components; they are told which panel to call back on
	/// click.
	/// </summary>
	void SetupButtons ()
	{
		RealLeftArrow = LeftArrow.GetComponent<LeftInventoryButton> ();
		RealLeftArrow.SetInventory (this);
		
		RealRightArrow = RightArrow.GetComponent<RightInventoryButton> ();
		RealRightArrow.SetInventory (this);
	}
	
	/// <summary>
	/// At most one pickup or drop animation is shown; starting another hides the previous one.
	/// </summary>
	InventoryItem AnimatingItem = null;
	
	protected void SetAnimatingItem (InventoryItem I)
	{
		if (AnimatingItem != null) {
			AnimatingItem.Hide ();
		}
		
		AnimatingItem = I;
	}
	
	/// <summary>
	/// Shows the item's animation object and plays its drop sequence; an unknown item type is only
	/// logged.
	/// </summary>
	public void DropItem (PublicConstants.ItemType I, Vector3 Pos)
	{
		InventoryItem Item;
		
		if ( ItemMap.TryGetValue (I, out Item)) {
			SetAnimatingItem (Item);
			
			Item.Show ();
			
			Item.Dropped ();

		} else {
			Debug.LogError ("Trying to take an item which is NOT in the map!");
		}
	}
	
	/// <summary>
	/// Same as DropItem but plays the pickup sequence.
	/// </summary>
	public void TakeItem (PublicConstants.ItemType I, Vector3 Pos)
	{
		InventoryItem Item;
		
		if ( ItemMap.TryGetValue (I, out Item)) {
			SetAnimatingItem (Item);
			
			Item.Show ();
			
			Item.PickedUp ();
			
		} else {
			Debug.LogError ("Trying to take an item which is NOT in the map!");
		}
	}
	
	/// <summary>
	/// Chained animation callback: after a zoom it slides the object to the buckle in 0.5 s, and
	/// MoveDone then deactivates it.
	/// </summary>
	void ZoomDone (EZAnimation A)
	{
		GameObject G = A.GetSubject () as GameObject;
		AnimatePosition.Do (G, EZAnimation.ANIM_MODE.FromTo, G.transform.localPosition, GetNextOpenInventorySlotPosition (),
		                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.5f, 0.0f, null, MoveDone);
	}
	
	void MoveDone (EZAnimation A)
	{
		GameObject G = A.GetSubject () as GameObject;
		
		NGUITools.SetActive (G, false);
	}
	
	/// <summary>
	/// Every item heads to the buckle's current local position.
	/// </summary>
	protected Vector3 GetNextOpenInventorySlotPosition ()
	{
		return Buckle.transform.localPosition;
	}
	
	/// <summary>
	/// Scrolling needs at least two items; with one, rotating the list would change nothing.
	/// </summary>
	public void LeftButtonClicked ()
	{
		Click ();

		if (InvList.Count > 1)
			ScrollBy (-1);
	}
	
	public void RightButtonClicked ()
	{
		Click ();

		if (InvList.Count > 1)
			ScrollBy (1);
	}
	
	/// <summary>
	/// Returns the scale before the bounce starts, so callers can keep the resting size.
	/// </summary>
	public Vector3 BeginBouncingObject (GameObject O)
	{
		Vector3 S = Vector3.one;
		
		S = O.transform.localScale;
		TweenObjectScale (O, S, BounceItemHashtable);
		
		return S;
	}

	/// <summary>
	/// If the object is already tweening, the old tween is stopped and the recorded scale restored
	/// before the new ScaleBy. Without this, restarting a bounce caught at 1.3 would multiply from
	/// 1.3 instead of 1. The recorded scale is the one from the first call, not S.
	/// </summary>
	protected void TweenObjectScale (GameObject O, Vector3 S, Hashtable H)
	{
		TweeningObject TO;
		
		if (TweeningObjectList.TryGetValue (O, out TO)) {

			iTween.Stop (O);
			O.transform.localScale = TO.Scale;

		} else {
			TO = new TweeningObject ();
			TO.Obj = O;
			TO.Scale = S;

			TweeningObjectList.Add (O, TO);
		}
		
		iTween.ScaleBy (O, H);
	}

	/// <summary>
	/// Restores the recorded scale if there is one; removing a missing key does nothing.
	/// </summary>
	protected void StopTweeningObjectScale (GameObject O)
	{
		TweeningObject TO;
		
		if (TweeningObjectList.TryGetValue (O, out TO)) {
			iTween.Stop (O);
			O.transform.localScale = TO.Scale;
		}

		TweeningObjectList.Remove (O);
	}

	/// <summary>
	/// While the bar is not fully open, no tween starts: the index is stored for FullyOpen and the
	/// icon's current scale is returned.
	/// </summary>
	public Vector3 BeginBouncingIndex (int Index)
	{
		if (!bOpen) {
			FullyOpenBouncingIndex = Index;

			PublicConstants.ItemType Item = ItemHolders [Index].GetItem ();
			InventoryBeltItem BI;

			if (BeltItemMap.TryGetValue (Item, out BI)) {
				return BI.gameObject.transform.localScale;
			}

			return Vector3.one;
		}

		return BeginBouncingItem (ItemHolders [Index].GetItem ());
	}
	
	public Vector3 BeginBouncingItem (PublicConstants.ItemType I)
	{
		InventoryBeltItem BI;
		
		if (BeltItemMap.TryGetValue (I, out BI)) {
			return BeginBouncingObject (BI.gameObject);
		}
		
		return Vector3.one;
	}
	
	/// <summary>
	/// The restored scale comes from the record made when the tween began, not from RestoredScale.
	/// </summary>
	public void StopBouncingObject (GameObject O, Vector3 RestoredScale)
	{
		StopTweeningObjectScale (O);
	}

	public void StopBouncingItem (PublicConstants.ItemType I)
	{
		InventoryBeltItem BI;
		
		if (BeltItemMap.TryGetValue (I, out BI)) {
			StopBouncingObject (BI.gameObject, Vector3.zero);
		}
	}
	

	/// <summary>
	/// AddAmount is the scroll that would bring the clicked holder to the centre: holder 5 gives
	/// -2, holder 0 gives 3. Clicking the centre itself uses its item instead of scrolling.
	/// </summary>
	public void ItemHolderClicked (int iIndex)
	{
		int AddAmount = 3 - iIndex;
		
		if (AddAmount == 0) {
			PublicConstants.ItemType IT = ItemHolders [3].GetItem ();
			Hotspot H = GlobalHotspotManager.GetInstance ().GetHotspot (IT);
			
			if (H == null) {
				Debug.Log ("No Hotspot for this item:" + IT);
			} else {
				// The action is deferred: the hotspot is stored and FullyClosed runs it after the
				// bar has slid away.
				if (H.HasDefaultAction ()) {
					OnExitHotspot = H;
					Close ();
				} else {
					ItemHolders [3].OnHover (true);
					Debug.Log ("No Default Action:" + IT);
				}
			}
		} else {
			Click ();
			ScrollBy (AddAmount);
		}
	}
	
	/// <summary>
	/// Every closed position is the open position lowered by WidgetHeight. Holders get a closed
	/// scale of zero, except the centre one, so MidOpen can grow the outer holders from nothing.
	/// </summary>
	void StorePositions ()
	{
		BaseOpenPosition = Base.transform.localPosition;
		BaseClosedPosition = BaseOpenPosition;
		BaseClosedPosition.y -= WidgetHeight;
		
		BuckleHoverOpenPosition = BuckleHover.transform.localPosition;
		BuckleHoverClosedPosition = BuckleHoverOpenPosition;
		BuckleHoverClosedPosition.y -= WidgetHeight;
		
		BuckleOverlayOpenPosition = BuckleOverlay.transform.localPosition;
		BuckleOverlayClosedPosition = BuckleOverlayOpenPosition;
		BuckleOverlayClosedPosition.y -= WidgetHeight;
		
		ItemHolderOpenScales = new Vector3[ItemHolders.Length];
		ItemHolderClosedScales = new Vector3[ItemHolders.Length];
		
		ItemHolderOpenPositions = new Vector3[ItemHolders.Length];
		ItemHolderClosedPositions = new Vector3[ItemHolders.Length];
		
		BuckleOpenPosition = Buckle.transform.localPosition;
		BuckleClosedPosition = BuckleOpenPosition;
		BuckleClosedPosition.y -= WidgetHeight;
		
		LeftArrowOpenPosition = LeftArrow.transform.localPosition;
		LeftArrowClosedPosition = LeftArrowOpenPosition;
		LeftArrowClosedPosition.y -= WidgetHeight;
		
		RightArrowOpenPosition = RightArrow.transform.localPosition;
		RightArrowClosedPosition = RightArrowOpenPosition;
		RightArrowClosedPosition.y -= WidgetHeight;
		
		int i = 0;
		
		foreach (InventoryItemHolder IIH in ItemHolders) {
			// Gives each holder its slot index, which ItemHolderClicked receives back.
			IIH.Init (i);
			
			UISprite Sprite = IIH.GetSprite ();
			
			ItemHolderOpenScales [i] = Sprite.transform.localScale;
			ItemHolderClosedScales [i] = Vector3.zero;
			
			if (i == 3)
				ItemHolderClosedScales [i] = ItemHolderOpenScales [i];
			
			ItemHolderOpenPositions [i] = Sprite.transform.localPosition;
			ItemHolderClosedPositions [i] = ItemHolderOpenPositions [i];
			ItemHolderClosedPositions [i].y -= WidgetHeight;
			
			i++;
		}


		// Each slot's world target is the holder sprite's world position plus its offset times the
		// holder parent's lossy scale, with y subtracted. For a sprite at (2, 1), offset (10, 20)
		// and scale 0.01, the result is (2.1, 0.8). z is kept from the belt icon's own position,
		// and holder 1's parent scale is used for all slots.
		BeltItemPositions = new Vector3[ItemHolders.Length + 1];
		
		Vector3 BScale = ItemHolders [1].GetSprite ().transform.parent.lossyScale;
		
		//Fine-Tune Positions
		
		BeltItemPositions [0] = BeltItems [0].transform.position;
		BeltItemPositions [0].x = ItemHolders [0].GetSprite ().transform.position.x + BeltItemOffsets [0].x * BScale.x;
		BeltItemPositions [0].y = ItemHolders [0].GetSprite ().transform.position.y - BeltItemOffsets [0].y * BScale.y;

		
		BeltItemPositions [1] = BeltItems [1].transform.position;
		BeltItemPositions [1].x = ItemHolders [1].GetSprite ().transform.position.x + BeltItemOffsets [1].x * BScale.x;
		BeltItemPositions [1].y = ItemHolders [1].GetSprite ().transform.position.y - BeltItemOffsets [1].y * BScale.y;

		
		BeltItemPositions [2] = BeltItems [2].transform.position;
		BeltItemPositions [2].x = ItemHolders [2].GetSprite ().transform.position.x + BeltItemOffsets [2].x * BScale.x;
		BeltItemPositions [2].y = ItemHolders [2].GetSprite ().transform.position.y - BeltItemOffsets [2].y * BScale.y;
		
		BeltItemPositions [3] = BeltItems [3].transform.position;
		BeltItemPositions [3].x = ItemHolders [3].GetSprite ().transform.position.x + BeltItemOffsets [3].x * BScale.x;
		BeltItemPositions [3].y = ItemHolders [3].GetSprite ().transform.position.y - BeltItemOffsets [3].y * BScale.y;

		BeltItemPositions [4] = BeltItems [4].transform.position;
		BeltItemPositions [4].x = ItemHolders [4].GetSprite ().transform.position.x + BeltItemOffsets [4].x * BScale.x;
		BeltItemPositions [4].y = ItemHolders [4].GetSprite ().transform.position.y - BeltItemOffsets [4].y * BScale.y;

		BeltItemPositions [5] = BeltItems [5].transform.position;
		BeltItemPositions [5].x = ItemHolders [5].GetSprite ().transform.position.x + BeltItemOffsets [5].x * BScale.x;
		BeltItemPositions [5].y = ItemHolders [5].GetSprite ().transform.position.y - BeltItemOffsets [5].y * BScale.y;

		BeltItemPositions [6] = BeltItems [6].transform.position;
		BeltItemPositions [6].x = ItemHolders [6].GetSprite ().transform.position.x + BeltItemOffsets [6].x * BScale.x;
		BeltItemPositions [6].y = ItemHolders [6].GetSprite ().transform.position.y - BeltItemOffsets [6].y * BScale.y;
	}
	
	/// <summary>
	/// Places every widget at its closed position with no animation; used once at startup.
	/// </summary>
	protected void MoveOffScreen ()
	{
		Base.transform.localPosition = BaseClosedPosition;
		BuckleHover.transform.localPosition = BuckleHoverClosedPosition;
		BuckleOverlay.transform.localPosition = BuckleOverlayClosedPosition;
		Buckle.transform.localPosition = BuckleClosedPosition;
		LeftArrow.transform.localPosition = LeftArrowClosedPosition;
		RightArrow.transform.localPosition = RightArrowClosedPosition;
		
		int i = 0;
		
		foreach (InventoryItemHolder IIH in ItemHolders) {
			ItemHolders [i].transform.localPosition = ItemHolderClosedPositions [i];
			
			i++;
		}
	}
	
	/// <summary>
	/// A plain open, which respects bEnabled and broadcasts InventoryOpens.
	/// </summary>
	public void Open ()
	{
		Open (false);
	}
	
	/// <summary>
	/// A silent open bypasses both the bEnabled check and the broadcast. Every widget slides up for
	/// 0.25 s, and the buckle's completion starts MidOpen.
	/// </summary>
	public void Open (bool b)
	{
		bSilent = b;
		
		if (bEnabled || bSilent) {
			bInTransition = true;

			if (!bSilent) {
				Messenger<bool>.Broadcast( MessengerMessageType.InventoryOpens, true);
			}
			
			AnimatePosition.Do (Base.gameObject, EZAnimation.ANIM_MODE.FromTo, BaseClosedPosition, BaseOpenPosition,
			                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
			AnimatePosition.Do (BuckleHover.gameObject, EZAnimation.ANIM_MODE.FromTo, BuckleHoverClosedPosition, BuckleHoverOpenPosition,
			                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
			AnimatePosition.Do (BuckleOverlay.gameObject, EZAnimation.ANIM_MODE.FromTo, BuckleOverlayClosedPosition, BuckleOverlayOpenPosition,
			                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
			
			AnimatePosition.Do (Buckle.gameObject, EZAnimation.ANIM_MODE.FromTo, BuckleClosedPosition, BuckleOpenPosition,
			                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, MidOpen);
			AnimatePosition.Do (LeftArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, LeftArrowClosedPosition, LeftArrowOpenPosition,
			                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
			AnimatePosition.Do (RightArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, RightArrowClosedPosition, RightArrowOpenPosition,
			                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
			
			int i = 0;
			
			foreach (InventoryItemHolder IIH in ItemHolders) {
				UISprite Sprite = IIH.GetSprite ();
				// Resets each holder to its closed scale, zero except the centre, so the staggered
				// growth in MidOpen always starts from the same state.
				Sprite.transform.localScale = ItemHolderClosedScales [i];
				
				AnimatePosition.Do (Sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, ItemHolderClosedPositions [i], ItemHolderOpenPositions [i],
				                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
				
				i++;
			}
		}
	}
	
	/// <summary>
	/// Grows the holders outward from the centre in ranks: 2 and 4 now, 1 and 5 after 0.0625 s,
	/// then 0 and 6 after another 0.0625 s. Holder 6's completion calls FullyOpen, about 0.875 s
	/// after Open.
	/// </summary>
	public void MidOpen (EZAnimation A)
	{
		UISprite Sprite = ItemHolders [2].GetSprite ();
		AnimateScale.Do (Sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, ItemHolderClosedScales [2], ItemHolderOpenScales [2],
		                 new EZAnimation.Interpolator (EZAnimation.backOut), 0.5f, 0.0f, null, null);
		
		Sprite = ItemHolders [4].GetSprite ();
		AnimateScale.Do (Sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, ItemHolderClosedScales [4], ItemHolderOpenScales [4],
		                 new EZAnimation.Interpolator (EZAnimation.backOut), 0.5f, 0.0f, null, null);
		
		StartCoroutine (SecondRank (0.0625f));
	}
	
	IEnumerator SecondRank (float F)
	{
		yield return new WaitForSeconds(F);
		
		UISprite Sprite = ItemHolders [1].GetSprite ();
		AnimateScale.Do (Sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, ItemHolderClosedScales [1], ItemHolderOpenScales [1],
		                 new EZAnimation.Interpolator (EZAnimation.backOut), 0.5f, 0.0f, null, null);
		
		Sprite = ItemHolders [5].GetSprite ();
		AnimateScale.Do (Sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, ItemHolderClosedScales [5], ItemHolderOpenScales [5],
		                 new EZAnimation.Interpolator (EZAnimation.backOut), 0.5f, 0.0f, null, null);

		StartCoroutine (ThirdRank (0.0625f));
	}

	IEnumerator ThirdRank (float F)
	{
		yield return new WaitForSeconds(F);
		
		UISprite Sprite = ItemHolders [0].GetSprite ();
		AnimateScale.Do (Sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, ItemHolderClosedScales [0], ItemHolderOpenScales [0],
		                 new EZAnimation.Interpolator (EZAnimation.backOut), 0.5f, 0.0f, null, null);
		
		Sprite = ItemHolders [6].GetSprite ();
		AnimateScale.Do (Sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, ItemHolderClosedScales [6], ItemHolderOpenScales [6],
		                 new EZAnimation.Interpolator (EZAnimation.backOut), 0.5f, 0.0f, null, FullyOpen);
	}

	/// <summary>
	/// The inventory is read only here, so items added while the bar was closed appear on the next
	/// open. A pause that came in during opening closes the bar silently now; otherwise a deferred
	/// bounce is replayed.
	/// </summary>
	public void FullyOpen (EZAnimation A)
	{
		bOpen = true;
		bInTransition = false;
		
		InvList = SaveGameManager.GetInstance().GetCurrentData().GetInventoryList();

		ReverseInvList = new List<SaveGameItem> (InvList);
		ReverseInvList.Reverse ();
		

		PopulateBeltFromInventory ();
		
		foreach (InventoryItemHolder IIH in ItemHolders) {
			IIH.Enable ();
		}

		if (bPaused) {
			bSilent = true;
			Close ();
		} else if (FullyOpenBouncingIndex != -1) {
			int kTemp = FullyOpenBouncingIndex;
			FullyOpenBouncingIndex = -1;
			BeginBouncingIndex (kTemp);
		}
	}
	
	/// <summary>
	/// Empties every holder so that PopulateBeltFromInventory starts from a clean belt.
	/// </summary>
	void ClearItemHolders ()
	{
		for (int i = 0; i < ItemHolders.Length; i++) {
			ItemHolders [i].SetItem (PublicConstants.ItemType.None);
		}
	}

	/// <summary>
	/// Builds one MovingItem for each item now in a holder (OldSlot) and each item that will be
	/// shown (NewSlot). The forward pass puts the first four list items that have icons into slots
	/// 3 to 6. Only when all four are filled does a reverse pass put up to three more from the
	/// list's end into slots 2, 1 and 0. List A to H gives A3 B4 C5 D6 H2 G1 F0.
	/// </summary>
	Dictionary<PublicConstants.ItemType, MovingItem> CalculateNewPositions ()
	{
		Dictionary<PublicConstants.ItemType, MovingItem> Map = new Dictionary<PublicConstants.ItemType, MovingItem> ();

		MovingItem M;

		for (int i = 0; i < ItemHolders.Length; i++) {
			PublicConstants.ItemType IT = ItemHolders [i].GetItem ();
			if (IT != PublicConstants.ItemType.None) {
				M = new MovingItem ();
				M.OldSlot = i;
				M.Item = IT;
				Map.Add (M.Item, M);
			}
		}

		List<SaveGameItem> DoneList = new List<SaveGameItem>();

		InventoryBeltItem BIT;

		int count = 0;
		foreach (SaveGameItem SGI in InvList) {
			// The count stays in step with slots: count 0 maps to slot 3, count 3 to slot 6.
			if ( count < 4 && BeltItemMap.TryGetValue (SGI.Item, out BIT)){
				DoneList.Add (SGI);
				
				if (!Map.TryGetValue (SGI.Item, out M)) {
					M = new MovingItem ();
					M.Item = SGI.Item;
					M.BeltItem = BIT;
					// An item entering the belt is activated at its original scale before it
					// moves.
					NGUITools.SetActive (M.BeltItem.gameObject, true);
					M.BeltItem.gameObject.transform.localScale = M.BeltItem.GetOriginalScale ();
					M.NewSlot = count + 3;
					Map.Add (M.Item, M);
				} else {
					M.BeltItem = BIT;
					M.NewSlot = count + 3;
				}
				
				count++;
			}
		}

		// With fewer than four items the left slots stay empty; A to C fill only 3, 4 and 5.
		if (count > 3) {
			count = 1;
			foreach (SaveGameItem SGI in ReverseInvList) {
				// DoneList stops a short list from showing an item twice. With A to E, the reverse
				// pass puts E in slot 2 and then skips D, C, B and A.
				if (!DoneList.Contains (SGI) && count < 4 && BeltItemMap.TryGetValue (SGI.Item, out BIT)) {
					DoneList.Add (SGI);

					if (!Map.TryGetValue (SGI.Item, out M)) {
						M = new MovingItem ();
						M.Item = SGI.Item;
						M.BeltItem = BIT;
						NGUITools.SetActive (M.BeltItem.gameObject, true);
						M.BeltItem.gameObject.transform.localScale = M.BeltItem.GetOriginalScale ();
						M.NewSlot = 3 - count;
						Map.Add (M.Item, M);
					} else {
						M.BeltItem = BIT;
						M.NewSlot = 3 - count;
					}
					
					count++;
				}
			}
		}
		
		// Items that only leave the belt never matched a list entry, so their icon is looked up
		// here; MoveToNewPositions needs one for every entry.
		foreach (MovingItem MI in Map.Values) {
			if (MI.BeltItem == null)
				if (BeltItemMap.TryGetValue (MI.Item, out BIT))
					MI.BeltItem = BIT;
		}

		return Map;
	}
	
	/// <summary>
	/// Uses the same slot rule as CalculateNewPositions but snaps icons into place with no
	/// animation; the two methods must stay in step or scrolling will start from the wrong slots.
	/// </summary>
	void PopulateBeltFromInventory ()
	{
		ClearItemHolders ();
		
		List<SaveGameItem> DoneList = new List<SaveGameItem>();
		
		InventoryBeltItem BIT;

		int count = 0;
		foreach (SaveGameItem SGI in InvList) {
			if ( count < 4 && BeltItemMap.TryGetValue (SGI.Item, out BIT)){
				DoneList.Add (SGI);
				
				NGUITools.SetActiveSelf (BIT.gameObject, true);
				BIT.gameObject.transform.position = BeltItemPositions [count + 3];
				BIT.gameObject.transform.localScale = BIT.GetOriginalScale ();
				ItemHolders [count + 3].SetItem (SGI.Item);

				count++;
			}
		}

		if (count > 3) {
			count = 1;
			foreach (SaveGameItem SGI in ReverseInvList) {
				if (!DoneList.Contains (SGI) && count < 4 && BeltItemMap.TryGetValue (SGI.Item, out BIT)) {
					DoneList.Add (SGI);

					NGUITools.SetActiveSelf (BIT.gameObject, true);
					BIT.gameObject.transform.position = BeltItemPositions [3-count];
					BIT.gameObject.transform.localScale = BIT.GetOriginalScale ();
					
					ItemHolders [3 - count].SetItem (SGI.Item);
					count++;
				}
			}
		}
	}

	/// <summary>
	/// Rotates a copy of the list, saves it back into the current save data so the order persists,
	/// rebuilds the reversed copy, and then animates from old slots to new ones.
	/// </summary>
	public void ScrollBy (int iVIndex)
	{
		List<SaveGameItem> New = new List<SaveGameItem> (InvList);

		ShiftInventoryList (New, iVIndex);
		
		List<SaveGameItem> RevNew = new List<SaveGameItem> (New);
		RevNew.Reverse ();

		InvList = New;

		SaveGameManager.GetInstance ().GetCurrentData ().SetInventoryList (InvList);

		ReverseInvList = RevNew;
		
		Dictionary<PublicConstants.ItemType, MovingItem> Map = CalculateNewPositions ();

		MoveToNewPositions (Map, iVIndex);
	}

	/// <summary>
	/// Each old holder is emptied at once and refilled by MoveComplete after 0.5 s, so holders hold
	/// no item mid-move. A move whose slot change equals the scroll slides directly. Any other move
	/// wraps: with A3 B4 C5 shifted right, C goes from 5 to 3, so it exits right and re-enters from
	/// the left.
	/// </summary>
	void MoveToNewPositions (Dictionary<PublicConstants.ItemType, MovingItem> Map, int iVIndex)
	{
		bool bLeft = iVIndex < 0;

		foreach (MovingItem M in Map.Values) {
			NGUITools.SetActiveSelf (M.BeltItem.gameObject, true);

			if (M.OldSlot > -1) {
				ItemHolders [M.OldSlot].SetItem (PublicConstants.ItemType.None);
			}

			Vector3 OldPos;
			Vector3 NewPos;

			bool bMove = false;
				
			if (M.OldSlot > -1 && M.NewSlot > -1) {
				OldPos = M.BeltItem.transform.parent.InverseTransformPoint (BeltItemPositions [M.OldSlot]);
				if (M.NewSlot - M.OldSlot != iVIndex) {
					bMove = true;
					if (iVIndex > 0) {
						// A wrapping item first leaves toward the scroll direction; FinishMove
						// brings it back in from the other side.
						NewPos = new Vector3 (OldPos.x + 1160f, -400, 0);
					} else {
						NewPos = new Vector3 (OldPos.x - 1160f, -400, 0);
					}
				} else {
					NewPos = M.BeltItem.transform.parent.InverseTransformPoint (BeltItemPositions [M.NewSlot]);
				}
			} else {
				if (M.OldSlot > -1) {
					OldPos = M.BeltItem.transform.parent.InverseTransformPoint (BeltItemPositions [M.OldSlot]);	
				} else if (bLeft) {
					// A newly shown item enters from the side opposite to where leaving items go:
					// from +1160 on a left scroll, -1160 on a right one.
					OldPos = new Vector3 (1160f, -400, 0);
				} else {
					OldPos = new Vector3 (-1160f, -400, 0);
				}
				
				if (M.NewSlot > -1) {
					NewPos = M.BeltItem.transform.parent.InverseTransformPoint (BeltItemPositions [M.NewSlot]);
				} else if (!bLeft) {
					NewPos = new Vector3 (1160f, -400, 0);
				} else {
					NewPos = new Vector3 (-1160f, -400, 0);
				}			
			}
			
			if (!bMove) {
				AnimatePosition.Do (M.BeltItem.gameObject, EZAnimation.ANIM_MODE.FromTo, OldPos, NewPos,
			                    new EZAnimation.Interpolator (EZAnimation.circInOut), 0.5f, 0.0f, null, null);

				// Every moving icon zooms while it travels; MoveComplete stops the zoom and
				// restores its scale.
				TweenObjectScale (M.BeltItem.gameObject, M.BeltItem.gameObject.transform.localScale, ZoomLoopHashtable);

				StartCoroutine (MoveComplete (0.5f, M));

			} else {
				AnimatePosition.Do (M.BeltItem.gameObject, EZAnimation.ANIM_MODE.FromTo, OldPos, NewPos,
			                    new EZAnimation.Interpolator (EZAnimation.circInOut), 0.25f, 0.0f, null, null);

				TweenObjectScale (M.BeltItem.gameObject, M.BeltItem.gameObject.transform.localScale, ZoomLoopHashtable);

				StartCoroutine (FinishMove (0.25f, M, bLeft));
				StartCoroutine (MoveComplete (0.5f, M));

			}
		}
	}
	
	/// <summary>
	/// After the move, the item goes into its new holder, the zoom is stopped, and the bounce
	/// restarts if the pointer is already over that holder.
	/// </summary>
	IEnumerator MoveComplete (float F, MovingItem MI)
	{
		yield return new WaitForSeconds (F);
		
		if (MI.NewSlot > -1)
			ItemHolders [MI.NewSlot].SetItem(MI.Item);
		
		StopTweeningObjectScale(MI.BeltItem.gameObject);

		if (MI.NewSlot > -1 && ItemHolders[MI.NewSlot].IsMouseOver())
			ItemHolders [MI.NewSlot].BeginBouncingAgain ();

	}

	/// <summary>
	/// Second half of a wrap: the icon jumps 1160 units beyond its new slot on the side it enters
	/// from and slides in for 0.25 s. On a right scroll it starts at the new x minus 1160.
	/// </summary>
	IEnumerator FinishMove (float F, MovingItem MI, bool bLeft)
	{
		yield return new WaitForSeconds (F);

		Vector3 NewPos = MI.BeltItem.transform.parent.InverseTransformPoint (BeltItemPositions [MI.NewSlot]);
		Vector3 OldPos = NewPos;
		
		if (bLeft) {
			OldPos.x += 1160f;
		} else {
			OldPos.x -= 1160f;
		}

		AnimatePosition.Do (MI.BeltItem.gameObject, EZAnimation.ANIM_MODE.FromTo, OldPos, NewPos,
		                    new EZAnimation.Interpolator (EZAnimation.circInOut), 0.25f, 0.0f, null, null);
	}

	/// <summary>
	/// Rotates the list in place by the shift reduced below the count: for four items, 5 becomes 1
	/// and 4 becomes 0, which returns with no change. A positive shift moves the last item to the
	/// front each step; a negative one moves the first to the end.
	/// </summary>
	void ShiftInventoryList (List<SaveGameItem>L, int Shift)
	{
		int iAmt = Mathf.Abs (Shift);
		while (iAmt > L.Count - 1)
			iAmt = iAmt - L.Count;

		if (iAmt == 0) {
			return;
		}
		
		Debug.LogWarning ("Before[0]:" + L [0].Item.ToString());
		
		Debug.LogWarning ("ShiftInventoryList:" + iAmt);
		
		if (Shift > 0) {
			Shift = iAmt;
			for (int i = 0; i < iAmt; i++) {
				SaveGameItem T = L [L.Count - 1];
				L.RemoveAt (L.Count - 1);
				L.Insert (0, T);
			}
		} else {
			Shift = -iAmt;
			for (int i = 0; i < iAmt; i++) {
				SaveGameItem T = L [0];
				L.RemoveAt (0);
				L.Insert (L.Count, T);
			}
		}
		
		Debug.LogWarning ("After[0]:" + L [0].Item.ToString());
	}
	
	
	/// <summary>
	/// Maps a count to the buckle (0) or to holders 4, 5 and 6 (1 to 3); anything else gives null.
	/// </summary>
	public UISprite GetSpriteToMatch (int iCount)
	{
		switch (iCount) {
		case 0:
			return Buckle;
		case 1:
			return ItemHolders[4].GetSprite();
		case 2:
			return ItemHolders[5].GetSprite();
		case 3:
			return ItemHolders[6].GetSprite();
		default:
			return null;
		}
	}

	void HideBeltItems()
	{
		foreach(InventoryBeltItem BI in BeltItems) {
			NGUITools.SetActiveSelf(BI.gameObject, false);
		}
	}

	/// <summary>
	/// Clears the arrows' hover state so that no hover effect lingers once the bar slides away.
	/// </summary>
	void SwitchOffAnyRemainingTweens ()
	{
		RealLeftArrow.OnHover (false);
		RealRightArrow.OnHover (false);
	}

	/// <summary>
	/// Closing skips the staggered shrink: icons vanish at once, holders are locked, and everything
	/// slides down together. It does not check bEnabled.
	/// </summary>
	public void Close ()
	{
		bClosing = true;

		SwitchOffAnyRemainingTweens ();

		HideBeltItems ();

		bInTransition = true;
		
		int i = 0;

		foreach (InventoryItemHolder IIH in ItemHolders) {
			IIH.Disable ();
			
			UISprite Sprite = IIH.GetSprite ();
			
			i++;
		}

		MidClosed (null);
	}
	
	IEnumerator CloseMid (float fDur, EZAnimation A)
	{
		yield return new WaitForSeconds(fDur);
		MidClosed (A);
	}
	
	/// <summary>
	/// Reverses the open slide over 0.25 s; the buckle's completion calls FullyClosed.
	/// </summary>
	public void MidClosed (EZAnimation A)
	{
		AnimatePosition.Do (Base.gameObject, EZAnimation.ANIM_MODE.FromTo, BaseOpenPosition, BaseClosedPosition,
		                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
		AnimatePosition.Do (BuckleHover.gameObject, EZAnimation.ANIM_MODE.FromTo, BuckleHoverOpenPosition, BuckleHoverClosedPosition,
		                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
		AnimatePosition.Do (BuckleOverlay.gameObject, EZAnimation.ANIM_MODE.FromTo, BuckleOverlayOpenPosition, BuckleOverlayClosedPosition,
		                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
		
		AnimatePosition.Do (Buckle.gameObject, EZAnimation.ANIM_MODE.FromTo, BuckleOpenPosition, BuckleClosedPosition,
		                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, FullyClosed);
		AnimatePosition.Do (LeftArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, LeftArrowOpenPosition, LeftArrowClosedPosition,
		                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
		AnimatePosition.Do (RightArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, RightArrowOpenPosition, RightArrowClosedPosition,
		                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
		
		int i = 0;
		
		foreach (InventoryItemHolder IIH in ItemHolders) {
			UISprite Sprite = IIH.GetSprite ();
			
			AnimatePosition.Do (Sprite.gameObject, EZAnimation.ANIM_MODE.FromTo, ItemHolderOpenPositions [i], ItemHolderClosedPositions [i],
			                    new EZAnimation.Interpolator (EZAnimation.backOut), 0.25f, 0.0f, null, null);
			
			i++;
		}
	}

	/// <summary>
	/// Restores every recorded scale before clearing the records, so no icon stays mid-bounce for
	/// the next open.
	/// </summary>
	protected void StopTweeningAllObjects ()
	{
		foreach (TweeningObject TO in TweeningObjectList.Values) {
			iTween.Stop (TO.Obj);
			TO.Obj.transform.localScale = TO.Scale;
		}

		TweeningObjectList.Clear ();
	}

	/// <summary>
	/// Clears all state flags, including bSilent, so the next open or close broadcasts again unless
	/// told otherwise. A stored hotspot's default action runs only now, after the bar has gone.
	/// </summary>
	public void FullyClosed (EZAnimation A)
	{
		if (!bSilent) {
			Messenger<bool>.Broadcast( MessengerMessageType.InventoryCloses, true);
		}

		StopTweeningAllObjects ();

		bClosing = false;
		bSilent = false;
		bOpen = false;
		bInTransition = false;
		
		if (OnExitHotspot != null) {
			Click ();
			OnExitHotspot.OperateDefaultAction (true);
			OnExitHotspot = null;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Pressing G logs each inventory entry with its index.
		if (UnityEngine.Input.GetKeyUp(KeyCode.G) && InvList != null) {
			for (int i = 0; i < InvList.Count; i++) {
				Debug.LogError("Item in Inventory:" + i + ":" + InvList[i].Item);
			}
		}

		// Input is ignored while paused or mid-animation, so presses during the roughly 0.875 s
		// open are dropped.
		if (!bPaused && !bInTransition) {
			if (CrossPlatformInput.InventoryOpened () && !bOpen) {
				Open ();
			}
			if (CrossPlatformInput.InventoryClosed () && bOpen) {
				Close ();
			}
		}
	}
	
	/// <summary>
	/// False during the opening animation even though the bar is visible.
	/// </summary>
	public bool IsOpen ()
	{
		return bOpen;
	}
}
