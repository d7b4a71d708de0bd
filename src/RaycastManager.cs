/*
 * While active, each frame casts a ray up to 1000 units from the current camera through input
 * position 0 and keeps the latest hit. Other code reads it through the instance that Awake
 * registers.
 */
using UnityEngine;

public class RaycastManager : MonoBehaviour {

	static RaycastManager Instance;		

	private bool bHit;
	private RaycastHit LastHit;

	private bool bActive=true;

	public static RaycastManager GetInstance()
	{
		if(Instance == null)
		{
			Debug.Log("**WARNING** No RaycastManager present in the scene!");
		}
		return Instance;
	}

	public void Activate()
	{
		bActive=true;
	}

	public void Deactivate()
	{
		bActive=false;
	}

	// Use this for initialization
	void Awake () 
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(bActive!=true)
		{
			return;
		}

		Ray R = CameraManager.GetInstance().GetCurrentCamera().GetCamera().ScreenPointToRay(CrossPlatformInput.GetInputPosition(0));
		RaycastHit Hit;
		if(Physics.Raycast(R,out Hit,1000.0f))
		{
			bHit = true;
			LastHit = Hit;
		}
		else
		{
			bHit=false;
		}
	}

	public bool IsHit()
	{
		return bActive && bHit;
	}

	public Collider GetCollider()
	{
		// Still holds the last successful hit after later misses, so callers should check IsHit
		// first.
		return LastHit.collider;
	}

	public Vector3 GetHitPosition()
	{
		return LastHit.point;
	}
}
