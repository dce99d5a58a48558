/*
 * Drives one reusable modal box whose text, close button and action buttons are rebuilt on every
 * show. Each show variant restarts the frame's TweenScale so the box animates in again. It then
 * destroys the buttons cached in buttonlist and clones fresh ones from the hidden button template
 * into a UIGrid that re-lays them out. The close-only variant also replaces the cloned close
 * button and returns it, so callers can attach their own handlers. Buttons made by CreatBt close
 * the box before the caller's handler runs; the no-close variant leaves closing to its callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 消息系统——MessageBox.
/// </summary>
public class SPUI_MessageBox : SPUI_Panel
{
    //按钮响应回调
    public delegate void MButtonClick(GameObject sender);
    //收到关闭命令时回收界面
    public delegate void DeleteUI();

    GameObject FR_MessageBox;
    UILabel Label;
    GameObject BT_ClosePfb;
    GameObject BT_PFB; 
    //收到关闭命令时回收界面
    public DeleteUI CloseMB;

    //缓存被引用需销毁的关闭按钮
    GameObject tempClose;

    protected override void InitializeSPUI()
    {
        FR_MessageBox = GetbyPath("Anchor_Center/FR_MessageBox");
        BT_PFB = GetbyPath("Buttons/Button", FR_MessageBox);
        Label = GetbyPath("Label", FR_MessageBox).GetComponent<UILabel>();
        BT_ClosePfb = GetbyPath("Close", FR_MessageBox);
    }

    //新建只有关闭按钮的MessageBox
    public GameObject ShowMessageBox(string messge)
    {
        //将缓存的按钮销毁
        if (buttonlist.Count > 0)
        {
            for (int i = 0; i < buttonlist.Count; i++)
            {
                DestroyImmediate(buttonlist[i]);
            }
        }
        // ResetToBeginning followed by enabling the tween replays the scale-in animation, even if
        // the box is already showing.
        FR_MessageBox.GetComponent<TweenScale>().ResetToBeginning();
        FR_MessageBox.GetComponent<TweenScale>().enabled = true;
        //如果有之前存在的关闭按钮，删除之
        if (tempClose != null)
        {
            DestroyImmediate(tempClose);
        }
        // The template stays hidden; only the clone created below is shown and clickable.
        BT_ClosePfb.SetActive(false);
        Label.text = messge;
        FR_MessageBox.SetActive(true);
        //创建新的关闭按钮
        tempClose = Instantiate(BT_ClosePfb) as GameObject;
        tempClose.transform.parent = BT_ClosePfb.transform.parent;
        tempClose.transform.localPosition = BT_ClosePfb.transform.localPosition;
        tempClose.transform.localScale = BT_ClosePfb.transform.localScale;
        // Once active, the clone gets a click handler that calls CloseMessagebox. The clone is
        // returned so callers can add more handlers.
        tempClose.SetActive(true);
        //按钮添加响应函数
        UIEventListener.Get(tempClose).onClick += (go) => { CloseMessagebox(); };
        //返回新建的关闭按钮
        return tempClose;
    }

    //新建拥有一个按钮和关闭按钮的MessageBox
    public void ShowMessageBox(UIEventListener.VoidDelegate fbtEvt, string fbtLb, string messge)
    {
        FR_MessageBox.GetComponent<TweenScale>().ResetToBeginning();
        FR_MessageBox.GetComponent<TweenScale>().enabled = true;
        Label.text = messge;
        FR_MessageBox.SetActive(true);
        if (buttonlist.Count > 0)
        {
            for (int i = 0; i < buttonlist.Count; i++)
            {
                DestroyImmediate(buttonlist[i]);
            }
        }
        //创建新的按钮
        CreatBt(fbtLb, fbtEvt);
        //按钮个数变化时，刷新整体排版
        BT_PFB.transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    //新建拥有两个按钮和关闭按钮的MessageBox
    public void ShowMessageBox(UIEventListener.VoidDelegate fbtEvt, string fbtLb, UIEventListener.VoidDelegate secbtEvt, string secbtLb, string messge)
    {
        // The grid is fetched up front because this variant also sets its cellWidth before
        // repositioning.
        UIGrid grid = BT_PFB.transform.parent.gameObject.GetComponent<UIGrid>();

        FR_MessageBox.GetComponent<TweenScale>().ResetToBeginning();
        FR_MessageBox.GetComponent<TweenScale>().enabled = true;
        Label.text = messge;
        if (buttonlist.Count > 0)
        {
            for (int i = 0; i < buttonlist.Count; i++)
            {
                DestroyImmediate(buttonlist[i]);
            }
        }
        //创建新的按钮
        CreatBt(fbtLb, fbtEvt);
        CreatBt(secbtLb, secbtEvt);
        // A cell width of 174 units spaces the two buttons side by side. The other variants leave
        // cellWidth as it is.
        grid.cellWidth = 174f;
        //按钮个数变化时，刷新整体排版
        grid.repositionNow = true;
        // In this variant the frame is activated only after the buttons and the layout flag are
        // set.
        FR_MessageBox.SetActive(true);
    }

    //新建拥有一个按钮不带关闭按钮的MessageBox
    public void ShowMessageBoxNOClose(UIEventListener.VoidDelegate fbtEvt, string fbtLb, string messge)
    {
        FR_MessageBox.GetComponent<TweenScale>().ResetToBeginning();
        FR_MessageBox.GetComponent<TweenScale>().enabled = true;
        Label.text = messge;
        FR_MessageBox.SetActive(true);
        if (buttonlist.Count > 0)
        {
            //将缓存的按钮销毁
            for (int i = 0; i < buttonlist.Count; i++)
            {
                DestroyImmediate(buttonlist[i]);
            }
        }
        //如果有之前存在的关闭按钮，删除之
        if (tempClose != null)
        {
            DestroyImmediate(tempClose);
        }
        //创建新的按钮
        GameObject go = Instantiate(BT_PFB) as GameObject;
        // The button is built inline instead of through CreatBt, so it has no automatic close
        // handler. Closing is up to fbtEvt.
        buttonlist.Add(go);
        go.transform.parent = BT_PFB.transform.parent;
        // The position is zeroed because the UIGrid places the button when repositionNow is
        // processed.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.FindChild("Label").GetComponent<UILabel>().text = fbtLb;
        UIEventListener.Get(go).onClick += fbtEvt;
        go.SetActive(true);
        //按钮个数变化时，刷新整体排版
        BT_PFB.transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    //缓存按钮
    List<GameObject> buttonlist = new List<GameObject>();

    //新建按钮
    private void CreatBt(string label, UIEventListener.VoidDelegate btclick)
    {
        // Each clone is cached in buttonlist so the next show call can destroy it.
        GameObject go = Instantiate(BT_PFB) as GameObject;
        buttonlist.Add(go);
        go.transform.parent = BT_PFB.transform.parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.FindChild("Label").GetComponent<UILabel>().text = label;
        // This handler is subscribed before btclick, so the box is already hidden and CloseMB has
        // fired by the time the caller's handler runs.
        UIEventListener.Get(go).onClick += (g) => { CloseMessagebox(); };
        UIEventListener.Get(go).onClick += btclick;
        go.SetActive(true);
    }

    //关闭按钮响应关闭函数
    public void CloseMessagebox()
    {
        // The owner's CloseMB runs first if one is set; then the frame is hidden, and the box
        // object itself is kept for the next show.
        if (CloseMB != null)
        {
            CloseMB();
        }
        FR_MessageBox.SetActive(false);
    }
}
