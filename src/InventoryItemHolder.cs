/*
 * One clickable inventory slot sprite that reports clicks and hover bounce requests to
 * InventoryPanel by its index. Init must run first to fetch the sprite and set the index and an
 * empty item. Hover state is kept even while disabled, so Enable can restart bouncing for a
 * pointer already over the slot. bBouncingHasBegun lets each hover send one begin and one stop
 * request.
 */
using UnityEngine;
using System.Collections;

public class InventoryItemHolder : MonoBehaviour {

	protected UISprite Sprite ;
	protected int Index ;

	protected PublicConstants.ItemType Item;
	protected bool bEnabled;

	protected bool bBouncingHasBegun ;
	
	protected bool bMouseOver;
	
		
	public void Init( int I )
	{
		Sprite = GetComponent< UISprite >();
		Index = I ;
		Item = PublicConstants.ItemType.None ;
	}
	
	public void Enable()
	{
		bEnabled = true ;
		
		if( bMouseOver )
		{
			OnHover( true );
		}
	}
	
	public void Disable()
	{
		// False as the second argument stops bouncing but keeps bMouseOver, so a later Enable
		// bounces again.
		OnHover( false, false );
		
		bEnabled = false ;
	}
	
	public PublicConstants.ItemType GetItem()
	{
		return Item ;
	}
	
	public void SetItem( PublicConstants.ItemType I )
	{
		Item = I ;
	}
	
	public UISprite GetSprite()
	{
		return Sprite;
	}
	
	public void OnClick()	
	{
		if( bEnabled && Item != PublicConstants.ItemType.None )
		{
			InventoryPanel.GetInstance().ItemHolderClicked( Index );
			bBouncingHasBegun = false ;
		}
	}	
	
	public void OnHover( bool bOver )
	{
		OnHover( bOver, true );
	}
	
	public bool IsMouseOver()
	{
		return bMouseOver ;
	}
	
	public void OnHover( bool bOver, bool MouseActuallyLeft )
	{
		if( MouseActuallyLeft )
		{
			bMouseOver = bOver ;
		}

		if( bEnabled && Item != PublicConstants.ItemType.None )
		{
			if( bOver )
			{
				BeginBouncing();				
			}
			else
			{
				StopBouncing();
			}
		}
	}
	
	public void BeginBouncingAgain()
	{
		StartCoroutine( BounceAgain() );
	}
	
	IEnumerator BounceAgain()
	{
		// Waits one frame before bouncing again.
		yield return 1 ;
		BeginBouncing();
	}
	
	void BeginBouncing()
	{
		if( !bBouncingHasBegun )
		{
			bBouncingHasBegun = true ;			
			InventoryPanel.GetInstance().BeginBouncingIndex( Index );
		}
	}
	
	void StopBouncing()
	{
		if( bBouncingHasBegun )
		{
			InventoryPanel.GetInstance().StopBouncingItem( Item );
			bBouncingHasBegun = false;
		}
	}
}
