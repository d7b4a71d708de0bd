/*
 * Holds the game's in-memory progress state: tasks with subtasks, flags, map-location locks, the
 * inventory, per-scene hotspot and object state, and an ordered action log. SaveGameData is the
 * entry point, and it forwards all hotspot and game-object changes to the scene chosen by
 * SetLevel. Because of this, SetLevel must run before any of those calls. The inventory is kept
 * twice, as a lookup map and an ordered list that share the same SaveGameItem objects, and the
 * first list entry is the selected item. A task becomes complete either directly or when
 * CheckCompletion finds every one of its subtasks done.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// A task and its subtasks keyed by subtask id. Completed is set either directly or by
/// CheckCompletion.
/// </summary>
public class GameTask
{
	public bool Completed;
	public PublicConstants.EpisodeTask Task;

	public Dictionary<PublicConstants.EpisodeSubTask, GameSubTask> SubTasks;

	/// <summary>
	/// Completed keeps the bool default, false.
	/// </summary>
	public GameTask(PublicConstants.EpisodeTask T)
	{
		Task = T;
		SubTasks = new Dictionary<PublicConstants.EpisodeSubTask, GameSubTask>();
	}

	public GameTask(PublicConstants.EpisodeTask T, bool bCompleted)
	{
		Task = T;
		Completed = bCompleted;
		SubTasks = new Dictionary<PublicConstants.EpisodeSubTask, GameSubTask>();
	}

	/// <summary>
	/// Sets Completed only when every subtask is complete, and never clears it. A task with no
	/// subtasks passes the loop and becomes complete at once.
	/// </summary>
	public void CheckCompletion()
	{
		foreach(GameSubTask ST in SubTasks.Values)
		{
			if(ST.Completed == false)
			{
				return;
			}
		}

		Completed=true;
	}

	/// <summary>
	/// Returns null for an unknown subtask instead of throwing.
	/// </summary>
	public GameSubTask GetSubTask( PublicConstants.EpisodeSubTask ST )
	{
		GameSubTask SubTask;
		if(SubTasks.TryGetValue(ST, out SubTask))
		{
			return SubTask;
		}
		return null;
	}

	public void AddSubTask(GameSubTask ST)
	{
		// Dictionary.Add throws if a subtask with the same id is already present.
		SubTasks.Add(ST.SubTask,ST);
	}
}

public class GameSubTask
{
	/// <summary>
	/// Starts false when the one-argument constructor is used.
	/// </summary>
	public bool Completed;
	public PublicConstants.EpisodeSubTask SubTask;

	public GameSubTask(PublicConstants.EpisodeSubTask ST)
	{
		SubTask = ST;
	}

	public GameSubTask(PublicConstants.EpisodeSubTask ST, bool bCompleted)
	{
		SubTask = ST;
		Completed = bCompleted;
	}
}

/// <summary>
/// The root of the saved state. Most queries treat unknown keys as false or Unstarted instead of
/// failing.
/// </summary>
public class SaveGameData
{
	public string				SceneName;

	public List<CharacterSaveGameData>	CharacterData;
	
	/// <summary>
	/// Locations with no entry count as unlocked (see IsMapLocationLocked).
	/// </summary>
	private Dictionary<PublicConstants.MapLocation, SaveGameLocation> 	LocationMap;
	private Dictionary<PublicConstants.EpisodeTask, GameTask>			TaskMap;
	private Dictionary<PublicConstants.EpisodeFlag, bool>				FlagMap;
	/// <summary>
	/// The map and InventoryList refer to the same SaveGameItem objects. The map answers
	/// membership, and the list keeps order.
	/// </summary>
	private Dictionary<PublicConstants.ItemType, SaveGameItem>			InventoryMap;
	private List<SaveGameItem>											InventoryList;
	/// <summary>
	/// Per-scene state keyed by level name. CurrentScene points at one of these values.
	/// </summary>
	private Dictionary<string, SaveGameScene>							SceneMap;
	private List<SaveGameLogEntry>										Log;


	/// <summary>
	/// Null until SetLevel runs. Every hotspot and game-object method dereferences it.
	/// </summary>
	protected SaveGameScene												CurrentScene;
	
	/// <summary>
	/// CharacterData is not created here and stays null until SetCharacterData.
	/// </summary>
	public SaveGameData()
	{
		FlagMap = new Dictionary<PublicConstants.EpisodeFlag, bool>();
		TaskMap = new Dictionary<PublicConstants.EpisodeTask, GameTask>();
		LocationMap = new Dictionary<PublicConstants.MapLocation, SaveGameLocation>();
		InventoryMap = new Dictionary<PublicConstants.ItemType, SaveGameItem>();
		InventoryList = new List<SaveGameItem>();
		SceneMap = new Dictionary<string, SaveGameScene>();

		Log = new List<SaveGameLogEntry>();
	}

	public SaveGameScene GetCurrentScene()
	{
		return CurrentScene;
	}
	
	public Dictionary<string, SaveGameScene> GetSceneMap()
	{
		return SceneMap;
	}

	public List<SaveGameLogEntry> GetLog()
	{
		return Log;
	}
	
	public void SetLevel(string LevelName)
	{
		// On a miss TryGetValue sets CurrentScene to null, and the next lines replace it. A scene
		// visited before is reused, so its earlier hotspot and object state is kept.
		if(!SceneMap.TryGetValue(LevelName,out CurrentScene))
		{
			CurrentScene = new SaveGameScene(LevelName);
			SceneMap.Add(LevelName, CurrentScene);
		}
	}

	public int GetNextAvailableLogIndex()
	{
		// Equal to the current count, so entries are numbered 0, 1, 2 in the order they are
		// logged; after three entries the next index is 3.
		return Log.Count;
	}

	public void LogUse(string Hotspot)
	{
		// Single-subject entries store an empty Data2.
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.Use, GetNextAvailableLogIndex(),Hotspot, String.Empty);
		Log.Add(NewEntry);
	}

	public void LogExamine(string Hotspot)
	{
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.Examine, GetNextAvailableLogIndex(),Hotspot, String.Empty);
		Log.Add(NewEntry);
	}

	public void LogSpeak(string Hotspot)
	{
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.Speak, GetNextAvailableLogIndex(),Hotspot, String.Empty);
		Log.Add(NewEntry);
	}

	public void LogTake(string Hotspot)
	{
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.Take, GetNextAvailableLogIndex(),Hotspot, String.Empty);
		Log.Add(NewEntry);
	}

	public void LogUseItem(string Item)
	{
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.UseItem, GetNextAvailableLogIndex(),Item, String.Empty);
		Log.Add(NewEntry);
	}

	public void LogExamineItem(string Item)
	{
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.ExamineItem, GetNextAvailableLogIndex(),Item, String.Empty);
		Log.Add(NewEntry);
	}

	public void LogSpeakItem(string Item)
	{
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.SpeakItem, GetNextAvailableLogIndex(),Item, String.Empty);
		Log.Add(NewEntry);
	}

	public void LogItemOnHotspot(string Item1, string Hotspot)
	{
		// The item goes in Data1 and the hotspot in Data2.
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.ItemOnHotspot, GetNextAvailableLogIndex(),Item1, Hotspot);
		Log.Add(NewEntry);
	}

	public void LogItemOnItem(string Item1, string Item2)
	{
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.ItemOnItem, GetNextAvailableLogIndex(),Item1, Item2);
		Log.Add(NewEntry);
	}

	public void LogExit(string Hotspot)
	{
		SaveGameLogEntry	NewEntry = new SaveGameLogEntry(SaveGameLogEntry.LogEntryType.Exit, GetNextAvailableLogIndex(),Hotspot, String.Empty);
		Log.Add(NewEntry);
	}
	
	public void EnableHotspotExamineAction(Hotspot H)
	{
		// Forwards to CurrentScene, so SetLevel must have run first.
		CurrentScene.EnableHotspotExamineAction(H);
	}
	
	public void EnableHotspotExitAction(Hotspot H)
	{
		CurrentScene.EnableHotspotExitAction(H);
	}
	
	public void EnableHotspotItemAction(Hotspot H)
	{
		CurrentScene.EnableHotspotItemAction(H);
	}
	
	public void EnableHotspotSpeakAction(Hotspot H)
	{
		CurrentScene.EnableHotspotSpeakAction(H);
	}
	
	public void EnableHotspotTakeAction(Hotspot H)
	{
		CurrentScene.EnableHotspotTakeAction(H);
	}
	
	public void EnableHotspotUseAction(Hotspot H)
	{
		CurrentScene.EnableHotspotUseAction(H);
	}

	public void EnableHotspot(Hotspot H)
	{
		CurrentScene.EnableHotspot(H);
	}
	
	public void DisableHotspotExamineAction(Hotspot H)
	{
		CurrentScene.DisableHotspotExamineAction(H);
	}
	
	public void DisableHotspotExitAction(Hotspot H)
	{
		CurrentScene.DisableHotspotExitAction(H);
	}
	
	public void DisableHotspotItemAction(Hotspot H)
	{
		CurrentScene.DisableHotspotItemAction(H);
	}
	
	public void DisableHotspotSpeakAction(Hotspot H)
	{
		CurrentScene.DisableHotspotSpeakAction(H);
	}
	
	public void DisableHotspotTakeAction(Hotspot H)
	{
		CurrentScene.DisableHotspotTakeAction(H);
	}
	
	public void DisableHotspotUseAction(Hotspot H)
	{
		CurrentScene.DisableHotspotUseAction(H);
	}
	
	public void DisableHotspot(Hotspot H)
	{
		CurrentScene.DisableHotspot(H);
	}


	public void UnlockLocation( PublicConstants.MapLocation L )
	{
		UnlockLocation(L,false);
	}

	/// <summary>
	/// The message goes out only when bNew is true and the location already has a locked entry. An
	/// unrecorded location counts as unlocked, so unlocking it for the first time with bNew sends
	/// nothing.
	/// </summary>
	public void UnlockLocation( PublicConstants.MapLocation L, bool bNew )
	{
		if(bNew && IsMapLocationLocked(L))
		{
			Messenger<string>.Broadcast(MessengerMessageType.NewMapLocationUnlocked, PublicConstants.GetMapLocation(L));
		}

		SaveGameLocation Loc;
		if(LocationMap.TryGetValue(L, out Loc))
		{
			Loc.bLocked = false;
		}
		else
		{
			// Records the unlock so later queries see an explicit entry.
			LocationMap.Add(L, new SaveGameLocation(L,false));
		}
	}

	public void LockLocation( PublicConstants.MapLocation L )
	{
		SaveGameLocation Loc;
		if(LocationMap.TryGetValue(L, out Loc))
		{
			Loc.bLocked = true;
		}
		else
		{
			// Creates the entry when missing so the lock is recorded.
			LocationMap.Add(L, new SaveGameLocation(L,true));
		}
	}
	
	public void EnableGameObject( string G )
	{
		CurrentScene.EnableGameObject(G);
	}
	
	public void DisableGameObject( string G )
	{
		CurrentScene.DisableGameObject(G);
	}

	public PublicConstants.ItemType GetSelectedInventoryItemType()
	{
		// The first list entry is the selected item. With an empty list the result is None.
		if(InventoryList.Count>0)
		{
			return InventoryList[0].Item;
		}

		return PublicConstants.ItemType.None;
	}

	public Dictionary<PublicConstants.EpisodeFlag, bool>	GetFlagMap()
	{
		return FlagMap;
	}

	public Dictionary<PublicConstants.MapLocation, SaveGameLocation>			GetLocationMap()
	{
		return LocationMap;
	}
	
	public Dictionary<PublicConstants.EpisodeTask, GameTask>					GetTaskMap()
	{
		return TaskMap;
	}

	public Dictionary<PublicConstants.ItemType, SaveGameItem>					GetInventoryMap()
	{
		return InventoryMap;
	}

	public void SetInventoryList(List<SaveGameItem> L)
	{
		// Replaces only the list and leaves InventoryMap as it is, so the two can differ
		// afterwards.
		InventoryList = L;
	}
	
	public List<SaveGameItem>					GetInventoryList()
	{
		return InventoryList;
	}

	public void SetCharacterData(List<CharacterSaveGameData> CD)
	{
		CharacterData=CD;
	}
	
	public List<CharacterSaveGameData>	GetCharacterData()
	{
		return CharacterData;
	}

	public void SetSceneName( string SN )
	{
		SceneName = SN;
	}

	public string GetSceneName()
	{
		return SceneName;
	}
	
	public bool DoesInventoryContain( PublicConstants.ItemType Item )
	{
		// Checks the map only, not the list.
		return InventoryMap.ContainsKey(Item);
	}
	
	public void AddItemToInventory(PublicConstants.ItemType Item)
	{
		SaveGameItem InvItem;
		// A new item goes into both the map and the end of the list, so it is selected only if the
		// list was empty.
		if(!InventoryMap.TryGetValue(Item, out InvItem))
		{
			SaveGameItem NewItem = new SaveGameItem(Item);
			InventoryMap.Add(Item, NewItem);
			InventoryList.Add(NewItem);
		}
		else
		{
			Debug.Log("Inventory Item already in Map");
			// The item is already in the map but may be missing from the list, for example after
			// SetInventoryList. Its existing object is then appended again.
			if(!InventoryList.Contains(InvItem))
			{
				Debug.Log("InventoryItem Added to List though");
				InventoryList.Add(InvItem);
			}
		}
	}

	public void RemoveItemFromInventory(PublicConstants.ItemType Item)
	{
		SaveGameItem InvItem;
		// Removes from both collections. An item not in the map is ignored.
		if(InventoryMap.TryGetValue(Item, out InvItem))
		{
			InventoryMap.Remove(Item);
			InventoryList.Remove(InvItem);
		}
	}

	public bool IsMapLocationLocked(PublicConstants.MapLocation L)
	{
		SaveGameLocation Loc;
		if(LocationMap.TryGetValue(L, out Loc))
		{
			return Loc.bLocked;
		}

		return false;
	}
	
	public bool IsTaskActive(PublicConstants.EpisodeTask Task)
	{
		GameTask T;
		// A task that was never added is neither active nor resolved.
		if(TaskMap.TryGetValue(Task, out T))
		{
			return !T.Completed;
		}
		
		return false;
	}

	public bool IsTaskResolved(PublicConstants.EpisodeTask Task)
	{
		GameTask T;
		if(TaskMap.TryGetValue(Task, out T))
		{
			return T.Completed;
		}
		
		return false;
	}

	public void ResolveSubTask(PublicConstants.EpisodeTask Task, PublicConstants.EpisodeSubTask SubTask)
	{
		GameTask T;
		if(TaskMap.TryGetValue(Task, out T))
		{
			// Marks the subtask and then rechecks the whole task. A missing task or subtask is
			// only logged as an error.
			GameSubTask S = T.GetSubTask(SubTask);
			
			if(S != null)
			{
				S.Completed=true;
				T.CheckCompletion();
			}
			else
			{
				Debug.LogError("Cannot complete task: " + SubTask.ToString() + " - SubTask does not exist!");
			}
		}
		else
		{
			Debug.LogError("Cannot complete task: " + Task.ToString() + " - Task does not exist!");
		}
	}

	public void ResolveTask(PublicConstants.EpisodeTask Task)
	{
		GameTask T;
		if(TaskMap.TryGetValue(Task, out T))
		{
			// Completes the task directly, whatever its subtasks' state. Those subtasks keep their
			// own Completed values.
			T.Completed=true;
		}
		else
		{
			Debug.LogError("Cannot complete task: " + Task.ToString() + " - Task does not exist!");
		}
	}
	
	public void AddSubTask(PublicConstants.EpisodeTask Task, PublicConstants.EpisodeSubTask SubTask)
	{
		GameTask T;
		if(TaskMap.TryGetValue(Task, out T))
		{
			// Throws through GameTask.AddSubTask if this subtask id already exists on the task.
			T.AddSubTask(new GameSubTask(SubTask));
		}
		else
		{
			Debug.LogError("Cannot add a subtask to task: " + Task.ToString() + " - Task does not exist!");
		}
	}
	
	public void AddTask(PublicConstants.EpisodeTask Task)
	{
		// Broadcast before the map changes, even when the task already exists.
		Messenger<string>.Broadcast(MessengerMessageType.TaskAdded, PublicConstants.GetEpisodeTaskTitle(Task));

		GameTask T;
		if(TaskMap.TryGetValue(Task, out T))
		{
			// Re-adding a task replaces it with a fresh GameTask, dropping its subtasks and
			// completion.
			TaskMap.Remove(Task);
		}

		TaskMap.Add(Task, new GameTask(Task));
	}
	
	public void SetFlag(PublicConstants.EpisodeFlag Flag, bool bValue)
	{
		bool Val=false;
		// Removing first and then adding amounts to an overwrite, since Add would throw on an
		// existing key.
		if(FlagMap.TryGetValue(Flag,out Val))
		{
			FlagMap.Remove(Flag);
		}
		
		FlagMap.Add(Flag, bValue);
	}

	public PublicConstants.TaskState GetSubTaskState(PublicConstants.EpisodeTask T, PublicConstants.EpisodeSubTask ST )
	{
		GameTask Task;
		if(TaskMap.TryGetValue(T,out Task))
		{
			GameSubTask SubTask;
			// A subtask's state is read on its own, so after ResolveTask a task can be Complete
			// while its subtasks still report Active.
			if(Task.SubTasks.TryGetValue(ST, out SubTask))
			{
				if(SubTask.Completed)
				{
					return PublicConstants.TaskState.Complete;
				}
				else
				{
					return PublicConstants.TaskState.Active;
				}
			}
			else
			{
				// An unknown subtask and an unknown task both report Unstarted.
				return PublicConstants.TaskState.Unstarted;
			}
		}

		return PublicConstants.TaskState.Unstarted;
	}

	public PublicConstants.TaskState GetTaskState(PublicConstants.EpisodeTask T )
	{
		GameTask Task;
		if(TaskMap.TryGetValue(T,out Task))
		{
			if(Task.Completed)
			{
				return PublicConstants.TaskState.Complete;
			}
			else
			{
				return PublicConstants.TaskState.Active;
			}
		}
		
		return PublicConstants.TaskState.Unstarted;
	}
	
	public bool GetFlag(PublicConstants.EpisodeFlag Flag)
	{
		bool Val=false;
		// Flags that were never set read as false.
		if(FlagMap.TryGetValue(Flag,out Val))
		{
			return Val;
		}
		
		return false;
	}
}

/// <summary>
/// Per-character values kept in SaveGameData.CharacterData.
/// </summary>
public class CharacterSaveGameData
{
	public string Name;	
	public string IdleAnimName;
	public Vector3 Position;
	public Quaternion Rotation;
	public bool bAgentEnabled;
	public bool bLockedDown;

	public CharacterSaveGameData( string N, string I, Vector3 P, Quaternion R, bool AE, bool bLock)
	{
		Name = N;
		IdleAnimName = I;
		Position = P;
		Rotation = R;
		bAgentEnabled = AE;
		bLockedDown = bLock;
	}
}

/// <summary>
/// Hotspot and game-object state for one scene, keyed by GameObject name. An entry is created the
/// first time something about it changes.
/// </summary>
public class SaveGameScene
{
	public string SceneName;
	
	private Dictionary<string, SaveGameHotspot> 	HotspotMap;
	private Dictionary<string, SaveGameObject> 		GameObjectMap;

	public SaveGameScene( string Scene )
	{
		SceneName = Scene;
		HotspotMap = new Dictionary<string, SaveGameHotspot>();
		GameObjectMap = new Dictionary<string, SaveGameObject>();
	}
	
	public Dictionary<string, SaveGameHotspot>		GetHotspotMap()
	{
		return HotspotMap;
	}
	
	public Dictionary<string, SaveGameObject>		GetGameObjectMap()
	{
		return GameObjectMap;
	}
	
	/// <summary>
	/// Replaces the whole map, so later Enable and Disable calls write into the given dictionary.
	/// </summary>
	public void SetHotspotMap(Dictionary<string, SaveGameHotspot> M )
	{
		HotspotMap = M;
	}
	
	public void SetGameObjectMap(Dictionary<string, SaveGameObject> M )
	{
		GameObjectMap = M;
	}
	
	public void EnableHotspot( Hotspot H )
	{
		SaveGameHotspot Spot;
		// Keyed by H.gameObject.name, so hotspots with the same object name share one entry.
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}

		Spot.bEnabled = true;
	}
	
	public void EnableHotspotExamineAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		// Each Enable and Disable method here fetches or creates the entry and then sets one flag.
		// A new entry starts fully enabled, so a Disable records only that one change.
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}

		Spot.ExamineActionEnabled = true;
	}

	public void EnableHotspotExitAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.ExitActionEnabled = true;
	}

	public void EnableHotspotItemAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.ItemActionEnabled = true;
	}
	
	public void EnableHotspotSpeakAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.SpeakActionEnabled = true;
	}
	
	public void EnableHotspotTakeAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.TakeActionEnabled = true;
	}
	
	public void EnableHotspotUseAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.UseActionEnabled = true;
	}
	
	
	public void DisableHotspotExamineAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.ExamineActionEnabled = false;
	}
	
	public void DisableHotspotExitAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.ExitActionEnabled = false;
	}
	
	public void DisableHotspotItemAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.ItemActionEnabled = false;
	}
	
	public void DisableHotspotSpeakAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.SpeakActionEnabled = false;
	}
	
	public void DisableHotspotTakeAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.TakeActionEnabled = false;
	}
	
	public void DisableHotspotUseAction(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.UseActionEnabled = false;
	}

	public void DisableHotspot(Hotspot H)
	{
		SaveGameHotspot Spot;
		if(!HotspotMap.TryGetValue(H.gameObject.name, out Spot))
		{
			Spot = new SaveGameHotspot(H.gameObject.name);
			HotspotMap.Add(H.gameObject.name, Spot);
		}
		
		Spot.bEnabled = false;
	}

	public void EnableGameObject( string G )
	{
		SaveGameObject Object;
		// Keyed by the given string rather than by a component.
		if(!GameObjectMap.TryGetValue(G, out Object))
		{
			Object = new SaveGameObject(G);
			GameObjectMap.Add(G,Object);
		}
		
		Object.bEnabled = true;
	}
	
	public void DisableGameObject( string G )
	{
		SaveGameObject Object;
		if(!GameObjectMap.TryGetValue(G, out Object))
		{
			Object = new SaveGameObject(G);
			GameObjectMap.Add(G,Object);
		}
		
		Object.bEnabled = false;
	}
	
}

/// <summary>
/// Every flag starts true, so a hotspot is enabled with all actions allowed until changed.
/// </summary>
public class SaveGameHotspot
{
	public string Name;
	public bool bEnabled;
	public bool ExamineActionEnabled = true;
	public bool ExitActionEnabled = true;
	public bool ItemActionEnabled = true;
	public bool TakeActionEnabled = true;
	public bool SpeakActionEnabled = true;
	public bool UseActionEnabled = true;

	public SaveGameHotspot(string N) 
	{
		Name = N;
		bEnabled = true;
	}
}

/// <summary>
/// Starts enabled when created.
/// </summary>
public class SaveGameObject
{
	public string Name;
	public bool bEnabled;
	
	public SaveGameObject(string N) 
	{
		Name = N;
		bEnabled = true;
	}
}

public class SaveGameItem
{
	public PublicConstants.ItemType Item;

	public SaveGameItem( PublicConstants.ItemType I )
	{
		Item = I;
	}
}

public class SaveGameLocation
{
	public PublicConstants.MapLocation Location;
	public bool bLocked;

	public SaveGameLocation(PublicConstants.MapLocation L, bool bL)
	{
		Location = L;
		bLocked = bL;
	}
}

public class SaveGameLogEntry : IComparable<SaveGameLogEntry>
{
	/// <summary>
	/// Values count up from 0 in declared order: Use is 0, ItemOnItem is 7, ItemOnHotspot is 8 and
	/// Exit is 9.
	/// </summary>
	public enum LogEntryType
	{
		Use=0,
		Examine,
		Speak,
		Take,
		UseItem,
		ExamineItem,
		SpeakItem,
		ItemOnItem,
		ItemOnHotspot,
		Exit
	}
	
	public LogEntryType	Type;
	public string		Data1;
	public string		Data2;
	/// <summary>
	/// Set from GetNextAvailableLogIndex when logged, giving the entry's position in the log.
	/// </summary>
	public int 			iIndex;


	public SaveGameLogEntry( LogEntryType T, int iI, string D, string D2 )
	{
		iIndex = iI;
		Type = T;
		Data1 = D;
		Data2 = D2;
	}

	/// <summary>
	/// Orders by iIndex, so sorting restores logging order. Dereferences E, so a null argument
	/// throws.
	/// </summary>
	public int CompareTo(SaveGameLogEntry E)
	{
		return iIndex.CompareTo(E.iIndex);
	}
}
