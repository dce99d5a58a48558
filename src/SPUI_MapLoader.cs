
/// <summary>
/// A panel whose constructor and SPUI initialization override are both empty.
/// </summary>
public class SPUI_MapLoader : SPUI_Panel
{
    public SPUI_MapLoader()
    {
    }

    /// <summary>
    /// Overrides without calling the base InitializeSPUI, so that base implementation is skipped.
    /// </summary>
    protected override void InitializeSPUI()
    {
    }
}
