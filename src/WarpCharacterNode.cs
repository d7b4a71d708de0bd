/*
 * Conversation step that places a character at a named point at once. Preload resolves the
 * character and point, and Begin warps the character there. Update returns false straight away, so
 * the step ends on its first update and always reports that it can finish instantly.
 */
using UnityEngine;

public class WarpCharacterNode : ConversationNode
{
    public PublicConstants.Character Char;
    public Character MyCharacter;

    public string PointName;
    public int NodeIndex;

    public Transform Point;

    public WarpCharacterNode(PublicConstants.Character C, string PN, int NI)
    {
        this.Char = C;
        this.PointName = PN;
        this.NodeIndex = NI;
    }

    public WarpCharacterNode(PublicConstants.Character C, string PN, int NI, ConversationNode N)
    {
        this.Char = C;
        this.PointName = PN;
        this.NodeIndex = NI;
        this.NextNode = N;
    }

    public override void SetNextNode(ConversationNode N)
    {
        this.NextNode = N;
    }

    public override bool CanFinishInstantly()
    {
        return true;
    }

    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }

    /// <summary>
    /// Drops the scene references and marks the node as needing preload again.
    /// </summary>
    public override void Unload()
    {
        MyCharacter = null;
        Point = null;
        bPreloaded = false;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
        Point = PointManager.GetInstance().FindPoint(PointName);

        // The callback is invoked before returning, so preloading is already complete, matching
        // IsFinishedPreloading.
        PreloadingCompletes(bFF);
    }

    public override bool IsFinishedPreloading()
    {
        return true;
    }

    public override void Begin()
    {
        MyCharacter.Warp(Point, false);
    }

    public override bool Update()
    {
        return false;
    }

    public override void Finish()
    {

    }
}
