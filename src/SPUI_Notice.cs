/*
 * Fills a notice panel. On initialization it binds the close button and writes today's date using
 * a localized format string. SetNotice rebuilds the list by clearing everything beside the
 * template row, cloning the template once per item, and asking the UITable to lay the rows out
 * again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 杂项，公告页面
public class SPUI_Notice:SPUI_Panel
{
    public class NoticeItem
    {
        public string Name;
        public string Content;
    }

    public UnityEngine.GameObject BT_Close
    {
        get; private set;
    }
    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        SetDate();
    }

    private void SetDate()
    {

        string DateFormat = Language.Instance.GetWord(1004601);
        GetbyPath("Anchor_Center/BG/LB_Date").GetComponent<UILabel>().text= System.DateTime.Now.Date.ToString(DateFormat);
    }

    // 设置公告的数据
    public void SetNotice(List<NoticeItem>items)
    {
        GameObject NoticeTemplate = GetbyPath("Anchor_Center/Panel/Table/Item");
        // Clearing the template's siblings first makes each call replace the previous notices
        // instead of appending to them.
        DeleteBrothers(NoticeTemplate);

        UnityEngine.GameObject temp=null;
        
        foreach(var i in items)
        {


            temp = GameObject.Instantiate(NoticeTemplate) as UnityEngine.GameObject;
            temp.transform.parent = NoticeTemplate.transform.parent;
            NormalizeTransform(temp);
            temp.transform.Find("LB_Title").GetComponent<UILabel>().text = i.Name;
            temp.GetComponent<UILabel>().text = i.Content;
            temp.SetActive(true);
        }
        NoticeTemplate.transform.parent.GetComponent<UITable>().Reposition();
    }




}
