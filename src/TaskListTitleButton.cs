/*
 * Task title that wraps a MenuButton and animates two background sprites: on hover they grow from
 * zero scale and rock in opposite directions, and on exit they shrink to zero and are deactivated
 * by HideBackgrounds once that tween completes. Selecting shows both backgrounds at rest and stops
 * their tweens, and while selected, hover enter and exit do nothing. SetClickedCallback routes the
 * MenuButton's click, enter and exit to this widget and stores the callback that Click and
 * ControllerClick call with the input type.
 */
using UnityEngine;
using System.Collections;


public class TaskListTitleButton : MenuWidget
{
	public MenuButton Button;
	public UISprite Background1;
	public UISprite Background2;
	
	protected PublicConstants.ControlTypeCallback Callback;
	
	/// <summary>
	/// Tween settings built once in Awake and reused on every hover and exit.
	/// </summary>
	protected Hashtable Spin1Hashtable;
	protected Hashtable Spin2Hashtable;
	protected Hashtable ScaleUpHashtable;
	protected Hashtable ScaleDownHashtable;
	
	/// <summary>
	/// Resting transforms captured in Awake; Exit restores the rotations and Enter and SetSelected
	/// restore the scales, since the scale tweens move from or to zero.
	/// </summary>
	protected Vector3 OriginalBGRotation1;
	protected Vector3 OriginalBGRotation2;
	protected Vector3 OriginalBGScale1;
	protected Vector3 OriginalBGScale2;
	
	
	/// <summary>
	/// Guards Enter and Exit until Awake has stored the transforms and built the hashtables they
	/// use.
	/// </summary>
	bool bWoken = false;
	bool bSelected = false;

	public void Awake()
	{
		OriginalBGRotation1 = Background1.transform.localEulerAngles;
		OriginalBGRotation2 = Background2.transform.localEulerAngles;
		OriginalBGScale1 = Background1.transform.localScale;
		OriginalBGScale2 = Background2.transform.localScale;
		
		CreateHashtables();

		bWoken = true;
		
		// Starts an unselected title with its backgrounds shrinking to hidden.
		Exit();
	}

	
	public void SetSelected(bool bS)
	{
		SetSelected(bS, false);
	}
	
	/// <summary>
	/// bSelected is set before Exit runs, so deselecting lets Exit shrink the backgrounds while
	/// selecting bypasses it.
	/// </summary>
	public void SetSelected(bool bS, bool InitialSetup)
	{
		bSelected = bS;
		
		if( bSelected )
		{
			NGUITools.SetActive(Background1.gameObject, true);
			NGUITools.SetActive(Background2.gameObject, true);
			
			Background1.transform.localScale = OriginalBGScale1;
			// A selected title shows its backgrounds at zero local rotation, not at the stored
			// original rotation.
			Background1.transform.localRotation = Quaternion.identity;
			
			Background2.transform.localScale = OriginalBGScale2;
			Background2.transform.localRotation = Quaternion.identity;

			// Stopping after the reset also halts a running shrink, so its HideBackgrounds
			// completion cannot hide a selected title's backgrounds.
			iTween.Stop(Background1.gameObject);
			iTween.Stop(Background2.gameObject);
		}
		else
		{
			Exit();
		}
	}

	private void CreateHashtables()
	{
		Spin1Hashtable = new Hashtable();
		Spin1Hashtable.Add("amount", new Vector3(0f, 0f, -0.028f));
		Spin1Hashtable.Add("time", 0.25f);
		Spin1Hashtable.Add("easetype", iTween.EaseType.easeInOutCirc);
		Spin1Hashtable.Add("looptype", iTween.LoopType.pingPong);
		
		Spin2Hashtable = new Hashtable();
		Spin2Hashtable.Add("amount", new Vector3(0f, 0f, 0.028f));
		Spin2Hashtable.Add("time", 0.25f);
		Spin2Hashtable.Add("easetype", iTween.EaseType.easeInOutCirc);
		Spin2Hashtable.Add("looptype", iTween.LoopType.pingPong);
		
		ScaleUpHashtable = new Hashtable();
		// Used with ScaleFrom, so zero is the starting scale and the sprite grows back to its
		// current scale.
		ScaleUpHashtable.Add("scale", Vector3.zero);
		ScaleUpHashtable.Add("time", 0.25f);
		ScaleUpHashtable.Add("easetype", iTween.EaseType.easeOutCirc);
		ScaleUpHashtable.Add("looptype", iTween.LoopType.none);
		
		ScaleDownHashtable = new Hashtable();
		// Used with ScaleTo, so zero is the final scale.
		ScaleDownHashtable.Add("scale", Vector3.zero);
		ScaleDownHashtable.Add("time", 0.25f);
		ScaleDownHashtable.Add("easetype", iTween.EaseType.easeInCirc);
		ScaleDownHashtable.Add("looptype", iTween.LoopType.none);
		// HideBackgrounds runs on this object once the shrink finishes.
		ScaleDownHashtable.Add("oncomplete", "HideBackgrounds");
		ScaleDownHashtable.Add("oncompletetarget", gameObject);
	}
	
	public void SetClickedCallback(PublicConstants.ControlTypeCallback CB)
	{
		Callback = CB;
		// The inner button's click, enter and exit go to this widget; Exit then resets the
		// backgrounds.
		Button.SetClickedCallback(Click);
		Button.SetEnterCallback(Enter);
		Button.SetExitCallback(Exit);
		
		Exit();
	}

	
	public override void SetBackground(bool b)
	{
		NGUITools.SetActiveSelf(Background1.gameObject, b);
		NGUITools.SetActiveSelf(Background2.gameObject, b);
	}
	
	
	public void SetCaption(string C)
	{
		Button.SetCaption(C);
	}

	/// <summary>
	/// Shows the widget and its button with both backgrounds off; Exit then resets the rotations
	/// and, when unselected, starts the shrink.
	/// </summary>
	public override void Enable()
	{
		NGUITools.SetActiveSelf(gameObject, true);
		NGUITools.SetActiveSelf(Button.gameObject, true);

		NGUITools.SetActiveSelf(Background1.gameObject, false);
		NGUITools.SetActiveSelf(Background2.gameObject, false);
		
		if( Background1 != null && Background2 != null )
			Exit();
	}
	
	public override void Disable()
	{
		NGUITools.SetActiveSelf(gameObject, false);
		NGUITools.SetActiveSelf(Button.gameObject, false);
		NGUITools.SetActiveSelf(Background1.gameObject, false);
		NGUITools.SetActiveSelf(Background2.gameObject, false);
	}
	
	/// <summary>
	/// On hover over an unselected title, backgrounds reappear at original scale, rock with
	/// ping-pong rotations in opposite directions and grow from zero.
	/// </summary>
	void Enter()
	{
		if( bWoken && !bSelected )
		{
			NGUITools.SetActive(Background1.gameObject, true);
			NGUITools.SetActive(Background2.gameObject, true);

			Background1.transform.localScale = OriginalBGScale1;
			Background2.transform.localScale = OriginalBGScale2;

			iTween.RotateBy(Background1.gameObject, Spin1Hashtable);
			iTween.RotateBy(Background2.gameObject, Spin2Hashtable);
			iTween.ScaleFrom(Background1.gameObject, ScaleUpHashtable);
			iTween.ScaleFrom(Background2.gameObject, ScaleUpHashtable);	
		}
	}
	
	/// <summary>
	/// Resets the rotations, stops the rocking tweens and shrinks both backgrounds to zero.
	/// </summary>
	public void Exit()
	{
		if( bWoken && !bSelected )
		{
			Background1.transform.localEulerAngles = OriginalBGRotation1;
			Background2.transform.localEulerAngles = OriginalBGRotation2;
			iTween.Stop(Background1.gameObject);
			iTween.Stop(Background2.gameObject);
			iTween.ScaleTo(Background1.gameObject, ScaleDownHashtable);
			iTween.ScaleTo(Background2.gameObject, ScaleDownHashtable);
		}
	}
	
	
	void HideBackgrounds()
	{
		NGUITools.SetActive(Background1.gameObject, false);
		NGUITools.SetActive(Background2.gameObject, false);
	}
	
	
	/// <summary>
	/// Callback must have been set through SetClickedCallback before a click arrives.
	/// </summary>
	public override void Click()
	{
		Callback(MainMenuSettings.LastInputType.Mouse);
	}
	
	
	public override void ControllerClick()
	{
		Callback(MainMenuSettings.LastInputType.Controller);
	}
}
