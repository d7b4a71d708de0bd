/*
 * Base for actions keyed by item type; Hotspot.Wake indexes them by Item.
 */
using UnityEngine;

public abstract class ItemHotspotAction : HotspotAction
{
	public PublicConstants.ItemType Item;
}
