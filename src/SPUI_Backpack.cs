/*
 * Backpack panel that shows resource totals, a grid of item slots, details of the selected item
 * and a gift-contents popup. SetItems sorts the items by rank, reuses the grid's existing slots
 * before cloning the template, pads to 16 with disabled empty slots, destroys leftovers and
 * selects the first item. Each slot is named after its item id, which ClickItem and CanClickItem
 * parse to find the matching ItemInfo in infoItems, so selection only works once SetItems has
 * filled that dictionary. SetResInfo can make the money label count upward over roughly time
 * seconds by using InvokeRepeating.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SPUI_Backpack : SPUI_Panel {

    /// <summary>
    /// Data for one slot. id also becomes the slot's GameObject name, and rank sets the order in
    /// both the grid and the gift list.
    /// </summary>
    public class ItemInfo
    {
        public int id;
        public string name;
        public string des;
        public string icon;
        public int count;
        public int price;
        public bool canUse;
        public bool canSale;
        public int _clickToMercenayID = 0;
        public int _page = 0;
        public int _type = 0;
        public int rank = 0;
    }

    public GameObject BT_Close { get; private set; }
    public GameObject BT_Use { get; private set; }
    public GameObject BT_All { get; private set; }
    public GameObject BT_Drug { get; private set; }
    public GameObject BT_Parts { get; private set; }
    public GameObject BT_HandBook { get; private set; }
    public GameObject BT_Clue { get; private set; }
    public GameObject BT_Other { get; private set; }
    public GameObject BT_Sale { get; private set; }
    public GameObject BT_ConfirmSale { get; private set; }
    public GameObject BT_Reset { get; private set; }
    public GameObject Gift_Close { get; private set;}
    UILabel ov_name;
    UISprite ov_icon;
    UILabel ov_info;
    UILabel ov_price;
    UILabel lb_oil;
    UILabel lb_money;
    UILabel lb_food;
    UILabel lb_bullet;
    public GameObject GiftUseInfo;
    public GameObject GiftItemPFB;
    public GameObject GiftRoot;
    GameObject BT_Select;
    /// <summary>
    /// Seconds the animated money count aims to take.
    /// </summary>
    private float time = 2.0f; 


	/// <summary>
	/// Counting state shared by SetLabel and AddNum: oldNum is the value shown, newNum the target
	/// and step the amount added per tick.
	/// </summary>
	private long oldNum;
	private long newNum;
	private long step = 1;

    /// <summary>
    /// Maps item id to its info for the items last passed to SetItems; it is cleared and rebuilt on
    /// each call.
    /// </summary>
    Dictionary<int, ItemInfo> infoItems = new Dictionary<int, ItemInfo>();
    /// <summary>
    /// Slots holding real items, in sorted order; padding slots are not added to it.
    /// </summary>
    List<GameObject> list = new List<GameObject>();

    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        BT_Use = GetbyPath("Anchor_Center/BT_Use");

        ov_name = GetbyPath("Anchor_Center/Info/LB_Name").GetComponent<UILabel>();
        ov_icon = GetbyPath("Anchor_Center/Info/SP_Icon").GetComponent<UISprite>();
        ov_info = GetbyPath("Anchor_Center/Info/LB_Info").GetComponent<UILabel>();
        ov_price = GetbyPath("Anchor_Center/Info/LB_Val").GetComponent<UILabel>();
        lb_oil = GetbyPath("Anchor_Center/Info/LB_Oil").GetComponent<UILabel>();
        lb_money = GetbyPath("Anchor_Center/Info/LB_Money").GetComponent<UILabel>();

		lb_food = GetbyPath("Anchor_Center/Info/LB_Food").GetComponent<UILabel>();
        lb_bullet = GetbyPath("Anchor_Center/Info/LB_Bullets").GetComponent<UILabel>();

        BT_All = GetbyPath("Anchor_Center/BTS/BT_All");
        BT_Drug = GetbyPath("Anchor_Center/BTS/BT_Drug");
        BT_Parts = GetbyPath("Anchor_Center/BTS/BT_Parts");
        BT_HandBook = GetbyPath("Anchor_Center/BTS/BT_HandBook");
        BT_Clue = GetbyPath("Anchor_Center/BTS/BT_Clue");
        BT_Other = GetbyPath("Anchor_Center/BTS/BT_Other");
        BT_Select = GetbyPath("Anchor_Center/BTS/BT_Select");
        BT_Sale = GetbyPath("Anchor_Center/BT_Sale");
        Gift_Close = GetbyPath("Anchor_Center/GiftUseInfo/Root/BT_Close");
        GiftUseInfo = GetbyPath("Anchor_Center/GiftUseInfo");
        GiftRoot = GetbyPath("Root/GiftInfoList/GD",GiftUseInfo);
        GiftItemPFB = GetbyPath("Anchor_Center/GiftUseInfo/Root/GiftInfoList/GD/PFB");
    }

    /// <summary>
    /// Only money can animate; oil, food and bullets are always written at once, and with ani false
    /// money is too.
    /// </summary>
    public void SetResInfo(int oil, long money,int food,int bullets,bool ani=false)
    {
		lb_oil.text =  oil.ToString();
        lb_food.text = food.ToString();
        if (ani)
        {
            SetLabel(lb_money, money);
        }
        else
        {
            lb_money.text = money.ToString();
        }

        lb_bullet.text = bullets.ToString();
    }

	/// <summary>
	/// Counts from the number already on the label up to num in about time seconds. The ticks are
	/// time / (num - old) apart but at least a frame, and each adds enough to keep to that time:
	/// 100 to 300 over 2 s at 30 frames a second adds 4 a frame. The label must hold a plain
	/// integer for int.Parse.
	/// </summary>
	private void SetLabel(UILabel lb,long num)
	{      
        newNum = num;
        oldNum = int.Parse(lb.text);
        
        long sub = num - oldNum;
        float q = Mathf.Max(time / sub, Time.deltaTime);
        step = (long)Math.Ceiling(sub * q / time);
        // AddNum runs once immediately and then every q seconds until the shown value reaches
        // newNum.
        InvokeRepeating("AddNum", 0, q);
	}

    private void AddNum()
    {
        
        // Math.Min keeps the last tick from overshooting, so 298 + 4 stops at 300. Once the target
        // is reached, CancelInvoke stops every pending Invoke on this component.
        if (oldNum < newNum)
        {
            oldNum = Math.Min(oldNum + step, newNum);
            lb_money.text = oldNum.ToString();
        }
        else
        {
            CancelInvoke();
        }
    }

    /// <summary>
    /// The price label is hidden by default and shown, as "$ " followed by the price, only when
    /// there is description text and the price is above zero. With empty info the description label
    /// is hidden and keeps its old text.
    /// </summary>
    void SetItemInfo(string name, string icon, string info, int price)
    {
        ov_name.text = name;
        ov_icon.spriteName = icon;
        ov_price.gameObject.SetActive(false);
        if (info == string.Empty)
        {
            ov_info.gameObject.SetActive(false);
        }
        else
        {
            ov_info.gameObject.SetActive(true);
            if (price > 0)
            {
                ov_price.gameObject.SetActive(true);
                ov_info.text = info;
                ov_price.text = string.Format("{0}{1}", "$ ", price);
            }
            ov_info.text = info;
        }
    }

    public ItemInfo selected;
    GameObject selectedSprite;
    public List<GameObject> SetItems(List<ItemInfo> items)
    {
        // Sorts the caller's list in place by ascending rank. List.Sort is not stable, so items of
        // equal rank may come in any order.
        items.Sort((A, B) => A.rank.CompareTo(B.rank));

        // The template slot is never filled or removed; every other child of the grid is a
        // candidate for reuse.
        var first = GetbyPath("Anchor_Center/FR_Goods/GD/Item");


        infoItems.Clear();
        List<Transform> deleteChildren = new List<Transform>();

        foreach (Transform child in first.transform.parent)
        {
            if (child.gameObject != first)
            {
                deleteChildren.Add(child);
            }
        }

        list.Clear();
        for (int i = 0; i < items.Count; ++i)
        {
            // A repeated id overwrites the earlier dictionary entry but still gets its own slot.
            infoItems[items[i].id] = items[i];


            Transform item;
            // Existing slots are reused before the template is cloned, so repeated calls don't
            // grow the grid.
            if (deleteChildren.Count > 0)
            {
                item = deleteChildren[0].transform;
                deleteChildren.RemoveAt(0);
            }
            else
            {
                item = ((GameObject)GameObject.Instantiate(first)).transform;
                item.parent = first.transform.parent;
                item.localScale = first.transform.localScale;
            }


            item.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = items[i].icon;
            item.FindChild("LB_Count").GetComponent<UILabel>().text = items[i].count.ToString();
            item.FindChild("SP_X").gameObject.SetActive(false);

            // The name carries the id that ClickItem and CanClickItem parse back.
            item.name = items[i].id.ToString();
            item.GetComponent<BoxCollider>().enabled = true;
            item.gameObject.SetActive(true);
            list.Add(item.gameObject);
        }
        // Pads the grid to 16 slots: 5 items get 11 empty slots, and 16 or more get none. The
        // padding slots have their colliders off and are named "empty", which fails the id parse.
        if (items.Count < 16)
        {
            for (int i = 0; i < 16-items.Count; ++i)
            {
                Transform item;
                if (deleteChildren.Count > 0)
                {
                    item = deleteChildren[0].transform;
                    deleteChildren.Remove(deleteChildren[0]);
                }
                else
                {
                    item = ((GameObject)GameObject.Instantiate(first)).transform;
                    item.parent = null;
                    item.parent = first.transform.parent;
                    item.localScale = first.transform.localScale;
                }

                item.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = string.Empty;
                item.FindChild("LB_Count").GetComponent<UILabel>().text = string.Empty;
                item.FindChild("SP_X").gameObject.SetActive(true);

                item.GetComponent<BoxCollider>().enabled=false;
                item.name = "empty";
                
                item.gameObject.SetActive(true);
            }
        }
        // Slots left over from the previous call beyond what this call needed are destroyed,
        // starting from the end of the list.
        if (deleteChildren.Count > 0)
        {
            int i = deleteChildren.Count;
            for ( ; i > 0; --i)
            {
                GameObject.Destroy(deleteChildren[i-1].gameObject);
                deleteChildren.RemoveAt(i - 1);
            }
        }

        // Asks the UIGrid to lay its children out again after the slots were added and removed.
        first.transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;        

        // Selects the first slot, the lowest rank. With no items, the details are blanked and the
        // old highlight is hidden.
        if (list.Count > 0)
        {
            ClickItem(list[0]);
        }
        else
        {
            SetItemInfo(string.Empty, string.Empty, string.Empty, 0);
            if (selectedSprite != null)
            {
                selectedSprite.SetActive(false);
            }
        }
        return list;
    }

    /// <summary>
    /// Destroys every sibling of obj under the same parent and keeps obj. Destroy takes effect at
    /// the end of the frame, so childCount does not shrink during the loop.
    /// </summary>
    public void HideBrothers(GameObject obj)
    {
        for (int i = 0; i < obj.transform.parent.childCount; ++i)
        {
            GameObject child = obj.transform.parent.GetChild(i).gameObject;
            if (child != obj)
            {
                GameObject.Destroy(child);
            }
        }
    }

    public void CanSale(bool can)
    {
        ButtonEnable(BT_Sale, can);
    }
    public void CanUse(bool can)
    {
        ButtonEnable(BT_Use, can);
    }
    public void ClickItem(GameObject go)
    {
        // The old highlight is hidden even when go turns out not to be an item slot.
        if (selectedSprite != null)
        {
            selectedSprite.SetActive(false);
        }
        
        int id = 0;
        // Only slots whose name parses as an id are acted on. A parsed id missing from infoItems
        // throws KeyNotFoundException.
        if (int.TryParse(go.name, out id))
        {
            selected = infoItems[id];
            SetItemInfo(infoItems[id].name, infoItems[id].icon, infoItems[id].des, infoItems[id].price);
            CanSale(infoItems[id].canSale);
            CanUse(infoItems[id].canUse);
                        
            // The highlight is the slot's own SP_Choose child, remembered here so the next click
            // can hide it.
            selectedSprite = GetbyPath("SP_Choose", go);
            selectedSprite.SetActive(true);
        }
    }
    /// <summary>
    /// True for item slots and false for padding slots named "empty", using the same parse that
    /// ClickItem uses.
    /// </summary>
    public bool CanClickItem(GameObject go)
    {
        int id = 0;
        return int.TryParse(go.name, out id);
    }

    /// <summary>
    /// Moves the BT_Select marker to the clicked tab, 4 units lower, and copies that tab's Label
    /// text onto it.
    /// </summary>
    public void ClickButton(GameObject sender)
    {
        BT_Select.transform.localPosition = sender.transform.localPosition + new Vector3(0, -4, 0);
        BT_Select.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = sender.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text;

    }
    /// <summary>
    /// Sorts the caller's list by rank and calls DeleteBrothers on the template. It then clones the
    /// template once per entry under GiftRoot, setting icon and count, and routes each clone's
    /// press events to Globals.MUIManager.PressGameObj.
    /// </summary>
    public void GiftUse(List<ItemInfo> list,string name,string desc,string icon)
    {
        list.Sort((A, B) => A.rank.CompareTo(B.rank));
        DeleteBrothers(GiftItemPFB);
        foreach(ItemInfo info in list)
        {
            GameObject GiftItem = (GameObject)GameObject.Instantiate(GiftItemPFB);
            GiftItem.name = info.id.ToString();
            GiftItem.transform.parent = GiftRoot.transform;
            GiftItem.transform.localScale = GiftItemPFB.transform.localScale;
            GiftItem.transform.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = info.icon;
            GiftItem.transform.FindChild("LB_Count").GetComponent<UILabel>().text = info.count.ToString();
            GiftItem.gameObject.SetActive(true);
            UIEventListener.Get(GiftItem).onPress += Globals.MUIManager.PressGameObj;
        }
        GiftRoot.GetComponent<UIGrid>().repositionNow = true;
       
        GiftUseInfo.transform.FindChild("Root/LB_itemsInfo").GetComponent<UILabel>().text = desc;
        GiftUseInfo.transform.FindChild("Root/LB_Name").GetComponent<UILabel>().text = name;
        GiftUseInfo.transform.FindChild("Root/SP_Icon").GetComponent<UISprite>().spriteName = icon;
        GiftUseInfo.SetActive(true);
        // Rewinds and replays the scale tween on the popup's first child each time the popup
        // opens.
        TweenScale TS =  GiftUseInfo.transform.GetChild(0).GetComponent<TweenScale>();
        TS.ResetToBeginning();
        TS.PlayForward();
    }
}
