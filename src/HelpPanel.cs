/*
 * Pages through a fixed set of help panels inside a base panel, one shown at a time. A static
 * Instance is set in Awake, so other code can open it after this object wakes. Open resets to the
 * first page, Previous and Next step while staying in bounds, and Close hides the current page and
 * reopens the main menu.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour 
{
	protected static HelpPanel Instance;
	
	public static HelpPanel GetInstance() 
	{
		return Instance;
	}
	
	public UIPanel BasePanel;
	
	public DeluxeImageButton PreviousButton;
	public DeluxeImageButton NextButton;
	public DeluxeImageButton ExitButton;
	
	public UIPanel[] Panels;
	
	void Awake()
	{
		Instance = this;
		
		SetupButtons();
		foreach(UIPanel u in Panels) 
		{
			NGUITools.SetActive(u.gameObject, false);
		}
		
		NGUITools.SetActive(BasePanel.gameObject, false);
	}
	
	/// <summary>
	/// Index into Panels of the one page currently shown.
	/// </summary>
	protected int SelectedPanel = 0;
	
	public void Open() 
	{
		SelectedPanel = 0;
		// Panels must hold at least one page, or this index fails.
		NGUITools.SetActive(Panels[0].gameObject, true);
		NGUITools.SetActive(BasePanel.gameObject, true);	
	}
	
	public void Close()
	{
	
		NGUITools.SetActive(Panels[SelectedPanel].gameObject, false);
		NGUITools.SetActive(BasePanel.gameObject, false);
		// Closing always hands control back to the main menu.
		MainMenuRoot.GetInstance().Open(true);
	}
	
	void SetupButtons()
	{
		ExitButton.SetClickedCallback(Exit);
		PreviousButton.SetClickedCallback(Previous);
		NextButton.SetClickedCallback(Next);
	}
	
	public void Previous(MainMenuSettings.LastInputType L)
	{
		// Stepping is clamped: with three panels, Next from index 2 and Previous from 0 do
		// nothing.
		if(SelectedPanel>0)
		{
			NGUITools.SetActive(Panels[SelectedPanel].gameObject, false);
			SelectedPanel--;
			NGUITools.SetActive(Panels[SelectedPanel].gameObject, true);
		}
	}
	
	public void Next(MainMenuSettings.LastInputType L)
	{
		if(SelectedPanel<Panels.Length-1)
		{
			NGUITools.SetActive(Panels[SelectedPanel].gameObject, false);
			SelectedPanel++;
			NGUITools.SetActive(Panels[SelectedPanel].gameObject, true);
		}
	}
	
	public void Exit(MainMenuSettings.LastInputType L)
	{
		Close();	
	}
}
