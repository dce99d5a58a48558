/// <summary>
/// Four map kinds numbered 0 to 3, red and green, secondary and main.
/// </summary>
public enum EFightMapType
{
	RedSecondary,
	GreenSecondary,
	RedMain,
	GreenMain,
}
