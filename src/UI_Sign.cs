/*
 * Runs the daily sign-in panel. InitializeUI shows a random tip and the diary list, draws the
 * sign-in state and subscribes to the Sign event, which re-runs FreshSignData with the rewards
 * received. FreshSignData finds the current day of a seven-day cycle from the time since
 * StartGameDate, marks signed days and sets the make-up price from a comma-separated table.
 * OnClickSign sends a normal sign for the current day or a paid make-up sign for any other day.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UI_Sign : UI_Logic
{
	private ISubscriber sb_FreshSign;
	private SPUI_Sign spui;
	/// <summary>
	/// Set by FreshSignData; OnClickSign checks oil against it, and a confirmed make-up sign
	/// subtracts it from the local oil.
	/// </summary>
	private int currentMissPirce;
    public override void InitializeUI()
    {
		spui = gameObject.GetComponent<SPUI_Sign>();
		UIEventListener.Get(spui.BT_Close).onClick += OnClickClose;
		UIEventListener.Get(spui.BT_USE).onClick += OnClickSign;
		sb_FreshSign = EventManager.Subscribe(EventNames.Other.Sign);
		sb_FreshSign.Handler = FreshSignData;

		GetOneTips();
		SetDiary();
		FreshSignData();
    }

	public void FreshSignData(object[] args = null)
	{
		// args is null on the first call; from the Sign event, args[0] holds the rewards to show
		// and args[1] whether it was a make-up sign.
		if (args != null)
		{
			var tempDic = (Dictionary<int, int>)args[0];
			Globals.MUIManager.AddUI<UI_Event>((UI_Event page) =>
			{
				page.ShowItemsElsewhere(tempDic);
			});

			if((bool)args[1])
			{//补签信息
				PlayerData.Instance.BasicData.Oil -= currentMissPirce;
			}
		}

		SignUpData d = PlayerData.Instance.SignUp;
		int passTime = Globals.MTimeManager.PassTime(PlayerData.Instance.BasicData.StartGameDate);
		// Day is whole days elapsed mod 7, plus 1, so it runs from 1 to 7. With Day2Second 86400
		// and passTime 200000, 2 days gives day 3 and restTime 86400 − 27200 = 59200.
		d.currentDay = (((passTime / GameDefine.Day2Second)) % 7) + 1;
		d.restTime = GameDefine.Day2Second - (passTime % GameDefine.Day2Second);
		var allDay = Globals.MDataTableManager.GetConfig<SignUpConfig>()._dictSignUpObject;
		List<SPUI_Sign.SignItem> items = new List<SPUI_Sign.SignItem>();
		int i = 0;
		int missCount = 0;
		int currentSignNumber=0;
		// A value above 0 counts as signed, and above 1 also as a make-up; missCount picks the
		// price tier below.
		for (int j = 0; j < d.Signed.Length; j++)
		{
			if (d.Signed[j] > 0)
				currentSignNumber++;
			if (d.Signed[j] > 1)
				missCount++;
		}
		foreach (var o in allDay.Values)
		{
			SPUI_Sign.SignItem item = new SPUI_Sign.SignItem();
			i++;
			item.itemId = o.ID;

            // The entry with ID 100 is marked only when all eight slots are signed; other entries
            // read Signed in dictionary order through i.
            if (item.itemId == 100) {
                item.signed = currentSignNumber == 8;
            } else {
                item.signed = d.Signed[i - 1] > 0;
            }
            
			item.itemCount = o.Num;
			item.itemIcon = o.Icon;
			items.Add(item);
		}
		spui.ShowSignData(items, (int)d.restTime, d.currentDay);
		string[] missList = Globals.MDataTableManager.GetFuncParaString(2501).Split(',');
		int[] missPrices = new int[missList.Length];
		for (int j = 0; j < missList.Length; j++)
		{
			// An entry that does not parse leaves price 0. missCount is clamped to the last tier,
			// so prices "10,20,30" with 5 make-ups cost 30.
			int.TryParse(missList[j], out missPrices[j]);
		}
		if (missCount >= missPrices.Length)
			missCount = missPrices.Length-1;
		currentMissPirce = missPrices[missCount];
		spui.SetOilSignPrice(currentMissPirce);
	}

	void OnClickSign(GameObject obj)
	{
		int day = spui.GetSelectedDay();
		// sigingDay is zero-based, while the selected day and currentDay start at 1.
		PlayerData.Instance.SignUp.sigingDay = day - 1;
		if (day == PlayerData.Instance.SignUp.currentDay)
			NetSender.Instance.SignReq();
		else
		{
			if (PlayerData.Instance.BasicData.Oil < currentMissPirce)
			{
				Globals.MUIManager.CreatMessageLabel(1004516);
				return;
			}
			NetSender.Instance.SignMissingReq((byte)day);
		}

	}

	public void ShowDiary()
	{
		spui.ShowDiary();
	}

	public void ShowSign()
	{
		spui.ShowSign();
	}

	void SetDiary()
	{
		List<SPUI_Sign.DiaryItem> items = new List<SPUI_Sign.DiaryItem>();
		var diaries = Globals.MDataTableManager.GetConfig<DiaryConfig>()._dictDiaryObject;
		foreach (var di in diaries.Values)
		{
			SPUI_Sign.DiaryItem item = new SPUI_Sign.DiaryItem();
			item.date = di.Date;
			item.content = di.MainWord;
			item.textureName = di.Image;
			item.sign = di.Sign;
			items.Add(item);
		}
		spui.SetDiaryList(items);
	}

	void GetOneTips()
	{
		List<string> tipsList = Globals.MDataTableManager.GetConfig<TipsConfig>().Tips;
		// The integer Random.Range excludes its upper bound, so any tip in the list can be picked.
		spui.SetTips(tipsList[Random.Range(0, tipsList.Count)]);
	}

	void OnClickClose(GameObject obj)
	{
		// The only unsubscription, so the panel must close through this handler.
		sb_FreshSign.Unsubscribe();
		RetrunMain(null);
	}
}
