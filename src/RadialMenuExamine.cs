/*
 * A radial menu button that, when pressed while enabled, ends its bounce and calls TriggerExamine
 * on the panel passed to SetMenu.
 */
using UnityEngine;

public class RadialMenuExamine : RadialMenuButton
{
	protected RadialMenuPanel RadialMenu;
		
	public void SetMenu(RadialMenuPanel P)
	{
		RadialMenu = P;
	}
	
	void OnPress(bool IsDown)
	{
		if(bEnabled && IsDown) {
			DoHover(false);
			RadialMenu.TriggerExamine();
		}
	}
	
	void OnHover(bool IsOver)
	{
		bMouseOver = IsOver;
		if(bEnabled) {
			DoHover(IsOver);
		}
	}
}
