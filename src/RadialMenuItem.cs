/*
 * Calls TriggerItem on the panel passed to SetMenu when pressed, so SetMenu must be called before
 * any press.
 */
using UnityEngine;

public class RadialMenuItem : MonoBehaviour
{
	protected RadialMenuPanel RadialMenu;
	
	public void SetMenu(RadialMenuPanel P)
	{
		RadialMenu = P;
	}
	
	void OnPress(bool IsDown)
	{
		if(IsDown) {
			RadialMenu.TriggerItem();
		}
	}
}
