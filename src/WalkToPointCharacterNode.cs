/*
 * Conversation step that walks a character to a named point and turns it to the point's rotation.
 * Preload resolves the character and point. Begin starts the walk unless the character is already
 * within DistanceApproximationFactor of the point, and Update returns true while the step is still
 * running. Callbacks set the walked and turned flags, and Finish calls ConversationBegins after a
 * real walk.
 */
using UnityEngine;

public class WalkToPointCharacterNode : ConversationNode
{
    public PublicConstants.Character Char;
    public Character MyCharacter;

    public string PointName;

    public Transform Point;

    protected bool bFinished;
    protected bool bFinishedWalking;
    protected bool bStartedTurning;

    protected float WalkTime;
    protected float TurnTime;

    /// <summary>
    /// Distance in world units within which the character counts as already at the point.
    /// </summary>
    public float DistanceApproximationFactor = 0.1f;

    protected AnimationState AnimState;
    protected CharacterAnimationController AnimController;

    protected bool bNoNeedToWalk;
    protected float AgentSpeed;
    
    public WalkToPointCharacterNode(PublicConstants.Character C, string PN)
    {
        this.Char = C;
        this.PointName = PN;
    }

    public WalkToPointCharacterNode(PublicConstants.Character C, string PN, ConversationNode N)
    {
        this.Char = C;
        this.PointName = PN;
        this.NextNode = N;
    }

    public override void SetNextNode(ConversationNode N)
    {
        this.NextNode = N;
    }

    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }

    public override bool CanFinishInstantly()
    {
        // Only a character already at the point lets this step finish instantly.
        return bNoNeedToWalk;
    }

    public override void Unload()
    {
        MyCharacter = null;
        Point = null;
        AnimState = null;
        AnimController = null;
        bPreloaded = false;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
        Point = PointManager.GetInstance().FindPoint(PointName);

        PreloadingCompletes(bFF);
    }

    public override bool IsFinishedPreloading()
    {
        return true;
    }

    private void FinishedWalking()
    {
        bFinishedWalking = true;
    }

    private void FinishedTurning()
    {
        bFinished = true;
    }

    public override void Begin()
    {
        WalkTime = 0.0f;
        TurnTime = 0.0f;

        bFinished = false;
        bFinishedWalking = false;
        bNoNeedToWalk = false;
        bStartedTurning = false;

        float Distance = (MyCharacter.transform.position - Point.position).magnitude;
        if (Distance <= DistanceApproximationFactor)
        {
            Debug.Log("Already at point:" + PointName + " :: No Need to Walk!");
            bNoNeedToWalk = true;
        }
        else
        {
            // ConversationEnds is called before walking and paired with ConversationBegins in
            // Finish.
            MyCharacter.ConversationEnds(true);
            MyCharacter.WalkTo(Point.position, FinishedWalking, false);
        }

    }

    public override bool Update()
    {
        if (bNoNeedToWalk)
        {
            return false;
        }

        // Wait a moment for the agent to settle and stop sliding.
        if (bFinishedWalking && WalkTime > 0.25f)
        {
            // WalkTime counts from Begin, so a walk longer than 0.25 s starts turning on the first
            // Update after arrival. A shorter walk waits until 0.25 s have passed in total.
            if (!bStartedTurning)
            {
                bStartedTurning = true;
                MyCharacter.TurnTo(Point.rotation, FinishedTurning);
            }
            else
            {
                TurnTime += Time.deltaTime;
            }
        }
        else
        {
            WalkTime += Time.deltaTime;
        }

        // Keeps running until the turn callback has fired and at least 0.25 s have passed since
        // turning began. For example, a turn finished at TurnTime 0.1 still returns true.
        return (!bFinished || TurnTime < 0.25f);
    }

    public override void Finish()
    {
        if (!bNoNeedToWalk)
        {
            MyCharacter.ConversationBegins(true);
        }
    }
}
