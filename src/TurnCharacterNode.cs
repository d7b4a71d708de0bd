using UnityEngine;

/// <summary>
/// Turns a character on the spot over one second to face a named point, playing the walk animation
/// during the turn and then idle. Preload looks up the character and the point. Begin records the
/// start rotation and a level target rotation. Update slerps between them until the time is up.
/// </summary>
public class TurnCharacterNode : ConversationNode
{
	public PublicConstants.Character Char;
	public Character MyCharacter;
	public string PointName;
	public Transform Target;

	/// <summary>
	/// Turn time in seconds.
	/// </summary>
	const float fDuration = 1.0f;

	private Quaternion StartQuat;
	private Quaternion EndQuat;
	
	/// <summary>
	/// Not set by any constructor, so the walk clip plays unless a caller changes this field.
	/// </summary>
	protected bool bAnimate = true;
	
	protected AnimationState AnimState;
	protected CharacterAnimationController AnimController;
	
	public TurnCharacterNode(PublicConstants.Character C, string PN)
	{
		Char = C;
		PointName = PN;
	}
	
	public TurnCharacterNode(PublicConstants.Character C, string PN, ConversationNode N)
	{
		Char = C;
		PointName = PN;
		NextNode = N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{ NextNode = N;}
	
	public override bool CanFinishInstantly()
	{ return false; }
	
	public override ConversationNode GetNextNode()
	{ return NextNode;}
	
	public override void Unload()
	{	
		MyCharacter = null;
		Target = null;
		
		AnimController = null;
		AnimState = null;
		
		bPreloaded = false;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{ 
		MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
		
		Target = PointManager.GetInstance().FindPoint(PointName);
		
		PreloadingCompletes(bFF);
	}
	
	public override bool IsFinishedPreloading()
	{ return true; }
	
	public override void Begin()
	{
		if(bAnimate)
		{
			AnimController = MyCharacter.PlayAnimation(MyCharacter.GetWalkAnimationName(), 0.25f,  MyCharacter.GetWalkAnimationSpeed());
		}
		
		fTime = 0.0f;
		
		StartQuat = MyCharacter.transform.rotation;
		
		Vector3 TargetPos = Target.transform.position;
		Vector3 MyPos = MyCharacter.transform.position;
		// The point's height is matched to the character's, so the turn stays about the vertical
		// axis; a point 2 m above gives the same facing as one level with it.
		TargetPos.y = MyPos.y;
		
		EndQuat = Quaternion.LookRotation(
			(TargetPos - MyPos).normalized,
			new Vector3(
				0.0f,
				1.0f,
				0.0f
			)
		);
	}
		
	public override bool Update()
	{	
		fTime += Time.deltaTime;
		
		return ! IsFinished();
	}
	
	protected bool IsFinished()
	{
		// Past the duration the rotation snaps exactly to EndQuat; before that, fTime 0.5 gives a
		// slerp halfway.
		if(fTime > fDuration)
		{
			MyCharacter.transform.rotation = EndQuat;
			return true;
		}
		
		MyCharacter.transform.rotation = Quaternion.Slerp(StartQuat, EndQuat, fTime / fDuration);
		
		return false;
	}
	
	public override void Finish()
	{
		MyCharacter.PlayAnimation(MyCharacter.GetIdleAnimName(), 0.25f, 1f);
		// References are cleared here, so running the node again needs a fresh Preload.
		MyCharacter = null;
		Target = null;
	}
}
