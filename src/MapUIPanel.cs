/*
 * Runs the map overlay. It opens and closes the panel while pausing and resuming the game through
 * Messenger broadcasts, and on close it can hand a scene to LoadingScreen. Each location button's
 * state comes from save data. Hovering over a location shows an animated name label. Save-load and
 * scene-setup messages decide whether default lock states are broadcast, and a pause while the map
 * is open closes it quietly.
 */
using UnityEngine;
using System.Collections;

public class MapUIPanel : MonoBehaviour 
{
    protected bool bOpen = false;
    protected static MapUIPanel Instance;

    public UIPanel MapPanel;
    public ExitMapButton ExitButton;
    public UIImageButton ExitImageButton;

    public UILabel CurrentLocationLabel;
    public UISprite CurrentLocationBG;
    public MapLocationButton[] Buttons;

    protected AnimateScale SpriteIn;
    protected AnimateScale LabelIn;
    protected AnimateScale SpriteOut;
    protected AnimateScale LabelOut;

    protected Vector3 LabelScale;
    protected Vector3 OriginalSpriteScale;
    protected MapLocationButton CurrentLocation;

    protected bool bSaveDataLoaded = false;
    protected bool bInitialized = false;

    protected AudioSource ClickSound;

	// Use this for initialization
    void Awake()
    {
        // The panel starts hidden, and every child button gets a back-reference before any of them
        // can be clicked.
        NGUITools.SetActive(MapPanel.gameObject, false);
        ExitButton.SetPanel(this);

        foreach(MapLocationButton M in Buttons)
        {
            M.SetPanel(this);
        }

        // The static Instance is the most recently woken panel and is returned by GetInstance.
        Instance = this;
    }

    void Start()
    {
        // The designed scales are stored before the label and background are hidden, because the
        // hover animations scale to and from these values.
        LabelScale = CurrentLocationLabel.transform.localScale;
        OriginalSpriteScale = CurrentLocationBG.transform.localScale;

        NGUITools.SetActiveSelf(CurrentLocationLabel.gameObject, false);
        NGUITools.SetActiveSelf(CurrentLocationBG.gameObject, false);
    }

    void OnEnable()
    {
        Messenger<bool>.AddListener(MessengerMessageType.OpeningRootMenu, OnGamePaused);
        Messenger<bool>.AddListener(MessengerMessageType.ClosingRootMenu, OnGameResume);

        Messenger<SaveGameData>.AddListener(MessengerMessageType.LoadSavedGameData, LoadData);
        Messenger<bool>.AddListener(MessengerMessageType.PreSavedGameData, PreData);
        Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupBegin, InitialSetup);
        Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneSetupEnd);
    }

    void OnDisable()
    {
        Messenger<bool>.RemoveListener(MessengerMessageType.OpeningRootMenu, OnGamePaused);
        Messenger<bool>.RemoveListener(MessengerMessageType.ClosingRootMenu, OnGameResume);

        Messenger<SaveGameData>.RemoveListener(MessengerMessageType.LoadSavedGameData, LoadData);
        Messenger<bool>.RemoveListener(MessengerMessageType.PreSavedGameData, PreData);
        Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupBegin, InitialSetup);
        Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneSetupEnd);
    }

    void OnSceneSetupEnd(bool b)
    {
        // Until this runs, ClickSound stays null and Click plays nothing.
        ClickSound = AudioManager.GetInstance().GetLevelEffect("Click");
    }

    public void Click()
    {
        if(ClickSound != null)
        {
            AudioManager.GetInstance().PlayEffect(ClickSound, 0.5f);
        }
    }

    void InitialSetup(bool b)
    {
        // Default lock states are broadcast only when no save data arrived for this scene. PreData
        // clears the flag before each load.
        if (!bSaveDataLoaded)
        {
            SetupMapLocations(null);
        }
    }

    void PreData(bool b)
    {
        bSaveDataLoaded = false;
    }
    
    void LoadData(SaveGameData SGD)
    {
        SetupMapLocations(SGD);
    }

    void OnGamePaused(bool b)
    {
        if (bOpen)
        {
            Close(false);
        }
    }

    void OnGameResume(bool b)
    {
        if (bOpen)
        {
        }
    }

    void EnableLocationButtons()
    {
        SetButtonStates();
    }

    void DisableLocationButtons()
    {
        foreach(MapLocationButton H in Buttons)
        {
            UIButton B = H.GetButton();
            if (B.isEnabled) B.isEnabled = false;
        }
    }

    /// <summary>
    /// With save data, the flags are only marked, so the saved lock states stand. Without it, each
    /// location is broadcast as unlocked or locked from its DefaultValue, but only the first time,
    /// because bInitialized stays set afterwards.
    /// </summary>
    void SetupMapLocations(SaveGameData SGD)
    {
        if (SGD != null)
        {
            bSaveDataLoaded = true;
            bInitialized = true;
        }
        else if (!bInitialized)
        {
            foreach (MapLocationButton H in Buttons)
            {
                if (H.DefaultValue)
                {

                    Messenger<PublicConstants.MapLocation>.Broadcast(MessengerMessageType.MapLocationUnlocked, H.Location);
                }
                else
                {
                    Messenger<PublicConstants.MapLocation>.Broadcast(MessengerMessageType.MapLocationLocked, H.Location);
                }
            }
            bInitialized = true;
        }
    }

    public static MapUIPanel GetInstance() { return Instance; }

    /// <summary>
    /// Reads the current save data for each button. A locked location is hidden. An unlocked one is
    /// shown and clickable. The location for the level already loaded is shown but disabled, so it
    /// cannot be chosen again.
    /// </summary>
    void SetButtonStates()
    {
        foreach (MapLocationButton M in Buttons)
        {
            bool b = SaveGameManager.GetInstance().GetCurrentData().IsMapLocationLocked(M.Location);

            if (b)
            {
                NGUITools.SetActive(M.GetButton().gameObject, false);
            }
            else if (!M.IsCurrentLocation())
            {
                NGUITools.SetActive(M.GetButton().gameObject, true);
                M.GetButton().isEnabled = true;
            }
            else
            {
                NGUITools.SetActive(M.GetButton().gameObject, true);
                M.GetButton().isEnabled = false;
            }
        }
    }

    /// <summary>
    /// A forced open hides the exit button, so the player can only leave by picking a location.
    /// </summary>
    public void Open(bool bForce)
    {
        Open();
        if (bForce)
        {
            NGUITools.SetActive(ExitButton.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(ExitButton.gameObject, true);
        }
    }

    public void Open()
    {
        // The game is paused before the panel appears, and SetButtonStates runs after activation
        // so the buttons reflect the latest save data.
        Messenger<bool>.Broadcast(MessengerMessageType.PauseGame, true);
        Messenger<bool>.Broadcast(MessengerMessageType.MapScreenOpens, true);

        NGUITools.SetActive(MapPanel.gameObject, true);
        SetButtonStates();
        bOpen = true;
    }

    /// <summary>
    /// Passing false closes without the click sound and without broadcasting ResumeGame.
    /// OnGamePaused uses this path, because the root menu is taking over. Passing true does a
    /// normal Close.
    /// </summary>
    public void Close(bool bBroadcast)
    {
        if (!bBroadcast)
        {
            NGUITools.SetActive(MapPanel.gameObject, false);
            bOpen = false;
            Messenger<bool>.Broadcast(MessengerMessageType.MapScreenCloses, true);
        }
        else
        {
            Close();
        }
    }

    public void Close()
    {
        Click();
        NGUITools.SetActive(MapPanel.gameObject, false);
        bOpen = false;

        // ResumeGame and MapScreenCloses are sent a frame later by the coroutine.
        StartCoroutine(ThenContinue());
    }

    IEnumerator ThenContinue()
    {
        // Yielding a plain value waits a single frame before the resume broadcasts go out.
        yield return 1;
        Messenger<bool>.Broadcast(MessengerMessageType.ResumeGame, true);
        Messenger<bool>.Broadcast(MessengerMessageType.MapScreenCloses, true);
    }

    /// <summary>
    /// Unlike the no-argument Close, this broadcasts resume at once and then hands the scene name
    /// to LoadingScreen.
    /// </summary>
    public void Close(string SceneToLoad)
    {
        Click();
        NGUITools.SetActive(MapPanel.gameObject, false);
        Messenger<bool>.Broadcast(MessengerMessageType.ResumeGame, true);
        Messenger<bool>.Broadcast(MessengerMessageType.MapScreenCloses, true);
        bOpen = false;
        LoadingScreen.GetInstance().LoadLevel(SceneToLoad);
    }

    public bool IsOpen()
    {
        return bOpen;
    }

    void Update()
    {
        
    }

    public void MouseEntersLocation(MapLocationButton MLB)
    {
        // Any shrink animation still running is stopped, so it cannot fight the grow animation
        // started below.
        if (SpriteOut != null && SpriteOut.running)
        {
            SpriteOut.Stop();
        }

        if (LabelOut != null && LabelOut.running)
        {
            LabelOut.Stop();
        }

        string L = PublicConstants.GetMapLocation(MLB.Location);
        CurrentLocationLabel.text = L;
        NGUITools.SetActiveSelf(CurrentLocationBG.gameObject, true);

        // figure out size of label
        Vector2 V = CurrentLocationLabel.font.CalculatePrintedSize(L, false, UIFont.SymbolStyle.None);
        // The background width follows the label's printed width times its scale, plus 150, with a
        // floor of 362. For example, 20 × 10 gives 200 + 150 = 350, which is raised to 362. A
        // width of 30 × 10 gives 450, which is kept.
        V.x *= LabelScale.x;

        Vector3 ActualScale = OriginalSpriteScale;
        ActualScale.x = Mathf.Max(362.0f, V.x + 150.0f);

        // enable label
        NGUITools.SetActiveSelf(CurrentLocationLabel.gameObject, true);
        Vector3 UpTo = ActualScale;
        UpTo.y = 0;

        // The background grows from zero height to full size and the label from zero to
        // LabelScale, both with backOut over 0.25 seconds.
        SpriteIn = AnimateScale.Do(CurrentLocationBG.gameObject, EZAnimation.ANIM_MODE.FromTo, UpTo, ActualScale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        LabelIn = AnimateScale.Do(CurrentLocationLabel.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, LabelScale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        CurrentLocation = MLB;
    }

    public void MouseExitsLocation(MapLocationButton H)
    {
        // Grow animations still running are stopped, and shrinking starts from whatever scale they
        // reached.
        if (SpriteIn != null && SpriteIn.running)
        {
            SpriteIn.Stop();
        }

        if (LabelIn != null && LabelIn.running)
        {
            LabelIn.Stop();
        }

        Vector3 V = CurrentLocationBG.transform.localScale;
        Vector3 DownTo = V;
        DownTo.y = 0;

        // Hide is passed only to the background's shrink animation, and it deactivates both the
        // background and the label.
        SpriteOut = AnimateScale.Do(CurrentLocationBG.gameObject, EZAnimation.ANIM_MODE.FromTo, V, DownTo, new EZAnimation.Interpolator(EZAnimation.backIn), 0.25f, 0.0f, null, Hide);
        LabelOut = AnimateScale.Do(CurrentLocationLabel.gameObject, EZAnimation.ANIM_MODE.FromTo, CurrentLocationLabel.transform.localScale, Vector3.zero, new EZAnimation.Interpolator(EZAnimation.backIn), 0.25f, 0.0f, null, null);

        CurrentLocation = null;
    }

    void Hide(EZAnimation A)
    {
        NGUITools.SetActiveSelf(CurrentLocationBG.gameObject, false);
        NGUITools.SetActiveSelf(CurrentLocationLabel.gameObject, false);
    }
}
