/*
 * Sets up a game camera: Wake, which must be called explicitly, caches the Camera, optional
 * CameraTransition and AudioListener, fits the viewport to the stored or screen resolution and
 * allocates a screen-sized texture. TakeScreenshot only records a file name and sets a flag;
 * OnPostRender then reads the frame back and writes an eighth-size PNG thumbnail. Resolution
 * change messages refit the viewport and reallocate the texture.
 */
using UnityEngine;
using System.IO;

public class GameCamera : MonoBehaviour
{
    protected Camera						Cam;
    protected AudioListener					Listener;

    protected CameraTransition				Transition;

    // Screenshot support
    protected string						SteamScreenshotName;
    protected bool							GrabSteamScreenshot = false;
    
    protected string						ScreenshotName;
    protected bool							GrabScreenshot = false;
    /// <summary>
    /// Created with mipmaps, which OnPostRender relies on to read a reduced image.
    /// </summary>
    protected Texture2D						ScreenshotTex = null;
    protected Texture2D						MiniTex = null;

    public Camera GetCamera()
    {
        return Cam;
    }

    public void Wake()
    {
        Cam = GetComponent<Camera>();
        Transition = GetComponent<CameraTransition>();
        if (Transition != null)
        {
            Transition.Wake();
        }

        Listener = GetComponent<AudioListener>();

        // while playing - adjust aspect ratio to suit the resolution
        if (Application.isPlaying == true)
        {
            ProfileManager pm = ProfileManager.GetInstance();
            if (pm != null)
            {
                int iResX, iResY;
                pm.GetResolution(out iResX, out iResY);
                SetAR(iResX, iResY);
            }
            else
            {
                SetAR(Screen.width, Screen.height);
            }
        }

        ScreenshotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
    }

    public void TakeScreenshot(string F)
    {
        ScreenshotName = F;
        GrabScreenshot = true;
    }

    public void TakeScreenshotSteam(string F)
    {
        SteamScreenshotName = F;
        GrabSteamScreenshot = true;
    }

    void OnPostRender()
    {
        // Grab screen into texture.
        if (GrabScreenshot == true)
        {
            // Reads the finished frame into the texture and regenerates mipmaps, so mip level 3
            // holds a copy at one eighth the size.
            ScreenshotTex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
            ScreenshotTex.Apply();
	
	        // Matches the size of mip level 3; for example 1920 by 1080 gives a 240 by 135
	        // thumbnail, and Max keeps each side at least 1.
	        int ThumbWidth = Mathf.Max(1, Screen.width >> 3);
	        int ThumbHeight = Mathf.Max(1, Screen.height >> 3);
	        Color[] col = ScreenshotTex.GetPixels(3);
	        MiniTex = new Texture2D(ThumbWidth, ThumbHeight, TextureFormat.RGB24, false);
	        MiniTex.SetPixels(col);
	
	        byte[] bytes = MiniTex.EncodeToPNG();
	        File.WriteAllBytes(ScreenshotName, bytes);

            // The flag is cleared only after writing, so each request produces one file.
            GrabScreenshot = false;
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
        SetAR((int) Res.x, (int) Res.y);
        ScreenshotTex = new Texture2D((int) Res.x, (int) Res.y, TextureFormat.RGB24, true);
    }

    public CameraTransition GetTransition()
    {
        return Transition;
    }

    /// <summary>
    /// Scales the viewport so the visible area keeps the 1.7777778 ratio. At 1024 by 768, R is
    /// 0.75, giving a full-width rect 0.75 high starting at y 0.125; at 2560 by 1080, R is about
    /// 1.33, giving a full-height rect 0.75 wide starting at x 0.125.
    /// </summary>
    private void SetAR(int X, int Y)
    {
        float AR = 1.7777778f;
        float CurrentAR = (float) X / Y;
        float R = CurrentAR / AR;

        Camera C = GetComponent<Camera>();

        if (R < 1.0f)
        {
            Rect NewRect = C.rect;
            NewRect.width = 1.0f;
            NewRect.height = R;
            NewRect.x = 0;
            NewRect.y = (1.0f - R) / 2.0f;
            C.rect = NewRect;
        }
        else
        {
            float InvR = 1.0f / R;
            Rect NewRect = C.rect;
            NewRect.width = InvR;
            NewRect.height = 1.0f;
            NewRect.x = (1.0f - InvR) / 2.0f;
            NewRect.y = 0;
            C.rect = NewRect;
        }
    }

    public void EnableListener()
    {
        Listener.enabled = true;
    }

    public void Enable()
    {
        if (Cam)
        {
            Cam.enabled = true;
        }
    }

    public void Disable()
    {
        if (Cam)
        {
            Cam.enabled = false;
        }
    }

}
