// Stand-in for Unity 4's legacy Animation component: states of named clips that advance with game time and fade
// their weights (CrossFade, Blend), with no poses.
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

		// States waiting (PlayQueued, CrossFadeQueued) until no state of their layer plays, with their fade length.
		List<KeyValuePair<AnimationState, float>> queue = new List<KeyValuePair<AnimationState, float>>();

		public AnimationCullingType cullingType { get; set; }

		// Host: adds a clip as a new state named newName (a state of that name is replaced).
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null)
			{
				states.Remove(old);
				queue.RemoveAll(q => q.Key == old);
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

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f);
		}

		// As Unity: the state fades in to full weight over fadeLength (a playing one is not rewound) while the
		// others of its layer fade out, still playing, and stop when they reach no weight.
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state != null)
			{
				CrossFade(state, fadeLength);
			}
		}

		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return null;
			}
			return Queue(state, 0f);
		}

		public AnimationState CrossFadeQueued(string animation)
		{
			return CrossFadeQueued(animation, 0.3f);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return null;
			}
			return Queue(state, fadeLength);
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
				Enable(state);
				Fade(state, targetWeight, fadeLength, false);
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
				queue.RemoveAll(q => q.Key == state);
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
				if (state.fadeSpeed > 0f)
				{
					float step = state.fadeSpeed * dt;
					state.weight = state.weight < state.targetWeight ?
						Mathf.Min(state.weight + step, state.targetWeight) : Mathf.Max(state.weight - step, state.targetWeight);
					if (state.weight == state.targetWeight)
					{
						state.fadeSpeed = 0f;
						if (state.stopWhenFaded)
						{
							StopState(state);
							continue;
						}
					}
				}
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
				KeyValuePair<AnimationState, float> queued = queue[i];
				if (!LayerBusy(queued.Key.layer))
				{
					queue.RemoveAt(i);
					i--;
					StartQueued(queued.Key, queued.Value);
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
			state.fadeSpeed = 0f;
		}

		void CrossFade(AnimationState state, float fadeLength)
		{
			foreach (AnimationState other in states)
			{
				if (other != state && other.enabled && other.layer == state.layer)
				{
					Fade(other, 0f, fadeLength, true);
				}
			}
			Enable(state);
			Fade(state, 1f, fadeLength, false);
		}

		AnimationState Queue(AnimationState state, float fadeLength)
		{
			if (LayerBusy(state.layer))
			{
				queue.Add(new KeyValuePair<AnimationState, float>(state, fadeLength));
			}
			else
			{
				StartQueued(state, fadeLength);
			}
			return state;
		}

		void StartQueued(AnimationState state, float fadeLength)
		{
			state.time = 0f;
			CrossFade(state, fadeLength);
		}

		// A state that was not playing starts from no weight.
		static void Enable(AnimationState state)
		{
			if (!state.enabled)
			{
				state.enabled = true;
				state.weight = 0f;
			}
		}

		// Sets the state's weight going to target over fadeLength (at once for none); a fade under way to the same
		// target is not slowed down by asking again. stop: the state stops when it gets there.
		static void Fade(AnimationState state, float target, float fadeLength, bool stop)
		{
			float speed = fadeLength > 0f ? Mathf.Abs(target - state.weight) / fadeLength : 0f;
			if (state.fadeSpeed > 0f && state.targetWeight == target)
			{
				speed = Mathf.Max(speed, state.fadeSpeed);
			}
			state.targetWeight = target;
			state.fadeSpeed = speed;
			state.stopWhenFaded = stop;
			if (speed == 0f)
			{
				state.weight = target;
				if (stop)
				{
					StopState(state);
				}
			}
		}

		static void StopState(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
			state.fadeSpeed = 0f;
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
			List<KeyValuePair<AnimationState, float>> queued = new List<KeyValuePair<AnimationState, float>>();
			foreach (KeyValuePair<AnimationState, float> entry in queue)
			{
				int index = states.IndexOf(entry.Key);
				if (index >= 0)
				{
					queued.Add(new KeyValuePair<AnimationState, float>(copies[index], entry.Value));
				}
			}
			states = copies;
			queue = queued;
		}
	}
}
