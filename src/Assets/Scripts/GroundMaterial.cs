using UnityEngine;

/// <summary>
/// Ground material.
/// - holds informations about the material of the gameObject it belongs to.
/// - current material represented by the variables "isXXX"
/// - defaults to isGrass = true
/// - assign the appropriate fabric sounds from each individual script
/// </summary>
public class GroundMaterial : MonoBehaviour
{
    public bool isMetal;
    public bool isWood;
    /// <summary>
    /// Only isGrass starts true; nothing here keeps the isXXX flags mutually exclusive.
    /// </summary>
    public bool isGrass = true;
    public bool isStone;
    public bool isMushroom;
    public bool isCloth;
}
