/*
 * A menu widget that forwards clicks to one ControlTypeCallback and tags each with the input type.
 * OnClick reports Mouse and is skipped while the inherited bIgnoreClicks flag is set. Click and
 * ControllerClick report Controller and are not checked against that flag. Awake caches the
 * button, the child sprite and the sprite's starting scale. Hovering then starts a ping-pong
 * bounce on that sprite, and leaving stops it and puts the scale back.
 */
using static PublicConstants;
using System.Collections;
using UnityEngine;

public class DeluxeImageButton : MenuWidget
{
	protected UIImageButton Button;
	protected UISprite Sprite;
	protected ControlTypeCallback ClickedCallback;

	protected Vector3 OriginalScale;

	protected Hashtable ScaleBounceHashtable;

	/// <summary>
	/// Set at the end of Awake. OnHover does nothing before then, because Sprite and OriginalScale
	/// are not yet cached.
	/// </summary>
	protected bool bAwoken;

	private void Awake()
	{
		this.ScaleBounceHashtable = new Hashtable();
		this.ScaleBounceHashtable.Add("amount", new Vector3(1.25f, 1.25f, 1.25f));
		this.ScaleBounceHashtable.Add("time", 0.25f);
		this.ScaleBounceHashtable.Add("easetype", iTween.EaseType.easeInOutBounce);
		this.ScaleBounceHashtable.Add("looptype", iTween.LoopType.pingPong);
		this.Button = base.GetComponent<UIImageButton>();
		this.Sprite = base.GetComponentInChildren<UISprite>();
		this.OriginalScale = this.Sprite.transform.localScale;
		this.bAwoken = true;
	}

	public UIImageButton GetUIImageButton()
	{
		return this.Button;
	}

	public void SetClickedCallback(ControlTypeCallback CB)
	{
		this.ClickedCallback = CB;
	}

	public override void ControllerClick()
	{
		this.ClickedCallback(MainMenuSettings.LastInputType.Controller);
	}

	public override void SetBackground(bool b)
	{
	}

	public void FlashBackground()
	{
	}

	public void OnClick()
	{
		if (!this.bIgnoreClicks)
		{
			this.ClickedCallback(MainMenuSettings.LastInputType.Mouse);
		}
	}

	public override void Click()
	{
		this.ClickedCallback(MainMenuSettings.LastInputType.Controller);
	}

	public void OnHover(bool bOver)
	{
		if (this.bAwoken)
		{
			if (bOver)
			{
				iTween.ScaleBy(this.Sprite.gameObject, this.ScaleBounceHashtable);
			}
			else
			{
				iTween.Stop(this.Sprite.gameObject);
				this.Sprite.transform.localScale = this.OriginalScale;
			}
		}
	}

	public override void Enable()
	{
		NGUITools.SetActive(base.gameObject, true);
	}

	public void Disable()
	{
		NGUITools.SetActive(base.gameObject, false);
	}
}
