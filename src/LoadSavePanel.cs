/*
 * Shows a five-row window onto the numbered save files SaveN.xml in the persistent data folder,
 * and is used both to load and to save. Open picks a starting offset near the most recently
 * written file, FillItems fills the rows for that window, and Up and Down slide it one slot at a
 * time. Delete and overwrite first go through a yes/no prompt that lifts the chosen row to the
 * top. The disk work runs through SaveGameManager callbacks, and clicks are blocked until the
 * matching Finished method runs. Closing either resumes the game or calls ClosedCallback,
 * depending on ReturnToMainMenu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class LoadSavePanel : MonoBehaviour
{

	public enum LoadSaveModeType { Load, Save };

	/// <summary>
	/// Save number shown in the first row; row r shows save iSaveOffset + r. Open clamps it to the
	/// range 0 to 95.
	/// </summary>
	protected int		iSaveOffset;
	/// <summary>
	/// Save number waiting for a yes/no answer. SetYesNoMode sets it, and RestoreItemPosition and
	/// FinishYes read it.
	/// </summary>
	protected int		QueriedIndex = -1;

	public	UIPanel		Panel;
	public	UISprite	Background;
	public 	UILabel		LoadHeaderSprite;
	public	UILabel		SaveHeaderSprite;
	public	LoadSaveBackButton	BackButton;
	public	LoadSaveUpDownButton	UpButton;
	public	LoadSaveUpDownButton	DownButton;
	public	LoadSaveBackButton	YesButton;
	public	LoadSaveBackButton	NoButton;
	public	UILabel		OverwriteLabel;
	public	UILabel		DeleteLabel;
	public	UISprite	Backlight;

	/// <summary>
	/// Paired by position with Items, so DeleteButtons[j] acts on the save shown in row j. Awake
	/// wires five of them, so both arrays need at least five entries.
	/// </summary>
	public	LoadSaveDeleteButton[]	DeleteButtons;
	public	LoadSaveGameButton[]	Items;
	public	Texture		SamplePreview;

	protected bool		bYesNoMode = false;
	protected bool		bDeleteMode = false;

	protected bool		bOpen;
	/// <summary>
	/// True from WaitForDiskOperation until DiskOperationComplete. While it is set, DeleteGame and
	/// OverwriteGame do not open the prompt.
	/// </summary>
	protected bool		bDiskOperationInProgress;

	public	LoadSaveModeType		Mode;

	public	ControlBar				ControlsBar;

	protected PublicConstants.SimpleCallback ClosedCallback;

	/// <summary>
	/// When false, closing broadcasts ResumeGame instead of calling ClosedCallback. Open sets it
	/// from the inverse of BypassMainMenu.
	/// </summary>
	protected bool	ReturnToMainMenu = true;

	/// <summary>
	/// Both Awake and EditorAwake assign it, and whichever ran last is returned.
	/// </summary>
	static LoadSavePanel	Instance;
	public static LoadSavePanel GetInstance()
	{
		return Instance;
	}

	public void SetClosedCallback( PublicConstants.SimpleCallback CB )
	{
		ClosedCallback = CB;
	}

	public void EditorAwake()
	{
		Instance = this;

		NGUITools.SetActive(Panel.gameObject, false);
	}

	void Awake()
	{
		Instance = this;
		
		BackButton.SetClickedCallback( Close );
		UpButton.SetClickedCallback( Up );
		DownButton.SetClickedCallback( Down );
		DeleteButtons[0].SetClickedCallback( Delete1 );
		DeleteButtons[1].SetClickedCallback( Delete2 );
		DeleteButtons[2].SetClickedCallback( Delete3 );
		DeleteButtons[3].SetClickedCallback( Delete4 );
		DeleteButtons[4].SetClickedCallback( Delete5 );
		YesButton.SetClickedCallback( Yes );
		NoButton.SetClickedCallback( No );

		ControlsBar.WideAwake();

		// The callbacks are wired before the panel is hidden, and the panel stays hidden until
		// Open.
		NGUITools.SetActive(Panel.gameObject, false);
	}

	void OnEnable()
	{
		Messenger<bool>.AddListener( MessengerMessageType.InitialSceneSetupEnd, SceneSetupEnd );
	}

	void OnDisable()
	{
		Messenger<bool>.RemoveListener( MessengerMessageType.InitialSceneSetupEnd, SceneSetupEnd );
	}

	void SceneSetupEnd( bool b )
	{
		// The click sound is fetched only when the scene setup message arrives; until then Click
		// plays nothing.
		ClickSound = AudioManager.GetInstance().GetLevelEffect("Click");
	}

	public void Click()
	{
		if( ClickSound != null )
		{
			AudioManager.GetInstance().PlayEffect( ClickSound, 0.5f );
		}
	}

	void Yes( MainMenuSettings.LastInputType L )
	{
		Click();

		NGUITools.SetActiveSelf(DeleteLabel.gameObject, false);
		NGUITools.SetActiveSelf(OverwriteLabel.gameObject, false);
		NGUITools.SetActiveSelf(Backlight.gameObject, false);
		YesButton.Disable();
		NoButton.Disable();

		// Yes and No both move the lifted row back to the place SetYesNoMode saved, then wait 0.5
		// s for it to settle before acting.
		RestoreItemPosition();

		StartCoroutine( FinishYes(0.5f) );
	}

	void RestoreItemPosition()
	{
		// QueriedIndex minus iSaveOffset gives the queried save's row; for example, save 12 at
		// offset 10 is row 2.
		AnimatePosition.Do( Items[QueriedIndex-iSaveOffset].gameObject, EZAnimation.ANIM_MODE.To, Items[QueriedIndex-iSaveOffset].GetOldPos(), EZAnimation.backOut, 0.25f, 0);
	}

	IEnumerator FinishYes( float F )
	{
		yield return( new WaitForSeconds(F) );
		// bDeleteMode picks the action chosen when the prompt opened. An overwrite only starts an
		// asynchronous save, so RestoreNormalMode runs right after it starts rather than after
		// SaveFinished.
		if( bDeleteMode )
		{
			ReallyDelete(QueriedIndex);
		}
		else
		{
			ReallyOverwrite(QueriedIndex);
		}

		RestoreNormalMode();
	}

	void WaitForDiskOperation()
	{
		// Every list, scroll and back control ignores clicks while a SaveGameManager call is
		// pending. DiskOperationComplete undoes this.
		bDiskOperationInProgress = true;

		foreach( LoadSaveDeleteButton L in DeleteButtons )
		{
			L.IgnoreClicks();
		}

		foreach( LoadSaveGameButton L in Items )
		{
			L.IgnoreClicks();
		}

		UpButton.IgnoreClicks();
		DownButton.IgnoreClicks();
		BackButton.IgnoreClicks();
	}

	void DiskOperationComplete()
	{
		bDiskOperationInProgress = false;

		foreach( LoadSaveDeleteButton L in DeleteButtons )
		{
			L.ResumeClicks();
		}
		foreach( LoadSaveGameButton L in Items )
		{
			L.ResumeClicks();
		}

		UpButton.ResumeClicks();
		DownButton.ResumeClicks();
		BackButton.ResumeClicks();
	}

	void ReallyDelete( int iIndex )
	{
		Click();
		BusyPanel.GetInstance().SetBusy(true);

		WaitForDiskOperation();

		// DeleteFinished runs when the manager reports back; it clears the busy state and
		// refreshes the rows.
		SaveGameManager.GetInstance().DeleteSaveGame( iIndex, DeleteFinished );
	}

	void DeleteFinished()
	{
		DiskOperationComplete();
		BusyPanel.GetInstance().SetBusy(false);
		DisableAllDeleteButtons();
		FillItems();
		EnableAllDeleteButtons();
	}

	void ReallyOverwrite( int iIndex )
	{
		Click();
		SaveCurrentGame(iIndex);
	}

	void No( MainMenuSettings.LastInputType L )
	{
		Click();

		NGUITools.SetActiveSelf(DeleteLabel.gameObject, false);
		NGUITools.SetActiveSelf(OverwriteLabel.gameObject, false);
		NGUITools.SetActiveSelf(Backlight.gameObject, false);
		YesButton.Disable();
		NoButton.Disable();

		RestoreItemPosition();

		StartCoroutine( FinishNo(0.5f) );
	}

	IEnumerator FinishNo( float F )
	{
		yield return( new WaitForSeconds(F) );
		RestoreNormalMode();
	}

	void DeleteGame( int iSave )
	{
		Click();

		if( !bDiskOperationInProgress )
		{
			SetYesNoMode( iSave, true );
		}
	}

	public void OverwriteGame( int iSave )
	{
		if( !bDiskOperationInProgress )
		{
			Click();
			SetYesNoMode( iSave, false );
		}
	}

	void RestoreNormalMode()
	{
		EnableAllDeleteButtons();
		for( int i=0;i<Items.Length;i++ )
		{
			Items[i].Enable();
		}
		UpButton.Enable();
		DownButton.Enable();
		BackButton.Enable();

		bYesNoMode = false;
	}

	/// <summary>
	/// Enables the delete button for each row whose save exists, checking the save number stored on
	/// Items[j]. It never disables a button, so callers run DisableAllDeleteButtons first to clear
	/// slots that a delete or a scroll has emptied.
	/// </summary>
	void EnableAllDeleteButtons()
	{
		SaveGameManager S = SaveGameManager.GetInstance();

		int j = 0;
		foreach( LoadSaveDeleteButton L in DeleteButtons )
		{
			if( S.DoesSaveExist( Items[j].GetIndex() ) )
			{
				L.Enable();
			}
			j++;
		}
	}

	void DisableAllDeleteButtons()
	{
		foreach( LoadSaveDeleteButton L in DeleteButtons )
		{
			L.Disable();
		}
	}

	void SetYesNoMode( int iIndex, bool bDel )
	{
		QueriedIndex = iIndex;

		// Row of the queried save within the window; for example, save 7 at offset 5 is row 2.
		int i = iIndex-iSaveOffset;

		DisableAllDeleteButtons();

		for( int j=0;j<Items.Length;j++ )
		{
			if( i != j )
			{
				Items[j].Disable();
			}
		}

		UpButton.Disable();
		DownButton.Disable();
		BackButton.Disable();

		bYesNoMode = true;
		bDeleteMode = bDel;

		// Remembers the row's place so that RestoreItemPosition can move it back after the answer.
		Items[i].SetOldPos();
		// Any row other than the top one slides up to row 0's place over 0.25 s, and the prompt
		// appears after 0.5 s. The top row gets the prompt at once.
		if( i > 0 )
		{
			StartCoroutine( FinishOpeningDeleteScreen(0.5f, bDel) );

			AnimatePosition.Do( Items[i].gameObject, EZAnimation.ANIM_MODE.To, Items[0].transform.localPosition, EZAnimation.backOut, 0.25f, 0 );
		}
		else
		{
			StartCoroutine( FinishOpeningDeleteScreen(0.0f, bDel) );
		}
	}

	IEnumerator FinishOpeningDeleteScreen( float F, bool bDel )
	{
		yield return( new WaitForSeconds(F) );
		if( bDel )
		{
			NGUITools.SetActiveSelf(DeleteLabel.gameObject, true);
			NGUITools.SetActiveSelf(Backlight.gameObject, true);
		}
		else
		{
			NGUITools.SetActiveSelf(OverwriteLabel.gameObject, true);
			NGUITools.SetActiveSelf(Backlight.gameObject, true);
		}
		YesButton.Enable();
		NoButton.Enable();
	}

	/// <summary>
	/// Each DeleteN handler reads the save number currently shown in row N-1, so it follows
	/// scrolling.
	/// </summary>
	void Delete1( MainMenuSettings.LastInputType L )
	{
		int i = Items[0].GetIndex();
		
		DeleteGame( i );
	}
	void Delete2( MainMenuSettings.LastInputType L )
	{
		int i = Items[1].GetIndex();
		
		DeleteGame( i );
	}
	void Delete3( MainMenuSettings.LastInputType L )
	{
		int i = Items[2].GetIndex();
		
		DeleteGame( i );
	}
	void Delete4( MainMenuSettings.LastInputType L )
	{
		int i = Items[3].GetIndex();
		
		DeleteGame( i );
	}
	void Delete5( MainMenuSettings.LastInputType L )
	{
		int i = Items[4].GetIndex();
		
		DeleteGame( i );
	}
	void Up( MainMenuSettings.LastInputType L )
	{
		Click();

		// Up stops at offset 0 and Down stops at 94, so paging alone shows at most save 98 in the
		// last row.
		if( iSaveOffset > 0 )
		{
			iSaveOffset--;
			DisableAllDeleteButtons();
			FillItems();
			EnableAllDeleteButtons();
		}
	}
	void Down( MainMenuSettings.LastInputType L )
	{
		Click();

		if( iSaveOffset < 94)
		{
			iSaveOffset++;
			DisableAllDeleteButtons();
			FillItems();
			EnableAllDeleteButtons();
		}
	}
	public void Open( bool bSave, bool BypassMainMenu )
	{
		ReturnToMainMenu = !BypassMainMenu;

		bOpen = true;
		NGUITools.SetActiveSelf(Panel.gameObject, true);
		if( Background != null )
		{
			NGUITools.SetActiveSelf(Background.gameObject, true);
		}

		BackButton.Enable();
		foreach( LoadSaveGameButton L in Items )
		{
			L.Enable();
		}
		UpButton.Enable();
		DownButton.Enable();

		if( bSave )
		{
			NGUITools.SetActiveSelf(SaveHeaderSprite.gameObject, true);
			NGUITools.SetActiveSelf(LoadHeaderSprite.gameObject, false);
			Mode = LoadSaveModeType.Save;
		}
		else
		{
			NGUITools.SetActiveSelf(LoadHeaderSprite.gameObject, true);
			NGUITools.SetActiveSelf(SaveHeaderSprite.gameObject, false);
			Mode = LoadSaveModeType.Load;
		}

		YesButton.Disable();
		NoButton.Disable();
		NGUITools.SetActiveSelf(Backlight.gameObject, false);
		NGUITools.SetActive(OverwriteLabel.gameObject, false);
		NGUITools.SetActive(DeleteLabel.gameObject, false);

		iSaveOffset = GetSaveOffset( bSave );
		if( iSaveOffset < 0 )
		{
			iSaveOffset = 0;
		}
		if( iSaveOffset > 95 )
		{
			iSaveOffset = 95;
		}

		// Rows are filled before the delete buttons are set, because EnableAllDeleteButtons reads
		// the save numbers that FillItems assigns.
		FillItems();
		DisableAllDeleteButtons();
		EnableAllDeleteButtons();

		ControlsBar.Show();
	}

	/// <summary>
	/// Finds the most recently written save and returns an offset that puts it in the fourth row
	/// when saving or the fifth row when loading. It checks Save0 to Save97 when saving and Save0
	/// to Save98 when loading. For example, if Save10 is newest, saving returns 7 (rows 7 to 11)
	/// and loading returns 6 (rows 6 to 10). It returns 0 when no save is found or when the newest
	/// save is below 3.
	/// </summary>
	int GetSaveOffset( bool bSave )
	{
		int i = 0;
		bool bDone = false;

		string sPathBase = Application.persistentDataPath;
		string sFilenameRel = "Save"+i+".xml";
		string sFilenameAbs = sPathBase + "/" + sFilenameRel;
		string sResourcesDir = "Saves";
		string sFilenameResources = sResourcesDir + "/" + sFilenameRel;

		int iFile = -1;

		DateTime	D = DateTime.Now;
		// T starts at zero but is replaced by the first found file's age, because iFile is still
		// -1 at that point.
		TimeSpan	T = DateTime.Now - D;

		while( !bDone ){
			if( !File.Exists( sFilenameAbs ) )
			{
			}
			else
			{
				DateTime D2 = File.GetLastWriteTime(sFilenameAbs);
				// Age of this file measured from the start of the scan; the smallest age marks the
				// newest file.
				TimeSpan	T2 = D - D2;
				if( iFile == -1 )
				{
					iFile = i;
					T = T2;
				}
				else
				{
					if( T2 < T )
					{
						iFile = i;
						T = T2;
					}
				}
			}

			i++;
			sFilenameRel = "Save"+i+".xml";
			sFilenameAbs = sPathBase + "/" + sFilenameRel;
			sFilenameResources = sResourcesDir + "/" + sFilenameRel;

			// At this point the loop has already checked save i-1, so stopping once i passes 97 or
			// 98 sets the last file checked.
			if( bSave ){
				if( i > 97 )
				{
					bDone = true;
				}
			}
			else{
				if( i > 98 )
				{
					bDone = true;
				}
			}

		}

		if( iFile < 3 )
		{
			return 0;
		}
		else{
			if( bSave )
			{
				return( iFile - 3 );
			}
			else{
				return( iFile - 4 );
			}
		}
	}

	public LoadSaveModeType GetMode()
	{
		return Mode;
	}

	public void LoadGame( int iSave )
	{
		Click();

		BusyPanel.GetInstance().SetBusy(true);

		WaitForDiskOperation();

		SaveGameManager.GetInstance().LoadGame( iSave, LoadFinished );
	}

	void LoadFinished( SaveGameData Save )
	{
		// Kept for DoLoad, which runs later from the busy panel callback.
		ToSave = Save;

		DiskOperationComplete();

		// A slot that held no save leaves the player in the panel
		if( Save.GetSceneName() == null )
		{
			BusyPanel.GetInstance().SetBusy(false);
			return;
		}

		// DoLoad is passed to SetBusy and starts the level load from there. Clearing
		// ReturnToMainMenu makes CloseImmediately broadcast ResumeGame.
		BusyPanel.GetInstance().SetBusy(false, DoLoad);

		ReturnToMainMenu = false;
		CloseImmediately();
	}

	void DoLoad( EZAnimation A )
	{
		LoadingScreen.GetInstance().LoadSavedGame(ToSave);
	}

	public void SaveCurrentGame( int iSave )
	{
		Click();

		BusyPanel.GetInstance().SetBusy(true);

		WaitForDiskOperation();

		SaveGameManager.GetInstance().SaveCurrentGame( iSave, SaveFinished );
	}

	void SaveFinished()
	{
		DiskOperationComplete();
		BusyPanel.GetInstance().SetBusy(false);
		DisableAllDeleteButtons();
		FillItems();
		EnableAllDeleteButtons();
	}


	/// <summary>
	/// Rebinds the five rows to saves iSaveOffset to iSaveOffset+4; for example, offset 95 gives
	/// Save95 to Save99. A save that exists shows its write time, its number and its thumbnail, or
	/// SamplePreview if there is no thumbnail. A missing save shows No Save. Both the row and its
	/// Item receive the save number either way.
	/// </summary>
	void FillItems()
	{

		DateTime	D;
		string sPathBase = Application.persistentDataPath;
		string sResourcesDir = "Saves";

		for( int i=iSaveOffset;i<iSaveOffset+5;i++ )
		{
			string sFilenameAbs = sPathBase + "/Save" + i + ".xml";
			string sFilenameResources = sResourcesDir + "/Save" + i + ".xml";
			Items[i-iSaveOffset].SetIndex(i);
			if( File.Exists( sFilenameAbs ) )
			{
				D = File.GetLastWriteTime(sFilenameAbs);

				Texture2D Tex = LoadThumbTexture( sFilenameAbs );
				if( Tex != null )
				{
					Items[i-iSaveOffset].Preview.mainTexture = Tex;
				}
				else{
					Items[i-iSaveOffset].Preview.mainTexture = SamplePreview;
				}
				Items[i-iSaveOffset].Label1.text = D.ToString();
				Items[i-iSaveOffset].Label2.text = "Save "+i;
				Items[i-iSaveOffset].Item.SetFile(true);
				Items[i-iSaveOffset].Item.SetIndex(i);
			}
			else
			{
				Items[i-iSaveOffset].Preview.mainTexture = SamplePreview;
				Items[i-iSaveOffset].Label1.text = string.Empty;
				Items[i-iSaveOffset].Label2.text = "No Save";
				Items[i-iSaveOffset].Item.SetFile(false);
				Items[i-iSaveOffset].Item.SetIndex(i);
			}
		}
	}

	Texture2D LoadThumbTexture( string FN )
	{
		// The thumbnail is a PNG beside the XML with the same name. The 151x85 starting size is
		// replaced by the image's own size when LoadImage succeeds.
		string FN2 = FN.Replace(".xml",".png");
		if( File.Exists( FN2 ) )
		{
			byte[] pixels = File.ReadAllBytes(FN2);
			if( pixels != null )
			{
				Texture2D Tex = new Texture2D(151,85,TextureFormat.RGB24,false);
				Tex.LoadImage(pixels);
				return Tex;
			}
		}

		return null;
	}

	/// <summary>
	/// Unlike Close, this plays no click and never calls ClosedCallback.
	/// </summary>
	public void CloseImmediately()
	{
		bOpen = false;
		NGUITools.SetActive(Panel.gameObject, false);

		if( !ReturnToMainMenu )
		{
			Messenger<bool>.Broadcast( MessengerMessageType.ResumeGame, true );
		}

		ControlsBar.Hide();
	}

	public bool IsOpen()
	{
		return bOpen;
	}

	public void Close( MainMenuSettings.LastInputType L )
	{
		Click();

		bOpen = false;
		NGUITools.SetActive(Panel.gameObject, false);

		if( !ReturnToMainMenu )
		{
			Messenger<bool>.Broadcast( MessengerMessageType.ResumeGame, true );
		}

		// ClosedCallback fires only when returning to the main menu, and it may be unset.
		if( ReturnToMainMenu && ClosedCallback != null )
		{
			ClosedCallback();
		}

		ControlsBar.Hide();
	}

	/// <summary>
	/// Set in SceneSetupEnd; Click plays it at half volume when it is present.
	/// </summary>
	protected AudioSource	ClickSound;

	protected SaveGameData	ToSave;

	// Update is called once per frame
	void Update () {
	}
}
