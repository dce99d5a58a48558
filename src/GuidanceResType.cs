/// <summary>
/// A holder of byte constants; Arrow_Finger is 0.
/// </summary>
public class GuidanceResType
{
	public const byte Arrow_Finger = 0;
}
