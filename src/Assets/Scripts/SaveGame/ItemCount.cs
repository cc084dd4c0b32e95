/// <summary>
/// Holds two counters for one item, a normal count and a super-mode count; the parameterless
/// constructor sets both to zero.
/// </summary>
public class ItemCount
{
	public ItemCount()
	{
		NormalCount 	= 0;
		SuperModeCount  = 0;
	}
	
	public ItemCount( int normalCount, int superModeCount)
	{
		NormalCount 	= normalCount;
		SuperModeCount  = superModeCount;		
	}
	
	public int NormalCount{ get; set; }
	public int SuperModeCount{ get; set; }
}
