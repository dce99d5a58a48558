/// <summary>
/// One member, RandomPlane, fixed at 11; the default 0 is unnamed.
/// </summary>
public enum EGuidance
{
	RandomPlane = 11,
}
