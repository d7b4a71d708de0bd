using UnityEngine;
using System.Collections;

public class PathMesh : MonoBehaviour
{
    protected MeshCollider PathCollider;
    protected bool ClickPending;

    protected Vector3 ClickPoint;

    public int ActionQueue = 1;
    public int Conversation = 1;
    public int RadialMenu = 1;
    public int Inventory = 1;
    public int Pause_Resume = 1;

    private bool Enabled = true;

    void OnEnable()
    {
        Messenger<bool>.AddListener(MessengerMessageType.ActionQueueBegins, Disable1);
        Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, Enable1);

        Messenger<bool>.AddListener(MessengerMessageType.RadialMenuOpens, Disable3);
        Messenger<bool>.AddListener(MessengerMessageType.RadialMenuCloses, Enable3);
        Messenger<bool>.AddListener(MessengerMessageType.RadialMenuClosesInstantly, Enable3B);

        Messenger<bool>.AddListener(MessengerMessageType.InventoryOpens, Disable4);
        Messenger<bool>.AddListener(MessengerMessageType.InventoryCloses, Enable4);

        Messenger<bool>.AddListener(MessengerMessageType.PauseGame, Disable5);
        Messenger<bool>.AddListener(MessengerMessageType.ResumeGame, Enable5);
    }

    void OnDisable()
    {
        Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueBegins, Disable1);
        Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueEnds, Enable1);

        Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuOpens, Disable3);
        Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuCloses, Enable3);
        Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuClosesInstantly, Enable3B);

        Messenger<bool>.RemoveListener(MessengerMessageType.InventoryOpens, Disable4);
        Messenger<bool>.RemoveListener(MessengerMessageType.InventoryCloses, Enable4);

        Messenger<bool>.RemoveListener(MessengerMessageType.PauseGame, Disable5);
        Messenger<bool>.RemoveListener(MessengerMessageType.ResumeGame, Enable5);
    }


    void Enable1(bool b)
    {
        ActionQueue++;
        Enable(b);
    }
    void Disable1(bool b)
    {
        ActionQueue--;
        Disable(b);
    }

    void Enable2(bool b)
    {
        Conversation++;
        Enable(b);
    }
    void Disable2(bool b)
    {
        Conversation--;
        Disable(b);
    }
    

    void Enable3(bool b)
    {
        RadialMenu++;
        Enable(b);
    }
    void Enable3B(bool b)
    {
    }
    void Disable3(bool b)
    {
        RadialMenu--;
        Disable(b);
    }

    void Enable4(bool b)
    {
        Inventory++;
        Enable(b);
    }
    void Disable4(bool b)
    {
        Inventory--;
        Disable(b);
    }

    void Enable5(bool b)
    {
        Pause_Resume++;
        Enable(b);
    }
    void Disable5(bool b)
    {
        Pause_Resume--;
        Disable(b);
    }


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
                if (Hit.GetCollider() == collider)
                {
                    // We can walk here!

                    if (ClickPending)
                    {
                        NavMeshHit NavHit;

                        if (NavMesh.SamplePosition(Hit.GetHitPosition(), out NavHit, 1.0f, 255))
                        {
                            PlayerCharacter.GetCurrent().GetCharacter().WalkTo(NavHit.position, true);
                        }
                        
                        ClickPending = false;
                    }
                    else
                    {
                        ClickPending = true;
                        StartCoroutine(CompleteClick(Hit.GetHitPosition()));
                    }
                }
            }
        }
    }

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
