/*
 * A Hotspot that also records which inventory item type it is.
 */
using UnityEngine;

public class ItemHotspot : Hotspot
{
    public PublicConstants.ItemType ThisItem;	
}
