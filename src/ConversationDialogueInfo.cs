/*
 * Holds one spoken line's speaker, caption and colour, and formats them as an NGUI colour-tagged
 * label string; the two-argument constructor looks up the colour from the character.
 */
using UnityEngine;

/// <summary>
/// Used to store information about current dialogue
/// from Conversation title, used for log
/// </summary>
public class ConversationDialogueInfo 
{
    public PublicConstants.Character Character;
    public string Caption;
    public string CharacterColour; // For Conversation Panel - complete, automatically deduced
    public string SyncAnimationName = "SpeechTest"; // for FaceFX
    
    public ConversationDialogueInfo (PublicConstants.Character Char, string Cap, string Col)
    {
        Character = Char;
        Caption = Cap;
        CharacterColour = Col;
    }

    public ConversationDialogueInfo(PublicConstants.Character Char, string Cap)
    {
        Character = Char;
        Caption = Cap;
        CharacterColour = PublicConstants.GetCharacterColour(Char);
    }

    public string GetLabelText()
    {
        // Produces "[colour]Name : [000000]Caption": the speaker name in their colour, then the
        // caption in black.
        return ("[" + CharacterColour + "]" + PublicConstants.GetCharacterDisplayName(Character) +
                        " : [000000]" + Caption);
    }
}
