using UnityEngine;
using Xunit;

// Cutscenes: a conversation plays a sequence whose events act at their times, and the conversation it leaves pending follows.
public class CutsceneTests
{
	// The sequence named Intro, which CutsceneManager holds and Graphs/Cutscene.txt plays.
	static USSequencer Intro()
	{
		USSequencer S = new GameObject("Intro", typeof(USSequencer)).GetComponent<USSequencer>();
		((CutsceneManager)Object.FindObjectOfType(typeof(CutsceneManager))).Cutscenes = new[] { S };
		return S;
	}

	static T Event<T>(USSequencer S, float At, float For) where T : USEventBase
	{
		T E = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
		E.transform.parent = S.transform;
		E.Firetime = At;
		E.Duration = For;
		return E;
	}

	// Runs frames until the sequence has played for T seconds, or has finished.
	static void Until(USSequencer S, float T)
	{
		bool Began = false;
		for (int i = 0; i < 300 && S.RunningTime < T && !(Began && !S.IsPlaying); i++)
		{
			Program.Command("frames 1");
			Began |= S.IsPlaying;
		}
	}

	static Character Player()
	{
		return CharacterTests.PlayerObject().GetComponent<Character>();
	}

	// A line the player speaks, with its lip-sync, its voice file and a talking animation.
	static void Line(USSequencer S, float At, float For, string Dialogue, string LipSync, string Voice)
	{
		DialogueCutsceneEvent L = Event<DialogueCutsceneEvent>(S, At, For);
		L.Char = Player();
		L.Dialogue = Dialogue;
		L.LipSyncAnim = LipSync;
		L.AudioClip = Voice;
		L.Anim = new AnimationClip { name = "Talk", length = 1f };
	}

	[Fact]
	public void PlayCutsceneSpeaksTheLineOnItsTimelineThenThePendingConversationPlays()
	{
		USSequencer S = null;
		Stage.NewGame(() =>
		{
			S = Intro();
			Event<BeginConversationCutsceneEvent>(S, 0, 0).Conversation = Stage.Graph("AfterCutscene.txt");
			Line(S, 0.5f, 1.4f, "Curtain up!", "Lipsync/Scene5/Player/CurtainUp", "CurtainUp");
			Event<EndDialogueCutsceneEvent>(S, 2f, 0);
		});
		AudioTests.Wav("CurtainUp", 1f);
		CharacterTests.Begin("Cutscene.txt");
		Until(S, 0.4f);
		Assert.Empty(Reader.Lines);

		Until(S, 1.2f);
		Assert.Equal(new[] { "Curtain up!" }, Reader.Lines);
		AudioSource Voice = AudioManager.GetInstance().GetComponent<AudioSource>();
		Assert.True(Voice.isPlaying);
		Assert.Equal("CurtainUp", Voice.clip.name);
		Assert.Equal(ProfileManager.GetInstance().GetVoiceVolume(), Voice.volume);
		Assert.Equal("Talk", Player().GetAnimationController().GetAnimState(2).name);

		Until(S, 2.1f);
		Assert.False(S.IsPlaying);
		Assert.False(ConversationPanel.GetInstance().DialogueLabel.gameObject.activeInHierarchy);
		Program.Frames(6f);
		Assert.Equal(new[] { "Curtain up!", "What a show." }, Reader.Lines);
	}

	// The sequence plays on its own, after a conversation has ended.
	[Fact]
	public void ACutsceneLineAfterAConversationHasEndedPlaysWithoutFault()
	{
		USSequencer S = null;
		Stage.NewGame(() =>
		{
			S = Intro();
			Line(S, 0, 1, "Curtain up!", "Lipsync/Scene5/Player/CurtainUp", "CurtainUp");
			Event<EndDialogueCutsceneEvent>(S, 1f, 0);
		});
		CharacterTests.Play("ExamineBox.txt");
		string Log = Stage.Log(() =>
		{
			CutsceneManager.GetInstance().PlayCutscene("Intro");
			Until(S, 1.5f);
		});
		Assert.Equal(new[] { "A plain box.", "Nothing inside.", "Curtain up!" }, Reader.Lines);
		Assert.DoesNotContain("Exception", Log);
	}

	[Fact]
	public void CutsceneEventsAnimateTheCharacterSwitchAndTwirlTheCameraPlayTheEffectAndOpenTheCurtain()
	{
		USSequencer S = null;
		GameCamera Closeup = null;
		AudioSource Gong = null;
		Curtain Drape = null;
		Stage.NewGame(() =>
		{
			S = Intro();
			CharacterAnimationCutsceneEvent Bow = Event<CharacterAnimationCutsceneEvent>(S, 0, 1);
			Bow.Char = Player();
			Bow.Anim = new AnimationClip { name = "Bow", length = 1f };
			VariableSpeedCharacterAnimationCutsceneEvent Spin = Event<VariableSpeedCharacterAnimationCutsceneEvent>(S, 1, 1);
			Spin.Char = Player();
			Spin.Anim = new AnimationClip { name = "Spin", length = 2f };
			Spin.PlaybackSpeed = 2;
			Closeup = CameraTests.GameCam("Closeup");
			Event<SwitchGameCameraCutsceneEvent>(S, 0, 0).Cam = Closeup;
			Event<CameraTransitionCutsceneEvent>(S, 0, 2.5f).Cam = Closeup;
			PlaySoundEffect Effect = Event<PlaySoundEffect>(S, 0.5f, 1);
			Effect.Effect = Gong = AudioTests.Effect("Gong", 1f);
			Effect.Volume = 0.5f;
			Drape = CutsceneTests.Drape("Curtain");
			// Half-second bones would open on frame times: these pass a bone between two frames.
			Drape.TotalTime = 1.1f;
			Event<CurtainOpenCutsceneEvent>(S, 1, 1).MyCurtain = Drape;
		});
		TwirlEffect Twirl = Closeup.GetComponent<TwirlEffect>();
		CharacterAnimationController Anims = Player().GetAnimationController();
		CharacterTests.Begin("Cutscene.txt");

		Until(S, 0.6f);
		Assert.Same(Closeup, CameraManager.GetInstance().GetCurrentCamera());
		Assert.True(Twirl.enabled);
		Assert.InRange(Twirl.angle, 10f, 170f);
		Assert.Equal("Bow", Anims.GetAnimState(2).name);
		Assert.Equal(S.RunningTime, Anims.GetAnimState(2).time, 2);
		Assert.True(Gong.isPlaying);
		Assert.Equal(0.5f * ProfileManager.GetInstance().GetEffectsVolume(), Gong.volume);

		Until(S, 1.6f);
		Assert.Equal("Spin", Anims.GetAnimState(2).name);
		Assert.Equal(2 * (S.RunningTime - 1), Anims.GetAnimState(2).time, 2);
		Assert.Equal(0.01f, Drape.Bones[1].localScale.x, 4);
		Assert.Equal(1f, Drape.Bones[2].localScale.x);

		Until(S, 3f);
		Assert.False(Twirl.enabled);
	}

	// A curtain of three bones that opens in half a second: fifteen of the host's frames, so a frame falls on its total time.
	static Curtain Drape(string Name)
	{
		Curtain C = new GameObject(Name).AddComponent<Curtain>();
		C.Bones = new Transform[3];
		for (int i = 0; i < 3; i++)
			(C.Bones[i] = new GameObject(Name + i).transform).parent = C.transform;
		C.TotalTime = 0.5f;
		C.SoundEffect = AudioTests.Effect("Swish", 1f);
		return C;
	}

	// On the frame at its total time, opening threw short of the first bone, and closing shrank the last bone, which
	// the curtain never moves.
	[Fact]
	public void CurtainEventsAtTheirTotalTimeOpenTheFirstBoneAndKeepTheLast()
	{
		USSequencer S = null;
		Curtain Opening = null, Closing = null;
		Stage.NewGame(() =>
		{
			S = Intro();
			Event<CurtainOpenCutsceneEvent>(S, 0, 1).MyCurtain = Opening = Drape("Opening");
			Event<CurtainCloseCutsceneEvent>(S, 0, 1).MyCurtain = Closing = Drape("Closing");
		});
		CharacterTests.Begin("Cutscene.txt");
		Until(S, 0.7f);
		Assert.Equal(0.01f, Opening.Bones[0].localScale.x, 4);
		Assert.Equal(1f, Closing.Bones[2].localScale.x);
	}

	// A lip-sync named without a folder is an animation the character has: firing the line threw, as no clip was loaded.
	[Fact]
	public void ALineWhoseLipSyncIsTheCharactersOwnAnimationIsSpoken()
	{
		USSequencer S = null;
		Stage.NewGame(() =>
		{
			S = Intro();
			Player().animation.AddClip(new AnimationClip { name = "Hello", length = 1f }, "Hello");
			Line(S, 0, 1.4f, "Hello!", "Hello", "Hello");
		});
		AudioTests.Wav("Hello", 1f);
		CharacterTests.Begin("Cutscene.txt");
		Until(S, 0.8f);
		Assert.Equal(new[] { "Hello!" }, Reader.Lines);
		Assert.Equal("Hello", Player().GetAnimationController().GetFacialAnimState().name);
	}

	// SuperiorAnimationCutsceneEvent played a looping clip with its blend time and speed swapped: it faded in over a
	// second at the blend time's speed.
	[Fact]
	public void ASuperiorLoopFadesInOverItsBlendTime()
	{
		Stage.NewGame(() =>
		{
			SuperiorAnimationCutsceneEvent Wave = Event<SuperiorAnimationCutsceneEvent>(Intro(), 0, -1);
			Wave.AffectedObject = CharacterTests.PlayerObject();
			Wave.animationClip = new AnimationClip { name = "Wave", length = 1f };
			Wave.wrapMode = WrapMode.Loop;
		});
		CharacterTests.Begin("Cutscene.txt");
		Program.Frames(0.5f);
		Assert.Equal("Wave", Player().GetAnimationController().GetAnimState(2).name);
		Assert.Equal(1f, Player().GetAnimationController().GetAnimState(2).weight);
	}
}
