/*
 * Shows a shop grid. SetGoods clones the item template once per entry, names each clone by its id,
 * sets its icon, hides its selection marker, and returns the button list. ClickItemSpriteBg keeps
 * a single highlighted item by hiding the previous marker before showing the clicked one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SPUI_PrivateStore : SPUI_Panel
{
    public class ItemInfo
    {
        public int id;
        public string name;
        public string des;
        public string icon;
        public int price;
        public int type;
        public int count;
        public string Function;
        
    }

    public UnityEngine.GameObject BT_Close
    {
        get;
        private set;
    }

    public UnityEngine.GameObject BT_Buy
    {
        get;
        private set;
    }
    public UILabel LB_Name;
    public UILabel LB_Val;

    private GameObject ChooseSprite;
    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        BT_Buy = GetbyPath("Anchor_Center/BT_Sale");

        LB_Name = GetbyPath("Anchor_Center/LB_Name").GetComponent<UILabel>();
        LB_Val = GetbyPath("Anchor_Center/LB_Val").GetComponent<UILabel>();

    }

    /// <summary>
    /// The list is kept across calls, so a later SetGoods returns the earlier buttons along with
    /// the new ones.
    /// </summary>
    List<GameObject> buttons = new List<GameObject>();
    public List<GameObject> SetGoods(List<ItemInfo> items)
    {
        GameObject ItemTemplate = GetbyPath("Anchor_Center/FR_Goods/GD/Item");
        

        for (int i = 0; i < items.Count; i++)
        {
            Transform temp = null;
            temp = (GameObject.Instantiate(ItemTemplate) as GameObject).transform;
            temp.parent = null;
            temp.parent = ItemTemplate.transform.parent;
            temp.localScale = ItemTemplate.transform.localScale;
            temp.name = items[i].id.ToString();
            temp.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = items[i].icon;
            temp.FindChild("SP_Choose").gameObject.SetActive(false);
            temp.gameObject.SetActive(true);
            buttons.Add( temp.gameObject);
        }
        return buttons;
    }

    public void ClickItemSpriteBg(GameObject go)
    {
        if (ChooseSprite!=null)
        {
          ChooseSprite.SetActive( false );
        }
         // This looks up SP_Choose under the clicked object, so only clones from SetGoods, which
         // carry that child, belong here.
         ChooseSprite = GetbyPath("SP_Choose",go);
         ChooseSprite.SetActive( true );

       
    }
}
