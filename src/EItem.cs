/// <summary>
/// Two item kinds at 1 and 2; the default 0 names neither.
/// </summary>
public enum EItem
{
	Random = 1,
	Parachute = 2,
}
