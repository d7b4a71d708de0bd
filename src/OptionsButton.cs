/*
 * Drives a menu option that is changed with left and right arrow buttons. Controller left and
 * right inputs are forwarded to the matching arrow, which also flashes its highlight. Click and
 * ControllerClick do nothing, because this option is changed only through the arrows.
 */
using UnityEngine;

public class OptionsButton : MenuWidget
{
    public UILabel Label;

    public UISprite Background1;
    public UISprite Background2;

    public DeluxeImageButton LeftButton;
    public DeluxeImageButton RightButton;

    public UILabel Tooltip;

    public void SetClickedCallbacks(PublicConstants.ControlTypeCallback L, PublicConstants.ControlTypeCallback R)
    {
        LeftButton.SetClickedCallback(L);
        RightButton.SetClickedCallback(R);
    }

    public override void SetBackground(bool b)
    {
        NGUITools.SetActiveSelf(Background1.gameObject, b);
        NGUITools.SetActiveSelf(Background2.gameObject, b);
    }

    public override void Enable()
    {
        // The widget itself is activated first, then each arrow is both activated and enabled,
        // then the label and any tooltip are shown.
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

    public override void Click()
    {
        
    }

    public override void ControllerClick()
    {
        
    }

    /// <summary>
    /// Controller input is sent through the arrow's own click path, and its background flashes so
    /// the change can be seen.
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
