/*
 * Shows a name tooltip for the hotspot or inventory slot under the mouse, driven by Messenger
 * events that OnEnable subscribes and OnDisable removes. Enter handlers set the label text, size
 * the background sprite to the text width and scale both in. Exit handlers stop any running
 * scale-in and scale both back out, and Hide deactivates them when the sprite's shrink ends.
 * Hotspots entered while another is shown wait in EnteredList, so leaving the shown one promotes
 * the earliest waiting one. Start or EditorStart must run before any enter event, because it
 * stores the resting scales the animations grow to.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotspotPanel : MonoBehaviour 
{
	/// <summary>
	/// Hotspots entered while another one is shown, in entry order; MouseExits takes index 0 as the
	/// next to show.
	/// </summary>
	private List<Hotspot> EnteredList ;

	/// <summary>
	/// Slot whose description is shown, set to null on slot exit; InventoryScreenCloses uses it to
	/// find a tooltip still open.
	/// </summary>
	private InventorySlot CurrentSlot;
	/// <summary>
	/// Null means no hotspot is shown, so the next MouseEnters displays its hotspot instead of
	/// queueing it.
	/// </summary>
	private Hotspot CurrentHotspot ;
	
	public UILabel HotspotDisplayNameLabel;
	public UISprite BackgroundSprite;
	public UISprite XBoxController_YButton;
	public UISprite PS3Controller_TriButton;
	
	/// <summary>
	/// Set in Awake, so GetInstance returns null before any panel has awoken.
	/// </summary>
	private static HotspotPanel Instance;
	
	protected PanelMode Mode;
	
	protected Vector3 LabelScale, OriginalSpriteScale;
	
	/// <summary>
	/// Latest scale animations: each enter stops running Out ones and each exit stops running In
	/// ones, so two animations never scale the same transform at once.
	/// </summary>
	protected AnimateScale SpriteIn, LabelIn, SpriteOut, LabelOut;
	
	
	public enum PanelMode
	{
		Hotspot,
		InventorySlot,		
	}
	
	public static HotspotPanel GetInstance()
	{
		return Instance;
	}
	
	/// <summary>
	/// Unlike Awake, this does not set Instance.
	/// </summary>
	public void EditorAwake()
	{
		EnteredList = new List<Hotspot>();
	}
	
	// Use this for initialization
	public void EditorStart () 
	{
		LabelScale = HotspotDisplayNameLabel.transform.localScale;
		OriginalSpriteScale = BackgroundSprite.transform.localScale;
		// Both are hidden only after their scales are read, so the stored scales are the ones set
		// up in the scene.
		NGUITools.SetActiveSelf( HotspotDisplayNameLabel.gameObject, false );
		NGUITools.SetActiveSelf( BackgroundSprite.gameObject, false );
	}
	
	void Awake()
	{
		EnteredList = new List<Hotspot>();
		Instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		LabelScale = HotspotDisplayNameLabel.transform.localScale;
		OriginalSpriteScale = BackgroundSprite.transform.localScale;
		NGUITools.SetActiveSelf( HotspotDisplayNameLabel.gameObject, false );
		NGUITools.SetActiveSelf( BackgroundSprite.gameObject, false );
		
		// UserSelects later shows only the Xbox Y icon.
		NGUITools.SetActive( XBoxController_YButton.gameObject, false );
		NGUITools.SetActive( PS3Controller_TriButton.gameObject, false );
	}
	
	void OnEnable()
	{		
		// Each AddListener has a matching RemoveListener in OnDisable with the same handler;
		// change both lists together.
		Messenger< Hotspot >.AddListener( MessengerMessageType.MouseEntersHotspot, MouseEnters );
		Messenger< Hotspot >.AddListener( MessengerMessageType.MouseExitsHotspot, MouseExits );
		Messenger< Hotspot >.AddListener( MessengerMessageType.MouseClicksHotspot, MouseClicks );
		
		Messenger< InventorySlot >.AddListener( MessengerMessageType.MouseEntersInventoryPanelSlot, MouseEntersSlot );
		Messenger< InventorySlot >.AddListener( MessengerMessageType.MouseExitsInventoryPanelSlot, MouseExitsSlot );
		Messenger< InventorySlot >.AddListener( MessengerMessageType.MouseClicksInventoryPanelSlot, MouseClicksSlot );

		Messenger< bool >.AddListener( MessengerMessageType.InventoryScreenCloses, InventoryScreenCloses );
	}
	
	void OnDisable()
	{
		Messenger< Hotspot >.RemoveListener( MessengerMessageType.MouseEntersHotspot, MouseEnters );
		Messenger< Hotspot >.RemoveListener( MessengerMessageType.MouseExitsHotspot, MouseExits );
		Messenger< Hotspot >.RemoveListener( MessengerMessageType.MouseClicksHotspot, MouseClicks );

		Messenger< InventorySlot >.RemoveListener( MessengerMessageType.MouseEntersInventoryPanelSlot, MouseEntersSlot );
		Messenger< InventorySlot >.RemoveListener( MessengerMessageType.MouseExitsInventoryPanelSlot, MouseExitsSlot );
		Messenger< InventorySlot >.RemoveListener( MessengerMessageType.MouseClicksInventoryPanelSlot, MouseClicksSlot );

		Messenger< bool >.RemoveListener( MessengerMessageType.InventoryScreenCloses, InventoryScreenCloses );
	}
	
	/// <summary>
	/// Hides a slot tooltip still open when the inventory screen closes, by reusing MouseExitsSlot;
	/// the bool is ignored and hotspot tooltips are left as they are.
	/// </summary>
	protected void InventoryScreenCloses( bool b )
	{
		if( Mode == PanelMode.InventorySlot && CurrentSlot != null )
		{
			MouseExitsSlot( CurrentSlot );
		}
	}
	
	/// <summary>
	/// Shows the name at once, with no scale-in, and places the Y icon at the hotspot's UI
	/// position. Setting CurrentHotspot makes later MouseEnters calls for other hotspots queue.
	/// </summary>
	public void UserSelects(Hotspot H )
	{
		Mode = PanelMode.Hotspot;
		
		UISprite Sprite = XBoxController_YButton ;
		
		Sprite.transform.localPosition = CrossPlatformInput.GetUIPosition( H.transform.position );

		NGUITools.SetActive( Sprite.gameObject, true );		
		
		HotspotDisplayNameLabel.text = H.DisplayName;
		
		NGUITools.SetActiveSelf( HotspotDisplayNameLabel.gameObject, true );
		CurrentHotspot = H ;
	}
	
	void MouseEntersSlot( InventorySlot S )
	{
		// An empty slot shows nothing and leaves Mode and CurrentSlot unchanged.
		if( S.Item == null )
		{
			return;
		}
		
		Mode = PanelMode.InventorySlot;
		
		if( SpriteOut != null && SpriteOut.running )
		{
			SpriteOut.Stop();
		}
		
		if( LabelOut != null && LabelOut.running )
		{
			LabelOut.Stop();
		}

		
		string Description = PublicConstants.GetItemDescription( S.Item.Item );
		
		HotspotDisplayNameLabel.text = Description ;
		
		NGUITools.SetActiveSelf( BackgroundSprite.gameObject, true );		
		
		// Printed width is in font units, so it is multiplied by the label's x scale. The
		// background is that plus 150, at least 362: width 5 at scale 40 gives 200+150=350,
		// clamped to 362; width 10 gives 550.
		Vector2 Size = HotspotDisplayNameLabel.font.CalculatePrintedSize( Description, false, UIFont.SymbolStyle.None );
		
		Size.x *= LabelScale.x ;
		
		Vector3 SpriteScale = OriginalSpriteScale;
		
		SpriteScale.x = Mathf.Max( 362, Size.x + 150 );
		
		NGUITools.SetActiveSelf( HotspotDisplayNameLabel.gameObject, true );
		
		// The background grows from zero height and the label from zero size, both with backOut
		// over 0.25 s and no delay.
		Vector3 v = SpriteScale ;
		v.y = 0 ;
		SpriteIn = AnimateScale.Do( BackgroundSprite.gameObject, EZAnimation.ANIM_MODE.FromTo, v, SpriteScale, new EZAnimation.Interpolator( EZAnimation.backOut ), 0.25f, 0f, null, null );					
		LabelIn = AnimateScale.Do( HotspotDisplayNameLabel.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, LabelScale, new EZAnimation.Interpolator( EZAnimation.backOut ), 0.25f, 0f, null, null );
		
		CurrentSlot = S;
	}
	
	void MouseEnters(Hotspot H )
	{		
		Mode = PanelMode.Hotspot;
		
		if( SpriteOut != null && SpriteOut.running )
		{
			SpriteOut.Stop();
		}
		
		if( LabelOut != null && LabelOut.running )
		{
			LabelOut.Stop();
		}
		
		// A different hotspot already shown keeps its text and the new one only queues; the same
		// hotspot entering again redraws.
		if( CurrentHotspot != null && CurrentHotspot != H )
		{
			EnteredList.Add( H );
		
			return;
		}
		
		HotspotDisplayNameLabel.text = H.DisplayName;
		
		NGUITools.SetActiveSelf( BackgroundSprite.gameObject, true );		
		
		Vector2 Size = HotspotDisplayNameLabel.font.CalculatePrintedSize( H.DisplayName, false, UIFont.SymbolStyle.None );
		
		Size.x *= LabelScale.x ;
		
		Vector3 SpriteScale = OriginalSpriteScale;
		
		SpriteScale.x = Mathf.Max( 362, Size.x + 150 );
		
		NGUITools.SetActiveSelf( HotspotDisplayNameLabel.gameObject, true );
		
		Vector3 v = SpriteScale ;
		v.y = 0 ;
		SpriteIn = AnimateScale.Do( BackgroundSprite.gameObject, EZAnimation.ANIM_MODE.FromTo, v, SpriteScale, new EZAnimation.Interpolator( EZAnimation.backOut ), 0.25f, 0f, null, null );					
		LabelIn = AnimateScale.Do( HotspotDisplayNameLabel.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, LabelScale, new EZAnimation.Interpolator( EZAnimation.backOut ), 0.25f, 0f, null, null );
		
		CurrentHotspot = H ;
	}
	
	void MouseExitsSlot(InventorySlot S )
	{
		if( S.Item == null )
		{
			return;
		}
		
		Mode = PanelMode.InventorySlot;
		
		if( SpriteIn != null && SpriteIn.running )
		{
			SpriteIn.Stop();
		}
		
		if( LabelIn != null && LabelIn.running)
		{
			LabelIn.Stop();
		}
		
		// A mismatch is only logged; the tooltip still shrinks and CurrentSlot is cleared.
		if( CurrentSlot != S )
		{
			Debug.LogWarning( "Problem - Exiting a slot we have not entered!" );
		}
		
		// The shrink starts from the current scale, which may be partway through a grow just
		// stopped. Only the sprite's animation calls Hide at the end.
		Vector3 v = BackgroundSprite.transform.localScale ;
		
		Vector3 finalV = v ;
		finalV.y = 0 ;
		SpriteOut = AnimateScale.Do( BackgroundSprite.gameObject, EZAnimation.ANIM_MODE.FromTo, v, finalV, new EZAnimation.Interpolator( EZAnimation.backIn ), 0.25f, 0f, null, Hide );
		LabelOut = AnimateScale.Do( HotspotDisplayNameLabel.gameObject, EZAnimation.ANIM_MODE.FromTo, HotspotDisplayNameLabel.transform.localScale, Vector3.zero, new EZAnimation.Interpolator( EZAnimation.backIn ), 0.25f, 0f, null, null );
		
		CurrentSlot = null;
	}
	
	void MouseExits(Hotspot H )
	{		
		Mode = PanelMode.Hotspot;
		
		if( SpriteIn != null && SpriteIn.running )
		{
			SpriteIn.Stop();
		}
		
		if( LabelIn != null && LabelIn.running)
		{
			LabelIn.Stop();
		}
		
		// Leaving a queued hotspot just drops it from the queue (first match only); the shown one
		// stays.
		if( CurrentHotspot != H )
		{
			EnteredList.Remove( H );
			return;
		}
		else
		{
			// Enter A, enter B (queued), exit A: B is popped, and CurrentHotspot is cleared so
			// MouseEnters shows B instead of queueing it. The tooltip switches with no shrink.
			if( EnteredList.Count > 0 )
			{
				Hotspot H2 = EnteredList[ 0 ] ;
				EnteredList.RemoveAt( 0 );
				CurrentHotspot = null;
		
				Messenger< Hotspot >.Broadcast( MessengerMessageType.CurrentHotspotChanges, H2 );
				
				MouseEnters( H2 );
				
				return;
			}
		}
		
		Vector3 v = BackgroundSprite.transform.localScale ;
		
		Vector3 finalV = v ;
		finalV.y = 0 ;
		SpriteOut = AnimateScale.Do( BackgroundSprite.gameObject, EZAnimation.ANIM_MODE.FromTo, v, finalV, new EZAnimation.Interpolator( EZAnimation.backIn ), 0.25f, 0f, null, Hide );
		LabelOut = AnimateScale.Do( HotspotDisplayNameLabel.gameObject, EZAnimation.ANIM_MODE.FromTo, HotspotDisplayNameLabel.transform.localScale, Vector3.zero, new EZAnimation.Interpolator( EZAnimation.backIn ), 0.25f, 0f, null, null );
		
		CurrentHotspot = null;		
	}	
		
	
	/// <summary>
	/// Completion callback of the sprite's shrink.
	/// </summary>
	void Hide( EZAnimation A )
	{		
		NGUITools.SetActiveSelf( BackgroundSprite.gameObject, false );
		NGUITools.SetActiveSelf( HotspotDisplayNameLabel.gameObject, false );		
	}
	
	/// <summary>
	/// Clicks are subscribed but change nothing here.
	/// </summary>
	void MouseClicks(Hotspot H )
	{
		
	}
	
	void MouseClicksSlot( InventorySlot S )
	{
	}
}
