/*
 * Builds the monster handbook. On init it copies every MonsterEffectConfig entry into
 * spui.zombiedInfoList sorted by Rank and shows page 1. The left and right buttons then step
 * currentPage through the list, wrapping at each end.
 */
using UnityEngine;

public class UI_HandBook : UI_Logic
{
	SPUI_HandBook spui;

	MonsterEffectConfig MonsterEftCfg;

	int currentPage = 1;

	public UI_HandBook()
	{
		
	}

	public override void InitializeUI () {
		spui = gameObject.GetComponent<SPUI_HandBook> ();
		
		UIEventListener.Get (spui.BT_Close).onClick += ClickClose;
		UIEventListener.Get (spui.BT_Left).onClick += ClickLeft;
		UIEventListener.Get (spui.BT_Right).onClick += ClickRight;

		MonsterEftCfg = Globals.MDataTableManager.GetConfig<MonsterEffectConfig>();
		
		SetZombieds ();
	}
	
	void SetZombieds()
	{
		SetZombiedList ();

		if (spui.zombiedInfoList != null)
		{
			spui.zombiedInfoList.Sort ((zombiedX, zombiedY) =>
			        {
				return zombiedX.Rank.CompareTo (zombiedY.Rank);
			});
		}

		spui.SetZombiedsPageInfo (currentPage);
	}
	
	void SetZombiedList()
	{
		spui.zombiedInfoList.Clear ();

		// An empty config leaves the list cleared and adds nothing.
		if (MonsterEftCfg._dictMonsterEffectObject.Count <= 0)
		{
			return;
		}
			foreach (var item in MonsterEftCfg._dictMonsterEffectObject.Values)
			{
				ZombiedInfo ZH = new ZombiedInfo ();
				
				ZH.Id = item.Id;
				ZH.ResName = item.ResName;
				ZH.HP = item.HP;
				ZH.Attack = item.Attack;
				ZH.Speed = item.Speed;
				ZH.Armor = item.Armor;
				ZH.Dodge = item.Dodge;
				ZH.Recover = item.Recover;
				ZH.Desc = item.Desc;
				ZH.Rank = item.Rank;
				// The sound clip path is derived from the resource name, e.g. ResName "boss" gives
				// "zombies/boss-2".
				ZH.Sound = "zombies/"+item.ResName+"-2";
				
				spui.zombiedInfoList.Add (ZH);
			}

		spui.zombiedInfoList.Sort ((a, b) => {
			return a.Rank.CompareTo(b.Rank);
		});
	}
	
	public void ClickClose( GameObject go)
	{
		Close ();
	}

	public void ClickLeft( GameObject go)
	{
		// Stepping left from page 1 wraps to the last page, numbered by the list count; e.g. with
		// 5 entries, page 1 goes to 5.
		if (currentPage <= 1) {
			currentPage =  spui.zombiedInfoList.Count;
		}
		else {
			currentPage--;
		}

		spui.SetZombiedsPageInfo (System.Math.Abs (currentPage));
	}
	
	public void ClickRight( GameObject go)
	{
		// Stepping right past the last entry wraps back to page 1.
		if (currentPage >= spui.zombiedInfoList.Count) {
			currentPage = 1;
		}
		else {
			currentPage++;
		}
		
		spui.SetZombiedsPageInfo (System.Math.Abs (currentPage));
	}
}
