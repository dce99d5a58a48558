/// <summary>
/// An enum with no named members; its default value 0 is unnamed.
/// </summary>
public enum EBodyType
{
}
