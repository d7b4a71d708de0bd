/*
 * Walks a character to a target point through its NavMeshAgent, optionally stopping short of other
 * characters on the route. Begin sets walk speed and destination. Each unpaused Update advances
 * the frozen walk animation by the agent's speed fraction and re-aims at TargetPos while away from
 * the destination. When avoidance is on, it also scans the path once per Begin for characters in
 * the way. Finish stops the agent, broadcasts the end of walking and then calls the done callback.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class WalkingState : CharacterState
{
	/// <summary>
	/// Distance to the agent's destination below which Update reports arrival; for example, 0.08
	/// units makes it return false.
	/// </summary>
	public const float DistanceApproximationFactor = 0.1f;
	public const bool ObstacleCheckingEnabled = true;

	private NavMeshAgent Agent;
	private Character Char;
	private CharacterAnimationController AnimController;
	private PublicConstants.SimpleCallback DoneCallback;
	
	protected float ActiveTime;
	
	protected Vector3 TargetPos;
	
	protected bool bIdleWhenDone;
	
	protected bool bCheckedForObstacles;
	
	protected bool bAvoidObstacles;
	
    public WalkingState(Character C, Vector3 Target, bool AvoidObstacles) : base(C)
	{
		Agent = C.GetAgent();
		// The pathing calls below need an enabled agent, so a disabled one is switched on with a
		// warning.
		if(!Agent.enabled)
		{
			Debug.LogWarning("Agent has to be enabled");
			Agent.enabled = true;
		}
		bAvoidObstacles = AvoidObstacles;
		Char = C;
		TargetPos = Target;
		
		bIdleWhenDone = true;
	}
	
    public WalkingState(Character C, Vector3 Target, bool AvoidObstacles, PublicConstants.SimpleCallback Done) : base(C)
	{
		Agent = C.GetAgent();
		if(!Agent.enabled)
		{
			Debug.LogWarning("Agent has to be enabled");
			Agent.enabled = true;
		}
		bAvoidObstacles = AvoidObstacles;
		Char = C;
		TargetPos = Target;
		DoneCallback = Done;
		
		bIdleWhenDone = true;
	}
	
    public WalkingState(Character C, Vector3 Target, bool AvoidObstacles, PublicConstants.SimpleCallback Done, bool bIdle) : base(C)
	{
		Agent = C.GetAgent();
		if(!Agent.enabled)
		{
			Debug.LogWarning("Agent has to be enabled");
			Agent.enabled = true;
		}
		bAvoidObstacles = AvoidObstacles;
		Char = C;
		TargetPos = Target;
		DoneCallback = Done;
		
		bIdleWhenDone = bIdle;
	}

	public override void Pause()
	{
		bPaused = true;
		Agent.Stop(true);
	}

	public override void Resume()
	{
		bPaused = false;
		Agent.Resume();
	}
	
	public override bool IdleWhenDone()
	{
		return bIdleWhenDone;
	}

	public override State GetState()
	{
		return State.Walking;
	}

	private float SpeedFactor = 1.0f;
	
	public override void Begin()
	{
		Messenger<Character>.Broadcast(MessengerMessageType.CharacterBeginsWalking,Char);
		Agent.speed = Char.WalkSpeed;
		Agent.SetDestination(TargetPos);
		AnimController = Char.PlayAnimation(Char.GetWalkAnimationName(),.25f,Char.GetWalkAnimationSpeed());
		AnimController.SetSpeed(0);
		ActiveTime = 0;
		// Clearing the flag makes the next Update run the obstacle scan.
		bCheckedForObstacles = false;
	}
	
	//Returns: Did remaining distance change?
	public override bool Update()
	{
		if(!bPaused)
		{
			ActiveTime += Time.deltaTime;
			
			SpeedFactor = Agent.velocity.magnitude / Agent.speed;
			AnimController.AdvanceTime(Time.deltaTime * SpeedFactor * Char.GetWalkAnimationSpeed(),false);
			
			bool RemainingDistanceChanged = Vector3.Distance(Agent.transform.position,Agent.destination) > DistanceApproximationFactor;
			
			// Re-aims at TargetPos while still away and the path is complete, so a TargetPos moved
			// by the scan below takes effect.
			if(RemainingDistanceChanged && Agent.pathStatus == NavMeshPathStatus.PathComplete)
			{
				Agent.SetDestination(TargetPos);
			}
			
			if(bAvoidObstacles && !bCheckedForObstacles)
			{
				List<Character> CharactersList = CharacterManager.GetInstance().GetAllCharacters();
				bool Hit = false;
				// With no path yet, the flag stays false and the scan retries next frame.
				if(Agent.path != null)
				{
					NavMeshPath ThePath = Agent.path;
					// Each consecutive pair of corners forms a segment, tested in the XZ plane
					// with height dropped.
					for(int i = 0; i < ThePath.corners.Length-1; i++)
					{
						Vector3 LastPoint = ThePath.corners[i];
						Vector3 NextPoint = ThePath.corners[i+1];
						
						Vector2 LastPoint2 = new Vector2(LastPoint.x,LastPoint.z);
						Vector2 NextPoint2 = new Vector2(NextPoint.x,NextPoint.z);
						
						for(int j = 0; j < CharactersList.Count; j++)
						{
							if(CharactersList[j] != Char)
							{
								NavMeshAgent OtherAgent = CharactersList[j].GetAgent();
								
								Vector3 OtherPoint = CharactersList[j].transform.position;
								
								Vector2 OtherPoint2 = new Vector2(OtherPoint.x,OtherPoint.z);
								
								// Clearance is both agents' radii plus 0.05; for example, radii
								// 0.4 and 0.5 give 0.95.
								float TestDistance = OtherAgent.radius + Agent.radius + .05f;
								Hit = (DistanceToLineSegment(LastPoint2.x,LastPoint2.y,NextPoint2.x,NextPoint2.y,OtherPoint2.x,OtherPoint2.y) < (TestDistance));
								if(Hit)
								{
									// Cuts the segment at the clearance circle around the other
									// character, taking the crossing nearer the segment start.
									Vector2 Where = ClosestIntersection(OtherPoint2,TestDistance,LastPoint2,NextPoint2, out Hit);
									
									if(Hit)
									{
										// Keeps the destination's height, replacing only x and z,
										// and stores the point as TargetPos so the per-frame
										// re-aim holds it. A later hit in these loops overrides an
										// earlier one.
										Vector3 PreviousDestination = Agent.destination;
										PreviousDestination.x = Where.x;
										PreviousDestination.z = Where.y;
										TargetPos = PreviousDestination;
										Agent.SetDestination(PreviousDestination);
									}
								}
							}
						}
					}
					
					bCheckedForObstacles = true;
				}
			}
			
			return RemainingDistanceChanged;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Projects the point onto the line and clamps to the segment. For segment (0,0)-(4,0), point
	/// (2,3) gives t = 0.5 and distance 3. Point (6,0) gives t = 1.5 and distance 2 to the end.
	/// </summary>
	public static float DistanceToLineSegment(float x1,float y1,float x2,float y2,float Px,float Py)
	{
	      float dx, dy, t;
	
	      // it's a point not a line segment
	      if(x1 == x2 && y1 == y2)
		  {
	           return Mathf.Sqrt((Px-x1)*(Px-x1) + (Py-y1)*(Py-y1));
	      }
	      
	
	      // Calculate the t that minimizes the distance.
	      dx = x2 - x1;
	      dy = y2 - y1;
	      t = ((Px - x1) * dx + (Py - y1) * dy) / (dx * dx + dy * dy);
	
	      // See if this represents one of the segment's
	      // end points or a point in the middle.
	      if(t < 0)
		  {
		        dx = Px - x1;
		        dy = Py - y1;
	      }
	      else if (t > 1)
		  {
	           dx = Px - x2;
	           dy = Py - y2;
	      } 
		  else
		  {
	           dx = Px - (x1 + t * dx);
	           dy = Py - (y1 + t * dy);
	      }
	      
	      return Mathf.Sqrt(dx * dx + dy * dy);
	}
	
	//Circle: The center of the circle, often the object's current position
	//float radius: The radius of the circle, often it's speed, or the sum of the speed and the bounding circle's radius
	//			Line Points: The positions where each line segment ends
	//Hit		returns a boolean indicating whether or not there is a valid intersection
	public static Vector2 ClosestIntersection(Vector2 Circle,float radius,Vector2 lineStart,Vector2 lineEnd,out bool Hit)
	{
		Hit = true;
		Vector2 loc1,loc2;
		// Status 1 returns loc1, and status 2 returns whichever of loc1 and loc2 lies nearer
		// lineStart. Any other status clears Hit and returns a NaN vector.
		int Status = FindLineCircleIntersections(Circle,radius,lineStart,lineEnd,out loc1,out loc2);
		if(Status == 1)
		{
			return loc1;
		}
		else if(Status == 2)
		{
			double Loc1Distance = Distance(loc1,lineStart);
			double Loc2Distance = Distance(loc2,lineStart);
			if(Loc1Distance < Loc2Distance)
			{
				return loc1;
			}
			else
			{
				return loc2;
			}
		}
		else
		{
			Hit = false;
			return new Vector2(float.NaN,float.NaN);
		}
	}
	
	private static double Distance(Vector2 p1,Vector2 p2)
	{
		return Mathf.Sqrt(Mathf.Pow(p2.x-p1.x,2.0f) + Mathf.Pow(p2.y-p1.y,2.0f));
	}

	public override void Finish()
	{
		if(!Agent.enabled)
		{
			Debug.LogError("This could cause a problem!");
		}
		// Setting the destination to the current position and then clearing the path halts the
		// agent where it stands.
		Agent.SetDestination(Agent.transform.position);
		Agent.ResetPath();
		Messenger<Character>.Broadcast(MessengerMessageType.CharacterEndsWalking,Char);
		if(DoneCallback != null)
		{
			DoneCallback();
		}
	}
}
