/*
 * Reads mouse and gamepad input once per frame and turns it into per-frame queries for the rest of
 * the game, with mouse positions mapped into a 1920x1080 virtual screen. CalculateAR works out a
 * scale and an offset from the screen resolution, and GetVirtualInputPosition uses them so that
 * the central 16:9 part of any screen covers 0 to 1920 by 0 to 1080. Gamepad axes are turned into
 * one-frame "hit" flags that fire only when an axis leaves zero. Most state is static and shared
 * by every instance; the Messenger events keep the control type, the aspect correction and the
 * scene-ready flag up to date. The inventory and game-button queries depend on the selected
 * control type and return false until scene setup is finished.
 */
using UnityEngine;

/// <summary>
/// Singleton that composes mouse input and controller input into a single
/// set of queryable results each scene, as well as absorbing other per-platform
/// inconsistencies from Unity's own API.  ALWAYS USE THIS CLASS and never the 
/// low-level Input.GetMouseButton(0) and similar result calls.
/// </summary>
public class CrossPlatformInput : MonoBehaviour
{
	/// <summary>
	/// Active controller.
	/// </summary>
	protected static CrossPlatformInput Instance;

	/// <summary>
	/// Whether the mouse button went down this frame.
	/// </summary>
	protected bool bClicked = false;

	/// <summary>
	/// The click delta.
	/// </summary>
	protected Vector2 ClickDelta = Vector2.zero;

	/// <summary>
	/// The time of the last mouse down event.
	/// </summary>
	protected float ClickTime = 0;      // time of the last mousedown

    /// <summary>
    /// Whether a controller was detected.
    /// </summary>
    protected static bool bControllerAvailable = false;
    /// <summary>
    /// True only in the frame the left button went down, unless ResetMouseButtonHit clears it
    /// first.
    /// </summary>
    protected static bool MouseButtonHitThisFrame = false;
    protected static float DPadVerticalAxis;
    protected static bool bDPadUpHit;
    protected static bool bDPadDownHit;
    protected static float DPadHorizontalAxis;
    protected static bool bDPadLeftHit;
    protected static bool bDPadRightHit;

    /// <summary>
    /// Raw stick axes and the one-frame hit flags UpdateLeftStick derives from them.
    /// </summary>
    protected static float LeftStickVerticalAxis;
    protected static bool bLeftStickUpHit;
    protected static bool bLeftStickDownHit;
    protected static float LeftStickHorizontalAxis;
    protected static bool bLeftStickLeftHit;
    protected static bool bLeftStickRightHit;

    /// <summary>
    /// True while an axis rests at exactly zero; a hit can only fire while this is true, which
    /// stops a held direction from repeating.
    /// </summary>
    protected static bool DPadVerticalReset = true;
    protected static bool DPadHorizontalReset = true;
    protected static bool LeftStickVerticalReset = true;
    protected static bool LeftStickHorizontalReset = true;

    /// <summary>
    /// The controller type selection used most recently.
    /// </summary>
    protected static ProfileManager.ControlType Controls = ProfileManager.ControlType.PointAndClick;

    /// <summary>
    ///  The factor for stretching the 1080p frame across the screen.
    ///  If we need to letterbox (16/9 widescreen) or zoom (4/3 traditional screen)
    ///  this factor scales the x or the y.
    /// </summary>
    protected static Vector2 DeltaMultiplier;

    /// <summary>
    /// Offset in 1920x1080 input space for aspect ratios other than 16/9.
    /// </summary>
    protected static Vector2 AROffset = new Vector2(0f, 0f);

    /// <summary>
    /// Mouse position in current frame.
    /// </summary>
    protected static Vector2 MousePos = new Vector2(0f, 0f);
    /// <summary>
    /// The previous-frame positions are set only by ResetMousePositions; UpdateMouseButtons writes
    /// just the current positions.
    /// </summary>
    protected static Vector2 PreviousMousePos = new Vector2(0f, 0f);
    protected static Vector2 PreviousPreviousMousePos = new Vector2(0f, 0f);

    /// <summary>
    /// The linux bug possible.
    /// </summary>
    protected static bool LinuxBugPossible = false;

    /// <summary>
    /// The linux bug count.
    /// </summary>
    protected static int LinuxBugCount = 0;

    /// <summary>
    /// Mouse positions used for the top of the screen.
    /// </summary>
    protected static Vector2 Top_MousePos = new Vector2(0f, 0f);
    /// <summary>
    /// Top_MousePos takes the same virtual position as MousePos each frame and is read only by
    /// GameButtonsOpened.
    /// </summary>
    protected static Vector2 Top_PreviousMousePos = new Vector2(0f, 0f);
    protected static Vector2 Top_PreviousPreviousMousePos = new Vector2(0f, 0f);

    /// <summary>
    /// The linux bug possibility.
    /// </summary>
    protected static bool Top_LinuxBugPossible = false;

    /// <summary>
    /// The linux bug count.
    /// </summary>
    protected static int Top_LinuxBugCount = 0;

    /// <summary>
    /// Whether the current scene has finished its setup.
    /// </summary>
    protected static bool SceneSetupDone = false;

    /// <summary>
    /// Clicking flag.
    /// </summary>
    protected bool bClicking = true;

    /// <summary>
    /// Listener registration on critical events.
    /// </summary>
    private void OnEnable()
    {
        // Static state is shared, so every enabled instance receives these events and writes the
        // same fields.
        Messenger<ProfileManager.ControlType>.AddListener(MessengerMessageType.NewControlMethodSet, NewControlMethodSet);
        Messenger<Vector2>.AddListener(MessengerMessageType.ResolutionChanged, OnResolutionChanged);
        Messenger<bool>.AddListener(MessengerMessageType.SceneSetupFullyFinished, OnSceneSetupFullyFinished);
        Messenger<string>.AddListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
    }

    /// <summary>
    /// Listener de-registration on critical events, in case this object is not a singleton.
    /// </summary>
    private void OnDisable()
    {
        Messenger<ProfileManager.ControlType>.RemoveListener(MessengerMessageType.NewControlMethodSet, NewControlMethodSet);
        Messenger<Vector2>.RemoveListener(MessengerMessageType.ResolutionChanged, OnResolutionChanged);
        Messenger<bool>.RemoveListener(MessengerMessageType.SceneSetupFullyFinished, OnSceneSetupFullyFinished);
        Messenger<string>.RemoveListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
    }

    private void OnLevelLoad(string L)
    {
        // Loading a level closes the inventory and game-button queries until the next
        // SceneSetupFullyFinished.
        SceneSetupDone = false;
    }

    private void OnSceneSetupFullyFinished(bool b)
    {
        // Positions are re-read before setup is marked done, so the first queries in the new scene
        // use the current pointer.
        ResetMousePositions();
        SceneSetupDone = true;
    }

    /// <summary>
    /// Resolution changed, recalculate the aspect ratio correction.
    /// </summary>
    /// <param name="V"></param>
    private void OnResolutionChanged(Vector2 V)
    {
        CalculateAR(V);
    }

    private void NewControlMethodSet(ProfileManager.ControlType C)
    {
        Controls = C;
    }

    private void CalculateAR(Vector2 Res)
    {
        // AR is the 16:9 ratio divided by the screen ratio, so it is above 1 on narrower screens
        // and below 1 on wider ones.
        float AR = 1.777778f / (Res.x / Res.y);

        if (AR > 1)
        {
            // Narrower than 16:9, for example 1024x768: AR is about 1.333, the multiplier becomes
            // (1, 1.333) and the offset (0, 0.5 * (1080 - 810)) = (0, 135).
            DeltaMultiplier = new Vector2(1, AR);
            AROffset = new Vector2(0, 0.5f * (1080 - 1080 / AR));
        }
        else
        {
            // Wider than 16:9, for example 2560x1080: AR is 0.75, the multiplier becomes (1.333,
            // 1) and the offset (0.5 * (1920 - 2560), 0) = (-320, 0); at exactly 16:9 both offsets
            // come out close to zero.
            DeltaMultiplier = new Vector2(1 / AR, 1);
            AROffset = new Vector2(0.5f * (1920 - 1920 / AR), 0);
        }
    }

    private void Awake()
    {
        Instance = this;
        // Uses the current screen size until a ResolutionChanged message gives a new one.
        CalculateAR(new Vector2(Screen.width, Screen.height));
        ResetMousePositions();
        StartControllers();
    }

    private void ResetMousePositions()
    {
        // Stores virtual 1920x1080 coordinates, as UpdateMouseButtons does.
        MousePos = GetVirtualInputPosition(0);
        PreviousMousePos = MousePos;
        PreviousPreviousMousePos = MousePos;

        Top_MousePos = GetVirtualInputPosition(0);
        Top_PreviousMousePos = MousePos;
        Top_PreviousPreviousMousePos = MousePos;
    }

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static CrossPlatformInput GetInstance()
	{
        // Only logs a warning; callers still get null back when there is no instance.
        if (Instance == null)
        {
            Debug.LogWarning("**WARNING** No CrossPlatformInput in current scene.");
        }
        return Instance;
    }

    /// <summary>
    /// Whether the mouse button went down this frame.
    /// </summary>
    /// <returns></returns>
    public bool IsClicked()
    {
        return bClicked;
    }

    ///<summary>
    /// Returns 1 if the left mouse button went down this frame, otherwise 0.
    /// </summary>
    public static int GetTouchCount()
    {
		// Reports a left-button press in its first frame only, not a held button.
		if (Input.GetMouseButtonDown(0))
		{
			return 1;
		}
		else
			return 0;
    }

    /// <summary>
    /// Converts a world position into 1920x1080 UI space, centred on the screen.
    /// </summary>
    /// <param name="Pos"></param>
    /// <returns></returns>
    public static Vector2 GetUIPosition(Vector3 Pos)
    {
        // Screen pixels with the origin at the bottom left; z, the depth in front of the camera,
        // is dropped when the result is returned as a Vector2.
        Vector3 DistanceToCamera = CameraManager.GetInstance().GetCurrentCamera().GetCamera().WorldToScreenPoint(Pos);

        // Scales to 1920x1080 and then moves the origin to the centre; at 1280x720, the screen
        // point (640, 360) becomes (960, 540) and then (0, 0).
        DistanceToCamera.x = DistanceToCamera.x * 1920 / Screen.width;
        DistanceToCamera.y = DistanceToCamera.y * 1080 / Screen.height;
        DistanceToCamera.x = DistanceToCamera.x - (1920 * .5f);
        DistanceToCamera.y = DistanceToCamera.y - (1080 * .5f);

        return DistanceToCamera;
    }

    /// <summary>
    /// Whether a controller was detected.
    /// </summary>
    public static bool IsControllerAvailable()
    {
        return bControllerAvailable;
    }

    /// <summary>
    /// Return input values in virtual resolution space of 1920x1080, adjusted
    /// for aspect ratios other than 16/9.
    /// </summary>
    /// <param name="iIndex"></param>
    /// <returns></returns>
    public static Vector2 GetVirtualInputPosition(int iIndex = 0)
    {
        Vector2 Vec = GetInputPosition(iIndex);

        // First scales the pixels into 1920x1080 on the assumption that the screen is 16:9.
        Vec.x = Vec.x * (1920f / Screen.width);
        Vec.y = Vec.y * (1080f / Screen.height);
        // A nonzero x offset comes only from the wide-screen branch of CalculateAR; at 2560x1080
        // the pixel (320, 0) becomes (240, 0), then (320, 0) after scaling, then (0, 0) after the
        // offset of -320.
        if (AROffset.x != 0) // must be taller, either less than 16/9 or perfect 16/9
        {
            Vec.x = Vec.x * DeltaMultiplier.x;
            Vec.y = Vec.y * DeltaMultiplier.y;
            Vec.x = Vec.x + AROffset.x;
            Vec.y = Vec.y - AROffset.y;
        }
        else
        {
            // Narrow screens subtract the y offset first and then scale; at 1024x768 the pixel
            // (512, 384) becomes (960, 540), then (960, 405), then (960, 540), and pixel row 96
            // maps to y = 0.
            Vec.x = Vec.x + AROffset.x;
            Vec.y = Vec.y - AROffset.y;
            Vec.x = Vec.x * DeltaMultiplier.x;
            Vec.y = Vec.y * DeltaMultiplier.y;
        }

        return Vec;
    }

    /// <summary>
    /// Get the input position from the mouse.
    /// </summary>
    /// <param name="iIndex"></param>
    /// <returns></returns>
    public static Vector2 GetInputPosition(int iIndex)
    {
        // Input.mousePosition is in screen pixels with the origin at the bottom left; the index
        // does not change the result.
        return Input.mousePosition;
    }

    /// <summary>
    /// Frame-update activities.
    /// </summary>
    private void Update()
    {
        // Refreshed every frame, so IsClicked reports only the frame the button went down.
        bClicked = false;
        bClicked = Input.GetMouseButtonDown(0);

        // Controller flags are updated before mouse state, and both are updated before other
        // scripts read them only if this Update runs first in the frame.
        UpdateControllers();
        UpdateMouseButtons();
    }



    /// <summary>
    /// Update controllers during a frame update.
    /// </summary>
    private void UpdateControllers()
    {
        if (bControllerAvailable == true)
        {
            UpdateDPad();
            UpdateLeftStick();
        }
    }



    private void UpdateLeftStick()
    {
        bLeftStickUpHit = false;
        bLeftStickDownHit = false;
        bLeftStickLeftHit = false;
        bLeftStickRightHit = false;

        // Raw axes have no smoothing, so a stick at rest reads exactly zero, and the reset logic
        // below depends on that.
        LeftStickVerticalAxis = Input.GetAxisRaw("Vertical");
        LeftStickHorizontalAxis = Input.GetAxisRaw("Horizontal");

        if (LeftStickHorizontalAxis == 0f)
        {
            LeftStickHorizontalReset = true;
        }
        else
        {
            // Edge detection: holding the stick left for three frames sets the left hit only in
            // the first frame, and it can fire again only after the axis returns to zero.
            if (LeftStickHorizontalReset == true)
            {
                if (LeftStickHorizontalAxis < 0f)
                {
                    bLeftStickLeftHit = true;
                }
                else
                {
                    bLeftStickRightHit = true;
                }
            }

            LeftStickHorizontalReset = false;
        }

        if (LeftStickVerticalAxis == 0f)
        {
            LeftStickVerticalReset = true;
        }
        else
        {
            if (LeftStickVerticalReset == true)
            {
                if (LeftStickVerticalAxis < 0f)
                {
                    // A negative vertical value counts as down and a positive one as up.
                    bLeftStickDownHit = true;
                }
                else
                {
                    bLeftStickUpHit = true;
                }
            }

            LeftStickVerticalReset = false;
        }
    }

    private void UpdateDPad()
    {
        bDPadUpHit = false;
        bDPadDownHit = false;
        bDPadLeftHit = false;
        bDPadRightHit = false;

        // The d-pad is read from the input axes "Axis7" (vertical) and "Axis6" (horizontal) and
        // follows the same edge rules as the stick.
        DPadVerticalAxis = Input.GetAxisRaw("Axis7");
        DPadHorizontalAxis = Input.GetAxisRaw("Axis6");

        if (DPadHorizontalAxis == 0f)
        {
            DPadHorizontalReset = true;
        }
        else
        {
            if (DPadHorizontalReset == true)
            {
                if (DPadHorizontalAxis < 0f)
                {
                    bDPadLeftHit = true;
                }
                else
                {
                    bDPadRightHit = true;
                }
            }

            DPadHorizontalReset = false;
        }

        if (DPadVerticalAxis == 0f)
        {
            DPadVerticalReset = true;
        }
        else
        {
            if (DPadVerticalReset == true)
            {
                if (DPadVerticalAxis < 0f)
                {
                    bDPadDownHit = true;
                }
                else
                {
                    bDPadUpHit = true;
                }
            }

            DPadVerticalReset = false;
        }
    }

    private void StartControllers()
    {
        string[] Names = Input.GetJoystickNames();
        // Checked only in Awake, and nothing in this class sets it back to false, so a controller
        // plugged in later is not picked up.
        if (Names.Length > 0)
        {
            bControllerAvailable = true;
        }
    }


    /// <summary>
    /// Whether the dpad left was hit this frame.
    /// </summary>
    public static bool DPadLeftHit()
    {
        if (bControllerAvailable == true)
        {
            return bDPadLeftHit;
        }
        return false;
    }

    /// <summary>
    /// Whether the dpad right was hit this frame.
    /// </summary>
    public static bool DPadRightHit()
    {
        if (bControllerAvailable == true)
        {
            return bDPadRightHit;
        }
        return false;
    }

    /// <summary>
    /// Whether the dpad up was hit this frame.
    /// </summary>
    public static bool DPadUpHit()
    {
        if (bControllerAvailable == true)
        {
            return bDPadUpHit;
        }
        return false;
    }

    /// <summary>
    /// Whether the dpad down was hit this frame.
    /// </summary>
    public static bool DPadDownHit()
    {
        if (bControllerAvailable == true)
        {
            return bDPadDownHit;
        }
        return false;
    }

    public static bool LeftStickLeftHit()
    {
        if (bControllerAvailable == true)
        {
            return bLeftStickLeftHit;
        }
        return false;
    }

    public static bool LeftStickRightHit()
    {
        if (bControllerAvailable == true)
        {
            return bLeftStickRightHit;
        }
        return false;
    }

    public static bool LeftStickUpHit()
    {
        if (bControllerAvailable == true)
        {
            return bLeftStickUpHit;
        }
        return false;
    }

    public static bool LeftStickDownHit()
    {
        if (bControllerAvailable == true)
        {
            return bLeftStickDownHit;
        }
        return false;
    }

    private void UpdateMouseButtons()
    {
		// The virtual y runs from 0 at the bottom edge of the 16:9 area to 1080 at the top.
		MousePos = GetVirtualInputPosition(0);

        MouseButtonHitThisFrame = Input.GetMouseButtonDown(0);


        Top_MousePos = GetVirtualInputPosition(0);
    }

    public static bool InventoryOpened()
    {
        // Wait until scene setup is completely done
        if (SceneSetupDone == false)
        {
            return false;
        }

        if (Controls == ProfileManager.ControlType.Controller)
        {
            // On a controller, inventory and game buttons share the same trigger: the d-pad
            // vertical axis below -0.5.
            return Input.GetAxis("Axis7") < -0.5f;
        }
        else if (Controls == ProfileManager.ControlType.PointAndClick)
        {
			// In mouse mode the inventory opens when the pointer is within 5 virtual pixels of the
			// bottom edge, or below it.
			if(MousePos.y <= 5)
			{
				return true;
			}

            return false;
        }
        return false;
    }

    public static bool GameButtonsOpened()
    {
        // Wait until scene setup is completely done
        if (SceneSetupDone == false)
        {
            return false;
        }

        if (Controls == ProfileManager.ControlType.Controller)
        {
            return Input.GetAxis("Axis7") < -0.5f;
        }
        else if (Controls == ProfileManager.ControlType.PointAndClick)
        {
			// Game buttons open when the pointer is within 5 virtual pixels of the top edge, or
			// above it.
			if(Top_MousePos.y >= 1075)
			{
				return true;
			}

            return false;
        }
        return false;
    }
	
	public static bool InventoryClosed()
	{
		// Does not wait for scene setup, unlike the two open checks.
		if(Controls == ProfileManager.ControlType.Controller)
		{
			return Input.GetAxis("Axis7") > 0.5f;
		}
		else if (Controls == ProfileManager.ControlType.PointAndClick)
		{
			// Closes once the pointer rises to the inventory widget's height or above; this needs
			// an InventoryPanel instance.
			return (GetVirtualInputPosition(0).y >= InventoryPanel.GetInstance().WidgetHeight);
		}
		 
		return false;
	}

    public static bool HitHotspotsButton()
    {
        if (Controls == ProfileManager.ControlType.Controller)
        {
            // Controller-only, so in mouse mode this is always false.
            return Input.GetButtonDown("Button3");
        }
        return false;
    }

    public static bool CancelButtonHit(bool bIgnoreControls)
    {
        if (bIgnoreControls == true)
        {
            // With bIgnoreControls the button is read whatever control type is selected.
            return Input.GetButtonDown("Button1");
        }
        else
        {
            return CancelButtonHit();
        }
    }

    public static bool CancelButtonHit()
    {
        if (Controls == ProfileManager.ControlType.Controller)
        {
            return Input.GetButtonDown("Button1");
        }
        return false;
    }

    public static bool ActionButtonHit(bool bIgnoreControls)
    {
        if (bIgnoreControls == true)
        {
            return Input.GetButtonDown("Button0");
        }
        else
        {
            return ActionButtonHit();
        }
    }

    public static bool ActionButtonHit()
    {
        if (Controls == ProfileManager.ControlType.Controller)
        {
            return Input.GetButtonDown("Button0");
        }
        return false;
    }

    /// <summary>
    /// Clears the mouse button hit this frame.
    /// </summary>
    public static void ResetMouseButtonHit()
    {
        // Lets the script that handles a click clear it, so later readers in the same frame see no
        // click; the next Update sets it again.
        MouseButtonHitThisFrame = false;
    }

    /// <summary>
    /// Get the mouse button hit this frame.
    /// </summary>
    public static bool MouseButtonHit()
    {
        return MouseButtonHitThisFrame;
    }
}
