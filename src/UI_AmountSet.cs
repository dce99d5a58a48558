/// <summary>
/// Collects an amount for one of three actions chosen by the SPUI's currentType: selling an item,
/// driving people away or digging an oil well. OK sends the matching request only for a positive
/// amount. The Amount.Close event or the close button shuts the page and refreshes the backpack or
/// people screen to match the type.
/// </summary>
public class UI_AmountSet : UI_Logic
{
    private SPUI_AmountSet spui;
	private ISubscriber subDrivePeople;
	private ISubscriber subSaleItem;
	private int _id;
	private int _foodPerUnit;

	public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_AmountSet>();
	    UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
	    UIEventListener.Get(spui.BT_OK).onClick += ClickOk;
		subDrivePeople = EventManager.Subscribe(EventNames.Amount.Close);
		// The event handler is the object[] overload of ClickClose, which in turn calls the
		// GameObject overload.
		subDrivePeople.Handler = ClickClose;
    }

	public void ShowSaleInfo(int min, int max,int unit, int salePrice, string desc, string icon, int id)
	{
		this._id = id;
		spui.SetSaleInfo(min, max,max, salePrice, desc, icon);
	}

	public void ShowDriveInfo(int min, int max, int unit, int salePrice, int allFoodCostBefore)
	{
		spui.SetPeopleInfo(min, max, max, salePrice, allFoodCostBefore);
	}

	public void ShowDigInfo(int min, int max, int unit, int maxFood, int foodPerUnit, int timePerUnit, int depthPerUnit)
	{
		// Kept for the food check in ClickOk.
		this._foodPerUnit = foodPerUnit;
		// The per-unit time is multiplied by 60 before display, so 2 becomes 120.
		spui.SetDigInfo(min, max, max, maxFood, foodPerUnit, timePerUnit * 60, depthPerUnit);
	}

	public void ClickOk(UnityEngine.GameObject close)
	{
		switch (spui.currentType)
		{
			case SPUI_AmountSet.EAmountType.ItemSale:
			{
				// A sale needs a positive item id from ShowSaleInfo as well as a positive amount.
				if (_id > 0 && spui._currentAmount > 0)
				{
					NetSender.Instance.OnSaleItem(_id, spui._currentAmount);
				}
			}
				break;
			case SPUI_AmountSet.EAmountType.DrivePeople:
			{
				if (spui._currentAmount > 0)
				{
					NetSender.Instance.OnDrivePeople(spui._currentAmount);
				}
			}
				break;
			case SPUI_AmountSet.EAmountType.DigOil:
			{
				if (spui._currentAmount > 0)
				{
					//判断食物是否足够挖掘
					if (spui._currentAmount*_foodPerUnit > PlayerData.Instance.BasicData.Food)
					{
						Globals.MUIManager.CreatMessageLabel("The food isn't enough");
						return;
					}

					//发送请求
					NetSender.Instance.OnDigOilWell(spui._currentAmount * 100);
				}
			}
				break;
		}
	}

	private void ClickClose(object[] args)
	{

		// args[0] must be a boxed int. A value of 1 plays the drive sound, 2 the purchase sound,
		// and any other value plays nothing.
		if ((int) args[0] == 1)
		{
			Globals.MSoundManager.PlaySound("SoundDrive");
		}
		else if ((int) args[0] == 2)
		{
			Globals.MSoundManager.PlaySound("SoundPurchaseItems"); 
		}
		ClickClose(spui.BT_Close);
	}

	private void ClickClose(UnityEngine.GameObject close)
    {
		// Unsubscribes before Close so the event no longer reaches this closed page, then
		// refreshes the screen for the current type; DigOil refreshes nothing.
		subDrivePeople.Unsubscribe();
	    Close();
		switch (spui.currentType)
		{
			case SPUI_AmountSet.EAmountType.ItemSale:
			{
				Globals.MUIManager.GetUI<UI_Backpack>().RefreshCurrent(null);
			}
				break;
			case SPUI_AmountSet.EAmountType.DrivePeople:
			{
				Globals.MUIManager.GetUI<UI_People>().RefreshUI(null);
				Globals.MUIManager.GetUI<UI_People>().BeDrive();
			}
				break;
			case SPUI_AmountSet.EAmountType.DigOil:
			{
			}
				break;
		}
    }
}
