/// <summary>
/// One member, SIGNAL_PLANE, fixed at 11; the default 0 is unnamed.
/// </summary>
public enum EGuidanceGroup
{
	SIGNAL_PLANE = 11,
}
