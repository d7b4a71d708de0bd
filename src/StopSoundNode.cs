/*
 * Stops a level sound effect by name. Preload looks up the source synchronously and logs an error
 * if it is missing, and Begin stops it. The node finishes at once.
 */
using LODEnums;
using UnityEngine;

public class StopSoundNode : ConversationNode
{
	public string SoundName;
	public AudioSource Source;

	public StopSoundNode(float De, string N)
	{
		Delay = De;
		SoundName = N;
	}

	public override void SetNextNode(ConversationNode N)
	{
		NextNode = N;
	}

	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}

	public override bool IsFinishedPreloading()
	{
		return true;
	}

	public override void Unload()
	{
		Source = null;
		bPreloaded = false;
	}

	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		Source = AudioManager.GetInstance().GetLevelEffect(SoundName);

		if (Source == null)
			Debug.LogError("Failed to load required Sound:" + SoundName);
		// The completion callback is invoked even when the lookup failed, so preloading never
		// stalls on a missing sound.
		PreloadingCompletes(bFF);
	}

	public override bool Update()
	{
		return false;
	}

	public override bool CanFinishInstantly()
	{
		return true;
	}

	public override void Finish()
	{
	}

	public override void Begin()
	{
		fTime = 0;

		AudioManager.GetInstance().StopEffect(Source);
	}
}
