/*
 * Delete button for load and save slots. It bounces its child sprite by 1.5 on hover and passes
 * clicks to a callback that must be set before a click. IgnoreClicks also disables the
 * UIImageButton, and ResumeClicks re-enables it and restarts the bounce if the pointer is still
 * over it.
 */
using UnityEngine;
using System.Collections;

public class LoadSaveDeleteButton : MonoBehaviour 
{
	protected UIImageButton ImageButton;
	protected UISprite Sprite;
	
	protected PublicConstants.ControlTypeCallback ClickedCallback;
	
	protected bool bIgnoreClicks;
	
	protected Hashtable HoverHashtable;
	
	protected Vector3 OriginalScale;
	
	/// <summary>
	/// Updated on every hover, even while ignoring clicks, so ResumeClicks knows whether to restart
	/// the bounce.
	/// </summary>
	protected bool bHover;
	
	void Awake()
	{
		this.ImageButton = this.GetComponent<UIImageButton>();
		this.Sprite = this.GetComponentInChildren<UISprite>();
		
		CreateHoverHashtables();
		
		// The sprite's scale from Awake is written back whenever the bounce stops on exit.
		OriginalScale = this.Sprite.transform.localScale;
	}
	
	private void CreateHoverHashtables()
	{	
		HoverHashtable = new Hashtable();
		HoverHashtable.Add("amount", new Vector3(1.5f, 1.5f, 1.5f));
    	HoverHashtable.Add("time", 0.25f);
		HoverHashtable.Add("easetype", iTween.EaseType.easeInOutBounce);
		HoverHashtable.Add("looptype", iTween.LoopType.pingPong);
	}
	
	public void Enable()
	{
		NGUITools.SetActive(this.gameObject, true);
	}
	
	public void Disable()
	{
		NGUITools.SetActive(this.gameObject, false);
		// Stops a running bounce as the button is hidden.
		iTween.Stop(this.Sprite.gameObject);
	}
	
	public void IgnoreClicks()
	{
		bIgnoreClicks = true;
		ImageButton.isEnabled = false;
	}
	
	public void ResumeClicks()
	{
		bIgnoreClicks = false;
		ImageButton.isEnabled = true;
		if(bHover)
		{
			OnHover(true);
		}
	}
	
	public void SetClickedCallback(PublicConstants.ControlTypeCallback CB)
	{
		ClickedCallback = CB;	
	}

	void OnClick()
	{
		if(!bIgnoreClicks)
		{
			// The bounce is stopped before the callback runs; the callback always reports mouse
			// input.
			iTween.Stop(this.Sprite.gameObject);
			ClickedCallback(MainMenuSettings.LastInputType.Mouse);
		}
	}
	
	
	void OnHover(bool bOver)
	{
		bHover = bOver;
		if(!bIgnoreClicks)
		{
			if(bOver)
			{
				iTween.ScaleBy(this.Sprite.gameObject, HoverHashtable);
			}
			else
			{
				iTween.Stop(this.Sprite.gameObject);
				Sprite.transform.localScale = OriginalScale;
			}
		}
	}
}
