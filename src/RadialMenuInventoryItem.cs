/*
 * Tags an object with an item type and keeps a scale vector that other code stores and reads back.
 */
using UnityEngine;

public class RadialMenuInventoryItem : MonoBehaviour
{
	public PublicConstants.ItemType Item;
	protected Vector3 Scale;
	
	public void SetScale(Vector3 S) {
		Scale = S;
	}
	
	public Vector3 GetScale() {
		return Scale;
	}
	
}
