/*
 * Turns clicks on this object's collider into walk orders for the current player character, and
 * stops doing so while other systems are active. Message handlers registered in OnEnable set a
 * shared Enabled flag that Update checks before polling for clicks. A first click arms
 * ClickPending and starts a delayed coroutine. A second click before the delay ends walks at once
 * to the nearest navmesh point and disarms it, so the coroutine then does nothing.
 */
using UnityEngine;
using System.Collections;

public class PathMesh : MonoBehaviour
{
    protected MeshCollider PathCollider;
    protected bool ClickPending;

    protected Vector3 ClickPoint;

    /// <summary>
    /// One counter per blocking system, starting at 1; each matching open or begin message lowers
    /// it by one and each close or end message raises it by one.
    /// </summary>
    public int ActionQueue = 1;
    public int Conversation = 1;
    public int RadialMenu = 1;
    public int Inventory = 1;
    public int Pause_Resume = 1;

    private bool Enabled = true;

    void OnEnable()
    {
        Messenger<bool>.AddListener(MessengerMessageType.ActionQueueBegins, Disable_ActionQueue);
        Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, Enable_ActionQueue);

        Messenger<bool>.AddListener(MessengerMessageType.RadialMenuOpens, Disable_RadialMenu);
        Messenger<bool>.AddListener(MessengerMessageType.RadialMenuCloses, Enable_RadialMenu);
        Messenger<bool>.AddListener(MessengerMessageType.RadialMenuClosesInstantly, Enable_RadialMenuInstantly);

        Messenger<bool>.AddListener(MessengerMessageType.InventoryOpens, Disable_Inventory);
        Messenger<bool>.AddListener(MessengerMessageType.InventoryCloses, Enable_Inventory);

        Messenger<bool>.AddListener(MessengerMessageType.PauseGame, Disable_PauseResume);
        Messenger<bool>.AddListener(MessengerMessageType.ResumeGame, Enable_PauseResume);
    }

    /// <summary>
    /// Removes the same handler pairs added in OnEnable, so a disabled component receives no
    /// further messages.
    /// </summary>
    void OnDisable()
    {
        Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueBegins, Disable_ActionQueue);
        Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueEnds, Enable_ActionQueue);

        Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuOpens, Disable_RadialMenu);
        Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuCloses, Enable_RadialMenu);
        Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuClosesInstantly, Enable_RadialMenuInstantly);

        Messenger<bool>.RemoveListener(MessengerMessageType.InventoryOpens, Disable_Inventory);
        Messenger<bool>.RemoveListener(MessengerMessageType.InventoryCloses, Enable_Inventory);

        Messenger<bool>.RemoveListener(MessengerMessageType.PauseGame, Disable_PauseResume);
        Messenger<bool>.RemoveListener(MessengerMessageType.ResumeGame, Enable_PauseResume);
    }


    void Enable_ActionQueue(bool b)
    {
        ActionQueue++;
        Enable(b);
    }
    void Disable_ActionQueue(bool b)
    {
        ActionQueue--;
        Disable(b);
    }

    void Enable_Conversation(bool b)
    {
        Conversation++;
        Enable(b);
    }
    void Disable_Conversation(bool b)
    {
        Conversation--;
        Disable(b);
    }
    

    void Enable_RadialMenu(bool b)
    {
        RadialMenu++;
        Enable(b);
    }
    void Enable_RadialMenuInstantly(bool b)
    {
    }
    void Disable_RadialMenu(bool b)
    {
        RadialMenu--;
        Disable(b);
    }

    void Enable_Inventory(bool b)
    {
        Inventory++;
        Enable(b);
    }
    void Disable_Inventory(bool b)
    {
        Inventory--;
        Disable(b);
    }

    void Enable_PauseResume(bool b)
    {
        Pause_Resume++;
        Enable(b);
    }
    void Disable_PauseResume(bool b)
    {
        Pause_Resume--;
        Disable(b);
    }


    /// <summary>
    /// The bool payload is not read, and Enabled follows only the latest message, not the counters
    /// above.
    /// </summary>
    void Enable(bool b)
    {
        Enabled = true;
    }
    void Disable(bool b)
    {
        Enabled = false;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Enabled)
        {
            CheckForClicks();
        }
    }

    void CheckForClicks()
    {
        if (CrossPlatformInput.GetInstance().IsClicked())
        {
            RaycastManager Hit = RaycastManager.GetInstance();

            if (Hit.IsHit())
            {
                // Only clicks whose raycast landed on this object's own collider count as walk
                // targets.
                if (Hit.GetCollider() == collider)
                {
                    // We can walk here!

                    if (ClickPending)
                    {
                        NavMeshHit NavHit;

                        // Snaps the second click's hit point to the navmesh within 1 unit, area
                        // mask 255; if nothing lies that close, no walk happens but the pending
                        // click is still cleared.
                        if (NavMesh.SamplePosition(Hit.GetHitPosition(), out NavHit, 1.0f, 255))
                        {
                            PlayerCharacter.GetCurrent().GetCharacter().WalkTo(NavHit.position, true);
                        }
                        
                        ClickPending = false;
                    }
                    else
                    {
                        // Arms the single-click path; the coroutine walks to the raw hit point
                        // after GetClickDelay unless a second click clears the flag first.
                        ClickPending = true;
                        StartCoroutine(CompleteClick(Hit.GetHitPosition()));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits GetClickDelay seconds (0.25) and then, if no second click consumed the pending state,
    /// walks to P without navmesh sampling. Enabled is tested only before the wait.
    /// </summary>
    IEnumerator CompleteClick(Vector3 P)
    {
        if (Enabled)
        {
            yield return new WaitForSeconds(GetClickDelay());

            if (ClickPending)
            {
                PlayerCharacter.GetCurrent().GetCharacter().WalkTo(P, true);

                ClickPending = false;
            }
        }


    }

    protected float GetClickDelay()
    {
        return 0.25f;
    }


}
