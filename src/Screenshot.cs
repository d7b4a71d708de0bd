/*
 * Saves numbered PNG screenshots into a Screenshots folder under the persistent data path whenever
 * K is released, starting numbering at the first unused file name.
 */
using UnityEngine;
using System.IO;


public class Screenshot : MonoBehaviour
{
	protected string FilenameRoot;
	
	protected int NextScreen = 1;
	
	
	void Awake()
	{
		FilenameRoot = Application.persistentDataPath + "/Screenshots/";
	
		EnsureDirectoryExists();
	
		bool FileOpen = true;
	
		// Starts at -1 so the first name checked is Screen0.png; if Screen0 and Screen1 exist, the
		// loop stops at 2.
		int Counter = -1;
		while( FileOpen )
		{
			Counter++;
			if( !File.Exists(FilenameRoot + "Screen" + Counter + ".png") )
			{
				FileOpen = false;	
			}
		}
	
		NextScreen = Counter;
	}
	
	
	void EnsureDirectoryExists()
	{
		if( !Directory.Exists(FilenameRoot) )
		{
			Directory.CreateDirectory(FilenameRoot);	
		}
	}
	
	
	void LateUpdate()
	{
		if( Input.GetKeyUp(KeyCode.K) )
		{
			// The factor 2 renders the capture at twice the screen resolution.
			Application.CaptureScreenshot(FilenameRoot + "Screen" + NextScreen + ".png", 2);
		
			NextScreen++;
		}	
	}
}
