/*
 * Drives a wave selection panel with two views, Start and Over. SetState fills the Start view from
 * a list of BTState, styling each button in DicID by its state code and wiring clicks to ClickBT,
 * which moves the shared SP_Secleted marker and replays its tweens. SetAfterState styles the Over
 * view through DicIDAfter, SetItems clones a template row per reward, and SetCountDown runs a
 * per-second timer coroutine. InitializeSPUI must run first, since every other method reads the
 * objects it looks up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SPUI_Wave : SPUI_Panel
{
    /// <summary>
    /// One marker object shared by both views; SetStartChoose reparents it under whichever button
    /// is current.
    /// </summary>
    private GameObject SP_Secleted;
    private GameObject BT_Item_Left;
    private GameObject BT_Item_Right;
    private UILabel LB_Time;
    /// <summary>
    /// Button currently chosen on the Start view; ClickBT restores it to the unselected look before
    /// marking the new sender.
    /// </summary>
    private GameObject secletedBt;
    public UILabel LB_Result { get; private set; }
    public GameObject BT_Close { get; private set; }
    /// <summary>
    /// Maps a location id to its Start-view button; SetState indexes it with each BTState.id, so an
    /// id outside the three keys set in InitializeSPUI throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, GameObject> DicID = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> DicIDAfter = new Dictionary<int, GameObject>();
    /// <summary>
    /// Visible slot count that SetItems compares against to decide whether the arrows and scrolling
    /// are enabled.
    /// </summary>
    private byte itemNum = 6;
    protected override void InitializeSPUI()
    {
        LB_Result = GetbyPath("Anchor_Center/Over/BG/L").GetComponent<UILabel>();
        BT_Item_Right = GetbyPath("Anchor_Center/Over/BT_Right");
        BT_Item_Left = GetbyPath("Anchor_Center/Over/BT_Left");
        
        LB_Time = GetbyPath("Anchor_Center/Start/BG/LB_Time").GetComponent<UILabel>();

        DicID[3000001] = GetbyPath("Anchor_Center/Start/BTS/BT_Farm");
        DicID[3000006] = GetbyPath("Anchor_Center/Start/BTS/BT_Prison");
        DicID[3000011] = GetbyPath("Anchor_Center/Start/BTS/BT_Town");

        DicIDAfter[3000001] = GetbyPath("Anchor_Center/Over/BTS/BT_Farm");
        DicIDAfter[3000006] = GetbyPath("Anchor_Center/Over/BTS/BT_Prison");
        DicIDAfter[3000011] = GetbyPath("Anchor_Center/Over/BTS/BT_Town");

        SP_Secleted = GetbyPath("Anchor_Center/Choose");
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        // Both tweens start disabled so the marker does not animate until ClickBT resets and
        // enables them.
        SP_Secleted.GetComponent<TweenAlpha>().enabled = false;
        SP_Secleted.GetComponent<TweenScale>().enabled = false;        
    }

    /// <summary>
    /// Resets to the Start view and styles one button per entry; the i-th entry's name goes into
    /// the i-th child of NAMES, so the list must not have more entries than NAMES has children.
    /// </summary>
    public void SetState(List<BTState> states)
    {
        SP_Secleted.SetActive(false);
        GetbyPath("Anchor_Center/Over").SetActive(false);
        GetbyPath("Anchor_Center/Start").SetActive(true);
        int index = 0;
        Transform tNames =GetbyPath("Anchor_Center/Start/NAMES").transform;
        foreach (BTState state in states)
        {
            tNames.GetChild(index).GetComponent<UILabel>().text = state.name;
            index++;
            // Every button starts unclickable at 0.8 scale; only the unselected state-5 branch
            // re-enables its collider.
            DicID[state.id].GetComponent<BoxCollider>().enabled = false;
            DicID[state.id].transform.localScale = Vector3.one * 0.8f;
            // State 5 shows the icon: the selected entry gets full colour, 0.9 scale and the
            // marker, others a dimmed icon and a live collider. States 2 and 4 show a red or green
            // hand, and any other value shows the lock.
            if (state.state == 5)
            {
                DicID[state.id].GetComponent<UIWidget>().color = Color.white; ;
                DicID[state.id].transform.FindChild("Hand").gameObject.SetActive(false);
                DicID[state.id].transform.FindChild("Lock").gameObject.SetActive(false);
                DicID[state.id].transform.FindChild("Icon").gameObject.SetActive(true);
                if (state.selected)
                {
                    DicID[state.id].transform.FindChild("Icon").GetComponent<UIWidget>().color = Color.white;
                    DicID[state.id].transform.localScale = Vector3.one * 0.9f;
                    SetStartChoose(DicID[state.id].transform);
                    secletedBt = DicID[state.id];
                }
                else {

                    DicID[state.id].GetComponent<BoxCollider>().enabled = true;
                    // Alpha 128 of 255 draws the icon at about half opacity.
                    DicID[state.id].transform.FindChild("Icon").GetComponent<UIWidget>().color = new Color32(255, 255, 255, 128);
                }
            }
            else if (state.state == 2)
            {
                DicID[state.id].transform.FindChild("Hand").gameObject.SetActive(true);
                DicID[state.id].transform.FindChild("Hand").GetComponent<UISprite>().spriteName = "redHand";
                DicID[state.id].transform.FindChild("Lock").gameObject.SetActive(false);
                DicID[state.id].transform.FindChild("Icon").gameObject.SetActive(true);
                DicID[state.id].transform.FindChild("Icon").GetComponent<UIWidget>().color = new Color32(255, 255, 255,128);
                DicID[state.id].GetComponent<UIWidget>().color = new Color32(255, 178, 178,255);
            }
            else if (state.state == 4)
            {
                DicID[state.id].transform.FindChild("Hand").gameObject.SetActive(true);
                DicID[state.id].transform.FindChild("Hand").GetComponent<UISprite>().spriteName = "greenHand";
                DicID[state.id].transform.FindChild("Lock").gameObject.SetActive(false);
                DicID[state.id].transform.FindChild("Icon").gameObject.SetActive(true);
                DicID[state.id].transform.FindChild("Icon").GetComponent<UIWidget>().color = new Color32(255, 255, 255, 128);
                DicID[state.id].GetComponent<UIWidget>().color = new Color32(159, 255, 223, 255);
            }
            else
            {
                DicID[state.id].GetComponent<UIWidget>().color = Color.white;
                DicID[state.id].transform.FindChild("Hand").gameObject.SetActive(false);
                DicID[state.id].transform.FindChild("Lock").gameObject.SetActive(true);
                DicID[state.id].transform.FindChild("Icon").gameObject.SetActive(false);
                DicID[state.id].transform.FindChild("Lock").GetComponent<UIWidget>().color = new Color32(255, 255, 255, 128);
            }
            // Every button is wired to ClickBT, but only those with an enabled collider, here the
            // unselected state-5 ones, can be clicked.
            UIEventListener.Get(DicID[state.id]).onClick += ClickBT;
        }
    }
    /// <summary>
    /// Parents the marker to the given button at local offset (2, -27, 0) and unit scale, so it
    /// follows that button.
    /// </summary>
    private void SetStartChoose(Transform parent)
    {
        SP_Secleted.transform.parent = parent;
        SP_Secleted.transform.localScale = Vector3.one;
        SP_Secleted.transform.localPosition = new Vector3(2, -27, 0);
        SP_Secleted.SetActive(true);
        
    }
    /// <summary>
    /// Moves the selection: the previous button goes back to a dimmed icon, 0.8 scale and an
    /// enabled collider, and the sender takes the selected look with its collider off so it cannot
    /// be clicked again while chosen.
    /// </summary>
    private void ClickBT(GameObject sender)
    {
        if (secletedBt != null)
        {
            secletedBt.transform.FindChild("Icon").GetComponent<UIWidget>().color = new Color32(255, 255, 255,128);
            secletedBt.transform.localScale = Vector3.one * 0.8f;
            secletedBt.GetComponent<BoxCollider>().enabled = true;
        }
        sender.GetComponent<BoxCollider>().enabled = false;
        sender.transform.localScale = Vector3.one * 0.9f;
        sender.transform.FindChild("Icon").GetComponent<UIWidget>().color = Color.white;
        SetStartChoose(sender.transform);
        // Resetting before enabling makes both tweens replay from their start on each click.
        SP_Secleted.GetComponent<TweenAlpha>().ResetToBeginning();
        SP_Secleted.GetComponent<TweenAlpha>().enabled = true;
        SP_Secleted.GetComponent<TweenScale>().ResetToBeginning();
        SP_Secleted.GetComponent<TweenScale>().enabled = true;
        secletedBt = sender;
    }
    /// <summary>
    /// Applies the same state styling as SetState to the Over view, without collider, scale or
    /// click handling; a selected entry gets the marker and a visible icon before its state branch
    /// runs.
    /// </summary>
    public void SetAfterState(List<BTState> states)
    {
        GetbyPath("Anchor_Center/Over").SetActive(true);
        GetbyPath("Anchor_Center/Start").SetActive(false);
        int index = 0;
        Transform tNames = GetbyPath("Anchor_Center/Over/NAMES").transform;
        foreach (BTState state in states)
        {
            tNames.GetChild(index).GetComponent<UILabel>().text = state.name;
            index++;
            if (state.selected)
            {
                DicIDAfter[state.id].transform.FindChild("Lock").gameObject.SetActive(false);
                DicIDAfter[state.id].transform.FindChild("Icon").gameObject.SetActive(true);
                SetStartChoose(DicIDAfter[state.id].transform);
            }
            // For state 5 only unselected entries are dimmed; the selected one's icon keeps
            // whatever colour it already has.
            if (state.state == 5)
            {
                DicIDAfter[state.id].GetComponent<UIWidget>().color = Color.white;
                DicIDAfter[state.id].transform.FindChild("Hand").gameObject.SetActive(false);
                DicIDAfter[state.id].transform.FindChild("Lock").gameObject.SetActive(false);
                DicIDAfter[state.id].transform.FindChild("Icon").gameObject.SetActive(true);
                if (!state.selected)
                {
                    DicIDAfter[state.id].transform.FindChild("Icon").GetComponent<UIWidget>().color = new Color32(255, 255, 255, 128);
                }
            }
            else if (state.state == 2)
            {
                DicIDAfter[state.id].transform.FindChild("Hand").gameObject.SetActive(true);
                DicIDAfter[state.id].transform.FindChild("Hand").GetComponent<UISprite>().spriteName = "redHand";
                DicIDAfter[state.id].transform.FindChild("Lock").gameObject.SetActive(false);
                DicIDAfter[state.id].transform.FindChild("Icon").gameObject.SetActive(true);
                DicIDAfter[state.id].transform.FindChild("Icon").GetComponent<UIWidget>().color = new Color32(255, 255, 255, 128);
                DicIDAfter[state.id].GetComponent<UIWidget>().color = new Color32(255, 178, 178, 255);
            }
            else if (state.state == 4)
            {
                DicIDAfter[state.id].transform.FindChild("Hand").gameObject.SetActive(true);
                DicIDAfter[state.id].transform.FindChild("Hand").GetComponent<UISprite>().spriteName = "greenHand";
                DicIDAfter[state.id].transform.FindChild("Lock").gameObject.SetActive(false);
                DicIDAfter[state.id].transform.FindChild("Icon").gameObject.SetActive(true);
                DicIDAfter[state.id].transform.FindChild("Icon").GetComponent<UIWidget>().color = new Color32(255, 255, 255, 128);
                DicIDAfter[state.id].GetComponent<UIWidget>().color = new Color32(159, 255, 223, 255);
            }
            else
            {
                DicIDAfter[state.id].GetComponent<UIWidget>().color = Color.white;
                DicIDAfter[state.id].transform.FindChild("Hand").gameObject.SetActive(false);
                DicIDAfter[state.id].transform.FindChild("Lock").gameObject.SetActive(true);
                DicIDAfter[state.id].transform.FindChild("Icon").gameObject.SetActive(false);
                DicIDAfter[state.id].transform.FindChild("Lock").GetComponent<UIWidget>().color = new Color32(255, 255, 255, 128);
            }
        }
    }

    /// <summary>
    /// Clones the Item template once per reward in ascending rank order under the template's parent
    /// and returns the clones; a null list hides both arrows and returns an empty list.
    /// </summary>
    public List<GameObject> SetItems(List<Item> goods)
    {
        List<GameObject> listOBJ = new List<GameObject>();
        if (goods == null)
        {
            BT_Item_Left.SetActive(false);
            BT_Item_Right.SetActive(false);
            return listOBJ;
        }
        GameObject item = GetbyPath("Anchor_Center/Over/SV_Item/GD_Item/Item");

        // Sort reorders the caller's list in place.
        goods.Sort((A, B) => { return A.rank.CompareTo(B.rank); });
        foreach (Item good in goods)
        {
            GameObject obj = GameObject.Instantiate(item) as GameObject;
            obj.name = good.id.ToString();
            SetLabelText(GetbyPath("LB_Amount", obj), good.num);
            SetSprite(GetbyPath("SP_Icon", obj), good.icon);
            // isUp picks between two arrow sprites; when it is false the amount label is also
            // tinted (251, 92, 54).
            if (good.isUp)
            {
                GetbyPath("SP_Des", obj).GetComponent<UISprite>().spriteName = "huang_jiantou";
            }
            else
            {
                GetbyPath("SP_Des", obj).GetComponent<UISprite>().spriteName = "hong_jiantou";
            }
            if(!good.isUp)
                 GetbyPath("LB_Amount", obj).GetComponent<UILabel>().color = new Color32(251,92,54,255);
            obj.SetActive(true);
            obj.transform.parent = item.transform.parent;
            NormalizeTransform(obj);
            listOBJ.Add(obj);
        }
        GameObject GO_Item_Parnet = GetbyPath("Anchor_Center/Over/SV_Item/GD_Item");
        GameObject SV_Item = GetbyPath("Anchor_Center/Over/SV_Item");
        bool left = false;
        bool right = false;

        // childCount includes the template, hence the -1. With itemNum 6, seven items turn on
        // arrows and scrolling, exactly six turn on scrolling only, and five or fewer turn on
        // neither.
        left = GO_Item_Parnet.transform.childCount - 1 > itemNum;
        right = GO_Item_Parnet.transform.childCount - 1 >= itemNum;
        BT_Item_Left.SetActive(left);
        // Both arrows follow the stricter left test; right drives only the scroll view.
        BT_Item_Right.SetActive(left);
        SV_Item.GetComponent<UIScrollView>().enabled = right;
        
        return listOBJ;
    }
    /// <summary>
    /// Starts the countdown on this component; each call starts another coroutine writing to the
    /// same label.
    /// </summary>
    public void SetCountDown(int time)
    {
        StartCoroutine(CountTime(time));
    }
    /// <summary>
    /// The remainder is recomputed from real elapsed time rather than by counting ticks, so the
    /// shown value tracks wall-clock time: with time 10, after 3.4 s it is (int)6.6 = 6.
    /// </summary>
    IEnumerator CountTime(int time)
    {
        LB_Time.text = HelpUtil.FormatTime(time);
        float startTime = Time.realtimeSinceStartup;
        int restTIme = time;
        // The loop ends once the truncated remainder reaches 0 or below, and the label keeps that
        // last value.
        while (restTIme > 0)
        {
            restTIme = (int)(time - (Time.realtimeSinceStartup - startTime));
            LB_Time.text = HelpUtil.FormatTime(restTIme);
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Per-button input: id selects the button, state picks the style branch (5, 2, 4 or other),
    /// selected marks the current choice, and name fills the matching label.
    /// </summary>
    public struct BTState
    {
        public int id;
        public byte state;
        public bool selected;
        public string name;
    }
    /// <summary>
    /// Reward entry: rank sets the order, num fills the amount label, icon names the sprite, isUp
    /// picks the arrow, and id becomes the clone's object name.
    /// </summary>
    public struct Item
    {
        public int num;
        public bool isUp;
        public string icon;
        public int id;
        public int rank;
    }
}
