/*
 * Stores a texture region as a position and size pair; the copy constructor copies both vectors
 * from another entry.
 */
using UnityEngine;

public class UVTextureEntry 
{
	public UVTextureEntry() 
	{
		position = Vector2.zero;
		size = Vector2.zero;
	}
	
	public UVTextureEntry(UVTextureEntry entry)
	{
		position = entry.position;
		size = entry.size;
	}
	
	public Vector2 position;	
	public Vector2 size;
	
}
