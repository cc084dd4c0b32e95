using UnityEngine;

/// <summary>
/// Holds voice clips (tag "Voice"); the DialogueManager maps them by "dialogue_" + clip name.
/// </summary>
public class VoiceContainer : MonoBehaviour
{
	public AudioClip[] voiceList;
}
