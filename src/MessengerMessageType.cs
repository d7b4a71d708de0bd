/// <summary>
/// Lists every message kind the messenger can carry, from screen and menu changes to hotspot,
/// scene-setup, save-load and character-movement notices. Members count from zero in declaration
/// order, so appending keeps existing values while inserting renumbers later ones.
/// </summary>
public enum MessengerMessageType
{
	QualitySettingsChanged,
	HideVisualAlert,
	TaskAdded,
	SkippingDialogue,
	MapScreenOpens,
	MapScreenCloses,
	InventoryScreenOpens,
	InventoryScreenCloses,
	TaskScreenOpens,
	TaskScreenCloses,
	ResolutionChanged,
	NullClickRegistered,
	AllHotspotsLookAtMe,
	NewControlMethodSet,
	NewGameCameraSet,
	WakenTalkingHeads,
	SetBusy,
	HotspotEnabled,
	HotspotDisabled,
	/// <summary>
	/// The Enabled and Disabled runs list Examine through Use in the same order, so each Disabled
	/// value is its Enabled value plus six, e.g. HotspotTakeActionEnabled 23 and
	/// HotspotTakeActionDisabled 29.
	/// </summary>
	HotspotExamineActionEnabled,
	HotspotExitActionEnabled,
	HotspotItemActionEnabled,
	HotspotSpeakActionEnabled,
	HotspotTakeActionEnabled,
	HotspotUseActionEnabled,
	HotspotExamineActionDisabled,
	HotspotExitActionDisabled,
	HotspotItemActionDisabled,
	HotspotSpeakActionDisabled,
	HotspotTakeActionDisabled,
	HotspotUseActionDisabled,
	GameObjectEnabled,
	GameObjectDisabled,
	NewMapLocationUnlocked,
	MapLocationLocked,
	MapLocationUnlocked,
	PauseGame,
	ResumeGame,
	OpeningRootMenu,
	ClosingRootMenu,
	RadialMenuOpens,
	RadialMenuCloses,
	RadialMenuClosesFromInventoryPanel,
	RadialMenuClosesInstantly,
	ActionQueueBegins,
	ActionQueueEnds,
	OpenConversation,
	EndConversation,
	CurrentHotspotChanges,
	MouseEntersHotspot,
	MouseExitsHotspot,
	MouseClicksHotspot,
	MouseEntersInventoryPanelSlot,
	MouseExitsInventoryPanelSlot,
	MouseClicksInventoryPanelSlot,
	InventoryOpens,
	InventoryCloses,
	EngagePatriotmobile,
	DisengagePatriotmobile,
	/// <summary>
	/// Each Open is directly followed by its Close, e.g. OpenBlind 59 and CloseBlind 60.
	/// </summary>
	OpenBlind,
	CloseBlind,
	OpenStallDoor,
	CloseStallDoor,
	OpenBedsideDrawer,
	CloseBedsideDrawer,
	OpenFileCabinet,
	CloseFileCabinet,
	OpenChestOfDrawers,
	CloseChestOfDrawers,
	CharacterManagerTakingRegistrations,
	InitialSceneSetupLoadSavedGame,
	InitialSceneSetupBegin,
	InitialSceneSetupEnd,
	SceneSetupFullyFinished,
	PreparingToLoadLevel,
	LoadingLevel,
	PreSavedGameData,
	LoadSavedGameData,
	CharacterBeginsWalking,
	CharacterEndsWalking,
	CharacterBeginsTurning,
	CharacterEndsTurning,
	CharacterBeginsRunning,
	CharacterEndsRunning,
}

/// <summary>
/// DONT_REQUIRE_LISTENER is zero, so it is the default for an unset field.
/// </summary>
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}
