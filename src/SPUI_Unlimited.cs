/*
 * Drives a formation screen: a scrolling list of hero heads is built from hero data, and the
 * player fills formation slots by dragging heads from the list, swaps heroes between slots, or
 * clicks a placed head to take it out again. The list entries and the slots stay in step through
 * text labels: each slot's Hero/ID label holds the placed hero's ID, and each list entry's
 * SP_Select marker and Pos label record whether, and in which slot, that hero is placed. The
 * `buttons` map from hero ID to list entry ties the two sides together, so SetMercenaryHead has to
 * run before SetDefaultFormation, ClickFormation or any drop that looks up an ID. A shared
 * `isDraging` flag lets the press, drag and click handlers start or end the PressItem coroutine,
 * which moves the floating `Temp` preview and places the hero where the pointer is released. Other
 * public methods fill the two mode panels (a timed score panel and a resource-point panel), and
 * GetFormation reads the slots back as slot index to hero ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SPUI_Unlimited : SPUI_Panel
{
    /// <summary>
    /// Signature of OnDragOver, raised at the end of every PressItem run, whether or not a hero was
    /// placed.
    /// </summary>
    public delegate void GuanceDrag();

    private GameObject FR_Left_MainResType;

    private GameObject FR_Left_SecondaryResType;

    public Transform Temp;

    /// <summary>
    /// Formation slots, in formation order: a slot's index is the key used by SetDefaultFormation
    /// and GetFormation, and its name is what a list entry's Pos label stores. InitFivePos hooks
    /// these up during InitializeSPUI, so the list must already be filled in the scene by then.
    /// </summary>
    public List<GameObject> fivePos;

    /// <summary>
    /// Floating copy of a head that follows the pointer while a drag is in progress; every drop or
    /// drag-end path hides it again.
    /// </summary>
    private Transform selectSP;

    private UILabel LB_Title;

    private UILabel LB_Time;

    private UIGrid GD_Hero;

    private Camera uiCamera;

    private GameObject BT_Left;

    private GameObject BT_Right;

    private UILabel LB_Difficulty;

    public GameObject EFT_GBUT;

    /// <summary>
    /// Maps hero ID to its list entry. SetMercenaryHead adds to it and never clears it, so entries
    /// from earlier calls stay. A repeated ID replaces the earlier entry in the map while the
    /// earlier clone stays in the grid.
    /// </summary>
    private Dictionary<int, GameObject> buttons = new Dictionary<int, GameObject>();

    /// <summary>
    /// Reddish tint for heroes with no HP. PressItem uses it when it copies a head into a slot.
    /// </summary>
    private Color32 DeadColor = new Color32(255, 123, 123, 255);

    /// <summary>
    /// Formation button that is highlighted now, so the next ClickFormation can set its sprites
    /// back.
    /// </summary>
    private GameObject lastFormation;

    /// <summary>
    /// Written by the press, drag, click and drop handlers and polled every frame by PressItem;
    /// setting it to false ends the follow loop and triggers the placement check.
    /// </summary>
    private bool isDraging;

    /// <summary>
    /// Handle of the running CountDown, kept so SetInfo can stop it before it starts a new one.
    /// </summary>
    private Coroutine routine;

    /// <summary>
    /// Seconds left, counted down once per second by CountDown.
    /// </summary>
    private int _restTime;

    public GameObject BT_Close
    {
        get;
        private set;
    }

    public GameObject BT_Fight
    {
        get;
        private set;
    }

    public GameObject BT_Formation1
    {
        get;
        private set;
    }

    public GameObject BT_Formation2
    {
        get;
        private set;
    }

    public GameObject BT_Formation3
    {
        get;
        private set;
    }

    public GameObject BT_Rank
    {
        get;
        private set;
    }

    public GameObject BT_Reset
    {
        get;
        private set;
    }

    public GameObject BT_Guess
    {
        get;
        private set;
    }

    public GameObject Finger
    {
        get;
        private set;
    }

    public event SPUI_Unlimited.GuanceDrag OnDragOver;

    /// <summary>
    /// Looks up the scene objects by fixed paths under Anchor_Center and wires the arrow buttons
    /// and the slots. The timer sprite gets a language-specific name only for zh_CN ("safeTime_1")
    /// and zh_TW ("safeTime_2"); every other language keeps the sprite set in the scene.
    /// MakePixelPerfect then resizes it to match the chosen sprite.
    /// </summary>
    protected override void InitializeSPUI()
    {
        this.BT_Close = base.GetbyPath("Anchor_Center/BT_Close");
        this.BT_Fight = base.GetbyPath("Anchor_Center/BT_Fight");
        this.Finger = base.GetbyPath("Anchor_Center/Fig");
        this.GD_Hero = base.GetbyPath("Anchor_Center/FR_HeroList/SV_Hero/GD").GetComponent<UIGrid>();
        // The UI camera is used later to turn the pointer position into world positions for Temp
        // and into rays for the slot hit test.
        this.uiCamera = Globals.MUIManager.uicamera.cachedCamera;
        this.BT_Right = base.GetbyPath("Anchor_Center/FR_HeroList/BT_Right");
        this.BT_Left = base.GetbyPath("Anchor_Center/FR_HeroList/BT_Left");
        this.BT_Formation1 = base.GetbyPath("Anchor_Center/Formations/1");
        this.BT_Formation2 = base.GetbyPath("Anchor_Center/Formations/2");
        this.BT_Formation3 = base.GetbyPath("Anchor_Center/Formations/3");
        UIEventListener expr_D1 = UIEventListener.Get(this.BT_Left);
        expr_D1.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(expr_D1.onClick, new UIEventListener.VoidDelegate(this.LeftHeroHead));
        UIEventListener expr_F3 = UIEventListener.Get(this.BT_Right);
        expr_F3.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(expr_F3.onClick, new UIEventListener.VoidDelegate(this.RightHeroHead));
        UIEventListener expr_115 = UIEventListener.Get(this.BT_Right);
        expr_115.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(expr_115.onClick, new UIEventListener.VoidDelegate(this.RightHeroHead));
        this.InitFivePos();
        this.BT_Reset = base.GetbyPath("Anchor_Center/Unlimited/BT_Reset");
        this.LB_Time = base.GetbyPath("Anchor_Center/Unlimited/LB_Time").GetComponent<UILabel>();
        UISprite component = base.GetbyPath("Anchor_Center/Unlimited/BG/SP_Time").GetComponent<UISprite>();
        if (GameDefine.Language == ELanguage.zh_CN)
        {
            component.spriteName = "safeTime_1";
        }
        else
        {
            if (GameDefine.Language == ELanguage.zh_TW)
            {
                component.spriteName = "safeTime_2";
            }
        }
        component.MakePixelPerfect();
        this.BT_Guess = base.GetbyPath("Anchor_Center/Normal/BT_Guess");
        this.LB_Difficulty = base.GetbyPath("Anchor_Center/Normal/Title/LB_Difficulty").GetComponent<UILabel>();
        this.EFT_GBUT = base.GetbyPath("Anchor_Center/Normal/BT_Guess/T_UI_anniu_faqi_dubo ");
        this.FR_Left_MainResType = base.GetbyPath("Anchor_Center/Normal/MainResPoint");
        this.FR_Left_SecondaryResType = base.GetbyPath("Anchor_Center/Normal/SecondaryResPoint");
        this.BT_Rank = base.GetbyPath("Anchor_Center/Normal/SecondaryResPoint/1/BT_Rank");
    }

    /// <summary>
    /// Switches between the two mode panels: a flag of 1 shows the Unlimited panel and hides
    /// Normal, and any other value does the reverse.
    /// </summary>
    public void ShowUI(byte flag)
    {
        bool flag2 = flag == 1;
        base.GetbyPath("Anchor_Center/Unlimited").SetActive(flag2);
        base.GetbyPath("Anchor_Center/Normal").SetActive(!flag2);
    }

    /// <summary>
    /// Highlights the clicked formation button and then rebuilds every list entry's selection state
    /// from the slots. If the previous button was named "2", its number sprite goes back to
    /// "sz-x2", and a newly clicked "1" gets "sz-s1". Every list entry is first cleared (marker
    /// off, Pos "0"), then re-marked from the Hero/ID label of each slot. Any positive ID found in
    /// a slot must be a key of `buttons`.
    /// </summary>
    public void ClickFormation(GameObject go)
    {
        if (null != this.lastFormation)
        {
            this.lastFormation.GetComponent<UISprite>().spriteName = "wjh-d2";
            this.lastFormation.transform.FindChild("Num").GetComponent<UISprite>().spriteName = "sz-x" + this.lastFormation.name;
        }
        go.GetComponent<UISprite>().spriteName = "wjh-d1";
        go.transform.FindChild("Num").GetComponent<UISprite>().spriteName = "sz-s" + go.name;
        this.lastFormation = go;
        foreach (GameObject current in this.buttons.Values)
        {
            current.transform.FindChild("SP_Select").gameObject.SetActive(false);
            current.transform.FindChild("Pos").GetComponent<UILabel>().text = "0";
        }
        foreach (GameObject current2 in this.fivePos)
        {
            int key = int.Parse(current2.transform.FindChild("Hero/ID").GetComponent<UILabel>().text);
            if (key > 0)
            {
                this.buttons[key].transform.FindChild("Pos").GetComponent<UILabel>().text = current2.name;
                this.buttons[key].transform.FindChild("SP_Select").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scrolls the hero list back to its start by giving the SpringPanel a fixed target and
    /// enabling it, which animates the panel there.
    /// </summary>
    private void LeftHeroHead(GameObject go)
    {
        SpringPanel component = this.GD_Hero.transform.parent.GetComponent<SpringPanel>();
        component.target = new Vector3(42f, 2f, -10f);
        component.enabled = true;
    }

    /// <summary>
    /// Scrolls the hero list toward its end. The target x moves 94 units left for each child of the
    /// grid after the first. With 10 children, num is 9 and the target x is 696 - 846 = -150.
    /// </summary>
    private void RightHeroHead(GameObject go)
    {
        int num = go.transform.parent.FindChild("SV_Hero/GD").transform.childCount - 1;
        SpringPanel component = go.transform.parent.FindChild("SV_Hero").GetComponent<SpringPanel>();
        component.target = new Vector3((float)(696 + -94 * num), 2f, -10f);
        component.enabled = true;
    }

    /// <summary>
    /// Builds one list entry per hero by cloning the FightingItem template under the same grid,
    /// fills it from the data, hooks up its press, drag, drop and click handlers, and records it in
    /// `buttons` under the hero's ID. The grid is repositioned once after all clones are added. The
    /// scroll arrows appear only for more than 7 heroes. The returned dictionary is the `buttons`
    /// field itself.
    /// </summary>
    public Dictionary<int, GameObject> SetMercenaryHead(List<UIHeroHead> mercenaries)
    {
        this.Bubble(ref mercenaries);
        GameObject original = base.GetbyPath("Anchor_Center/FR_HeroList/SV_Hero/GD/FightingItem");
        foreach (UIHeroHead current in mercenaries)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
            gameObject.transform.parent = original.transform.parent;
            this.NormalizeTransform(gameObject);
            this.SetLabelText(base.GetbyPath("LB_Level", gameObject), current.level);
            this.SetLabelText(base.GetbyPath("txtName", gameObject), current.name);
            this.SetLabelText(base.GetbyPath("ID", gameObject), current.id.ToString());
            this.SetLabelText(base.GetbyPath("Pos", gameObject), "0");
            // A positive emotion time shows the emotion icon and starts a coroutine that hides it
            // after that many seconds.
            if (current.emoRestTime > 0)
            {
                GameObject gameObject2 = base.GetbyPath("SP_Emotion", gameObject);
                gameObject2.SetActive(true);
                base.GetbyPath("E", gameObject2).GetComponent<UISprite>().spriteName = current.emoIcon;
                base.StartCoroutine(this.HideEMO(gameObject2, current.emoRestTime));
            }
            UISprite component = base.GetbyPath("SP_Hero", gameObject).GetComponent<UISprite>();
            UISprite component2 = base.GetbyPath("SP_State", gameObject).GetComponent<UISprite>();
            // A hero at or below zero HP is tinted red; this colour is later copied into a slot by
            // SetDefaultFormation.
            if (current.hp <= 0f)
            {
                component.color = new Color32(255, 123, 123, 255);
            }
            else
            {
                component.color = Color.white;
            }
            string text = string.Empty;
            // Only the state codes 2, 4 and 8 have a status sprite; any other code, including
            // combined values, hides the status icon.
            if (current.state == 2)
            {
                text = "xunlian";
            }
            else
            {
                if (current.state == 4)
                {
                    text = "jiahao";
                }
                else
                {
                    if (current.state == 8)
                    {
                        text = "tansuo";
                    }
                }
            }
            if (!string.IsNullOrEmpty(text))
            {
                component2.gameObject.SetActive(true);
                component2.spriteName = text;
            }
            else
            {
                component2.gameObject.SetActive(false);
            }
            component.spriteName = current.icon;
            gameObject.name = current.id.ToString();
            // hp is passed to the progress bar as it is.
            gameObject.transform.FindChild("PG_HP").gameObject.GetComponent<UIProgressBar>().value = current.hp;
            gameObject.SetActive(true);
            UIEventListener expr_1F2 = UIEventListener.Get(gameObject);
            expr_1F2.onDrop = (UIEventListener.ObjectDelegate)Delegate.Combine(expr_1F2.onDrop, new UIEventListener.ObjectDelegate(this.DropListMer));
            UIEventListener expr_210 = UIEventListener.Get(gameObject);
            expr_210.onPress = (UIEventListener.BoolDelegate)Delegate.Combine(expr_210.onPress, new UIEventListener.BoolDelegate(this.PressMercenaryHead));
            UIEventListener expr_22E = UIEventListener.Get(gameObject);
            expr_22E.onDragStart = (UIEventListener.VoidDelegate)Delegate.Combine(expr_22E.onDragStart, new UIEventListener.VoidDelegate(this.StartDragHead));
            UIEventListener expr_24C = UIEventListener.Get(gameObject);
            expr_24C.onDragEnd = (UIEventListener.VoidDelegate)Delegate.Combine(expr_24C.onDragEnd, new UIEventListener.VoidDelegate(this.EndDragHead));
            UIEventListener expr_26A = UIEventListener.Get(gameObject);
            expr_26A.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(expr_26A.onClick, new UIEventListener.VoidDelegate(this.OnclickMercenaryHead));
            this.buttons[current.id] = gameObject;
            gameObject.SetActive(true);
        }
        original.transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
        bool active = mercenaries.Count > 7;
        this.BT_Left.SetActive(active);
        this.BT_Right.SetActive(active);
        return this.buttons;
    }

    /// <summary>
    /// Hides the emotion icon after restTime seconds; it is started once per head and is never
    /// stopped here.
    /// </summary>
    private IEnumerator HideEMO(GameObject go, int restTime)
    {
        yield return new WaitForSeconds((float)restTime);
        go.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Called when something is dropped on a list entry; `go` is the dropped object. Only a
    /// formation slot has a "Hero" child, so anything else only hides Temp. The slot's head colours
    /// are set back to white because DragHeadStart blackened them.
    /// </summary>
    private void DropListMer(GameObject sender, GameObject go)
    {
        Transform transform = go.transform.FindChild("Hero");
        if (transform != null)
        {
            // Dropping a slot's hero onto the list clears the slot only if the hero's list entry
            // is marked as selected. An ID without a list entry, such as "0", leaves the slot as it is.
            int key = int.Parse(transform.FindChild("ID").GetComponent<UILabel>().text);
            if (this.buttons.ContainsKey(key) && this.buttons[key].transform.FindChild("SP_Select").gameObject.activeInHierarchy)
            {
                transform.gameObject.SetActive(false);
                this.buttons[int.Parse(transform.FindChild("ID").GetComponent<UILabel>().text)].transform.FindChild("SP_Select").gameObject.SetActive(false);
            }
            go.transform.FindChild("Hero/SP_Hero").GetComponent<UISprite>().color = Color.white;
            go.transform.FindChild("Hero/SP_Level").GetComponent<UISprite>().color = Color.white;
        }
        this.Temp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clicking a head that is already placed takes it out: the slot whose name matches the entry's
    /// Pos label has its Hero hidden and the entry's marker cleared. Clicking an unplaced head does
    /// nothing. The slot's ID label is left as it was, and only the hidden Hero marks the slot as
    /// empty for GetFormation.
    /// </summary>
    private void OnclickMercenaryHead(GameObject sender)
    {
        GameObject gameObject = sender.transform.FindChild("SP_Select").gameObject;
        if (gameObject.activeInHierarchy)
        {
            // Clearing the flag also ends the follow loop of any PressItem that a press on this
            // head started.
            this.isDraging = false;
            string text = sender.transform.FindChild("Pos").GetComponent<UILabel>().text;
            using (List<GameObject>.Enumerator enumerator = this.fivePos.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    GameObject current = enumerator.Current;
                    if (current.name == text)
                    {
                        gameObject.SetActive(false);
                        current.transform.FindChild("Hero").gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A drag start launches PressItem only if no press has set the flag already, so one gesture
    /// does not start two coroutines.
    /// </summary>
    private void StartDragHead(GameObject sender)
    {
        if (!this.isDraging)
        {
            this.isDraging = true;
            base.StartCoroutine(this.PressItem(sender));
        }
    }

    private void EndDragHead(GameObject sender)
    {
        this.isDraging = false;
    }

    /// <summary>
    /// Press starts the drag coroutine; release clears the flag, which ends the coroutine's follow
    /// loop and makes it test where the pointer is.
    /// </summary>
    private void PressMercenaryHead(GameObject sender, bool press)
    {
        if (press)
        {
            this.isDraging = true;
            base.StartCoroutine(this.PressItem(sender));
        }
        else
        {
            this.isDraging = false;
        }
    }

    /// <summary>
    /// Coroutine that runs one drag from the list into a slot. It ends at once for a head that is
    /// already placed. After one frame it checks how the pointer moved and gives up when the ratio
    /// is below 0.2. For example, a move of 10 units right and 0 up gives 0 / -10 = 0, so the drag
    /// never starts and the scroll view stays enabled. While the button is held, it disables the
    /// scroll view, shows Temp with the head's data, and blackens the head. Temp then follows the
    /// pointer each frame until the flag is cleared.
    /// </summary>
    private IEnumerator PressItem(GameObject sender)
    {
        // Saves the head's colour so that a red dead tint survives the temporary blackening; the
        // level sprite is set back to white instead.
        Color32 temp = sender.transform.FindChild("SP_Hero").GetComponent<UISprite>().color;
        Vector3 startPos = Input.mousePosition;
        if (sender.transform.FindChild("SP_Select").gameObject.activeInHierarchy)
        {
            this.isDraging = false;
            yield break;
        }
        yield return null;
        Vector3 startPos2 = Input.mousePosition;
        if ((startPos2 - startPos).y / (startPos - startPos2).x < 0.2f)
        {
            this.isDraging = false;
            yield break;
        }
        if (Input.GetMouseButton(0))
        {
            this.GD_Hero.transform.parent.GetComponent<UIScrollView>().enabled = false;
            this.Temp.gameObject.SetActive(true);
            this.Temp.FindChild("LB_Level").GetComponent<UILabel>().text = sender.transform.FindChild("LB_Level").GetComponent<UILabel>().text;
            this.Temp.FindChild("SP_Hero").GetComponent<UISprite>().spriteName = sender.transform.FindChild("SP_Hero").GetComponent<UISprite>().spriteName;
            this.Temp.FindChild("txtName").GetComponent<UILabel>().text = sender.transform.FindChild("txtName").GetComponent<UILabel>().text;
            sender.transform.FindChild("SP_Hero").GetComponent<UISprite>().color = Color.black;
            sender.transform.FindChild("SP_Level").GetComponent<UISprite>().color = Color.black;
        }
        while (this.isDraging)
        {
            this.Temp.transform.position = this.uiCamera.ScreenToWorldPoint(Input.mousePosition);
            yield return 0;
        }
        if (!this.isDraging)
        {
            // On release, a ray is cast from the pointer through the UI camera. Only a collider
            // that belongs to one of the slots counts as a drop target.
            Ray ray = this.uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit raycastHit = default(RaycastHit);
            if (Physics.Raycast(ray, out raycastHit) && this.fivePos.Contains(raycastHit.collider.gameObject))
            {
                Transform pos = raycastHit.collider.transform.FindChild("Hero");
                // If the slot already shows a hero, that hero's list entry loses its marker; its
                // ID must be a key of `buttons`.
                if (pos.gameObject.activeInHierarchy)
                {
                    this.buttons[int.Parse(pos.FindChild("ID").GetComponent<UILabel>().text)].transform.FindChild("SP_Select").gameObject.SetActive(false);
                }
                pos.FindChild("LB_Level").GetComponent<UILabel>().text = sender.transform.FindChild("LB_Level").GetComponent<UILabel>().text;
                pos.FindChild("SP_Hero").GetComponent<UISprite>().spriteName = sender.transform.FindChild("SP_Hero").GetComponent<UISprite>().spriteName;
                if (sender.transform.FindChild("PG_HP").GetComponent<UIProgressBar>().value > 0f)
                {
                    pos.FindChild("SP_Hero").GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    pos.FindChild("SP_Hero").GetComponent<UISprite>().color = this.DeadColor;
                }
                pos.FindChild("SP_State").gameObject.SetActive(sender.transform.FindChild("SP_State").gameObject.activeInHierarchy);
                pos.FindChild("SP_State").GetComponent<UISprite>().spriteName = sender.transform.FindChild("SP_State").GetComponent<UISprite>().spriteName;
                pos.FindChild("txtName").GetComponent<UILabel>().text = sender.transform.FindChild("txtName").GetComponent<UILabel>().text;
                pos.FindChild("ID").GetComponent<UILabel>().text = sender.transform.FindChild("ID").GetComponent<UILabel>().text;
                // Marks this head as placed and records the slot name, which OnclickMercenaryHead
                // and ClickFormation later match against.
                sender.transform.FindChild("SP_Select").gameObject.SetActive(true);
                sender.transform.FindChild("Pos").GetComponent<UILabel>().text = raycastHit.collider.name;
                pos.gameObject.SetActive(true);
            }
            this.Temp.gameObject.SetActive(false);
        }
        // These steps run on every path past the first-frame checks, so the head's colours, the
        // scroll view and the OnDragOver notice are restored even when nothing was hit.
        sender.transform.FindChild("SP_Hero").GetComponent<UISprite>().color = temp;
        sender.transform.FindChild("SP_Level").GetComponent<UISprite>().color = Color.white;
        this.GD_Hero.transform.parent.GetComponent<UIScrollView>().enabled = true;
        if (this.OnDragOver != null)
        {
            this.OnDragOver();
        }
        yield break;
    }

    /// <summary>
    /// Sets up the slots from a saved team. Every slot is first emptied (ID "0", Hero hidden). Then
    /// each entry with a positive value copies the list entry with that hero ID into the slot whose
    /// index is the key. For example, {0: 12, 3: 0} fills slot 0 from hero 12 and leaves slot 3
    /// empty. Keys must be valid indices of `fivePos`, and positive values must be keys of
    /// `buttons`.
    /// </summary>
    public void SetDefaultFormation(Dictionary<int, int> team)
    {
        foreach (GameObject current in this.fivePos)
        {
            current.transform.FindChild("Hero/ID").GetComponent<UILabel>().text = "0";
            current.transform.FindChild("Hero").gameObject.SetActive(false);
        }
        using (Dictionary<int, int>.Enumerator enumerator = team.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, int> current2 = enumerator.Current;
                if (current2.Value > 0)
                {
                    Transform transform = this.fivePos[current2.Key].transform.FindChild("Hero");
                    GameObject gameObject = this.buttons[current2.Value];
                    transform.FindChild("LB_Level").GetComponent<UILabel>().text = gameObject.transform.FindChild("LB_Level").GetComponent<UILabel>().text;
                    transform.FindChild("SP_Hero").GetComponent<UISprite>().spriteName = gameObject.transform.FindChild("SP_Hero").GetComponent<UISprite>().spriteName;
                    transform.FindChild("SP_Hero").GetComponent<UISprite>().color = gameObject.transform.FindChild("SP_Hero").GetComponent<UISprite>().color;
                    transform.FindChild("txtName").GetComponent<UILabel>().text = gameObject.transform.FindChild("txtName").GetComponent<UILabel>().text;
                    transform.FindChild("SP_State").GetComponent<UISprite>().spriteName = gameObject.transform.FindChild("SP_State").GetComponent<UISprite>().spriteName;
                    transform.FindChild("SP_State").gameObject.SetActive(gameObject.transform.FindChild("SP_State").gameObject.activeInHierarchy);
                    transform.FindChild("ID").GetComponent<UILabel>().text = gameObject.transform.FindChild("ID").GetComponent<UILabel>().text;
                    gameObject.transform.FindChild("SP_Select").gameObject.SetActive(true);
                    gameObject.transform.FindChild("Pos").GetComponent<UILabel>().text = this.fivePos[current2.Key].name;
                    transform.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Each slot can be dragged and can take drops from another slot; these handlers run the swap
    /// path, separate from PressItem.
    /// </summary>
    private void InitFivePos()
    {
        foreach (GameObject current in this.fivePos)
        {
            UIEventListener expr_2A = UIEventListener.Get(current);
            expr_2A.onDrag = (UIEventListener.VectorDelegate)Delegate.Combine(expr_2A.onDrag, new UIEventListener.VectorDelegate(this.DragHead));
            UIEventListener expr_48 = UIEventListener.Get(current);
            expr_48.onDragStart = (UIEventListener.VoidDelegate)Delegate.Combine(expr_48.onDragStart, new UIEventListener.VoidDelegate(this.DragHeadStart));
            UIEventListener expr_66 = UIEventListener.Get(current);
            expr_66.onDrop = (UIEventListener.ObjectDelegate)Delegate.Combine(expr_66.onDrop, new UIEventListener.ObjectDelegate(this.DropHead));
            UIEventListener expr_84 = UIEventListener.Get(current);
            expr_84.onDragEnd = (UIEventListener.VoidDelegate)Delegate.Combine(expr_84.onDragEnd, new UIEventListener.VoidDelegate(this.DragHeadOut));
        }
    }

    /// <summary>
    /// Keeps Temp under the pointer while a slot is dragged; the drag delta is not used.
    /// </summary>
    private void DragHead(GameObject sender, Vector2 press)
    {
        this.Temp.position = this.uiCamera.ScreenToWorldPoint(Input.mousePosition);
    }

    /// <summary>
    /// Starts a drag out of a slot: Temp shows the slot's hero, and the slot's own sprites are
    /// blackened until DragHeadOut or a drop sets them back.
    /// </summary>
    private void DragHeadStart(GameObject sender)
    {
        this.Temp.gameObject.SetActive(true);
        this.Temp.FindChild("LB_Level").GetComponent<UILabel>().text = sender.transform.FindChild("Hero/LB_Level").GetComponent<UILabel>().text;
        this.Temp.FindChild("SP_Hero").GetComponent<UISprite>().spriteName = sender.transform.FindChild("Hero/SP_Hero").GetComponent<UISprite>().spriteName;
        this.Temp.FindChild("txtName").GetComponent<UILabel>().text = sender.transform.FindChild("Hero/txtName").GetComponent<UILabel>().text;
        sender.transform.FindChild("Hero/SP_Hero").GetComponent<UISprite>().color = Color.black;
        sender.transform.FindChild("Hero/SP_Level").GetComponent<UISprite>().color = Color.black;
    }

    /// <summary>
    /// Ends a slot drag: sets the dragged slot's colours back to white and hides Temp, whatever the
    /// drop result.
    /// </summary>
    private void DragHeadOut(GameObject sender)
    {
        sender.transform.FindChild("Hero/SP_Hero").GetComponent<UISprite>().color = Color.white;
        sender.transform.FindChild("Hero/SP_Level").GetComponent<UISprite>().color = Color.white;
        this.Temp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called on the slot that takes a drop; `go` is the dragged object. If `go` is another slot,
    /// the two Hero children trade parents and are re-centred, and each placed hero's list entry
    /// gets its new slot name in Pos. When an ID has no list entry, such as "0" for an empty slot,
    /// the Hero that carried it takes the other Hero's ID instead. Both IDs are read before either
    /// is changed.
    /// </summary>
    private void DropHead(GameObject sender, GameObject go)
    {
        if (this.fivePos.Contains(go))
        {
            Transform transform = sender.transform.FindChild("Hero");
            Transform transform2 = go.transform.FindChild("Hero");
            transform.parent = go.transform;
            transform2.parent = sender.transform;
            transform.transform.localPosition = Vector3.zero;
            transform2.transform.localPosition = Vector3.zero;
            string text = transform.FindChild("ID").GetComponent<UILabel>().text;
            string text2 = transform2.FindChild("ID").GetComponent<UILabel>().text;
            if (this.buttons.ContainsKey(int.Parse(text)))
            {
                this.buttons[int.Parse(text)].transform.FindChild("Pos").GetComponent<UILabel>().text = go.name;
            }
            else
            {
                transform.FindChild("ID").GetComponent<UILabel>().text = text2;
            }
            if (this.buttons.ContainsKey(int.Parse(text2)))
            {
                this.buttons[int.Parse(text2)].transform.FindChild("Pos").GetComponent<UILabel>().text = sender.name;
            }
            else
            {
                transform2.FindChild("ID").GetComponent<UILabel>().text = text;
            }
        }
        sender.transform.FindChild("Hero/SP_Hero").GetComponent<UISprite>().color = Color.white;
        sender.transform.FindChild("Hero/SP_Level").GetComponent<UISprite>().color = Color.white;
        this.Temp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes the four hero counts into the bottom bar as "X" followed by the number; a count of 3
    /// shows "X3".
    /// </summary>
    public void SetMercenaryState(int search, int train, int revocver, int dead)
    {
        base.GetbyPath("Anchor_Center/BottomInfo/tansuo/Label").GetComponent<UILabel>().text = string.Format("X{0}", search);
        base.GetbyPath("Anchor_Center/BottomInfo/xunlian/Label").GetComponent<UILabel>().text = string.Format("X{0}", train);
        base.GetbyPath("Anchor_Center/BottomInfo/yangshang/Label").GetComponent<UILabel>().text = string.Format("X{0}", revocver);
        base.GetbyPath("Anchor_Center/BottomInfo/pinsi/Label").GetComponent<UILabel>().text = string.Format("X{0}", dead);
    }

    /// <summary>
    /// Fills the given dictionary with slot index to hero ID for each slot whose Hero is active and
    /// whose ID is positive, after clearing it. Empty slots get no key. Each ID label must hold an
    /// integer, or int.Parse throws.
    /// </summary>
    public void GetFormation(ref Dictionary<int, int> battleTeam)
    {
        battleTeam.Clear();
        int num = 0;
        for (int i = 0; i < this.fivePos.Count; i++)
        {
            if (this.fivePos[i].transform.FindChild("Hero").gameObject.activeInHierarchy)
            {
                num = int.Parse(this.fivePos[i].transform.FindChild("Hero/ID").GetComponent<UILabel>().text);
                if (num > 0)
                {
                    battleTeam[i] = num;
                }
            }
        }
    }

    /// <summary>
    /// Same reading as the dictionary form, but into a fixed array of five, where an empty slot
    /// stays 0. Slot 2 holding hero 7 and the rest empty gives [0, 0, 7, 0, 0].
    /// </summary>
    public int[] GetFormation()
    {
        int[] array = new int[5];
        int num = 0;
        for (int i = 0; i < this.fivePos.Count; i++)
        {
            if (this.fivePos[i].transform.FindChild("Hero").gameObject.activeInHierarchy)
            {
                num = int.Parse(this.fivePos[i].transform.FindChild("Hero/ID").GetComponent<UILabel>().text);
                if (num > 0)
                {
                    array[i] = num;
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Shows the four score values and restarts the countdown. Any running countdown is stopped
    /// first so that two coroutines never decrement `_restTime` together. With zero or less time
    /// the label shows the formatted value once, no countdown starts, and the reset button is
    /// hidden.
    /// </summary>
    public void SetInfo(int current, int recent, int best, int next, int restTime)
    {
        base.GetbyPath("Anchor_Center/Unlimited/GD/Current/Val").GetComponent<UILabel>().text = current.ToString();
        base.GetbyPath("Anchor_Center/Unlimited/GD/Recent/Val").GetComponent<UILabel>().text = recent.ToString();
        base.GetbyPath("Anchor_Center/Unlimited/GD/Best/Val").GetComponent<UILabel>().text = best.ToString();
        base.GetbyPath("Anchor_Center/Unlimited/GD/Next/Val").GetComponent<UILabel>().text = next.ToString();
        if (this.routine != null)
        {
            base.StopCoroutine(this.routine);
        }
        this._restTime = restTime;
        this.LB_Time.text = HelpUtil.FormatTime(restTime);
        if (this._restTime > 0)
        {
            this.BT_Reset.SetActive(true);
            this.routine = base.StartCoroutine(this.CountDown());
        }
        else
        {
            this.BT_Reset.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the time label once per second while the time left is zero or more. Starting from
    /// 2 it shows 2, 1 and 0, then waits once more, drops to -1 and ends.
    /// </summary>
    private IEnumerator CountDown()
    {
        while (this._restTime >= 0)
        {
            this.LB_Time.text = HelpUtil.FormatTime(this._restTime);
            yield return new WaitForSeconds(1f);
            this._restTime--;
        }
        yield break;
    }

    /// <summary>
    /// Fills the ranking box. The top record (name and score) is written only when BestScore is
    /// positive. The player's own rank and score replace the LB3 labels, which are hidden, only
    /// when myBestScore is non-zero; otherwise the box keeps whatever the scene shows.
    /// </summary>
    public void SetRankInfo(int myBestScore, int myBestRank, int BestScore, string bestName)
    {
        Transform transform = this.transform.FindChild("Anchor_Center/Normal/SecondaryResPoint");
        if (BestScore > 0)
        {
            transform.FindChild("1/Line1/LB2/").GetComponent<UILabel>().text = bestName;
            transform.FindChild("1/Line2/LB2/").GetComponent<UILabel>().text = BestScore.ToString();
        }
        if (myBestScore != 0)
        {
            transform.FindChild("2/Line1/LB3/").gameObject.SetActive(false);
            transform.FindChild("2/Line2/LB3/").gameObject.SetActive(false);
            transform.FindChild("2/Line1/LB2/").GetComponent<UILabel>().text = myBestRank.ToString();
            transform.FindChild("2/Line2/LB2/").GetComponent<UILabel>().text = myBestScore.ToString();
        }
    }

    /// <summary>
    /// Fills the resource-point panel. The flag selects which of the two left frames is shown.
    /// Difficulty 1 to 3 picks a localized word for the title; any other value leaves the word
    /// empty, so the title ends in " · ". The localized label text has its literal "\n" sequences
    /// turned into real line breaks.
    /// </summary>
    public void SetBattleInfo(bool isMainResPoint, string name, int amounts, int dif, int totVal)
    {
        this.FR_Left_MainResType.SetActive(isMainResPoint);
        this.FR_Left_SecondaryResType.SetActive(!isMainResPoint);
        string word = string.Empty;
        switch (dif)
        {
            case 1:
                word = Language.Instance.GetWord(1000908);
                break;
            case 2:
                word = Language.Instance.GetWord(1000909);
                break;
            case 3:
                word = Language.Instance.GetWord(1000910);
                break;
        }
        base.GetbyPath("Anchor_Center/Normal/Title/LB_Name").GetComponent<UILabel>().text = name + " · " + word;
        base.GetbyPath("Anchor_Center/Normal/ResourseAmount/LB_Val").GetComponent<UILabel>().text = this.NumStr(amounts);
        string text = Language.Instance.GetWord(1000470);
        text = text.Replace("\\n", "\n");
        base.GetbyPath("Anchor_Center/Normal/ResourseAmount/LB_Name").GetComponent<UILabel>().text = text;
        base.GetbyPath("Anchor_Center/Normal/ResourseAmount/LB_Va_T").GetComponent<UILabel>().text = this.Stars(totVal);
        // Each of the three star objects is hidden and then shown again if its number is at most
        // dif. dif 2 shows stars 1 and 2, dif 0 or less shows none, and dif above 3 shows all
        // three.
        for (int i = 1; i <= 3; i++)
        {
            base.GetbyPath("Anchor_Center/Normal/Stars/" + i).SetActive(false);
            if (i <= dif)
            {
                base.GetbyPath("Anchor_Center/Normal/Stars/" + i).SetActive(true);
            }
        }
        this.LB_Difficulty.enabled = true;
    }

    /// <summary>
    /// Splits the amount into thousands, hundreds, tens and units and passes each part to Stars,
    /// one line per part, largest first. 1234 gives 1, 2, 3 and 4; 12345 gives 12 for the thousands
    /// line, because that part is not capped at one digit.
    /// </summary>
    private string NumStr(int amount)
    {
        int n = amount % 10;
        int n2 = amount % 100 / 10;
        int n3 = amount % 1000 / 100;
        int n4 = amount / 1000;
        return this.Stars(n4) + "\n" + this.Stars(n3) + "\n" + this.Stars(n2) + "\n" + this.Stars(n);
    }

    private string Stars(int n)
    {
        return HelpUtil.GetAmounts(n);
    }
}
