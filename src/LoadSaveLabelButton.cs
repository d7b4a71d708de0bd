/*
 * Label button for the load and save menu. It bounces its child sprite by 1.5 on hover and
 * forwards clicks, reported as mouse input, to a callback given to SetClickedCallback.
 * IgnoreClicks blocks both hover and click, and the callback must be set before a click.
 */
using UnityEngine;
using System.Collections;

public class LoadSaveLabelButton : MonoBehaviour 
{
	protected UIImageButton ImageButton;
	protected UISprite Sprite;
	
	protected PublicConstants.ControlTypeCallback ClickedCallback;
	
	protected bool bIgnoreClicks;
	
	protected Hashtable HoverHashtable;
	
	protected Vector3 OriginalScale;
	
	void Awake()
	{
		this.ImageButton = this.GetComponent<UIImageButton>();
		this.Sprite = this.GetComponentInChildren<UISprite>();
		
		CreateHoverHashtables();
		
		OriginalScale = this.Sprite.transform.localScale;
	}
	
	private void CreateHoverHashtables()
	{	
		HoverHashtable = new Hashtable();
		// ScaleBy multiplies by 1.5 over 0.25 seconds, ping-ponging until stopped.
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
	}
	
	public void IgnoreClicks()
	{
		bIgnoreClicks = true;
	}
	
	public void ResumeClicks()
	{
		bIgnoreClicks = false;
	}
	
	public void SetClickedCallback(PublicConstants.ControlTypeCallback CB)
	{
		ClickedCallback = CB;	
	}

	void OnClick()
	{
		if(!bIgnoreClicks)
		{
			ClickedCallback(MainMenuSettings.LastInputType.Mouse);
		}
	}
	
	
	void OnHover(bool bOver)
	{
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
