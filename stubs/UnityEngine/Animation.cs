// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip: plain, written from this project's callers.
// No pose is computed: the states keep Unity's timing (time, speed, wrap mode, weight, layer) frame by frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : System.Attribute { }

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference r) { return r != null; }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public sealed class AnimationState : TrackedReference
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float time, speed = 1f, weight;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		readonly Queue<string> m_Queued = new Queue<string>();
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState { clip = clip, name = newName, wrapMode = wrapMode });
		}
		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }

		// Plays the state from its start and stops the others of its layer.
		public bool Play(string animationName)
		{
			AnimationState state = this[animationName];
			if (state == null) return false;
			foreach (AnimationState s in m_States)
				if (s.layer == state.layer && s != state) s.enabled = false;
			state.enabled = true;
			state.time = 0;
			state.weight = 1;
			return true;
		}

		public void CrossFade(string animationName) { Play(animationName); }

		// Plays after what plays now on the state's layer has ended.
		public AnimationState CrossFadeQueued(string animationName)
		{
			AnimationState state = this[animationName];
			if (state == null) return null;
			if (m_States.Exists(s => s.enabled && s.layer == state.layer)) m_Queued.Enqueue(animationName);
			else Play(animationName);
			return state;
		}

		public bool IsPlaying(string animationName)
		{
			AnimationState state = this[animationName];
			return state != null && state.enabled;
		}

		public void Sample() { }

		public void Stop()
		{
			foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0; }
			m_Queued.Clear();
		}

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		// A state set to play once stops and rewinds at its end; the others run on.
		void Update()
		{
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if ((w == WrapMode.Default || w == WrapMode.Once) && s.time >= s.length)
				{
					s.enabled = false;
					s.time = 0;
					if (m_Queued.Count > 0) Play(m_Queued.Dequeue());
				}
			}
		}
	}
}
