/*
 * Sets up an event evaluation panel whose SetDefultBt clones the Item template once per
 * comma-separated entry; clicking a clone writes that entry into the input field.
 */
using UnityEngine;

/// <summary>
/// 事件评价
/// </summary>
public class SPUI_RdmEvtEvaluate : SPUI_Panel
{
    public GameObject EvtEvaluate;
    GameObject Pfb;

    public UILabel LB_Title;
    public UIInput Input;

    public GameObject BT_Close { get; private set; }
    public GameObject BT_Like { get; private set; }
    public GameObject BT_Give { get; private set; }

    #region UI初始化相关

    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        LB_Title = GetbyPath("Anchor_Center/LB_Title").GetComponent<UILabel>();

        EvtEvaluate = GetbyPath("Anchor_Center/EvtEvaluate");
        BT_Like = GetbyPath("CenterInfo/BT_Like", EvtEvaluate);
        BT_Give = GetbyPath("BottomInfo/BT_Give", EvtEvaluate);

        Pfb = GetbyPath("BottomInfo/GD/Item", EvtEvaluate);
        Input = GetbyPath("BottomInfo/Input", EvtEvaluate).GetComponent<UIInput>();
    }
		
    /// <summary>
    /// Each call adds new clones beside the template without removing earlier ones; each clone is
    /// named by its entry, which OnclickPfb reads back.
    /// </summary>
    public void SetDefultBt(string str)
    {
        string[] desc = str.Split(',');

        for (int i = 0; i < desc.Length; i++)
        {
            GameObject go = GameObject.Instantiate(Pfb);
            go.transform.FindChild("Label").GetComponent<UILabel>().text = desc[i];
            go.name = desc[i];

            go.transform.parent = Pfb.transform.parent;
            go.transform.localScale = Pfb.transform.localScale;
            go.SetActive(true);

            UIEventListener.Get(go).onClick += OnclickPfb;
        }

        Pfb.transform.parent.GetComponent<UIGrid>().Reposition();
    }

    void OnclickPfb(GameObject obj)
    {
        // The clone name must be an integer or int.Parse throws; parsing then printing normalizes
        // it, so an entry of 007 fills the input with 7.
        int desc = int.Parse(obj.name);
        Input.value = desc.ToString();
    }

    #endregion
}
