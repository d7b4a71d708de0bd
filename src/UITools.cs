/*
 * Walks a GameObject's hierarchy and calls SetActiveSelf on each node: parent before children when
 * activating, children before parent when deactivating.
 */
using UnityEngine;


public class UITools : MonoBehaviour
{
	public static void SetActive(GameObject go, bool state)
	{
		if (state)
		{
			Activate(go.transform);
		}
		else
		{
			Deactivate(go.transform);
		}
	}


	private static void Activate(Transform t)
	{
		SetActiveSelf(t.gameObject, true);
		
		// The child count is read once, before the loop starts.
		for(int i = 0, B = t.GetChildCount(); i < B; i++)
		{
			Transform child = t.GetChild(i);
			Activate(child);
		}
	}


	private static void Deactivate(Transform t)
	{
		for(int i = 0, B = t.GetChildCount(); i < B; i++)
		{
			Transform child = t.GetChild(i);
			Deactivate(child);
		}

		SetActiveSelf(t.gameObject, false);
	}


	public static void SetActiveSelf(GameObject go, bool state)
	{
	}
}
