/*
 * Checks the game's camera features through scripted conversations and key commands: cuts between
 * game cameras by name, the blink overlay and twirl transition, the pause vignette, letterboxing
 * to 16:9, and head cameras that draw a speaker into the conversation portrait. GameCam registers
 * an extra camera with the scene's CameraManager before a game starts, and EachFrame samples
 * values at the end of every frame. Cuts are seen through the NewGameCameraSet message, which the
 * test turns into a list of camera names.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Game cameras switched by name, blinks, twirl transitions, the pause vignette, 16:9 at any resolution, talking heads.
public class CameraTests
{
	// A game camera of the scene's CameraManager, as the scene's main camera is made.
	internal static GameCamera GameCam(string Name)
	{
		GameCamera C = new GameObject(Name, typeof(Camera), typeof(AudioListener), typeof(TwirlEffect), typeof(Vignetting), typeof(CameraTransition),
			typeof(GameCamera)).GetComponent<GameCamera>();
		CameraManager M = (CameraManager)Object.FindObjectOfType(typeof(CameraManager));
		// Cams is an array, so it is replaced by a copy with the new camera added at the end.
		M.Cams = new List<GameCamera>(M.Cams) { C }.ToArray();
		return C;
	}

	// Runs an action at the end of each frame.
	class EachFrame : MonoBehaviour
	{
		public System.Action Do;
		/// <summary>
		/// LateUpdate runs after every Update of the frame, so Do sees that frame's final values.
		/// </summary>
		void LateUpdate() { Do(); }
	}

	[Fact]
	public void NodesCutToACameraByNameBlinkBackAtMidBlinkAndTwirlOutAndIn()
	{
		GameCamera Closeup = null;
		Stage.NewGame(() => Closeup = GameCam("Closeup"));
		GameCamera Main = CameraManager.GetInstance().GetCurrentCamera();
		CameraBlink Blink = CameraBlink.GetInstance();
		List<string> Cuts = new List<string>();
		Messenger<GameCamera>.AddListener(MessengerMessageType.NewGameCameraSet,
			C => Cuts.Add(C.name + (Blink.CameraBlinkPanel.gameObject.activeInHierarchy && Blink.TopSprite.transform.localScale.y > 270 ? " mid-blink" : "")));
		TwirlEffect Twirl = Main.GetComponent<TwirlEffect>();
		float MostTwirl = 0;
		// Keeps the largest angle seen while the twirl is enabled, since the angle at the end of
		// the script no longer shows how far it went.
		new GameObject("Watch").AddComponent<EachFrame>().Do = () => MostTwirl = Mathf.Max(MostTwirl, Twirl.enabled ? Twirl.angle : 0);

		CharacterTests.Play("Cameras.txt");
		Assert.Equal(new[] { "Closeup", "MainCamera mid-blink" }, Cuts);
		Assert.False(Blink.CameraBlinkPanel.gameObject.activeInHierarchy);
		Assert.True(Main.GetCamera().enabled);
		Assert.False(Closeup.GetCamera().enabled);
		// The twirl peaked between 170 and 180 and is switched off again afterwards.
		Assert.InRange(MostTwirl, 170f, 180f);
		Assert.False(Twirl.enabled);
	}

	[Fact]
	public void TheAKeyInPlayDoesNotTwirlTheCamera()
	{
		StartTests.NewGame();
		TwirlEffect Twirl = CameraManager.GetInstance().GetCurrentCamera().GetComponent<TwirlEffect>();
		Program.Command("key A");
		Program.Frames(0.5f);
		// Half a second after the key, the twirl is still off.
		Assert.False(Twirl.enabled);
	}

	[Fact]
	public void ThePauseMenuVignettesAndCamerasKeep16By9AtTheProfilesResolution()
	{
		StartTests.NewGame();
		GameCamera Main = CameraManager.GetInstance().GetCurrentCamera();
		// Escape opens the pause menu, which turns the vignette on; a second Escape closes it and
		// turns it off.
		Program.Command("key Escape");
		Assert.True(Main.GetComponent<Vignetting>().enabled);
		Program.Command("key Escape");
		Assert.False(Main.GetComponent<Vignetting>().enabled);

		ProfileManager.GetInstance().SetResolution(1024, 768);
		ProfileManager.GetInstance().ApplyGraphicsSettings();
		// 1024×768 is 4:3; 16:9 across the full width needs 1024 × 9 / 16 = 576 rows, 576 / 768 =
		// 0.75 of the height, leaving 0.125 above and below.
		Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), Main.GetCamera().rect);
		Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), UserInterfaceCamera.GetInstance().GetCamera().rect);
	}

	[Fact]
	public void ASpeakersChosenHeadCameraFillsThePortraitWhileTheLinePlays()
	{
		Camera[] Heads = new Camera[2];
		Stage.NewGame(() =>
		{
			GameObject P = CharacterTests.PlayerObject();
			for (int i = 0; i < 2; i++)
				(Heads[i] = new GameObject("Head" + i, typeof(Camera)).GetComponent<Camera>()).transform.parent = P.transform;
			P.AddComponent<TalkingHeads>().HeadCameras = Heads;
		});
		AudioTests.Wav("Look", 1f);
		UITexture Portrait = ConversationPanel.GetInstance().DynamicPortrait;
		System.Func<bool> Ended = CharacterTests.Begin("Portrait.txt");
		for (int i = 0; i < 100 && Reader.Lines.Count == 0; i++)
			Program.Command("frames 1");
		// When the line first shows, the portrait does not yet show the head texture; half a
		// second later it does.
		Assert.NotSame(TalkingHeadsManager.GetInstance().GetHeadTex(), Portrait.mainTexture);

		Program.Frames(0.5f);
		Assert.True(Portrait.gameObject.activeInHierarchy);
		Assert.Same(TalkingHeadsManager.GetInstance().GetHeadTex(), Portrait.mainTexture);
		// The chosen head camera renders into the same texture the portrait shows.
		Assert.Same(Portrait.mainTexture, Heads[1].targetTexture);
		Assert.True(Heads[1].enabled);
		// Only the chosen head camera, index 1, is on; the other is off.
		Assert.False(Heads[0].enabled);
		// It draws the speaker alone, on the layer that the line puts him on.
		Assert.Equal(1 << CharacterTests.PlayerObject().layer, Heads[1].cullingMask);
	}
}
