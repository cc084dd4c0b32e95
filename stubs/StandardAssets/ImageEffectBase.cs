// Stand-in for Unity 4's Standard Assets ImageEffectBase: the base of the game's image effects (nothing is drawn).
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	Material madeMaterial;

	// A material made once, on first use.
	protected Material material
	{
		get
		{
			if (madeMaterial == null)
			{
				madeMaterial = new Material();
			}
			return madeMaterial;
		}
	}
}
