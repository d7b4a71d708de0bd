/*
 * Scene-wide registry mapping character enum values to visible characters, invisible characters
 * and talking-head camera arrays. Awake sets the static instance and creates the maps. In play
 * mode, Start broadcasts a message that listening characters answer by registering themselves;
 * outside play mode it finds TalkingHeads objects directly. Saved-game loading and dialogue
 * skipping arrive as messages and are passed on to the registered characters. Registration uses
 * Dictionary.Add, so registering the same enum value twice throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
	/// <summary>
	/// Lets editor code run Awake and Start by hand. Outside play mode, Start takes the branch that
	/// registers each TalkingHeads object.
	/// </summary>
	public void EditorAwake()
	{
		this.Awake();
		this.Start();
	}

	/// <summary>
	/// Creates fresh maps, so calling it again, as GetInstance may, discards any earlier
	/// registrations.
	/// </summary>
	private void Awake()
	{
		CharacterManager.Instance = this;
		this.CharacterMap = new Dictionary<PublicConstants.Character, Character>();
		this.InvisibleCharacterMap = new Dictionary<PublicConstants.Character, InvisibleCharacter>();
		this.TalkingHeadsCamDictionary = new Dictionary<PublicConstants.Character, Camera[]>();
		if (CharacterManager.TestStream == null)
		{
			CharacterManager.TestStream = new WWW(Application.streamingAssetsPath + "/Test.bytes");
		}
	}

	private void Start()
	{
		if (!Application.isPlaying)
		{
			TalkingHeads[] array = UnityEngine.Object.FindObjectsOfType(typeof(TalkingHeads)) as TalkingHeads[];
			foreach (TalkingHeads talkingHeads in array)
			{
				talkingHeads.RegisterWithCM(true);
			}
			return;
		}
		Messenger<bool>.Broadcast(MessengerMessageType.CharacterManagerTakingRegistrations, true);
	}

	private void OnEnable()
	{
		Messenger<SaveGameData>.AddListener(MessengerMessageType.LoadSavedGameData, new Callback<SaveGameData>(this.LoadData));
		Messenger<float>.AddListener(MessengerMessageType.SkippingDialogue, new Callback<float>(this.OnDialogueSkipped));
	}

	private void OnDisable()
	{
		Messenger<SaveGameData>.RemoveListener(MessengerMessageType.LoadSavedGameData, new Callback<SaveGameData>(this.LoadData));
		Messenger<float>.RemoveListener(MessengerMessageType.SkippingDialogue, new Callback<float>(this.OnDialogueSkipped));
	}

	private void OnDialogueSkipped(float f)
	{
		foreach (Character character in this.CharacterMap.Values)
		{
			character.OnDialogueSkipped(f);
		}
	}

	/// <summary>
	/// Names are parsed with Enum.Parse, which throws for a name outside the enum. Saved characters
	/// that are not registered are skipped.
	/// </summary>
	public void LoadData(SaveGameData D)
	{
		List<CharacterSaveGameData> characterData = D.GetCharacterData();
		foreach (CharacterSaveGameData characterSaveGameData in characterData)
		{
			PublicConstants.Character key = (PublicConstants.Character)Enum.Parse(typeof(PublicConstants.Character), characterSaveGameData.Name);
			Character character;
			if (this.CharacterMap.TryGetValue(key, out character))
			{
				PlayerCharacter playerCharacter = character.GetPlayerCharacter();
				character.transform.position = characterSaveGameData.Position;
				character.transform.rotation = characterSaveGameData.Rotation;
				// An empty saved idle name keeps the character's current one.
				if (characterSaveGameData.IdleAnimName != string.Empty)
				{
					character.IdleAnimName = characterSaveGameData.IdleAnimName;
				}
				character.GetAgent().enabled = characterSaveGameData.bAgentEnabled;
				// The position is applied both to the transform and through SetTruePosition. Later
				// calls stop the character from searching for its starting point or nearest
				// entrance, which would move it off the restored spot.
				character.SetTruePosition(characterSaveGameData.Position);
				if (playerCharacter != null)
				{
					Debug.LogWarning(playerCharacter + ":: is being told not to find his nearest entrance!");
					playerCharacter.DoNotFindNearestEntrance();
				}
				if (characterSaveGameData.bLockedDown)
				{
					character.Lockdown();
				}
				character.DoNotFindStartingPoint();
			}
		}
	}

	/// <summary>
	/// If no instance is set yet, finds one in the scene and runs its Awake to build its maps.
	/// Returns null if none exists.
	/// </summary>
	public static CharacterManager GetInstance()
	{
		if (CharacterManager.Instance == null)
		{
			Debug.Log("**WARNING** No CharacterManager in scene");
			CharacterManager.Instance = (UnityEngine.Object.FindObjectOfType(typeof(CharacterManager)) as CharacterManager);
			if (CharacterManager.Instance != null)
			{
				CharacterManager.Instance.Awake();
			}
		}
		return CharacterManager.Instance;
	}

	public void RegisterCharacter(InvisibleCharacter C)
	{
		this.InvisibleCharacterMap.Add(C.Char, C);
	}

	public void RegisterCharacter(Character C)
	{
		this.CharacterMap.Add(C.Char, C);
	}

	public void RegisterTalkingHeadCams(PublicConstants.Character C, Camera[] H)
	{
		this.TalkingHeadsCamDictionary.Add(C, H);
	}

	public Dictionary<PublicConstants.Character, Camera[]>.ValueCollection GetTalkingHeadsCameraValues()
	{
		return this.TalkingHeadsCamDictionary.Values;
	}

	public bool GetTalkingHeadsCamera(PublicConstants.Character C, out Camera Ca)
	{
		return this.GetTalkingHeadsCamera(C, 0, out Ca);
	}

	/// <summary>
	/// HeadCam must be a valid index into the stored array, or the lookup throws. When the
	/// character has no entry, Ca is null and the method returns false.
	/// </summary>
	public bool GetTalkingHeadsCamera(PublicConstants.Character C, int HeadCam, out Camera Ca)
	{
		Camera[] Cameras;
		bool bFound = this.TalkingHeadsCamDictionary.TryGetValue(C, out Cameras);
		Ca = (bFound ? Cameras[HeadCam] : null);
		return bFound;
	}

	public List<Character> GetAllCharacters()
	{
		// Returns a new list, so callers can change it without affecting the map.
		List<Character> list = new List<Character>();
		foreach (Character item in this.CharacterMap.Values)
		{
			list.Add(item);
		}
		return list;
	}

	public Character GetCharacter(PublicConstants.Character C)
	{
		Character result;
		if (this.CharacterMap.TryGetValue(C, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Unlike GetCharacter, this logs a warning when the character is missing.
	/// </summary>
	public InvisibleCharacter GetInvisibleCharacter(PublicConstants.Character C)
	{
		InvisibleCharacter result;
		if (this.InvisibleCharacterMap.TryGetValue(C, out result))
		{
			return result;
		}
		Debug.LogWarning("Could not find InvisibleCharacter: " + C);
		return null;
	}

	private static CharacterManager Instance;

	private static WWW TestStream;

	protected Dictionary<PublicConstants.Character, Character> CharacterMap;

	protected Dictionary<PublicConstants.Character, InvisibleCharacter> InvisibleCharacterMap;

	protected Dictionary<PublicConstants.Character, Camera[]> TalkingHeadsCamDictionary;
}
