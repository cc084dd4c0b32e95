// Stand-in for Unity 4's legacy animation data: AnimationState (time, weight and its fade), AnimationClip (a name and a
// length) and WrapMode.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		// Host: clips are art, so the host gives each its length in seconds.
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState : TrackedReference
	{
		// Transforms given to AddMixingTransform; recorded only, nothing is mixed.
		internal readonly List<Transform> mixingTransforms = new List<Transform>();

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			weight = 1f;
			speed = 1f;
			if (clip != null)
			{
				wrapMode = clip.wrapMode;
			}
		}

		public AnimationClip clip { get; private set; }

		public string name { get; set; }

		public bool enabled { get; set; }

		public float weight { get; set; }

		// A fade (Animation.CrossFade, Blend): the weight goes to targetWeight at fadeSpeed a second (0: no fade),
		// and the state stops there if stopWhenFaded.
		internal float targetWeight;
		internal float fadeSpeed;
		internal bool stopWhenFaded;

		public float speed { get; set; }

		public float time { get; set; }

		public int layer { get; set; }

		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}

		public void AddMixingTransform(Transform mix)
		{
			mixingTransforms.Add(mix);
		}

		internal AnimationState Copy()
		{
			AnimationState copy = new AnimationState(clip, name);
			copy.enabled = enabled;
			copy.weight = weight;
			copy.targetWeight = targetWeight;
			copy.fadeSpeed = fadeSpeed;
			copy.stopWhenFaded = stopWhenFaded;
			copy.speed = speed;
			copy.time = time;
			copy.layer = layer;
			copy.wrapMode = wrapMode;
			copy.mixingTransforms.AddRange(mixingTransforms);
			return copy;
		}
	}
}
