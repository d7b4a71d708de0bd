/*
 * Conversation step that plays a named cutscene. Preload finds the USSequencer on the GameObject
 * with that name. Begin rewinds it to 0 and asks CutsceneManager to play the cutscene by name. The
 * node runs while the sequencer reports IsPlaying.
 */
using UnityEngine;

public class PlayCutsceneNode : ConversationNode
{
    public string CutsceneName;
	protected USSequencer Cutscene;

	public PlayCutsceneNode(float De,string C) : base()
	{
		Delay = De;
		CutsceneName = C;
	}

    public override void SetNextNode(ConversationNode N)
	{
		NextNode = N;
	}

	public override void Unload()
	{
		// Dropping the sequencer means the next Preload looks it up again.
		Cutscene = null;
		bPreloaded = false;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes,bool bFF)
    {
        // The named object must exist in the scene at preload time, since the lookup happens only
        // here.
        Cutscene = GameObject.Find(CutsceneName).GetComponent<USSequencer>();
        PreloadingCompletes(bFF);
    }

	public override bool IsFinishedPreloading()
    {
		return true;
    }

    public override void Begin()
    {
        fTime = 0;
        bStarted = true;
        // Rewinding first makes a replayed cutscene start from the beginning.
        Cutscene.SetPlaybackTime(0);
        CutsceneManager.GetInstance().PlayCutscene(CutsceneName);
		 
    }

    public override bool Update()
    {
            return Cutscene.IsPlaying;
    }

    public override void Finish()
    {
    }

	  public override ConversationNode GetNextNode()
    {
           return NextNode;
    }
}
