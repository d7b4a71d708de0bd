/*
 * Defines the shared operations a menu system can call on any menu entry, whether the input is a
 * mouse click or a controller move. It also holds a flag that subclasses may check to ignore
 * input.
 */
using UnityEngine;

public abstract class MenuWidget : MonoBehaviour
{
    protected bool bIgnoreClicks;

    public abstract void SetBackground(bool b);

    public virtual void Disable() { }
    public abstract void Enable();

    public abstract void Click();
    public abstract void ControllerClick();

    public virtual void Left() { }

    public virtual void Right() { }

    public virtual void IgnoreClicks()
    {
        bIgnoreClicks = true;
    }

    public virtual void ResumeClicks()
    {
        bIgnoreClicks = false;
    }
}
