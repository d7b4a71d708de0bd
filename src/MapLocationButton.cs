/*
 * Represents one place on the map. It hides or disables its NGUI button on the panel's request,
 * reports hover to the panel so the name label appears, and on click closes the map and loads its
 * Scene. IsCurrentLocation lets the panel disable the button for the level that is already loaded.
 */
using UnityEngine;

public class MapLocationButton : MonoBehaviour 
{
    public PublicConstants.MapLocation Location;
    public string Scene;
    public bool DefaultValue;
    public string[] AlternativeScenes;

    protected UIButton Button;
    protected MapUIPanel MapPanel;

    void OnClick()
    {
        if (MapPanel != null)
        {
            // Hides the hover label before the map closes, so it is not left showing.
            OnHover(false);
            MapPanel.Close(Scene);
        }
    }

    public void Enable()
    {
        Button.isEnabled = true;
    }

    public void Disable()
    {
        Button.isEnabled = false;
    }

    void OnHover(bool bOver)
    {
        if (MapPanel != null)
        {
            if (bOver)
            {
                MapPanel.MouseEntersLocation(this);
            }
            else
            {
                MapPanel.MouseExitsLocation(this);
            }
        }
    }

    public UIButton GetButton()
    {
        return Button;
    }

    public void SetPanel(MapUIPanel M)
    {
        // The UIButton is cached only here, so Enable, Disable and GetButton need SetPanel to have
        // run first.
        Button = GetComponent<UIButton>();
        MapPanel = M;
    }

    /// <summary>
    /// True when the loaded level is Scene or any name in AlternativeScenes. AlternativeScenes must
    /// not be null, though it may be empty.
    /// </summary>
    public bool IsCurrentLocation()
    {
        string CurrentScene = Application.loadedLevelName;

        if(Scene == CurrentScene)
        {
            return true;
        }

        for(int i = 0; i < AlternativeScenes.Length; ++i)
        {
            if(AlternativeScenes[i] == CurrentScene)
            {
                return true;
            }
        }

        return false;
    }
}
