using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Characters walking to a click or the stick, and conversations moving and animating them.
public class CharacterTests
{
	// Begins a graph of Graphs/ as a hotspot does, in an action queue; the function tells when that has ended.
	internal static Func<bool> Begin(string Graph)
	{
		bool Ended = false;
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, b => Ended = true);
		ActionQueue Q = new ActionQueue();
		Q.AddEvent(new ConversationActionEvent(GraphReader.GetInstance().LoadConversation(Stage.Graph(Graph))));
		ActionQueueManager.GetInstance().Begin(Q);
		return () => Ended;
	}

	// Plays a graph to its end; returns the seconds that took.
	internal static float Play(string Graph)
	{
		Func<bool> Ended = Begin(Graph);
		float T = 0;
		for (; !Ended() && T < 20f; T += Program.FrameTime) Program.Command("frames 1");
		return T;
	}

	// A named point of the scene's PointManager, facing along its yaw.
	internal static Transform Point(string Name, Vector3 At, float Yaw = 0)
	{
		Transform T = new GameObject(Name).transform;
		T.position = At;
		T.rotation = Quaternion.Euler(0, Yaw, 0);
		PointManager M = (PointManager)UnityEngine.Object.FindObjectOfType(typeof(PointManager));
		M.Points = new List<Transform>(M.Points) { T }.ToArray();
		return T;
	}

	internal static GameObject PlayerObject()
	{
		return ((PlayerCharacter)UnityEngine.Object.FindObjectOfType(typeof(PlayerCharacter))).gameObject;
	}

	[Fact]
	public void AClickOnTheFloorWalksThePlayerThereToHisFootstepsButNotWhilePaused()
	{
		AudioSource Step = null;
		Stage.NewGame(() =>
		{
			// Footsteps on the walk's frames 0.25 and 0.75, one sound.
			GameObject P = PlayerObject();
			FootstepInfo Info = P.AddComponent<FootstepInfo>();
			Info.AnimationName = "Walk";
			Info.StepTimes = new[] { 0.25f, 0.75f };
			FootstepSoundSet Set = P.AddComponent<FootstepSoundSet>();
			Step = new GameObject("Step", typeof(AudioSource)).GetComponent<AudioSource>();
			Step.clip = new AudioClip { length = 10f };
			Set.Steps = new[] { Step };
			FootstepsManager Footsteps = P.AddComponent<FootstepsManager>();
			Footsteps.Info = new[] { Info };
			Footsteps.SoundSets = new[] { Set };
		});
		Character Player = PlayerCharacter.GetCurrentCharacter();
		List<string> Heard = new List<string>();
		Messenger<Character>.AddListener(MessengerMessageType.CharacterBeginsWalking, C => Heard.Add("Begins"));
		Messenger<Character>.AddListener(MessengerMessageType.CharacterEndsWalking, C => Heard.Add("Ends"));
		Vector3 There = new Vector3(3, 0, 2);

		Program.Command("key Escape");
		Stage.Point(There);
		Program.Command("click");
		Program.Frames(1f);
		Assert.Equal(Vector3.zero, Player.transform.position);
		Assert.False(Step.isPlaying);

		Program.Command("key Escape");
		Program.Command("click");
		Program.Frames(1f);
		Assert.Equal(CharacterState.State.Walking, Player.GetCurrentState());
		Program.Frames(3.5f);
		Assert.True(Vector3.Distance(There, Player.transform.position) < 0.2f);
		Assert.Equal(CharacterState.State.Idle, Player.GetCurrentState());
		Assert.Equal(new[] { "Begins", "Ends" }, Heard);
		Assert.True(Step.isPlaying);
	}

	[Fact]
	public void WithTheControllerTheStickWalksAndThePadButtonsPickAndExamineAHotspot()
	{
		Stage.NewGame(() => Stage.Hotspot("Box", new Vector3(2, 0, 2), (typeof(GetCloseConversation), HotspotAction.ActionType.Examine, "ExamineBox.txt")));
		// As the settings do for the Controller scheme; the scheme is kept across scenes, so it is set back after.
		ProfileManager.GetInstance().SetControls(ProfileManager.ControlType.Controller);
		try
		{
			Character Player = PlayerCharacter.GetCurrentCharacter();

			for (int i = 0; i < 30; i++)
				Program.Command("axis Horizontal 1");
			Assert.Equal(CharacterState.State.FreeWalking, Player.GetCurrentState());
			Program.Command("frames 2");
			Assert.Equal(CharacterState.State.Idle, Player.GetCurrentState());
			Assert.InRange(Player.transform.position.x, 0.9f, 1.1f);
			// Up the stick walks away from the camera, which looks down at the floor: along the floor.
			for (int i = 0; i < 15; i++)
				Program.Command("axis Vertical 1");
			Assert.InRange(Player.transform.position.z, 0.4f, 0.6f);
			Assert.Equal(0f, Player.transform.position.y);

			Program.Command("button Button3");
			Assert.Equal("Box", HotspotManager.GetInstance().GetHighlightedHotspot().DisplayName);
			Program.Command("button Button0");
			Program.Frames(8f);
			Assert.Equal(new[] { "A plain box.", "Nothing inside." }, Reader.Lines);
		}
		finally
		{
			ProfileManager.GetInstance().SetControls(ProfileManager.ControlType.PointAndClick);
		}
	}

	[Fact]
	public void ConversationNodesWalkTurnWarpAndCarryThePlayerAndWaitForIt()
	{
		Transform Car = null;
		Stage.NewGame(() =>
		{
			Point("Desk", new Vector3(2, 0, 0), 90);
			Point("Window", new Vector3(2, 0, 4));
			Point("Door", new Vector3(-3, 0, 0));
			Spline Path = new GameObject("Path", typeof(Spline)).GetComponent<Spline>();
			foreach (float Z in new[] { 0f, 1f })
			{
				Transform Node = new GameObject("Node", typeof(SplineNode)).transform;
				Node.parent = Path.transform;
				Node.position = new Vector3(-3, 0, Z);
			}
			((PointManager)UnityEngine.Object.FindObjectOfType(typeof(PointManager))).Splines = new[] { Path };
			Car = new GameObject("Car").transform;
		});
		Character Player = PlayerCharacter.GetCurrentCharacter();
		float Took = Play("CharacterMoves.txt");

		// Walking 2 at pace 1, a settling moment, the turn of a second and the path: the conversation waited for each.
		Assert.InRange(Took, 3.5f, 6f);
		Assert.True(Vector3.Distance(new Vector3(-3, 0, 1), Player.transform.position) < 0.01f);
		Assert.Same(Car, Player.transform.parent);
		Assert.Equal(CharacterState.State.Idle, Player.GetCurrentState());
	}

	// A character that comes into the scene after its setup has no state and no animation yet.
	[Fact]
	public void ACharacterWhoComesInAfterTheScenesSetupIsPausedAndResumedWithTheRest()
	{
		string Log = Stage.Log(() =>
		{
			Stage.NewGame(() => { });
			new GameObject("Visitor", typeof(Animation), typeof(NavMeshAgent), typeof(Character));
			Program.Command("key Escape");
			Program.Command("key Escape");
		});
		Assert.DoesNotContain("NullReferenceException", Log);
	}

	// Notes each default idle a character takes, with where it stands then.
	class IdleWatch : MonoBehaviour
	{
		public List<string> Seen = new List<string>();
		string Idle;

		void LateUpdate()
		{
			if (Idle == (Idle = GetComponent<Character>().GetIdleAnimName())) return;
			Seen.Add(Idle + " at " + transform.position);
		}
	}

	[Fact]
	public void ConversationNodesSitStandAndAnimateThePlayerThroughTheTwoSlots()
	{
		Stage.NewGame(() =>
		{
			Point("Chair", new Vector3(1, 0, 1));
			Point("Desk", new Vector3(2, 0, 0));
			Point("Window", new Vector3(2, 0, 1));
			foreach (string Idle in new[] { "Sitting", "Leaning", "Bored" })
				PlayerObject().GetComponent<Animation>().AddClip(new AnimationClip { name = Idle, length = 1f }, Idle);
		});
		Character Player = PlayerCharacter.GetCurrentCharacter();
		IdleWatch Watch = Player.gameObject.AddComponent<IdleWatch>();
		float Took = Play("CharacterAnims.txt");

		Assert.Equal(new[] { "Idle at (0.0, 0.0, 0.0)", "Sitting at (1.0, 0.0, 1.0)", "Idle at (2.0, 0.0, 0.0)", "Leaning at (2.0, 0.0, 1.0)",
			"Bored at (2.0, 0.0, 1.0)" }, Watch.Seen);
		Assert.True(Took >= 6f, "sitting, standing, leaning and waving wait for their clips and walks");
		Assert.Equal("Run", Player.GetWalkAnimationName());
		// The dance fades in on slot 2 over the idle held on slot 1.
		CharacterAnimationController Anims = Player.GetAnimationController();
		Assert.Equal("Bored", Anims.GetAnimState(1).name);
		Assert.Equal("Dance", Anims.GetAnimState(2).name);
		Assert.InRange(Anims.GetAnimState(2).weight, 0.01f, 0.99f);
	}

	[Fact]
	public void AnAnimationNamedWithNoFolderPlaysTheCharactersOwnClipOnEachRun()
	{
		Stage.NewGame(() => PlayerObject().GetComponent<Animation>().AddClip(new AnimationClip { name = "Wave", length = 2f }, "Wave"));

		// Each run waits for the wave, and ends: the first one's unload leaves the clip with the player.
		Assert.InRange(Play("WaveByName.txt"), 2f, 3f);
		Assert.InRange(Play("WaveByName.txt"), 2f, 3f);
	}
}
