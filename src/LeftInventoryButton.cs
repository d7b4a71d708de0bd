/*
 * Forwards clicks to the InventoryPanel's LeftButtonClicked and asks that panel to bounce the
 * button on hover. When the hover ends it restores the scale captured in Awake. SetInventory must
 * be called before any click or hover.
 */
using UnityEngine;


public class LeftInventoryButton : MonoBehaviour 
{
	protected InventoryPanel Inventory;
	protected Vector3 RestoredScale;
	
	protected bool bEnabled = true;
	
	void Awake()
	{	
		RestoredScale = this.transform.localScale;
	}
	
	void OnClick()
	{
		if(bEnabled)
		{
			Inventory.LeftButtonClicked();	
		}
	}
	
	public void Enable()
	{
		bEnabled = true;	
	}
	
	/// <summary>
	/// Hover is ended before disabling, because OnHover does nothing once bEnabled is false.
	/// </summary>
	public void Disable()
	{
		OnHover(false);
		bEnabled = false;
	}
	
	public void OnHover(bool bOver)
	{
		if(bEnabled)
		{
			if(bOver)
			{
				//NGUI BOUNCE
				Inventory.BeginBouncingObject(this.gameObject);
			}
			else
			{
				Inventory.StopBouncingObject(this.gameObject, this.RestoredScale);
			}
		}
	}

	
	public void SetInventory(InventoryPanel P)
	{
		Inventory = P;
	}
}
