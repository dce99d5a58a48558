/*
 * Wires the close, like and give buttons and fills the view's default button from function
 * parameter 1601, read as a string. Closing only calls Close, and the page subscribes to no
 * events.
 */
using UnityEngine;


public class UI_RdmEvtEvaluate : UI_Logic
{
    private SPUI_RdmEvtEvaluate spui;
    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_RdmEvtEvaluate>();

        UIEventListener.Get(spui.BT_Close).onClick += BTClose;
        UIEventListener.Get(spui.BT_Like).onClick += OnClickBTLike;
        UIEventListener.Get(spui.BT_Give).onClick += OnClickBTGive;

        SetDefaultButtons();
    }
    // 设置UI赞需要消耗替换为默认需要消耗
    void SetDefaultButtons()
    {
        // The cost string goes to the view unparsed; SetDefultBt decides how it is shown.
        string costStr = Globals.MDataTableManager.GetFuncParaString(1601);
        spui.SetDefultBt(costStr);
    }
    /// <summary>
    /// 点击关闭
    /// </summary>
    /// <param name="go"></param>
    private void BTClose(GameObject go)
    {
        Close();
    }
    /// <summary>
    /// 点击赞
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBTLike(GameObject go)
    {

    }
    /// <summary>
    /// 点击赠送
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBTGive(GameObject go)
    {

    }
}
