using UnityEngine;

/// <summary>
/// Moves a character along a named spline by warping it each frame to the spline's position and
/// orientation, advancing the walk animation by hand. Preload looks up the character, its agent
/// speed and the spline with its length. Update adds distance until it reaches the spline length.
/// Finish places the character on the last spline node, keeps its facing and sets it to idle.
/// </summary>
public class WalkCharacterNode : ConversationNode
{
	public PublicConstants.Character Char;
	public Character MyCharacter;
	public string SplineName;
	
	public Transform Point;
	
	protected Spline MySpline;
	
	protected float Distance;
	protected float SplineLength;
	
	protected AnimationState AnimState;
	protected CharacterAnimationController AnimController;
	
	protected float AgentSpeed;
	
	public WalkCharacterNode(PublicConstants.Character C, string SN)
	{
		Char = C;
		SplineName = SN;
	}
	
	public WalkCharacterNode(PublicConstants.Character C, string SN, ConversationNode N)
	{
		Char = C;
		SplineName = SN;
		NextNode = N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{ NextNode = N; }
	
	public override ConversationNode GetNextNode()
	{return NextNode;}
	
	public override bool CanFinishInstantly()
	{ return true; }
	
	public override void Unload()
	{ 
		MyCharacter = null;
		MySpline = null;
		
		AnimController = null;
		AnimState = null;
		
		bPreloaded = false;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
		// The agent speed is read once here; later changes to the agent do not affect this walk.
		AgentSpeed = MyCharacter.GetAgent().speed;
		
		MySpline = PointManager.GetInstance().GetSpline(SplineName);
		SplineLength = MySpline.Length;
		
		PreloadingCompletes(bFF);
	}
	
	public override bool IsFinishedPreloading()
	{ return true; }
	
	public override void Begin()
	{
		Distance = 0.0f;
		
		AnimController = MyCharacter.PlayAnimation(MyCharacter.GetWalkAnimationName(), 0.25f, MyCharacter.GetWalkAnimationSpeed());
		AnimController.SetSpeed(0.0f);
		AnimState = AnimController.GetAnimState();
		
		// Each walk starts at the first spline node, wherever the character stood.
		MyCharacter.Warp(MySpline.splineNodes[0].nodeTransform);
	}
	
	public override bool Update()
	{
		// Travel speed is 0.35 of the agent speed. An agent speed of 3.5 gives 1.225 units per
		// second, so a 10-unit spline takes about 8.2 s.
		Distance += (Time.deltaTime * AgentSpeed) * 0.35f;
		
		// Distance is turned into the spline's normalized parameter before sampling, so travel
		// speed stays even along the curve.
		float T = MySpline.ConvertDistanceToNormalizedParameter(Distance);
		Vector3 P = MySpline.GetPositionOnSpline(T);
		Quaternion Q = MySpline.GetOrientationOnSpline(T);
		
		AnimController.AdvanceTime(Time.deltaTime * MyCharacter.GetWalkAnimationSpeed() , false);
		MyCharacter.Warp(P, Q);
		
		// Ends on the frame distance reaches the spline length; Finish then snaps to the exact
		// end.
		return Distance < SplineLength;
	}
	
	public override void Finish()
	{	
		Transform EndPoint = MySpline.splineNodes[MySpline.splineNodes.Length - 1].nodeTransform;
		// Writes the character's facing onto the end node's transform before warping to it, so the
		// character keeps its heading; this changes the spline node itself.
		EndPoint.rotation = MyCharacter.transform.rotation;
		
		MyCharacter.Warp(EndPoint);
		MyCharacter.Idle();
	}
}
