/// <summary>
/// Three enemy kinds with fixed values 0 to 2 for casts.
/// </summary>
public enum EnemyType
{
	TYPE_CRAWLER = 0,
	TYPE_HOOVER = 1,
	TYPE_MOWER = 2
}
