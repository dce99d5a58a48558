/// <summary>
/// Three resource point kinds numbered 0 to 2: Main, Secondary, Endless.
/// </summary>
public enum EResPointType
{
	Main,
	Secondary,
	Endless,
}
