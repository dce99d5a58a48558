/// <summary>
/// Attack outcomes with explicit values 0 to 3, Normal first and Miss last.
/// </summary>
public enum EAttackType
{
	Normal = 0,
	Critical = 1,
	HeadShot = 2,
	Miss = 3,
}
