/// <summary>
/// A product as the store lists it: its price and the price text in the store's currency.
/// </summary>
public class PurchaserItem
{
	public double Price;

	public string PriceStr;
}
