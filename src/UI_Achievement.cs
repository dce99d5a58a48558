/*
 * Builds and refreshes the achievement screen from the player's achievement data. InitializeUI
 * wires the buttons and subscribes to two events, then SetUI fills the header totals, the group
 * list and the milestone progress bar. Clicking a group stores its id in currentGroup, and
 * SetGroupData flattens that group's levels and achievements into one detail object. The Fresh
 * event redraws that group and the header. The NewMsg event and the back button rebuild the list,
 * and also the detail if its frame is showing. Closing drops both subscriptions before returning
 * to the main screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UI_Achievement : UI_Logic
{
    private SPUI_Achievement spui;						//界面显示
	private AchivementData AchData;
	private ISubscriber sbFresh;						//订阅名称
	private ISubscriber sbFreshMainUI;
	private byte currentGroup;							//当前选中的组
	private int newGroupIndex;							//有可领取奖励的成就组的ID+1

	public override void InitializeUI()
	{
		spui = gameObject.GetComponent<SPUI_Achievement>();
        UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
		UIEventListener.Get(spui.BT_Back).onClick += OnClickBack;
		AchData = PlayerData.Instance.Achievement;
	
		// Both subscriptions stay live until ClickClose unsubscribes them, so each later Fresh or
		// NewMsg event reaches this page while it is open.
		sbFresh = EventManager.Subscribe(EventNames.AchievenMent.Fresh);
		sbFresh.Handler = FreshOneGroup;
		sbFreshMainUI = EventManager.Subscribe(EventNames.AchievenMent.NewMsg);
		sbFreshMainUI.Handler = FreshMainUI;
		SetUI();
		spui.OnClickItem = OnClickItem;
		StartCoroutine(ShowGuidance());
		//成就引导不可关闭
		spui.BT_Close.GetComponent<BoxCollider>().enabled = false;
	}

	private IEnumerator ShowGuidance()
	{
		// Waits 0.3 seconds, starts branch guidance and only then re-enables the close collider,
		// so the screen cannot be closed during that delay.
		yield return new  WaitForSeconds(0.3f);
		Globals.MGuidanceManager.BranchGuidance(30, 0);
		spui.BT_Close.GetComponent<BoxCollider>().enabled = true;
	}
	
	//设置成就系统界面
	private void SetUI()
	{
		//设置最上方的总的士气和成就值，设置左侧大类列表情况
		List<GameObject> BTClick = spui.SetMain(SetGroupListData(),newGroupIndex);
		foreach (GameObject go in BTClick)
		{
			UIEventListener.Get(go).onClick += ClickGroup;
		}

		//填充奖杯（里程碑）数据
	   
		AchievementConfigConfig Config = Globals.MDataTableManager.GetConfig<AchievementConfigConfig>();
		
		List<SPUI_Achievement.PBItem> pbList = new List<SPUI_Achievement.PBItem>();

		foreach (AchievementConfigConfig.AchievementConfigObject data in Config._dictAchievementConfigObject.Values)
		{
			SPUI_Achievement.PBItem pbitem = new SPUI_Achievement.PBItem();
			pbitem.critucal = data.Critical;
			pbitem.morale = data.Morale;
			pbList.Add(pbitem);
		}

		// Milestones are ordered by ascending morale before they reach the bar, so config values
		// 300, 100, 200 arrive as 100, 200, 300.
		pbList.Sort((SPUI_Achievement.PBItem A, SPUI_Achievement.PBItem B) => { return A.morale.CompareTo(B.morale); });
		
		spui.InitProgreesBar(pbList);
		
		//填充总士气数值
		spui.SetVal(AchData.Morale, AchData.AchivementCritical, AchData.CompelteNum, AchData.AchivementInID.Count);
	}

	//返回主菜单
	private void OnClickBack(GameObject go)
	{
		FreshMainUI(null);
	}

	//响应通知刷新主界面
	private void FreshMainUI(object[] args)
	{
		//设置界面数据
		spui.FreshMain(SetGroupListData(), newGroupIndex);
		// The group detail is rebuilt only while the detail frame is active in the hierarchy;
		// otherwise only the list is refreshed.
		if (!spui.FR_Detail.activeInHierarchy)
			return;
		spui.FreshGroupDetail(SetGroupData(currentGroup));
	}

	/// <summary>
	/// 返回主菜单
	/// </summary>
	/// <pram="GameObject">the button object which send message</pram>
	public void ClickClose(GameObject go)
	{
		sbFresh.Unsubscribe();
		sbFreshMainUI.Unsubscribe();
		Globals.MResourceManager.ClearPool();
		
		RetrunMain(go);
	}

	/// <summary>
	/// 显示“具体的成就组”界面
	/// </summary>
	/// <pram="GameObject">the button object which send message</pram>
	private void ClickGroup(GameObject go)
	{
		// The button's name must be a numeric group id that fits a byte; byte.Parse throws on
		// anything else, such as "abc" or "300".
		currentGroup = byte.Parse(go.name);
		spui.SetGroupDetail(SetGroupData(currentGroup));
	}

	/// <summary>
	/// 填充主界面的“大类列表”数据
	/// </summary>
    private List<SPUI_Achievement.GroupItem> SetGroupListData()
    {
		// newGroupIndex becomes the 1-based position, in dictionary enumeration order, of the
		// first group flagged hasNew, or stays 1 when none is. For example, with the second and
		// fourth groups new, it becomes 2. That position is counted before the id sort below, so
		// it can differ from the group's place in the sorted list.
		newGroupIndex = 1;
	    bool firstNew = false;
		int tempIndex = 0;

		//大类列表
		List<SPUI_Achievement.GroupItem> items = new List<SPUI_Achievement.GroupItem>();
		
		//填充data
		foreach (AchivementGroup group in AchData.AchivementGroups.Values)
		{
			SPUI_Achievement.GroupItem aitem = new SPUI_Achievement.GroupItem();
			aitem.name = group.Name;
		    aitem.morale = group.GroupMorale;
		    aitem.id = group.Type;
		    aitem.icon = group.Icon;
		    aitem.level = group.Level;
		    aitem.hasNew = group.hasNew;

		    tempIndex++;
		    if (!firstNew && aitem.hasNew)
		    {
			    firstNew = true;
			    newGroupIndex = tempIndex;
		    }

			aitem.isLimit = group.isLimit;
			items.Add(aitem);
		}

		// Groups are returned in ascending id order, whatever order the dictionary enumerated them
		// in.
		items.Sort((SPUI_Achievement.GroupItem A, SPUI_Achievement.GroupItem B) => { return A.id.CompareTo(B.id); });

        return items;
    }

	/// <summary>
	/// 填充某个成就组的数据
	/// </summary>
	/// <param name="groupID">成就组id</param>
    private SPUI_Achievement.GroupDetail SetGroupData(byte groupID)
    {
		SPUI_Achievement.GroupDetail data = new SPUI_Achievement.GroupDetail();

		//组 级别
		data.level = AchData.AchivementGroups[groupID].Level;

		//组 士气
		data.morale = AchData.AchivementGroups[groupID].GroupMorale;

		//显示进度
		data.allNum = AchData.AchivementGroups[groupID].AllCount;
		data.cmpNum = AchData.AchivementGroups[groupID].CompeleteCount;

		//填充子级别数据
		foreach (AchivementLevelGroup childLevel in AchData.AchivementGroups[groupID].AchivementLevelGroups.Values)
		{
			SPUI_Achievement.LevelItem lItem =  new SPUI_Achievement.LevelItem();

			lItem.level = childLevel.Level;
				
			// The level icon name is the group icon with the level appended, so icon "cup" at
			// level 2 gives "cup2".
			lItem.icon = AchData.AchivementGroups[groupID].Icon + lItem.level;

			lItem.extraMorale = childLevel.ExtraMorale;

			lItem.hasNew = childLevel.hasNew;
			//填充单个成就的信息
			foreach (Achivement sinAch in childLevel.Achivements)
			{
				SPUI_Achievement.Item data_item = new SPUI_Achievement.Item();
				data_item.id = sinAch.ID;
				data_item.isOpen = sinAch.isOpen;
				data_item.hasGet = sinAch.HasGet;
				data_item.Desc = sinAch.Desc;
				data_item.Name = sinAch.Name;
				data_item.morale = sinAch.Morale;
				data_item.allNum = sinAch.Denominator;
				data_item.compeleteNum = sinAch.Numerator;
				lItem.items.Add(data_item);
			}

			// Entries are stored by level number, so a later level group with the same level
			// replaces an earlier one.
			data.levels[childLevel.Level] = lItem;
		}

        return data;
    }

	/// <summary>
	/// 刷新当前组
	/// </summary>
	/// <param name="agrs"></param>
	private void FreshOneGroup(object[] agrs)
	{
		// Redraws currentGroup, the last group clicked. The header is also reset because claiming
		// changes the totals.
		Globals.MSoundManager.PlaySound("GetTheAchievement");
		//刷新当前组显示
		spui.FreshGroupDetail(SetGroupData(currentGroup));

	 	//更新顶部信息
		spui.SetVal(AchData.Morale, AchData.AchivementCritical, AchData.CompelteNum, AchData.AchivementInID.Count);
	}

	/// <summary>
	/// 执行领取成就的请求
	/// </summary>
	private void OnClickItem(GameObject go)
	{
		int id = int.Parse(go.name);
		// A claim is sent only when the achievement is not yet taken and its progress is full. For
		// example, 5/5 sends the request, while 4/5 or an already-taken 5/5 does nothing.
		if (!AchData.AchivementInID[id].HasGet && AchData.AchivementInID[id].Numerator == AchData.AchivementInID[id].Denominator)
		{
			NetSender.Instance.OnAchievementGet(id);
		}
	}
}
