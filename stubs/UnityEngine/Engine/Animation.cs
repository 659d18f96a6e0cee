// Stand-in for the Unity engine (animation): Animator and the legacy Animation keep the states played and the parameters set, and move nothing. No controller or clip data exists here: a played state's clip counts as DefaultLength seconds long.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace UnityEngine
{
	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
		BasedOnClipBounds = 2,
		BasedOnUserBounds = 3,
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal string m_layerName;
		internal string m_name;

		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }

		public bool IsName(string name) => name == m_name || name == m_layerName + "." + m_name;
		/// <summary>
		/// Always false here, since no state carries a tag; Unity compares the name against the tag
		/// set on the state.
		/// </summary>
		public bool IsTag(string tag) => false;
	}

	public class Animator : Behaviour
	{
		public const float DefaultLength = 1f;
		private const string BaseLayer = "Base Layer";

		// Immutable, replaced on each change, so a clone (Instantiate) never shares changes.
		private ImmutableDictionary<int, string> m_states = ImmutableDictionary<int, string>.Empty;
		private ImmutableDictionary<int, float> m_stateStart = ImmutableDictionary<int, float>.Empty;
		private ImmutableDictionary<int, float> m_layerWeights = ImmutableDictionary<int, float>.Empty;
		private ImmutableDictionary<string, object> m_params = ImmutableDictionary<string, object>.Empty;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public float speed { get; set; } = 1f;

		// Without controller data only the base layer is known.
		public int layerCount => 1;
		public string GetLayerName(int layerIndex) => layerIndex == 0 ? BaseLayer : null;
		public void SetLayerWeight(int layerIndex, float weight) { m_layerWeights = m_layerWeights.SetItem(layerIndex, weight); }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (layer < 0) layer = 0;
			int dot = stateName.LastIndexOf('.');
			m_states = m_states.SetItem(layer, dot >= 0 ? stateName.Substring(dot + 1) : stateName);
			m_stateStart = m_stateStart.SetItem(layer, Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * DefaultLength / speed));
		}

		/// <summary>
		/// transitionDuration is ignored and the state switches at once, where Unity blends over
		/// that duration.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string name;
			m_states.TryGetValue(layerIndex, out name);
			float start;
			// Elapsed time is multiplied by the current speed, so changing speed after Play
			// rescales the time already played, where Unity advances at each frame's speed.
			float t = m_stateStart.TryGetValue(layerIndex, out start) ? (Time.time - start) * speed / DefaultLength : 0f;
			return new AnimatorStateInfo { m_layerName = GetLayerName(layerIndex), m_name = name, normalizedTime = t, length = DefaultLength };
		}

		public void SetBool(string name, bool value) { m_params = m_params.SetItem(name, value); }
		public void SetFloat(string name, float value) { m_params = m_params.SetItem(name, value); }
		public float GetFloat(string name) => m_params.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public void SetInteger(string name, int value) { m_params = m_params.SetItem(name, value); }
		/// <summary>
		/// The trigger stays true because nothing consumes it, where Unity resets a trigger once a
		/// transition uses it.
		/// </summary>
		public void SetTrigger(string name) { m_params = m_params.SetItem(name, true); }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	// A handle on one clip's state inside an Animation; its time runs on Time.time while it is enabled.
	public class AnimationState
	{
		private readonly Animation m_animation;
		private readonly int m_index;

		internal AnimationState(Animation animation, int index) { m_animation = animation; m_index = index; }

		private Animation.Entry Entry { get { return m_animation.m_entries[m_index]; } set { m_animation.m_entries[m_index] = value; } }

		public AnimationClip clip => Entry.clip;
		public string name => Entry.clip.name;
		public float length => Entry.clip.length;
		public float speed { get { return Entry.speed; } set { var e = Entry; e.time = time; e.since = Time.time; e.speed = value; Entry = e; } }
		public WrapMode wrapMode { get { return Entry.wrapMode; } set { var e = Entry; e.wrapMode = value; Entry = e; } }

		public bool enabled
		{
			get { return Entry.enabled; }
			set { var e = Entry; e.time = time; e.since = Time.time; e.enabled = value; Entry = e; }
		}

		public float time
		{
			get { var e = Entry; return e.enabled ? e.time + (Time.time - e.since) * e.speed : e.time; }
			set { var e = Entry; e.time = value; e.since = Time.time; Entry = e; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		internal bool playing
		{
			get
			{
				if (!enabled) return false;
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode;
				return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || time < length;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		// Value entries, so a clone (Instantiate) gets its own copies.
		internal struct Entry
		{
			public AnimationClip clip;
			public float time, since, speed;
			public bool enabled;
			public WrapMode wrapMode;
		}

		internal List<Entry> m_entries = new List<Entry>();
		private AnimationClip m_clip;

		public AnimationClip clip
		{
			get { return m_clip; }
			set { m_clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}

		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip.name != newName) clip = new AnimationClip { name = newName, length = clip.length, wrapMode = clip.wrapMode };
			m_entries.RemoveAll(e => e.clip.name == newName);
			m_entries.Add(new Entry { clip = clip, speed = 1f, wrapMode = wrapMode });
		}

		private IEnumerable<AnimationState> States()
		{
			for (int i = 0; i < m_entries.Count; i++) yield return new AnimationState(this, i);
		}

		public AnimationState this[string name]
		{
			get
			{
				int i = m_entries.FindIndex(e => e.clip.name == name);
				return i >= 0 ? new AnimationState(this, i) : null;
			}
		}

		public bool isPlaying { get { foreach (var s in States()) if (s.playing) return true; return false; } }

		public bool Play() => m_clip != null && Play(m_clip.name);
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (var o in States()) if (o.name != animation) o.enabled = false;
			// Always restarts from zero, even for a clip already playing, which Unity's Play would
			// leave where it is.
			s.time = 0f;
			s.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (var s in States()) { s.enabled = false; s.time = 0f; }
		}

		// Applies the states' current times to the objects: nothing to move here.
		public void Sample() { }

		public IEnumerator GetEnumerator() => States().GetEnumerator();
	}
}
