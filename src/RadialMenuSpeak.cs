/*
 * Radial menu button that, when enabled and pressed, drops its hover highlight and makes the panel
 * given to SetMenu trigger speak.
 */
using UnityEngine;


public class RadialMenuSpeak : RadialMenuButton
{
	protected RadialMenuPanel RadialMenu;


	public RadialMenuSpeak()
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
			RadialMenu.TriggerSpeak();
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
