// Stand-in for the Fabric audio middleware: its sound components (nothing is played; the playing state is kept).
using UnityEngine;

namespace Fabric
{
	public class Component : MonoBehaviour
	{
		public float Volume { get; set; } = 1f;
	}

	public class GroupComponent : Component
	{
	}

	public class AudioComponent : Component
	{
		public AudioClip _audioClip;

		// Set by EventManager.PostEvent: PlaySound starts it, PauseSound and StopSound stop it.
		public bool IsPlaying { get; internal set; }

		public void SetAudioClip(AudioClip audioClip)
		{
			_audioClip = audioClip;
		}

		public void SetAudioClip(AudioClip audioClip, GameObject parentGameObject)
		{
			_audioClip = audioClip;
		}
	}
}
