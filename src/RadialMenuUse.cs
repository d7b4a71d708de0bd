/*
 * Radial menu button that, when enabled and pressed, drops its hover highlight and makes the panel
 * given to SetMenu trigger use.
 */
using UnityEngine;


public class RadialMenuUse : RadialMenuButton
{
	protected RadialMenuPanel RadialMenu;


	public RadialMenuUse()
	{}

	
	/// <summary>
	/// Must be called before any press, since OnPress calls the stored panel.
	/// </summary>
	public void SetMenu(RadialMenuPanel P)
	{
		RadialMenu = P;	
	}

	
	private void OnPress(bool IsDown)
	{
		if( bEnabled && IsDown )
		{
			DoHover(false);
			RadialMenu.TriggerUse();
		}
	}


	private void OnHover(bool IsOver)
	{
		bMouseOver = IsOver;
		
		if( bEnabled )
		{
			DoHover(IsOver);	
		}
	}
}
