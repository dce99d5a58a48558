/// <summary>
/// One member, Top, which is 0 and so the default.
/// </summary>
public enum PanelType
{
	Top,
}
