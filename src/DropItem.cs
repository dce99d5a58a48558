/// <summary>
/// Pairs an item type number with a quantity; HelpUtil.ConvertItem sums these per type.
/// </summary>
public class DropItem
{
    public int nItemType;
    public int nItemNum;
}
