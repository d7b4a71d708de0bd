/*
 * Coordinates the scene's hotspots. Awake wakes every hotspot listed in the inspector and indexes
 * them by GameObject name. Hover enter and exit broadcasts keep HighlightedHotspot current, which
 * Hotspot.DisableHotspot and the controller action button rely on. Under controller input, one
 * button re-sorts hotspots by relevancy to the player and steps through them, and another operates
 * the selected one. The Space key broadcasts a flash request to all hotspots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HotspotManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; GetInstance returns null before that.
	/// </summary>
	protected static HotspotManager Instance;

	/// <summary>
	/// Assigned in the inspector; RecalculateNearestHotspots sorts it in place, so its order
	/// changes at runtime.
	/// </summary>
	public Hotspot[] Hotspots;
	/// <summary>
	/// Index FindNextHotspot selects next; it is not reset when the array is re-sorted.
	/// </summary>
	protected int NextHotspot;
	protected Hotspot HighlightedHotspot;
	protected ProfileManager.ControlType Controls;
	protected Dictionary<string, Hotspot> HotspotMap;
	protected AudioSource ClickSound;
	
	private void OnEnable()
	{
		Messenger<ProfileManager.ControlType>.AddListener(MessengerMessageType.NewControlMethodSet, NewControlsSet);
        Messenger<Hotspot>.AddListener(MessengerMessageType.MouseEntersHotspot, OnEnterHotspot);
        Messenger<Hotspot>.AddListener(MessengerMessageType.MouseExitsHotspot, OnExitHotspot);
        Messenger<string>.AddListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
        Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneSetupEnd);
	}


	private void OnDisable()
	{
		Messenger<ProfileManager.ControlType>.RemoveListener(MessengerMessageType.NewControlMethodSet, NewControlsSet);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.MouseEntersHotspot, OnEnterHotspot);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.MouseExitsHotspot, OnExitHotspot);
        Messenger<string>.RemoveListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
        Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneSetupEnd);
	}

    private void OnSceneSetupEnd(bool b)
    {
        // Until this message arrives, ClickSound is null and Click stays silent.
        ClickSound = AudioManager.GetInstance().GetLevelEffect("Click");
    }
	
	public void Click()
	{
		if (ClickSound != null)
		{
			AudioManager.GetInstance().PlayEffect(ClickSound, 0.5f);
		}
		
	}
	
    private void OnLevelLoad(string L)
    {
        if (HighlightedHotspot != null)
        {
            // The broadcast also reaches OnExitHotspot and any other listeners, so they see the
            // hover end before the level changes.
            Messenger<Hotspot>.Broadcast(MessengerMessageType.MouseExitsHotspot, HighlightedHotspot);
            HighlightedHotspot = null;
        }
    }

	private void OnEnterHotspot(Hotspot H)
	{
		HighlightedHotspot = H;	
	}
	
	private void OnExitHotspot(Hotspot H)
	{
		HighlightedHotspot = null;	
	}

	private void Awake()
	{
		Instance = this;
        HotspotMap = new Dictionary<string, Hotspot>();
        
        // We may disable any Hotspot in the Wake() below so static lists of hotspots should not use Static::Awake() because that fires before
        // all Awake()s have been called
		
        foreach(Hotspot H in Hotspots)
		{
            H.Wake();
            // Duplicate GameObject names overwrite, so GetHotspot returns the last one listed.
            HotspotMap[H.gameObject.name] = H;
        }
	}
	
	// For InventoryActionEvent
	public Hotspot GetHotspot(string Name)
	{
		Hotspot H = null;
		if (HotspotMap.TryGetValue(Name, out H) == true)
		{
			return H;
		}
		return null;
	}
	
	public static HotspotManager GetInstance()
	{
		return Instance;	
	}
	
	public Hotspot GetHighlightedHotspot()
	{
		return HighlightedHotspot;	
	}

	private void NewControlsSet(ProfileManager.ControlType C)
	{
		Controls = C;
	}
	
	private void FindNextHotspot()
	{
		// Selects in array order and wraps around: with 3 hotspots, successive presses pick
		// indices 0, 1, 2, 0. HighlightedHotspot is set directly, without a MouseEntersHotspot
		// broadcast.
		HighlightedHotspot = Hotspots[NextHotspot];
		HotspotPanel.GetInstance().UserSelects(HighlightedHotspot);
		
		NextHotspot++;
		if (NextHotspot > Hotspots.Length-1)
		{
			NextHotspot = 0;
		}
	}

	private void AllHotspots_LookAtMe()
	{
		Messenger<bool>.Broadcast(MessengerMessageType.AllHotspotsLookAtMe, true);
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Space))
		{
			AllHotspots_LookAtMe();
		}

		if (Controls == ProfileManager.ControlType.Controller)
		{
			if (CrossPlatformInput.HitHotspotsButton())
			{
				RecalculateNearestHotspots();
				FindNextHotspot();
			}
			// Operates the hovered or controller-selected hotspot, if there is one.
			if (CrossPlatformInput.ActionButtonHit())
			{
				if (HighlightedHotspot != null)
				{
					HighlightedHotspot.Operate();
				}
			}
		}
	}

	private void RecalculateNearestHotspots()
	{
		PlayerCharacter Player = PlayerCharacter.GetCurrent();
		Vector3 PlayerPos = Player.transform.position;
		Vector3 PlayerForward = Player.transform.forward;

		foreach(Hotspot H in Hotspots)
		{
			H.CalculatePlayerRelevancy(PlayerPos, PlayerForward);
		}

		// Sorts descending: comparing H2 to H1 puts the most relevant hotspot at index 0.
		Array.Sort<Hotspot>(Hotspots, (Hotspot H1, Hotspot H2) => H2.GetRelevancy().CompareTo(H1.GetRelevancy()));

		foreach(Hotspot H in Hotspots)
		{
			Debug.Log("Hotspot:" + H.gameObject.name);
		}
	}
}
