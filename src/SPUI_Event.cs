/*
 * Runs an event panel that shows a description, a vertical stack of option buttons, or a drop list
 * revealed item by item. ShowDesc and ShowOptions each destroy the clones recorded in gos and
 * clear buttons before showing their frame. SetItems does the same while opening the drop frame
 * over whatever else is shown. ShowOptions picks each button's sprite from the length of its text,
 * then centers the stack around y 0. The list it returns is the shared buttons field, which the
 * next of these calls clears.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 事件封装类
/// </summary>
public class SPUI_Event : SPUI_Panel
{
    private UILabel LB_Des;
    private UILabel LB_Items;
    private GameObject OptionPfb;
    private GameObject ItemPfb;
    private GameObject BT_Up;
    private GameObject BT_Down;
    public GameObject FR_ItemClose;
    public GameObject BT_ItemClose;
    private GameObject Arrow;
    private float time;
    /// <summary>
    /// Running layout cursor in ShowOptions: first half the total stack height, then the top edge
    /// for the next button.
    /// </summary>
    private int allHight;
    private GameObject FR_Options, FR_Drop;
    public GameObject FR_Desc { get; private set; }
	public int textCount=1;

    protected override void InitializeSPUI()
    {
        FR_Desc = GetbyPath("Anchor_Center/Desc");
        FR_Options = GetbyPath("Anchor_Center/Options");
        FR_Drop = GetbyPath("Anchor_Center/Drop");
        OptionPfb = GetbyPath("0", FR_Options);
        ItemPfb = GetbyPath("Panel/GD/Item", FR_Drop);
        BT_Up = GetbyPath("BT_Up", FR_Drop);
        BT_Down = GetbyPath("BT_Down", FR_Drop);
        FR_ItemClose = GetbyPath("PL_Close", FR_Drop);
        BT_ItemClose = GetbyPath("PL_Close/BT_Close", FR_Drop);
        Arrow = GetbyPath("Ar", FR_Desc);
        // The drop close button is wired once here and only hides the drop frame.
        UIEventListener.Get(BT_ItemClose).onClick+=ColseDropPanel;
    }
    void ColseDropPanel(GameObject sender)
    {
        FR_Drop.SetActive(false);
    }
    public struct Item
    {
        public int id;
        public string name;
        public string icon;
        public int count;
    }
    public void SetItems(List<Item> items)
    {
        // Opens the drop frame without hiding the description or options, though the option clones
        // in gos are destroyed and buttons is cleared.
        FR_Drop.SetActive(true);
        buttons.Clear();
        foreach(var go in gos)
        {
            DestroyImmediate(go);
        }
        BT_Up.SetActive(false);
        BT_Down.SetActive(false);
        FR_ItemClose.SetActive(false);
        DeleteBrothers(ItemPfb);
        itemCount=items.Count;
        // Unsubscribing first keeps a single handler each across repeated calls.
        UIEventListener.Get(BT_Up).onClick-=ClickUpItem;
        UIEventListener.Get(BT_Down).onClick-=ClickDownItem;
        UIEventListener.Get(BT_Up).onClick+=ClickUpItem;
        UIEventListener.Get(BT_Down).onClick+=ClickDownItem;
        // Over four items the grid shifts to y -155 and lays out from its bottom; otherwise it is
        // centered at zero.
        if(items.Count>4)
        {
            ItemPfb.transform.parent.localPosition=new Vector3(0,-155,0);
            ItemPfb.transform.parent.GetComponent<UIGrid>().pivot=UIWidget.Pivot.Bottom;
        }
        else
        {
            ItemPfb.transform.parent.localPosition=Vector3.zero;
            ItemPfb.transform.parent.GetComponent<UIGrid>().pivot=UIWidget.Pivot.Center;
        }
        // Items are revealed 0.8 seconds apart; the close frame follows count * 0.8 seconds after
        // the call.
        time=0;
        foreach(var item in items)
        {
            StartCoroutine(ShowItem(time,item));
            time+=eachTime;
        }
        StartCoroutine(ShowClose(items.Count));
    }
    private void ClickUpItem(GameObject go)
    {
        var sp=ItemPfb.transform.parent.parent.GetComponent<SpringPanel>();
        // Target y = 2 - (itemCount - 4) * 100, so 7 items give -298; the down button springs back
        // to the fixed y 8.
        sp.target=new Vector3(0,2-(itemCount-4)*100,0);
        sp.enabled=true;
    }
    private void ClickDownItem(GameObject go)
    {
        var sp=ItemPfb.transform.parent.parent.GetComponent<SpringPanel>();
        sp.target=new Vector3(0,8,0);
        sp.enabled=true;
    }
    IEnumerator ShowClose(int count)
    {
        yield return new WaitForSeconds(count*eachTime);
        // Close position is a fixed 209 for four or more items, else 51 + (count - 1) * 50, so two
        // items give 101.
        if(count>=4)
        {
            BT_ItemClose.transform.parent.localPosition=new Vector3(147,209,0);
        }
        else
        {
            BT_ItemClose.transform.parent.localPosition=new Vector3(147,51+(count-1)*50,0);
        }
        FR_ItemClose.SetActive(true);
    }
    IEnumerator ShowItem(float time,Item item)
    {
        yield return new WaitForSeconds(time);
        var obj=Instantiate(ItemPfb);
        var count=obj.transform.FindChild("Count").GetComponent<UILabel>();
        count.text=item.count.ToString();
        if(item.count>0)
        {
            count.color=Color.white;
        }
        else
        {
            count.color=Color.red;
        }
        
        obj.transform.FindChild("Name").GetComponent<UILabel>().text=item.name;
        obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName=item.icon;
        // Reparenting keeps world scale, so localScale is reset to one.
        obj.transform.parent=ItemPfb.transform.parent;
        obj.transform.localScale=Vector3.one;
        obj.SetActive(true);
        ItemPfb.transform.parent.GetComponent<UIGrid>().animateSmoothly=true;
        ItemPfb.transform.parent.GetComponent<UIGrid>().Reposition();
        ItemPfb.transform.parent.GetComponent<UIGrid>().enabled=true;
        ItemPfb.transform.parent.GetComponent<UIGrid>().repositionNow=true;
        // Up and down buttons appear with the fifth item, scheduled at 4 * eachTime.
        if(time==4*eachTime)
        {
            BT_Up.SetActive(true);
            BT_Down.SetActive(true);
        }
    }
    /// <summary>
    /// Option buttons created by the last ShowOptions and returned to the caller; each show call
    /// clears this same list instead of allocating a new one.
    /// </summary>
    List<GameObject> buttons=new List<GameObject>();
    /// <summary>
    /// Every option clone, destroyed at the start of each show call.
    /// </summary>
    public List<GameObject> gos=new List<GameObject>();
  

    public void ShowDesc(string desc)
    {
        
        Arrow.SetActive(false);
        buttons.Clear();
        foreach(var go in gos)
        {
            DestroyImmediate(go);
        }

        LB_Des = GetbyPath("L", FR_Desc).GetComponent<UILabel>();
        // Turns each two-character sequence of a backslash and n in the text into a real line
        // break.
        desc = desc.Replace("\\n", "\n");
        LB_Des.text = desc;
        Arrow.SetActive(true);
        FR_Desc.SetActive(true);
        FR_Drop.SetActive(false);
        FR_Options.SetActive(false);
        // The description frame takes clicks only while it is shown; ShowOptions disables its
        // collider.
        FR_Desc.GetComponent<BoxCollider>().enabled = true;
    }

    private float eachTime=0.8f;
    private int itemCount=4;
    /// <summary>
    /// Shows the options.
    /// </summary>
    /// <returns>The options.</returns>
    /// <param name="options">Options.</param>
    public List<GameObject> ShowOptions(Dictionary<ushort, string> options)
    {
        Arrow.SetActive(false);
        FR_Desc.GetComponent<BoxCollider>().enabled = false;
        buttons.Clear();
        // DestroyImmediate takes old clones out of the hierarchy at once, so the layout loop below
        // sees only this call's buttons and the template.
        foreach(var go in gos)
        {
            DestroyImmediate(go);
        }
        allHight = 0;
        foreach(var option in options)
        {
            var button = Instantiate(OptionPfb);
            gos.Add(button);
            button.transform.parent = OptionPfb.transform.parent;
            button.transform.localScale = Vector3.one;
            // j estimates display width: characters above 255 count 2 and others 1. The loop stops
            // before index 0, so the first character is not counted; six CJK characters give 5 * 2
            // = 10 and pick shijian_hua2.
            int i,j=0;
            char c;
            for(i = option.Value.Length-1; i>0;i--)
            {
                c=option.Value[i];
                if(c>255)
                {
                    j+=2;
                }
                else
                {
                    j+=1;
                }
            }
            // Width bands below 10, 18 and 44 choose among the first three sprites; 44 and above
            // take shijian_hua4.
            if(j<10)
                button.GetComponent<UISprite>().spriteName = "shijian_hua1";
            else if(j<18)
                button.GetComponent<UISprite>().spriteName = "shijian_hua2";
            else if(j<44)
                button.GetComponent<UISprite>().spriteName = "shijian_hua3";
            else
                button.GetComponent<UISprite>().spriteName = "shijian_hua4";
            button.transform.FindChild("L").GetComponent<UILabel>().text = option.Value;
            // MakePixelPerfect resizes the sprite to its chosen image, so the height summed next
            // depends on the width band.
            button.GetComponent<UISprite>().MakePixelPerfect();
            button.transform.FindChild("L").gameObject.SetActive(true);
            allHight += button.GetComponent<UISprite>().height + 10;
            var ui = button.GetComponent<UISprite>();
            // The collider matches the sprite size and is shifted right by half its width.
            button.GetComponent<BoxCollider>().size = ui.localSize;
            button.GetComponent<BoxCollider>().center =new Vector3( ui.localSize.x / 2,0,0);
            button.name = option.Key.ToString();
            buttons.Add(button);
        }
        // Halving the stack height centers it on y 0: two 40-high buttons give 50, placing them at
        // 30 and -20, 50 apart.
        allHight = allHight / 2;
        foreach(Transform button in OptionPfb.transform.parent)
        {
            // The template named "0" stays out of the layout. A button with key 0 shares that name
            // but is still positioned and shown.
            if(button.gameObject != OptionPfb)
            {
                var newY = allHight - button.GetComponent<UISprite>().height / 2;
                button.localPosition = new Vector3(0, newY, 0);
                allHight -= (button.GetComponent<UISprite>().height + 10);
                button.gameObject.SetActive(true);
            }

        }
        FR_Options.SetActive(true);
        // The returned list is the buttons field itself, so it empties when the next show call
        // runs.
        return buttons;
    }
}
