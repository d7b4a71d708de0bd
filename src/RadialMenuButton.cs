/*
 * Makes a button bounce its sprite and two background objects while hovered, then restore them.
 * Awake builds the shared iTween settings and records the starting scales. DoHover(true) shows the
 * backgrounds, records the current scales again and starts looping ScaleBy tweens. DoHover(false)
 * stops the tweens, puts the recorded scales back and hides the backgrounds.
 */
using UnityEngine;
using System.Collections;

public class RadialMenuButton : MonoBehaviour
{
	/// <summary>
	/// iTween options: scale by 1.5 on each axis over 0.25 seconds, ping-ponging so the bounce
	/// repeats until stopped.
	/// </summary>
	protected Hashtable BounceHashtable;
	protected Vector3 BG1Scale;
	protected Vector3 BG2Scale;
	protected Vector3 Scale;
	public GameObject Sprite;
	public GameObject BG1;
	public GameObject BG2;
	protected bool bMouseOver;
	protected bool bEnabled = true;

	public void Enable() {
		bEnabled = true;
	}

	public void Disable() {
		bEnabled = false;
		// Ends any bounce in progress so a disabled button is not left enlarged with its
		// backgrounds showing.
		if(bMouseOver) {
			DoHover (false);
		}
	}
	
	void EditorAwake() {
		BounceHashtable = new Hashtable();
		BounceHashtable.Add("amount", new Vector3(1.5f, 1.5f, 1.5f));
		BounceHashtable.Add("time", 0.25f);
		BounceHashtable.Add("easetype", iTween.EaseType.easeInOutBounce);
		BounceHashtable.Add("looptype", iTween.LoopType.pingPong);
	}
	
	void Awake()
	{
		BounceHashtable = new Hashtable();
		BounceHashtable.Add("amount", new Vector3(1.5f, 1.5f, 1.5f));
		BounceHashtable.Add("time", 0.25f);
		BounceHashtable.Add("easetype", iTween.EaseType.easeInOutBounce);
		BounceHashtable.Add("looptype", iTween.LoopType.pingPong);
		
		BG1Scale = BG1.transform.localScale;
		BG2Scale = BG2.transform.localScale;
		Scale = Sprite.transform.localScale;
	}
	
	protected void DoHover(bool bOver)
	{
		if(bOver) {
			NGUITools.SetActiveSelf(BG1.gameObject, true);
			NGUITools.SetActiveSelf(BG2.gameObject, true);
			
			BG1Scale = BG1.transform.localScale;
			BG2Scale = BG2.transform.localScale;
			Scale = Sprite.transform.localScale;
			
			iTween.ScaleBy (BG1.gameObject, BounceHashtable);
			iTween.ScaleBy (BG2.gameObject, BounceHashtable);
			iTween.ScaleBy (Sprite.gameObject, BounceHashtable);
		}
		else
		{
			// Tweens are stopped before restoring so a running tween cannot overwrite the restored
			// scales.
			iTween.Stop(BG1.gameObject);
			iTween.Stop(BG2.gameObject);
			iTween.Stop(Sprite.gameObject);
			
			BG1.transform.localScale = BG1Scale;
			BG2.transform.localScale = BG2Scale;
			Sprite.transform.localScale = Scale;
			
			NGUITools.SetActiveSelf(BG1.gameObject, false);
			NGUITools.SetActiveSelf(BG2.gameObject, false);
		}
	}
}
