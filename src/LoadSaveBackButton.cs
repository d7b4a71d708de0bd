/*
 * Back-style button for the load and save menu. It bounces and tints its label on hover and hands
 * clicks to a callback given to SetClickedCallback, which must be set before the first click.
 * IgnoreClicks stops both hover and click handling.
 */
using UnityEngine;
using System.Collections;

public class LoadSaveBackButton : MonoBehaviour 
{
	protected UIImageButton ImageButton;
	protected UISprite Sprite;
	protected UILabel Label;
	
	protected PublicConstants.ControlTypeCallback ClickedCallback;
	
	protected bool bIgnoreClicks;
	
	
	protected Hashtable HoverHashtable;
	protected Hashtable ColorHoverHashtable;
	public bool ChangeColor;
	public Color OverColor = Color.white;
	
	//hmmm iTween keeps scaling us down here...
	protected Vector3 OriginalScale;
	
	void Awake()
	{
		this.ImageButton = this.GetComponent<UIImageButton>();
		this.Sprite = this.GetComponentInChildren<UISprite>();
		this.Label = this.GetComponentInChildren<UILabel>();
		
		CreateHoverHashtables();
		
		// The label's scale is read here so every stop can write it back; ping-pong scaling would
		// otherwise leave it mid-bounce.
		OriginalScale = this.Label.transform.localScale;
	}
	
	private void CreateHoverHashtables()
	{	
		HoverHashtable = new Hashtable();
		// ScaleBy multiplies by 1.25 over 0.25 seconds and ping-pongs until stopped.
		HoverHashtable.Add("amount", new Vector3(1.25f, 1.25f, 1.25f));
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

	/// <summary>
	/// Resets color, bounce and scale before invoking the callback, always reporting mouse input.
	/// </summary>
	void OnClick()
	{
		if(!bIgnoreClicks)
		{
			Label.color = Color.white;
			iTween.Stop(Label.gameObject);
			Label.transform.localScale = OriginalScale;
			ClickedCallback(MainMenuSettings.LastInputType.Mouse);
		}
	}
	
	
	void OnHover(bool bOver)
	{
		// Hover is skipped while ignoring clicks; OverColor defaults to white, so the tint shows
		// only if it is changed.
		if(!bIgnoreClicks)
		{
			if(bOver)
			{
				Label.color = OverColor;
				iTween.ScaleBy(this.Label.gameObject, HoverHashtable);
			}
			else
			{
				Label.color = Color.white;
				iTween.Stop(this.Label.gameObject);
				Label.transform.localScale = OriginalScale;
			}
		}
	}
}
