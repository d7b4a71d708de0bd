using System;
using UnityEngine;

public class DontDestroyMe : MonoBehaviour
{
	public DontDestroyMe()
	{
	}

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
