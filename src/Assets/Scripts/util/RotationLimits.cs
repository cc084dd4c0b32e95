/*
 * Serializable minimum and maximum rotation values for the forward, right and up axes, all zero by
 * default.
 */
using UnityEngine;

[System.Serializable]
public class RotationLimits
{
	public float forwardMin	= 0.0f;
	public float forwardMax	= 0.0f;
	public float rightMin	= 0.0f;
	public float rightMax	= 0.0f;
	public float upMin		= 0.0f;
	public float upMax		= 0.0f;
}
