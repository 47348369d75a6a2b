/// <summary>
/// Idol categories: explorer, warrior and defender, with NONE last.
/// </summary>
public enum IDOL_TYPES
{
	EXPLORER = 0,
	WARRIOR,
	DEFENDER,
	NONE,
}
