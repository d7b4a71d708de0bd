/*
 * One save slot button in the load and save menu: a MenuWidget that holds its index, a position
 * snapshot and the visual parts it shows or hides. Clicks are handled by its LoadSaveGameItem,
 * which also receives IgnoreClicks and ResumeClicks. The widget's own Click, ControllerClick and
 * SetBackground do nothing.
 */
using UnityEngine;

public class LoadSaveGameButton : MenuWidget
{
	public UISprite Button;
	public UISprite HighlightButton;
	public UILabel Label1;
	public UILabel Label2;
	public UITexture Preview;
	
	public LoadSaveGameItem Item;
	
	/// <summary>
	/// Set through SetIndex by the owner; this class only stores it.
	/// </summary>
	protected int SaveIndex;
	
	protected Vector3 OldPos;
	
	//we need to store our original location, but only when the load/save menu opens
	//we need to do this because in certain cases the buttons wind up one slot off for some reason
	// I think in cases when we save multiple times we put a new file into the second position and end up with files in
	//1, 3, 4, 5, so it doesn't sort correctly or something
	
	public void SetOldPos()
	{
		// Overwrites the snapshot on each call; GetOldPos returns the last one, or the zero vector
		// if it was never set.
		OldPos = this.transform.localPosition;
	}
	
	public Vector3 GetOldPos()
	{
		return OldPos;
	}
	
	public int GetIndex()
	{
		return SaveIndex;
	}
	
	public void SetIndex(int iS)
	{
		SaveIndex = iS;
	}
	
	public override void Enable()
	{
		// SetActiveSelf changes only each object's own flag, so the button, labels, preview and
		// item are each set directly rather than relying on the parent.
		NGUITools.SetActiveSelf(this.gameObject, true);
		NGUITools.SetActiveSelf(Button.gameObject, true);
		NGUITools.SetActiveSelf(Label1.gameObject, true);
		NGUITools.SetActiveSelf(Label2.gameObject, true);
		NGUITools.SetActiveSelf(Preview.gameObject, true);
		NGUITools.SetActiveSelf(Item.gameObject, true);
	}
	
	public override void Disable()
	{
		NGUITools.SetActiveSelf(this.gameObject, false);
		NGUITools.SetActiveSelf(Button.gameObject, false);
		NGUITools.SetActiveSelf(Label1.gameObject, false);
		NGUITools.SetActiveSelf(Label2.gameObject, false);
		NGUITools.SetActiveSelf(Preview.gameObject, false);
		NGUITools.SetActiveSelf(Item.gameObject, false);
	}
	
	public override void SetBackground(bool b)
	{
	}
	
	public override void Click()
	{
	}
	
	public override void ControllerClick()
	{
	}
	
	public override void IgnoreClicks()
	{
		// Sets the inherited flag and gives Item the same state so its clicks stop too.
		bIgnoreClicks = true;
		Item.IgnoreClicks();
	}
	
	public override void ResumeClicks()
	{
		bIgnoreClicks = false;
		Item.ResumeClicks();
	}
	
	private void Enter()
	{
		if(!bIgnoreClicks)
		{
		}
	}

	private void Exit()
	{
		if(!bIgnoreClicks)
		{
		}
	}
}
