/*
 * Pairs an item type with its 3D model and forwards show, hide, drop and pick-up calls to that
 * model.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour 
{
	public PublicConstants.ItemType ItemType ;
	
	public InventoryItem3D Item3D ;	
	
	
	
	
	public void Hide()
	{
		Item3D.Hide();
	}
	
	public void Show()
	{
		Item3D.Show();
	}
	
	public void Dropped()
	{
		Item3D.Dropped();
	}
	
	public void PickedUp()
	{
		Item3D.PickedUp();
	}
}
