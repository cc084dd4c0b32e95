using UnityEngine;
using System;

/// <summary>
/// A sound faded by SwitchableSoundfade.
/// </summary>
[Serializable]
public class FadeSettings
{
	public GameObject soundObject; // holds the Fabric AudioComponent and EventListener
	public float fadeOutValue = 1f; // volume per second
	public float fadeInValue = 1f; // volume per second
}
