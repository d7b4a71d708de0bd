/*
 * Keeps a single UI camera, letterboxed or pillarboxed the same way as GameCamera, and refits it
 * when a resolution change message arrives. Awake uses the profile's resolution when a
 * ProfileManager exists, and EditorAwake forces a full-screen viewport.
 */
using UnityEngine;

public class UserInterfaceCamera : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, EditorAwake or GetInstance; the last object to run one of them wins.
    /// </summary>
    static private UserInterfaceCamera Instance;

    protected Camera Cam;

    public void EditorAwake()
    {
        Instance = this;
        Cam = GetComponent<Camera>();

        Cam.enabled = true;
        SetAR(true, Screen.width, Screen.height);
    }

    void Awake()
    {
        Instance = this;
        Cam = GetComponent<Camera>();

        Cam.enabled = true;

        ProfileManager pm = ProfileManager.GetInstance();
        if (pm != null)
        {
            int iResX, iResY;
            pm.GetResolution(out iResX, out iResY);
            SetAR(false, iResX, iResY);
        }
        else
        {
            SetAR(false, Screen.width, Screen.height);
        }
    }

    void OnEnable()
    {
        Messenger<Vector2>.AddListener(MessengerMessageType.ResolutionChanged, OnResolutionChanged);
    }
    void OnDisable()
    {
        Messenger<Vector2>.RemoveListener(MessengerMessageType.ResolutionChanged, OnResolutionChanged);
    }

    void OnResolutionChanged(Vector2 Res)
    {
        SetAR(false, (int)Res.x, (int)Res.y);
    }

    private void SetAR(bool bRunningInEditor, int X, int Y)
    {
        float AR = 1.7777778f;

        float CurrentAR = (float)X / (float)Y;

        // Treating the ratio as the target makes R exactly 1, so the else branch yields a full 0
        // to 1 viewport.
        if ( bRunningInEditor )
            CurrentAR = AR;

        float R = CurrentAR / AR;

        Camera C = GetComponent<Camera>();

        if (R < 1.0f)
        {
            Rect NewRect = C.rect;
            NewRect.width = 1.0f;
            NewRect.height = R;
            NewRect.x = 0;
            NewRect.y = (1.0f - R)/2.0f;
            C.rect = NewRect;
        }
        else
        {
            float InvR = 1.0f / R;
            Rect NewRect = C.rect;
            NewRect.width = InvR;
            NewRect.height = 1.0f;
            NewRect.x = (1.0f - InvR)/2.0f;
            NewRect.y = 0;
            C.rect = NewRect;
        }
    }

    public Camera GetCamera()
    {
        return Cam;
    }

    /// <summary>
    /// Finds a UserInterfaceCamera in the scene and runs its Awake on first access, so Cam and the
    /// viewport are set before use.
    /// </summary>
    static public UserInterfaceCamera GetInstance()
    {
        if (Instance == null)
        {
            Instance = FindObjectOfType(typeof(UserInterfaceCamera)) as UserInterfaceCamera;
            Instance.Awake();
        }

        return Instance;
    }
}
