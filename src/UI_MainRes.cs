/*
 * Runs a panel for three resource buildings, each tied to one resource point. For the selected
 * point it shows production info, building level-up, mercenary training and mercenary recovery,
 * and sends start, rush and cancel requests. InitializeUI wires the buttons, reads the rush cost
 * parameters, maps the three building buttons to point ids and subscribes to four events whose
 * handlers rebuild the matching tab. Picking a building sets the shared selceted point, which
 * every refresh, click handler and FixedUpdate countdown reads, so a building must be chosen
 * before any of them run. Three Timer objects hold per-tab countdown state that FixedUpdate
 * recomputes each physics step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_MainRes : UI_Logic
{
	/// <summary>
	/// View component found on the same GameObject in InitializeUI; all drawing and all reading of
	/// user choices go through it.
	/// </summary>
	private SPUI_MainRes spui;

	/// <summary>
	/// Maps each building button to its resource point id. It is filled in InitializeUI and used
	/// both ways: button to id in ClickBuildingBt, and id to button in ClickedBuildingInMain.
	/// </summary>
	private Dictionary<GameObject, int> mainResPoints = new Dictionary<GameObject, int>();

	/// <summary>
	/// Subscription handles are kept so CloseClick can unsubscribe them; each one is bound to one
	/// refresh handler.
	/// </summary>
	private ISubscriber subFreshLevelUp;

	private ISubscriber subFreshTrain;

	private ISubscriber subFreshRecover;

	private ISubscriber subFreshFood;

	/// <summary>
	/// Set by ClickedBuildingInMain; a value of 1 makes closing return to the backpack panel
	/// instead of going through RetrunMain.
	/// </summary>
	private int _flag;

	/// <summary>
	/// The point being shown, taken from PlayerData.Instance.ResourcePointDic; it stays null until
	/// a building is chosen.
	/// </summary>
	private ResourcePoint selceted;

	/// <summary>
	/// The last left tab clicked. It is reopened when another building is chosen, so the same tab
	/// stays visible.
	/// </summary>
	private GameObject currentleftBt;

	/// <summary>
	/// Handle of the running IEFoodGet coroutine. It is stopped before a new one starts, so only
	/// one coroutine writes the food label.
	/// </summary>
	private Coroutine CourtieFoodGet;

	/// <summary>
	/// Countdown state for the level-up tab; RefreshLvUpUI sets its start and total, and
	/// FixedUpdate derives the rest.
	/// </summary>
	private UI_MainRes.Timer levelUpTimer = new UI_MainRes.Timer();

	private UI_MainRes.Timer trainTimer = new UI_MainRes.Timer();

	private UI_MainRes.Timer recoverTimer = new UI_MainRes.Timer();

	/// <summary>
	/// The six cd_ fields pair up per tab and are passed with a remaining time to HelpUtil.CD2Oil
	/// to price an instant finish; they are read once in InitializeUI.
	/// </summary>
	private float cd_recover_c1;

	private int cd_recover_c2;

	private float cd_buliding_c1;

	private int cd_building_c2;

	private float cd_train_c1;

	private int cd_train_c2;

	/// <summary>
	/// The title and picture parts: leftStr comes from the tab, while rightStr and picName come
	/// from the building. SetTitle joins them.
	/// </summary>
	private string picName = string.Empty;

	private string rightStr = string.Empty;

	private string leftStr = string.Empty;

	/// <summary>
	/// Several buttons share ClickBuildingBt or ClickLeftBt; those handlers tell buttons apart by
	/// comparing the sender with the spui fields.
	/// </summary>
	public override void InitializeUI()
	{
		this.spui = base.gameObject.GetComponent<SPUI_MainRes>();
		UIEventListener.Get(this.spui.BT_Close).onClick += new UIEventListener.VoidDelegate(this.CloseClick);
		UIEventListener.Get(this.spui.BT_Farm).onClick += new UIEventListener.VoidDelegate(this.ClickBuildingBt);
		UIEventListener.Get(this.spui.BT_Prison).onClick += new UIEventListener.VoidDelegate(this.ClickBuildingBt);
		UIEventListener.Get(this.spui.BT_Town).onClick += new UIEventListener.VoidDelegate(this.ClickBuildingBt);
		UIEventListener.Get(this.spui.BT_Info).onClick += new UIEventListener.VoidDelegate(this.ClickLeftBt);
		UIEventListener.Get(this.spui.BT_LevelUp).onClick += new UIEventListener.VoidDelegate(this.ClickLeftBt);
		UIEventListener.Get(this.spui.BT_Train).onClick += new UIEventListener.VoidDelegate(this.ClickLeftBt);
		UIEventListener.Get(this.spui.BT_Recover).onClick += new UIEventListener.VoidDelegate(this.ClickLeftBt);
		UIEventListener.Get(this.spui.BT_LV_LevelUp).onClick += new UIEventListener.VoidDelegate(this.ClickLevelUp);
		UIEventListener.Get(this.spui.BT_LV_CD).onClick += new UIEventListener.VoidDelegate(this.ClickLevelUpCD);
		UIEventListener.Get(this.spui.BT_Train_Start).onClick += new UIEventListener.VoidDelegate(this.ClickStartTrain);
		UIEventListener.Get(this.spui.BT_Train_OKNow).onClick += new UIEventListener.VoidDelegate(this.ClickCompleteTrainNow);
		UIEventListener.Get(this.spui.BT_Train_Cancle).onClick += new UIEventListener.VoidDelegate(this.ClickCancleTrain);
		UIEventListener.Get(this.spui.BT_Recover_Start).onClick += new UIEventListener.VoidDelegate(this.ClickRecoverStart);
		UIEventListener.Get(this.spui.BT_Recover_Cancle).onClick += new UIEventListener.VoidDelegate(this.ClickCancleRecover);
		UIEventListener.Get(this.spui.BT_Recover_OKNow).onClick += new UIEventListener.VoidDelegate(this.ClickCompleteRecover);
		UIEventListener.Get(this.spui.BT_GetFood).onClick += new UIEventListener.VoidDelegate(this.OnClickGetFood);
		this.cd_recover_c1 = Globals.MDataTableManager.GetFuncPara(113u);
		this.cd_recover_c2 = Globals.MDataTableManager.GetFuncParaInt(114u);
		this.cd_buliding_c1 = Globals.MDataTableManager.GetFuncPara(105u);
		this.cd_building_c2 = Globals.MDataTableManager.GetFuncParaInt(106u);
		this.cd_train_c1 = Globals.MDataTableManager.GetFuncPara(111u);
		this.cd_train_c2 = Globals.MDataTableManager.GetFuncParaInt(112u);
		// InitPoints only touches the spui buttons, so it does not depend on the map filled below.
		this.InitPoints();
		this.mainResPoints[this.spui.BT_Farm] = 3000001;
		this.mainResPoints[this.spui.BT_Prison] = 3000006;
		this.mainResPoints[this.spui.BT_Town] = 3000011;
		// Each event reruns the refresh for its tab, so a change to the point updates the open
		// view without reselecting.
		this.subFreshLevelUp = EventManager.Subscribe(EventNames.ResPoint.LevelUp);
		this.subFreshLevelUp.Handler = new Action<object[]>(this.RefreshLvUpUI);
		this.subFreshTrain = EventManager.Subscribe(EventNames.ResPoint.TrainMercenary);
		this.subFreshTrain.Handler = new Action<object[]>(this.RefreshTrainUI);
		this.subFreshRecover = EventManager.Subscribe(EventNames.ResPoint.RecoverMercenary);
		this.subFreshRecover.Handler = new Action<object[]>(this.RefreshRecoverUI);
		this.subFreshFood = EventManager.Subscribe(EventNames.ResPoint.FreshFood);
		this.subFreshFood.Handler = new Action<object[]>(this.FreshFood);
	}

	/// <summary>
	/// A building button is enabled only if at least one point of its area has Colorful status. For
	/// example, a Colorful Farm point with no Colorful Town or Prison point enables only BT_Farm.
	/// </summary>
	private void InitPoints()
	{
		bool active = false;
		bool active2 = false;
		bool active3 = false;
		foreach (ResourcePoint current in PlayerData.Instance.ResourcePointDic.Values)
		{
			if (current.resPoinStatus == EResPointStatus.Colorful)
			{
				if (current.areaBelong == ResourcePoint.Area.Farm)
				{
					active = true;
				}
				if (current.areaBelong == ResourcePoint.Area.Town)
				{
					active3 = true;
				}
				if (current.areaBelong == ResourcePoint.Area.Prison)
				{
					active2 = true;
				}
			}
		}
		this.spui.SetRightBtState(this.spui.BT_Farm, active);
		this.spui.SetRightBtState(this.spui.BT_Prison, active2);
		this.spui.SetRightBtState(this.spui.BT_Town, active3);
	}

	/// <summary>
	/// Stops the looping sound and drops all four subscriptions before leaving, so events no longer
	/// reach this panel. RefreshTrainUI also calls this method, with a null sender.
	/// </summary>
	private void CloseClick(GameObject sender)
	{
		Globals.MSoundManager.StopBGM2();
		this.subFreshLevelUp.Unsubscribe();
		this.subFreshTrain.Unsubscribe();
		this.subFreshRecover.Unsubscribe();
		this.subFreshFood.Unsubscribe();
		if (this._flag == 1)
		{
			base.Close();
			Globals.MUIManager.GetUI<UI_Backpack>().Hide(false);
		}
		else
		{
			this.RetrunMain(sender);
		}
	}

	/// <summary>
	/// Public entry point. It finds the button mapped to resPointId, selects that point, reopens
	/// the last left tab (Info by default) and highlights the button. For an id that is not in the
	/// map, selceted keeps its previous value.
	/// </summary>
	public void ClickedBuildingInMain(int resPointId, int flag = 0)
	{
		this._flag = flag;
		foreach (KeyValuePair<GameObject, int> current in this.mainResPoints)
		{
			if (current.Value == resPointId)
			{
				this.selceted = PlayerData.Instance.ResourcePointDic[resPointId];
				if (this.currentleftBt == null)
				{
					this.ClickLeftBt(this.spui.BT_Info);
				}
				else
				{
					this.ClickLeftBt(this.currentleftBt);
				}
				this.spui.ClickRightButton(current.Key);
			}
		}
		// SetShow runs after the tab refresh, so the SetTitle inside ClickLeftBt still shows the
		// previous building; the SetTitle call here corrects it.
		this.SetShow(resPointId);
		this.SetTitle();
		// With flag 1, the LevelUp tab is forced open after the normal selection, so it wins over
		// the remembered tab.
		if (flag == 1)
		{
			this.ClickLeftBt(this.spui.BT_LevelUp);
		}
	}

	/// <summary>
	/// Only the three mapped buttons are wired to this handler, so the dictionary lookup finds its
	/// key.
	/// </summary>
	private void ClickBuildingBt(GameObject sender)
	{
		this.ClickedBuilding(this.mainResPoints[sender]);
	}

	/// <summary>
	/// Follows the same selection path as ClickedBuildingInMain, but sets no flag and does not
	/// highlight a button.
	/// </summary>
	private void ClickedBuilding(int resPointId)
	{
		this.selceted = PlayerData.Instance.ResourcePointDic[resPointId];
		if (this.currentleftBt == null)
		{
			this.ClickLeftBt(this.spui.BT_Info);
		}
		else
		{
			this.ClickLeftBt(this.currentleftBt);
		}
		this.SetShow(resPointId);
		this.SetTitle();
	}

	/// <summary>
	/// Picks the building name and picture path for one of the three known ids. Any other id leaves
	/// both fields at their previous values.
	/// </summary>
	private void SetShow(int resPointId)
	{
		if (resPointId == 3000001)
		{
			this.rightStr = Language.Instance.GetWord(1000441u);
			this.picName = "UI/UIAtlas/UITextrue/ResPoint/DT-NC";
		}
		else if (resPointId == 3000006)
		{
			this.rightStr = Language.Instance.GetWord(1000442u);
			this.picName = "UI/UIAtlas/UITextrue/ResPoint/DT-JY";
		}
		else if (resPointId == 3000011)
		{
			this.rightStr = Language.Instance.GetWord(1000443u);
			this.picName = "UI/UIAtlas/UITextrue/ResPoint/DT-ZD";
		}
	}

	/// <summary>
	/// Records the tab, sets its title word, rebuilds its content and starts its guidance branch.
	/// An unknown sender still becomes currentleftBt and is passed to spui, but no content is
	/// refreshed.
	/// </summary>
	private void ClickLeftBt(GameObject sender)
	{
		this.currentleftBt = sender;
		if (sender == this.spui.BT_Info)
		{
			this.leftStr = Language.Instance.GetWord(1000401u);
			this.RefreshInfoUI();
			Globals.MGuidanceManager.BranchGuidance(16, 0);
		}
		else if (sender == this.spui.BT_LevelUp)
		{
			this.leftStr = Language.Instance.GetWord(1000402u);
			this.RefreshLvUpUI(null);
			Globals.MGuidanceManager.BranchGuidance(17, 0);
		}
		else if (sender == this.spui.BT_Train)
		{
			this.leftStr = Language.Instance.GetWord(1000403u);
			this.RefreshTrainUI(null);
			Globals.MGuidanceManager.BranchGuidance(18, 0);
		}
		else if (sender == this.spui.BT_Recover)
		{
			this.leftStr = Language.Instance.GetWord(1000404u);
			this.RefreshRecoverUI(null);
			Globals.MGuidanceManager.BranchGuidance(19, 0);
		}
		this.spui.ClickLeftButton(sender);
		this.SetTitle();
	}

	private void SetTitle()
	{
		// Builds the title as "tab/building"; for example, leftStr "A" and rightStr "B" give
		// "A/B".
		this.spui.SetTitle(string.Format("{0}/{1}", this.leftStr, this.rightStr));
		this.spui.SetPic(this.picName);
	}

	/// <summary>
	/// Shows the current production numbers plus a description chosen by point id; an unknown id
	/// passes an empty description.
	/// </summary>
	private void RefreshInfoUI()
	{
		SPUI_MainRes.BasicInfo basicInfo = new SPUI_MainRes.BasicInfo();
		basicInfo.level = this.selceted.level;
		basicInfo.exp = this.selceted.EXPProduce;
		basicInfo.hp = this.selceted.HPProduce;
		basicInfo.food = this.selceted.FoodProduce;
		string b = string.Empty;
		if (this.selceted.id == 3000001)
		{
			b = Language.Instance.GetWord(1000601u);
		}
		else if (this.selceted.id == 3000006)
		{
			b = Language.Instance.GetWord(1000602u);
		}
		else if (this.selceted.id == 3000011)
		{
			b = Language.Instance.GetWord(1000603u);
		}
		this.spui.RefreshInfo(basicInfo, b);
		// Any earlier counter is stopped before a new one starts, so repeated Info clicks do not
		// stack coroutines.
		if (this.CourtieFoodGet != null)
		{
			base.StopCoroutine(this.CourtieFoodGet);
		}
		this.CourtieFoodGet = base.StartCoroutine(this.IEFoodGet());
	}

	/// <summary>
	/// args[0] must be a boxed int holding the collected amount. It is shown in a UI_Event popup
	/// under key 3, after the counter restarts.
	/// </summary>
	private void FreshFood(params object[] args)
	{
		if (this.CourtieFoodGet != null)
		{
			base.StopCoroutine(this.CourtieFoodGet);
		}
		this.CourtieFoodGet = base.StartCoroutine(this.IEFoodGet());
		int item = (int)args[0];
		Dictionary<int, int> dic = new Dictionary<int, int>
		{
			{
				3,
				item
			}
		};
		Globals.MUIManager.AddUI<UI_Event>(delegate(UI_Event page)
		{
			page.ShowItemsElsewhere(dic, null);
		});
	}

	/// <summary>
	/// When FoodStartTime is not positive, the coroutine hides the parent of the collect button and
	/// ends. Otherwise it writes CurrentFood() to the label every half second until StopCoroutine
	/// ends it. It reads selceted on every pass, so the label follows whichever point is selected.
	/// </summary>
	private IEnumerator IEFoodGet()
	{
		if (this.selceted.FoodStartTime <= 0L)
		{
			this.spui.BT_GetFood.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			for (;;)
			{
				this.spui.LB_FoodGet.text = this.selceted.CurrentFood().ToString();
				yield return new WaitForSeconds(0.5f);
			}
		}
		yield break;
	}

	/// <summary>
	/// Does nothing when CurrentFood() is zero or below; otherwise it sends a collect request for
	/// the selected point.
	/// </summary>
	private void OnClickGetFood(GameObject go)
	{
		if (this.selceted.CurrentFood() > 0)
		{
			NetSender.Instance.GetResorceFood(this.selceted.id);
		}
	}

	/// <summary>
	/// Builds the stats for the current and next level. At or above MaxBuilingLevel the next-level
	/// block stays default, and the maxed flag is passed to the view instead.
	/// </summary>
	private void RefreshLvUpUI(params object[] args)
	{
		SPUI_MainRes.BasicInfo basicInfo = new SPUI_MainRes.BasicInfo();
		basicInfo.level = this.selceted.level;
		basicInfo.exp = this.selceted.EXPProduce;
		basicInfo.hp = this.selceted.HPProduce;
		basicInfo.food = this.selceted.FoodProduce;
		this.spui.RefreshInfo(basicInfo, string.Empty);
		bool flag = basicInfo.level >= PlayerData.Instance.DataReadOnly.MaxBuilingLevel;
		SPUI_MainRes.BasicInfo basicInfo2 = new SPUI_MainRes.BasicInfo();
		if (!flag)
		{
			basicInfo2.level = this.selceted.level + 1;
			basicInfo2.exp = this.selceted.EXPProduceNext;
			basicInfo2.hp = this.selceted.HPProduceNext;
			basicInfo2.food = this.selceted.FoodProduceNext;
		}
		// A level-up counts as running while the time elapsed since startLevelTime is at most
		// allLevelUpTime. Otherwise the duration shown is the configured time for the area
		// location and current level. For example, allLevelUpTime 600 with 700 s elapsed counts as
		// not running.
		int num = this.selceted.allLevelUpTime;
		int levelUpNeedItemCount = this.selceted.LevelUpNeedItemCount;
		int itemNum = PlayerData.Instance.GetItemNum(this.selceted.LevelUpNeedItem);
		string icon = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(this.selceted.LevelUpNeedItem).Icon;
		bool isLevelUping = Globals.MTimeManager.PassTime(this.selceted.startLevelTime) <= num;
		if (!isLevelUping)
		{
			num = (int)Globals.MDataTableManager.GetConfig<MainAreaConfig>().GetConfigElement(this.selceted.maparea.Location, this.selceted.level).Time;
		}
		this.spui.RefreshLevelStart(basicInfo, basicInfo2, levelUpNeedItemCount, itemNum, icon, isLevelUping, num, flag);
		// FixedUpdate derives the elapsed time, remaining time and oil price from these two values
		// each step.
		this.levelUpTimer.startTime = this.selceted.startLevelTime;
		this.levelUpTimer.allTime = num;
		// The sound is stopped first and restarted only while a level-up runs, so on this tab it
		// plays only for an active job.
		Globals.MSoundManager.StopBGM2();
		if (isLevelUping)
		{
			Globals.MSoundManager.PlayBGM2("SoundBuilding");
		}
	}

	/// <summary>
	/// Checks the required item count locally and shows a message when the player is short;
	/// otherwise it asks the server to start the upgrade.
	/// </summary>
	public void ClickLevelUp(GameObject sender)
	{
		if (this.selceted.LevelUpNeedItemCount > PlayerData.Instance.GetItemNum(this.selceted.LevelUpNeedItem))
		{
			Globals.MUIManager.CreatMessageLabel(1000428u);
			return;
		}
		NetSender.Instance.OnPointLvUpReq(this.selceted.id);
	}

	public void ClickLevelUpCD(GameObject sender)
	{
		// restTime comes from the latest FixedUpdate, so the oil checked here matches the price on
		// screen.
		if (HelpUtil.CD2Oil(this.levelUpTimer.restTime, this.cd_buliding_c1, this.cd_building_c2) > PlayerData.Instance.BasicData.Oil)
		{
			Globals.MUIManager.CreatMessageLabel(1000430u);
			return;
		}
		Globals.MUIManager.CreatMBSuerDo(delegate(GameObject go)
		{
			NetSender.Instance.OnPointLvUpCompeleteReq(this.selceted.id, true);
		}, Language.Instance.GetWord(1000429u), 0);
	}

	private void RefreshTrainUI(params object[] args)
	{
		// The panel closes when the point is no longer Colorful.
		if (this.selceted.resPoinStatus != EResPointStatus.Colorful)
		{
			this.CloseClick(null);
			return;
		}
		List<SPUI_MainRes.MerUIData> list = new List<SPUI_MainRes.MerUIData>();
		Dictionary<int, MercenaryData> mercenaryDic = PlayerData.Instance.MercenaryDic;
		// A running job lists only its own mercenary and primes trainTimer. When no job runs,
		// every ACTIVE mercenary is listed as a candidate.
		if (this.selceted.IsTraining)
		{
			SPUI_MainRes.MerUIData merUIData = new SPUI_MainRes.MerUIData();
			MercenaryData mercenaryData = mercenaryDic[this.selceted.trainingMercenary];
			merUIData.exp = mercenaryData.Exp;
			merUIData.thisLvExp = mercenaryData.ThisLevelExp;
			merUIData.nextLvExp = mercenaryData.NextLevelExp;
			merUIData.icon = mercenaryData.ResName;
			merUIData.lv = mercenaryData.Lv;
			merUIData.id = mercenaryData.ID;
			merUIData.name = mercenaryData.Name;
			list.Add(merUIData);
			// expStart is the experience at refresh time; FixedUpdate adds the elapsed gain to it.
			this.trainTimer.startTime = this.selceted.startTrainTime;
			this.trainTimer.allTime = this.selceted.allTrainTime;
			this.trainTimer.expNow = list[0].exp;
			this.trainTimer.expNext = list[0].nextLvExp;
			this.trainTimer.expStart = list[0].exp;
			this.trainTimer.addEachHour = this.selceted.EXPProduce * (this.selceted.isSpeedUp ? 2 : 1);
			// The experience estimate is the mercenary's experience at refresh plus elapsed hours
			// times the building's EXPProduce, doubled for a speed-up job as in the preview. For example,
			// 5400 s elapsed at 20 per hour adds 30.
			this.trainTimer.expNow = this.trainTimer.expStart + (int)(Globals.MTimeManager.PassTime(this.selceted.startTrainTime) / 3600f * this.trainTimer.addEachHour);
			// The level and next threshold are recomputed from the estimated experience, not taken
			// from the stored level.
			this.trainTimer.lv = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetLevelByExp(this.trainTimer.expNow);
			this.trainTimer.expNext = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetExpByLevel(this.trainTimer.lv + 1);
		}
		else
		{
			foreach (MercenaryData current in mercenaryDic.Values)
			{
				if (current.MercenaryStates == EMercenaryStates.ACTIVE)
				{
					SPUI_MainRes.MerUIData item = new SPUI_MainRes.MerUIData
					{
						name = current.Name,
						exp = current.Exp,
						thisLvExp = current.ThisLevelExp,
						nextLvExp = current.NextLevelExp,
						icon = current.ResName,
						lv = current.Lv
					};
					// At or above the config MaxLevel, the bar is drawn full: exp and the upper
					// bound both equal ThisLevelExp, and the previous level's EXP is the lower
					// bound.
					if (item.lv >= Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxLevel)
					{
						item.exp = current.ThisLevelExp;
						item.thisLvExp = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetConfigElementByID(item.lv - 1).EXP;
						item.nextLvExp = current.ThisLevelExp;
					}
					item.id = current.ID;
					item.name = current.Name;
					list.Add(item);
				}
			}
		}
		// Parameters 49 and 50 are multiplied by hours below and in ClickStartTrain and compared
		// with food and bullets, so they act as per-hour food and bullet costs.
		int funcParaInt = Globals.MDataTableManager.GetFuncParaInt(49u);
		int funcParaInt2 = Globals.MDataTableManager.GetFuncParaInt(50u);
		// The speed-up toggle is reset and the preview cost lines are cleared before the figures
		// for the current job are drawn.
		this.spui.TG_Train.value = false;
		this.spui.SetTrain(funcParaInt, funcParaInt2, 0, 0, PlayerData.Instance.BasicData.Bullets, PlayerData.Instance.BasicData.Food, 0, 0);
		// The cost of the current job is whole hours times the per-hour cost, and bullets count
		// only when the job is sped up. Partial hours are dropped, so 5400 s counts as 1 hour;
		// 7200 s at 5 food per hour gives 10 food.
		int food = funcParaInt * (this.selceted.allTrainTime / 3600);
		int bullet = 0;
		if (this.selceted.isSpeedUp)
		{
			bullet = funcParaInt2 * (this.selceted.allTrainTime / 3600);
		}
		this.spui.RefreshTrain(list, food, bullet, Globals.MTimeManager.PassTime(this.selceted.startTrainTime), this.selceted.allTrainTime, PlayerData.Instance.BasicData.Bullets, PlayerData.Instance.BasicData.Food);
		// Slider limits are the hours affordable with current food or bullets, each capped by
		// parameter 90. For example, 100 food at 5 per hour with a cap of 24 allows 20 hours.
		int funcParaInt3 = Globals.MDataTableManager.GetFuncParaInt(90u);
		this.spui.maxTrainTimeSingle = Mathf.Min(PlayerData.Instance.BasicData.Food / funcParaInt, funcParaInt3);
		this.spui.maxTrainTimeDoblue = Mathf.Min(PlayerData.Instance.BasicData.Bullets / funcParaInt2, funcParaInt3);
		this.spui.minTrainTime = 0;
		// Preview for a chosen hour count. The gain is EXPProduce times hours, doubled when the
		// toggle is on; a new level is passed only when the gain crosses a level, otherwise 0. For
		// example, EXPProduce 20 for 3 hours with the toggle on gives 120.
		this.spui.SetTrainRes += delegate(int hour, int exp)
		{
			int num = this.spui.TG_Train.value ? 2 : 1;
			int num2 = this.selceted.EXPProduce * hour * num;
			int num3 = funcParaInt2 * hour;
			int num4 = funcParaInt * hour;
			int levelByExp = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetLevelByExp(exp);
			int levelByExp2 = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetLevelByExp(num2 + exp);
			int num5 = 0;
			if (levelByExp2 > levelByExp)
			{
				num5 = levelByExp2;
			}
			this.spui.SetTrain(funcParaInt, funcParaInt2, num3, num4, PlayerData.Instance.BasicData.Bullets, PlayerData.Instance.BasicData.Food, num2, num5);
		};
		Globals.MSoundManager.StopBGM2();
		if (this.selceted.IsTraining)
		{
			Globals.MSoundManager.PlayBGM2("SoundTraining");
		}
	}

	/// <summary>
	/// Reads the mercenary id, hours and speed-up flag from the view, then checks in order: hours,
	/// mercenary, bullets (only when sped up), food and level cap. The first failing check shows
	/// its message; the request is sent only if every check passes.
	/// </summary>
	private void ClickStartTrain(GameObject sender)
	{
		int num = 0;
		int num2 = 0;
		bool isSpeed = false;
		this.spui.GetTrainInfo(ref num, ref num2, ref isSpeed);
		if (num2 <= 0)
		{
			Globals.MUIManager.CreatMessageLabel(1000440u);
			return;
		}
		if (num < 0)
		{
			Globals.MUIManager.CreatMessageLabel(1000439u);
			return;
		}
		if (isSpeed && PlayerData.Instance.BasicData.Bullets < num2 * Globals.MDataTableManager.GetFuncParaInt(50u))
		{
			Globals.MUIManager.CreatMessageLabel(1000438u);
			return;
		}
		if (PlayerData.Instance.BasicData.Food < num2 * Globals.MDataTableManager.GetFuncParaInt(49u))
		{
			Globals.MUIManager.CreatMessageLabel(1000437u);
			return;
		}
		if (PlayerData.Instance.MercenaryDic[num].Lv >= Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxLevel)
		{
			Globals.MUIManager.CreatMessageLabel(1000435u);
			return;
		}
		NetSender.Instance.OnResPointTrainReq(this.selceted.id, num, num2, isSpeed);
	}

	/// <summary>
	/// Uses the same oil check and confirmation as the level-up rush, priced with the training
	/// parameters and trainTimer.restTime.
	/// </summary>
	private void ClickCompleteTrainNow(GameObject sender)
	{
		if (HelpUtil.CD2Oil(this.trainTimer.restTime, this.cd_train_c1, this.cd_train_c2) > PlayerData.Instance.BasicData.Oil)
		{
			Globals.MUIManager.CreatMessageLabel(1000432u);
			return;
		}
		Globals.MUIManager.CreatMBSuerDo(delegate(GameObject go)
		{
			NetSender.Instance.OnResPointTrainCompeleteReq(this.selceted.id, true);
		}, Language.Instance.GetWord(1000431u), 0);
	}

	/// <summary>
	/// After confirmation, sends the completion request with false, which is the path this cancel
	/// button uses.
	/// </summary>
	private void ClickCancleTrain(GameObject sender)
	{
		Globals.MUIManager.CreatMBSuerDo(delegate(GameObject go)
		{
			NetSender.Instance.OnResPointTrainCompeleteReq(this.selceted.id, false);
		}, Language.Instance.GetWord(1000424u), 0);
	}

	private void RefreshRecoverUI(params object[] args)
	{
		List<SPUI_MainRes.MerUIData> list = new List<SPUI_MainRes.MerUIData>();
		Dictionary<int, MercenaryData> mercenaryDic = PlayerData.Instance.MercenaryDic;
		// A running recovery lists only its own mercenary and primes recoverTimer. When no
		// recovery runs, each ACTIVE mercenary is listed.
		if (this.selceted.IsRecovering)
		{
			SPUI_MainRes.MerUIData merUIData = new SPUI_MainRes.MerUIData();
			MercenaryData mercenaryData = mercenaryDic[this.selceted.recoveringMercenary];
			merUIData.exp = mercenaryData.Exp;
			merUIData.hp = mercenaryData.HP;
			merUIData.maxHp = mercenaryData.HPCeiling;
			merUIData.dHp = merUIData.maxHp - merUIData.hp;
			merUIData.icon = mercenaryData.ResName;
			merUIData.name = mercenaryData.Name;
			merUIData.lv = mercenaryData.Lv;
			merUIData.id = mercenaryData.ID;
			list.Add(merUIData);
			this.recoverTimer.addEachHour = this.selceted.HPProduce;
			this.recoverTimer.allTime = this.selceted.allRecoverTime;
			this.recoverTimer.startTime = this.selceted.startRecoverTime;
		}
		else
		{
			foreach (MercenaryData current in mercenaryDic.Values)
			{
				if (current.MercenaryStates == EMercenaryStates.ACTIVE)
				{
					SPUI_MainRes.MerUIData merUIData2 = new SPUI_MainRes.MerUIData();
					merUIData2.exp = current.Exp;
					merUIData2.hp = current.HP;
					merUIData2.maxHp = current.HPCeiling;
					merUIData2.dHp = merUIData2.maxHp - merUIData2.hp;
					// Time to heal fully at the point's HPProduce per hour; for example, 300 of
					// 500 HP at 100 per hour gives 7200 s.
					merUIData2.NeedRecoverTime = (int)((current.HPCeiling - current.HP) * 3600f / (float)this.selceted.HPProduce);
					merUIData2.icon = current.ResName;
					merUIData2.name = current.Name;
					merUIData2.lv = current.Lv;
					merUIData2.id = current.ID;
					list.Add(merUIData2);
				}
			}
		}
		this.spui.RefreshRecover(list, 0, PlayerData.Instance.BasicData.Oil, Globals.MTimeManager.PassTime(this.selceted.startRecoverTime), this.selceted.allRecoverTime);
		Globals.MSoundManager.StopBGM2();
		if (this.selceted.IsRecovering)
		{
			Globals.MSoundManager.PlayBGM2("SoundDrip");
		}
	}

	/// <summary>
	/// Requires a chosen mercenary (id above 0) who is below full HP before sending the request.
	/// </summary>
	private void ClickRecoverStart(GameObject sender)
	{
		int num = 0;
		this.spui.GetRecoverInfo(ref num);
		if (num <= 0)
		{
			Globals.MUIManager.CreatMessageLabel(1000471u);
			return;
		}
		if (PlayerData.Instance.MercenaryDic[num].HPCeiling <= PlayerData.Instance.MercenaryDic[num].HP)
		{
			Globals.MUIManager.CreatMessageLabel(1000436u);
			return;
		}
		NetSender.Instance.OnRecoverMercenary(this.selceted.id, num);
	}

	/// <summary>
	/// Uses the same oil check and confirmation pattern as the other rushes, priced with the
	/// recovery parameters and recoverTimer.restTime.
	/// </summary>
	private void ClickCompleteRecover(GameObject sender)
	{
		if (HelpUtil.CD2Oil(this.recoverTimer.restTime, this.cd_recover_c1, this.cd_recover_c2) > PlayerData.Instance.BasicData.Oil)
		{
			Globals.MUIManager.CreatMessageLabel(1000434u);
			return;
		}
		Globals.MUIManager.CreatMBSuerDo(delegate(GameObject go)
		{
			NetSender.Instance.OnRecoverMercenarCompeletey(this.selceted.id, true);
		}, Language.Instance.GetWord(1000433u), 0);
	}

	/// <summary>
	/// After confirmation, sends the recovery completion request with false for a cancel.
	/// </summary>
	private void ClickCancleRecover(GameObject sender)
	{
		Globals.MUIManager.CreatMBSuerDo(delegate(GameObject go)
		{
			NetSender.Instance.OnRecoverMercenarCompeletey(this.selceted.id, false);
		}, Language.Instance.GetWord(1000423u), 0);
	}

	/// <summary>
	/// Runs every physics step and recomputes all three countdowns from the stored start times, so
	/// the display follows the clock between events. It reads selceted, so a building must already
	/// be chosen. The recovery timer is refilled from the point every step; the other two keep the
	/// values set by their refresh methods.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.recoverTimer != null)
		{
			this.recoverTimer.addEachHour = this.selceted.HPProduce;
			this.recoverTimer.allTime = this.selceted.allRecoverTime;
			this.recoverTimer.startTime = this.selceted.startRecoverTime;
			this.recoverTimer.passTime = Globals.MTimeManager.PassTime(this.selceted.startRecoverTime);
			this.recoverTimer.restTime = this.recoverTimer.allTime - this.recoverTimer.passTime;
			// HP gained so far is elapsed hours times the hourly rate; for example, 1800 s at 100
			// per hour gives 50.
			this.recoverTimer.addedHp = (int)((float)this.recoverTimer.passTime / 3600f * (float)this.recoverTimer.addEachHour);
			this.spui.RefreshRecoverCD((float)this.recoverTimer.passTime / (float)this.recoverTimer.allTime, this.recoverTimer.restTime, this.recoverTimer.addedHp, HelpUtil.CD2Oil(this.recoverTimer.restTime, this.cd_recover_c1, this.cd_recover_c2));
		}
		if (this.levelUpTimer != null)
		{
			this.levelUpTimer.passTime = Globals.MTimeManager.PassTime(this.levelUpTimer.startTime);
			this.levelUpTimer.restTime = this.levelUpTimer.allTime - this.levelUpTimer.passTime;
			// The rush price is recomputed from the remaining seconds, so the displayed oil
			// changes as time passes.
			this.levelUpTimer.oil = HelpUtil.CD2Oil(this.levelUpTimer.restTime, this.cd_buliding_c1, this.cd_building_c2);
			this.spui.CountDownLevelUp((float)this.levelUpTimer.passTime / (float)this.levelUpTimer.allTime, this.levelUpTimer.restTime, this.levelUpTimer.oil);
		}
		if (this.trainTimer != null)
		{
			this.trainTimer.passTime = Globals.MTimeManager.PassTime(this.trainTimer.startTime);
			this.trainTimer.restTime = this.trainTimer.allTime - this.trainTimer.passTime;
			this.trainTimer.oil = HelpUtil.CD2Oil(this.trainTimer.restTime, this.cd_train_c1, this.cd_train_c2);
			// Uses the same estimate as RefreshTrainUI. The level and threshold move up one step
			// when the estimate lands exactly on expNext.
			this.trainTimer.expNow = this.trainTimer.expStart + (int)((float)this.trainTimer.passTime / 3600f * (float)this.trainTimer.addEachHour);
			if (this.trainTimer.expNow == this.trainTimer.expNext)
			{
				this.trainTimer.lv++;
				this.trainTimer.expNext = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetExpByLevel(this.trainTimer.lv + 1);
			}
			this.spui.RefreshTrainCD((float)this.trainTimer.passTime / (float)this.trainTimer.allTime, this.trainTimer.restTime, this.trainTimer.lv, this.trainTimer.expNow, this.trainTimer.expNext, this.trainTimer.oil);
		}
	}

	/// <summary>
	/// Holder for one countdown. Times are in seconds, since rates are divided by 3600 per hour,
	/// and startTime is a timestamp given to MTimeManager.PassTime. Fields a tab does not use stay
	/// at zero.
	/// </summary>
	private class Timer
	{
		public int allTime;

		public long startTime;

		public int passTime;

		public int restTime;

		public int addEachHour;

		public int addedHp;

		public int oil;

		public int expStart;

		public int expNow;

		public int expNext;

		public int lv;
	}
}
