// Stand-in for Unity 4's legacy Animation component: states of named clips that advance with game time (no poses).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		// States waiting (PlayQueued, CrossFadeQueued) until no state of their layer plays.
		List<AnimationState> queue = new List<AnimationState>();

		public AnimationCullingType cullingType { get; set; }

		// Host: adds a clip as a new state named newName (a state of that name is replaced).
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null)
			{
				states.Remove(old);
				queue.RemoveAll(q => q == old);
			}
			states.Add(new AnimationState(clip, newName));
		}

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(states).GetEnumerator();
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		// As Unity: a state that is already playing is not rewound.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			StartState(state, mode);
			return true;
		}

		// Fading is not modelled: the state plays at once at full weight and the others of its layer stop.
		public void CrossFade(string animation)
		{
			Play(animation, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation, PlayMode.StopSameLayer);
		}

		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return null;
			}
			if (LayerBusy(state.layer))
			{
				queue.Add(state);
			}
			else
			{
				StartQueued(state);
			}
			return state;
		}

		public AnimationState CrossFadeQueued(string animation)
		{
			return PlayQueued(animation);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			return PlayQueued(animation);
		}

		public void Blend(string animation, float targetWeight)
		{
			Blend(animation, targetWeight, 0.3f);
		}

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state != null)
			{
				state.weight = targetWeight;
				state.enabled = true;
			}
		}

		public void Stop()
		{
			foreach (AnimationState state in states)
			{
				StopState(state);
			}
			queue.Clear();
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				StopState(state);
				queue.RemoveAll(q => q == state);
			}
		}

		public void Rewind(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.time = 0f;
			}
		}

		// Applies the current states to the pose; there is no pose here.
		public void Sample()
		{
		}

		// Called by the frame loop once a frame, after coroutines, with the frame's game time.
		internal static void Advance(float dt)
		{
			foreach (Animation animation in new List<Animation>(Scene.Live<Animation>()))
			{
				if (animation.enabled)
				{
					animation.AdvanceStates(dt);
				}
			}
		}

		void AdvanceStates(float dt)
		{
			foreach (AnimationState state in states)
			{
				if (!state.enabled)
				{
					continue;
				}
				state.time += dt * state.speed;
				// Loop and ClampForever keep playing (time goes on past length, as in Unity); Once stops at the end.
				WrapMode mode = state.wrapMode;
				if (mode != WrapMode.Loop && mode != WrapMode.ClampForever)
				{
					bool ended = state.speed < 0f ? state.time < 0f : state.time >= state.length;
					if (ended)
					{
						StopState(state);
					}
				}
			}
			for (int i = 0; i < queue.Count; i++)
			{
				AnimationState state = queue[i];
				if (!LayerBusy(state.layer))
				{
					queue.RemoveAt(i);
					i--;
					StartQueued(state);
				}
			}
		}

		void StartState(AnimationState state, PlayMode mode)
		{
			foreach (AnimationState other in states)
			{
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer))
				{
					StopState(other);
				}
			}
			state.enabled = true;
			state.weight = 1f;
		}

		void StartQueued(AnimationState state)
		{
			StartState(state, PlayMode.StopSameLayer);
			state.time = 0f;
		}

		static void StopState(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
		}

		bool LayerBusy(int layer)
		{
			return states.Exists(s => s.enabled && s.layer == layer);
		}

		// Instantiate copied the fields; the clone gets its own states (and its queue points at them).
		internal override void AfterCloned()
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState state in states)
			{
				copies.Add(state.Copy());
			}
			List<AnimationState> queued = new List<AnimationState>();
			foreach (AnimationState state in queue)
			{
				int index = states.IndexOf(state);
				if (index >= 0)
				{
					queued.Add(copies[index]);
				}
			}
			states = copies;
			queue = queued;
		}
	}
}
