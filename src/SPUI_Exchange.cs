/*
 * Finds the exchange panel's close button, confirm button and input field by fixed child paths at
 * initialization and exposes them.
 */
using UnityEngine;
public class SPUI_Exchange : SPUI_Panel 
{
	public UnityEngine.GameObject BT_Close { get; private set; }//货币兑换关闭按钮组件 

	public UnityEngine.GameObject BT_Sure { get; private set; }//货币兑换确定按钮组件 

	public UIInput Input;//货币兑换界面输入框

	protected override void InitializeSPUI()
	{
		BT_Close = GetbyPath("Anchor_Center/BT_Close");

		BT_Sure = GetbyPath("Anchor_Center/BT_Sure");

		Input = GetbyPath("Anchor_Center/Input").GetComponent<UIInput>();
	}
}
