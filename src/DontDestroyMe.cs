/*
 * Keeps the attached GameObject alive across scene loads once it awakens.
 */
using System;
using UnityEngine;

public class DontDestroyMe : MonoBehaviour
{
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
