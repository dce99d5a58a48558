/*
 * Shows the population panel. InitializeSPUI binds the close and drive buttons, three value labels
 * and the hunger bar. SetBasicInfo writes the counts, the expenses through a localized format, the
 * hunger value, and the positions of two threshold markers.
 */
using UnityEngine;

public class SPUI_People : SPUI_Panel
{
    public UnityEngine.GameObject BT_Close
    {
        get;
        private set;
    }
    public UnityEngine.GameObject BT_Drive          //进入驾驶室
    {
        get;
        private set;
    }

    private UILabel LB_People;                            //人口
    private UILabel LB_Mercenary;                       //雇佣兵
    private UILabel LB_Expenses;                            // 总费用
    private UILabel LB_Food;                      //食物
    private UIProgressBar SL_Hungry;                    //饥饿度

    private UnityEngine.GameObject Start;
    private UILabel LB_ChosenPeople;
    private UILabel LB_FoodCost;
    private UnityEngine.GameObject BT_Drive_Left;
    private UnityEngine.GameObject BT_Drive_Right;
    private UIProgressBar SL_Drive;



    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        BT_Drive = GetbyPath("Anchor_Center/BT_ShowDrive");

        LB_People = GetbyPath("Anchor_Center/People/Val").GetComponent<UILabel>();
        LB_Mercenary = GetbyPath("Anchor_Center/Hero/Val").GetComponent<UILabel>();
        LB_Expenses = GetbyPath("Anchor_Center/Cost/Val").GetComponent<UILabel>();

        SL_Hungry = GetbyPath("Anchor_Center/SL_Fall").GetComponent<UIProgressBar>();

    }

    public void SetBasicInfo(int people, int mercenary, int expenses, int food, float hungryDegree,float vl1,float vl2,int costEveryDay)
    {
        string goldformat = string.Format(Language.Instance.GetWord(1000705), expenses);

        LB_People.text = people.ToString();
        LB_Expenses.text =goldformat;
        LB_Mercenary.text = mercenary.ToString();


        // With no people, ButtonEnable turns the drive button's collider off and tints it black.
        bool can = people > 0 ? true : false;

        ButtonEnable(BT_Drive, can);
        SL_Hungry.value = hungryDegree;
        // Each marker maps a 0 to 1 fraction across a 270-unit span centred on the bar. A fraction
        // of 0 gives x = -135, 0.5 gives 0, and 1 gives 135.
        GetbyPath("Anchor_Center/SL_Fall/Th1").transform.localPosition = new Vector3(-135 + 270 * vl1, -8.4f, 0);
        // This positions the second marker, Th2, from vl2.
        GetbyPath("Anchor_Center/SL_Fall/Th2").transform.localPosition = new Vector3(-135 + 270 * vl2, -8.4f, 0);
    }
}
