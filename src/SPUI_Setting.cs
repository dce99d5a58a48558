/*
 * Looks up the settings panel's buttons, two sliders and two toggles by child path once during
 * initialization and exposes them so other code can attach handlers and read values. SetName fills
 * the name, code and birth labels. Some property names differ from the child objects they are
 * bound to, for example BT_Store is bound to BT_AGREEMENT and BT_Linked is bound to BT_FBLinked.
 */
using UnityEngine;

public class SPUI_Setting : SPUI_Panel
{
	public UnityEngine.GameObject BT_Close{
		get;
		private set;
	}
	
	public UnityEngine.GameObject BT_Delete{
		get;
		private set;
	}
	public UnityEngine.GameObject BT_Store{
		get;
		private set;
	}
	public UnityEngine.GameObject BT_Push{
		get;
		private set;
	}

	public UnityEngine.GameObject BT_PlayMoive{
		get;
		private set;
	}

	public UnityEngine.GameObject BT_KeepBright{
		get;
		private set;
	}

	public UnityEngine.GameObject BT_Link{
		get;
		private set;
	}
	public UnityEngine.GameObject BT_Linked{
		get;
		private set;
	}
	public UnityEngine.GameObject BT_Switch{
		get;
		private set;
	}

	public UISlider SL_Sound;
	public UISlider SL_Music;
	public UIToggle TG_Music;
	public UIToggle TG_Sound;

	protected override void InitializeSPUI ()
	{
		BT_Close = GetbyPath("Anchor_Center/BT_Close");
		BT_Delete = GetbyPath("Anchor_Center/BT_Delete");
		BT_Link = GetbyPath("Anchor_Center/BT_Link");
		BT_Switch = GetbyPath("Anchor_Center/BT_Switch");
		BT_Linked = GetbyPath("Anchor_Center/BT_FBLinked");
		BT_Store = GetbyPath("Anchor_Center/BT_AGREEMENT");
		BT_Push = GetbyPath("Anchor_Center/BT_Push");
		BT_PlayMoive = GetbyPath("Anchor_Center/BT_PlayMoive");
		BT_KeepBright = GetbyPath("Anchor_Center/BT_Bright");

		// Each slider and toggle sits under its own group object, so the slider and the toggle for
		// one channel share a parent path.
		SL_Sound = GetbyPath("Anchor_Center/SL_Sound/Slider").GetComponent<UISlider>();
		SL_Music = GetbyPath("Anchor_Center/SL_Music/Slider").GetComponent<UISlider>();
		TG_Music = GetbyPath("Anchor_Center/SL_Music/Toggle").GetComponent<UIToggle>();
		TG_Sound = GetbyPath("Anchor_Center/SL_Sound/Toggle").GetComponent<UIToggle>();
	}

	public void SetName(string name,string code,System.DateTime time){
		GetbyPath("Anchor_Center/Name/LB_Name").GetComponent<UILabel>().text = name;
		GetbyPath("Anchor_Center/Name/LB_Code").GetComponent<UILabel>().text = code;
		// The birth text is day, then the month number cast to the Month enum, then year,
		// separated by spaces, so the month shows as that enum's text rather than as a number.
		string birth = time.Day+" "+(Month)time.Month+" "+time.Year;
		GetbyPath("Anchor_Center/Name/LB_Birth").GetComponent<UILabel>().text = birth;
	}
}
