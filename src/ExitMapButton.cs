/*
 * Relays a click on the map's exit control to MapUIPanel.Close, once SetPanel has supplied the
 * panel.
 */
using UnityEngine;

public class ExitMapButton : MonoBehaviour 
{
    protected MapUIPanel MapPanel;

    void OnClick()
    {
        if (MapPanel != null)
        {
            MapPanel.Close();
        }
    }

    public void SetPanel(MapUIPanel M)
    {
        MapPanel = M;
    }
}
