/*
 * Runs the plane remould panel. InitializeSPUI looks up the buttons, labels, effect object and
 * plane Animation by hierarchy path, and it has to run before the other methods because they use
 * those cached references. SetPlanRemouldInfo reads the current level's stats from
 * planRemouldList. Below lastLevel it also previews the next entry's stats; at or above lastLevel
 * it shows "Max" and turns the remould button off. PlaneLevelUp restarts the level-up effect and
 * starts a coroutine that plays a one-shot plane clip, then resumes the idle clip from the point
 * it had reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SPUI_AirportRemould : SPUI_Panel {
	private UILabel LB_FuelTank;
	private UILabel LB_ReserveDepot;
	private UILabel LB_RemainNum;
	

	public GameObject BT_Remould{get; private set;}
	public GameObject BT_Close{get; private set;}
	public GameObject BT_Left{get; private set;}
	public GameObject BT_Right{get; private set;}
	public GameObject BT_Add{get; private set;}
	GameObject LevelUpEft;
	Animation PlaneAnimation;

	/// <summary>
	/// Level at and above which the panel shows Max. For any level below it, planRemouldList must
	/// also hold entry level + 1.
	/// </summary>
	public int lastLevel;
	
	public List<PlanRemouldInfo> planRemouldList = new List<PlanRemouldInfo>();

	protected override void InitializeSPUI() {
		BT_Remould = GetbyPath("Anchor_Center/FR_Right/BT_Remould");
		BT_Close = GetbyPath("Anchor_Center/BT_Close");
		BT_Left = GetbyPath("Anchor_Center/FR_Left/BT_Left");
		BT_Right = GetbyPath("Anchor_Center/FR_Left/BT_Right");
		BT_Add = GetbyPath("Anchor_Center/FR_Left/BT_Add");

		LB_FuelTank = GetbyPath("Anchor_Center/FR_Left/LB_FuelTank").GetComponent<UILabel>();
		LB_ReserveDepot = GetbyPath("Anchor_Center/FR_Left/LB_ReserveDepot").GetComponent<UILabel>();
		LB_RemainNum = GetbyPath("Anchor_Center/FR_Right/LB_Num").GetComponent<UILabel>();

		LevelUpEft = GetbyPath("Anchor_Center/FR_Left/Plane/T_UI_APQ_GZ");

		PlaneAnimation = GetbyPath("Anchor_Center/FR_Left/Plane/SP_Plan").GetComponent<Animation>();
	}

	public void SetPlanRemouldInfo(int level, int planOil, int airportOil, int ammoConsume, int reformItem,int planRemouldTotal)
	{
		// level indexes planRemouldList directly, so entry 0 is level 0; an index past the end
		// throws ArgumentOutOfRangeException.
		var current = planRemouldList[level];
		PlanRemouldInfo nextLevel;
		if(level < lastLevel)
		{
			nextLevel= planRemouldList[level+1];
			SetLabelText(GetbyPath("Anchor_Center/FR_Right/LB_Level"), string.Format(Language.Instance.GetWord(1000039), level));
			GetbyPath("Anchor_Center/FR_Right/UpObj").SetActive(true);
			SetLabelText(GetbyPath("Anchor_Center/FR_Right/UpObj/LB_AttackAdd"), nextLevel.Atk.ToString());
			SetLabelText(GetbyPath("Anchor_Center/FR_Right/UpObj/LB_OilAdd"), nextLevel.MaxOil);
			SetLabelText(GetbyPath("Anchor_Center/FR_Right/UpObj/LB_PlanTimeAdd"), nextLevel.ReadyTime.ToString());
		}
		else
		{
			nextLevel = planRemouldList[level];
			SetLabelText(GetbyPath("Anchor_Center/FR_Right/LB_Level"), "Max");
			BT_Remould.GetComponent<UISprite>().color = Color.black;
			BT_Remould.GetComponent<BoxCollider>().enabled = false;

			GetbyPath("Anchor_Center/FR_Right/UpObj").SetActive(false);
		}
		
		SetLabelText(GetbyPath("Anchor_Center/FR_Right/LB_Attack"), current.Atk.ToString());
		SetLabelText(GetbyPath("Anchor_Center/FR_Right/LB_Oil"), current.MaxOil);
		SetLabelText(GetbyPath("Anchor_Center/FR_Right/LB_PlanTime"), current.ReadyTime.ToString());



		SetLabelText(GetbyPath("Anchor_Center/FR_Right/LB_AmmoExpend"), ammoConsume);
		// The owned count is wrapped in an NGUI colour tag closed by [-], so only that number is
		// coloured: owning 3 of 10 shows a coloured 3 followed by /10.
		SetLabelText(LB_RemainNum.gameObject, "[DCA200]" + reformItem + "[-]/" + planRemouldTotal);
		LB_FuelTank.text =  planOil.ToString();
		LB_ReserveDepot.text = airportOil.ToString();
	}

	float animationIdleTime;
	Coroutine nextAnition;
	const string ANIMATION_GZ = "UI_APQ_GZ_GZ";
	const string ANIMATION_FJ = "UI_APQ_GZ_FJ";
	
	public void PlaneLevelUp()
	{
		// Turning the effect off first when it is already showing makes the SetActive(true) below
		// restart it instead of leaving it as it is.
		if( LevelUpEft.activeInHierarchy)
			LevelUpEft.SetActive(false);
		LevelUpEft.SetActive(true);
		
		// A sequence still stored from an earlier call is stopped, and the idle time captured at
		// that point is kept rather than read again now.
		if(nextAnition != null)
		{
			StopCoroutine(nextAnition);
		}
		else
		{
			animationIdleTime = PlaneAnimation[ANIMATION_FJ].time;
		}
		
		nextAnition = StartCoroutine(NextAnimation());
	}
	
	IEnumerator NextAnimation()
	{
		// Rewinds so that each level-up plays the one-shot clip from its start.
		PlaneAnimation[ANIMATION_GZ].time = 0;
		PlaneAnimation.Play(ANIMATION_GZ);
		
		// Polls once per frame until the one-shot clip ends, then hands back to the idle clip at
		// its saved time.
		while(PlaneAnimation.IsPlaying(ANIMATION_GZ))
		{
			yield return null;
		}
		PlaneAnimation[ANIMATION_FJ].time = animationIdleTime;
		PlaneAnimation.Play(ANIMATION_FJ);
	}
}
