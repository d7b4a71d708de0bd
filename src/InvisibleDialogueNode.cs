/*
 * Dialogue line shown through CPanel, voiced by a clip loaded at Begin from the streaming assets
 * folder. Music is ducked in Begin and restored in Finish. The node keeps running while its voice
 * source plays. When no clip is playing, the node instead waits until fTime passes 2. GetLabelText
 * builds the coloured text the panel shows.
 */
using UnityEngine;


public class InvisibleDialogueNode : ConversationNode
{
    public string CharacterName;
    public string Dialogue;
    public string Voice;

    public string CharacterColour;

    protected string LipSyncFullName;
    protected AudioClip VoiceClip;
    protected AudioSource VoiceSource;
	protected WWW VoiceLoader;

	public InvisibleDialogueNode(float De,string C,string D) 
	{
		CharacterName = C;
		Dialogue = D;
		Delay = De;
        // The colour is looked up once, from the character name given at construction.
        CharacterColour = PublicConstants.GetCharacterColour(C);
	}

    public InvisibleDialogueNode(float De, string C, string D,string V)
	{
        CharacterName = C;
        Dialogue = D;
        Delay = De;
		Voice = V;
        CharacterColour = PublicConstants.GetCharacterColour(CharacterName);
	}
		
    public InvisibleDialogueNode(float De, string C, string D, string V,ConversationNode N)
	{
        CharacterName = C;
        Dialogue = D;
        Delay = De;
		Voice = V;
        NextNode = N;
        CharacterColour = PublicConstants.GetCharacterColour(CharacterName);
	}

    public override void SetNextNode(ConversationNode N)
	{
        NextNode = N;
	}

    /// <summary>
    /// Clearing the clip, source and loader makes the next Begin load the voice again.
    /// </summary>
    public override void Unload()
    {
        VoiceClip = null;
        VoiceSource = null;
		VoiceLoader = null;
        bPreloaded = false;
    }
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes,bool bFF)
    {
        PreloadingCompletes(bFF);
    }
	
    /// <summary>
    /// Before Begin no clip exists, so this reports ready. After Begin it waits on the clip's
    /// isReadyToPlay.
    /// </summary>
    public override bool IsFinishedPreloading()
    {
        if(VoiceClip == null) return true;
        return VoiceClip.isReadyToPlay;
    }


    public override void Begin()
    {
		AudioManager.GetInstance().DuckMusic();
        CPanel.OpenDialogue(this);
        fTime = 0;
        bStarted = true;
		// Voice is appended to the path with no separator, so it needs its own leading slash, for
		// example "/Voice/line.wav".
		VoiceLoader  = new WWW(Application.streamingAssetsPath +Voice);
		// Requests a 2D, streamed WAV clip from the loader.
		VoiceClip = VoiceLoader.GetAudioClip(false, true,AudioType.WAV);
		if(VoiceClip != null) PlayVoice();
        else Debug.Log("**WARNING** NO VOICE CLIP!");
    }

    void PlayVoice()
    {
        VoiceSource = AudioManager.GetInstance().PlayVoice(VoiceClip);
    }

    public override bool Update()
    {
			SyncAnimationAndAudio();
            // If the source has a clip, the node lasts exactly as long as that audio plays.
            if (VoiceSource != null && VoiceSource.clip != null) return VoiceSource.isPlaying;
            return fTime > 2f;
    }

	void SyncAnimationAndAudio()
	{
	
	}

    public override void Finish()
    {
		AudioManager.GetInstance().FinishDucking();
        // Finishing a node that was never begun logs its label and pauses the editor through
        // Debug.Break.
        if (!bStarted)
        {
            Debug.Log("Trying to finish a DialogueNode we did not Begin");
            Debug.Log("Text:" + GetLabelText());
            Debug.Break();
        }
    }

    public string GetLabelText()
    {
        // Example: colour "ff0000", name "Guard" and line "Halt" give "[ff0000]Guard :
        // [000000]Halt". The second tag sets the spoken text to 000000.
        return "[" + CharacterColour + "]" + CharacterName + " : [000000]" + Dialogue;
    }
    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }
}
