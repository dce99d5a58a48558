/*
 * Runs a betting round in which mercenaries, and optionally the player, stake money on one of two
 * sides of a random question about battle counts, then settles it. The round lives twice: a
 * serializable stake list saved as JSON per player, and a dictionary keyed by mercenary ID (player
 * at -1) that all calculations use. List2Dic and Dic2List copy between the two. A round is loaded
 * or created, pruned, joined by the player and settled. GambleBudget reruns after each change to
 * recompute payouts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;


public class GambleManager : MonoBehaviour
{
	/// <summary>
	/// Battle counters read by WinSide and ResultContent; only RestStatistics zeroes them, through
	/// CheckPeopleInGameble.
	/// </summary>
	public int ManNum;
	public int WomanNum;
	public int DropFoodNum;
	public int DropAmmoNum;
	public int DropMoneyNum;

	public bool isClickResult;
    public int TitleID;

    /// <summary>
    /// Overwritten in place by FromJsonOverwrite on read and refilled from GambleDateDic before
    /// each write.
    /// </summary>
    private GamebleDataInfo _guessDataInfo = new GamebleDataInfo();// 竞猜列表
	/// <summary>
	/// Key -1 is reserved for the player's own bet; mercenary entries use their mercenary ID.
	/// </summary>
	public Dictionary<int, GambleHero> GambleDateDic = new Dictionary<int, GambleHero>();// 竞猜字典

	/// <summary>
	/// True only when each side has at least one bettor; List2Dic, CheckPeopleInGameble and
	/// SetNewGamble recompute it.
	/// </summary>
	public bool CanPlay = true;
	public EGambleReslt GambleReslt = EGambleReslt.NotStart;

	public void DeleteAllReocrd()
	{
		if(FileSyn.FileExists(DeviceInfo.PersistentDataPath + LocalGuessDataPath))
			FileSyn.DeleteFile(DeviceInfo.PersistentDataPath + LocalGuessDataPath);
	}
	/// <summary>
	/// True means side 1 wins. Titles 1 and 4 need more men, 2 and 3 more women, and the pairs 5–12
	/// test odd or even totals; e.g. title 7 with 3 food drops is true. Unknown titles give false,
	/// so side 0 wins.
	/// </summary>
	public bool WinSide()
	{
		bool ret = false;
		switch(_guessDataInfo.TitleID)
		{
		case 1:
		case 4:
			ret = ManNum > WomanNum;
			break;
		case 2:
		case 3:
			ret = ManNum < WomanNum;
			break;
		case 5:
			ret = (ManNum + WomanNum) % 2 != 0;
			break;
		case 6:
			ret = (ManNum + WomanNum) % 2 == 0;
			break;
		case 7:
			ret = DropFoodNum % 2 != 0;
			break;
		case 8:
			ret = DropFoodNum % 2 == 0;
			break;
		case 9:
			ret = DropAmmoNum % 2 != 0;
			break;
		case 10:
			ret = DropAmmoNum % 2 == 0;
			break;
		case 11:
			ret = DropMoneyNum % 2 != 0;
			break;
		case 12:
			ret = DropMoneyNum % 2 == 0;
			break;
		}
		
		return ret;
	}
	
	private void RestStatistics()
	{
		ManNum = 0;
		WomanNum = 0;
		DropFoodNum = 0;
		DropAmmoNum = 0;
	    DropMoneyNum = 0;
	}

	/// <summary>
	/// Includes the player ID, so each player keeps a separate round file.
	/// </summary>
	private string LocalGuessDataPath
	{
		get{
			return "/" + PlayerData.Instance.BasicData.ID + "/GambleData.txt";
		}
	}
	/// <summary>
	/// A missing file starts a new round, which also writes the file, and returns before List2Dic;
	/// a read or parse failure also starts one but still rebuilds the dictionary from the freshly
	/// written list.
	/// </summary>
	public void ReadGambleData()
	{
		try
		{
			string filepath = DeviceInfo.PersistentDataPath + LocalGuessDataPath; 
			if(!FileSyn.FileExists(filepath))
			{
				SetNewGamble();
				return;
			}

			using(FileStream fileStream = new FileStream(DeviceInfo.PersistentDataPath + LocalGuessDataPath, FileMode.Open, FileAccess.Read))
			{
				using(StreamReader reader = new StreamReader(fileStream))
				{
					string json = reader.ReadToEnd();
					JsonUtility.FromJsonOverwrite(json, _guessDataInfo);
				}
			}

		}
		catch(Exception ex)
		{
			Debug.LogWarning("Open config file failed, Exception:" + ex.Message);
			SetNewGamble();
		}
		
		List2Dic();

	}
	
	/// <summary>
	/// Dic2List runs first so the file matches the dictionary, including the -1 entry;
	/// FileMode.Create truncates the old file and errors are only logged.
	/// </summary>
	public void WriteConfigFile()
	{
		Dic2List();
		try
		{
			using(FileStream fsStream = new FileStream(Application.persistentDataPath + LocalGuessDataPath, FileMode.Create, FileAccess.Write))
			{
				using(StreamWriter writer = new StreamWriter(fsStream))
				{
					writer.Write(JsonUtility.ToJson(_guessDataInfo));
				}
			}
		}
		catch(Exception ex)
		{
			Debug.LogError("Write config file failed, Exception:" + ex.Message);
		}
	}
	
	// 检测竞猜英雄状态
	public void CheckPeopleInGameble()
	{
		// Starts from the saved list with zeroed counters, so any dictionary changes not yet
		// written are dropped.
		RestStatistics();
		List2Dic();

		bool bHasYes = false;
		bool bHasNo = false;
		bool changeBetting = false;
		
		foreach (GambleData data in _guessDataInfo.PourList)
		{
			// Drops bettors who are missing, dead (HP <= 0) or without money; CanPlay counts only
			// those kept, and the saved list stays unchanged until the next write.
			if( !PlayerData.Instance.MercenaryDic.ContainsKey(data.ID) || (PlayerData.Instance.MercenaryDic[data.ID].HP) <= 0 || (PlayerData.Instance.MercenaryDic[data.ID].Money <= 0))
			{
				GambleDateDic.Remove(data.ID);
				changeBetting = true;
				continue;
			}
			
			if (data.PourSide == 1)
			{
				bHasYes = true;
			}
			else
			{
				bHasNo = true;
			}
		}

		// Any player stake is discarded here as well.
		if(GambleDateDic.ContainsKey(-1))
		{
			GambleDateDic.Remove(-1);
			changeBetting = true;
		}

		CanPlay = bHasYes && bHasNo;

		// List2Dic already ran GambleBudget; it reruns only after removals, so payouts match the
		// smaller pools.
		if(changeBetting)
			GambleBudget();
	}

	/// <summary>
	/// Skips IDs not in MercenaryDic, and a repeated ID keeps its later entry; the closing
	/// GambleBudget refreshes AllMoney and payouts.
	/// </summary>
	private void List2Dic()
	{	
		TitleID = _guessDataInfo.TitleID;

		bool bHasYes = false;
		bool bHasNo = false;

		CanPlay = false;
		GambleDateDic.Clear();
		foreach (GambleData data in _guessDataInfo.PourList)
		{
			if(!PlayerData.Instance.MercenaryDic.ContainsKey(data.ID))
				continue;

			GambleHero gh = new GambleHero();
			gh.ID = data.ID;
			gh.PourMoney = data.PourMoney;
			gh.PourSide = data.PourSide;
			GambleDateDic[data.ID] = gh;

			if (gh.PourSide == 1)
				bHasYes = true;
			else
				bHasNo = true;
		}

		CanPlay = bHasYes && bHasNo;
		
		GambleBudget();
	}
	
	/// <summary>
	/// Replaces the list wholesale, in dictionary enumeration order.
	/// </summary>
	private void Dic2List()
	{
		_guessDataInfo.PourList.Clear();
		foreach(GambleHero gh in GambleDateDic.Values)
		{
			GambleData gd = new GambleData();
			gd.ID = gh.ID;
			gd.PourMoney = gh.PourMoney;
			gd.PourSide = gh.PourSide;
			_guessDataInfo.PourList.Add(gd);
		}
	}
	/// <summary>
	/// A negative side withdraws the player's bet; otherwise the -1 entry is created or updated, so
	/// the defaults record a zero stake on side 0. GambleBudget may lower the stake to the player's
	/// money before saving.
	/// </summary>
	public void SaveGambleInfo(int pourMoney = 0,int side = 0)
	{
		if(side < 0)
		{
			if(GambleDateDic.ContainsKey(-1))
				GambleDateDic.Remove(-1);
		}
		else
		{
			if(!GambleDateDic.ContainsKey(-1))
				GambleDateDic[-1] = new GambleHero();

			GambleHero gh = GambleDateDic[-1];
			
			gh.ID = -1;
			gh.PourMoney = pourMoney;
			gh.PourSide = side;
			gh.AllMoney = (int)(PlayerData.Instance.BasicData.Money);
		}

		GambleBudget();
		WriteConfigFile();
	}
	
	public void SetNewGamble()
	{
		GambleReslt = EGambleReslt.NotStart;

		// 初始化
        GambleDateDic.Clear();
		
		// Random.Range with int bounds excludes the maximum, so TitleID runs from 1 to the number
		// of question rows.
		GamblingConfig gobj = Globals.MDataTableManager.GetConfig<GamblingConfig>();
        TitleID = UnityEngine.Random.Range(1, gobj._dictConfigObject.Count + 1);

		_guessDataInfo.TitleID = TitleID;

		// Chance out of 10000 that a mercenary with money joins; e.g. 2500 gives about one in
		// four.
		int per1 = Globals.MDataTableManager.GetFuncParaInt(101);

		// Chance from 0 to 1 that a joining mercenary picks side 1.
		float per2 = gobj.GetElemetByID(_guessDataInfo.TitleID).Para;

		float paymaxper = Globals.MDataTableManager.GetFuncPara(103);
		float paymaxrandomper = Globals.MDataTableManager.GetFuncPara(104);
		float paymixper = Globals.MDataTableManager.GetFuncPara(102);

		Dictionary<int, MercenaryData>.Enumerator enumer = PlayerData.Instance.MercenaryDic.GetEnumerator();
        
		bool bHasYes = false;
		bool bHasNo = false;
		CanPlay = false;
        bool addperson = false;
		// 竞猜规则
        while (enumer.MoveNext())
        {
			MercenaryData md = enumer.Current.Value;
			 addperson = false;
			if (md.Money > 0 && UnityEngine.Random.Range(0,10000) < per1)
            {
				addperson = true;
            }

            if(addperson)
            {
				GambleHero g = new GambleHero();
				g.ID = md.ID;

                if (UnityEngine.Random.Range(0.0f,1.0f) <= per2)
				{
						g.PourSide = 1;
						bHasYes = true;
				}
				else
				{
					g.PourSide = 0;
						bHasNo = true;
				}
 
				// At or below the floor paymixper a mercenary stakes everything. Above it, each
				// bound is Money minus a share of the excess: Money 1000, floor 100, paymaxper 0.5
				// and paymaxrandomper 0.8 give max 1000 − 450 = 550 and min 1000 − 720 = 280, and
				// the +1 makes 550 reachable.
				if(md.Money <= paymixper)
				{
					g.PourMoney = (int)(md.Money );
				}
				else{
					int maxmoney = (int)(md.Money   * (1 - paymaxper + paymixper / md.Money * paymaxper));
					int minmoney = (int)(md.Money   * (1 - paymaxrandomper + paymixper / md.Money * paymaxrandomper));

					g.PourMoney = UnityEngine.Random.Range(minmoney,maxmoney + 1);

				}
				GambleDateDic[g.ID] = g;
            }
        }
        CanPlay = bHasYes && bHasNo;

        GambleBudget();

		WriteConfigFile();
	}


	/// <summary>
	/// Pools stakes into side 0 and side 1, with any nonzero side counted as 1, then refreshes each
	/// AllMoney and caps the stake; the pools are summed before the cap.
	/// </summary>
	void GambleBudget()
	{
		int[] suitesum = new int[2];
		foreach(GambleHero gh in GambleDateDic.Values)
        {
			if(gh.PourSide == 0)
			{
				suitesum[0]+= gh.PourMoney;
			}
			else{
				suitesum[1]+= gh.PourMoney;
			}
        }

		foreach(GambleHero gh in GambleDateDic.Values)
		{
			if (gh.ID == -1)
				gh.AllMoney = (int)(PlayerData.Instance.BasicData.Money);
			else
				gh.AllMoney = (int)PlayerData.Instance.MercenaryDic[gh.ID].Money ;

			if(gh.PourMoney > gh.AllMoney)
				gh.PourMoney = gh.AllMoney;
			// The larger side can win only the smaller pool, shared by stake. With pools 300 on
			// side 0 and 100 on side 1, a 150 stake on side 0 gets 150/300×100 = 50, while a 40
			// stake on side 1 gets 40. The division runs only when the own pool is larger and so
			// above 0. Equal pools pay each stake back.
			if(suitesum[(gh.PourSide) % 2] > suitesum[(gh.PourSide + 1) % 2])
				gh.WillGetMoney = (int)((float)gh.PourMoney / (float)suitesum[gh.PourSide % 2] * suitesum[(gh.PourSide + 1)%2]);
			else
				gh.WillGetMoney = gh.PourMoney;
		}

	}

	/// <summary>
	/// LoseAccount sets both lose values and SetNewGamble resets to NotStart.
	/// </summary>
	public enum EGambleReslt
	{
		BatttleWin = 0,
		BatttleLoseWithPlayer = 1,
		BatttleLoseWithOutPlayer = 2,
		NotStart = 3,
	}
	/// <summary>
	/// A positive result settles through WinSide; zero or negative takes the lose branch. Balances
	/// are reported either way.
	/// </summary>
	public void AccountGamble(int result)
	{
		if(result > 0)
		{
			GambleReslt = EGambleReslt.BatttleWin;
			WinAccount();
		}
		else
		{
			LoseAccount();
		}
		
		SendAccountMsg();
	}

	/// <summary>
	/// With a player bet, the player's stake is shared among all mercenary bettors by stake,
	/// whatever their side: a stake of 100 against mercenary stakes of 30 and 70 gives them 30 and
	/// 70, truncated, and costs the player 100. Without one, no money moves.
	/// </summary>
	void LoseAccount()
	{
		if(GambleDateDic.ContainsKey(-1))
		{
			GambleReslt = EGambleReslt.BatttleLoseWithPlayer;
			int all = 0;
			foreach(GambleHero gh in GambleDateDic.Values)
			{
				if(gh.ID != -1)
					all+= gh.PourMoney;
			}
			foreach(GambleHero gh in GambleDateDic.Values)
			{
				if(gh.ID != -1)
				{
					int addmoney = (int)((float)gh.PourMoney/(float)all * GambleDateDic[-1].PourMoney);
					PlayerData.Instance.MercenaryDic[gh.ID].Money += (int)((float)gh.PourMoney/(float)all * GambleDateDic[-1].PourMoney);
					gh.WillGetMoney = addmoney;
				}
				else
				{
					gh.WillGetMoney = - gh.PourMoney;
				}
			}
			PlayerData.Instance.BasicData.Money -= GambleDateDic[-1].PourMoney;

		}
		else
		{
			GambleReslt = EGambleReslt.BatttleLoseWithOutPlayer;
			foreach(GambleHero gh in GambleDateDic.Values)
			{
				gh.WillGetMoney = gh.PourMoney;
			}
		}


	}

	/// <summary>
	/// The XOR picks the winners: side 1 when WinSide() is true, otherwise side 0. With pools 300
	/// and 100 and side 1 winning, side 1 gains 100 in all and side 0 pays 300×100/300 = 100, apart
	/// from truncation. Losers' WillGetMoney is stored negated.
	/// </summary>
	void WinAccount()
	{
		foreach(GambleHero gh in GambleDateDic.Values)
		{
			if((gh.PourSide == 0) ^ WinSide())
			{
				
				if(gh.ID == -1)
					PlayerData.Instance.BasicData.Money += gh.WillGetMoney;
				else
				{
					PlayerData.Instance.MercenaryDic[gh.ID].Money += gh.WillGetMoney;
					PlayerData.Instance.MercenaryDic[gh.ID].StatisitcsData.guessWinCount++;
				}
			}
			else
			{
				
				if(gh.ID == -1)
					PlayerData.Instance.BasicData.Money -= gh.WillGetMoney;
				else
				{
					PlayerData.Instance.MercenaryDic[gh.ID].Money -= gh.WillGetMoney;
				}
				gh.WillGetMoney = -gh.WillGetMoney;
				
			}
		}
	}

	/// <summary>
	/// Reports each mercenary bettor's money, plus the player's under -1, which is sent even when
	/// the player did not bet.
	/// </summary>
	void SendAccountMsg()
	{
		Dictionary<int , long> accountdic = new Dictionary<int, long>();
		foreach(GambleHero gh in GambleDateDic.Values)
		{
			if(gh.ID != -1)
			{
				accountdic[gh.ID] = PlayerData.Instance.MercenaryDic[gh.ID].Money ;
			}
		}
		accountdic[-1] = PlayerData.Instance.BasicData.Money ;
		NetSender.Instance.OnAccountGamblingMoney(accountdic);
	}

	/// <summary>
	/// Returns empty when the template lacks {0} or TitleID is outside 1–12; otherwise fills in the
	/// counters that the matching WinSide case tests.
	/// </summary>
	public string ResultContent()
	{
		string str = string.Empty;

		GamblingConfig gobj = Globals.MDataTableManager.GetConfig<GamblingConfig>();
		string content = gobj.ValueResultContent(TitleID);

		if(!content.Contains("{0}"))
			return str;


		switch(TitleID)
		{
		case 1:
		case 2:
		case 3:
		case 4:
			str = string.Format(content, ManNum, WomanNum);
			break;
		case 5:
		case 6:
			str = string.Format(content, ManNum + WomanNum);
			break;
		case 7:
		case 8:
			str = string.Format(content, DropFoodNum);
			break;
		case 9:
		case 10:
			str = string.Format(content, DropAmmoNum);
			break;
		case 11:
		case 12:
			str = string.Format(content, DropMoneyNum);
			break;
		}
		
		return str;
	}

	/// <summary>
	/// One bettor's stake; GambleBudget recomputes AllMoney and WillGetMoney, and settlement
	/// overwrites WillGetMoney.
	/// </summary>
	public class GambleHero
	{
		public int ID;
		public int PourSide;
		public int PourMoney;
		public int AllMoney;
		public int WillGetMoney;
		public int WillLoseMoney;
	}

}

/// <summary>
/// Serializable so JsonUtility can convert TitleID and PourList.
/// </summary>
[Serializable]
class GamebleDataInfo
{
	public int TitleID;
	public List<GambleData> PourList = new List<GambleData>();
}
