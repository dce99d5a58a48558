/*
 * Lets the player choose an amount of oil, capped at MaxOil, and shows the amount multiplied by
 * the unit value Val. SetInfo must run before any input so the cap and unit value are set.
 * SetDefult clones a hidden template button for each comma-separated preset amount. Preset clicks
 * add to a running total, typing recalculates from the text, and the reset button zeroes both.
 */
using UnityEngine;
using System;

public class SPUI_Trade : SPUI_Panel
{
	public UnityEngine.GameObject BT_Close{
		get;
		private set;
	}

	public UnityEngine.GameObject BT_Trade{
		get;
		private set;
	}
	
	private UnityEngine.GameObject BT_Reset;
	private GameObject Pfb;

	protected override void InitializeSPUI ()
	{
		BT_Close = GetbyPath ("Anchor_Center/BT_Close");
		BT_Reset = GetbyPath ("Anchor_Center/BT_Reset");
		BT_Trade = GetbyPath ("Anchor_Center/BT_Trade");
		Pfb = GetbyPath ("Anchor_Center/GD/Item");
		Input = GetbyPath ("Anchor_Center/Input").GetComponent<UIInput> ();

		UIEventListener.Get (BT_Reset).onClick += ResetInput;
		// Every edit of the input text recalculates the total through InputSubmit.
		EventDelegate.Add (Input.onChange,InputSubmit);

		SP_Icon = GetbyPath ("Anchor_Center/SP_L").GetComponent<UISprite> ();

		LB_Val = GetbyPath ("Anchor_Center/LB_Up").GetComponent<UILabel> ();
		LB_Left = GetbyPath ("Anchor_Center/LB/Label").GetComponent<UILabel> ();
	}

	private UILabel LB_Val;
	private UILabel LB_Left;

	public UIInput Input;
	private UISprite SP_Icon;
	private int MaxOil;
	private int Val;
	/// <summary>
	/// Running sum of preset clicks; typed values do not update it.
	/// </summary>
	private int currentVal;

	public void SetInfo(string icon ,int val,int maxOil){ 
		Val = val;
		MaxOil = maxOil;
		SP_Icon.spriteName = icon;
		LB_Val.text = val.ToString ();
	}

	public void SetDefult(string str){
		// For "10,50" this creates two buttons labelled X10 and X50, named "10" and "50", under
		// the template's grid, and repositions the grid.
		string[] amounts = str.Split (new char[]{ ',' });
		for (int i = 0; i < amounts.Length; i++) {
			GameObject go = GameObject.Instantiate<GameObject> (Pfb);
			go.transform.FindChild("Label").GetComponent<UILabel>().text = "X"+ amounts [i];
			go.name = amounts [i];
			go.transform.parent = Pfb.transform.parent;
			go.transform.localScale = Pfb.transform.localScale;
			go.SetActive (true);
			UIEventListener.Get (go).onClick += OnClickPFB;
		}
		Pfb.transform.parent.GetComponent<UIGrid> ().Reposition ();
	}

	private void OnClickPFB(GameObject obj){
		// The button name set in SetDefult is parsed back as the amount, so presets must be
		// integers. With Val 3 and MaxOil 40, clicking 10 shows 30, and clicking 50 clamps the
		// total from 60 to 40 and shows 120.
		int val = int.Parse (obj.name);
		currentVal += val;
		if (currentVal > MaxOil) {
			currentVal = MaxOil;	
			this.Input.value = MaxOil.ToString();
		} else {
			this.Input.value = currentVal.ToString();
		}
		LB_Left.text =  (currentVal * Val).ToString();

	}
	public void InputSubmit(){
		int count;
		// Text that is not a number counts as 0, and values above MaxOil are written back as
		// MaxOil.
		if (!int.TryParse (Input.value, out count)) {
			count = 0;
		}
		if (count > MaxOil) {
			Input.value = MaxOil.ToString ();
			count = MaxOil;
		}
		LB_Left.text = (count * Val).ToString ();
	}

	public void ResetInput(GameObject obj){
		currentVal = 0;
		Input.value = 0.ToString ();
		LB_Left.text = 0.ToString();

	}
}
