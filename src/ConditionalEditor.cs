/*
 * Offers a static selection lookup whose shown body always returns null.
 */
using UnityEngine;

public class ConditionalEditor
{
	#region Statics
	
	public static GameObject GetActiveSelection()
	{
		return null;
	}
	
	#endregion
}
