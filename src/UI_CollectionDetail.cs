/*
 * Shows the detail popup for one collection or shop item. InitializeUI caches the widgets under
 * FR_Detail/TW and makes both the close and buy buttons close the page. Show fills the widgets,
 * switches between the icon group and the count group by type, and replays the scale tween. It
 * returns the buy button so callers can attach their own handler.
 */
using UnityEngine;

public class UI_CollectionDetail : UI_Logic
{
	Transform FR_Detail;
	UILabel DT_Name;
	UILabel DT_Rare;
	UILabel DT_Des;
	UILabel DT_Count;
	UISprite DT_Icon;
	GameObject BT_Close;
	UILabel LB_Page;
    TweenScale TW;
	public GameObject BT_Buy { get; private set; }

	public override void InitializeUI()
	{
		NeedBlurEffect = false;
		FR_Detail = transform.FindChild("FR_Detail");
        TW = FR_Detail.FindChild("TW").gameObject.GetComponent<TweenScale>();
        DT_Name = TW.transform.FindChild("LB_Name").GetComponent<UILabel>();
        DT_Rare = TW.transform.FindChild("LB_Degree").GetComponent<UILabel>();
        DT_Des = TW.transform.FindChild("LB_Des").GetComponent<UILabel>();
        DT_Count = TW.transform.FindChild("Gold/LB_Num").GetComponent<UILabel>();
        DT_Icon = TW.transform.FindChild("Normal/SP_Icon").GetComponent<UISprite>();
        BT_Close = TW.transform.FindChild("BT_Close").gameObject;
		BT_Buy = TW.transform.FindChild("BT_Buy").gameObject;
        UIEventListener.Get(BT_Close).onClick += CloseUI;
		// Buy also closes the page; any purchase action must be added by the caller on the object
		// Show returns.
		UIEventListener.Get(BT_Buy).onClick += CloseUI;
	}
	public GameObject Show(string name, string des, string icon, int rare, int type, uint count, bool showBuy = false)
	{
		DT_Name.text = name;
		DT_Des.text = des;
		// Type 2 shows the icon group and hides the count group; every other type does the
		// reverse, though both widgets are filled.
		bool blueGold = (type == 2);
		DT_Icon.transform.parent.gameObject.SetActive(blueGold);
		DT_Count.transform.parent.gameObject.SetActive(!blueGold);
		DT_Count.text = "X" + count;
		DT_Icon.spriteName = icon;
		// The rarity text id is an offset from 1001407, so rare 3 reads word 1001410.
		DT_Rare.text = Language.Instance.GetWord(1001407 + rare);

		BT_Buy.SetActive(showBuy);
		FR_Detail.gameObject.SetActive(true);

        // Rewinding before enabling replays the scale tween from its start on every Show.
        TW.ResetToBeginning();
        TW.enabled = true;
		return BT_Buy;
	}
    void CloseUI(GameObject go)
	{
		Close ();
	}
}
