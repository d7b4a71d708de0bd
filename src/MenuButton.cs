/*
 * Forwards NGUI's OnHover and OnClick messages to callbacks set by the owning widget. It also lets
 * that widget set the caption on the attached UILabel.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour 
{
    protected PublicConstants.SimpleCallback ClickedCallback;
    protected PublicConstants.SimpleCallback EnterCallback;
    protected PublicConstants.SimpleCallback ExitCallback;

    protected UILabel Label;

    public void SetClickedCallback(PublicConstants.SimpleCallback CB)
    {
        ClickedCallback = CB;
        // The label is looked up only here, so SetCaption needs SetClickedCallback to have run
        // first.
        Label = GetComponent<UILabel>();
    }

    public void SetCaption(string C)
    {
        Label.text = C;
    }

    public void SetEnterCallback(PublicConstants.SimpleCallback EB)
    {
        EnterCallback = EB;
    }

    public void SetExitCallback(PublicConstants.SimpleCallback EB)
    {
        ExitCallback = EB;
    }

    /// <summary>
    /// NGUI passes true when the pointer arrives and false when it leaves. Each callback is
    /// optional.
    /// </summary>
    public void OnHover(bool bOver)
    {
        if(bOver)
        {
            if(EnterCallback != null)
            {
                EnterCallback();
            }
        }
        else
        {
            if(ExitCallback != null)
            {
                ExitCallback();
            }
        }
    }

    public void OnClick()
    {
        if(ClickedCallback != null)
        {
            ClickedCallback();
        }
    }
}
