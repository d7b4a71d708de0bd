/*
 * Base for hotspot behaviours: each declares its ActionType and implements Trigger.
 */
using UnityEngine;

public abstract class HotspotAction : MonoBehaviour
{
    public enum ActionType
    {
        Examine,
        Take,
        Use,
        Speak,
        Exit,
        Item
    }

public ActionType Action;

public abstract void Trigger();


}
