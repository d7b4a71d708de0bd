// Stand-in for NGUI's NGUITools: plain, written from this project's callers.
using UnityEngine;

public static class NGUITools
{
	// Activating turns on the object and every object below it; deactivating turns off the object
	// only, so its children keep their own flags.
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
		if (state)
			foreach (Transform child in go.transform)
				SetActive(child.gameObject, true);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
