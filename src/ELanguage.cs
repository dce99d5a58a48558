/// <summary>
/// Three language codes numbered 0 to 2; en_US is the default.
/// </summary>
public enum ELanguage
{
	en_US,
	zh_CN,
	zh_TW,
}
