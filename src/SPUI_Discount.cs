/*
 * Purchase panel that finds its buttons and labels once. UISetItems then lays out the package
 * contents as cloned grid cells, and UISetInfo writes the package name and price.
 */
using System.Collections.Generic;
using UnityEngine;

public class SPUI_Discount : SPUI_Panel
{
    public UILabel LB_PackageName;

    public struct UIItem
    {
        public string icon;
        public int num;
        public int id;
    }

    public GameObject BT_Close { get; private set; }
    public GameObject BT_Buy { get; private set; }
    public GameObject BT_Left { get; private set; }
    public GameObject BT_Right { get; private set; }
    public UILabel LB_RemainTime { get; private set; }

    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        BT_Left = GetbyPath("Anchor_Center/BT_Left");
        BT_Right = GetbyPath("Anchor_Center/BT_Right");
        BT_Buy = GetbyPath("Anchor_Center/BT_Buy");
        LB_PackageName = GetbyPath("Anchor_Center/LB_PackageName").GetComponent<UILabel>();
        LB_RemainTime = GetbyPath("Anchor_Center/LB_RemainTime").GetComponent<UILabel>();
    }

    /// <summary>
    /// Returns the clones in the order of items, each named by its id and scaled to one; the
    /// template itself is not in the list.
    /// </summary>
    public List<GameObject> UISetItems(List<UIItem> items)
    {
        // 从Collection处复制
        List<GameObject> list = new List<GameObject>();
        // Reward 容器
        var origin = GetbyPath("Anchor_Center/FR_Packages/GD/Item");
        // 清空
        DeleteBrothers(origin);

        // 填充内容
        foreach (var _v in items)
        {
            // 新物件
            var _o = GameObject.Instantiate(origin) as GameObject;
            // 设置父目录
            _o.transform.parent = origin.transform.parent;
            // 设置名称
            _o.name = _v.id.ToString();

            // 设置大小
            _o.transform.localScale = Vector3.one;

            // 赋值 num
            _o.transform.FindChild("LB_Count").GetComponent<UILabel>().text = _v.num.ToString();
            // 赋值 icon
            _o.transform.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = _v.icon;

            _o.SetActive(true);

            list.Add(_o);
        }
        // Flags the UIGrid to lay the new cells out on its next update rather than at once.
        origin.transform.parent.GetComponent<UIGrid>().repositionNow = true;

        return list;
    }

    public void UISetInfo(string packageName, string price)
    {
        LB_PackageName.text = packageName;
        // The buy button's first child label shows a localized word, a space, then price as passed
        // in.
        BT_Buy.GetComponentInChildren<UILabel>().text = Language.Instance.GetWord(1004103) + " " + price;
    }
}
