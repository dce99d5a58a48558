/// <summary>
/// Byte-backed values 1 and 2; the default 0 is unnamed.
/// </summary>
public enum ServerMessage : byte
{
    REDAD = 1,
    DELETE = 2,
}
