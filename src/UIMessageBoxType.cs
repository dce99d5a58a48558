/// <summary>
/// Holds the int constant OK, valued 0.
/// </summary>
public class UIMessageBoxType
{
    public const int OK = 0;
}
