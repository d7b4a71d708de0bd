/*
 * Runs the inventory screen as a scene singleton. Awake wakes every item and indexes them by item
 * type. Open pauses the game, shows the panel and places the items listed in the current save data
 * into slots. Slots and items report hover, drag and drop back through this panel, and it holds
 * the item being dragged. Radial menu messages pause and resume the slots and back button while
 * the screen is open. Every close path hides the panel, broadcasts InventoryScreenCloses, empties
 * the slots and resets the items; the public Close also resumes the game and can run an action
 * afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class InventoryScreenPanel : MonoBehaviour
{	
	public UIPanel Panel;
	
	public InventorySlot[] Slots;
	/// <summary>
	/// Every item the screen can show; each needs a distinct Item type for MakeItemMap.
	/// </summary>
	public InventoryScreenItem[] Items;
	public Dictionary<PublicConstants.ItemType, InventoryScreenItem> ItemMap;
	public DeluxeImageButton BackButton;
	
	protected bool bOpen;
	
	protected InventoryScreenItem DraggingItem;
	
	/// <summary>
	/// Checked by the radial menu handlers; when true they leave the slots and the back button as
	/// they are.
	/// </summary>
	protected bool bPaused;
	
	protected bool bRadialMenuOpen;
	
	protected Hashtable ItemHashtable;
	
	/// <summary>
	/// Set in Awake, so GetInstance returns null before that, and returns the last panel to wake if
	/// there are several.
	/// </summary>
	private static InventoryScreenPanel Instance;
	
	protected AudioSource ClickSound;

	public static InventoryScreenPanel GetInstance()
	{
		return Instance;
	}
	
	
	/// <summary>
	/// Items are woken first so their scales and action maps exist before any slot can hover or
	/// drag them.
	/// </summary>
	void Awake()
	{
		Instance = this;
		foreach(InventoryScreenItem I in Items)
		{
			I.Wake();
		}
		
		CreateHashtables();
		
		BackButton.SetClickedCallback(Back);
		MakeItemMap();
	}
	
	/// <summary>
	/// Ignored while the screen is closed. Otherwise it stops the back button's hover and pauses
	/// every slot, so clicks and bounces stop under the menu.
	/// </summary>
	public void RadialMenuOpens()
	{
		if(bOpen)
		{
			bRadialMenuOpen = true;
			if(!bPaused)
			{
				BackButton.OnHover(false);
				BackButton.Disable();
				foreach(InventorySlot S in Slots)
				{
					S.Pause();
				}
			}
		}
	}
	
	/// <summary>
	/// Also a Messenger listener for RadialMenuClosesFromInventoryPanel. It re-enables the back
	/// button and resumes the slots, which re-hovers any slot the pointer still rests on.
	/// </summary>
	public void RadialMenuCloses(bool b)
	{	
		if(bOpen)
		{
			bRadialMenuOpen = false;
			//get the stragglers that the radial menu missed
			if(!bPaused)
			{
				BackButton.Enable();
				foreach(InventorySlot S in Slots)
				{
					S.Resume();
				}
			}
		}
	}
	
	
	
	private void CreateHashtables()
	{
		// Shared by every item hover: iTween ScaleBy multiplies the scale by 1.25 over 0.25
		// seconds and ping-pongs, so the item bounces until stopped.
		ItemHashtable = new Hashtable();
		ItemHashtable.Add("amount", new Vector3(1.25f, 1.25f, 1.25f));
		ItemHashtable.Add("time", 0.25f);
		ItemHashtable.Add("easetype", iTween.EaseType.easeInOutBounce);
		ItemHashtable.Add("looptype", iTween.LoopType.pingPong);
	}
	
	
	public void SetSlotHover(bool bOver, InventorySlot S)
	{
		if(S.Item != null)
		{
			if(bOver)
			{
				iTween.ScaleBy(S.Item.gameObject, ItemHashtable);
			}
			else
			{
				// Stopping leaves the item mid-bounce, so its original scale is written back.
				iTween.Stop(S.Item.gameObject);
				S.Item.transform.localScale = S.Item.GetOriginalScale();
			}
		}	
	}
	
	private void Back(MainMenuSettings.LastInputType L)
	{
		Close();
		BackButton.OnHover(false);
	}
	
	/// <summary>
	/// The four listeners added here are removed in OnDisable with the same handlers, so they stay
	/// paired.
	/// </summary>
	void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneSetup);
		Messenger<bool>.AddListener(MessengerMessageType.OpeningRootMenu, OnGamePaused);
		Messenger<bool>.AddListener(MessengerMessageType.ClosingRootMenu, OnGameResume);
		Messenger<bool>.AddListener(MessengerMessageType.RadialMenuClosesFromInventoryPanel, RadialMenuCloses);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneSetup);
		Messenger<bool>.RemoveListener(MessengerMessageType.OpeningRootMenu, OnGamePaused);
		Messenger<bool>.RemoveListener(MessengerMessageType.ClosingRootMenu, OnGameResume);
		Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuClosesFromInventoryPanel, RadialMenuCloses);
	}
	
	/// <summary>
	/// Opening the root menu closes the screen without broadcasting ResumeGame, so the game stays
	/// paused.
	/// </summary>
	private void OnGamePaused(bool b)
	{
		if(bOpen)
		{
			Close(false);
		}
 	}
	
	private void OnGameResume(bool b)
	{
		if(bOpen)
		{
		}
	}
	
	public void Click()
	{
		if(ClickSound != null)
		{
			AudioManager.GetInstance().PlayEffect(ClickSound, 0.5f);
		}
	} 
	
	private void OnSceneSetup(bool b)
	{
		// The click sound is fetched here, after scene setup; until then Click plays nothing.
		ClickSound = AudioManager.GetInstance().GetLevelEffect("Click");
		NGUITools.SetActive(Panel.gameObject, false);
	}
	
	private void MakeItemMap()
	{
		ItemMap = new Dictionary<PublicConstants.ItemType, InventoryScreenItem>();
		foreach(InventoryScreenItem I in Items)
		{
			// Add throws ArgumentException if two items share an Item type.
			ItemMap.Add(I.Item, I);	
		}
	}
	

	
	
	public void Open()
	{
		bOpen = true;
		Messenger<bool>.Broadcast(MessengerMessageType.PauseGame, true);
		Messenger<bool>.Broadcast(MessengerMessageType.InventoryScreenOpens, true);
		
		NGUITools.SetActive(Panel.gameObject, true);
		
		// Every item is hidden first so only those in the current inventory become visible.
		HideAllItems();
		
		PutItemsInSlots();
	}
	
	private void HideAllItems()
	{
		foreach(InventoryScreenItem I in Items)
		{
			NGUITools.SetActiveSelf(I.gameObject, false);	
		}
	}
	
	private void PutItemsInSlots()
	{
		SaveGameData D = SaveGameManager.GetInstance().GetCurrentData();
		List<SaveGameItem> ItemList = D.GetInventoryList();
		
		int c = 0;
		foreach(SaveGameItem S in ItemList)
		{
			// At most 15 items are placed, and an inventory entry with no matching screen item
			// takes no slot. For example, entries A, X, B with X unmapped put A in slot 0 and B in
			// slot 1.
			if(c < 15)
			{
				InventoryScreenItem II;
				if(ItemMap.TryGetValue(S.Item, out II))
				{
					Slots[c].SetItem(II);
					II.SetSlot(Slots[c]);
					NGUITools.SetActiveSelf(II.gameObject, true);
					II.SetPosition(Slots[c]);
					c++;
				}
			}
		}
	}
	
	/// <summary>
	/// Used when the root menu opens; only the true branch broadcasts ResumeGame. Like the public
	/// Close, it first resumes the slots and re-enables the back button.
	/// </summary>
	private void Close(bool bBroadcast)
	{
		BackButton.Enable();
		foreach(InventorySlot S in Slots)
		{
			S.Resume();
		}
		
		if(bBroadcast)
		{
			bRadialMenuOpen = false;
			bOpen = false;
			NGUITools.SetActive(this.Panel.gameObject, false);
			BackButton.OnHover(false);
			Messenger<bool>.Broadcast(MessengerMessageType.ResumeGame, true);
			Messenger<bool>.Broadcast(MessengerMessageType.InventoryScreenCloses, true);
			CloseSlots();
			CloseItems();
		}
		else
		{
			bRadialMenuOpen = false;
			bOpen = false;
			NGUITools.SetActive(this.Panel.gameObject, false);
			BackButton.OnHover(false);
			
			Messenger<bool>.Broadcast(MessengerMessageType.InventoryScreenCloses, true);
			CloseSlots();
			CloseItems();
		}
	}
	
	public void Close()
	{
		Close(null);
	}
	
	/// <summary>
	/// Slots are resumed and the back button enabled before hiding, so a close from under the
	/// radial menu doesn't leave them paused. OnCloseAction triggers last, after ResumeGame and
	/// InventoryScreenCloses.
	/// </summary>
	public void Close(HotspotAction OnCloseAction)
	{
		Click();
		BackButton.Enable();
		foreach(InventorySlot S in Slots)
		{
			S.Resume();
		}
		
		bRadialMenuOpen = false;
		bOpen = false;
		NGUITools.SetActive(this.Panel.gameObject, false);
		Messenger<bool>.Broadcast(MessengerMessageType.ResumeGame, true);
		Messenger<bool>.Broadcast(MessengerMessageType.InventoryScreenCloses, true);
		CloseSlots();
		CloseItems();
		
		if(OnCloseAction != null)
		{
			OnCloseAction.Trigger();
		}
	}
	
	private void CloseSlots()
	{
		// Empties each slot's item reference and sends an exit hover, which also broadcasts
		// MouseExitsInventoryPanelSlot if the slot isn't paused.
		foreach(InventorySlot S in Slots)
		{
			S.SetItem(null);
			S.OnHover(false);
		}
	}
	
	private void CloseItems()
	{
		foreach(InventoryScreenItem I in Items)
		{
			// Stops any hover bounce and resets the scale. Clearing each item's slot means PopOut
			// needs a slot assigned again by the next Open.
			iTween.Stop(I.gameObject);
			
			//make sure the scale is set back.... iTween bug?
			I.transform.localScale = I.GetOriginalScale();
			
			I.SetSlot(null);
		}
	}
	
	public void SetDragging(InventoryScreenItem I)
	{
		DraggingItem = I;
	}
	
	public InventoryScreenItem GetDragging()
	{
		return DraggingItem;
	}
	
	public bool IsOpen()
	{
		return bOpen;	
	}
	
	void Update()
	{
		
	}
}
