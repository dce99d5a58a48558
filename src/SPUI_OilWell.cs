/*
 * Drives an oil-well panel with an idle view and a running view. MineState chooses the view and
 * starts a coroutine that counts down the remaining time, oil and progress from pass and total
 * times kept in static fields. FreshItems shows one depth row per dictionary entry. It reuses a
 * pool of rows that SetBackGround seeds and extends the pool through CreateItem. A tail row is
 * detached before and reattached after each refresh so it stays last, and RemoveToEnd then lays
 * out the grid and turns scrolling on once the grid outgrows the background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SPUI_OilWell : SPUI_Panel
{

    public UnityEngine.GameObject BT_Mine            //开始挖矿
    {

        get;
        private set;
    }

    public UnityEngine.GameObject BT_OK
    {
        get;
        private set;
    }

    public UnityEngine.GameObject BT_GiveUp
    {

        get;
        private set;
    }
    public UnityEngine.GameObject BT_GiveUp2
    {

        get;
        private set;
    }

    public UnityEngine.GameObject BT_Done        //强制完成挖矿

    {

        get;
        private set;
    }
    public UnityEngine.GameObject BT_Close        //关闭界面
    {
        get;
        private set;
    }

    private UIProgressBar SL_Time;
    private UILabel LB_Time;
    private UILabel LB_Num;
    private UILabel LB_Depth_Mine;
    private UILabel LB_Time_Mine;
    private UILabel LB_Count_Mine;

    private UnityEngine.GameObject ItemPfb;
    private UnityEngine.GameObject ItemLast;
    private UnityEngine.GameObject ItemHead;
    private UnityEngine.GameObject BG_Sale;

    private List<UnityEngine.GameObject> itemsObj = new List<GameObject>();
    /// <summary>
    /// This is the cap used to scale the amount bars, and BisicData replaces it. Any amount at or
    /// above it fills the full bar width.
    /// </summary>
    private int maxAmount = 5000;
    private int BackItemCount = 10;
    /// <summary>
    /// This field is static, as is startPassTime, so every instance of this panel reads the values
    /// stored by the latest MineState call.
    /// </summary>
    private static int allTime = 0;
    public struct OilItem
    {
        public int depth;
        public int amounts;
    }

    protected override void InitializeSPUI()
    {
         BT_Mine = GetbyPath("Anchor_Center/Start/BT_Mine");
         BT_GiveUp = GetbyPath("Anchor_Center/Start/BT_GiveUp");
         BT_GiveUp2 = GetbyPath("Anchor_Center/Runing/BT_GiveUp");
         BT_Done = GetbyPath("Anchor_Center/Runing/BT_OK");
         BT_Close = GetbyPath("Anchor_Center/BT_Close");

         SL_Time = GetbyPath("Anchor_Center/Runing/SL").GetComponent<UIProgressBar>();
         LB_Time = GetbyPath("Anchor_Center/Runing/LB_Time").GetComponent<UILabel>();
         LB_Num = GetbyPath("Anchor_Center/Runing/TA_Oil/LB_Num").GetComponent<UILabel>();


         ItemPfb = GetbyPath("Anchor_Center/Item");
         ItemLast = GetbyPath("Anchor_Center/ItemTail");
         ItemHead = GetbyPath("Anchor_Center/SV/Grid/ItemHead");


        SetBackGround();
    }
    static float startPassTime=0;
    private Coroutine setValRoutine;
    public void BisicData(int foodCost, int oilGet, int maxDp, int allTime, int food, int foodP, int timeP,int maxAm)
    {
        maxAmount = maxAm;
                        
        GetbyPath("Anchor_Center/LB_Food").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001001), foodCost);
        GetbyPath("Anchor_Center/LB_Oil").GetComponent<UILabel>().text =string.Format(Language.Instance.GetWord(1001002), oilGet);
        GetbyPath("Anchor_Center/LB_Depth").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001003), maxDp);
        // The allTime parameter shadows the static field, so this line leaves the countdown alone.
        // For example, 7500 seconds gives 7500/3600 = 2 hours and 7500%3600/60 = 300/60 = 5
        // minutes.
        GetbyPath("Anchor_Center/LB_Time").GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1001004), allTime/3600, allTime%3600/60);
    }
    /// <summary>
    /// 挖矿状态，根据参数设置界面状态
    /// </summary>
    /// <param name="_passTime"></param>
    /// <param name="_allTime"></param>
    public void MineState(int _passTime,int _allTime)
    {
        allTime = _allTime;
        startPassTime = _passTime;

        // A pair of zeros means nothing is being mined, so the start view is shown and no
        // countdown begins. Any other pair counts as running.
        var IsRuning = true;
        if (startPassTime==0&& allTime==0)
        {
            IsRuning = false;
        }
        else
        {
            // Each call stops the previous countdown before starting a new one, so only one runs.
            if (setValRoutine != null)
            {
                StopCoroutine(setValRoutine);
            }
            setValRoutine = StartCoroutine(SetVal());
        }

        GetbyPath("Anchor_Center/Start").gameObject.SetActive(!IsRuning);
        GetbyPath("Anchor_Center/Runing").gameObject.SetActive(IsRuning);
    }
    /// <summary>
    /// Progress is recomputed every half second from real time, not by counting updates. With
    /// allTime 600 and startPassTime 120, after 30 seconds realPassTime is 150, the label gets 450
    /// seconds left, and the slider sits at 0.25. The loop ends once realPassTime passes allTime.
    /// </summary>
    IEnumerator SetVal()
    {
        var startTime = Time.realtimeSinceStartup;
        var lastSecond = 0f;
        var realPassTime = 0f;
        var Tact52 = Globals.MDataTableManager.GetFuncPara(109);        //消耗52号燃料输油管道每秒输送量（桶）
        var extra52ConPara = Globals.MDataTableManager.GetFuncParaInt(110);
        while (realPassTime<=allTime)
        {
            realPassTime = startPassTime + (Time.realtimeSinceStartup - startTime);
            lastSecond = realPassTime;
            var restTime = allTime - (int)lastSecond;
            LB_Time.text = HelpUtil.FormatTime(restTime, 1000410);
            LB_Num.text = HelpUtil.CD2Oil(restTime, Tact52, extra52ConPara).ToString();
            SL_Time.value = realPassTime / allTime;
            yield return new WaitForSeconds(0.5f);
        }

    }
    /// <summary>
    /// Scrolling is enabled only when the grid holds more than BackItemCount + 2 children, which is
    /// 12 with the default value. ResetPosition then returns the view to its start, while smaller
    /// grids stay fixed as SetBackGround left them.
    /// </summary>
    private void RemoveToEnd()
    {
        ItemHead.transform.parent.GetComponent<UIGrid>().repositionNow = true;

        if (ItemHead.transform.parent.childCount > (BackItemCount + 2))
        {
            if (ItemHead.transform.parent.parent.GetComponent<UIScrollView>().enabled == false)
            {
                ItemHead.transform.parent.parent.GetComponent<UIScrollView>().enabled = true;
            }

            ItemHead.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
        }

    }
    IEnumerator MoveBar()
    {
        yield return new WaitForSeconds(1);
    }
    void AddTail()
    {
        // Assigning a parent places the tail after the rows already in the grid. The scale is
        // reset because reparenting adjusts the local scale.
        ItemLast.transform.parent = ItemHead.transform.parent;
        ItemLast.transform.localScale = Vector3.one;
        ItemLast.SetActive(true);
    }
    void DeleteTail()
    {
        ItemLast.SetActive(false);
        ItemLast.transform.parent = null;
    }
    /// <summary>
    /// Bar width is 128 times the amount divided by maxAmount, with the amount clamped at
    /// maxAmount. With maxAmount 5000, an amount of 1250 gives 32 pixels and 8000 gives 128. A zero
    /// or negative amount hides the bar and blanks L2.
    /// </summary>
    void SetItemInfo(Transform tran, OilItem data)
    {
        tran.FindChild("Oil").gameObject.SetActive(true);
        tran.FindChild("Line").gameObject.SetActive(true);
        tran.FindChild("L").gameObject.SetActive(true);
        tran.FindChild("L2").gameObject.SetActive(true);
        tran.FindChild("Amounts").gameObject.SetActive(data.amounts > 0);

        if ( data.amounts>0)
        {
            tran.FindChild("L2").GetComponent<UILabel>().text = data.amounts +"";
        }
        else
        {   
            tran.FindChild("L2").GetComponent<UILabel>().text =null;
        }
        tran.FindChild("L").GetComponent<UILabel>().text = data.depth + "M";
        var  amount = data.amounts > maxAmount ? maxAmount : data.amounts;
        tran.FindChild("Amounts").GetComponent<UISprite>().width = (int)(128f * ((float)amount / (float)maxAmount));
    }
    /// <summary>
    /// The n-th value in dictionary enumeration order fills the n-th pooled row. Rows are created
    /// only when the dictionary holds more values than the pool, and rows past its count keep their
    /// previous content.
    /// </summary>
    public void FreshItems(Dictionary<int, OilItem> dic)
    {
        DeleteTail();


        int i = 0;
        foreach (var v in dic.Values)
        {
            i++;
            if (i <= itemsObj.Count)
            {
                SetItemInfo(itemsObj[i - 1].transform, v);

            }
            else
            {
                SetItemInfo(CreateItem().transform, v);
            }


        }

        AddTail();
        RemoveToEnd();
    }

    /// <summary>
    /// A new row starts with all detail children hidden, so it shows only its background until
    /// SetItemInfo fills it. The sprite is chosen from the grid's child count after the row is
    /// added, even giving A and odd giving B, so neighbouring rows alternate.
    /// </summary>
    GameObject CreateItem()
    {
        UnityEngine.GameObject newitem = GameObject.Instantiate(ItemPfb) as UnityEngine.GameObject;
        newitem.transform.parent = ItemHead.transform.parent;
        newitem.transform.localScale = Vector3.one;

        if (ItemHead.transform.parent.childCount % 2 == 0)
        {
            newitem.GetComponent<UISprite>().spriteName = "yj-turangA"; 

        }
        else 
        {
            newitem.GetComponent<UISprite>().spriteName = "yj-turangB"; 
        }
        newitem.transform.FindChild("Oil").gameObject.SetActive(false);
        newitem.transform.FindChild("Line").gameObject.SetActive(false);
        newitem.transform.FindChild("L").gameObject.SetActive(false);
        newitem.transform.FindChild("L2").gameObject.SetActive(false);
        newitem.transform.FindChild("Amounts").gameObject.SetActive(false);
        newitem.SetActive(true);
       

        itemsObj.Add(newitem);
        return newitem;
    }
    /// <summary>
    /// ItemHead is the first pooled row, and the loop adds BackItemCount - 1 more, giving ten rows
    /// by default. Scrolling starts disabled until RemoveToEnd finds enough rows.
    /// </summary>
    void SetBackGround()
    {

        itemsObj.Add(ItemHead);
        for (int i = 1; i < BackItemCount; i++)
        {
            CreateItem();
       
        }

        ItemHead.transform.parent.GetComponent<UIGrid>().repositionNow = true;

       ItemHead.transform.parent.parent.GetComponent<UIScrollView>().enabled=false;

        AddTail();

    }
}
