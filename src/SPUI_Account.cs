/*
 * Drives a result panel with win and lose frames, a score and new-record popup, and two
 * horizontally paged lists of heroes and items. Each list is filled by cloning an inactive
 * template "Item" child of its grid. SetHeros fills the hero cards and queues their progress-bar
 * animations. SetItems fills the item cards, then starts the coroutine that plays every queued
 * animation, so SetHeros must be called first for its bars to animate. The arrow buttons page the
 * scroll views through move, which shifts a SpringPanel target one panel width at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[SPUIPanel(PanelType.Top, UILayer.UIBottom)]
public class SPUI_Account : SPUI_Panel
{
    private GameObject BT_Hero_Left;
    private GameObject BT_Hero_Right;
    private GameObject BT_Item_Left;
    private GameObject BT_Item_Right;
    private UIGrid heroGrid;
    private GameObject heroObj;
    private UIGrid itemGrid;
    private GameObject itemObj;

    /// <summary>
    /// Looked up in InitializeSPUI and exposed through public getters; no click handlers are
    /// registered on them here.
    /// </summary>
    public GameObject BT_Close { get; private set; }
    public GameObject BT_GuessResult { get; private set; }


    /// <summary>
    /// Caches the arrow buttons, grids and scroll-view objects, and wires the four arrows to move.
    /// The record popup's OK button only hides the popup.
    /// </summary>
    protected override void InitializeSPUI()
    {
        this.BT_Hero_Left = this.GetbyPath("Anchor_Center/FR_Account/FR_Hero/BT_Left ");
        this.BT_Hero_Right = this.GetbyPath("Anchor_Center/FR_Account/FR_Hero/BT_Right");
        this.BT_Item_Right = this.GetbyPath("Anchor_Center/FR_Account/FR_Item/BT_Right");
        this.BT_Item_Left = this.GetbyPath("Anchor_Center/FR_Account/FR_Item/BT_Left ");

        this.RegisterUIButtonClick(this.BT_Hero_Left, this.HeroLeftMove);
        this.RegisterUIButtonClick(this.BT_Hero_Right, this.HeroRightMove);
        this.RegisterUIButtonClick(this.BT_Item_Left, this.ItemLeftMove);
        this.RegisterUIButtonClick(this.BT_Item_Right, this.ItemRightMove);
        this.BT_Close = this.GetbyPath("Anchor_Center/FR_Account/BT_OK");
        this.BT_GuessResult = this.GetbyPath("Anchor_Center/FR_Account/BT_GuessResult");


        heroGrid = this.GetbyPath("Anchor_Center/FR_Account/FR_Hero/SV_Hero/TB_Hero").GetComponent<UIGrid>();
        heroObj = this.GetbyPath("Anchor_Center/FR_Account/FR_Hero/SV_Hero");

        itemGrid = this.GetbyPath("Anchor_Center/FR_Account/FR_Item/SV_Item/GD_Item").GetComponent<UIGrid>();
        itemObj = this.GetbyPath("Anchor_Center/FR_Account/FR_Item/SV_Item");

        EFT_RBUT = GetbyPath("Anchor_Center/FR_Account/BT_GuessResult/T_UI_anniu_jiesuan_dubo");
        UIEventListener.Get(GetbyPath("Anchor_Center/Record/BT_OK")).onClick += CloseRecord;
    }

    public GameObject EFT_RBUT;

    public void SetRecordRank(int Rank)
    {
        GetbyPath("Anchor_Center/Record/Target/Rank/Label").GetComponent<UILabel>().text = Rank.ToString();
    }

    /// <summary>
    /// The record popup shows only on a win that raises the record, e.g. lastRec 10, nowRec 12, win
    /// true. Then the panel and score tweens are disabled and the score jumps to its tween end;
    /// otherwise the tweens stay enabled and the popup is hidden. Both record labels are written
    /// either way.
    /// </summary>
    public void UIAnimation(int lastRec,int nowRec,bool win)
    {
       var shouldPlayRecord = lastRec < nowRec && win;
       GetbyPath("Anchor_Center").GetComponent<UITweener>().enabled = !shouldPlayRecord;
       GetbyPath("Anchor_Center/Score/Label").GetComponent<UILabel>().text = nowRec.ToString();
       var SA = GetbyPath("Anchor_Center/Score").GetComponent<TweenPosition>();
       SA.enabled = !shouldPlayRecord;
       if (shouldPlayRecord)
       {
           SA.transform.localPosition = SA.to;
       }
       GetbyPath("Anchor_Center/Record").SetActive(shouldPlayRecord);
       GetbyPath("Anchor_Center/Record/Target/H/Label").GetComponent<UILabel>().text = lastRec.ToString();
       GetbyPath("Anchor_Center/Record/Target/Rec/Label").GetComponent<UILabel>().text = nowRec.ToString();


    }

    private void CloseRecord(GameObject sender)
    {
        GetbyPath("Anchor_Center/Record").SetActive(false);
    }

    private void SetScore(int score)
    {
       GetbyPath("Anchor_Center/Score/Label").GetComponent<UILabel>().text =score.ToString();
    }

    private void LeftMove(GameObject sender)
    {
        Transform gird = GetbyPath("Anchor_Center/FR_Account/FR_Hero/SV_Hero/TB_Hero").transform;
        int num = gird.childCount - 1;
        GameObject scroolView = GetbyPath("Anchor_Center/FR_Account/FR_Hero/SV_Hero");
        SpringPanel panel = scroolView.GetComponent<SpringPanel>();
        if (panel != null)
        {
            Vector3 now = panel.target;
            float cWidth = GetbyPath("Anchor_Center/FR_Account/FR_Hero/SV_Hero/TB_Hero").GetComponent<UIGrid>().cellWidth;
            Vector3 target = new Vector3(cWidth * 5, 0, 0);
            if ((now + now - target).x < -(cWidth * num - scroolView.GetComponent<UIPanel>().width))
            {
                panel.target = new Vector3(-(cWidth * num - scroolView.GetComponent<UIPanel>().width), 0, 0);
            }
            else
            {
                panel.target = now + now - target;
            }
            panel.enabled = true;
        }
    }

    /// <summary>
    /// Visible slots per list: more children than this shows the arrows, and at least this many
    /// enables dragging.
    /// </summary>
    private const byte headNum = 5;
    private const byte itemNum = 6;

    private void HeroLeftMove(GameObject sender)
    {
        move(heroGrid, heroObj, false);
    }

    private void HeroRightMove(GameObject sender)
    {
        move(heroGrid, heroObj, true);
    }

    private void ItemLeftMove(GameObject sender)
    {
        move(itemGrid, itemObj, false);
    }

    private void ItemRightMove(GameObject sender)
    {
        move(itemGrid, itemObj, true);
    }


    /// <summary>
    /// Pages the scroll view by one panel width. Right lowers the target x, clamped at
    /// −(cellWidth×itemCount − width); e.g. cellWidth 100, 10 items and width 500 give a floor of
    /// −500, so one press from 0 lands there and further presses stay. Left snaps to 0 within one
    /// width of it, else adds a width.
    /// </summary>
    private void move(UIGrid grid, GameObject panel, bool right)
    {
        // Subtracting 1 leaves out the inactive template, which sits under the grid alongside the
        // clones.
        int itemCount = grid.transform.childCount - 1;
        UIPanel pa = panel.GetComponent<UIPanel>();
        SpringPanel scroolPanel = panel.GetComponent<SpringPanel>();
        // Without a SpringPanel on the scroll view the press does nothing.
        if (scroolPanel != null)
        {
            Vector3 now = scroolPanel.target;
            float cWidth = grid.cellWidth;
            Vector3 target = new Vector3(pa.width, 0, 0);
            if (right)
            {
                if (now.x - pa.width < -(cWidth * itemCount - pa.width))
                {
                    scroolPanel.target = new Vector3(-(cWidth * itemCount - pa.width), 0, 0);
                }
                else
                {
                    scroolPanel.target = now - target;
                }
            }
            else
            {
                if (now.x > 0 - pa.width)
                {
                    scroolPanel.target = Vector3.zero;
                }
                else
                {
                    scroolPanel.target = now + target;
                }
            }
            // Enabling the SpringPanel starts its motion toward the new target.
            scroolPanel.enabled = true;
        }
    }

    /// <summary>
    /// Shows exactly one of the win and lose frames.
    /// </summary>
    public void FightWin(bool win = true)
    {
        GetbyPath("Anchor_Center/FR_Account/BG/FR_Win").SetActive(win);
        GetbyPath("Anchor_Center/FR_Account/BG/FR_Lose").SetActive(!win);
    }

    /// <summary>
    /// expBefore and expNow are progress values whose integer part counts levels; expNow above 1
    /// shows the level-up marker, and hp at or below 0 tints the icon mRed.
    /// </summary>
    public struct HeroDeiails
    {
        public string icon;
        public int level;
        public int exp;
        public float expBefore;
        public float expNow;

        public int hp;
    }

    /// <summary>
    /// rank is the sort key in SetItems, and id becomes the card's name; when isUp is false, the
    /// amount is recoloured and the SP_Des sprite is swapped.
    /// </summary>
    public struct ItemDeiails
    {
        public string icon;
        public int id;
        public int num;
        public int rank;

        public bool isUp;
    }


    /// <summary>
    /// A null list only hides the arrows and leaves scrolling as it was. Each hero clones the
    /// template, fills it, parents it under the grid and queues its bar animation, which does not
    /// start until SetItems runs.
    /// </summary>
    public void SetHeros(List<HeroDeiails> heads)
    {
        if (heads == null)
        {
            BT_Hero_Left.SetActive(false);
            BT_Hero_Right.SetActive(false);
            return;
        }
        GameObject headObj = GetbyPath("Anchor_Center/FR_Account/FR_Hero/SV_Hero/TB_Hero/Item");
        foreach (HeroDeiails head in heads)
        {
            GameObject Gb = Instantiate(headObj)as GameObject;
            SetLabelText(GetbyPath("LB_Exp",Gb), head.exp);
            SetLabelText(GetbyPath("LB_Level",Gb), head.level);
            GetbyPath("SP_Icon",Gb).GetComponent<UISprite>().spriteName = head.icon;
            if (head.hp <= 0)
            {
                GetbyPath("SP_Icon",Gb).GetComponent<UISprite>().color = mRed;
            }
            if (head.expNow > 1)
            {
                GetbyPath("SP_LevelUp",Gb).SetActive(true);
            }else
            {
                GetbyPath("SP_LevelUp",Gb).SetActive(false);
            }
            Gb.SetActive(true);
            Gb.transform.parent = headObj.transform.parent;
            NormalizeTransform(Gb);
            PlayLevelUpAnim(GetbyPath("ProgressBar", Gb).GetComponent<UIProgressBar>(), head.expBefore, head.expNow);
        }

        GameObject obj = GetbyPath("Anchor_Center/FR_Account/FR_Hero/SV_Hero/TB_Hero");
        GameObject obj1 = GetbyPath("Anchor_Center/FR_Account/FR_Hero/SV_Hero");
        obj.GetComponent<UIGrid>().enabled = true;
        obj.GetComponent<UIGrid>().repositionNow = true;
        bool canMove = false;
        bool canScroll = false;
        // Counts every clone already under the grid, not just this call's; e.g. 5 heroes give 6
        // children, so the arrows stay hidden while dragging is enabled.
        canMove = obj.transform.childCount - 1 > headNum;
        canScroll = obj.transform.childCount - 1 >= headNum;
        BT_Hero_Left.SetActive(canMove);
        BT_Hero_Right.SetActive(canMove);
        obj1.GetComponent<UIScrollView>().enabled = canScroll;
    }

    /// <summary>
    /// Sorts the caller's list in place by ascending rank, clones one card per item and returns the
    /// clones in that order. Both the null path and the normal path start the bar coroutine.
    /// </summary>
    public List<GameObject> SetItems(List<ItemDeiails> goods)
    {
        List<GameObject> itemobj = new List<GameObject>();
        if (goods == null)
        {
            BT_Item_Left.SetActive(false);
            BT_Item_Right.SetActive(false);
            StartCoroutine(PlayExpAddingAnimaiton());
            return itemobj;
        }
        goods.Sort((A, B) =>
        {
            return A.rank.CompareTo(B.rank);
        });
        GameObject itemObj = GetbyPath("Anchor_Center/FR_Account/FR_Item/SV_Item/GD_Item/Item");
        foreach (ItemDeiails item in goods)
        {
            GameObject Gb = Instantiate(itemObj)as GameObject;
            SetLabelText(GetbyPath("LB_Amount",Gb), item.num);
            SetSprite(GetbyPath("SP_Icon",Gb), item.icon);
            if(!item.isUp)
            {
                GetbyPath("LB_Amount",Gb).GetComponent<UILabel>().color = 
                    new Color32(251,92,54,255);
                GetbyPath("SP_Des",Gb).GetComponent<UISprite>().spriteName = "hong_jiantou";
            }
            Gb.name = item.id.ToString();
            Gb.SetActive(true);
            Gb.transform.parent = itemObj.transform.parent;
            NormalizeTransform(Gb);
            itemobj.Add(Gb);
        }

        GameObject obj = GetbyPath("Anchor_Center/FR_Account/FR_Item/SV_Item/GD_Item");
        GameObject obj1 = GetbyPath("Anchor_Center/FR_Account/FR_Item/SV_Item");
        bool canMove = false;
        bool canScroll = false;
        // With itemNum 6, seven items show the arrows, while six allow dragging only.
        canMove = obj.transform.childCount - 1 > itemNum;
        canScroll = obj.transform.childCount - 1 >= itemNum;

        BT_Item_Left.SetActive(canMove);
        BT_Item_Right.SetActive(canMove);

        StartCoroutine(PlayExpAddingAnimaiton());

        obj1.GetComponent<UIScrollView>().enabled = canScroll;

        return itemobj;
    }

    /// <summary>
    /// si is the value currently being shown, in the same level units as before and now.
    /// </summary>
    class progressAnimation
    {        
        public UIProgressBar bar;
        public float before = 0;
        public float now = 0;
        public float si = 0;
    }

    /// <summary>
    /// A decrease is ignored rather than animated backwards; equal values are queued but finish on
    /// the first frame.
    /// </summary>
    private void PlayLevelUpAnim(UIProgressBar bar, float before, float now)
    {
        if (now < before)
        {
            return;
        }
        progressAnimation p = new progressAnimation();
        p.bar = bar;
        p.before = before;
        p.now = now;
        progressAnimationList.Add(p);
    }

    List<progressAnimation> progressAnimationList = new List<progressAnimation>();

    /// <summary>
    /// Resets every queued bar to its start value. Each frame it then advances si by one unit per
    /// second and shows only the fractional part, so passing a whole unit wraps the bar to empty.
    /// E.g. 0.4 to 1.7 fills in 0.6 s, wraps, and stops near 0.7 after about 1.3 s. It ends when
    /// every bar reaches its target, then clears the queue.
    /// </summary>
    IEnumerator PlayExpAddingAnimaiton()
    {
        bool isplay = true;
        foreach (progressAnimation item in progressAnimationList)
        {
            item.bar.value=item.before;
            item.si = item.before;
        }
        while (isplay)
        {       
            isplay = false;
            foreach (progressAnimation item in progressAnimationList)
            {
                if (item.si >= item.now)
                {
                  
                    continue;
                }
                isplay = true;
                item.si += Time.deltaTime * 1;
                // si is not clamped, so the last step can pass now by up to one frame's deltaTime.
                item.bar.value = item.si - Mathf.FloorToInt(item.si);
               
            }
            yield return 0;
        }
        progressAnimationList.Clear();
    }

    /// <summary>
    /// Tint for the icons of heroes whose hp is at or below 0.
    /// </summary>
    Color mRed = new Color32(255,142,142,255);
}
