/*
 * Keeps a scene-wide registry of item hotspots and lets a controller player cycle through them.
 * Awake stores the singleton, wakes each hotspot in the Inspector array and maps it by item type
 * for GetHotspot. While the control type last announced through Messenger is Controller, the
 * hotspots button re-ranks every hotspot by relevancy to the player's position and facing and
 * highlights the next one. The action button then operates whichever hotspot is highlighted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalHotspotManager : MonoBehaviour
{
	protected static GlobalHotspotManager Instance ;

	public ItemHotspot[] Hotspots ;

	protected int NextHotspot ;

	protected Hotspot HighlightedHotspot ;
	
	protected ProfileManager.ControlType Controls ;
	
	protected Dictionary< PublicConstants.ItemType, Hotspot > HotspotMap ;

	void OnEnable()
	{
		Messenger<ProfileManager.ControlType>.AddListener( MessengerMessageType.NewControlMethodSet, NewControlsSet ) ;
	}

	void OnDisable()
	{
		Messenger<ProfileManager.ControlType>.RemoveListener( MessengerMessageType.NewControlMethodSet, NewControlsSet ) ;
	}
	
	void Awake()
	{
		Instance = this ;
	
		HotspotMap = new Dictionary< PublicConstants.ItemType, Hotspot >();
		foreach ( ItemHotspot H in Hotspots )
		{
			H.Wake();
			// Dictionary.Add throws on a duplicate key, so two hotspots sharing the same ThisItem
			// stop Awake at the second one.
			HotspotMap.Add( H.ThisItem, H ) ;
		}
	}
	
	public Hotspot GetHotspot( PublicConstants.ItemType I )
	{
		Hotspot H ;
		if ( HotspotMap.TryGetValue( I, out H ) )
		{
			return H ;
		}
		
		return null ;
	}

	public static GlobalHotspotManager GetInstance()
	{
		return Instance ;
	}
	
	void NewControlsSet( ProfileManager.ControlType C )
	{
		Controls = C ;
	}
	
	/// <summary>
	/// NextHotspot is not reset when the array is re-sorted, so it steps through positions rather
	/// than through fixed hotspots. With three hotspots it goes 0, 1, 2, 0.
	/// </summary>
	void FindNextHotspot()
	{
		HighlightedHotspot = Hotspots[ NextHotspot ] ;
		HotspotPanel.GetInstance().UserSelects( HighlightedHotspot ) ;
		NextHotspot ++ ;
		if ( NextHotspot > Hotspots.Length -1 ) NextHotspot = 0 ;
	}

	void Update()
	{
		if ( Controls == ProfileManager.ControlType.Controller )
		{
			if ( CrossPlatformInput.HitHotspotsButton() )
			{
				RecalculateNearestHotspots() ;
				FindNextHotspot();
			}
			
			if ( CrossPlatformInput.ActionButtonHit() && HighlightedHotspot != null )
			{
				HighlightedHotspot.Operate() ;
			}
		}
	}
	
	void RecalculateNearestHotspots()
	{
		PlayerCharacter P = PlayerCharacter.GetCurrent() ;
		Vector3 PlayerPosition = P.transform.position ;
		Vector3 PlayerForward = P.transform.forward ;
		
		foreach ( Hotspot H in Hotspots )
		{
			H.CalculatePlayerRelevancy( PlayerPosition, PlayerForward ) ;
		}

		Array.Sort( Hotspots, delegate (Hotspot H1, Hotspot H2) 
		{
			// Comparing H2 against H1 sorts in descending order, so the most relevant hotspot ends
			// up at index 0.
			return H2.GetRelevancy().CompareTo(H1.GetRelevancy());
		} 
		); 
		
		foreach ( Hotspot H in Hotspots )
		{
			Debug.Log( "Hotspot:" + H.gameObject.name ) ;
		}
	}
}
