/*
 * Routes a save slot click by the LoadSavePanel mode. In load mode only an existing save loads; in
 * save mode an existing save is overwritten and an empty slot saved to. SetFile and SetIndex must
 * be called first, and IgnoreClicks blocks clicks.
 */
using UnityEngine;
public class LoadSaveGameItem : MonoBehaviour
{
	protected bool bExists;
	
	protected bool bIgnoreClicks;
	
	protected int SaveIndex;
	
	public void SetFile(bool Exists)
	{
		bExists = Exists;
	}
	
	public void SetIndex(int i)
	{
		SaveIndex = i;
	}
	
	public void IgnoreClicks()
	{
		bIgnoreClicks = true;
	}
	
	public void ResumeClicks()
	{
		bIgnoreClicks = false;
	}
	
	public void OnClick()
	{
		if(!bIgnoreClicks)
		{
			LoadSavePanel I = LoadSavePanel.GetInstance();
			if(I.GetMode() == LoadSavePanel.LoadSaveModeType.Load)
			{
				if(bExists)
				{
					I.LoadGame(SaveIndex);
				}
			}
			else
			{
				if(bExists)
				{
					I.OverwriteGame(SaveIndex);
				}
				else
				{
					I.SaveCurrentGame(SaveIndex);
				}
			}
		}
	}
}
