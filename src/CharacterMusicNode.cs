/// <summary>
/// Conversation step that switches the music to a given character's track. Nothing is loaded in
/// advance. Begin asks the audio manager to play the track, and the node ends at once and can
/// finish instantly.
/// </summary>
public class CharacterMusicNode : ConversationNode
{
    public PublicConstants.Character Char;

    public CharacterMusicNode(float D, PublicConstants.Character C)
    {
        Delay = D;
        Char = C;
    }

    public CharacterMusicNode(float D, PublicConstants.Character C, ConversationNode N)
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
        PreloadingCompletes(bFF);
    }

    public override void Begin()
    {
        AudioManager AM = AudioManager.GetInstance();
        // The track is started in Begin, after any delay the node carries, not during preload.
        AM.PlayCharacterTrack(Char);
    }

    /// <summary>
    /// Starting the track needs no waiting, so the manager may advance within the same frame.
    /// </summary>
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
