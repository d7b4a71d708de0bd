/*
 * Plays a named level sound effect as one conversation step and can hold the conversation until
 * the clip has played through. Preload fetches the AudioSource from AudioManager and reports
 * completion at once. Begin resets the timer and starts playback, and Update keeps the node
 * running only while waiting.
 */
using UnityEngine;

public class PlaySoundNode : ConversationNode
{
	public string SoundName;
	public float Volume;
	public bool bWait;
	public AudioSource Source;
	
	public PlaySoundNode(float De,string N,float Vol,bool bWaitForSoundToFinish)
	{
		Delay=De;
		bWait=bWaitForSoundToFinish;
		Volume=Vol;
		SoundName=N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode=N;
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
		// A missing sound only logs an error. Preloading still completes, and Begin and Update
		// then skip the sound.
		if(Source == null)
		{
			Debug.LogError("Failed to load required Sound:" + SoundName);
		}
		PreloadingCompletes(bFF);
	}

	/// <summary>
	/// Returns true only when bWait is set, a source exists and the accumulated fTime is below the
	/// clip length. For example, a 2.5 s clip at 0.02 s frames holds for about 125 frames.
	/// </summary>
	public override bool Update()
	{
		if(!bWait)
		{
			return false;
		}
		else
		{
			fTime += Time.deltaTime;
			if(Source != null && fTime < Source.clip.length)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A node that does not wait never holds in Update, so it can finish at once.
	/// </summary>
	public override bool CanFinishInstantly()
	{
		return !bWait;
	}

	public override void Finish()
	{
		
	}
	
	public override void Begin()
	{
		fTime = 0;
		if(Source != null)
			AudioManager.GetInstance().PlayEffect(Source,Volume);
	}
}
