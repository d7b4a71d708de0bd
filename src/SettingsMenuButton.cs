/*
 * Drives a settings-menu entry that swaps a highlight sprite for an ordinary one while hovered. It
 * passes mouse or controller clicks to a callback, and hover and clicks are suppressed while the
 * widget ignores clicks. It can also flash the highlight briefly for controller input.
 */
using UnityEngine;
using System.Collections;

public class SettingsMenuButton : MenuWidget
{
    protected MenuButton Button;
    
    public UITiledSprite Background;
    protected PublicConstants.ControlTypeCallback Callback;

    public UISprite OrdinaryBackground;

    protected UILabel Label;

    public void SetClickedCallback(PublicConstants.ControlTypeCallback CB)
    {
        // The child components are looked up here. Background is searched for only when none was
        // assigned beforehand.
        Button = GetComponentInChildren<MenuButton>();
        Label = GetComponentInChildren<UILabel>();
        if (Background == null)
        {
            Background = GetComponentInChildren<UITiledSprite>();
        }

        if (Button == null)
        {
            Debug.LogWarning("SMB->No Background Found:" + gameObject.name);
        }
        Callback = CB;
        Button.SetClickedCallback(Click);
        Button.SetEnterCallback(Enter);
        Button.SetExitCallback(Exit);
        // The widget starts in its non-hovered look.
        Exit();
    }

    /// <summary>
    /// Nothing is hidden if no Background was found or assigned.
    /// </summary>
    public override void Disable()
    {
        if (Background != null)
        {
            NGUITools.SetActiveSelf(gameObject, false);
            NGUITools.SetActiveSelf(Button.gameObject, false);
            NGUITools.SetActiveSelf(Background.gameObject, false);

            if (OrdinaryBackground != null)
            {
                NGUITools.SetActiveSelf(OrdinaryBackground.gameObject, false);
            }
        }
    }

    public override void Enable()
    {
        if (Background != null)
        {
            NGUITools.SetActiveSelf(gameObject, true);
            NGUITools.SetActiveSelf(Button.gameObject, true);
            // The highlight stays off until hover, and the ordinary sprite is shown in its place.
            NGUITools.SetActiveSelf(Background.gameObject, false);

            if (OrdinaryBackground != null)
            {
                NGUITools.SetActiveSelf(OrdinaryBackground.gameObject, true);
            }
        }
    }

    /// <summary>
    /// The highlight and the ordinary sprite are always shown in opposite states. This method does
    /// not check bIgnoreClicks.
    /// </summary>
    public override void SetBackground(bool b)
    {
        NGUITools.SetActiveSelf(Background.gameObject, b);

        if (OrdinaryBackground != null)
        {
            NGUITools.SetActiveSelf(OrdinaryBackground.gameObject, !b);
        }
    }

    private void Enter()
    {
        if (!bIgnoreClicks)
        {
            NGUITools.SetActive(Background.gameObject, true);

            if (OrdinaryBackground != null)
            {
                NGUITools.SetActiveSelf(OrdinaryBackground.gameObject, false);
            }
        }
    }

    private void Exit()
    {
        if (!bIgnoreClicks)
        {
            NGUITools.SetActive(Background.gameObject, false);

            if (OrdinaryBackground != null)
            {
                NGUITools.SetActiveSelf(OrdinaryBackground.gameObject, true);
            }
        }
    }

    public override void Click()
    {
        if (!bIgnoreClicks)
        {
            Callback(MainMenuSettings.LastInputType.Mouse);
        }
    }

    public override void ControllerClick()
    {
        if (!bIgnoreClicks)
        {
            Callback(MainMenuSettings.LastInputType.Controller);
        }
    }

    // for this one, we don't use hover, we just flash the background temporarily
    public void FlashBackground()
    {
        // The highlight shows for 0.25 seconds, then the coroutine swaps back to the ordinary
        // sprite.
        SetBackground(true);
        StartCoroutine(SwitchOffAgain());
    }

    IEnumerator SwitchOffAgain()
    {
        yield return new WaitForSeconds(0.25f);
        SetBackground(false);
    }

    public UITiledSprite GetBackground()
    {
        return Background;
    }

    public UILabel GetLabel()
    {
        return Label;
    }
}
