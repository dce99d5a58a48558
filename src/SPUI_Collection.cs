/*
 * Shows a paged collection grid. SetList clones a template item per entry, six per page in two
 * rows of three, and returns the owned entries mapped to their list index. Paging aims a
 * SpringPanel at multiples of dis: the arrow buttons step one page and bounce at the ends, and a
 * finished drag snaps to a page in the drag direction. SetBasic and SetGold fill the summary
 * labels and the gold tier images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SPUI_Collection : SPUI_Panel
{
    public GameObject BT_Close { get; private set; }
    public GameObject BT_HandBook { get; private set; }

    public class CollectionItem
    {
        public int Id;
        public string name;
        public bool have;
        public bool heroHave;
        public uint count;
        public string des;
        public string icon;
        public int rare;
        public int type;
    }

    /// <summary>
    /// Refilled from the Glod_1 to Glod_3 children on every SetGold call.
    /// </summary>
    public GameObject[] BT_Golds = new GameObject[3];

    GameObject BT_Left;
    GameObject BT_Right;

    UILabel LB_Page;

    /// <summary>
    /// dis is the spring target's x step per page; currentPage runs from 1 to allPage, which
    /// SetList sets.
    /// </summary>
    int allPage, dis = -554, currentPage = 1;
    SpringPanel spPanel;
    Transform GDRoot;

    #region UI functions
    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("FR/BT_Close");
        BT_Left = GetbyPath("FR/BT_Left");
        BT_Right = GetbyPath("FR/BT_Right");
        BT_HandBook = GetbyPath("FR/BT_Zombies");

        GDRoot = this.transform.FindChild("FR/FR_Items/GD");
        spPanel = GDRoot.parent.GetComponent<SpringPanel>();
        LB_Page = GetbyPath("FR/LB_Page").GetComponent<UILabel>();

        UIEventListener.Get(BT_Left).onClick += MovePanel;
        UIEventListener.Get(BT_Right).onClick += MovePanel;
        GDRoot.parent.GetComponent<UIScrollView>().onDragFinished += DragLeftButtonFinshed;
    }
    /// <summary>
    /// Arrows step the page. Passing either end starts MoveStart's nudge past the edge while the
    /// page is clamped back and the spring aimed at it; page 3 gives a target x of -1108.
    /// </summary>
    private void MovePanel(GameObject go)
    {
        if (go == BT_Left)
        { currentPage--; }
        else
        { currentPage++; }

        if (currentPage > allPage)
        {
            StartCoroutine(MoveStart(true));
        }
        else if (currentPage < 1)
        {
            StartCoroutine(MoveStart(false));
        }
        currentPage = Mathf.Clamp(currentPage, 1, allPage);

        spPanel.target = new Vector3((currentPage - 1) * dis, 0, 0);
        spPanel.enabled = true;
        LB_Page.text = currentPage + "/" + allPage;
        LB_Page.text = currentPage + "/" + allPage;

        spPanel.enabled = true;
    }
    /// <summary>
    /// Each frame _temp grows by deltaTime times 80 and the view moves by that running total,
    /// toward negative x when right is true, until _temp reaches 10, about eight frames at 60 per
    /// second.
    /// </summary>
    IEnumerator MoveStart(bool right)
    {
        var _max = 10;
        float _temp = 0;
        while (_temp < _max)
        {
            _temp += Time.deltaTime * 8 * _max;
            if (right)
            {
                spPanel.GetComponent<UIScrollView>().MoveRelative(new Vector3(-_temp, 0, 0));
            }
            else spPanel.GetComponent<UIScrollView>().MoveRelative(new Vector3(_temp, 0, 0)); 
            yield return null;
        }
    }
    /// <summary>
    /// Snaps to a page after a drag: at a larger x than the current page's target it rounds down,
    /// otherwise up. From page 2 (target -554), x -300 gives page 1 and x -700 gives page 3, then
    /// the result is clamped.
    /// </summary>
    private void DragLeftButtonFinshed()
    {
        var curPos = spPanel.transform.localPosition.x;
        if ((currentPage - 1) * dis < curPos)
        {
            currentPage = Mathf.FloorToInt(curPos / dis) + 1;
        }
        else currentPage = Mathf.CeilToInt(curPos / dis) + 1;

        currentPage = Mathf.Clamp(currentPage, 1, allPage);

        spPanel.target = new Vector3((currentPage - 1) * dis, 0, 0);
        spPanel.enabled = true;
        LB_Page.text = currentPage + "/" + allPage;
    }

    public Dictionary<GameObject, int> SetList(List<CollectionItem> items)
    {
        Dictionary<GameObject, int> _revertData = new Dictionary<GameObject, int>();

        // One page per started group of six: 13 items make 3 pages, and an empty list still makes
        // 1.
        allPage = (items.Count - 1) / 6 + 1;
        LB_Page.text = "1/" + allPage;

        int _rowSpace = 100;
        int _rowProNum, _currentRow;
        for (int i = 0; i < items.Count; i++)
        {
            _currentRow = i / 6;
            _rowProNum = i % 6;

            // _x becomes the local y and _y the local x. Slots 0 to 2 sit at y 86.5 and slots 3 to
            // 5 at -86.5, with columns 152 apart and pages 556 apart; item 7 lands at x 708, y
            // 86.5.
            float _x = 86.5f - _rowProNum / 3 * 173;
            float _y = _rowProNum % 3 * 152 + _currentRow * (456 + _rowSpace);

            Transform item = (GameObject.Instantiate(GDRoot.FindChild("Item").gameObject) as GameObject).transform;
            item.parent = GDRoot.FindChild("Item").gameObject.transform.parent;
            item.localScale = GDRoot.FindChild("Item").gameObject.transform.localScale;
            item.localPosition = new Vector3(_y, _x, 0);

            // Icon and name are set only for owned or hero-owned entries; otherwise the name is
            // blanked and the icon stays as the template's.
            if (items[i].have || items[i].heroHave)
            {
                item.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = items[i].icon;
                item.FindChild("LB_Name").GetComponent<UILabel>().text = items[i].name;
            }
            else { item.FindChild("LB_Name").GetComponent<UILabel>().text = string.Empty; }
            // Hero-owned entries also get a fixed tint on the icon.
            if (items[i].heroHave)
            {
                item.FindChild("SP_Icon").GetComponent<UISprite>().color = new Color32(0, 0, 1, 92);
            }
            item.name = i.ToString();
            item.gameObject.SetActive(true);

            // Only entries with have set are returned, keyed by their clone, with their index into
            // items.
            if (items[i].have) { _revertData[item.gameObject] = i; }
        }
        return _revertData;
    }
    /// <summary>
    /// Writes val and a have/all count into two labels.
    /// </summary>
    public void SetBasic(uint have, uint all, long val)
    {
        this.transform.FindChild("FR/LB_Val").GetComponent<UILabel>().text = val.ToString();
        this.transform.FindChild("FR/LB_Num").GetComponent<UILabel>().text = have + "/" + all;
    }
    public void SetGold(CollectionItem gold)
    {
        this.transform.FindChild("FR/LB_GlodNum").GetComponent<UILabel>().text = gold.count.ToString();
        var _lbDes = this.transform.FindChild("FR/LB_GlodDEs").GetComponent<UILabel>();
        // Picks one word for counts above 1 and another for 0 or 1.
        if (gold.count > 1)
        {
            _lbDes.text = Language.Instance.GetWord(1001412);
        }
        else _lbDes.text = Language.Instance.GetWord(1001413);

        var _Parent = this.transform.FindChild("FR/Glod");

        BT_Golds[0] = _Parent.FindChild("Glod_1").gameObject;
        BT_Golds[1] = _Parent.FindChild("Glod_2").gameObject;
        BT_Golds[2] = _Parent.FindChild("Glod_3").gameObject;

        // count is unsigned, so this branch means zero and shows Glod_0 alone. Counts 1 to 19 show
        // Glod_0 and Glod_1, 20 to 39 show Glod_0 and Glod_2, and 40 or more show Glod_2 and
        // Glod_3 without Glod_0.
        if (gold.count <= 0)
        {
            _Parent.FindChild("Glod_0").gameObject.SetActive(true);
            BT_Golds[0].SetActive(false);
            BT_Golds[1].SetActive(false);
            BT_Golds[2].SetActive(false);
        }
        else if (gold.count < 20)
        {
            _Parent.FindChild("Glod_0").gameObject.SetActive(true);
            BT_Golds[0].SetActive(true);
            BT_Golds[1].SetActive(false);
            BT_Golds[2].SetActive(false);
        }
        else if (gold.count < 40)
        {
            _Parent.FindChild("Glod_0").gameObject.SetActive(true);
            BT_Golds[0].SetActive(false);
            BT_Golds[1].SetActive(true);
            BT_Golds[2].SetActive(false);
        }
        else
        {
            _Parent.FindChild("Glod_0").gameObject.SetActive(false);
            BT_Golds[0].SetActive(false);
            BT_Golds[1].SetActive(true);
            BT_Golds[2].SetActive(true);
        }
    }

    #endregion
}
