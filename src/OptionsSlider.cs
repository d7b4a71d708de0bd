/*
 * Drives a menu option that pairs a UISlider with left and right arrow buttons. Slider changes are
 * forwarded to a float callback, and controller left and right inputs are sent through the arrow
 * buttons, which flash their highlight. Values can be read from and written to the slider
 * directly.
 */
using UnityEngine;

public class OptionsSlider : MenuWidget
{
    public UILabel Label;

    public UISprite Background1;
    public UISprite Background2;

    public DeluxeImageButton LeftButton;
    public DeluxeImageButton RightButton;

    public UILabel Tooltip;

    protected UISlider Slider;
    protected PublicConstants.FloatCallback SliderCallback;

    void Awake()
    {
        // The slider is found among the children at wake-up, so the slider value methods need
        // Awake to have run.
        Slider = GetComponentInChildren<UISlider>();
    }

    /// <summary>
    /// Forwards the slider's value to the callback given in SetClickedCallbacks. It does nothing if
    /// no callback is set.
    /// </summary>
    public void OnSliderChange(float f)
    {
        if(SliderCallback != null)
        {
            SliderCallback(f);
        }
    }

    /// <summary>
    /// The arrows and the slider each get their own callback, so the owner decides what each arrow
    /// step does to the value.
    /// </summary>
    public void SetClickedCallbacks(PublicConstants.ControlTypeCallback L, PublicConstants.ControlTypeCallback R, PublicConstants.FloatCallback S)
    {
        LeftButton.SetClickedCallback(L);
        RightButton.SetClickedCallback(R);
        SliderCallback = S;
    }

    public override void SetBackground(bool b)
    {
        NGUITools.SetActiveSelf(Background1.gameObject, b);
        NGUITools.SetActiveSelf(Background2.gameObject, b);
    }

    /// <summary>
    /// Activates the widget, both arrows, the label and any tooltip. It leaves the slider value as
    /// it is.
    /// </summary>
    public override void Enable()
    {
        NGUITools.SetActiveSelf(gameObject, true);

        NGUITools.SetActiveSelf(LeftButton.gameObject, true);
        LeftButton.Enable();
        NGUITools.SetActiveSelf(RightButton.gameObject, true);
        RightButton.Enable();

        NGUITools.SetActiveSelf(Label.gameObject, true);

        if (Tooltip != null)
        {
            NGUITools.SetActiveSelf(Tooltip.gameObject, true);
        }
    }

    public float GetSliderValue()
    {
        return Slider.sliderValue;
    }

    public void SetSliderValue(float F)
    {
        Slider.sliderValue = F;
    }

    /// <summary>
    /// Both click handlers do nothing, because the value changes only through the slider or the
    /// arrows.
    /// </summary>
    public override void Click()
    {

    }

    public override void ControllerClick()
    {
        
    }

    /// <summary>
    /// Controller left and right are sent through the arrow buttons, so they take the same path as
    /// a mouse click on an arrow and flash its highlight.
    /// </summary>
    public override void Left()
    {
        LeftButton.ControllerClick();
        LeftButton.FlashBackground();
    }

    public override void Right()
    {
        RightButton.ControllerClick();
        RightButton.FlashBackground();
    }
}
