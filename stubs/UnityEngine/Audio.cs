// Stand-in for Unity's AudioSource, AudioClip, WWW, AssetBundle, Resources and TextAsset: plain, written from this
// project's callers. There is no sound device: a source keeps time over its clip. WWW reads local files.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum AudioType { OGGVORBIS = 14, WAV = 20 }

	public sealed class AudioClip : Object
	{
		public float length;
		internal int frequency = 44100;
		public bool isReadyToPlay { get { return true; } }

		// The clip's length from its file's header: a WAV's data size over its byte rate, an Ogg Vorbis
		// stream's last granule position over its sample rate.
		internal static AudioClip FromFile(byte[] data, AudioType type, string name)
		{
			AudioClip clip = new AudioClip { name = name };
			if (type == AudioType.WAV)
			{
				int p = 12;
				while (p + 8 <= data.Length)
				{
					string id = Encoding.ASCII.GetString(data, p, 4);
					int size = BitConverter.ToInt32(data, p + 4);
					if (id == "fmt ") clip.frequency = BitConverter.ToInt32(data, p + 12);
					if (id == "fmt ") clip.m_ByteRate = BitConverter.ToInt32(data, p + 16);
					if (id == "data" && clip.m_ByteRate > 0) clip.length = (float)Math.Min(size, data.Length - p - 8) / clip.m_ByteRate;
					p += 8 + size + (size & 1);
				}
			}
			else
			{
				int id = IndexOf(data, "\u0001vorbis", 0);
				if (id >= 0) clip.frequency = BitConverter.ToInt32(data, id + 12);
				int last = -1;
				for (int p = IndexOf(data, "OggS", 0); p >= 0; p = IndexOf(data, "OggS", p + 4)) last = p;
				if (last >= 0 && clip.frequency > 0) clip.length = (float)BitConverter.ToInt64(data, last + 6) / clip.frequency;
			}
			return clip;
		}
		int m_ByteRate;

		static int IndexOf(byte[] data, string s, int from)
		{
			for (int i = from; i + s.Length <= data.Length; i++)
			{
				int k = 0;
				while (k < s.Length && data[i + k] == s[k]) k++;
				if (k == s.Length) return i;
			}
			return -1;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f, time;
		bool m_Playing;

		public bool isPlaying { get { return m_Playing; } }
		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(time * clip.frequency); }
			set { time = clip == null ? 0 : (float)value / clip.frequency; }
		}

		public void Play() { m_Playing = clip != null; }
		public void Pause() { m_Playing = false; }
		public void Stop() { m_Playing = false; time = 0; }

		void Update()
		{
			if (!m_Playing) return;
			time += Time.deltaTime;
			if (time < clip.length) return;
			if (loop && clip.length > 0) time %= clip.length;
			else Stop();
		}
	}

	public sealed class AssetBundle : Object
	{
		public Object mainAsset;
		public void Unload(bool unloadAllLoadedObjects) { mainAsset = null; }
	}

	public static class Resources
	{
		// The resources that src loads are animations, whose art is missing: a path loads a blank clip, one second long,
		// named after its last part.
		public static Object Load(string path) { return new AnimationClip { name = Path.GetFileName(path), length = 1f }; }
		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	// Reads a local file at once (the "file::", "File::" and "file://" prefixes stripped); a missing file sets error.
	public sealed class WWW
	{
		readonly string m_Path;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW(string url)
		{
			foreach (string prefix in new[] { "file://", "file::", "File::" })
				if (url.StartsWith(prefix)) { url = url.Substring(prefix.Length); break; }
			m_Path = url;
			if (File.Exists(url)) bytes = File.ReadAllBytes(url);
			else error = "Couldn't open file " + url;
		}

		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, m_Path.EndsWith(".ogg") ? AudioType.OGGVORBIS : AudioType.WAV); }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			return AudioClip.FromFile(bytes ?? new byte[0], audioType, Path.GetFileNameWithoutExtension(m_Path));
		}

		// The bundle's art is missing: its main asset is a blank clip, one second long, named after the file.
		public AssetBundle assetBundle
		{
			get { return new AssetBundle { mainAsset = new AnimationClip { name = Path.GetFileNameWithoutExtension(m_Path), length = 1f } }; }
		}
	}
}
