/*
 * When the current save game already has this object's episode flag set, the renderer is hidden as
 * the object loads.
 */
using UnityEngine;

public class TakeableItem : MonoBehaviour
{
    public PublicConstants.EpisodeFlag Flag;

    void Awake()
    {
        SaveGameData SG = SaveGameManager.GetInstance().GetCurrentData();
        if (SG.GetFlag(Flag))
        {
            renderer.enabled = false;
            return;
        }
    }
}
