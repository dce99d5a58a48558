/*
 * Runs the gather panel for one resource point. ClickedBuilding picks the point from PlayerData,
 * fills the view through RefreshUI and starts CheckState, which closes the panel once the point is
 * no longer Colorful unless ForceOpen is set. RefreshUI builds the mercenary rows, works out the
 * free people, loads both timers and restarts CountDown, which updates the remaining times and oil
 * cost once per second. Choices made in the view come back through RefreshPeopleUI and are sent by
 * the gather buttons. The StartGather and CompeleteGather events call RefreshUI and SearcheOver
 * until CloseUI unsubscribes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_SecondaryRes : UI_Logic
{
	private SPUI_SecondaryRes spui;
	private ISubscriber subStartGather;
	private ISubscriber subCompeleteGather;
	/// <summary>
	/// timerFall mirrors the point's startSafeTime/safeTime and timerSearch its
	/// startGatherTime/allGatherTime; RefreshUI loads them and CountDown recomputes their derived
	/// fields.
	/// </summary>
	private Timer timerFall = new Timer();
	private Timer timerSearch = new Timer();
	/// <summary>
	/// Set by ClickedBuilding; RefreshUI, the click handlers and the coroutines all dereference it,
	/// so ClickedBuilding must run before any of them.
	/// </summary>
	private ResourcePoint selceted;
	public int merCount = 0;
	/// <summary>
	/// Handle kept so RefreshUI can stop the running countdown before starting another; otherwise
	/// several loops would update the view at once.
	/// </summary>
	private Coroutine countDown;
	/// <summary>
	/// people and choosedMer hold the last selection reported by the view through RefreshPeopleUI;
	/// the gather requests send them as they stand.
	/// </summary>
	private int people;
	private List<int> choosedMer = new List<int>();
	/// <summary>
	/// When true, the panel stays open even after the point leaves the Colorful state or its safe
	/// time has run out.
	/// </summary>
	public bool ForceOpen = false;

	/// <summary>
	/// passTime, restTime and oil are recomputed from startTime and allTime on every CountDown
	/// tick, in the units returned by MTimeManager.PassTime.
	/// </summary>
	class Timer
	{
		public int allTime;
		public long startTime;
		public int passTime;
		public int restTime;
		public int oil;
	}

    public override void InitializeUI()
    {
		spui = gameObject.GetComponent<SPUI_SecondaryRes>();
		UIEventListener.Get(spui.BT_Close).onClick += CloseUI;
		UIEventListener.Get(spui.BT_Gather).onClick += ClickStartGather;
		UIEventListener.Get(spui.BT_Gather_Cancle).onClick += ClickCancleGather;
		UIEventListener.Get(spui.BT_Gather_Comlpete).onClick += ClickCompleteGatherNow;

		subStartGather = EventManager.Subscribe(EventNames.ResPoint.StartGather);
		subStartGather.Handler = RefreshUI;
		subCompeleteGather = EventManager.Subscribe(EventNames.ResPoint.CompeleteGather);
		subCompeleteGather.Handler = SearcheOver;
    }		

	public void ClickedBuilding(int resPointId)
	{
		// The Dictionary indexer throws if resPointId is not in ResourcePointDic.
		selceted = PlayerData.Instance.ResourcePointDic[resPointId];
		spui.SetTitle(selceted.maparea.Name);
		RefreshUI();

		StartCoroutine(CheckState());
	}

	public void ClickMer(int index)
	{
		spui.GuidanceClick(index);
	}

	IEnumerator CheckState()
	{
		// Polls once per frame.
		while (true)
		{
			if (selceted.resPoinStatus != EResPointStatus.Colorful && !ForceOpen)
			{
				CloseUI(null);
				yield break;
			}
			yield return null;
		}
	}

	void RefreshUI(params object[] args)
	{
		List<SPUI_SecondaryRes.MerUIData> merDatas = new List<SPUI_SecondaryRes.MerUIData>();
		Dictionary<int, MercenaryData> mers = PlayerData.Instance.MercenaryDic;
		// While gathering, only the mercenaries already assigned to this point are listed;
		// otherwise every ACTIVE mercenary is offered. The exp-bar slots are filled with HP and
		// HPCeiling.
		if (selceted.isGathering)
		{
			foreach (var id in selceted.gatheringMercenary)
			{
				MercenaryData d = PlayerData.Instance.MercenaryDic[id];
				SPUI_SecondaryRes.MerUIData data = new SPUI_SecondaryRes.MerUIData()
				{
					exp = d.Exp,
					thisLvExp = d.HP,
					nextLvExp = d.HPCeiling,
					icon = d.ResName,
					lv = d.Lv,
					id = d.ID,
					name = d.Name
				};
				merDatas.Add(data);
			}
		}
		else
		{
			foreach (var m in mers.Values)
			{
				if (m.MercenaryStates == EMercenaryStates.ACTIVE)
				{
					SPUI_SecondaryRes.MerUIData data = new SPUI_SecondaryRes.MerUIData()
					{
						exp = m.Exp,
						thisLvExp = m.HP,
						nextLvExp = m.HPCeiling,
						icon = m.ResName,
						name = m.Name,
						lv = m.Lv,
						id = m.ID
					};
					merDatas.Add(data);
				}
			}
		}

		// start is true only while no gather has begun on this point (startGatherTime zero or
		// below).
		bool start = selceted.startGatherTime <= 0 ? true : false;
		// Free people is the player's total minus the people placed on every resource point, this
		// one included. For example, a total of 20 with points holding 5 and 8 gives 7; a negative
		// result is clamped to 0.
		int freePeople = PlayerData.Instance.BasicData.People;
		foreach (var point in PlayerData.Instance.ResourcePointDic.Values)
		{
			freePeople -= point.peopleCount;
		}
		spui.maxPeople = freePeople > 0 ? freePeople : 0;
		spui.minPeople = 0;
		merCount = merDatas.Count;
		byte totalAmount = selceted.GetTotalAmountVal();
		spui.RefreshStart(merDatas, selceted.peopleCount, Globals.MTimeManager.PassTime(selceted.startSafeTime), selceted.safeTime, Globals.MTimeManager.PassTime(selceted.startGatherTime), selceted.allGatherTime, start, selceted.nResPrefer, totalAmount);
		// Removing before adding keeps repeated refreshes from stacking the same handler.
		spui.RefreshPeople -= RefreshPeopleUI;
		spui.RefreshPeople += RefreshPeopleUI;
		timerFall.startTime = selceted.startSafeTime;
		timerFall.allTime = selceted.safeTime;
		timerSearch.startTime = selceted.startGatherTime;
		timerSearch.allTime = selceted.allGatherTime;
		if (countDown != null)
		{
			StopCoroutine(countDown);
		}
		countDown = StartCoroutine(CountDown());

		//music采集中.
		Globals.MSoundManager.StopBGM2();
		// BGM2 is always stopped first, so the gathering track plays only while this point is
		// gathering.
		if (selceted.isGathering)
		{
			Globals.MSoundManager.PlayBGM2("SoundCollect");
		}
	}

	/// <summary>
	/// Working time is 10 × ceil(gatherVal × 60 / sum), where sum adds the chosen mercenaries'
	/// survivalValue to peopleCount times func para 43, truncated. For example, gatherVal 100 and
	/// sum 45 give ceil(133.3) = 134, so 1340. A sum of 0 leaves 0.
	/// </summary>
	void RefreshPeopleUI(int peopleCount, List<int> ids)
	{
		people = peopleCount;
		choosedMer = ids;

		int sum = 0;
		foreach (var id in ids)
		{
			sum += PlayerData.Instance.MercenaryDic[id].survivalValue;
		}
		sum += (int)(peopleCount * Globals.MDataTableManager.GetFuncPara(43));
		int peopleWorkingTime = 0;
		if (sum > 0)
		{
			peopleWorkingTime = 10 * UnityEngine.Mathf.CeilToInt(selceted.gatherVal * 60f / sum);
		}
		
		spui.SetPeopleRefresh(peopleWorkingTime);
	}

	public void ClickStartGather(GameObject sender)
	{
		// At least one mercenary is required; the people count alone does not start a gather.
		if (choosedMer.Count <= 0)
		{
			Globals.MUIManager.CreatMessageLabel(1000472);
			return;
		}

		NetSender.Instance.OnGather(selceted.id, choosedMer, people);
	}

	/// <summary>
	/// Same request as ClickStartGather, but it does nothing and shows no message when no mercenary
	/// is chosen.
	/// </summary>
	public void ClickStartGatherDir()
	{
		if (choosedMer.Count > 0)
		{
			NetSender.Instance.OnGather(selceted.id, choosedMer, people);
		}
	}

	/// <summary>
	/// c1 and c2 are set when CountDown starts, so ClickCompleteGatherNow uses their defaults of 0
	/// until the first refresh.
	/// </summary>
	private float c1;
	private int c2;
	public void ClickCompleteGatherNow(GameObject sender)
	{
		int oil = 0;
		// Oil is only charged while the gather is unfinished, and it is free up to guidance step
		// 101300.
		if (Globals.MTimeManager.PassTime(selceted.startGatherTime) < selceted.allGatherTime)
		{
			if (Globals.MGuidanceManager.CurrentStep <= 101300)
			{
				oil = 0;
			}
			else
			{
				oil = HelpUtil.CD2Oil(selceted.allGatherTime - Globals.MTimeManager.PassTime(selceted.startGatherTime), c1, c2);
			}
			if (PlayerData.Instance.BasicData.Oil < oil)
			{
				Globals.MUIManager.CreatMessageLabel(1000476);
				return;
			}
		}

		// A paid finish sends its request only from the CreatMBSuerDo callback. A free finish
		// sends true during the guidance steps and false after them.
		if (oil > 0)
		{
			Globals.MUIManager.CreatMBSuerDo((GameObject go) =>
			{
				NetSender.Instance.OnGatherComplete(selceted.id, true);
			}, Language.Instance.GetWord(1000475));
		}
		else
		{
			if (Globals.MGuidanceManager.CurrentStep <= 101300)
			{
				NetSender.Instance.OnGatherComplete(selceted.id, true);
			}
			else
			{
				NetSender.Instance.OnGatherComplete(selceted.id, false);
			}
		}
	}

	void ClickCancleGather(GameObject sender)
	{
		Globals.MUIManager.CreatMBSuerDo((GameObject go) =>
		{
			NetSender.Instance.OnGatherComplete(selceted.id, false);
		}, Language.Instance.GetWord(1000474));
	}

	void SearcheOver(params object[] args)
	{
		Globals.MSoundManager.StopBGM2();
		// args[0] must be an item-id-to-count dictionary and args[1] a boxed int; other types make
		// the casts throw.
		Dictionary<int, int> add = (Dictionary<int, int>)args[0];
		int nUseMercenary = (int)args[1];
		List<SPUI_SecondaryRes.UIItem> items = new List<SPUI_SecondaryRes.UIItem>();
		ItemConfig.ItemObject data = null;
		foreach (var obj in add)
		{
			data = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(obj.Key);
			SPUI_SecondaryRes.UIItem item = new SPUI_SecondaryRes.UIItem()
			{
				count = obj.Value,
				icon = data.Icon,
				rank = data.Rank,
				id = obj.Key
			};
			items.Add(item);
		}

		List<GameObject> iconList = spui.UISearcheOver(items, nUseMercenary);
		foreach (var o in iconList)
		{
			// Each result icon returned by the view gets the shared press handler.
			UIEventListener.Get(o).onPress += Globals.MUIManager.PressGameObj;
		}
	}

	void CloseUI(GameObject go)
	{
		Globals.MSoundManager.StopBGM2();
		// These are the only unsubscriptions, so every panel close must go through CloseUI.
		subStartGather.Unsubscribe();
		subCompeleteGather.Unsubscribe();
		RetrunMain(go);
	}

	IEnumerator CountDown()
	{
		c1 = Globals.MDataTableManager.GetFuncPara(107);
		c2 = 0;
		// c2 stays 0 during the guidance steps, so the oil formula uses only c1 there.
		if (Globals.MGuidanceManager.CurrentStep > 101300)
		{
			c2 = Globals.MDataTableManager.GetFuncParaInt(108);
		}
		
		while (true)
		{
			if (timerFall != null)
			{
				timerFall.passTime = Globals.MTimeManager.PassTime(timerFall.startTime);
				timerFall.restTime = timerFall.allTime - timerFall.passTime;
				// Once the safe time has run out, the loop closes the panel and ends unless
				// ForceOpen is set.
				if (timerFall.restTime < 0 && !ForceOpen)
				{
					CloseUI(null);
					yield break;
				}

				timerSearch.passTime = Globals.MTimeManager.PassTime(timerSearch.startTime);
				timerSearch.restTime = timerSearch.allTime - timerSearch.passTime;
				timerSearch.oil = HelpUtil.CD2Oil(timerSearch.restTime, c1, c2);
				spui.RefreshCD(timerFall.restTime, timerSearch.restTime, timerSearch.oil);
			}
			yield return new WaitForSeconds(1);
		}
	}
}
