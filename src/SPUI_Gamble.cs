/*
 * Drives a betting panel where heroes on two sides show their stakes, totals and expected or
 * settled winnings, and where the player picks a side and an amount. InitializeSPUI must run
 * first: it resolves every widget by path and takes the first child of each side grid as the
 * player's own row, with the left one also used as the template for cloned hero rows.
 * SetGambleInfo sets the mode flag that SetItemVal reads when it fills a row, so rows filled
 * before it is called keep the previous mode's wording. SetHero fills both grids from a list and
 * caches clones by hero id, so repeated calls update rows in place. The amount slider and its two
 * step buttons share PourCost and MaxMoney, and changeByHand keeps the slider callback from
 * overwriting a stepped amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class SPUI_Gamble : SPUI_Panel
{
    /// <summary>
    /// Amount currently chosen on the slider, kept between 0 and MaxMoney by the step buttons;
    /// ShowAmountSlider resets it to 0 each time the slider opens.
    /// </summary>
    public int PourCost;

    private UILabel LB_Title;

    private GameObject EFT_Win;
    private GameObject FR_Center;

    private Transform GD_Left;
    private Transform GD_Right;

    private Transform Player_Left;
    private Transform Player_Right;

    private GameObject FR_Slider;
    private UISlider SL_Money;
    private GameObject BT_SliderClose;
    private UILabel LB_SliderNum;

    private UILabel LB_TotalMoneyRight;
    private UILabel LB_TotalMoneyLeft;
    private GameObject BT_SliderLeft;
    private GameObject BT_SliderRight;
    private GameObject AR_Left;
    private GameObject AR_Right;
    /// <summary>
    /// True after SetGambleInfo switches the panel to the settled view; SetItemVal then shows a
    /// different caption and puts a plus before positive winnings.
    /// </summary>
    private bool ACCOUNT = false;

    /// <summary>
    /// Cloned row for each hero id, kept across SetHero calls so an id seen before reuses its row
    /// instead of cloning again; nothing in this class removes entries.
    /// </summary>
    Dictionary<int, GameObject> itemObj = new Dictionary<int, GameObject>();

    public GameObject BT_Close { get; private set; }

    public GameObject BT_Fight { get; private set; }

    public GameObject BT_Left { get; private set; }

    public GameObject BT_Right { get; private set; }

    public GameObject BT_SliderOK { get; private set; }

    /// <summary>
    /// Every lookup uses a fixed hierarchy path, so renaming a child in the prefab breaks the
    /// matching field. The slider parts are found relative to FR_Slider and the grids relative to
    /// FR_Center.
    /// </summary>
    protected override void InitializeSPUI()
    {
        this.BT_Close = base.GetbyPath("Anchor_Center/BT_Close");
        this.BT_Fight = base.GetbyPath("Anchor_Center/BT_Fight");
        this.BT_Left = base.GetbyPath("Anchor_Center/BT_YesPour");
        this.BT_Right = base.GetbyPath("Anchor_Center/BT_NoPour");
        this.EFT_Win = base.GetbyPath("Anchor_Center/FR_Center/T_jingcai_winx");
        this.LB_Title = base.GetbyPath("Anchor_Center/LB_Content").GetComponent<UILabel>();
        this.FR_Slider = base.GetbyPath("Anchor_Center/PourMessage");
        this.BT_SliderClose = base.GetbyPath("TW/BT_Close", this.FR_Slider);
        this.BT_SliderOK = base.GetbyPath("TW/BT_OK", this.FR_Slider);
        this.BT_SliderLeft = base.GetbyPath("TW/BT_Left", this.FR_Slider);
        this.BT_SliderRight = base.GetbyPath("TW/BT_Right", this.FR_Slider);
        this.SL_Money = base.GetbyPath("TW/Slider", this.FR_Slider).GetComponent<UISlider>();
        this.LB_SliderNum = base.GetbyPath("TW/LB_Count", this.FR_Slider).GetComponent<UILabel>();

        this.FR_Center = base.GetbyPath("Anchor_Center/FR_Center");
        this.GD_Left = base.GetbyPath("HeroPourInfo_L/GD", FR_Center).transform;
        this.GD_Right = base.GetbyPath("HeroPourInfo_R/GD", FR_Center).transform;
        this.LB_TotalMoneyLeft = base.GetbyPath("Anchor_Center/LB_TotalMoneyL").GetComponent<UILabel>();
        this.LB_TotalMoneyRight = base.GetbyPath("Anchor_Center/LB_TotalMoneyR").GetComponent<UILabel>();
        AR_Left = base.GetbyPath("Anchor_Center/FR_Center/A1");
        AR_Right = base.GetbyPath("Anchor_Center/FR_Center/A2");
        // The first child of each grid is the player's own row. It stays in the grid and is filled
        // by SetPlayer, and Player_Left is also the template for new hero rows.
        this.Player_Left = GD_Left.GetChild(0);
        this.Player_Right = GD_Right.GetChild(0);
        EventDelegate.Add(this.SL_Money.onChange, new EventDelegate.Callback(this.SliderValueChange));
        // Both step buttons share one handler, which tells them apart by the clicked object.
        UIEventListener.Get(this.BT_SliderLeft).onClick += new UIEventListener.VoidDelegate(this.GameMoveAmount);
        UIEventListener.Get(this.BT_SliderRight).onClick += new UIEventListener.VoidDelegate(this.GameMoveAmount);
        UIEventListener.Get(this.BT_SliderClose).onClick += new UIEventListener.VoidDelegate(this.CloseSlider);
    }
    public class HeroItem
    {
        public string name;
        public string icon;
        public int id;
        public int lv;
        public int side;
        public int allMoney;
        public int pourMoney;
        public int willGetMoney;
    }
    /// <summary>
    /// Sums each side's stakes, fills or creates a row for every hero, and fills the player's row
    /// from the entry whose id is -1. Side 1 counts as left and any other side as right. Example:
    /// stakes 100 and 50 on side 1 plus 30 on side 0 give a left total of 150 and a right total of
    /// 30.
    /// </summary>
    public void SetHero(List<SPUI_Gamble.HeroItem> allHero)
    {
        int totalLeft = 0;
        int totalRight = 0;
        bool isSetPlayer = false;
        foreach (var item in allHero)
        {
            if (item.side == 1)
            {
                totalLeft += item.pourMoney;
            }
            else
            {
                totalRight += item.pourMoney;
            }
            // An id of -1 marks the player's own entry, which goes into the fixed first row rather
            // than a clone; if several entries carry -1, the last one processed is what remains
            // shown.
            if (item.id != -1)
            {
                GameObject obj;
                if (itemObj.ContainsKey(item.id))
                {
                    obj = itemObj[item.id];
                }
                else
                {
                    // New rows are cloned from the left player row whatever their side, then
                    // parented to the grid of their side before NormalizeTransform runs on them.
                    obj = GameObject.Instantiate(Player_Left.gameObject) as GameObject;
                    itemObj[item.id] = obj;
                    if (item.side == 1)
                    {
                        obj.transform.parent = GD_Left;
                    }
                    else
                    {
                        obj.transform.parent = GD_Right;
                    }
                    NormalizeTransform(obj);
                }
                SetItemVal(obj, item);
            }
            else
            {
                isSetPlayer = true;
                // resetGrid is false here because RestGrid runs once after the whole list.
                SetPlayer(item, false);
            }
        }
        LB_TotalMoneyRight.text = totalRight.ToString();
        LB_TotalMoneyLeft.text = totalLeft.ToString();

        // AR_Right shows when the left grid has more than two active children, and AR_Left when
        // the right grid does. The count includes the player row when it is active, so the player
        // row plus two hero rows is enough to show an arrow.
        AR_Right.SetActive(GetActiveIChildrenCount(GD_Left)>2);
        AR_Left.SetActive(GetActiveIChildrenCount(GD_Right)>2);

        // Without a player entry, both player rows are hidden and the side buttons go back to
        // their neutral state through SetPlayerSide(-1).
        if (!isSetPlayer)
            SetPlayer(null, false);
        RestGrid();
    }
    /// <summary>
    /// Side 1 shows only the left player row and side 0 only the right one. Any other side hides
    /// both first, but the right row is still filled, and SetItemVal then activates it.
    /// </summary>
    private void SetPlayer(SPUI_Gamble.HeroItem player, bool resetGrid = true)
    {
        if (player == null)
        {
            Player_Left.gameObject.SetActive(false);
            Player_Right.gameObject.SetActive(false);
            this.SetPlayerSide(-1);
        }
        else
        {
            Player_Left.gameObject.SetActive(player.side == 1);
            Player_Right.gameObject.SetActive(player.side == 0);
            GameObject t;
            if (player.side == 1)
                t = Player_Left.gameObject;
            else
                t= Player_Right.gameObject;

            SetItemVal(t, player);
            this.SetPlayerSide(player.side);
        }
        if (resetGrid)
        {
            RestGrid();
        }
    }
    /// <summary>
    /// Writes a HeroItem into a row by child name, so each row needs LB_Name, LB_TotalMoney,
    /// LB_PourMoney, inf_Gold/ExpectEarnLb, LB_ExpectEarn, SP_HeroHead and LB_Level. The row is
    /// activated at the end, even if it was hidden before.
    /// </summary>
    private void SetItemVal(GameObject obj, SPUI_Gamble.HeroItem data)
    {
        obj.transform.FindChild("LB_Name").GetComponent<UILabel>().text = data.name;
        obj.transform.FindChild("LB_TotalMoney").GetComponent<UILabel>().text = data.allMoney.ToString();
        obj.transform.FindChild("LB_PourMoney").GetComponent<UILabel>().text = data.pourMoney.ToString();
        // Before settlement the row shows expected winnings under one caption. After settlement it
        // shows the result under another caption, with a plus for gains: 25 shows as +25, while 0
        // and -25 show as written.
        if (!ACCOUNT)
        {
            obj.transform.FindChild("inf_Gold/ExpectEarnLb").GetComponent<UILabel>().text = Language.Instance.GetWord(1001206);
            obj.transform.FindChild("LB_ExpectEarn").GetComponent<UILabel>().text = data.willGetMoney.ToString();
        }
        else
        {
            obj.transform.FindChild("inf_Gold/ExpectEarnLb").GetComponent<UILabel>().text = Language.Instance.GetWord(1001215);
            if (data.willGetMoney > 0)
            {
                obj.transform.FindChild("LB_ExpectEarn").GetComponent<UILabel>().text = "+" + data.willGetMoney.ToString();
            }
            else
            {
                obj.transform.FindChild("LB_ExpectEarn").GetComponent<UILabel>().text = data.willGetMoney.ToString();
            }
        }
        UISprite heroHead = obj.transform.FindChild("SP_HeroHead").GetComponent<UISprite>();
        heroHead.spriteName = data.icon;
        // The player's entry (id -1) hides the level label and uses a 58 by 58 head; hero rows
        // show the level and use an 80 by 79 head.
        if (data.id == -1)
        {
            obj.transform.FindChild("LB_Level").gameObject.SetActive(false);
            heroHead.width = 58;
            heroHead.height = 58;
        }
        else
        {
            obj.transform.FindChild("LB_Level").gameObject.SetActive(true);
            obj.transform.FindChild("LB_Level").GetComponent<UILabel>().text = data.lv.ToString();
            heroHead.width = 80;
            heroHead.height = 79;
        }
        obj.SetActive(true);
    }
    /// <summary>
    /// Setting repositionNow makes each UIGrid lay out its children again, which is needed after
    /// rows are added, shown or hidden.
    /// </summary>
    private void RestGrid()
    {
        this.GD_Left.GetComponent<UIGrid>().repositionNow = true;
        this.GD_Right.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// In settled mode the side buttons and the fight button are hidden and the win effect moves
    /// over the winner. winSide 1 places it at x -130, any other non-negative value places it at x
    /// 130, and y and z stay as they are. A negative winSide leaves the effect untouched. In
    /// betting mode only the side buttons are updated.
    /// </summary>
    public void SetGambleInfo(bool isAccount, string title, int palyerSide, int winSide)
    {
        this.ACCOUNT = isAccount;
        BT_Left.SetActive(!isAccount);
        BT_Right.SetActive(!isAccount);
        LB_Title.text = title;
        BT_Fight.SetActive(!isAccount);

        if (!isAccount)
        {
            this.SetPlayerSide(palyerSide);
        }
        else
        {
            if (winSide >= 0)
            {
                if (winSide == 1)
                {
                    EFT_Win.transform.localPosition = new Vector3(-130, EFT_Win.transform.localPosition.y, EFT_Win.transform.localPosition.z);
                }
                else
                {
                    EFT_Win.transform.localPosition = new Vector3(130, EFT_Win.transform.localPosition.y, EFT_Win.transform.localPosition.z);
                }
                EFT_Win.SetActive(true);
            }
        }

    }
    /// <summary>
    /// The chosen side's button gets state 2 and the other button state 3, so side 1 gives left 2
    /// and right 3, and side 0 gives left 3 and right 2. Any other value, such as -1, sets both to
    /// state 1.
    /// </summary>
    private void SetPlayerSide(int palyerSide)
    {
        if (palyerSide == 1)
        {
            this.ChangeBtnInfo(this.BT_Left, 2);
            this.ChangeBtnInfo(this.BT_Right, 3);
        }
        else if (palyerSide == 0)
        {
            this.ChangeBtnInfo(this.BT_Left, 3);
            this.ChangeBtnInfo(this.BT_Right, 2);
        }
        else
        {
            this.ChangeBtnInfo(this.BT_Left, 1);
            this.ChangeBtnInfo(this.BT_Right, 1);
        }
    }
    /// <summary>
    /// States 1 and 2 keep the button clickable and white and differ only in label text. State 3
    /// disables the collider so clicks stop, blackens the sprite and uses the same text as state 1.
    /// Any other value changes nothing.
    /// </summary>
    public void ChangeBtnInfo(GameObject bt, byte state)
    {
        switch (state)
        {
            case 1:
                bt.GetComponent<BoxCollider>().enabled = true;
                bt.GetComponent<UISprite>().color = Color.white;
                bt.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Instance.GetWord(1001202);
                break;
            case 2:
                bt.GetComponent<BoxCollider>().enabled = true;
                bt.GetComponent<UISprite>().color = Color.white;
                bt.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Instance.GetWord(1001203);
                break;
            case 3:
                bt.GetComponent<BoxCollider>().enabled = false;
                bt.GetComponent<UISprite>().color = Color.black;
                bt.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Instance.GetWord(1001202);
                break;
        }
    }

    /// <summary>
    /// Opening sets the maximum and resets the amount and slider to zero. Closing only hides the
    /// frame and leaves PourCost and MaxMoney as they were.
    /// </summary>
    public void ShowAmountSlider(bool show, int max = 0)
    {
        if (show)
        {
            this.MaxMoney = max;
            this.PourCost = 0;
            // The label shows the amount inside an NGUI colour tag followed by /max; for example,
            // 0/500 with the 0 coloured.
            this.LB_SliderNum.text = "[DCA200]" + this.PourCost + "[-]/" + this.MaxMoney;
            this.SL_Money.value = 0f;
        }
        this.FR_Slider.SetActive(show);
    }

    /// <summary>
    /// Turns the slider fraction into an amount by truncation, so a value of 0.37 with MaxMoney 500
    /// gives 185. It returns early while a step button sets the value. Without that guard,
    /// recomputing from the float fraction could truncate one below the stepped amount.
    /// </summary>
    private void SliderValueChange()
    {
        if (this.changeByHand)
        {
            return;
        }
        this.PourCost = (int)(this.SL_Money.value * (float)this.MaxMoney);
        this.LB_SliderNum.text = "[DCA200]" + this.PourCost + "[-]/" + this.MaxMoney;
    }
    private bool changeByHand = false;
    private int MaxMoney;

    /// <summary>
    /// Steps the amount by one. The left button decrements but not below 0, and any other sender
    /// increments but not above MaxMoney. The slider and label are then synced to the new amount.
    /// </summary>
    private void GameMoveAmount(GameObject go)
    {
        if (go == this.BT_SliderLeft)
        {
            if (this.PourCost > 0)
            {
                // Raised around the slider assignment so that SliderValueChange ignores the
                // onChange event it triggers.
                this.changeByHand = true;
                this.PourCost--;
                this.SL_Money.value = (float)this.PourCost / (float)this.MaxMoney;
                this.LB_SliderNum.text = "[DCA200]" + this.PourCost + "[-]/" + this.MaxMoney;
                this.changeByHand = false;
            }
        }
        else if (this.PourCost < this.MaxMoney)
        {
            this.changeByHand = true;
            this.PourCost++;
            this.SL_Money.value = (float)this.PourCost / (float)this.MaxMoney;
            this.LB_SliderNum.text = "[DCA200]" + this.PourCost + "[-]/" + this.MaxMoney;
            this.changeByHand = false;
        }
    }

    private void CloseSlider(GameObject go)
    {
        this.ShowAmountSlider(false, 0);
    }

    /// <summary>
    /// Counts direct children that are active in the hierarchy. If root itself is inactive, no
    /// child counts and the result is 0.
    /// </summary>
    public int GetActiveIChildrenCount(Transform root)
    {
        int count = 0;
        foreach (Transform item in root)
        {
            if (item.gameObject.activeInHierarchy)
            {
                count++;
            }
        }
        return count;
    }
}
