/// <summary>
/// Three UI members valued 11 to 13; the default 0 is unnamed.
/// </summary>
public enum GuidanceID
{
	UI_81 = 11,
	UI_82 = 12,
	UI_83 = 13,
}
