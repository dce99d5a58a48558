/// <summary>
/// 豁 礼包类
/// </summary>
public class PurchaseItem
{

    ///ID
    public int ID;

    ///价格
    public int Price;

    ///原价
    public int OriPrice;

    ///石油
    public int Oil;

    ///图标
    public string Icon;

    ///购买上限
    public int Limit;

    ///上限次数
    public int BuyTime;

    ///优先级
    public int Priority;
    /// <summary>
    /// 折扣度
    /// </summary>
    public float Discount
    {
        get
        {
            // A missing or zero original price is treated as no discount, avoiding division by
            // zero.
            if (OriPrice <= 0)
            {
                return 1;
            }
            // Ratio paid to original, e.g. 60 over 100 gives 0.6.
            return (float)Price / OriPrice;
        }
    }
    /// <summary>
    /// 是否显示
    /// </summary>
    public bool Show
    {
        get
        {
            // Shown only while Limit is below BuyTime.
            return Limit < BuyTime;
        }
    }
}
