// The host's scenes: for each scene name the code loads, the objects the code expects there, built with the
// plain Unity API. There are no scene files: what a scene would wire in the inspector is filled by Wire, one
// generic step (a blank object of the declared type for each unset reference, the one instance of a manager,
// arrays at the sizes the code indexes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// The sizes of the arrays that the code indexes by a fixed count.
	static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
	{
		{ "LoadSavePanel.Items", 5 }, { "LoadSavePanel.DeleteButtons", 5 }, { "HelpPanel.Panels", 1 },
		{ "InventoryPanel.ItemHolders", 7 }, { "InventoryPanel.BeltItemOffsets", 7 }, { "InventoryScreenPanel.Slots", 15 },
	};

	// Scripts that the code reaches through a widget field (LeftArrow.GetComponent<LeftInventoryButton>()), and
	// fields that name an object another field already holds.
	static readonly Dictionary<string, Type> OnField = new Dictionary<string, Type>
	{
		{ "InventoryPanel.LeftArrow", typeof(LeftInventoryButton) }, { "InventoryPanel.RightArrow", typeof(RightInventoryButton) },
		{ "RadialMenuPanel.Examine", typeof(RadialMenuExamine) }, { "RadialMenuPanel.Use", typeof(RadialMenuUse) },
		{ "RadialMenuPanel.Speak", typeof(RadialMenuSpeak) }, { "RadialMenuPanel.Take", typeof(RadialMenuTake) },
		{ "RadialMenuPanel.Center", typeof(RadialMenuItem) }, { "ConversationPanel.DialogueMenuLabel", typeof(ConversationMenuItem) },
	};
	static readonly Dictionary<string, string> Under = SettingsTabs(new Dictionary<string, string> { { "MainMenuRoot.QuitButton", "Panel" } });
	// Each settings widget sits in its tab's panel.
	static Dictionary<string, string> SettingsTabs(Dictionary<string, string> under)
	{
		foreach ((string panel, string names) in new[] { ("GamePanel", "Subtitles Controls Help"), ("GraphicsPanel", "Resolution Windowed VSync Quality Apply"), ("SoundPanel", "Voice Music Effects") })
			foreach (string name in names.Split(' '))
				foreach (string part in new[] { "OptionsButton", "Label", "LeftLabel", "RightLabel", "Button", "Icons0", "Icons1", "Icons2" })
					under["MainMenuSettings." + name + part] = panel;
		return under;
	}
	static readonly Dictionary<string, string> Same = new Dictionary<string, string>
	{
		{ "RadialMenuPanel.ExamineButton", "Examine" }, { "RadialMenuPanel.UseButton", "Use" },
		{ "RadialMenuPanel.SpeakButton", "Speak" }, { "RadialMenuPanel.TakeButton", "Take" },
	};
	// Fields a scene leaves empty (an inventory screen slot holds no item until the screen opens; the title has no UI prefab).
	static readonly HashSet<string> Empty = new HashSet<string> { "InventorySlot.Item", "UIManager.UIPrefab" };

	// Components that a script finds on its own object (Own) or below it (Below) rather than through a field.
	static readonly Dictionary<Type, Type[]> Own = new Dictionary<Type, Type[]>
	{
		{ typeof(CameraTransition), new[] { typeof(TwirlEffect) } },
		{ typeof(Character), new[] { typeof(NavMeshAgent), typeof(Animation) } },
		{ typeof(ConversationMenuItem), new[] { typeof(UILabel) } },
		{ typeof(ConversationPanelPortrait), new[] { typeof(UISprite) } },
		{ typeof(DeluxeImageButton), new[] { typeof(UIImageButton) } },
		{ typeof(GameCamera), new[] { typeof(Camera), typeof(AudioListener), typeof(CameraTransition), typeof(Vignetting) } },
		{ typeof(Hotspot), new[] { typeof(HighlightableObject), typeof(Collider) } },
		{ typeof(InventoryItemHolder), new[] { typeof(UISprite) } },
		{ typeof(InventoryItem3D), new[] { typeof(Renderer) } },
		{ typeof(InventorySlot), new[] { typeof(UISprite), typeof(Collider) } },
		{ typeof(LoadSaveBackButton), new[] { typeof(UIImageButton) } },
		{ typeof(LoadSaveDeleteButton), new[] { typeof(UIImageButton) } },
		{ typeof(LoadSaveLabelButton), new[] { typeof(UIImageButton) } },
		{ typeof(LoadSaveUpDownButton), new[] { typeof(UIImageButton) } },
		{ typeof(MapLocationButton), new[] { typeof(UIButton) } },
		{ typeof(MenuButton), new[] { typeof(UILabel) } },
		{ typeof(PlayerCharacter), new[] { typeof(Character), typeof(GamepadController) } },
		{ typeof(PathMesh), new[] { typeof(MeshCollider) } },
		{ typeof(RadialMenuPanel), new[] { typeof(RadialMenuItemButton) } },
		{ typeof(UserInterfaceCamera), new[] { typeof(Camera) } },
		{ typeof(ApartmentBlind), new[] { typeof(MegaBend) } },
	};
	static readonly Dictionary<Type, Type[]> Below = new Dictionary<Type, Type[]>
	{
		{ typeof(ControlBar), new[] { typeof(UILabel), typeof(UISprite) } },
		{ typeof(DeluxeImageButton), new[] { typeof(UISprite) } },
		{ typeof(LoadSaveBackButton), new[] { typeof(UILabel), typeof(UISprite) } },
		{ typeof(LoadSaveDeleteButton), new[] { typeof(UISprite) } },
		{ typeof(LoadSaveLabelButton), new[] { typeof(UISprite) } },
		{ typeof(LoadSaveUpDownButton), new[] { typeof(UISprite) } },
		{ typeof(OptionsSlider), new[] { typeof(UISlider) } },
		{ typeof(SettingsMenuButton), new[] { typeof(MenuButton), typeof(UILabel), typeof(UITiledSprite) } },
	};

	public static void Build(string scene)
	{
		switch (scene)
		{
			case "Init":
				new GameObject("InitScene", typeof(InitScene));
				break;
			case "Menu":
				Manager<ProfileManager>();
				Managers();
				// The title's UI is the scene's own; its UIManager (as the credits') has no prefab and is there to end a game's UI.
				MenuUI();
				Manager<UIManager>();
				Manager<SceneManager>();
				break;
			case "Credits":
				Managers();
				Manager<CreditsSceneManager>();
				Manager<UIManager>();
				Manager<ScrollCredits>().LoopPosition = 10f;
				break;
			default:
				Managers();
				GameScene();
				break;
		}
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			if (go.transform.parent == null) Wire(go);
	}

	static void Managers()
	{
		// The scene's music: one background track, its clip blank (the art is missing) and a minute long.
		AudioManager audio = Manager<AudioManager>();
		BackgroundTrack music = Child<BackgroundTrack>(audio.gameObject);
		music.Source = music.gameObject.AddComponent<AudioSource>();
		music.Source.clip = new AudioClip { name = "Music", length = 60f };
		music.EndPoint = 60 * 44100;
		audio.BackgroundTracks = new[] { music };
		Manager<SaveGameManager>();
		Manager<CrossPlatformInput>();
	}

	// A game scene: its managers, the game UI, a camera looking down at the floor, the player at the entrance.
	static void GameScene()
	{
		Manager<SceneManager>();
		Manager<UIManager>().UIPrefab = GameUI();
		foreach (Type t in new[] { typeof(GraphReader), typeof(ConversationManager), typeof(ActionQueueManager), typeof(HotspotManager),
			typeof(GlobalHotspotManager), typeof(CharacterManager), typeof(PointManager), typeof(RaycastManager), typeof(StreamManager),
			typeof(CutsceneManager), typeof(IdleMonitor), typeof(TalkingHeadsManager), typeof(CoroutineManager) })
			new GameObject(t.Name, t);

		CameraManager cameras = Manager<CameraManager>();
		GameCamera main = Child<GameCamera>(cameras.gameObject);
		main.name = "MainCamera";
		main.transform.position = new Vector3(0, 10, -10);
		main.transform.rotation = Quaternion.Euler(45, 0, 0);
		cameras.Main = main;
		cameras.Cams = new[] { main };

		PathMesh floor = Manager<PathMesh>();
		floor.transform.localScale = new Vector3(40, 0.1f, 40);

		EntrancePointManager entrances = Manager<EntrancePointManager>();
		EntrancePoint entrance = Child<EntrancePoint>(entrances.gameObject);
		entrance.AllOthers = true;
		entrances.Entrances = new[] { entrance };

		PlayerCharacter player = Manager<PlayerCharacter>();
		player.name = "Player";
		player.bEnabled = true;
		Actor(player.gameObject.AddComponent<Character>());
	}

	// A character: a walking pace, and its animations as blank clips (the art is missing) under the names the code plays.
	static void Actor(Character character)
	{
		character.WalkSpeed = 1f;
		Animation animation = character.gameObject.AddComponent<Animation>();
		foreach (string clip in new[] { character.IdleAnimName, character.GetWalkAnimationName(), "Run" })
			animation.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
	}

	static GameObject GameUI()
	{
		GameObject ui = UI("GameUI");
		EngineLoop.MakePrefab(ui);
		Child<UserInterfaceCamera>(ui);
		Child<MainMenuRoot>(ui).InGame = true;
		foreach (Type t in new[] { typeof(GameUIPanel), typeof(InventoryPanel), typeof(InventoryScreenPanel), typeof(TaskListPanel),
			typeof(MapUIPanel), typeof(RadialMenuPanel), typeof(HotspotPanel), typeof(ConversationPanel), typeof(LoadSavePanel),
			typeof(MainMenuSettings), typeof(LoadingScreen), typeof(HelpPanel), typeof(BusyPanel), typeof(CameraBlink) })
			Child(ui, t);
		ui.GetComponentInChildren<MainMenuSettings>().InGame = true;
		Wire(ui);
		// Each map location leads to the scene named after it.
		foreach (MapLocationButton location in ui.GetComponentsInChildren<MapLocationButton>(true))
			location.Scene = location.Location.ToString();
		return ui;
	}

	static T Manager<T>() where T : Component
	{
		return new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
	}

	static T Child<T>(GameObject parent) where T : Component { return (T)Child(parent, typeof(T)); }
	static Component Child(GameObject parent, Type t)
	{
		GameObject go = new GameObject(t.Name, t);
		go.transform.parent = parent.transform;
		return go.GetComponent(t);
	}

	// A UI is kept from scene to scene: the game's across game scenes, the title's into the game, where UIManager swaps it.
	static GameObject UI(string name)
	{
		return new GameObject(name, typeof(UIPrefabExists), typeof(DontDestroyMe));
	}

	static void MenuUI()
	{
		GameObject ui = UI("MenuUI");
		Child<UserInterfaceCamera>(ui);
		MainMenuRoot root = Child<MainMenuRoot>(ui);
		root.VersionText = new TextAsset(Version());
		Child<LoadingScreen>(ui);
		Child<LoadSavePanel>(ui);
		Child<MainMenuSettings>(ui);
		Child<HelpPanel>(ui);
		Child<BusyPanel>(ui);
		Child<ConversationPanel>(ui);
		Wire(ui);
		// The title menu has no Resume or Save.
		root.ResumeGameButton.gameObject.SetActive(false);
		root.SaveGameButton.gameObject.SetActive(false);
	}

	static string Version()
	{
		string file = System.IO.Path.Combine(AppContext.BaseDirectory, "VersionText.txt");
		return System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file).Trim() : "";
	}

	// Fills what a scene would wire: each unset public reference of each script below root gets a blank object of
	// its type (a manager's one instance where there is one), strings and serializable classes get Unity's defaults.
	public static void Wire(GameObject root)
	{
		Queue<(Component, int)> todo = new Queue<(Component, int)>();
		foreach (Component c in root.GetComponentsInChildren<Component>(true)) todo.Enqueue((c, 0));
		while (todo.Count > 0)
		{
			(Component owner, int depth) = todo.Dequeue();
			if (Own.TryGetValue(owner.GetType(), out Type[] own))
				foreach (Type t in own)
					if (owner.GetComponent(t) == null) todo.Enqueue((owner.gameObject.AddComponent(t), depth));
			if (Below.TryGetValue(owner.GetType(), out Type[] below))
				foreach (Type t in below)
					if (owner.GetComponentInChildren(t) == null) todo.Enqueue((Child(owner.gameObject, t), depth));
			if (depth > 4 || owner.GetType().Namespace == "UnityEngine") continue;
			FieldInfo[] fields = owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
				.Where(f => !f.IsInitOnly && !Empty.Contains(Key(owner, f))).OrderBy(f => f.FieldType == typeof(UIPanel) ? 0 : Same.ContainsKey(Key(owner, f)) ? 2 : 1).ToArray();
			foreach (FieldInfo f in fields)
			{
				Type t = f.FieldType;
				object value = f.GetValue(owner);
				if (t == typeof(string) && value == null) f.SetValue(owner, "");
				else if (t.IsArray)
				{
					// An array of things that each stand for an item (belt art, screen items) or a map location holds one for every one.
					FieldInfo item = t.GetElementType().GetFields().FirstOrDefault(i => i.FieldType == typeof(PublicConstants.ItemType) || i.FieldType == typeof(PublicConstants.MapLocation));
					Array items = Enum.GetValues(item != null ? item.FieldType : typeof(PublicConstants.ItemType));
					Sizes.TryGetValue(Key(owner, f), out int size);
					Array a = (Array)value ?? Array.CreateInstance(t.GetElementType(), item != null ? items.Length : size);
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null)
						{
							object element = Blank(t.GetElementType(), item != null ? items.GetValue(i).ToString() : f.Name + i, owner, fields, todo, depth);
							if (item != null) item.SetValue(element, items.GetValue(i));
							a.SetValue(element, i);
						}
					f.SetValue(owner, a);
				}
				else if (value == null && Same.TryGetValue(Key(owner, f), out string other))
					f.SetValue(owner, ((Component)owner.GetType().GetField(other).GetValue(owner)).GetComponent(t));
				else if (value == null)
				{
					object made = Blank(t, f.Name, owner, fields, todo, depth);
					if (made is Component c && OnField.TryGetValue(Key(owner, f), out Type extra))
						todo.Enqueue((c.gameObject.AddComponent(extra), depth + 1));
					f.SetValue(owner, made);
				}
			}
		}
	}

	static string Key(Component owner, FieldInfo f) { return owner.GetType().Name + "." + f.Name; }

	static object Blank(Type t, string name, Component owner, FieldInfo[] fields, Queue<(Component, int)> todo, int depth)
	{
		if (t == typeof(TextAsset)) return null;
		if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(1, 1, TextureFormat.RGB24, false) { name = name };
		if (t == typeof(Material)) return new Material(Shader.Find("Diffuse")) { name = name };
		if (t == typeof(AudioClip) || t == typeof(AnimationClip)) return Activator.CreateInstance(t);
		if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
		if (t.IsAbstract) return null;
		if (t.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.Public, Type.EmptyTypes) != null)
		{
			Component existing = owner.transform.root.GetComponentInChildren(t) ?? UnityEngine.Object.FindObjectOfType(t) as Component;
			if (existing != null) return existing;
		}
		GameObject go = new GameObject(name);
		go.transform.parent = t == typeof(UIPanel) ? owner.transform : Place(owner, name, fields);
		go.transform.localPosition = Vector3.zero;
		if (t == typeof(GameObject)) return go;
		if (t == typeof(Transform)) return go.transform;
		Component c = go.AddComponent(t);
		todo.Enqueue((c, depth + 1));
		return c;
	}

	// A widget goes under the owner's panel whose name it shares the longest beginning with, else its first panel.
	static Transform Place(Component owner, string name, FieldInfo[] fields)
	{
		if (Under.TryGetValue(owner.GetType().Name + "." + name, out string panelField))
			return ((Component)owner.GetType().GetField(panelField).GetValue(owner)).transform;
		Transform best = owner.transform;
		int bestLength = -1;
		foreach (FieldInfo f in fields)
		{
			if (f.FieldType != typeof(UIPanel) || f.Name == name || !(f.GetValue(owner) is UIPanel panel) || panel == null) continue;
			int n = 0;
			while (n < name.Length && n < f.Name.Length && name[n] == f.Name[n]) n++;
			int length = n >= 3 ? n : 0;
			if (length > bestLength) { best = panel.transform; bestLength = length; }
		}
		return best;
	}

	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		GameObject go = GameObject.Find(parts[0]);
		for (int i = 1; i < parts.Length && go != null; i++)
			go = go.transform.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == parts[i] && g.activeInHierarchy);
		return go;
	}

	public static object Argument(string word)
	{
		if (bool.TryParse(word, out bool b)) return b;
		if (float.TryParse(word, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f)) return f;
		return (object)Find(word) ?? word;
	}

	// Prints the active objects as a tree, with the text of their labels.
	public static void List()
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			if (go.transform.parent == null) List(go, 0);
	}

	static void List(GameObject go, int depth)
	{
		if (!go.activeInHierarchy) return;
		UILabel label = go.GetComponent<UILabel>();
		AudioSource audio = go.GetComponent<AudioSource>();
		Console.WriteLine(new string(' ', depth * 2) + go.name + (label != null && label.text != "" ? " \"" + label.text + "\"" : "")
			+ (go.GetComponent<Character>() != null ? " at " + go.transform.position : "")
			+ (audio != null && audio.isPlaying ? " playing " + audio.clip.name + " at volume " + audio.volume : ""));
		foreach (Transform child in go.transform) List(child.gameObject, depth + 1);
	}
}
