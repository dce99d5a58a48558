/// <summary>
/// Nests TYPE, a byte enum with values 1, 3 and 4.
/// </summary>
public class Trade
{
    public enum TYPE : byte
    {
        TYPE_MEABLE = 1,
        TYPE_FOOD = 3,
        TYPE_AMMO = 4,
    }
}
