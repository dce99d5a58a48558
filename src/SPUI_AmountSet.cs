/*
 * Quantity picker with three modes (item sale, sending people, drilling), each with its own frame
 * and labels. One of SetSaleInfo, SetPeopleInfo or SetDigInfo stores the inclusive range and
 * per-unit values, sets currentType and shows only that mode's frame. Dragging the slider or
 * pressing the left or right buttons sets _currentAmount, and the slider's change event then
 * redraws the current mode's labels through RefreshUI. SPUI_Ani_Waite, also defined here, shifts
 * its children right in 16-unit jumps every half second, wrapping within 64.
 */
using UnityEngine;
using System.Collections;

public class SPUI_AmountSet : SPUI_Panel 
{
    /// <summary>
    /// Each value selects which frame SetUIShowHide shows and which labels RefreshUI writes.
    /// </summary>
    public enum EAmountType
    {
        ItemSale,
        DigOil,
        DrivePeople,        
    }
    public GameObject BT_Close { get; private set; }
    public GameObject BT_OK { get; private set; }

    GameObject FR_Sale;
    GameObject FR_Drive;
    GameObject FR_Dig;
    UILabel LB_SaleMoney;
    UILabel LB_SaleDes;
    UILabel LB_SalePrice;
    UILabel LB_SaleCount;
    UISprite SP_SaleIcon;

    UILabel LB_PeopleCount;
    UILabel LB_PeopleFood;
    UILabel LB_PeopleFoodBefore;

    UILabel LB_DigDepth;
    UILabel LB_DigTime;
    UILabel LB_DigFood;

    public EAmountType currentType;


    GameObject BT_Left;
    GameObject BT_Right;

    UISlider SL;

    //共通的
    int _maxNum;
    int _minNum;
    public int _currentAmount;

    //出售信息
    int _salePrice;
    //出行信息    
    int _eachPeopleFood;
    int _beforeAllPeopleFood;
    //钻井信息
    int _digMaxFood;
    int _digFoodPerUnit;
    int _digTimePerUnit;
    int _digDepthPerUnit;
    
    /// <summary>
    /// min and max are inclusive, so with min 1 and max 10 the slider gets 10 steps, one per
    /// amount, and NGUI snaps its value to multiples of 1/9.
    /// </summary>
    public void SetSaleInfo(int min,int max,int unit,int salePrice, string desc,string icon)
    {
        _maxNum = max;
        _minNum = min;
        _salePrice = salePrice;
        currentType = EAmountType.ItemSale;
        LB_SalePrice.text = salePrice.ToString();
        LB_SaleDes.text = desc;
        SP_SaleIcon.spriteName = icon;

        SL.numberOfSteps = _maxNum - _minNum + 1;
        SetUIShowHide();

    }

    /// <summary>
    /// beforeAllFood is the food total before anyone leaves; RefreshUI subtracts eachPeopleFood for
    /// each person chosen.
    /// </summary>
    public void SetPeopleInfo(int min, int max, int unit, int eachPeopleFood, int beforeAllFood)
    {
        _maxNum = max;
        _minNum = min;
        _beforeAllPeopleFood = beforeAllFood;
        LB_PeopleFoodBefore.text = beforeAllFood.ToString();
        _eachPeopleFood = eachPeopleFood;
        currentType = EAmountType.DrivePeople;
        SL.numberOfSteps = _maxNum - _minNum + 1;
        SetUIShowHide();
    }

    /// <summary>
    /// Depth, time and food all scale linearly with the chosen amount, while maxFood is only shown
    /// as the limit after the slash.
    /// </summary>
    public void SetDigInfo(int min, int max, int unit,  int maxFood, int foodPerUnit,  int timePerUnit, int depthPerUnit)
    {
        _maxNum = max;
        _minNum = min;
        _digMaxFood = maxFood;
        _digFoodPerUnit = foodPerUnit;
        _digTimePerUnit = timePerUnit;
        _digDepthPerUnit = depthPerUnit;
        currentType = EAmountType.DigOil;
        SL.numberOfSteps = _maxNum - _minNum + 1;
        SetUIShowHide();

    }

    /// <summary>
    /// Hides all three frames first, so switching modes never leaves an earlier mode's frame
    /// visible.
    /// </summary>
    void SetUIShowHide()
    {
        FR_Sale.SetActive(false);
        FR_Drive.SetActive(false);
        FR_Dig.SetActive(false);

        switch (currentType)
        {
            case EAmountType.ItemSale:       
                FR_Sale.SetActive(true);
                break;
            case EAmountType.DrivePeople:       
                FR_Drive.SetActive(true);
                break;
            case EAmountType.DigOil:
                FR_Dig.SetActive(true);
                break;
        }
    }

    public SPUI_AmountSet()
    {
        

    }
    /// <summary>
    /// Must run before any Set*Info call, since those write to the labels found here. Mode labels
    /// are found relative to their own frame, so the same child name LB_Count resolves to a
    /// different label in each frame.
    /// </summary>
    protected override void InitializeSPUI()
    {
        FR_Sale = GetbyPath("Anchor_Center/FR_Sale");
        FR_Dig  = GetbyPath("Anchor_Center/FR_Dig");
        FR_Drive  = GetbyPath("Anchor_Center/FR_Drive");

        LB_SalePrice = GetbyPath("LB_Price", FR_Sale).GetComponent<UILabel>();
        LB_SaleDes  = GetbyPath("LB_Des", FR_Sale).GetComponent<UILabel>();
        LB_SaleCount = GetbyPath("LB_Count", FR_Sale).GetComponent<UILabel>();
        LB_SaleMoney = GetbyPath("LB_Money", FR_Sale).GetComponent<UILabel>();
        SP_SaleIcon = GetbyPath("SP_Icon", FR_Sale).GetComponent<UISprite>();

        LB_PeopleCount = GetbyPath("LB_Count", FR_Drive).GetComponent<UILabel>();
        LB_PeopleFood = GetbyPath("LB_Food", FR_Drive).GetComponent<UILabel>();
        LB_PeopleFoodBefore = GetbyPath("LB_FoodBefrore", FR_Drive).GetComponent<UILabel>();

        LB_DigDepth = GetbyPath("LB_Depth", FR_Dig).GetComponent<UILabel>();
        LB_DigTime = GetbyPath("LB_Time", FR_Dig).GetComponent<UILabel>();
        LB_DigFood = GetbyPath("LB_Count", FR_Dig).GetComponent<UILabel>();

        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        BT_OK = GetbyPath("Anchor_Center/BT_OK");
        BT_Left = GetbyPath("Anchor_Center/BT_Left");
        BT_Right = GetbyPath("Anchor_Center/BT_Right");
        SL = GetbyPath("Anchor_Center/Slider").GetComponent<UISlider>();
        UIEventListener.Get(BT_Close).onClick += ClosePanel;

        UIEventListener.Get(BT_Left).onClick += BTClickLeft;
        UIEventListener.Get(BT_Right).onClick += BTClickRight;

        EventDelegate.Add(SL.onChange, OnValueChange);
        SL.value = 0;
    }

    /// <summary>
    /// Set by the arrow buttons so that the change event their slider update causes keeps the exact
    /// stepped amount instead of recomputing it from the slider position. The first such event
    /// clears it.
    /// </summary>
    bool movedByArror = false;
    void OnValueChange()
    {
        if (movedByArror)
        {
            movedByArror = false;
        }
        else
        {
            // Truncation rounds down: with min 1, max 10 and slider 0.5, the amount is 1 + (int)(9
            // * 0.5) = 5.
            _currentAmount = _minNum + (int)((float)(_maxNum - _minNum) * SL.value);
        }
        RefreshUI();

    }

    void BTClickLeft(GameObject go)
    {
        // At the lower bound the amount and the flag stay unchanged, and the slider is only set
        // back to the position of the current amount.
        if (_currentAmount > _minNum)
        {
            movedByArror = true;
            _currentAmount--;
        }

        // The guard avoids dividing by zero when max equals min.
        if (_maxNum > _minNum)
            SL.value = (float)(_currentAmount - _minNum) / (float)(_maxNum - _minNum);       
       
    }
    void BTClickRight(GameObject go)
    {
        // Mirrors BTClickLeft: it stops at _maxNum and maps the amount back to a slider fraction,
        // so with min 1 and max 10, amount 4 gives 3/9.
        if (_currentAmount < _maxNum)
        {
            movedByArror = true;
            _currentAmount++;
        }

        // The guard avoids dividing by zero when max equals min.
        if(_maxNum > _minNum)
            SL.value = (float)(_currentAmount - _minNum) / (float)(_maxNum - _minNum);
    }
	void RefreshUI()
    {
        switch (currentType)
        {
            case EAmountType.ItemSale:
                // Money is amount times unit price, so 3 items at 50 show 150; the count shows the
                // chosen amount coloured, then the maximum.
                LB_SaleCount.text = SPUI_Color.YellowNum.ColorStr(_currentAmount)+"/"+_maxNum;
                LB_SaleMoney.text = (_currentAmount * _salePrice).ToString();
                break;
            case EAmountType.DrivePeople:
                LB_PeopleCount.text = SPUI_Color.YellowNum.ColorStr(_currentAmount)+ "/" + _maxNum;
                // Shows the food left after departure: 100 before with 4 people at 5 each gives
                // 80. No lower limit is applied.
                LB_PeopleFood.text = ( _beforeAllPeopleFood- _currentAmount*_eachPeopleFood).ToString();
                
                break;
            case EAmountType.DigOil:
                // Depth fills the localized format word 1001010. Time is amount times per-unit
                // time, formatted by HelpUtil with word 1001011. With 3 units at depth 2, the
                // depth shown is 6.
                LB_DigDepth.text = string.Format(Language.Instance.GetWord(1001010),_currentAmount * _digDepthPerUnit);
                LB_DigTime.text = HelpUtil.FormatTime(_currentAmount * _digTimePerUnit, 1001011);
                LB_DigFood.text = SPUI_Color.YellowNum.ColorStr(_currentAmount * _digFoodPerUnit) + "/" + _digMaxFood;
                break;
        }
    }
    void ClosePanel(GameObject go)
    {
        
    }
}

public class SPUI_Ani_Waite : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // The loop never exits by itself, so it runs until the object is deactivated or destroyed.
        StartCoroutine(SDl());
    }

    IEnumerator SDl()
    {
        while (true)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform t = transform.GetChild(i);
                // x is truncated to an int, then taken mod 64, so x cycles 0, 16, 32, 48, 0 (48 +
                // 16 = 64 wraps to 0). A value still negative after the add stays negative under
                // C#'s %.
                t.localPosition = new Vector3((int)(t.localPosition.x + 16.0f) % 64, t.localPosition.y, t.localPosition.z);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
