/// <summary>
/// Three login kinds numbered 0 to 2 in declared order.
/// </summary>
public enum ELoginType
{
	FaceBook,
	FacebookWin,
	GoogleIOS,
}
