/*
 * Carries a moved item's type, belt item, and old and new slot indices, where -1 means unset.
 */
using UnityEngine;

public class MovingItem
{
	public PublicConstants.ItemType Item;
	public InventoryBeltItem BeltItem;
	public int OldSlot = -1;
	public int NewSlot = -1;
}
