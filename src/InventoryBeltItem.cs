/*
 * Records a belt entry's item type and its scale at Awake for callers to read back.
 */
using UnityEngine;

public class InventoryBeltItem : MonoBehaviour 
{
	public PublicConstants.ItemType Item ;		
	
	protected Vector3 OriginalScale ;
	
	
	void Awake()
	{
		OriginalScale = transform.localScale ;
	}
	
	
	public Vector3 GetOriginalScale()
	{
		return OriginalScale;
	}
}
