/*
 * Forwards hover and click events to the panel set by SetRadialMenuPanel while enabled, and tracks
 * hover for IsOver.
 */
using UnityEngine;

public class RadialMenuItemButton : MonoBehaviour
{
	private RadialMenuPanel Panel;
	/// <summary>
	/// Starts false, so the button ignores input until Enable is called.
	/// </summary>
	protected bool bEnabled;
	protected bool bOver;
	
	public bool IsOver () 
	{
		return bOver;
	}
	
	public void Enable() {
		bEnabled = true;
	}
	
	public void Disable() {
		bEnabled = false;
	}
	
	public void SetRadialMenuPanel(RadialMenuPanel P) {
		Panel = P;
	}
	
	void OnClick() {
		if(bEnabled) {
			// Hover is cleared on the panel before the click is handled.
			Panel.ItemOnHover(false);
			Panel.ItemOnClick();
		}
	}
	
	void OnHover(bool bO) {
		// Recorded even while disabled, so IsOver stays accurate.
		bOver = bO;
		if(bEnabled) {
			Panel.ItemOnHover(bO);
		}
	}
}
