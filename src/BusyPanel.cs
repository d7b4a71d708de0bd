/*
 * Shows a spinning busy indicator built from four NGUI sprites, reachable through one static
 * instance. Awake records each sprite's editor scale and hides the panel. SetBusy, called directly
 * or through the SetBusy message while enabled, either activates the panel and scales the sprites
 * up from zero, or scales them back to zero. When the shrink ends, the panel is hidden and an
 * optional delegate runs.
 */
using UnityEngine;

public class BusyPanel : MonoBehaviour
{
    protected static BusyPanel Instance;
    private Vector3 RotationVector = new Vector3(0.0f, 0.0f, -300.0f);
    private bool bRunning = true;

    public UIPanel Panel;
    public UISprite Base;
    public UISprite Segments;
    public UISprite Center;
    public UISprite Overlay;

    protected Vector3 BaseSize;
    protected Vector3 SegmentsSize;
    protected Vector3 CenterSize;
    protected Vector3 OverlaySize;

    protected EZAnimation.CompletionDelegate CloseDelegate;

    public static BusyPanel GetInstance()
    {
        return Instance;
    }

    void Awake()
    {
        Instance = this;

        // These scales are the end points of the zoom-in and the start points of the zoom-out, so
        // they must be read before any zoom shrinks the sprites.
        BaseSize = Base.transform.localScale;
        SegmentsSize = Segments.transform.localScale;
        CenterSize = Center.transform.localScale;
        OverlaySize = Overlay.transform.localScale;

        ClosePanel(null);
    }

    void Update()
    {
        // Multiplying by deltaTime makes the -300 z vector a per-second rate, so at 60 fps each
        // frame turns the segments about 5 degrees.
        if (bRunning)
            Segments.transform.Rotate(RotationVector * Time.deltaTime);
        Test();
    }

    void Test()
    {
    }

    void OnEnable()
    {
        Messenger<bool>.AddListener(MessengerMessageType.SetBusy, SetBusy);
    }

    void OnDisable()
    {
        Messenger<bool>.RemoveListener(MessengerMessageType.SetBusy, SetBusy);
    }

    public void SetBusy(bool b)
    {
        SetBusy(b, null);
    }

    public void SetBusy(bool b, EZAnimation.CompletionDelegate D)
    {
        // Every call replaces the stored delegate, opening calls included, and it is only read
        // when a shrink finishes. A call made before that point overwrites the delegate of the
        // closing call.
        CloseDelegate = D;
        if(b)
            OpenPanel();
        Zoom(b);
    }

    void OpenPanel()
    {
        NGUITools.SetActive(Panel.gameObject, true);
    }

    void ClosePanel(EZAnimation A)
    {
        NGUITools.SetActive(Panel.gameObject, false);
    }

    void FinishClosing( EZAnimation A )
    {
        ClosePanel(A);
        if (CloseDelegate != null)
            CloseDelegate(A);
    }

    void Zoom(bool bIn)
    {
        if (bIn)
        {
            AnimateScale.Do(Segments.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, SegmentsSize, EZAnimation.backOut, 0.5f, 0.0f, null, null);
            AnimateScale.Do(Base.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, BaseSize, EZAnimation.backOut, 0.5f, 0.0f, null, null);
            AnimateScale.Do(Center.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, CenterSize, EZAnimation.backOut, 0.5f, 0.0f, null, null);
            AnimateScale.Do(Overlay.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, OverlaySize, EZAnimation.backOut, 0.5f, 0.0f, null, null);
        }
        else
        {
            // Only the segments animation carries FinishClosing, so the hide and the delegate
            // happen once, when its 0.5 s shrink completes. The other three sprites shrink
            // alongside with the same timing.
            AnimateScale.Do(Segments.gameObject, EZAnimation.ANIM_MODE.FromTo, SegmentsSize, Vector3.zero, EZAnimation.backIn, 0.5f, 0.0f, null, FinishClosing);
            AnimateScale.Do(Base.gameObject, EZAnimation.ANIM_MODE.FromTo, BaseSize, Vector3.zero, EZAnimation.backIn, 0.5f, 0.0f, null, null);
            AnimateScale.Do(Center.gameObject, EZAnimation.ANIM_MODE.FromTo, CenterSize, Vector3.zero, EZAnimation.backIn, 0.5f, 0.0f, null, null);
            AnimateScale.Do(Overlay.gameObject, EZAnimation.ANIM_MODE.FromTo, OverlaySize, Vector3.zero, EZAnimation.backIn, 0.5f, 0.0f, null, null);
        }
    }
}
