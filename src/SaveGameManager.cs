/*
 * Keeps one shared SaveGameData record in step with gameplay events and moves it to and from
 * numbered XML save slots under Application.persistentDataPath. While enabled, the component
 * subscribes to Messenger events for hotspots, hotspot actions, named game objects, map locations
 * and level loads, and forwards each one into Save as it happens. SaveCurrentGame writes each
 * section of Save, plus live character transforms and the loaded level name, into SaveN.xml and
 * then takes a PNG screenshot beside it. LoadGame discards Save, rebuilds it section by section
 * from the file, and hands it to a callback after a one-second coroutine delay. InitialSceneSetup
 * pushes the stored state of the current scene back onto live scene objects and hotspots. Save is
 * static, so it outlives any single component and scene.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Works as a singleton through the static Instance field. Each Awake overwrites Instance, so the
/// most recently woken component is the one GetInstance returns.
/// </summary>
public class SaveGameManager : MonoBehaviour 
{
    /// <summary>
    /// Null until some SaveGameManager has run Awake; read through GetInstance.
    /// </summary>
    protected static SaveGameManager Instance;
    /// <summary>
    /// Shared by every instance and kept across scene loads because it is static. Every event
    /// handler writes into it without a null check, so it must be created (Awake via CheckSave)
    /// before any Messenger event arrives.
    /// </summary>
    protected static SaveGameData Save = null;
    /// <summary>
    /// Exists only for the length of SaveCurrentGame; the Save* section writers append to its root
    /// and assume it is initialised.
    /// </summary>
    protected XMLOutHandler XMLOut;
    /// <summary>
    /// Exists only for the length of a successful LoadGame; the Load* section readers query its
    /// root and assume it is open.
    /// </summary>
    protected XMLInHandler XMLIn;

	// Use this for initialization
	public void Awake () 
    {
        // Instance is set before CheckSave so GetInstance works even for code that runs while Save
        // is being created.
        Instance = this;
        // Only creates Save when it is still null, so progress recorded under an earlier scene's
        // manager is kept.
        CheckSave();
	}

    private void OnEnable()
    {
        // Each AddListener here has a matching RemoveListener in OnDisable with the same message
        // type, payload type and handler; adding a subscription in one place without the other
        // leaves a handler attached to a disabled or destroyed component.
        Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupBegin, InitialSceneSetup);
        Messenger<string>.AddListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotEnabled, HotspotEnabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotDisabled, HotspotDisabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotExamineActionEnabled, HotspotExamineActionEnabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotExitActionEnabled, HotspotExitActionEnabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotItemActionEnabled, HotspotItemActionEnabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotSpeakActionEnabled, HotspotSpeakActionEnabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotTakeActionEnabled, HotspotTakeActionEnabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotUseActionEnabled, HotspotUseActionEnabled);

        // The disabled counterparts of the six action events above, registered with the same
        // Hotspot payload.
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotExamineActionDisabled, HotspotExamineActionDisabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotExitActionDisabled, HotspotExitActionDisabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotItemActionDisabled, HotspotItemActionDisabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotSpeakActionDisabled, HotspotSpeakActionDisabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotTakeActionDisabled, HotspotTakeActionDisabled);
        Messenger<Hotspot>.AddListener(MessengerMessageType.HotspotUseActionDisabled, HotspotUseActionDisabled);

        // Game objects are tracked by name string only; the same string is later used with
        // GameObject.Find when the scene is restored.
        Messenger<string>.AddListener(MessengerMessageType.GameObjectEnabled, GameObjectEnabled);
        Messenger<string>.AddListener(MessengerMessageType.GameObjectDisabled, GameObjectDisabled);

        // Map locations arrive as PublicConstants.MapLocation values and are keyed by that value
        // in Save's location map.
        Messenger<PublicConstants.MapLocation>.AddListener(MessengerMessageType.MapLocationUnlocked, LocationUnlocked);
        Messenger<PublicConstants.MapLocation>.AddListener(MessengerMessageType.MapLocationLocked, LocationLocked);
    }

    private void OnDisable()
    {
        // Mirrors OnEnable one for one; keep both lists identical when adding or removing an
        // event.
        Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupBegin, InitialSceneSetup);
        Messenger<string>.RemoveListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotEnabled, HotspotEnabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotDisabled, HotspotDisabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotExamineActionEnabled, HotspotExamineActionEnabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotExitActionEnabled, HotspotExitActionEnabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotItemActionEnabled, HotspotItemActionEnabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotSpeakActionEnabled, HotspotSpeakActionEnabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotTakeActionEnabled, HotspotTakeActionEnabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotUseActionEnabled, HotspotUseActionEnabled);

        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotExamineActionDisabled, HotspotExamineActionDisabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotExitActionDisabled, HotspotExitActionDisabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotItemActionDisabled, HotspotItemActionDisabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotSpeakActionDisabled, HotspotSpeakActionDisabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotTakeActionDisabled, HotspotTakeActionDisabled);
        Messenger<Hotspot>.RemoveListener(MessengerMessageType.HotspotUseActionDisabled, HotspotUseActionDisabled);

        Messenger<string>.RemoveListener(MessengerMessageType.GameObjectEnabled, GameObjectEnabled);
        Messenger<string>.RemoveListener(MessengerMessageType.GameObjectDisabled, GameObjectDisabled);

        Messenger<PublicConstants.MapLocation>.RemoveListener(MessengerMessageType.MapLocationUnlocked, LocationUnlocked);
        Messenger<PublicConstants.MapLocation>.RemoveListener(MessengerMessageType.MapLocationLocked, LocationLocked);
    }

    /// <summary>
    /// Restores the current scene from Save: game object visibility first, then whole-hotspot and
    /// per-action state. The bool payload is not read. When Save has no record for the scene,
    /// nothing is restored and the level is registered instead at the end.
    /// </summary>
    private void InitialSceneSetup(bool b)
    {
        // A null result means there is no stored entry for the level being set up, which skips the
        // whole restore block.
        SaveGameScene ScenePtr = Save.GetCurrentScene();

        if (ScenePtr != null)
        {
            //
            // GAME OBJECTS
            //

            Dictionary<string, SaveGameObject> GMap = ScenePtr.GetGameObjectMap();
            foreach (SaveGameObject GPtr in GMap.Values)
            {
                // Objects stored as disabled are hidden by turning off their renderer when they
                // have one, so they stay active; objects without a renderer are deactivated with
                // SetActive(false) instead.
                if (!GPtr.bEnabled)
                {
                    // DISABLE
                    GameObject GObj = GameObject.Find(GPtr.Name);
                    // GameObject.Find returns only active objects, so a name that is missing or
                    // already inactive in the scene is skipped silently.
                    if (GObj != null)
                    {
                        if (GObj.renderer != null)
                        {
                            GObj.renderer.enabled = false;
                        }
                        else
                        {
                            GObj.SetActive(false);
                        }
                    }

                }
                else
                {
                    // ENABLE
                    GameObject GObj = GameObject.Find(GPtr.Name);
                    // The enable path only switches a renderer back on; an object without a
                    // renderer is left in whatever state the scene gave it.
                    if (GObj != null && GObj.renderer != null)
                    {
                        GObj.renderer.enabled = true;
                    }
                    else
                    {
                    }
                }
                
            }

            //
            // HOTSPOTS
            //

            Dictionary<string, SaveGameHotspot> HMap = ScenePtr.GetHotspotMap();
            // Each stored hotspot is resolved by name through HotspotManager and has its
            // whole-hotspot flag applied in both directions.
            foreach (SaveGameHotspot HPtr in HMap.Values)
            {
                // The looked-up hotspot is used without a null check, so every name in the stored
                // map must match a hotspot the manager knows.
                Hotspot H = HotspotManager.GetInstance().GetHotspot(HPtr.Name);
                if (!HPtr.bEnabled)
                {
                    H.DisableHotspot(false);
                }
                else
                {
                    H.EnableHotspot(false);
                }

                // Actions are only ever disabled here: a stored true leaves the action as the
                // scene set it up, and a stored false turns it off. For example a hotspot saved
                // with TakeActionEnabled False and all others True gets exactly one
                // DisableHotspotAction call, for Take.
                if (!HPtr.ExamineActionEnabled)
                {
                    H.DisableHotspotAction(HotspotAction.ActionType.Examine, false);
                }
                if (!HPtr.ExitActionEnabled)
                {
                    H.DisableHotspotAction(HotspotAction.ActionType.Exit, false);
                }
                if (!HPtr.ItemActionEnabled)
                {
                    H.DisableHotspotAction(HotspotAction.ActionType.Item, false);
                }
                if (!HPtr.SpeakActionEnabled)
                {
                    H.DisableHotspotAction(HotspotAction.ActionType.Speak, false);
                }
                if (!HPtr.TakeActionEnabled)
                {
                    H.DisableHotspotAction(HotspotAction.ActionType.Take, false);
                }
                if (!HPtr.UseActionEnabled)
                {
                    H.DisableHotspotAction(HotspotAction.ActionType.Use, false);
                }
            }
        }

        // Checked again after the restore block; with no stored scene the currently loaded level
        // name is passed to OnLevelLoad so Save starts tracking it.
        if (Save.GetCurrentScene() == null)
        {
            string LevelName = Application.loadedLevelName;
            OnLevelLoad(LevelName);
        }
    }

    private void OnLevelLoad(string LevelName)
    {
        // Tells Save which level is now current; later hotspot and game object events are recorded
        // against it through SaveGameData.
        Save.SetLevel(LevelName);
    }

    //
    // SAVE EVENTS
    //

    private void HotspotExamineActionEnabled(Hotspot H)
    {
        // This handler and every one after it down to LocationLocked forwards a single Messenger
        // payload unchanged to the matching SaveGameData method, so Save reflects changes as they
        // happen instead of being gathered at save time.
        Save.EnableHotspotExamineAction(H);
    }

    private void HotspotExitActionEnabled(Hotspot H)
    {
        Save.EnableHotspotExitAction(H);
    }

    private void HotspotItemActionEnabled(Hotspot H)
    {
        Save.EnableHotspotItemAction(H);
    }

    private void HotspotSpeakActionEnabled(Hotspot H)
    {
        Save.EnableHotspotSpeakAction(H);
    }

    private void HotspotTakeActionEnabled(Hotspot H)
    {
        Save.EnableHotspotTakeAction(H);
    }

    private void HotspotUseActionEnabled(Hotspot H)
    {
        Save.EnableHotspotUseAction(H);
    }

    private void HotspotExamineActionDisabled(Hotspot H)
    {
        // Disable handlers pair with the enable handlers above; the action type is chosen by which
        // SaveGameData method is called, not by the payload.
        Save.DisableHotspotExamineAction(H);
    }

    private void HotspotExitActionDisabled(Hotspot H)
    {
        Save.DisableHotspotExitAction(H);
    }

    private void HotspotItemActionDisabled(Hotspot H)
    {
        Save.DisableHotspotItemAction(H);
    }

    private void HotspotSpeakActionDisabled(Hotspot H)
    {
        Save.DisableHotspotSpeakAction(H);
    }

    private void HotspotTakeActionDisabled(Hotspot H)
    {
        Save.DisableHotspotTakeAction(H);
    }

    private void HotspotUseActionDisabled(Hotspot H)
    {
        Save.DisableHotspotUseAction(H);
    }


    private void HotspotEnabled(Hotspot H)
    {
        // Whole-hotspot state is stored separately from the six per-action flags, matching the
        // Enabled attribute written by SaveScenes.
        Save.EnableHotspot(H);
    }

    private void HotspotDisabled(Hotspot H)
    {
        Save.DisableHotspot(H);
    }

    private void GameObjectEnabled(string G)
    {
        // The name recorded here is the one InitialSceneSetup later passes to GameObject.Find.
        Save.EnableGameObject(G);
    }

    private void GameObjectDisabled(string G)
    {
        Save.DisableGameObject(G);
    }

    private void LocationUnlocked(PublicConstants.MapLocation L)
    {
        // Lock state changes go straight into Save's location map, which SaveMapLocations writes
        // out.
        Save.UnlockLocation(L);
    }

    private void LocationLocked(PublicConstants.MapLocation L)
    {
        Save.LockLocation(L);
    }

    //
    // LOAD GAME
    //

    // LOAD
    public void LoadGame(int iSave, PublicConstants.SaveCallback FinishedCallback)
    {
        // Save is replaced before the file is opened, so even when the slot cannot be read the
        // callback receives a fresh, empty SaveGameData and any progress held before is gone.
        ClearCurrentData();

        // The path is built from the slot number, e.g. slot 2 gives persistentDataPath +
        // "/Save2.xml"; "SavedGame" matches the root used in every XPath query below and in
        // SaveCurrentGame.
        XMLIn = XMLInHandler.Create(Application.persistentDataPath + "/Save" + iSave + ".xml", "SavedGame");
        if (XMLIn != null)
        {
            // Each section is located by its own absolute XPath, so this order need not match the
            // order SaveCurrentGame writes them in. A missing required section or an unparsable
            // value throws out of LoadGame before FinishLoading starts, so the callback never runs
            // and Save keeps whatever was read up to that point.
            LoadFlags();
            LoadTasks();
            LoadMapLocations();
            LoadInventory();
            LoadLocation();
            LoadCharacters();
            LoadScenes();
            LoadLog();

            // The coroutine reads only Save, so the handler is closed and released straight after
            // it is started.
            StartCoroutine(FinishLoading(FinishedCallback));
		    XMLIn.Close();
		    XMLIn = null;
        }
        else
        {
            // No file or an unreadable file still completes through the same delayed callback,
            // with the empty data created by ClearCurrentData.
            Debug.LogWarning("Cannot Load SavedGame :" + iSave);
            StartCoroutine(FinishLoading(FinishedCallback));
		    XMLIn = null;
        }
      
    }

    private void LoadLog()
    {
        // Log is the only section treated as optional; with no Log element the log stays as the
        // fresh SaveGameData left it. Entries are appended rather than cleared first.
        XmlElement LogRootEl = (XMLIn.GetRoot().SelectSingleNode("/SavedGame/Log") as XmlElement);
        List<SaveGameLogEntry> LogList = Save.GetLog();

        if (LogRootEl != null)
        {
            XmlNodeList LogList_XML = LogRootEl.ChildNodes;

            for (int i = 0; i < LogList_XML.Count; i++)
            {
                // Each child is cast to XmlElement; a non-element child such as an XML comment
                // yields null and throws at GetAttribute, and the other loaders share this
                // requirement.
                XmlElement LogNode_XML = LogList_XML[i] as XmlElement;

                // Enum.Parse needs the exact member name that SaveLog wrote with ToString; an
                // unknown name throws ArgumentException.
                SaveGameLogEntry.LogEntryType Type = (SaveGameLogEntry.LogEntryType)System.Enum.Parse(typeof(SaveGameLogEntry.LogEntryType), LogNode_XML.GetAttribute("Type"));
                int Index = int.Parse(LogNode_XML.GetAttribute("Index"));
                string Data1 = LogNode_XML.GetAttribute("Data1");
                string Data2 = LogNode_XML.GetAttribute("Data2");

                SaveGameLogEntry Entry = new SaveGameLogEntry(Type, Index, Data1, Data2);
                LogList.Add(Entry);
            }

            // List.Sort uses SaveGameLogEntry's own default comparison, so entries end up ordered
            // by that rule rather than by their order in the file.
            LogList.Sort();

        }

    }

    private void LoadInventory()
    {
        // No null check: a file without an Inventory element throws NullReferenceException here.
        XmlElement InventoryRootEl = (XMLIn.GetRoot().SelectSingleNode("/SavedGame/Inventory") as XmlElement);
        XmlNodeList InventoryList_XML = InventoryRootEl.ChildNodes;

        XmlElement InventoryNode_XML;

        Dictionary<PublicConstants.ItemType, SaveGameItem> InventoryMap = Save.GetInventoryMap();
        List<SaveGameItem> InventoryList = Save.GetInventoryList();

        // Map and list are both cleared and refilled together; the list keeps the file order
        // written by SaveInventory, the map gives lookup by item type, and both hold the same
        // SaveGameItem objects.
        InventoryMap.Clear();
        InventoryList.Clear();

        for (int i = 0; i < InventoryList_XML.Count; i++)
        {
            InventoryNode_XML = InventoryList_XML[i] as XmlElement;

            PublicConstants.ItemType Item = (PublicConstants.ItemType)System.Enum.Parse(typeof(PublicConstants.ItemType), InventoryNode_XML.GetAttribute("Type"));

            SaveGameItem ItemObj = new SaveGameItem(Item);

            // Dictionary.Add throws ArgumentException if the same item type appears twice in the
            // file.
            InventoryMap.Add(Item, ItemObj);
            InventoryList.Add(ItemObj);
        }
    }

    private void LoadMapLocations()
    {
        XmlElement LocationsRootEl = (XMLIn.GetRoot().SelectSingleNode("/SavedGame/MapLocations") as XmlElement);
        XmlNodeList LocationList_XML = LocationsRootEl.ChildNodes;

        XmlElement LocationNode_XML;

        Dictionary<PublicConstants.MapLocation, SaveGameLocation> LocationMap = Save.GetLocationMap();

        // The map is emptied first so only locations present in the file remain.
        LocationMap.Clear();
        for (int i = 0; i < LocationList_XML.Count; i++)
        {
            LocationNode_XML = LocationList_XML[i] as XmlElement;

            PublicConstants.MapLocation Location = (PublicConstants.MapLocation)System.Enum.Parse(typeof(PublicConstants.MapLocation), LocationNode_XML.GetAttribute("Name"));
            // bool.Parse accepts the "True"/"False" text produced by bool.ToString in
            // SaveMapLocations, in any letter case; any other text throws FormatException.
            bool bLocked = bool.Parse(LocationNode_XML.GetAttribute("Locked"));

            LocationMap.Add(Location, new SaveGameLocation(Location, bLocked));
        }

        DebugLocationMap();
    }

    private void DebugLocationMap()
    {
        Dictionary<PublicConstants.MapLocation, SaveGameLocation> LocationMap = Save.GetLocationMap();
        foreach (SaveGameLocation LPtr in LocationMap.Values)
        {
        }
    }

    private void LoadTasks()
    {
        // Required section; each Task element carries a name and completed flag and may nest a
        // SubTasks element.
        XmlElement TasksRootEl = (XMLIn.GetRoot().SelectSingleNode("/SavedGame/Tasks") as XmlElement);
        XmlNodeList TaskList_XML = TasksRootEl.ChildNodes;
        XmlElement TaskNode_XML;
        XmlElement SubTasksNode_XML;
        XmlNodeList SubTaskList_XML;
        XmlElement SubTaskNode_XML;

        Dictionary<PublicConstants.EpisodeTask, GameTask> TaskMap = Save.GetTaskMap();
        TaskMap.Clear();

        for (int i = 0; i < TaskList_XML.Count; i++)
        {
            TaskNode_XML = TaskList_XML[i] as XmlElement;
            PublicConstants.EpisodeTask Task = (PublicConstants.EpisodeTask)System.Enum.Parse(typeof(PublicConstants.EpisodeTask), TaskNode_XML.GetAttribute("Name"));
            bool bCompleted = bool.Parse(TaskNode_XML.GetAttribute("Completed"));

            GameTask T = new GameTask(Task, bCompleted);

            // The task is stored before its subtasks are read; AddSubTask then fills the same
            // object that is already in the map.
            TaskMap.Add(Task, T);

            if (TaskNode_XML.HasChildNodes)
            {
                // Relative XPath selects the first child element named SubTasks; SaveTasks writes
                // it only for tasks that have subtasks, so its absence is normal.
                SubTasksNode_XML = TaskNode_XML.SelectSingleNode("SubTasks") as XmlElement;
                if (SubTasksNode_XML != null)
                {
                    SubTaskList_XML = SubTasksNode_XML.ChildNodes;

                    for (int j = 0; j < SubTaskList_XML.Count; j++)
                    {
                        SubTaskNode_XML = SubTaskList_XML[j] as XmlElement;

                        string Name = SubTaskNode_XML.GetAttribute("Name");
                        PublicConstants.EpisodeSubTask SubTask = (PublicConstants.EpisodeSubTask)System.Enum.Parse(typeof(PublicConstants.EpisodeSubTask), Name);
                        bool bSubTaskCompleted = bool.Parse(SubTaskNode_XML.GetAttribute("Completed"));

                        T.AddSubTask(new GameSubTask(SubTask, bSubTaskCompleted));
                    }
                }
            }
        }
    }

    private void LoadFlags()
    {
        // Required section; every Flag element needs both a Name matching an EpisodeFlag member
        // and a Value of True or False.
        XmlElement FlagsRootEl = (XMLIn.GetRoot().SelectSingleNode("/SavedGame/Flags") as XmlElement);
        XmlNodeList FlagList_XML = FlagsRootEl.ChildNodes;
        XmlElement FlagNode_XML;

        Dictionary<PublicConstants.EpisodeFlag, bool> FlagMap = Save.GetFlagMap();
        FlagMap.Clear();

        for (int i = 0; i < FlagList_XML.Count; i++)
        {
            FlagNode_XML = FlagList_XML[i] as XmlElement;
            PublicConstants.EpisodeFlag Flag = (PublicConstants.EpisodeFlag)System.Enum.Parse(typeof(PublicConstants.EpisodeFlag), FlagNode_XML.GetAttribute("Name"));

            // A flag name repeated in the file throws at Add.
            FlagMap.Add(Flag, bool.Parse(FlagNode_XML.GetAttribute("Value")));
        }
    }

    private void LoadLocation()
    {
        // Only the scene name is recorded in Save; no level is loaded here.
        XmlElement LocationEl = (XMLIn.GetRoot().SelectSingleNode("/SavedGame/Location") as XmlElement);
        string SceneName = LocationEl.GetAttribute("Scene");

        Save.SetSceneName(SceneName);
    }

    private void LoadScenes()
    {
        // Rebuilds every stored scene, not just the current one, keyed by scene name. Each Scene
        // element must contain both a Hotspots and a GameObjects element, because neither lookup
        // is null-checked.
        XmlElement ScenesRootEl = (XMLIn.GetRoot().SelectSingleNode("/SavedGame/Scenes") as XmlElement);
        XmlNodeList SceneList_XML = ScenesRootEl.ChildNodes;

        Dictionary<string, SaveGameScene> SceneMap = Save.GetSceneMap();
        SceneMap.Clear();

        foreach (XmlNode SceneNode in SceneList_XML)
        {
            XmlElement SceneElement = SceneNode as XmlElement;
            string SceneName = SceneElement.GetAttribute("Name");
            SaveGameScene Scene = new SaveGameScene(SceneName);
            SceneMap.Add(SceneName, Scene);

            //
            // add hotspots
            //

            XmlElement HotspotsEl = SceneElement.SelectSingleNode("Hotspots") as XmlElement;
            XmlNodeList HotspotList_XML = HotspotsEl.ChildNodes;
            Dictionary<string, SaveGameHotspot> HotspotMap = new Dictionary<string, SaveGameHotspot>();

            foreach (XmlNode HotspotNode in HotspotList_XML)
            {
                XmlElement HotspotElement = HotspotNode as XmlElement;
                string Name = HotspotElement.GetAttribute("Name");

                SaveGameHotspot Hotspot = new SaveGameHotspot(Name);

                // Enabled is required on every hotspot, while the six action attributes are
                // optional; when one is absent that flag keeps whatever the SaveGameHotspot
                // constructor set.
                Hotspot.bEnabled = bool.Parse(HotspotElement.GetAttribute("Enabled"));  

                if (HotspotElement.HasAttribute("ExamineActionEnabled"))
                {
                    Hotspot.ExamineActionEnabled = bool.Parse(HotspotElement.GetAttribute("ExamineActionEnabled"));
                }

                if (HotspotElement.HasAttribute("ExitActionEnabled"))
                {
                    Hotspot.ExitActionEnabled = bool.Parse(HotspotElement.GetAttribute("ExitActionEnabled"));
                }

                if (HotspotElement.HasAttribute("ItemActionEnabled"))
                {
                    Hotspot.ItemActionEnabled = bool.Parse(HotspotElement.GetAttribute("ItemActionEnabled"));
                }

                if (HotspotElement.HasAttribute("SpeakActionEnabled"))
                {
                    Hotspot.SpeakActionEnabled = bool.Parse(HotspotElement.GetAttribute("SpeakActionEnabled"));
                }

                if (HotspotElement.HasAttribute("TakeActionEnabled"))
                {
                    Hotspot.TakeActionEnabled = bool.Parse(HotspotElement.GetAttribute("TakeActionEnabled"));
                }

                if (HotspotElement.HasAttribute("UseActionEnabled"))
                {
                    Hotspot.UseActionEnabled = bool.Parse(HotspotElement.GetAttribute("UseActionEnabled"));
                }

                // Hotspot names must be unique within a scene or Add throws.
                HotspotMap.Add(Name, Hotspot);
            }

            //
            // add game objects
            //

            XmlElement GameObjectsEl = SceneElement.SelectSingleNode("GameObjects") as XmlElement;
            XmlNodeList GameObjectList_XML = GameObjectsEl.ChildNodes;
            Dictionary<string, SaveGameObject> GameObjectMap = new Dictionary<string, SaveGameObject>();

            foreach (XmlNode GameObjectNode in GameObjectList_XML)
            {
                XmlElement GameObjectElement = GameObjectNode as XmlElement;
                string Name = GameObjectElement.GetAttribute("Name");

                // The local is named GameObject, so inside this loop that name refers to the
                // variable and not to the Unity type.
                SaveGameObject GameObject = new SaveGameObject(Name);

                GameObject.bEnabled = bool.Parse(GameObjectElement.GetAttribute("Enabled"));

                GameObjectMap.Add(Name, GameObject); 
            }

            // Both maps are attached only after they are fully built, replacing any the new scene
            // object had.
            Scene.SetHotspotMap(HotspotMap);
            Scene.SetGameObjectMap(GameObjectMap);
        }
    }

    private void LoadCharacters()
    {
        // Characters are read into a new list that replaces Save's character data; applying
        // positions or animations to live characters is left to whoever consumes Save.
        XmlElement CharactersRootEl = (XMLIn.GetRoot().SelectSingleNode("/SavedGame/Characters") as XmlElement);
        XmlNodeList CharacterList_XML = CharactersRootEl.ChildNodes;

        List<CharacterSaveGameData> CharacterList = new List<CharacterSaveGameData>();

        foreach (XmlNode CharacterNode_XML in CharacterList_XML)
        {
            XmlElement CharacterElement = CharacterNode_XML as XmlElement;
            string Name = CharacterElement.GetAttribute("Name");
            // Position and rotation go through the handler's helpers, which must match the
            // SerializeVector3 and SerializeQuaternion calls in SaveCharacters.
            Vector3 Position = XMLIn.DeserializeVector3(CharacterElement, "Position");
            Quaternion Rotation = XMLIn.DeserializeQuaternion(CharacterElement, "Rotation");
            string IdleAnim = CharacterElement.GetAttribute("IdleAnimName");

            // Defaults when the attribute is missing: not locked down, agent enabled.
            bool bLockedDown = false;
            if (CharacterElement.HasAttribute("LockedDown"))
            {
                bLockedDown = bool.Parse(CharacterElement.GetAttribute("LockedDown"));
            }

            bool bAgentEnabled = true;
            if (CharacterElement.HasAttribute("AgentEnabled"))
            {
                bAgentEnabled = bool.Parse(CharacterElement.GetAttribute("AgentEnabled"));
            }

            CharacterList.Add(new CharacterSaveGameData(Name, IdleAnim, Position, Rotation, bAgentEnabled, bLockedDown));

        }

        Save.SetCharacterData(CharacterList);
    }

    private IEnumerator FinishLoading(PublicConstants.SaveCallback CB)
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the callback does not fire
        // until time resumes.
        yield return new WaitForSeconds(1.00f);
        // The callback receives the shared Save object itself, the same one GetCurrentData
        // returns.
        CB.Invoke(Save);
    }

    //
    // SAVE GAME
    //

    // SAVE
    public void SaveCurrentGame(int iSave, PublicConstants.SimpleCallback FinishedCallback)
    {
        // A fresh writer is created for every save; Init takes the slot number and the root
        // element name that LoadGame's XPath queries expect.
        XMLOut = new XMLOutHandler();
        XMLOut.Init(iSave, "SavedGame");

        // Unlike loading, characters and the location come from the live scene at this moment,
        // while the other sections come from Save.
        SaveFlags();
        SaveTasks();
        SaveMapLocations();
        SaveInventory();
        SaveLocation();
        SaveScenes();
        SaveCharacters();
        SaveLog();

        // The XML is written out before the screenshot, so the data file is complete even if the
        // capture fails.
        XMLOut.Save();

        // save screenshot
        SaveScreenshot(iSave);

        StartCoroutine(FinishSaving(FinishedCallback));

        // The coroutine only waits and calls back, so the writer is closed straight after it is
        // started.
        XMLOut.Close();
        XMLOut = null;
    }

    private void SaveSteamScreenshot(int iSave)
    {
        // Builds a relative path under a Saves folder rather than under persistentDataPath and
        // hands it to the camera's Steam screenshot call.
        string Filespec = "Saves/Save" + iSave + ".png";
        CameraManager.GetInstance().GetCurrentCamera().TakeScreenshotSteam(Filespec);
    }

    private void SaveScreenshot(int iSave)
    {
        string Filespec = Application.persistentDataPath + "/Save" + iSave + ".png";
        // Writes beside the XML in persistentDataPath using the slot number.
        CameraManager.GetInstance().GetCurrentCamera().TakeScreenshot(Filespec);
    }

    private void SaveLog()
    {
        // Attribute names here must match those read in LoadLog: Index, Data1, Data2 and Type.
        XmlElement LogRootEl = XMLOut.CreateElement("Log");

        List<SaveGameLogEntry> LogList = Save.GetLog();

        XmlElement LogEl;
        foreach (SaveGameLogEntry LogPtr in LogList)
        {
            LogEl = XMLOut.CreateElement("LogEntry");
            LogEl.SetAttribute("Index", LogPtr.iIndex.ToString());
            LogEl.SetAttribute("Data1", LogPtr.Data1);
            LogEl.SetAttribute("Data2", LogPtr.Data2);
            LogEl.SetAttribute("Type", LogPtr.Type.ToString());

            LogRootEl.AppendChild(LogEl);
        }

        XMLOut.GetRoot().AppendChild(LogRootEl);
    }

    private void SaveInventory()
    {
        XmlElement InventoryRootEl = XMLOut.CreateElement("Inventory");

        // Iterates the list rather than the map so the file keeps the player's inventory order.
        List<SaveGameItem> InventoryList = Save.GetInventoryList();
        
        XmlElement InventoryEl;
        foreach (SaveGameItem ItemPtr in InventoryList)
        {
            InventoryEl = XMLOut.CreateElement("Item");
            InventoryEl.SetAttribute("Type", ItemPtr.Item.ToString());
         
            InventoryRootEl.AppendChild(InventoryEl);
        }

        XMLOut.GetRoot().AppendChild(InventoryRootEl);
    }

    private void SaveMapLocations()
    {
        // Dictionary key order is unspecified, so MapLocation elements may appear in any order;
        // LoadMapLocations does not depend on it.
        XmlElement LocationsRootEl = XMLOut.CreateElement("MapLocations");

        Dictionary<PublicConstants.MapLocation, SaveGameLocation> LocationMap = Save.GetLocationMap();

        SaveGameLocation L;

        XmlElement LocationEl;
        foreach (PublicConstants.MapLocation LPtr in LocationMap.Keys)
        {
            LocationEl = XMLOut.CreateElement("MapLocation");
            LocationEl.SetAttribute("Name", LPtr.ToString());
            
            // Lock state is read back from the map for each key and written as bool text, e.g.
            // "True".
            if (LocationMap.TryGetValue(LPtr, out L))
            {
                LocationEl.SetAttribute("Locked", L.bLocked.ToString());
            }
            else
            {
                LocationEl.SetAttribute("Locked", false.ToString());
            }

            LocationsRootEl.AppendChild(LocationEl);
        }

        XMLOut.GetRoot().AppendChild(LocationsRootEl);
    }

    private void SaveTasks()
    {
        // Each task writes a SubTasks child only when it has at least one subtask, matching the
        // optional read in LoadTasks.
        XmlElement TasksRootEl = XMLOut.CreateElement("Tasks");

        Dictionary<PublicConstants.EpisodeTask, GameTask> TaskMap = Save.GetTaskMap();

        GameTask Task;

        XmlElement TaskEl;
        foreach (PublicConstants.EpisodeTask TPtr in TaskMap.Keys)
        {
            TaskEl = XMLOut.CreateElement("Task");
            TaskEl.SetAttribute("Name", TPtr.ToString());

            if (TaskMap.TryGetValue(TPtr, out Task))
            {
                TaskEl.SetAttribute("Completed", Task.Completed.ToString());
            }
            else
            {
                TaskEl.SetAttribute("Completed", false.ToString());
            }

            // Task holds the value from TryGetValue; the null check guards the SubTasks access.
            if (Task != null && Task.SubTasks.Count > 0)
            {
                XmlElement SubTasksRootEl = XMLOut.CreateElement("SubTasks");
                XmlElement SubTaskEl;
                foreach (GameSubTask SubTaskPtr in Task.SubTasks.Values)
                {
                    SubTaskEl = XMLOut.CreateElement("SubTask");
                    SubTaskEl.SetAttribute("Name", SubTaskPtr.SubTask.ToString());
                    SubTaskEl.SetAttribute("Completed", SubTaskPtr.Completed.ToString());

                    SubTasksRootEl.AppendChild(SubTaskEl);
                }

                TaskEl.AppendChild(SubTasksRootEl);
            }

            TasksRootEl.AppendChild(TaskEl);
        }

        XMLOut.GetRoot().AppendChild(TasksRootEl);
    }

    private void SaveFlags()
    {
        // Writes every flag with its value as "True" or "False", the text bool.Parse expects on
        // load.
        XmlElement FlagsRootEl = XMLOut.CreateElement("Flags");

        Dictionary<PublicConstants.EpisodeFlag, bool> FlagMap = Save.GetFlagMap();
        bool bValue;
        
        XmlElement FlagEl;
        foreach (PublicConstants.EpisodeFlag FPtr in FlagMap.Keys)
        {
            FlagEl = XMLOut.CreateElement("Flag");
            FlagEl.SetAttribute("Name", FPtr.ToString());

            if (FlagMap.TryGetValue(FPtr, out bValue))
            {
                FlagEl.SetAttribute("Value", bValue.ToString());
            }
            else
            {
                FlagEl.SetAttribute("Value", false.ToString());
            }

            FlagsRootEl.AppendChild(FlagEl);
        }

        XMLOut.GetRoot().AppendChild(FlagsRootEl);
    }

    private void SaveCharacters()
    {
        XmlElement CharactersRootEl = XMLOut.CreateElement("Characters");

        // Source is the live character list from CharacterManager, not Save, so positions and
        // rotations reflect the scene at the moment of saving.
        List<Character> CharacterList = CharacterManager.GetInstance().GetAllCharacters();
               
        XmlElement CharacterEl;
        foreach (Character CPtr in CharacterList)
        {
            CharacterEl = XMLOut.CreateElement("Character");
            // The name is the ToString of the character's Char value; LoadCharacters keeps it as a
            // plain string.
            CharacterEl.SetAttribute("Name", CPtr.Char.ToString());
            XMLOut.SerializeVector3(CharacterEl, "Position", CPtr.transform.position);
            XMLOut.SerializeQuaternion(CharacterEl, "Rotation", CPtr.transform.rotation);
            CharacterEl.SetAttribute("IdleAnimName", CPtr.IdleAnimName);
            // GetAgent is used without a null check, so every listed character must have an agent.
            CharacterEl.SetAttribute("AgentEnabled", CPtr.GetAgent().enabled.ToString());
            CharacterEl.SetAttribute("LockedDown", CPtr.IsLockedDown().ToString());
        

            CharactersRootEl.AppendChild(CharacterEl);
        }

        XMLOut.GetRoot().AppendChild(CharactersRootEl);
    }

    private void SaveScenes()
    {
        // Writes every scene held in Save, including ones not currently loaded, with all six
        // action flags always present.
        XmlElement ScenesRootEl = XMLOut.CreateElement("Scenes");

        Dictionary<string, SaveGameScene> SceneMap = Save.GetSceneMap();
        
        XmlElement SceneEl;
        foreach (SaveGameScene ScenePtr in SceneMap.Values)
        {

            SceneEl = XMLOut.CreateElement("Scene");
            SceneEl.SetAttribute("Name", ScenePtr.SceneName);

            //
            // add hotspots
            //

            XmlElement HotspotsRootEl = XMLOut.CreateElement("Hotspots");

            Dictionary<string, SaveGameHotspot> HotspotMap = ScenePtr.GetHotspotMap();

            XmlElement HotspotEl;
            foreach (SaveGameHotspot HPtr in HotspotMap.Values)
            {
                HotspotEl = XMLOut.CreateElement("Hotspot");
                HotspotEl.SetAttribute("Name", HPtr.Name);
                HotspotEl.SetAttribute("Enabled", HPtr.bEnabled.ToString());
                HotspotEl.SetAttribute("ExamineActionEnabled", HPtr.ExamineActionEnabled.ToString());
                HotspotEl.SetAttribute("ExitActionEnabled", HPtr.ExitActionEnabled.ToString());
                HotspotEl.SetAttribute("ItemActionEnabled", HPtr.ItemActionEnabled.ToString());
                HotspotEl.SetAttribute("SpeakActionEnabled", HPtr.SpeakActionEnabled.ToString());
                HotspotEl.SetAttribute("TakeActionEnabled", HPtr.TakeActionEnabled.ToString());
                HotspotEl.SetAttribute("UseActionEnabled", HPtr.UseActionEnabled.ToString());

                HotspotsRootEl.AppendChild(HotspotEl);
            }
            SceneEl.AppendChild(HotspotsRootEl);

            //
            // add game objects
            //

            XmlElement GameObjectsRootEl = XMLOut.CreateElement("GameObjects");

            Dictionary<string, SaveGameObject> GameObjMap = ScenePtr.GetGameObjectMap();

            XmlElement GameObjEl;
            foreach (SaveGameObject GameObjPtr in GameObjMap.Values)
            {
                GameObjEl = XMLOut.CreateElement("GameObject");
                GameObjEl.SetAttribute("Name", GameObjPtr.Name);
                GameObjEl.SetAttribute("Enabled", GameObjPtr.bEnabled.ToString());

                GameObjectsRootEl.AppendChild(GameObjEl);
            }
            SceneEl.AppendChild(GameObjectsRootEl);

            ScenesRootEl.AppendChild(SceneEl);
        }

        XMLOut.GetRoot().AppendChild(ScenesRootEl);
    }

    private void SaveLocation()
    {
        XmlElement LocationEl = XMLOut.CreateElement("Location");

        // Records the level loaded right now, which LoadLocation later hands to Save.SetSceneName.
        LocationEl.SetAttribute("Scene", Application.loadedLevelName);

        XMLOut.GetRoot().AppendChild(LocationEl);
    }

    private IEnumerator FinishSaving(PublicConstants.SimpleCallback CB)
    {
        // Same fixed one-second scaled-time wait as loading before the callback runs.
        yield return new WaitForSeconds(1.00f);
        CB.Invoke();
    }

    //
    // DELETE SAVE
    //

    public void DeleteSaveGame(int Index, PublicConstants.SimpleCallback FinishedCallback)
    {
        // File.Delete does nothing when the XML file does not exist.
        string Path = Application.persistentDataPath + "/Save" + Index + ".xml";
        System.IO.File.Delete(Path);

        // The screenshot path comes from swapping the extension, e.g. Save3.xml becomes Save3.png,
        // and is removed only when present.
        string ssPath = Path.Replace(".xml", ".png");
        if (System.IO.File.Exists(ssPath))
        {
            System.IO.File.Delete(ssPath);
        }

        StartCoroutine(FinishDeleting(FinishedCallback));
    }

    /// <summary>
    /// Same one-second delay pattern, so callers of save, load and delete all get asynchronous
    /// completion.
    /// </summary>
    private IEnumerator FinishDeleting(PublicConstants.SimpleCallback CB)
    {
        yield return new WaitForSeconds(1.00f);
        CB.Invoke();
    }

    public bool DoesSaveExist(int iSave)
    {
        // Checks only the XML file; a slot with a screenshot but no XML counts as empty.
        string Path = Application.persistentDataPath + "/Save" + iSave + ".xml";

        return System.IO.File.Exists(Path);
    }

    public void ClearCurrentData()
    {
        // Replaces the shared object; references taken earlier from GetCurrentData still point to
        // the old data.
        Save = new SaveGameData();
    }

    public SaveGameData GetCurrentData()
    {
        // Returns the live shared object, so changes made by the caller go straight into what the
        // next save writes.
        return Save;
    }

    public static SaveGameManager GetInstance()
    {
        // Null until some instance has run Awake.
        return Instance;
    }

    private void CheckSave()
    {
        // Creates data only when none exists, so the static record carries across scenes and
        // through later managers waking.
        if (Save == null)
        {
            Save = new SaveGameData();
        }
    }


}
