/*
 * Shows short on-screen messages: a tooltip whose background sprite resizes to fit its text, toast
 * labels cloned from a hidden template, and a full-screen mask switched on demand. InitializeSPUI
 * has to run first, because every other method uses the objects it looks up. The stacking toast
 * path shares count and nowPosY across calls. Each clone sits 28 units below the last, and its
 * fade-out callback decrements count. The plain toast path puts every clone at the template's
 * position and destroys it after a fixed delay.
 */
using UnityEngine;

/// <summary>
/// 消息系统.
/// </summary>
public class SPUI_Message : SPUI_Panel
{
    GameObject messageLabel_pfb;

    GameObject Tip;
    UILabel LB_Tip;
    UISprite SP_Tip;

    GameObject Mask;

    public bool CloseMaskByHand = false;

    public GameObject OneBtClose { get; private set; }

    protected override void InitializeSPUI()
    {
        messageLabel_pfb = GetbyPath("Anchor_Top/FR_MessageLabel");
        Tip = GetbyPath("Anchor_Center/FR_Tip");
        SP_Tip = GetbyPath("SP_BG", Tip).GetComponent<UISprite>();
        LB_Tip = GetbyPath("SP_BG/Label", Tip).GetComponent<UILabel>();
        Mask = GetbyPath("Anchor_Center/FR_Mask");
    }

    // 提示.
    public void SetTipC(string str,Vector3 pos,int depth = 0)
    {
        // ResizeHeight lets the label grow downward to fit wrapped text, so the localSize read
        // next already covers the whole text.
        LB_Tip.overflowMethod = UILabel.Overflow.ResizeHeight;
        LB_Tip.text = str;
        // The background is padded by 28 units on both axes: a 200 by 40 label gives a 228 by 68
        // sprite.
        SP_Tip.width = (int)(LB_Tip.localSize.x) + 28;
        SP_Tip.height = (int)(LB_Tip.localSize.y) + 28;
        Tip.transform.position = pos;
        // Any panel added by an earlier call is destroyed first. Depth 0 then leaves the tip
        // without its own panel, and a non-zero depth always gets a fresh one.
        UIPanel pan = Tip.transform.parent.GetComponent<UIPanel>();
        if (pan != null)
        {
            DestroyImmediate(pan);
        }
        if (depth != 0)
        {
            Tip.transform.parent.gameObject.AddComponent<UIPanel>().depth = depth;
        }
        Tip.SetActive(true);
    }

    // 隐藏提示.
    public void HideTip()
    {
        Tip.SetActive(false);
    }

    int count = 0;

    float startPosY = -110;
    float nowPosY = -110;

    /// <summary>
    /// Each call increments count. The matching decrement happens only in the TweenAlpha finish
    /// callback, so the template needs a TweenAlpha that completes.
    /// </summary>
    public void ShowMeaageLabel(string label)
    {
        count++;
        GameObject mlabel = Instantiate(messageLabel_pfb) as GameObject;

        mlabel.transform.parent = messageLabel_pfb.transform.parent;
        SetLabelText(GetbyPath("Label", mlabel), label);
        mlabel.GetComponent<UISprite>().width = GetbyPath("Label", mlabel).GetComponent<UILabel>().width + 100;
        mlabel.transform.localScale = Vector3.one;
        mlabel.SetActive(true);

        nowPosY -= 28f;

        // Starting from -110, the n-th stacked label sits at -110 - 28n. The fourteenth would land
        // at -502, so it is placed at -110 again.
        if (nowPosY < -500)
        {
            nowPosY = startPosY;
        }

        mlabel.transform.localPosition = new Vector3(0, nowPosY, 0);

        mlabel.GetComponent<TweenAlpha>().SetOnFinished(() =>
        {
            count--;
            // The stack position resets only once every stacked label has faded out and been
            // destroyed.
            if (count <= 0)
            {
                nowPosY = startPosY;
            }
            Destroy(mlabel);
        });
    }

    public void ShowMessageLabel(string label)
    {
        GameObject mlabel = Instantiate(messageLabel_pfb) as GameObject;

        mlabel.transform.parent = messageLabel_pfb.transform.parent;
        // Every clone takes the template's own position, so successive messages appear in the same
        // spot.
        mlabel.transform.localPosition = messageLabel_pfb.transform.localPosition;
        SetLabelText(GetbyPath("Label", mlabel), label);
        mlabel.GetComponent<UISprite>().width = GetbyPath("Label", mlabel).GetComponent<UILabel>().width + 100;
        mlabel.transform.localScale = Vector3.one;
        mlabel.SetActive(true);

        // There is no tween callback here: the clone is destroyed 2.5 seconds after it appears.
        Destroy(mlabel, 2.5f);
    }

    //弹出的尘烟
    public void MaskEnable(bool show)
    {
        Mask.SetActive(show);
    }
}
