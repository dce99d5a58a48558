/// <summary>
/// Five publisher kinds numbered 0 to 4; Developer is the default.
/// </summary>
public enum EPublisher
{
	Developer,
	SC,
	TW,
	OutLine,
	MelbeTra,
}
