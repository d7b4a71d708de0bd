/*
 * Shows a task list built from the current save's task map: each incomplete task gets a cloned
 * title button, and its description or its incomplete subtasks get cloned bullet and label
 * widgets. Open broadcasts pause messages, builds the clones through PopulatePanel and selects the
 * first item; clicking another title hides the previous task's widgets and shows the clicked
 * one's. Close destroys all clones and clears Items. Messenger listeners close the list when the
 * root menu opens and fetch the click sound once scene setup ends.
 */
using UnityEngine;
using System.Collections.Generic;


public class TaskListPanel : MonoBehaviour
{
	/// <summary>
	/// Set by Open, cleared by Close, and read by IsOpen and OnGamePaused.
	/// </summary>
	protected bool bOpen;

	public UISprite Background;
	public UILabel HeadingLabel;
	public UISprite DescriptionBullet;
	public UILabel DescriptionLabel;
	/// <summary>
	/// TitleButton, DescriptionBullet and DescriptionLabel are templates cloned for each task and
	/// hidden once building is done.
	/// </summary>
	public TaskListTitleButton TitleButton;
	public RootMenuButton CloseButton;
	
	/// <summary>
	/// One entry per incomplete task in build order; an entry's index is the number its title
	/// button's callback passes to ButtonClicked.
	/// </summary>
	protected List<TaskListItem> Items;
	
	/// <summary>
	/// Index into Items of the task whose bullets and labels are visible; reset to 0 at each build.
	/// </summary>
	protected int CurrentTaskIndex;

	/// <summary>
	/// Stays null until InitialSceneSetupEnd arrives, so Click is silent before then.
	/// </summary>
	protected AudioSource ClickSound;
	
	
	/// <summary>
	/// Set to the last panel to wake and returned by GetInstance.
	/// </summary>
	protected static TaskListPanel Instance;


	void Awake()
	{
		CloseButton.SetClickedCallback(CloseButtonClicked);
		TitleButton.SetClickedCallback(TitleButtonClicked);
		
		Instance = this;
		
		// Items must exist before Close, which iterates it.
		Items = new List<TaskListItem>();
		
		// Close(false) hides everything without broadcasting ResumeGame or TaskScreenCloses, so
		// the panel starts closed.
		Close(false);
	}

	
	void OnEnable()
	{
		// Each listener added here is removed in OnDisable, so a disabled panel receives none of
		// these messages.
		Messenger<bool>.AddListener(MessengerMessageType.OpeningRootMenu, OnGamePaused);
		Messenger<bool>.AddListener(MessengerMessageType.ClosingRootMenu, OnGameResume);
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneSetupEnd);
	}
	
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.OpeningRootMenu, OnGamePaused);
		Messenger<bool>.RemoveListener(MessengerMessageType.ClosingRootMenu, OnGameResume);
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneSetupEnd);
	}

	public void Click()
	{
		if( ClickSound != null )
		{
			AudioManager.GetInstance().PlayEffect(ClickSound, 0.5f);
		}
	}
	
	void OnSceneSetupEnd(bool b)
	{	
		ClickSound = AudioManager.GetInstance().GetLevelEffect("Click");
	}
	
	
	/// <summary>
	/// When the root menu opens over an open list, Close(false) hides it without broadcasting
	/// ResumeGame, and only TaskScreenCloses is sent.
	/// </summary>
	void OnGamePaused(bool b)
	{
		if( bOpen )
		{
			Close(false);
			Messenger<bool>.Broadcast(MessengerMessageType.TaskScreenCloses, true);
		}
	}
	
	
	void OnGameResume(bool b)
	{
		if( bOpen )
		{
		}
	}
	

	void CloseButtonClicked(MainMenuSettings.LastInputType L)
	{
		Click();
		// Close(true) also broadcasts ResumeGame and TaskScreenCloses.
		Close(true);
	}
	
	
	
	void TitleButtonClicked(MainMenuSettings.LastInputType L)
	{
	}
	
	
	public static TaskListPanel GetInstance()
	{
		return Instance;	
	}
	
	
	/// <summary>
	/// b chooses whether PauseGame and TaskScreenOpens are broadcast; in either case the widgets
	/// are shown and the list is rebuilt.
	/// </summary>
	public void Open(bool b)
	{
		if( b )
		{
			Messenger<bool>.Broadcast(MessengerMessageType.PauseGame, true);
			Messenger<bool>.Broadcast(MessengerMessageType.TaskScreenOpens, true);
		}
		
		bOpen = true;

		// The templates are activated before PopulatePanel clones them; PopulatePanel hides them
		// again at its end.
		NGUITools.SetActiveSelf(Background.gameObject, true);
		NGUITools.SetActiveSelf(HeadingLabel.gameObject, true);
		CloseButton.Enable();
		NGUITools.SetActiveSelf(DescriptionBullet.gameObject, true);
		NGUITools.SetActiveSelf(DescriptionLabel.gameObject, true);
		TitleButton.Enable();
		PopulatePanel();
	
		// Selects the first title; PopulatePanel leaves only that task's bullets and labels
		// active, matching CurrentTaskIndex 0.
		if( Items != null )
		{
			if( Items.Count > 0 )
			{
				Items[0].Button.SetSelected(true, true);	
			}
		}
	}
	
	
	/// <summary>
	/// Walks the task map in the dictionary's enumeration order and clones widgets only for
	/// incomplete tasks; completed tasks take no index.
	/// </summary>
	void PopulatePanel()
	{
		Dictionary<PublicConstants.EpisodeTask, GameTask> TaskMap = SaveGameManager.GetInstance().GetCurrentData().GetTaskMap();
		
		GameTask GT;
		// Counts incomplete tasks seen so far, so it equals Items.Count before each Add and picks
		// both the button callback and whether the task's widgets start hidden.
		int Counter = 0;
		
		CurrentTaskIndex = 0;
		Items.Clear();

		TaskListTitleButton Title;
		UISprite Bullet;
		UILabel Label;
		
		Object NewObject;
	
		List<UISprite> BulletList = new List<UISprite>();
		List<UILabel> LabelList = new List<UILabel>();




		float YOffset = 0f;
		string WrappedText;
		int LabelCounter = 0;
		float Width = 0f;
		Vector2 Size;
		Vector3 Pos;
		
		
		foreach(PublicConstants.EpisodeTask E in TaskMap.Keys)
		{
			if( TaskMap.TryGetValue(E, out GT) )
			{
				if( !GT.Completed )
				{
					NewObject = Instantiate(TitleButton.gameObject);
					Title = (NewObject as GameObject).GetComponent<TaskListTitleButton>();
					Title.transform.parent = TitleButton.transform.parent;
					Vector3 Pos1 = TitleButton.transform.localPosition;
					// Each title sits 75 units below the one before: the third item (Items.Count
					// 2) is placed 150 below the template.
					Pos1.y -= Items.Count * (75);
					Title.transform.localPosition = Pos1;
					Title.transform.localRotation = TitleButton.transform.localRotation;
					Title.transform.localScale = TitleButton.transform.localScale;
					// GetButtonCallback maps the index to a handler; indices above 6 get the
					// handler for 0.
					Title.SetClickedCallback(GetButtonCallback(Counter));
					Title.SetCaption(PublicConstants.GetEpisodeTaskTitle(E));
					
					TaskListItem Item = new TaskListItem();
					Item.Button = Title;
					Items.Add(Item);
				
					// A task with no subtasks shows its own description as one bullet and one
					// label at the template positions.
					if( GT.SubTasks.Count == 0 )
					{
						NewObject = Instantiate(DescriptionBullet.gameObject);
						Bullet = (NewObject as GameObject).GetComponent<UISprite>();
						Bullet.transform.parent = DescriptionBullet.transform.parent;
						Bullet.transform.localPosition = DescriptionBullet.transform.localPosition;
						Bullet.transform.localRotation = DescriptionBullet.transform.localRotation;
						Bullet.transform.localScale = DescriptionBullet.transform.localScale;
		
						// Only the first task's widgets stay active; the rest are shown later by
						// ButtonClicked.
						if( Counter > 0 )
							NGUITools.SetActive(Bullet.gameObject, false);
		
						NewObject = Instantiate(DescriptionLabel.gameObject);
						Label = (NewObject as GameObject).GetComponent<UILabel>();
						Label.transform.parent = DescriptionLabel.transform.parent;
						Label.transform.localPosition = DescriptionLabel.transform.localPosition;
						Label.transform.localRotation = DescriptionLabel.transform.localRotation;
						Label.transform.localScale = DescriptionLabel.transform.localScale;
						Label.text = PublicConstants.GetEpisodeTaskDescription(E);
		
						if( Counter > 0 )
							NGUITools.SetActive(Label.gameObject, false);
		
		
						Item.Bullets = new UISprite[]{Bullet};
						Item.Labels = new UILabel[]{Label};
					}
					else
					{
						// Each incomplete subtask gets a bullet and label stacked downward by the
						// heights of the rows above it; YOffset and LabelCounter restart for every
						// task.
						LabelCounter = 0;
						YOffset = 0f;
						// These lists are reused for every task; ToArray below copies them, so
						// clearing here leaves earlier items' arrays intact.
						BulletList.Clear();
						LabelList.Clear();
						
						foreach(GameSubTask GST in GT.SubTasks.Values)
						{
							// If every subtask is complete, the item ends up with empty Bullets
							// and Labels arrays.
							if( !GST.Completed )
							{
								NewObject = Instantiate(DescriptionBullet.gameObject);
								Bullet = (NewObject as GameObject).GetComponent<UISprite>();
								Bullet.transform.parent = DescriptionBullet.transform.parent;
								Bullet.transform.localPosition = DescriptionBullet.transform.localPosition;
								Bullet.transform.localRotation = DescriptionBullet.transform.localRotation;
								Bullet.transform.localScale = DescriptionBullet.transform.localScale;
								BulletList.Add(Bullet);
			
								if( Counter > 0 )
									NGUITools.SetActive(Bullet.gameObject, false);
			
								string Title1 = PublicConstants.GetEpisodeSubTaskDescription(GST.SubTask);
			
								NewObject = Instantiate(DescriptionLabel.gameObject);
								Label = (NewObject as GameObject).GetComponent<UILabel>();
								Label.transform.parent = DescriptionLabel.transform.parent;
								Label.transform.localPosition = DescriptionLabel.transform.localPosition;
								Label.transform.localRotation = DescriptionLabel.transform.localRotation;
								Label.transform.localScale = DescriptionLabel.transform.localScale;
								Label.text = Title1;
								LabelList.Add(Label);
			
								if( Counter > 0 )
									NGUITools.SetActive(Label.gameObject, false);
			
								// The first subtask stays at the template position; each later one
								// moves down by the YOffset built up so far.
								if( LabelCounter > 0 )
								{
									Pos = Label.transform.localPosition;
									Pos.y -= YOffset;
									Label.transform.localPosition = Pos;
			
									Pos = Bullet.transform.localPosition;
									Pos.y -= YOffset;
									Bullet.transform.localPosition = Pos;
								}
			
								// Converts the label's line width into unscaled font units before
								// wrapping the text.
								Width = Label.lineWidth / Label.cachedTransform.localScale.x;
								Label.font.WrapText(Title1, out WrappedText, Width, 500f, 15);
								Size = Label.font.CalculatePrintedSize(WrappedText, false, UIFont.SymbolStyle.None);
			
								// Each row adds a 50 unit gap plus the wrapped text height times
								// the label's y scale; a printed height of 20 at y scale 2 adds
								// 90.
								YOffset += 50f + Size.y * Label.cachedTransform.localScale.y;
			
								LabelCounter++;
							}
						}
						
						
						Item.Bullets = BulletList.ToArray();
						Item.Labels = LabelList.ToArray();
					}
					
					Counter++;
				}
			}	
		}
		
		// Templates are hidden once every clone exists; Open shows them again before the next
		// build.
		NGUITools.SetActiveSelf(TitleButton.gameObject, false);
		NGUITools.SetActiveSelf(DescriptionBullet.gameObject, false);
		NGUITools.SetActiveSelf(DescriptionLabel.gameObject, false);
	}
	
	
	/// <summary>
	/// Only seven handlers exist: 0 to 6 map to ButtonClicked0 to ButtonClicked6, and any other
	/// value, such as 7, returns ButtonClicked0.
	/// </summary>
	protected PublicConstants.ControlTypeCallback GetButtonCallback(int I)
	{
		switch(I)
		{
		case 0:
			return ButtonClicked0;
		case 1:
			return ButtonClicked1;
		case 2:
			return ButtonClicked2;
		case 3:
			return ButtonClicked3;
		case 4:
			return ButtonClicked4;
		case 5:
			return ButtonClicked5;
		case 6:
			return ButtonClicked6;
		default:
			return ButtonClicked0;	
		}
	}
	
	
	/// <summary>
	/// Always plays the click; only when a different task is clicked does it deselect the old
	/// title, hide its widgets, show the new task's widgets and select the new title.
	/// </summary>
	void ButtonClicked(int iIndex)
	{
		Click();
		
		if( CurrentTaskIndex != iIndex )
		{
			Items[CurrentTaskIndex].Button.SetSelected(false);
			HideTask();
			// Must change between HideTask and ShowTask, because both read CurrentTaskIndex to
			// pick the item.
			CurrentTaskIndex = iIndex;
			ShowTask();
			Items[CurrentTaskIndex].Button.SetSelected(true);
		}
	}
	
	
	void HideTask()
	{
		// Logs the index and item count when the index is past the end of Items; the lookup below
		// still runs.
		if( CurrentTaskIndex >= Items.Count )
			Debug.LogWarning("Got a problem::" + CurrentTaskIndex + "::" + Items.Count);
		
		TaskListItem I = Items[CurrentTaskIndex];
		SetAssociatedItems(I, false);
	}
	
	
	void ShowTask()
	{
		TaskListItem I = Items[CurrentTaskIndex];
		SetAssociatedItems(I, true);	
	}
	
	
	/// <summary>
	/// Bullets and Labels must be non-null, which holds from PopulatePanel until Close nulls them.
	/// </summary>
	void SetAssociatedItems(TaskListItem I, bool Active)
	{
		foreach(UILabel L in I.Labels)
		{
			NGUITools.SetActive(L.gameObject, Active);	
		}
		
		foreach(UISprite S in I.Bullets)
		{
			NGUITools.SetActive(S.gameObject, Active);	
		}
	}
	
	
	/// <summary>
	/// Fixed-index wrappers matching the callback signature, which carries only the input type, so
	/// each button's index is bound by choosing its wrapper.
	/// </summary>
	void ButtonClicked0(MainMenuSettings.LastInputType L)
	{
		ButtonClicked(0);
	}
	
	
	void ButtonClicked1(MainMenuSettings.LastInputType L)
	{
		ButtonClicked(1);
	}
	
	
	void ButtonClicked2(MainMenuSettings.LastInputType L)
	{
		ButtonClicked(2);
	}
	
	
	void ButtonClicked3(MainMenuSettings.LastInputType L)
	{
		ButtonClicked(3);
	}
	
	
	void ButtonClicked4(MainMenuSettings.LastInputType L)
	{
		ButtonClicked(4);
	}
	
	
	void ButtonClicked5(MainMenuSettings.LastInputType L)
	{
		ButtonClicked(5);
	}
	
	
	void ButtonClicked6(MainMenuSettings.LastInputType L)
	{
		ButtonClicked(6);
	}

	/// <summary>
	/// b true broadcasts ResumeGame and TaskScreenCloses; then the fixed widgets are hidden and
	/// every cloned button, bullet and label is destroyed.
	/// </summary>
	public void Close(bool b)
	{
		if( b )
		{
			Messenger<bool>.Broadcast(MessengerMessageType.ResumeGame, true);
			Messenger<bool>.Broadcast(MessengerMessageType.TaskScreenCloses, true);
		}
		
		bOpen = false;
		
		NGUITools.SetActiveSelf(Background.gameObject, false);
		NGUITools.SetActiveSelf(HeadingLabel.gameObject, false);
		CloseButton.Disable();
		NGUITools.SetActiveSelf(DescriptionBullet.gameObject, false);
		NGUITools.SetActiveSelf(DescriptionLabel.gameObject, false);
		TitleButton.Disable();
	
		foreach(TaskListItem T in Items)
		{
			// DestroyImmediate removes the clones within this call rather than at the end of the
			// frame.
			DestroyImmediate(T.Button.gameObject);
		
			foreach(UISprite S in T.Bullets)
			{
				DestroyImmediate(S.gameObject);	
			}
		
			foreach(UILabel L in T.Labels)
			{
				DestroyImmediate(L.gameObject);	
			}
		
			// Arrays are nulled and Items cleared so no entry keeps references to destroyed
			// objects.
			T.Bullets = null;
			T.Labels = null;
		}
		
		Items.Clear();
	}
	
	
	public bool IsOpen()
	{
		return bOpen;	
	}
	
	void Update()
	{
	}
}
