/*
 * An up or down arrow for the save list that forwards mouse clicks to the ClickedCallback set by
 * its owner. IgnoreClicks and ResumeClicks toggle a flag that suppresses both the callback and the
 * hover effect, so the arrow is frozen while the panel waits on the disk. Hovering scales the
 * child sprite by 1.5 in a ping-pong loop. Leaving stops the tween and restores the scale cached
 * in Awake.
 */
using static PublicConstants;
using System.Collections;
using UnityEngine;

public class LoadSaveUpDownButton : MonoBehaviour
{
	protected UIImageButton ImageButton;
	protected UISprite Sprite;
	protected ControlTypeCallback ClickedCallback;

	protected bool bIgnoreClicks;

	protected Hashtable HoverHashtable;
	protected Hashtable ColorHoverHashtable;

	protected Vector3 OriginalScale;

	private void Awake()
	{
		this.ImageButton = base.GetComponent<UIImageButton>();
		this.Sprite = base.GetComponentInChildren<UISprite>();
		this.CreateHoverHashtables();
		this.OriginalScale = this.Sprite.transform.localScale;
	}

	private void CreateHoverHashtables()
	{
		this.HoverHashtable = new Hashtable();
		this.HoverHashtable.Add("amount", new Vector3(1.5f, 1.5f, 1.5f));
		this.HoverHashtable.Add("time", 0.25f);
		this.HoverHashtable.Add("easetype", iTween.EaseType.easeInOutBounce);
		this.HoverHashtable.Add("looptype", iTween.LoopType.pingPong);
	}

	public void Enable()
	{
		NGUITools.SetActive(base.gameObject, true);
	}

	public void Disable()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	public void IgnoreClicks()
	{
		this.bIgnoreClicks = true;
	}

	public void ResumeClicks()
	{
		this.bIgnoreClicks = false;
	}

	public void SetClickedCallback(ControlTypeCallback CB)
	{
		this.ClickedCallback = CB;
	}

	/// <summary>
	/// Only mouse input reaches this path, so it reports Mouse.
	/// </summary>
	private void OnClick()
	{
		if (!this.bIgnoreClicks)
		{
			this.ClickedCallback(MainMenuSettings.LastInputType.Mouse);
		}
	}

	private void OnHover(bool bOver)
	{
		if (!this.bIgnoreClicks)
		{
			if (bOver)
			{
				iTween.ScaleBy(this.Sprite.gameObject, this.HoverHashtable);
			}
			else
			{
				iTween.Stop(this.Sprite.gameObject);
				this.Sprite.transform.localScale = this.OriginalScale;
			}
		}
	}
}
