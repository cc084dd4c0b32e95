using UnityEngine;

/* Manipulates UV Coordinates */
public static class TextureAtlas 
{
	/// <summary>
	/// Pixel offset over texture size: 256 px on a 1024 px wide texture gives 0.25. The caller's
	/// vector is not changed.
	/// </summary>
	public static void ChangeTexturePosition(Material material, Vector2 position)
	{		
		// normalize image cut textureOffset from 0 - 1
		position.x /= material.GetTexture("_MainTex").width;
		position.y /= material.GetTexture("_MainTex").height;
		
		material.SetTextureOffset("_MainTex", position);
	}
	
	public static Material GetObjectMaterial(GameObject obj)
	{
		// Renderer.material returns this object's own material instance, so edits do not reach
		// other objects sharing the asset.
		if(obj.renderer && obj.renderer.material)
		{
			return  obj.renderer.material;
		}
		else
		{
			Debug.LogWarning("WARNING:TextureAtlas::GetObjectMaterial:" + obj.name + ": Did not find mesh renderer or material on object!");
			return null;
		}
	}
	
	/*	Simplifies converting from pixels coordinates to UV coordinates: UV are normalized values from 0 - 1	*/ 
	public static Vector2 ConvertToTextureCoordinates(Vector2 position, float width, float height)
	{
		Vector2 result;
		// Normalize
		result.x = position.x / width;
		// y is negated to flip the pixel direction. (128,64) in a 512x256 image gives
		// (0.25,-0.25). width and height must be nonzero.
		result.y = -position.y / height;
		return result;
	}
	
}
