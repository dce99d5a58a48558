/// <summary>
/// One member, UIBottom, which is 0 and so the default.
/// </summary>
public enum UILayer
{
	UIBottom,
}
