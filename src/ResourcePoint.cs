/// <summary>
/// Holds one map resource point's type, level, stage and start times for levelling, training,
/// recovery and gathering; each is-flag only checks that its start time is positive.
/// SetResourcePoint must run first: it loads the map-area row by ID and, for Main points, main-area
/// rows for the current and next level (next only below 10). LevelUP reloads those rows for the
/// current level. The produce properties read them and return 0 for other types. Diffculty gives
/// 1–3 by comparing FCfacor over the player's factor and stage fix with two offset config
/// thresholds. CurrentFood adds FoodProduce × PassTime/3600 to FoodBefore, so PassTime 7200 adds
/// twice FoodProduce.
/// </summary>
public class ResourcePoint
{
    const int MaxLevel = 10;
	public int PersonalRecord;
	public int LevelUpNeedItem = 101;
	public int LevelUpNeedItemCount = 1;
	public int id;
	private MainAreaConfig.MainAreaObject mainArea;
	private MainAreaConfig.MainAreaObject mainAreaNext;
	public int activedPice;
	public int gatherVal;
	public int nResPrefer; // 典型资源
	public bool attackedOnce;  //是否打过
	public float FCfacor;// 战斗力系数

    public EResPointStatus resPoinStatus;
    public EResPointType resPoinType;
    public int CurrentStage; //进度
    public int safeTime;
    public long startSafeTime;
	
	public int mapPieceCount;

	// 升级时的信息
	public int level;
	public long startLevelTime;

	 // 训练时的信息
	public int trainingMercenary;
	public long startTrainTime;
	public int allTrainTime;
	public bool isSpeedUp; //加速训练

	// 休养时的信息
    public int recoveringMercenary;
    public long startRecoverTime;
    public int allRecoverTime;

	// 采集时的信息
	public int peopleCount;
	public System.Collections.Generic.List<int> gatheringMercenary = new System.Collections.Generic.List<int>();
	public long startGatherTime;
	public int allGatherTime;

	// 配置文件
	public MapAreaConfig.MapAreaObject maparea;

	// 资源情况
	public int FoodBefore;
	public long FoodStartTime;

	public int allLevelUpTime{ get; set;}
	public void SetResourcePoint(int _id, byte byType, int _level)
	{
		resPoinType = (EResPointType)byType;
		level = _level;
		id = _id;
		maparea =  Globals.MDataTableManager.GetConfig<MapAreaConfig>().GetConfigElementByID(_id);
		if (resPoinType == EResPointType.Main) {
			mainArea = Globals.MDataTableManager.GetConfig<MainAreaConfig>().GetConfigElement(maparea.Location, level);
			if (level < MaxLevel)
            	mainAreaNext = Globals.MDataTableManager.GetConfig<MainAreaConfig>().GetConfigElement(maparea.Location, level + 1);
        }
    }
	public void LevelUP()
	{
		if (resPoinType == EResPointType.Main)
		{
			mainArea = Globals.MDataTableManager.GetConfig<MainAreaConfig>().GetConfigElement(maparea.Location, level);
		 	if (level < MaxLevel)
            	mainAreaNext = Globals.MDataTableManager.GetConfig<MainAreaConfig>().GetConfigElement(maparea.Location, level + 1);
		}
	}

	public int resourceID
	{
		set { ResourceConfig.ResourceObject rso = Globals.MDataTableManager.GetConfig<ResourceConfig>().GetConfigElementByID(value);
			if (rso != null)
				nResPrefer = rso.ResPrefer;
		}
	}

	public byte GetTotalAmountVal()
	{
		int val = gatherVal / Globals.MDataTableManager.GetFuncParaInt(2202);
		int total = 4;
		string[] arry = Globals.MDataTableManager.GetFuncParaString(2204).Split(',');
		for(int i = 0; i < arry.Length; i++)
		{
			if (val < int.Parse(arry[i])) {
				total = i + 1;
				break;
			}
		}
		return (byte)total;

	}

	public byte Diffculty
	{
		get{
			NormalStageConfig.NormalStageObject sobj = Globals.MDataTableManager.GetConfig<NormalStageConfig>().GetConfigElementByID(CurrentStage);
			float k = 1.0f;
			if (sobj != null)
				k = sobj.FightAbilityFix;
			byte diff = 0;
			float powerRatio = FCfacor / PlayerData.Instance.FCfactor () / k;

			float RandowRate  = Globals.MDataTableManager.GetFuncPara(58);

			if (powerRatio < Globals.MDataTableManager.GetFuncPara(55) + RandowRate) 
			{
				diff = 1;
			}
			else if (powerRatio < Globals.MDataTableManager.GetFuncPara(56) + RandowRate)
			{
				diff = 2;
			}
			else{
				diff = 3;
			}
			return diff;
		}
	}

	 public bool isGathering
	 {
		 get{
			 return  startGatherTime > 0;
		 }
	 }
	public int FoodProduce
	{
		get{
			if (resPoinType == EResPointType.Main)
				return mainArea.Food;
			else
				return 0;
		}
	}
	
	public int HPProduce
	{
		get{
			if (resPoinType == EResPointType.Main)
				return mainArea.HP;
			else
				return 0;
		}
	}
		
	public int EXPProduce
	{
		get{
			if (resPoinType == EResPointType.Main)
				return mainArea.Exp;
			else
				return 0;
		}
	}

	public int FoodProduceNext
	{
		get{
			if(resPoinType == EResPointType.Main)
				return mainAreaNext.Food;
			else
				return 0;
		}
	}

	public int HPProduceNext
	{
		get{
			if (resPoinType == EResPointType.Main)
				return mainAreaNext.HP;
			else
				return 0;
		}
	}

	public int EXPProduceNext
	{
		get{
			if (resPoinType == EResPointType.Main)
				return mainAreaNext.Exp;
			else
				return 0;
		}
	}

	public enum Area
	{
		Farm = 1,
		Prison = 2,
		Town = 3,
	}
	
	public Area areaBelong
	{
		get{return (Area)maparea.Location;}
	}
	
		
	
	public bool IsTraining
	{
		get { return startTrainTime > 0; }
	}

	
	public bool IsRecovering
	{
		get { return startRecoverTime > 0; }
	}

	public bool IsBuilding
	{
		get { return startLevelTime > 0; }
	}

	public int CurrentFood()
	{
		int food = (int)(FoodBefore + (Globals.MTimeManager.PassTime(FoodStartTime)/3600.0f) * FoodProduce);

		return food;
	}
}
