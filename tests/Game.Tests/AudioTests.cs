/*
 * Checks that music, level effects and voice lines play at the volumes the profile holds. Wav
 * writes the voice file a script line plays and Effect adds a timed sound to the scene's
 * AudioManager; both are called before a script starts, Effect inside the setup callback given to
 * Stage.NewGame. The scripts then run one frame at a time, with asserts on volumes before a line
 * shows, while it plays and after the conversation ends.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Music, effects and voice at the profile's volumes.
public class AudioTests
{
	// A silent voice file of the given length in the data folder's StreamingAssets (8 kHz, 8-bit mono WAV).
	internal static void Wav(string Name, float Seconds)
	{
		// One byte per sample at 8000 samples a second, so 1 second gives 8000 bytes.
		int Size = (int)(8000 * Seconds);
		Directory.CreateDirectory(Application.streamingAssetsPath);
		using BinaryWriter W = new BinaryWriter(File.Create(System.IO.Path.Combine(Application.streamingAssetsPath, Name + ".wav")));
		// The RIFF size counts what follows it: the 4-byte "WAVE", the 24-byte fmt chunk and the
		// 8-byte data header make 36, plus the samples.
		W.Write("RIFF"u8.ToArray()); W.Write(36 + Size); W.Write("WAVEfmt "u8.ToArray());
		// fmt chunk: size 16, PCM (1), one channel, 8000 samples a second, 8000 bytes a second
		// (8000 × 1 byte), block align 1, 8 bits a sample.
		W.Write(16); W.Write((short)1); W.Write((short)1); W.Write(8000); W.Write(8000); W.Write((short)1); W.Write((short)8);
		// The data chunk: its length, then that many zero bytes.
		W.Write("data"u8.ToArray()); W.Write(Size); W.Write(new byte[Size]);
	}

	// A level effect of the scene's AudioManager: a source holding a clip of the given length.
	internal static AudioSource Effect(string Name, float Seconds)
	{
		AudioSource S = new GameObject(Name, typeof(AudioSource)).GetComponent<AudioSource>();
		S.clip = new AudioClip { name = Name, length = Seconds };
		AudioManager M = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
		// LevelEffects is an array, so a copy with the new source at the end replaces it and the
		// effects already listed keep their places.
		M.LevelEffects = new List<AudioSource>(M.LevelEffects) { S }.ToArray();
		return S;
	}

	[Fact]
	public void TheTitleMenuPlaysItsMusicAtTheProfilesVolume()
	{
		StartTests.Boot();
		AudioSource Music = AudioManager.GetInstance().BackgroundTracks[0].Source;
		Assert.True(Music.isPlaying);
		Assert.Equal(ProfileManager.GetInstance().GetMusicVolume(), Music.volume);
	}

	[Fact]
	public void TheMusicDucksUnderALineWhileEffectsAndTheVoicePlayAtTheProfilesVolumes()
	{
		AudioSource Gong = null, Hum = null;
		Stage.NewGame(() => { Gong = Effect("Gong", 1f); Hum = Effect("Hum", 30f); });
		Wav("Quiet", 1f);
		ProfileManager Profile = ProfileManager.GetInstance();
		Profile.SetEffectsVolume(0.8f);
		Profile.SetVoiceVolume(0.6f);
		AudioSource Music = AudioManager.GetInstance().BackgroundTracks[0].Source;
		Assert.Equal(Profile.GetMusicVolume(), Music.volume);

		System.Func<bool> Ended = CharacterTests.Begin("Sounds.txt");
		Program.Frames(0.5f);
		Assert.True(Gong.isPlaying);
		// The expected 0.4 is half of the profile's 0.8 effects volume, compared to 4 decimal
		// places.
		Assert.Equal(0.5f * 0.8f, Gong.volume, 4);
		Assert.Empty(Reader.Lines);

		// Steps one frame at a time until the line shows; the cap of 100 frames keeps a script
		// that never gets there from looping forever.
		for (int i = 0; i < 100 && Reader.Lines.Count == 0; i++)
			Program.Command("frames 1");
		Program.Frames(0.5f);
		// While the line plays the music drops to a tenth of the profile's music volume.
		Assert.Equal(0.1f * Profile.GetMusicVolume(), Music.volume, 4);
		Assert.True(Hum.isPlaying);
		AudioSource Voice = AudioManager.GetInstance().GetComponent<AudioSource>();
		Assert.True(Voice.isPlaying);
		Assert.Equal(0.6f, Voice.volume);

		// Runs until the conversation reports its end, at most 300 frames.
		for (int i = 0; i < 300 && !Ended(); i++)
			Program.Command("frames 1");
		Program.Frames(0.5f);
		Assert.False(Hum.isPlaying);
		// After the conversation the music is back at the full profile volume.
		Assert.Equal(Profile.GetMusicVolume(), Music.volume, 4);
	}

	[Fact]
	public void TheCharacterMusicNodePlaysTheCharactersTrackUntilTheConversationEnds()
	{
		AudioSource Track = null;
		Stage.NewGame(() =>
		{
			Effect("Gong", 1f);
			CharacterTrack Theme = new GameObject("Theme", typeof(CharacterTrack), typeof(AudioSource)).GetComponent<CharacterTrack>();
			Theme.Char = PublicConstants.Character.PurplePatriot;
			Track = Theme.Source = Theme.GetComponent<AudioSource>();
			Track.clip = new AudioClip { name = "Theme", length = 60f };
			// 60 × 44100 matches the 60-second clip counted at 44100 samples a second.
			Theme.EndPoint = 60 * 44100;
			((AudioManager)Object.FindObjectOfType(typeof(AudioManager))).CharacterTracks = new[] { Theme };
		});
		Wav("Luck", 1f);
		float Volume = ProfileManager.GetInstance().GetMusicVolume();
		AudioSource Music = AudioManager.GetInstance().BackgroundTracks[0].Source;
		System.Func<bool> Ended = CharacterTests.Begin("CharacterMusic.txt");
		Program.Frames(0.5f);
		Assert.True(Track.isPlaying);
		Assert.Equal(Volume, Track.volume);
		// The character's track takes the place of the background music, which stops.
		Assert.False(Music.isPlaying);

		for (int i = 0; i < 100 && Reader.Lines.Count == 0; i++)
			Program.Command("frames 1");
		Program.Frames(0.5f);
		// The character track is lowered to a tenth under a line, as the background music is.
		Assert.Equal(0.1f * Volume, Track.volume, 4);

		for (int i = 0; i < 300 && !Ended(); i++)
			Program.Command("frames 1");
		// Once the conversation is over the background music comes back at full volume.
		Assert.False(Track.isPlaying);
		Assert.True(Music.isPlaying);
		Assert.Equal(Volume, Music.volume);
	}
}
