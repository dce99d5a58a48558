/// <summary>
/// Three plane kinds numbered 0 to 2; Bomber is the default.
/// </summary>
public enum EPlaneType
{
	Bomber,
	Fighter,
	Transporter,
}
