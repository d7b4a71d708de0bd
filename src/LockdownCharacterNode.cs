/*
 * Conversation step that calls Lockdown on one character and then passes to NextNode. Preload
 * fetches the Character instance from CharacterManager, and Begin uses that instance, so Preload
 * must run first. The step finishes instantly.
 */
using UnityEngine;
using System;

public class LockdownCharacterNode : ConversationNode
{
    public PublicConstants.Character Char;
    public Character MyCharacter;

        public LockdownCharacterNode(float D, PublicConstants.Character C)
    {
        Delay = D;
        Char = C;
    }

    public LockdownCharacterNode(float D, PublicConstants.Character C, ConversationNode N)
    {
        Delay = D;
        Char = C;
        NextNode = N;
    }

    public override void SetNextNode(ConversationNode N)
    {
        NextNode = N;
    }

    public override void Unload()
    {
        bPreloaded = false;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        // The character is fetched at preload time, so Begin acts on whatever instance
        // CharacterManager held then.
        MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
        PreloadingCompletes(bFF);
    }


    public override void Begin()
    {
        MyCharacter.Lockdown();
    }

    public override bool CanFinishInstantly()
    {
        return true;
    }

    public override bool IsFinishedPreloading()
    {
        return true;
    }

    public override void Finish()
    {

    }

    public override bool Update()
    {
        return false;
    }

    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }
}
