/// <summary>
/// Explicit values 0, 2, 4, 5 and 6 with gaps; 1 and 3 name nothing.
/// </summary>
public enum EResPointStatus
{
	None = 0,
	Red = 2,
	Green = 4,
	Colorful = 5,
	UnableToAttack = 6,
}
