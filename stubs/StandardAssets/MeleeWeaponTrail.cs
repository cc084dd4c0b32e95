// Stand-in for the MeleeWeaponTrail script (Standard Assets style): the sword's trail (nothing is drawn).
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	// Whether the trail draws.
	public bool Emit { get; set; } = true;
}
