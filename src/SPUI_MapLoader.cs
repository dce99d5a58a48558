
public class SPUI_MapLoader : BE.SPUI_Panel
{
    public SPUI_MapLoader()
    {
    }

    /// <summary>
    /// Empty override, so the base panel's setup step never runs here.
    /// </summary>
    protected override void InitializeSPUI()
    {
    }
}
