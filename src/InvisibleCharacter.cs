/*
 * Registers a character with no visible body in the CharacterManager when the manager broadcasts
 * that it is taking registrations. A second registration under the same value throws, because the
 * map uses Dictionary.Add.
 */
using System;
using UnityEngine;

public class InvisibleCharacter : MonoBehaviour
{
	private void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.CharacterManagerTakingRegistrations, new Callback<bool>(this.RegisterWithCM));
	}

	private void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.CharacterManagerTakingRegistrations, new Callback<bool>(this.RegisterWithCM));
	}

	private void RegisterWithCM(bool b)
	{
		CharacterManager.GetInstance().RegisterCharacter(this);
	}

	public PublicConstants.Character Char;
}
