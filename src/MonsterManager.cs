/*
 * Runs the monster side of a battle: it spawns pooled zombies into seven lane lists, answers the
 * targeting queries heroes make, resolves their hits, spawns loot on death and applies hero skills
 * and zombie rage. Each lane in allZombie grows by appending at spawn, and the lookups treat index
 * 0 as the zombie nearest the heroes (lowest x), often stopping a lane scan at the first zombie
 * out of range. HeroFire and HeroSkill choose targets through these lookups and route most damage
 * through AttackMethod or HeroHitMonster, which decide miss, head shot or critical before handing
 * the hit to the monster. Monsters call back into GetForwardZombie, MonsterAttack and
 * WhenMonsterDead, and a dead zombie leaves its lane only after its drops are capped against
 * ItemCount. Awake has to run before any spawn, because it builds the lanes, reads thresholds and
 * snapshots the player's stock.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public partial class MonsterManager : MonoBehaviour
{
	/// <summary>
	/// Over is pinned to 0 and the members after it count up from there, so Start is 1, Pause 2,
	/// CancelPause 3 and NStart 4.
	/// </summary>
	public enum MonsterState
	{
		Over=0,
		Start,
		Pause,
		CancelPause,
		NStart
	}
	/// <summary>
	/// One burning area left by CarolSkill's grenade. CountCarolSkill reads it every frame until
	/// keepTime seconds have passed since startTime, and each zombie within radius of pos is given
	/// a burn lasting allTime seconds that ticks every intervalTime, at hero's hit value times
	/// damageMultiplier. Being a struct, a copy is read out of carolBombList each time, so edits to
	/// a read copy are not stored back.
	/// </summary>
	public struct CarolBomb
	{
		public Vector3   pos;
		public float     startTime;
		public float     keepTime;
		public float     radius;
		public float     intervalTime;
		public float     allTime;
		public float     damageMultiplier;
		public IHeroPosInfo   hero;
		public MGameObject   effect;
	}
	
	
	/// <summary>
	/// Lane x thresholds copied from NormalStageData in Awake; GetPosState tests the nearest zombie
	/// against BLine, then MLine, then FLine, and IsFall uses BLine alone. miniLine, from function
	/// parameter 13, is a forward gap added to the hero's x when grenade-style attacks choose a
	/// target.
	/// </summary>
	float                              FLine, MLine, BLine, miniLine;
	
	/// <summary>
	/// Loaded from function parameter 10 in Awake; FindMonster compares the gap between the hero's
	/// firing x and the nearest zombie's x with it, and HeroFire's melee branch uses it as the
	/// search range.
	/// </summary>
	float                              meleeThreshold;//  最小的攻击距离，这是一合理的值，从策划英雄表读
	
	public EmotionBuff                 buffManager;
	public EFightType                  fightType;
	/// <summary>
	/// Resource ids of zombie kinds first met in this battle; CreatOneZombie adds an id only when
	/// both this list and the player's seen list lack it, so each kind is added once.
	/// </summary>
	public List<int>                   NewZombie              = new List<int>();
	

	readonly string                    resPath                = "ZombiePrefab/";
	/// <summary>
	/// Keys 1 to 7 are created by InitZombieDict and the code indexes allZombie[path] directly, so
	/// a path outside that range throws KeyNotFoundException.
	/// </summary>
	Dictionary<int, List<Monster>>     allZombie              = new Dictionary<int, List<Monster>>();// 保存指定行僵尸对象链
	/// <summary>
	/// Indexed by a spawn entry's monterNum; CreatOneZombie (for an unknown monster id) and
	/// WhenMonsterDead both write 0 into that slot, so the list must already be long enough for
	/// every monterNum used.
	/// </summary>
	public List<byte>                              monsterState           = new List<byte>();// 当前的怪物波次还有几只不在场的怪物，以及存储该身份的状态
	MonsterConfig                      monsterCfg;
	MonsterEffectConfig                monsterEftCfg;
	ItemConfig                         itemCfg;
	UI_Fight                           uiFight;
	int                                deadCount              = 0;
	/// <summary>
	/// Consumed in order: each death of a zombie with BeGleenTag reads GlennDrops[GlennSKillShow]
	/// and then advances GlennSKillShow, so the outer list needs one entry per tagged death.
	/// </summary>
	public List<List<NormalStageData.MonsterDropItem>>GlennDrops =new List<List<NormalStageData.MonsterDropItem>>();  //Glenn英雄技能储存掉落怪物掉落
	public int                         GlennSKillShow = 0;//切换
	/// <summary>
	/// Running stock per item id, seeded in InitItemCount with money under 1, food under 3, bullets
	/// under 4 and inventory items under their TypeID, and raised by ChekItem so drops are capped
	/// at each item's StoreLimit.
	/// </summary>
	Dictionary<int, int>               ItemCount              = new Dictionary<int, int>(); //储存掉落物品数，与机箱上限比较
	/// <summary>
	/// Battle total of actual drops; WhenMonsterDead merges each death's capped amounts into it
	/// through HelpUtil.ConvertItem.
	/// </summary>
	public Dictionary<int, int>        allDropItem            = new Dictionary<int, int>();
	/// <summary>
	/// Counts HeroSkill calls, including hero names that have no case in its switch; reset to 0 in
	/// Awake.
	/// </summary>
	public int                         skillCount { get; private set; }
	/// <summary>
	/// Live burn zones; CountCarolSkill runs while this is non-empty and is started only when an
	/// add makes the count exactly 1.
	/// </summary>
	List<CarolBomb>                    carolBombList = new List<CarolBomb>();
	/// <summary>
	/// 1 outside rage; Raging sets it from function parameter 1801 and RageOffAllZombie puts it
	/// back to 1, and RageOneZombie passes it to each zombie.
	/// </summary>
	public float                       RageSpeedMtp=1;
	/// <summary>
	/// Bullet count at the moment InitItemCount ran.
	/// </summary>
	public int                         StartBullets;
	/// <summary>
	/// Written by IsFall with the nearest zombie found on that call.
	/// </summary>
	private Monster firstMonster;
	/// <summary>
	/// Shots left in MartinezSkill's burst; 0 means its HitRateBuff multiplier is not applied and
	/// the next call re-arms it.
	/// </summary>
	int                                matiSillCount;
	/// <summary>
	/// Share of zombie damage moved from the struck hero to oscar in MonsterAttack; for example
	/// 0.25 splits a 100-point hit into 75 for the hero and 25 for oscar. Any value above 0
	/// requires oscar to be set.
	/// </summary>
	public float                       oscarsLove;
	public Hero                        oscar;
	
	/// <summary>
	/// Unity calls this once on load. It copies lane thresholds, derives ChongFengQiang3's pick
	/// chances, reads configs and the fight UI, builds the seven empty lanes and snapshots the
	/// player's stock.
	/// </summary>
	public void Awake()
	{
		FLine = NormalStageData.FLine;
		MLine = NormalStageData.MLine;
		BLine = NormalStageData.BLine;
		
		// The function parameters are divided by 10000 to get fractions: with parameter 8 at 3000
		// and parameter 9 at 2000, val1 = 1 - 0.3 - 0.2 = 0.5 and val2 = 0.2, so ChongFengQiang3
		// hits the nearest zombie half the time, a neighbouring lane front 20% of the time, and
		// takes its last branch otherwise.
		val1  = 1 - Globals.MDataTableManager.GetFuncPara(8) / 10000 - Globals.MDataTableManager.GetFuncPara(9) / 10000;
		val2  = Globals.MDataTableManager.GetFuncPara(9) / 10000;
		// myRange bounds how far beyond the nearest zombie ChongFengQiang3 looks for neighbours
		// and is also the x offset of its miss point.
		myRange = Globals.MDataTableManager.GetFuncPara(14);
		
		miniLine           = Globals.MDataTableManager.GetFuncPara(13);
		meleeThreshold     = Globals.MDataTableManager.GetFuncPara(10);
		
		itemCfg            = Globals.MDataTableManager.GetConfig<ItemConfig>();
		monsterCfg         = Globals.MDataTableManager.GetConfig<MonsterConfig>();
		monsterEftCfg      = Globals.MDataTableManager.GetConfig<MonsterEffectConfig>();
		uiFight            = Globals.MUIManager.GetUI<UI_Fight>();
		// Lanes must exist before a spawn indexes allZombie[path], and the stock snapshot taken
		// next is the base every later drop cap counts from.
		InitZombieDict();
		InitItemCount();
		skillCount = 0;
	}

	/// <summary>
	/// Forgets every zombie and recreates seven empty lanes; the Monster objects from the old lists
	/// are not touched by this method.
	/// </summary>
	public void ClearZombieDic()
	{
		allZombie.Clear();
		InitZombieDict();
	}

	void InitZombieDict()
	{
		// Lanes are keyed 1 through 7, the same range the loops in HeroFire, ShaneSkill,
		// ChongFengQiang3 and the rage methods walk.
		for (int i = 1; i <= 7; i++)
		{
			allZombie[i] = new List<Monster>();
		}
	}

	/// <summary>
	/// Spawns one pooled zombie for a stage entry, appends it to its lane and gives it this
	/// manager's callbacks for death, spacing and attacking. Returns null, and zeroes the entry's
	/// monsterState slot, when the monster id has no config. trigerRage lets this zombie's Rage
	/// chance start a rage, and a zombie spawned while rage is on is enraged at once.
	/// </summary>
	public Monster CreatOneZombie(NormalStageData.MonsterItem monster, float maxFC, bool trigerRage, bool trigerPlane = false)
	{
		MonsterConfig.MonsterObject monsterConfig = monsterCfg.GetConfigElementByID(monster.monterID);
		if (monsterConfig == null)
		{
			monsterState[monster.monterNum]=0;
			return null;
		}
		int resid = monsterConfig.MonsterRes;
		// Visuals are looked up by MonsterRes rather than the monster id, so several ids can share
		// one prefab, and the new-zombie record below is kept per resource id.
		MonsterEffectConfig.MonsterEffectObject monsterEffectConfig = monsterEftCfg.GetConfigElementByID(resid);
		MGameObject mGo = Globals.MResourceManager.PoolCreateGameObject(resPath + monsterEffectConfig.ResName);
		mGo.obj.transform.position = monster.postion;
		Monster m = mGo.obj.GetComponent<Monster>();
		// A pooled prefab may come without a Monster component, so one is added the first time.
		if (null == m) m = mGo.obj.AddComponent<Monster>();
		m.trigerPlane = trigerPlane;
		// The object name is monterNum and monterID joined by an underscore; entry 12 with id 3005
		// is named "12_3005".
		mGo.obj.name = monster.monterNum +"_"+monster.monterID;
		m.Path = monster.path;
		m.monster = monster;
		
		// The second argument is true when this lane's z is below lane 4's z. GetForwardZombie and
		// WhenMonsterDead are handed over as delegates, so the zombie can ask for the x of the one
		// ahead and report its own death.
		m.InitZombie(monster.monterID, (GetMonsterPos(monster.path).z < GetMonsterPos(4).z), WhenMonsterDead, GetForwardZombie, maxFC, mGo);
		// Appending keeps each lane in spawn order, which GetFrontZombie relies on when it takes
		// the previous index as the zombie ahead.
		allZombie[monster.path].Add(m);
		m.monsterAttack = MonsterAttack;
		// First sighting of a kind sets the player's new-zombie flag and adds the id to the seen
		// list right away; NewZombie keeps this battle's additions.
		if(!PlayerData.Instance.ZombieAltData.ZombiesIdData.Contains(resid) && !NewZombie.Contains(resid))
		{
			NewZombie.Add(resid);
			PlayerData.Instance.ZombieAltData.HasNewZombie = true;
			PlayerData.Instance.ZombieAltData.ZombiesIdData.Add(resid);
		}
		// Gender tallies are skipped in unlimited mode, and Gender values other than 0 and 1 are
		// not counted anywhere.
		if(BattleManager.Instance.FightType != EFightType.UNLIMITED_MODE)
		{
			if(monsterEffectConfig.Gender == 0)
			{
				Globals.MGambleManager.WomanNum++;
			}
			else if (monsterEffectConfig.Gender == 1)
			{
				Globals.MGambleManager.ManNum++;
			}
		}
		//判断暴走被动技能的概率触发
		if(trigerRage)
		{
            // CheckRage rolls 0 to 9999 against this value, so a Rage of 500 gives a 5% chance.
            CheckRage(monsterConfig.Rage);
        }
		//如果处于狂暴状态，直接狂暴僵尸
		if(IsRage)
		{
			// RageAllZombie only covers zombies present when a rage begins, so zombies spawned
			// later are enraged here.
			RageOneZombie(m);
		}
		SetSound(1);
		return m;
	}
	/// <summary>
	/// obj 僵尸 找到它的前一个
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	Monster GetFrontZombie(Monster obj)
	{
		//在该路数找到的最近的那个
		if (obj == null || obj.HP <= 0)
			return null;
		// Gives the zombie just before obj in its lane list, that is the one spawned before it;
		// obj being first in its lane, missing from it, null or at HP 0 or below gives null.
		if (allZombie.ContainsKey(obj.Path)
			    && allZombie[obj.Path].Contains(obj)
			    && allZombie[obj.Path].IndexOf(obj) > 0
		)
		{
			return allZombie[obj.Path][allZombie[obj.Path].IndexOf(obj) - 1];
		}
		return null;
	}

	/// <summary>
	/// Per-zombie callback: returns the x of the zombie ahead in the same lane, or the sentinel
	/// -1000 when there is none.
	/// </summary>
	float GetForwardZombie(Monster obj)
	{
		Monster m = GetFrontZombie(obj);
		if (m == null)
			return -1000f;
		return m.transform.position.x;
	}

	/// <summary>
	/// Removes by reference from the zombie's own lane; WhenMonsterDead calls this last, so loot
	/// and position reads before it still find the zombie.
	/// </summary>
	void DeleteZombie(Monster obj)
	{
		allZombie[obj.Path].Remove(obj);
		SetSound(-1);

	}



	void SetSound(int add)
	{
	}

	/// <summary>
	/// Death callback passed in CreatOneZombie. In order it counts kills toward the signal-plane
	/// hint, updates the unlimited-mode kill count, zeroes the monsterState slot, grants exp,
	/// spawns drops capped by ChekItem, adds Glenn drops for tagged zombies, merges the actual
	/// amounts into allDropItem and removes the zombie from its lane.
	/// </summary>
	void WhenMonsterDead(Monster obj)
	{
		// The plane hint is counted only until the signal-plane guide branch is recorded as done.
		if(!PlayerData.Instance.Guidance.BranchRecord[(byte)EGuidanceGroup.SIGNAL_PLANE])
		{
			deadCount++;
			// The hint can show only once the kill count reaches function parameter 1101, and it
			// is checked again on every later kill while the guide branch stays unrecorded.
			if(deadCount >= Globals.MDataTableManager.GetFuncParaInt(1101))
			{
				// The decimal value is parsed with InvariantCulture so a device locale using a
				// comma as decimal mark does not change how the config string reads.
				float marginX = float.Parse(Globals.MDataTableManager.GetConfig<PlaneConfig>().GetConfigElementByID(11), CultureInfo.InvariantCulture);
				int roundNum = int.Parse(Globals.MDataTableManager.GetConfig<PlaneConfig>().GetConfigElementByID(10));
				float minX = Globals.MDataTableManager.GetConfig<PlaneConfig>().MinX;
				float maxX = Globals.MDataTableManager.GetConfig<PlaneConfig>().MaxX;
				// The cast makes the ratio a float division. With minX 0, maxX 10, roundNum 4 and
				// marginX 1: toX = 0 + 10 * (4/5) + 1 - 0.5 = 8.5, and the plane shows only when
				// no zombie stands beyond x 8.5.
				float toX = minX + (maxX - minX) * ((float)roundNum/(roundNum + 1)) + marginX - 0.5f;
				if(!HasMonster(toX))
				{
					BattleManager.Instance.MSignalPlane.ShowPlane();
				}
			}
		}

		if (fightType == EFightType.UNLIMITED_MODE)
		{
			PlayerData.Instance.UnlimitedModeData.currentKilling++;
			Globals.MUIManager.GetUI<UI_Fight>().SetKillNum(PlayerData.Instance.UnlimitedModeData.currentKilling);
		}

		
		// Zeroes this entry's slot for its monterNum.
		monsterState[obj.monster.monterNum]=0;
		
		BattleManager.Instance.MBattle.AddExp(obj.exp);

		Dictionary<int, int>  DropItemValue =new Dictionary<int, int>();//储存实际掉落物
		int realV=0;
		int sumValue = 0;
		// Total units across all drop entries, used only to choose the big or normal drop
		// presentation.
		foreach (NormalStageData.MonsterDropItem tt in obj.monster.DropItem)
		{
			sumValue += tt.count;
		}

		//判定是否掉落大量物品
		if (sumValue > PlayerData.Instance.DataReadOnly.BigDrop)
		{
			// Big drops get their own sound, DropBig motion and the good effect. With BigDrop 10,
			// entries of 6 and 5 sum to 11 and take this branch, while 5 and 5 do not.
			Globals.MSoundManager.PlaySound("SoundPlentyItemDrop");
			foreach (NormalStageData.MonsterDropItem e in obj.monster.DropItem)
			{
				// ChekItem can return 0 when storage is full; here a 0 still creates a key in
				// DropItemValue, while the normal branch below skips such entries.
				realV = ChekItem(e.id, e.count);
				if (DropItemValue.ContainsKey(e.id))
					DropItemValue[e.id] += realV;
				else
					DropItemValue[e.id] = realV;
				// One pooled pickup per unit actually granted, each flying toward the fight UI's
				// moneyPoint.
				for (int i = 0; i < realV; i++)
				{
					MGameObject itemObj = Globals.MResourceManager.PoolCreateGameObject("DropItem");
					itemObj.obj.GetComponent<Gravity>().DropBig(obj.transform.position, Globals.MUIManager.GetUI<UI_Fight>().moneyPoint, e.id, itemObj);
					itemObj.obj.GetComponent<DropItemSprite>().spriteName = e.icon;
				}
			}
			obj.ShowGoodEffect();
		}
		else
		{
			Globals.MSoundManager.PlaySound("SoundItemDrop");
			foreach (NormalStageData.MonsterDropItem e in obj.monster.DropItem)
			{
				realV = ChekItem(e.id, e.count);
				if(realV > 0){
					if (DropItemValue.ContainsKey(e.id))
						DropItemValue[e.id] += realV;
					else
						DropItemValue[e.id] = realV;
					for (int i = 0; i < realV; i++)
					{
						MGameObject itemObj = Globals.MResourceManager.PoolCreateGameObject("DropItem");
						itemObj.obj.GetComponent<Gravity>().Drop(obj.transform.position, Globals.MUIManager.GetUI<UI_Fight>().moneyPoint, e.id, itemObj);
						itemObj.obj.GetComponent<DropItemSprite>().spriteName = e.icon;
						
					}
				}
			}
		}

		//被标记的怪物额外掉落
		if (obj.BeGleenTag)
		{
			// Tagged zombies add the next unused Glenn drop list, capped the same way as normal
			// drops.
			foreach (NormalStageData.MonsterDropItem l in GlennDrops[GlennSKillShow])
			{
				realV = ChekItem(l.id, l.count);
				if (realV > 0){
					if(DropItemValue.ContainsKey(l.id))
						DropItemValue[l.id] += realV;
					else
						DropItemValue[l.id] = realV;
					for (int i = 0; i < realV; i++)
					{
						MGameObject itemObj = Globals.MResourceManager.PoolCreateGameObject("DropItem");
						itemObj.obj.GetComponent<Gravity>().Drop(obj.transform.position, Globals.MUIManager.GetUI<UI_Fight>().moneyPoint, l.id, itemObj);
						itemObj.obj.GetComponent<DropItemSprite>().spriteName = l.icon;
					}

				}
				
			}
			GlennSKillShow++;
		}
		// Folds this death's actual amounts into the battle total before the zombie leaves its
		// lane.
		HelpUtil.ConvertItem(ref allDropItem, DropItemValue);
		DeleteZombie(obj);
	}

	/// <summary>
	/// Rebuilds ItemCount from the player's current data. Ids 1, 3 and 4 are filled first from
	/// money, food and bullets, and inventory entries written afterwards replace any of those keys
	/// that share a TypeID.
	/// </summary>
	void InitItemCount()
	{
		StartBullets = PlayerData.Instance.BasicData.Bullets;
		ItemCount.Clear();
		// Money is cast to int for the caps.
		ItemCount[1] =(int) PlayerData.Instance.BasicData.Money;
		ItemCount[3] = PlayerData.Instance.BasicData.Food;
		ItemCount[4]=PlayerData.Instance.BasicData.Bullets;
		foreach (ItemData itemData in PlayerData.Instance.ItemDic.Values)
		{
			ItemCount[itemData.TypeID] = itemData.Count;
		}
	}

	/// <summary>
	/// Returns how many of count units of item id can still be taken before storage hits
	/// StoreLimit, and adds them to ItemCount. FuncType 13, 14 and 15 are packs whose Function
	/// string holds units per pack, added to food (3), bullets (4) or money (1); other items count
	/// by their own id. For a food pack with Function "50", StoreLimit 1000, food 900 and count 3:
	/// maxNum = 100 / 50 = 2, realNum = 2 and food becomes 1000.
	/// </summary>
	int ChekItem(int id, int count)
	{
		int maxNum = 0;
		int realNum = 0;
		ItemConfig.ItemObject ItemInfo = itemCfg.GetConfigElementByID(id);
		// Integer division rounds down, so a partial pack that would overflow the limit is not
		// granted.
		if (ItemInfo.FuncType == 13)
		{
			maxNum=(ItemInfo.StoreLimit-ItemCount[3])/int.Parse(ItemInfo.Function);
			realNum = Mathf.Min(maxNum, count);
			ItemCount[3] += realNum * int.Parse(ItemInfo.Function);
		}
		else if (ItemInfo.FuncType == 14){
			maxNum = (ItemInfo.StoreLimit - ItemCount[4] )/ int.Parse(ItemInfo.Function);
			realNum = Mathf.Min(maxNum, count);
			ItemCount[4] += realNum * int.Parse(ItemInfo.Function);
		}
		else if (ItemInfo.FuncType == 15)
		{
			maxNum = (ItemInfo.StoreLimit - ItemCount[1] )/ int.Parse(ItemInfo.Function);
			realNum = Mathf.Min(maxNum, count);
			ItemCount[1] += realNum * int.Parse(ItemInfo.Function);
			
		}
		else if (ItemCount.ContainsKey(id))
		{
			// Ordinary items already tracked may take only the room left below StoreLimit.
			maxNum = (ItemInfo.StoreLimit - ItemCount[id] );
			realNum = Mathf.Min(maxNum, count);
			ItemCount[id] += realNum ;
		}
		else
		{
			// An id not seen before starts from zero, so up to StoreLimit units are granted and
			// recorded.
			realNum = Mathf.Min(ItemInfo.StoreLimit, count);
			ItemCount[id] = realNum ;
		}
		return realNum;
	}
	/// <summary>
	/// 找到最近的一个僵尸
	/// </summary>
	/// <returns>The first zombie.</returns>
	public Monster FindFirstZombie()
	{
		Monster m = null;

		foreach (List<Monster> monsters in allZombie.Values)
		{
			if (monsters.Count == 0)
				continue;
			//先只从每条线的第一个僵尸里找，因为最靠近英雄的僵尸一定是指定线路中的第一个
			if (m == null)
			{
				m = monsters[0];
			}
			else if (monsters[0]._transform.position.x < m._transform.position.x)
			{
				m = monsters[0];
			}
		}
		return m;
	}
	/// <summary>
	/// 从攻击位往前寻找攻击范围内最近的一个僵尸
	/// </summary>
	/// <returns>The first monster in attack range.</returns>
	/// <param name="fromPos">From position.</param>
	/// <param name="attackRange">Attack range.</param>
	Monster FirstMonsterInAttackRange(float fromPos, float attackRange)
	{
		// Nearest zombie overall, returned only when its distance from fromPos is within
		// attackRange; zombies further back in other lanes are not considered.
		Monster m = FindFirstZombie();
		//在攻击范围内才找
		if (m != null && InAttackRange(fromPos, attackRange, m))
		{
			return m;
		}
		return null;
	}
	/// <summary>
	/// 从攻击位往前寻找攻击范围内最近的一个僵尸，并限制了最低攻击距离
	/// </summary>
	/// <returns>The first monster in attack range.</returns>
	/// <param name="fromPos">From position.</param>
	/// <param name="attackRange">Attack range.</param>
	/// <param name="minAttakLimit">Minimum attak limit.</param>
	Monster FirstMonsterInAttackRange(float fromPos, float attackRange, float minAttakLimit)
	{
		// Walks each lane from its front and returns the first zombie whose x lies strictly
		// between fromPos + minAttakLimit and fromPos + attackRange. Lanes are visited in
		// dictionary order, so the result is the first qualifying lane's front-most match, not the
		// nearest across lanes. With fromPos 0, limit 2 and range 8, a zombie at 1 is skipped, one
		// at 5 is returned, and one at 9 ends that lane's scan.
		foreach (List<Monster> monsters in allZombie.Values)
		{
			if (monsters.Count == 0)
				continue;
			foreach (Monster monster in monsters)
			{
				if (monster._transform.position.x - fromPos > minAttakLimit)
				{
					if (monster._transform.position.x - fromPos < attackRange)
					{
						return monster;
					}
				}
				//如果当前怪物在攻击范围外，那本行后面的怪物都不用找了，跳到找下一行的
				if (monster._transform.position.x - fromPos > attackRange)
				{
					// Lane order is taken as increasing x, so once one zombie is beyond range the
					// rest of the lane is too.
					break;
				}
			}
		}
		return null;
	}

	bool InAttackRange(float fromPos, float attackRange, Monster obj)
	{
		//英雄的攻击位到僵尸的位置，在攻击范围内
		float distance = Mathf.Abs(fromPos - obj._transform.position.x);
		if (distance <= attackRange)
		{
			return true;
		}
		return false;
	}

	List<Monster> FindAllMonster(float from, float range)
	{
		// Takes each lane's front run of in-range zombies and stops that lane at the first one out
		// of range.
		List<Monster> ms = new List<Monster>();
		foreach (List<Monster> monsters in allZombie.Values)
		{
			if (monsters.Count == 0)
				continue;
			for (int i = 0; i < monsters.Count; i++)
			{
				if (InAttackRange(from, range, monsters[i]))
				{
					ms.Add(monsters[i]);
				}
				else
				{
					break;
				}
			}
		}
		return ms;
	}

	bool HasMonster(float from)
	{
		// True when any zombie in any lane stands strictly beyond x = from; every zombie is
		// checked, not only lane fronts.
		foreach (List<Monster> monsters in allZombie.Values)
		{
			if (monsters.Count == 0)
				continue;
			for (int i = 0; i < monsters.Count; i++)
			{
				if (monsters[i]._transform.position.x > from)
				{
					return true;
				}
			}
		}
		
		return false;

	}
	/// <summary>
	/// 巡查每一条行找到最前端的僵尸
	/// </summary>
	/// <returns>The fist in each line.</returns>
	/// <param name="fromPos">From position.</param>
	/// <param name="attackRange">Attack range.</param>
	List<Monster> FindFistInEachLine(float fromPos, float attackRange)
	{
		// At most one zombie per lane: the lane's front, and only when it is within attackRange of
		// fromPos.
		List<Monster> ms = new List<Monster>();
		foreach (List<Monster> monsters in allZombie.Values)
		{
			if (monsters.Count == 0)
				continue;

			if (InAttackRange(fromPos, attackRange, monsters[0]))
			{
				ms.Add(monsters[0]);
			}
		}
		return ms;
	}
	/// <summary>
	/// 找到最近的僵尸，并且返回该僵尸所在的路上在攻击范围内的所有僵尸
	/// </summary>
	/// <returns>The fist line.</returns>
	/// <param name="fromPos">From position.</param>
	/// <param name="attackRange">Attack range.</param>
	List<Monster> FindFistLine(float fromPos, float attackRange)
	{
		// Finds the nearest zombie overall, then returns the in-range run from the front of that
		// zombie's lane, stopping at a null entry or the first zombie out of range; an empty list
		// when there is no zombie.
		List<Monster> ms = new List<Monster>();
		Monster m = FindFirstZombie();
		if (m == null)
			return ms;
		for (int i = 0; allZombie[m.Path].Count > i; i++)
		{
			if (allZombie[m.Path][i] == null)
				break;
			if (!InAttackRange(fromPos, attackRange, allZombie[m.Path][i]))
				break;
			ms.Add(allZombie[m.Path][i]);

		}
		return ms;
	}
	/// <summary>
	/// 找到最近那个指定护甲类型的僵尸
	/// </summary>
	/// <returns>The first type monster.</returns>
	/// <param name="from">From.</param>
	/// <param name="range">Range.</param>
	/// <param name="shieldType">Shield type.</param>
	Monster FindFirstTypeMonster(float from, float range, MonsterData.EShieldType shieldType)
	{
		// Among the in-range lane-front runs from FindAllMonster, picks the lowest-x zombie with
		// the requested shield type; when none has it, falls back to the nearest zombie in range,
		// which can still be null.
		Monster result = null;
		List<Monster> ms = FindAllMonster(from, range);
		foreach (Monster m in ms)
		{
			if (m.monsterData.ShieldType == shieldType)
			{
				if (result == null)
				{
					result = m;
				}
				else
				{
					if (m._transform.position.x < result._transform.position.x)
					{
						result = m;
					}
				}
			}
		}

		if (result != null)
		{
			return result;
		}
		return FirstMonsterInAttackRange(from, range);
	}

	/// <summary>
	/// Tags up to count distinct zombies with DaleTag. Random draws stop at the first repeat, then
	/// a pass from the start of the combined list fills the set up to count. With five zombies and
	/// count 3, draws A, C, A stop at the repeat with {A, C}, and the pass adds the first listed
	/// zombie not yet picked.
	/// </summary>
	void TagMonster(int count, float parm, IHeroPosInfo hero)
	{
		List<Monster> all = new List<Monster>();
		foreach (List<Monster> monsters in allZombie.Values)
		{
			for (int i = 0; i < monsters.Count; i++)
			{
				all.Add(monsters[i]);
			}
		}
		List<Monster> ms = new List<Monster>();
		if (count > all.Count)
		{
			// Clamped so the fill loop can end; with no zombies count becomes 0 and nothing is
			// tagged.
			count = all.Count;
		}
		for (int i = 0; i < count; i++)
		{
			Monster m = all[Random.Range(0, all.Count)];
			if (ms.Contains(m))
				break;
			ms.Add(m);
		}

		int index = 0;
		while (ms.Count < count)
		{
			if (!ms.Contains(all[index]))
			{
				ms.Add(all[index]);
			}
			index++;
			if (all.Count <= index)
			{
				break;
			}
		}
		foreach (Monster monster in ms)
		{
			// Every tagged zombie gets parm and the hero's first extra skill effect.
			monster.DaleTag(parm, hero.heroFightData.SkillEffectExtra[0]);
		}
	}

	void TagDropMonster(string effect)
	{
		// Gathers every zombie across lanes so one can be chosen uniformly at random.
		List<Monster> all = new List<Monster>();
		foreach (List<Monster> monsters in allZombie.Values)
		{
			for (int i = 0; i < monsters.Count; i++)
			{
				all.Add(monsters[i]);
			}
		}
		if (all.Count > 0)
		{
			Monster m = all[Random.Range(0, all.Count)];
			// GleenTag marks the zombie; WhenMonsterDead reads the mark through BeGleenTag to add
			// Glenn drops.
			m.GleenTag(effect);
		}
	}

	/// <summary>
	/// Chooses the hero's next action: 0 for none, 1 for a normal attack and 2 for a melee strike,
	/// matching HeroFire's normalAttack true and false. The nearest zombie in AttackRange decides
	/// it, with its x gap from the hero compared to meleeThreshold.
	/// </summary>
	public int FindMonster(IHeroPosInfo hero)
	{
		Monster m = null;
		Monster firstMini = null;
		if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.LiuDan)
		{
			//如果是榴弹类型，而且发现有怪在攻击范围内，那就判断是否超过某个角度，是的话就改成近战模式
			
			// 改成只看80像素之前有没有僵尸
			firstMini = FirstMonsterInAttackRange(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange, miniLine);
		}
		// Nearest zombie within AttackRange of the hero's firing x, or null.
		m = FirstMonsterInAttackRange(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange);
		//有僵尸在射击范围内,可以射击
		if (PlayerData.Instance.BasicData.Bullets < hero.heroFightData.AmmoCost && hero.heroFightData.AmmoCost > 0)
		{
			//没有子弹了
			if (m == null|| m._transform.position.x - NormalStageData.McyPos(hero.pos).x > meleeThreshold)
			{
				// Out of ammo and nothing within meleeThreshold: the empty-bullet prompt shows and
				// nothing happens. With threshold 2 and the hero at x 0, a zombie at 1.5 gives 2
				// instead.
				Globals.MUIManager.GetUI<UI_Fight>().PointOutBulletEmpty();
				return 0;
			}
			//否则近战
			return 2;
		}
		if (m == null)
		{
			//			没有僵尸在射击范围内 
			return 0;
		}
		//在射击范围内的僵尸

		//近战兵种
		if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.Dao)
		{
			// Blade heroes use their normal attack whenever anything is in range.
			return 1;
		}
		//如果是榴弹并且在近战范围内，近战
		if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.LiuDan)
		{
			//只由近战角色触发近战模式
			if (m._transform.position.x - NormalStageData.McyPos(hero.pos).x > meleeThreshold)
			{
				//虽然大区域内有僵尸，但是小区域内没有，就不射击
				if (firstMini == null)
				{
					// Grenade heroes with the nearest zombie outside melee distance fire only when
					// some zombie lies more than miniLine ahead.
					return 0;
				}
				return 1;
			}
			return 2;
		}
		//其他类型枪，在近战角度内就近战，在外面就射击
		if (m._transform.position.x - NormalStageData.McyPos(hero.pos).x > meleeThreshold)
		{
			return 1;
		}
		return 2;
	}

	/// <summary>
	/// 随机从剩余僵尸列表中, 随机选择一个僵尸出来
	/// </summary>
	/// <returns></returns>
	Monster RandomOneMonster(float minX, out Vector3 targetZombiePos, out float zombieSpeed, float maxX = -1f)
	{
		// Picks one zombie uniformly from all with minX <= x <= maxX, where a negative maxX
		// becomes 16. The outs carry its position and speed; with no candidate they are zero and
		// the result is null.
		if (maxX < 0)
		{
			maxX = 16f;
		}
		List<Monster> temp = new List<Monster>();
		foreach (List<Monster> monsters in allZombie.Values)
		{
			foreach (Monster monster in monsters)
			{
				if (monster._transform.position.x >= minX)
				{
					if (monster._transform.position.x <= maxX)
					{
						temp.Add(monster);
					}
				}
			}
		}
		if (temp.Count > 0)
		{
			Monster target = temp[Random.Range(0, temp.Count)];
			zombieSpeed = target.speed;
			targetZombiePos = target._transform.position;
			return target;
		}
		zombieSpeed = 0;
		targetZombiePos = Vector3.zero;
		return null;
	}

	public Monster HelicopterGetMonster(float minX, float maxX)
	{
		// Lanes are scanned from a random start; each step takes % 7 + 1, so index always stays
		// within 1..7.
		int index = Random.Range(1, 8);
		for (int i = 0; i < 7; i++)
		{
			index = (index + i) % 7 + 1;
			for (int j = allZombie[index].Count, k = 0; k < j; k++)
			{
				// Returns the first zombie, from a lane's front, whose x lies in [minX, maxX], or
				// null after the scan.
				if (allZombie[index][k]._transform.position.x >= minX && allZombie[index][k]._transform.position.x <= maxX)
				{
					return allZombie[index][k];
				}
			}
		}
		return null;
	}



	/// <summary>
	/// 找出以targetPos为中心爆炸半径内的所有僵尸
	/// </summary>
	/// <returns>The monster by point.</returns>
	/// <param name="targetPos">Target position.</param>
	/// <param name="explotionRadius">Explotion radius.</param>
	List<Monster> GetMonsterByPoint(Vector3 targetPos, float explotionRadius)
	{
		// Full 3D distance, so y and z differences count toward explotionRadius as well as x.
		List<Monster> ms = new List<Monster>();
		foreach (List<Monster> monsters in allZombie.Values)
		{
			foreach (Monster monster in monsters)
			{
				if (Vector3.Magnitude(monster._transform.position - targetPos) <= explotionRadius)
				{
					ms.Add(monster);
				}
			}
		}
		return ms;
	}

	/// <summary>
	/// Rifle target pick: returns a Monster or a boxed Vector3 miss point, or null when no zombie
	/// is within attackRange. The nearest zombie is hit with chance val1; otherwise a random
	/// neighbouring lane front is chosen, needing at least one candidate in the val2 band and two
	/// beyond it, else the shot goes to a point myRange ahead of the nearest zombie at a random
	/// height and depth. With val1 0.6 and val2 0.3, a roll of 0.7 uses the middle band.
	/// </summary>
	object ChongFengQiang3(float fromPos, float attackRange)
	{
		List<Monster> TempZombies = new List<Monster>();
		object nearestZombie = null;

		Monster myNearestZombie = FirstMonsterInAttackRange(fromPos, attackRange);
		if (myNearestZombie == null)
		{
			return nearestZombie;
		}
		Monster firstZombie = myNearestZombie;

		// Neighbour lanes are up to two either side, clamped to 1..7: a zombie in lane 2 searches
		// lanes 1 to 4, one in lane 6 searches 4 to 7.
		int frontPath = myNearestZombie.Path - 2 <= 1 ? 1 : myNearestZombie.Path - 2;
		int afterPath = myNearestZombie.Path + 2 >= 7 ? 7 : myNearestZombie.Path + 2;
		float ranNumber = Random.Range(0f, 1f);

		//寻找身边僵尸
		for (int i = frontPath; i <= afterPath; i++)
		{
			if (allZombie[i].Count > 0)
			{
				// Only lane fronts no more than myRange beyond the nearest zombie qualify, and the
				// nearest one itself is left out.
				if (allZombie[i][0]._transform.position.x - firstZombie._transform.position.x <= myRange)
				{
					if (allZombie[i][0] != firstZombie)
						TempZombies.Add(allZombie[i][0]);
				}
			}
		}
		float y = Random.Range(0.5f, 2f); 
		float z = Random.Range(-0.5f, 0.5f);
		// x is myRange, y in [0.5, 2) and z in [-0.5, 0.5), added to the nearest zombie's position
		// for a miss.
		Vector3 randomPos = new Vector3(myRange,y,z);

		if (ranNumber < val1)
		{
			nearestZombie = firstZombie;
		}
		else if (ranNumber < val1 + val2)
		{
			//否则，再选择某一行最前端的僵尸
			if (TempZombies.Count >= 1)
			{
				nearestZombie = TempZombies[Random.Range(0, TempZombies.Count)];
			}
			else
			{
				nearestZombie = new Vector3();
				nearestZombie = firstZombie._transform.position + randomPos;
			}
		}
		else
		{
			if (TempZombies.Count >= 2)
				nearestZombie = TempZombies[Random.Range(0, TempZombies.Count)];
			else
			{
				nearestZombie = new Vector3();
				nearestZombie = firstZombie._transform.position + randomPos;
			}
		}
		return nearestZombie;
	}
	/// <summary>
	/// 泰利斯剑的AOE， 路由下所有怪物受击
	/// </summary>
	/// <returns>The tyreese AOE.</returns>
	/// <param name="fromPos">From position.</param>
	/// <param name="explotionRadius">Explotion radius.</param>
	List<Monster> TyreeseAOE(Vector3 fromPos, float explotionRadius)
	{
		// Every zombie within explotionRadius of the hero's 3D firing position, across all lanes.
		List<Monster> ms = new List<Monster>();
		foreach (List<Monster> monsters in allZombie.Values)
		{
			foreach (Monster monster in monsters)
			{
				if (Vector3.Magnitude(monster._transform.position - fromPos) <= explotionRadius)
				{
					ms.Add(monster);
				}
			}
		}
		return ms;
	}

	#region 报时
	
	public void BronOver()
	{
	}
	
	#endregion

	/// <summary>
	/// 返回是否有僵尸出界
	/// </summary>
	/// <returns></returns>
	public bool IsFall()
	{
		// Caches the nearest zombie; true only when it has passed BLine, false with no zombies.
		firstMonster = FindFirstZombie();
		if (firstMonster != null)
		{
			if(firstMonster._transform.position.x < BLine){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Takes the smallest lane-front x (10000 when every lane is empty) and maps it to 5, 3, 2 or 0
	/// by BLine, MLine and FLine in that order. With BLine 2, MLine 5 and FLine 8, a zombie at 4
	/// gives 3 and one at 9 gives 0.
	/// </summary>
	public int GetPosState()
	{
		float minPos = 10000;
		foreach (List<Monster> monsters in allZombie.Values)
		{
			if (monsters.Count == 0)
				continue;
			if (minPos == 10000)
			{
				minPos = monsters[0]._transform.position.x;
			}
			else if (monsters[0]._transform.position.x < minPos)
			{
				minPos = monsters[0]._transform.position.x;
			}
		}
		if (minPos < BLine)
		{
			return 5;
		}
		else if (minPos < MLine)
		{
			return 3;
		}
		else if (minPos < FLine)
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Fallback values; Awake replaces all three from function parameters.
	/// </summary>
	float val1 = 0.6f;
	float val2 = 0.3f;
	float myRange = 1f;

	/// <summary>
	/// Read by IPhilipSkill to hold its bomb timer while the battle is paused.
	/// </summary>
	private bool battlePause = false;

	/// <summary>
	/// Stores the flag and pushes it to every zombie now in a lane.
	/// </summary>
	public void Pause(bool pause)
	{
		battlePause = pause;
		foreach (List<Monster> monsters in allZombie.Values)
		{
			foreach (Monster monster in monsters)
			{
				monster.GetComponent<Monster>().pause = pause;
			}
		}
	}

	Vector3 GetMonsterPos(int path)
	{
		return NormalStageData.LinePos(path);
	}

	/// <summary>
	/// Shared by AttackMethod and AttackMethod2: each hit writes its result here before passing it
	/// on, so it holds the latest hit's outcome.
	/// </summary>
	EAttackType attackTpye = EAttackType.Normal;

	/// <summary>
	/// Performs one attack for a hero. When normalAttack is set and bullets cover AmmoCost, the
	/// cost is taken before targeting; then each weapon type picks targets its own way and draws
	/// trace effects to the hit points. With normalAttack false a melee strike is made within
	/// meleeThreshold instead.
	/// </summary>
	public void HeroFire(IHeroPosInfo hero, bool normalAttack)
	{
		// With 10 bullets and a cost of 3, the UI is shown 7 and the player's bullets become 7;
		// with 2 bullets no bullets are taken, though the attack below still runs.
		if (PlayerData.Instance.BasicData.Bullets >= hero.heroFightData.AmmoCost
		    && hero.heroFightData.AmmoCost > 0 && normalAttack)
		{
			Globals.MUIManager.GetUI<UI_Fight>().UpdateBulltes(PlayerData.Instance.BasicData.Bullets - hero.heroFightData.AmmoCost);
			PlayerData.Instance.BasicData.Bullets -= hero.heroFightData.AmmoCost;
			BattleManager.Instance.AmmoCostAll += hero.heroFightData.AmmoCost;
			BattleManager.Instance.MAccountVa.GetFinal();
		}
		// Trace prefab of the hero's equipped weapon, shared by the bullet-drawing branches.
		string effect = PlayerData.Instance.MercenaryDic[(int)hero.heroFightData.Hero].weapon.TraceEffect;
		if (normalAttack)
		{
			//普通攻击
			//通常枪类攻击方式
			if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.ChonFeng || hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.ChonFeng2)
			{
				Globals.MSoundManager.PlaySound("SoundRifle");
				object  Obj;
				Vector3 posAttack = NormalStageData.McyPos(hero.pos);
				// Null means nothing within range, so no shot or trace is drawn.
				if ((Obj = ChongFengQiang3(posAttack.x, hero.heroFightData.AttackRange)) == null)
				{
					// 往前找攻击范围内最近的一个
					return;
				}
				//只有子弹
				if (Obj.GetType() == typeof(Vector3))
				{
					MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
					bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), (Vector3) Obj, hero.heroFightData.AttackRange);
					Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
				}
				//打中僵尸的情况
				else
				{
					posAttack = AttackMethod(hero, (Monster) Obj, normalAttack);
					MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
					bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
					Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
				}
			}

			//手枪直线激光
			if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.ShouQiang)
			{
				Globals.MSoundManager.PlaySound("SoundPistol");
				// Pistols take the nearest zombie with no range check; with no zombie the trace
				// goes to Vector3.zero.
				Monster monster = FindFirstZombie();
				Vector3 posAttack = Vector3.zero;
				if (monster != null)
				{
					posAttack = AttackMethod(hero, monster, normalAttack);
				}
				
				MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
				bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
				Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
			}
			//刀
			if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.Dao)
			{
				if (hero.heroFightData.WeaponeShowType == WeaponData.EWeaponType.Bang)
				{
					Globals.MSoundManager.PlaySound("SoundBluntWeaponAttack");
				}
				else
				{
					Globals.MSoundManager.PlaySound("SoundSharpWeaponAttack");
				}
				
				Vector3 posAttack = NormalStageData.McyPos(hero.pos);
				// Blades hit the in-range front run of the nearest zombie's lane.
				List<Monster> ms = FindFistLine(posAttack.x, hero.heroFightData.AttackRange);
				foreach (Monster m in ms)
				{
					AttackMethod(hero, m, normalAttack);
				}
			}
			if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.XianDan)
			{
				Globals.MSoundManager.PlaySound("SoundShotGun");
				Vector3 posAttack = NormalStageData.McyPos(hero.pos);
				//每一路上面僵尸的受击点
				List<Monster> ms = FindFistInEachLine(posAttack.x, hero.heroFightData.AttackRange);
				List<int> firstedLine = new List<int>();
				foreach (Monster m in ms)
				{
					posAttack = AttackMethod(hero, m, normalAttack);
					firstedLine.Add(m.Path);
					MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
					bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
					Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
				}

				// Lanes without a hit still get a trace to AttackRange ahead at that lane's height
				// plus 1.5 and depth.
				for (int i = 1; i <= 7; i++)
				{
					if (!firstedLine.Contains(i))
					{
						posAttack = NormalStageData.McyPos(hero.pos);
						posAttack = new Vector3(posAttack.x + hero.heroFightData.AttackRange, NormalStageData.LinePos(i).y + 1.5f, NormalStageData.LinePos(i).z);
						MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
						bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
						Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
					}
				}
			}
			//榴弹
			if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.LiuDan)
			{
				Vector3 targetPose = Vector3.zero;
				float speed = 0;
				
				
				Vector3 here = NormalStageData.McyPos(hero.pos);
				// tagets is the list hit when the shell lands, and targetPose and speed give the
				// aim x and target speed handed to StartBomb; the search starts miniLine ahead of
				// the hero and ends at AttackRange.
				List<Monster> tagets = RandomOneMonster(here.x + miniLine, hero.heroFightData.ExplotionRadius, out targetPose, out speed, here.x + hero.heroFightData.AttackRange);


				
					MGameObject obj = null;
					if (hero.heroFightData.Hero == EHero.Sofia)
					{
						string bullhead = PlayerData.Instance.MercenaryDic[(int) hero.heroFightData.Hero].weapon.ResName;
						obj = Globals.MResourceManager.PoolCreateGameObject("Weapon/" + bullhead);
					}
					else
					{
						Globals.MSoundManager.PlaySound("SoundGrenadeLauncher");
						obj = Globals.MResourceManager.PoolCreateGameObject("Effects/LiuDanTou");
					}

					// Any PhysicTailExplosion left on the pooled object is destroyed and a fresh
					// one is added, so an earlier AfterExplosion callback is not carried over.
					PhysicTailExplosion bomb = obj.obj.GetComponent<PhysicTailExplosion>();
					if (bomb != null)
						GameObject.Destroy(bomb);
					bomb = obj.obj.AddComponent<PhysicTailExplosion>();

					// Damage is dealt when the shell explodes, not when fired; the null check
					// skips entries Unity reports as destroyed by then.
					bomb.AfterExplosion = delegate
					{
						int eff = 0;
						foreach (Monster monster in tagets)
						{
							if (monster != null)
							{
								++eff;
								AttackMethod(hero, monster, true);
							}
						}
					};

					// Random launch velocity of 8 to 9 on both axes.
					Vector2 startSpeed = new Vector2(Random.Range(8f, 9f), Random.Range(8f, 9f));
					
					bomb.StartBomb(hero.GetFirePos(false), startSpeed, targetPose.x, speed,"Effects/T_baozha_liudan");
					Globals.MResourceManager.PoolDeleteGameObject(obj, 7);
				
			}
			if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.JuJi)
			{
				// Snipers prefer the nearest heavy-shield zombie in range and fall back to the
				// nearest in range.
				Globals.MSoundManager.PlaySound("SoundSniper");
				//				操作：优先攻击最重甲
				Monster monster = FindFirstTypeMonster(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange,
					MonsterData.EShieldType.Heavy);
				Vector3 posAttack = Vector3.zero;
				if (monster != null)
				{
					posAttack = AttackMethod(hero, monster, normalAttack);
				}
				
				MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
				bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
				Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
			}
			if (hero.heroFightData.AttackType == WeaponData.EWeaponAttackType.GongNu)
			{
				// Bows prefer the nearest light-shield zombie in range with the same fallback.
				Globals.MSoundManager.PlaySound("SoundBow");
				//				操作：优先攻击护甲最轻的
				Monster monster = FindFirstTypeMonster(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange,
					MonsterData.EShieldType.Light);
				Vector3 posAttack = Vector3.zero;
				if (monster != null)
				{
					posAttack = AttackMethod(hero, monster, normalAttack);
				}
				
				MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
				bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
				Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
			}
		}
		else
		{
			//近战攻击
			Globals.MSoundManager.PlaySound("SoundPunch");
			// Melee searches only within meleeThreshold; with no zombie there AttackMethod returns
			// at once.
			Monster monster = FirstMonsterInAttackRange(NormalStageData.McyPos(hero.pos).x, meleeThreshold);
			AttackMethod(hero, monster, normalAttack);
		}
	}


	/// <summary>
	/// Normal attack on each non-null zombie in the list.
	/// </summary>
	void MosterBomb(List<Monster> tagets, IHeroPosInfo hero)
	{
		foreach (Monster monster in tagets)
		{
			if (monster != null)
			{
				AttackMethod(hero, monster, true);
			}
		}
	}
	/// <summary>
	/// 攻击取得该指令
	/// </summary>
	/// <param name="hero"></param>
	/// <param name="monster"></param>
	/// <param name="normalAttack"></param>
	/// <param name="times"></param>
	/// <param name="beHitType"></param>
	/// <returns></returns>
	Vector3 AttackMethod(IHeroPosInfo hero, Monster monster, bool normalAttack,
		float[] times = null, Monster.EBeHitType beHitType = Monster.EBeHitType.Default)
	{
		// Rolls one hit. A uniform roll above the hit rate is a miss; otherwise a second roll
		// below headShotRate is a head shot, below headShotRate + CritlcalRate a critical, and
		// anything else normal. With 0.05 and 0.2, a roll of 0.1 is critical and 0.3 is normal. A
		// critical doubles damage and a head shot sets it to the zombie's current HP. Returns the
		// blood point used as the trace end, or zero for a null zombie or data.
		if (monster == null)
		{
			return Vector3.zero;
		}
		if (monster.monsterData == null)
		{
			return Vector3.zero;
		}
		if (Random.Range(0f, 1f) > hero.heroFightData.GetHitRate(monster.monsterData.Dodge, !normalAttack))
		{
			attackTpye = EAttackType.Miss;
		}
		else
		{
			float random = Random.Range(0f, 1f);
			float headShotRate = hero.heroFightData.GetHeadShotRate(monster.monsterData.MaxHP, monster.monsterData.Shield);
            
			if (random < headShotRate)
			{
				attackTpye = EAttackType.HeadShot;
			}
			else
			{
				if (random < (hero.heroFightData.CritlcalRate + headShotRate))
				{
					attackTpye = EAttackType.Critical;
				}
				else
				{
					attackTpye = EAttackType.Normal;
				}
			}
		}
		// Damage is computed even on a miss; the zombie receives EAttackType.Miss and decides what
		// that means.
		int dmg = hero.heroFightData.GetHitVal(monster.monsterData.Shield, !normalAttack);
		if (attackTpye == EAttackType.Critical)
		{
			dmg *= 2;
		}
		else if (attackTpye == EAttackType.HeadShot)
		{
			dmg = monster.HP;
		}
		bool isBack = false;
		// hero.pos 1 and 4 set the isBack flag for the blood point lookup.
		if (hero.pos== 1||hero.pos==4)
		{
			isBack = true;
		}
		Vector3 dmgPos = monster.GetBloodPointWithTpye((int) attackTpye, isBack);
		// A miss leaves effect empty because neither switch has a Miss case.
		string effect = string.Empty;

		if (normalAttack)
		{
			switch (attackTpye)
			{
				case EAttackType.Normal:
					effect = hero.heroFightData.NormalAttackEffect;
					break;
				case EAttackType.Critical:
					effect = hero.heroFightData.CriticalEffect;
					break;
				case EAttackType.HeadShot:
					effect = hero.heroFightData.HeadShotEffect;
					break;
			}
		}
		else
		{
			switch (attackTpye)
			{
				case EAttackType.Normal:
					effect = hero.heroFightData.MeleeNormalAttackEffect;
					break;
				case EAttackType.Critical:
					effect = hero.heroFightData.MeleeCriticalEffect;
					break;
				case EAttackType.HeadShot:
					effect = hero.heroFightData.MeleeHeadShotEffect;
					break;
			}
		}
		
		//统计理论dmg
		BattleManager.Instance.MAccountVa.AddHeroTheoryDMG(hero.heroFightData.TheoryDMG(!normalAttack), hero.heroFightData.Hero.ToString());

		HeroHitMonster(monster, hero, attackTpye, dmg, effect, dmgPos, times, beHitType);
		return dmgPos;
	}

	/// <summary>
	/// Delivers a hit to the zombie and updates the hero's head-shot count and highest critical.
	/// The last MonsterBeHit argument is 0 for hero hits and 1 when hero is null.
	/// </summary>
	void HeroHitMonster(Monster monster, IHeroPosInfo hero, EAttackType attackTpye, int dmg, string effect
		, Vector3 dmgPos, float[] times = null, Monster.EBeHitType beHitType = Monster.EBeHitType.Default)
	{
		//英雄攻击, hero != null
		if (hero != null)
		{
			monster.MonsterBeHit(hero, attackTpye, dmg, effect, dmgPos, times, beHitType, 0);
		}
		//dmgType 1位置是雷击伤害，hero是null
		else
		{
			monster.MonsterBeHit(hero, attackTpye, dmg, effect, dmgPos, times, beHitType, 1);
		}

		// The statistics below read hero, so null-hero callers such as DabaoZha pass
		// EAttackType.Normal, which skips both branches.
		if (attackTpye == EAttackType.HeadShot)
		{
			hero.heroFightData.Statisitcs.headShotCount++;
		}
		else
		{
			if (attackTpye == EAttackType.Critical)
			{
				// Keeps the highest critical damage seen; with a record of 80, a 95 critical
				// replaces it and a 60 one does not.
				if(hero.heroFightData.Statisitcs.maxCIR < dmg)
				{
					hero.heroFightData.Statisitcs.maxCIR = dmg;
				}
			}
		}
	}

	/// <summary>
	/// Same miss, head shot and critical roll as AttackMethod, always as a ranged hit, with the hit
	/// point 2 units above the zombie, the hero's first extra skill effect, and no theoretical
	/// damage recorded.
	/// </summary>
	Vector3 AttackMethod2(IHeroPosInfo hero, Monster monster)
	{
		if (monster == null)
		{
			return Vector3.zero;
		}
		if (monster.monsterData == null)
		{
			return Vector3.zero;
		}
		if (Random.Range(0f, 1f) > hero.heroFightData.GetHitRate(monster.monsterData.Dodge, false))
		{
			attackTpye = EAttackType.Miss;
		}
		else
		{
			float v = Random.Range(0f, 1f);
			if (v < hero.heroFightData.GetHeadShotRate(monster.monsterData.MaxHP, monster.monsterData.Shield))
			{
				attackTpye = EAttackType.HeadShot;
			}
			else if (v < (hero.heroFightData.CritlcalRate + hero.heroFightData.GetHeadShotRate(monster.monsterData.MaxHP, monster.monsterData.Shield)))
			{
				attackTpye = EAttackType.Critical;
			}
			else
			{
				attackTpye = EAttackType.Normal;
			}
		}
		int dmg = hero.heroFightData.GetHitVal(monster.monsterData.Shield, false);
		if (attackTpye == EAttackType.Critical)
		{
			dmg *= 2;
		}
		else if (attackTpye == EAttackType.HeadShot)
		{
			dmg = monster.HP;
		}
		Vector3 dmgPos = monster._transform.position + new Vector3(0f, 2f, 0f);

		
		HeroHitMonster(monster, hero, attackTpye, dmg
			, hero.heroFightData.SkillEffectExtra[0], dmgPos, null
			, Monster.EBeHitType.Default
		);
		return dmgPos;
	}

	/// <summary>
	/// Runs the skill matching name; time is passed only to Beth, T_Dog and Philip. skillCount
	/// rises before the switch, so a name without a case is still counted.
	/// </summary>
	public void HeroSkill(IHeroPosInfo hero, EHero name, float time = 0f)
	{
		skillCount++;
		switch (name)
		{
			case EHero.Michonne:
				MichonneSkill(hero);
				break;

			case EHero.Rick:
				RickSkill(hero);
				break;

			case EHero.Shane:
				ShaneSkill(hero);
				break;

			case EHero.Carl:
				CarlSkill(hero);
				break;
			case EHero.Axers:
				AxersSkill(hero);
				break;
			case EHero.Lori:
				LoriSkill(hero);
				break;
			case EHero.Merol:
				MerolSkill(hero);
				break;
			case EHero.Sasha:
				SashaSkill(hero);
				break;
			case EHero.Maggie:
				MaggieSkill(hero);
				break;
			case EHero.Shumpert:
				ShumpertSkill(hero);
				break;
			case EHero.Herschel:
				HerschelSkill(hero);
				break;

			case EHero.Beth:
				BethSkill(hero, time);
				break;

			case EHero.T_Dog:
				T_DogSkill(hero, time);
				break;

			case EHero.Philip:
				PhilipSkill(hero, time);
				break;

			case EHero.Martinez:
				MartinezSkill(hero);
				break;

			case EHero.Sofia:
				SofiaSkill(hero);
				break;

			case EHero.Dale:
				DaleSkill(hero);
				break;

			case EHero.Tyreese:
				TyreeseSkill(hero);
				break;

			case EHero.Alex:
				AlexSkill(hero);
				break;

			case EHero.Andrea:
				AndreaSkill(hero);
				break;

			case EHero.Milton:
				MiltonSkill(hero);
				break;

			case EHero.Carol:
				CarolSkill(hero);
				break;

			case EHero.Glenn:
				GlennSkill(hero);
				break;
			case EHero.Daryl:
				DarylSkill(hero);
				break;
		}
	}

	void DarylSkill(IHeroPosInfo hero)
	{
		// SkillParm holds '|'-separated values; index 0 is not read here.
		string[] parms = hero.heroFightData.SkillParm.Split('|');
		
		Vector3 randomPos = new Vector3();
		
		List<Monster> tagets = RandomOneMonster(NormalStageData.McyPos(hero.pos).x, float.Parse(parms[1], CultureInfo.InvariantCulture), out randomPos, NormalStageData.McyPos(hero.pos).x + hero.heroFightData.AttackRange);
		
		if (tagets.Count < 1)
		{
			return;
		}

		MGameObject line = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[0]);
		// The trap effect is placed at the target's x with fixed y and z.
		line.obj.transform.position = new Vector3(randomPos.x,-1.706f,4.485f);
		float dmgPorp = float.Parse(parms[2], CultureInfo.InvariantCulture);
		// AttackBuff is multiplied by parms[2] for the direct hits and divided back after the
		// loop, so the value must not be 0.
		hero.heroFightData.AttackBuff *= dmgPorp;
			
		foreach (Monster monster in tagets)
		{
			if (monster != null && monster.monsterData != null)
			{
				AttackMethod(hero, monster, true);

				int TrapDmg = (int)(hero.heroFightData.GetHitVal(monster.monsterData.Shield, true) * float.Parse(parms[5], CultureInfo.InvariantCulture));
				
				// parms[4] is divided by 1000 before being passed to DarylDmg.
				monster.DarylDmg(int.Parse(parms[5]),float.Parse(parms[4], CultureInfo.InvariantCulture)/1000,TrapDmg, hero);
			}
		}
		hero.heroFightData.AttackBuff /= dmgPorp;
		Globals.MResourceManager.PoolDeleteGameObject(line, 3f);
		Globals.MSoundManager.PlaySound("SoundTrap");
		
	}
   
	
	
	System.Collections.IEnumerator CountCarolSkill(IHeroPosInfo hero)
	{
		//时间达到时
		while (carolBombList.Count > 0)
		{
			// Runs once a frame while any zone exists. Expired zones are removed and j is stepped
			// back so the zone that slides into slot j is not skipped; a zone kept 3 s that
			// started at t = 10 goes on the first frame after t = 13.
			for (int j = 0; j < carolBombList.Count; ++j)
			{
				if (Time.timeSinceLevelLoad - carolBombList[j].startTime > carolBombList[j].keepTime)
				{
					carolBombList.Remove(carolBombList[j]);
					j--;
					continue;
				}
				
				
				foreach (List<Monster> zombieList in allZombie.Values)
				{
					if (zombieList.Count == 0) continue;
				
					for (int i = 0; i < zombieList.Count; i++)
					{
					
						// Squared distances avoid a square root: radius 2 means a squared distance
						// under 4.
						if ((zombieList[i].transform.position - carolBombList[j].pos).sqrMagnitude < carolBombList[j].radius * carolBombList[j].radius)
						{
							if (zombieList[i] != null)
							{
								// Burn damage uses the zone's own hero and multiplier; the zone is
								// re-applied to each zombie inside it every frame.
								int dmg = (int)(carolBombList[j].hero.heroFightData.GetHitVal(zombieList[i].monsterData.Shield, true) * carolBombList[j].damageMultiplier);
								zombieList[i].CarolBurn(carolBombList[j].allTime, carolBombList[j].intervalTime,dmg, hero);
							}
						}
					}
				}
			}
			
			yield return null;
		}
	}
	void CarolSkill(IHeroPosInfo hero)
	{
		// Indices read: 1 radius, 2 direct damage multiplier, 3 burn length in ms, 4 tick interval
		// in ms, 5 burn damage multiplier, 6 zone lifetime in ms. "x|2.5|1.5|3000|500|0.2|4000"
		// gives radius 2.5, a 3 s burn ticking every 0.5 s and a zone lasting 4 s.
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		Vector3 targetPose = Vector3.zero;
		float speed = 0;
		List<Monster> tagets = RandomOneMonster(NormalStageData.McyPos(hero.pos).x + miniLine,
			float.Parse(prams[1], CultureInfo.InvariantCulture), out targetPose, out speed,NormalStageData.McyPos(hero.pos).x + hero.heroFightData.AttackRange);
		MGameObject obj = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[1]);
		obj.obj.transform.localScale = 186.3f * Vector3.one;
		PhysicTailExplosion bomb = obj.obj.GetComponent<PhysicTailExplosion>();
		if (bomb != null)
			GameObject.Destroy(bomb);
		bomb = obj.obj.AddComponent<PhysicTailExplosion>();
		
		
		
		// On landing, targets take a buffed direct hit and a burn, then a burn zone is recorded at
		// the aim point.
		bomb.AfterExplosion = delegate
		{
			float dmgPorp = float.Parse(prams[2], CultureInfo.InvariantCulture);
			hero.heroFightData.AttackBuff *= dmgPorp;
			foreach (Monster monster in tagets)
			{
				if (monster != null && monster.monsterData != null)
				{
					AttackMethod(hero, monster, true);

					int burnDmg = (int)(hero.heroFightData.GetHitVal(monster.monsterData.Shield, true) * float.Parse(prams[5], CultureInfo.InvariantCulture));
					
					monster.CarolBurn(float.Parse(prams[3], CultureInfo.InvariantCulture)/1000,float.Parse(prams[4], CultureInfo.InvariantCulture)/1000,burnDmg, hero);
				}
			}
			// Division by the same factor undoes the multiplication above.
			hero.heroFightData.AttackBuff /= dmgPorp;

			//给僵尸上燃烧Debuff
			CarolBomb bomb1 = new CarolBomb();
			bomb1.pos = targetPose;
			bomb1.hero = hero;
			bomb1.startTime = Time.timeSinceLevelLoad;
			bomb1.keepTime = float.Parse(prams[6], CultureInfo.InvariantCulture) / 1000;
			
			bomb1.radius = float.Parse(prams[1], CultureInfo.InvariantCulture);
			bomb1.allTime = float.Parse(prams[3], CultureInfo.InvariantCulture) / 1000;
			bomb1.intervalTime = float.Parse(prams[4], CultureInfo.InvariantCulture) / 1000;
			bomb1.damageMultiplier = float.Parse(prams[5], CultureInfo.InvariantCulture);

			Globals.MSoundManager.PlaySound("SoundBurning",bomb1.keepTime);
			
			carolBombList.Add(bomb1);
			
			// The coroutine starts only when this zone made the list non-empty; while it runs, new
			// zones just join the list.
			if (carolBombList.Count == 1)
			{
				StartCoroutine(CountCarolSkill(hero));
			}
			
		};
		Vector2 startSpeed = new Vector2(Random.Range(8f, 9f), Random.Range(6f, 8f));
		// Launched from the skill fire point with horizontal speed 8 to 9 and vertical 6 to 8.
		bomb.StartBomb(hero.GetSkillFirePos(), startSpeed, targetPose.x, speed, hero.heroFightData.SkillEffectExtra[2]);
		Globals.MResourceManager.PoolDeleteGameObject(obj, 7);
	}

	void MiltonSkill(IHeroPosInfo hero)
	{
		// Indices read: 1 duration in ms, 2 an integer, 3, 4 and 6 buff values, 5 damage
		// multiplier.
		string[] parms = hero.heroFightData.SkillParm.Split('|');

		MGameObject obj = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[1], hero.GetFirePos(false));
		Globals.MResourceManager.PoolDeleteGameObject(obj, 1f);


		
		//必然的，找到当前距离最近的一个僵尸
		Monster target = FirstMonsterInAttackRange(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange);
		//有吗？那么执行效果
		if (target != null)
		{
			//米顿，无论该怪物有没有被标记，都转换成那个标记
			target.SetMiltonBuff(int.Parse(parms[2]), float.Parse(parms[1], CultureInfo.InvariantCulture)/1000, 0, float.Parse(parms[3], CultureInfo.InvariantCulture), float.Parse(parms[4], CultureInfo.InvariantCulture), float.Parse(parms[6], CultureInfo.InvariantCulture), hero);

			// Blood point type 3 is used as the trace end.
			Vector3 dmgPos = target.GetBloodPointWithTpye(3,false);
			
			//米顿电攻击
			MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[2]);
			
				bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), dmgPos, hero.heroFightData.AttackRange);
			
			Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
			//先把攻击力提升
			float dmgRecord = hero.heroFightData.AttackBuff;
			hero.heroFightData.AttackBuff *= float.Parse(parms[5], CultureInfo.InvariantCulture);
			AttackMethod(hero, target, true, null, Monster.EBeHitType.Lighting);
			//再把攻击恢复
			hero.heroFightData.AttackBuff = dmgRecord;
		}
		Globals.MSoundManager.PlaySound("SoundElectricShock");
	}

	void AndreaSkill(IHeroPosInfo hero)
	{
		string[] parms = hero.heroFightData.SkillParm.Split('|');
		// parms[2] compounds per extra target.
		float dmgP = float.Parse(parms[2], CultureInfo.InvariantCulture);

		List<Monster> ms = FindFistLine(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange);

		float buffHolder = hero.heroFightData.AttackBuff;// 英雄值存储
		
		// The first zombie in the run takes full damage and each next one a further dmgP: with 0.8
		// the factors are 1, 0.8, 0.64.
		for (int i = 0; i < ms.Count; i++)
		{
			if (i > 0)
				hero.heroFightData.AttackBuff *= dmgP;
			AttackMethod2(hero, ms[i]);
		}
		// The saved value is written back, undoing every multiplication at once.
		hero.heroFightData.AttackBuff = buffHolder;
	}

	void AlexSkill(IHeroPosInfo hero)
	{
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		Vector3 targetPose = Vector3.zero;
		float speed = 0;
		// The aim zombie is searched from x = prams[2] up to the default maxX of 16.
		RandomOneMonster(float.Parse(prams[2], CultureInfo.InvariantCulture), out targetPose, out speed);
		GameObject obj = Globals.MResourceManager.CreatGameObjectAtWord(hero.heroFightData.SkillEffectExtra[0], Vector3.one * 100f, Vector3.zero);
		SplitPhysicTailExplosion bomb = obj.AddComponent<SplitPhysicTailExplosion>();
		// StartBomb returns the split points later used as blast centres.
		List<Vector3> points = bomb.StartBomb(hero.GetFirePos(false), new Vector2(8f, 5.4f), targetPose.x, speed, hero.heroFightData.SkillEffectExtra[2], hero.heroFightData.SkillEffectExtra[1], hero.heroFightData.SkillEffectExtra[0]);
        // The buff is applied and removed inside AfterExplosion, so the callback damage is dealt
        // at the buffed attack.
        float dmgPorp = float.Parse(prams[1], CultureInfo.InvariantCulture);
		
		// Each point damages every zombie within prams[3] of it, so a zombie near two points is
		// hit twice, all at the multiplied AttackBuff.
		bomb.AfterExplosion = delegate {
			hero.heroFightData.AttackBuff *= dmgPorp;
			foreach (Vector3 point in points)
			{
				List<Monster> tagets = GetMonsterByPoint(point, float.Parse(prams[3], CultureInfo.InvariantCulture));
				foreach (Monster monster in tagets)
				{
					AttackMethod(hero, monster, true);
				}
			}
			hero.heroFightData.AttackBuff /= dmgPorp;
		};
	}

	void TyreeseSkill(IHeroPosInfo hero)
	{
		
		// Indices read: 1 radius, 2 stun in ms, 3 damage multiplier.
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		List<Monster> tagets = TyreeseAOE(NormalStageData.McyPos(hero.pos), float.Parse(prams[1], CultureInfo.InvariantCulture));
		float dmgPorp = float.Parse(prams[3], CultureInfo.InvariantCulture);
		hero.heroFightData.AttackBuff *= dmgPorp;
		foreach (Monster monster in tagets)
		{
			// Each zombie in the radius is stunned and then hit with the Dizzy hit type.
			monster.BeTyreeseHit(float.Parse(prams[2], CultureInfo.InvariantCulture)/1000, hero.heroFightData.SkillEffectExtra[0]);
			AttackMethod(hero, monster, true, null, Monster.EBeHitType.Dizzy);
		}
        hero.heroFightData.AttackBuff /= dmgPorp;
		Globals.MSoundManager.PlaySound("SoundShakeLand");
	}

	void DaleSkill(IHeroPosInfo hero)
	{
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		// prams[1] is the number of zombies to tag and prams[2] the tag value.
		TagMonster(int.Parse(prams[1]), float.Parse(prams[2], CultureInfo.InvariantCulture), hero);
		Globals.MSoundManager.PlaySound("SoundDebuff");
	}

	void GlennSkill(IHeroPosInfo hero)
	{
		// Marks one random zombie for Glenn's extra drops; nothing happens with no zombies.
		TagDropMonster(hero.heroFightData.SkillEffectExtra[0]);
	}
	

	void SofiaSkill(IHeroPosInfo hero)
	{
		// Same grenade flow as CarolSkill without a lingering zone: indices 1 radius, 2
		// multiplier, 3 burn ms, 4 tick ms, 5 burn multiplier.
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		Vector3 targetPose = Vector3.zero;
		float speed = 0;
		List<Monster> tagets = RandomOneMonster(NormalStageData.McyPos(hero.pos).x + miniLine,
			float.Parse(prams[1], CultureInfo.InvariantCulture), out targetPose,out speed, NormalStageData.McyPos(hero.pos).x + hero.heroFightData.AttackRange);
		MGameObject obj = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[0]);
		PhysicTailExplosion bomb = obj.obj.GetComponent<PhysicTailExplosion>();
		if (bomb != null)
			GameObject.Destroy(bomb);
		bomb = obj.obj.AddComponent<PhysicTailExplosion>();
		bomb.AfterExplosion = delegate
		{
			float dmgPorp = float.Parse(prams[2], CultureInfo.InvariantCulture);
			hero.heroFightData.AttackBuff *= dmgPorp;
			foreach (Monster monster in tagets)
			{
				if (monster != null && monster.monsterData != null)
				{
					AttackMethod(hero, monster, true);
					int burnDmg = (int)(hero.heroFightData.GetHitVal(monster.monsterData.Shield, true) * float.Parse(prams[5], CultureInfo.InvariantCulture));
					monster.SofiaBurn(float.Parse(prams[3], CultureInfo.InvariantCulture)/1000,float.Parse(prams[4], CultureInfo.InvariantCulture)/1000,burnDmg, hero);
				}
			}
			hero.heroFightData.AttackBuff /= dmgPorp;
		};
		
		Vector2 startSpeed = new Vector2(Random.Range(8f, 6f), Random.Range(6f, 4f));
		// Fired from the normal fire point using the standard grenade explosion effect.
		bomb.StartBomb(hero.GetFirePos(false), startSpeed, targetPose.x, speed, "Effects/T_baozha_liudan");
		Globals.MResourceManager.PoolDeleteGameObject(obj, 7);
	}

	void MartinezSkill(IHeroPosInfo hero)
	{
		// A burst spans several calls. When the counter is 0, a call arms prams[2] shots and
		// multiplies HitRateBuff by prams[1]; each call uses one and fires up to two
		// ChongFengQiang3 shots, and the call that brings the counter to 0 divides the buff back,
		// including on the early returns. With prams[2] = 3, calls leave 2, 1 and 0, and the third
		// restores the hit rate.
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		if (matiSillCount == 0)
		{
			matiSillCount = int.Parse(prams[2]);
			hero.heroFightData.HitRateBuff *= float.Parse(prams[1], CultureInfo.InvariantCulture);
		}
		string effect = PlayerData.Instance.MercenaryDic[(int)hero.heroFightData.Hero].weapon.TraceEffect;
		matiSillCount--;
			
		object  Obj;
		if ((Obj = ChongFengQiang3(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange)) == null)
		{
			// 往前找攻击范围内最近的一个
			if (matiSillCount == 0)
				hero.heroFightData.HitRateBuff /= float.Parse(prams[1], CultureInfo.InvariantCulture);
			return;
		}
		//1.只有子弹
		if (Obj.GetType() == typeof(Vector3))
		{
			MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
			bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), (Vector3) Obj, hero.heroFightData.AttackRange);
			Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
			Globals.MSoundManager.PlaySound("SoundRifle");
		}
		//2.打中僵尸的情况
		else
		{
			
			Vector3 posAttack =  AttackMethod(hero, (Monster) Obj, true);
			MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
			bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
			Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
			Globals.MSoundManager.PlaySound("SoundRifle");
		}	
		
		// Muzzle effect after the first shot, at the normal fire point.
		MGameObject effectObj = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[0], hero.GetFirePos(false));
		Globals.MResourceManager.PoolDeleteGameObject(effectObj, 1f);

		
		object  Obj1;
		if ((Obj1 = ChongFengQiang3(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange)) == null)
		{
			// 往前找攻击范围内最近的一个
			if (matiSillCount == 0)
				hero.heroFightData.HitRateBuff /= float.Parse(prams[1], CultureInfo.InvariantCulture);
			return;
		}
		//1.只有子弹
		if (Obj1.GetType() == typeof(Vector3))
		{
			MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
			bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), (Vector3) Obj1, hero.heroFightData.AttackRange);
			Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
		}
		//2.打中僵尸的情况
		else
		{
			
			Vector3 posAttack = AttackMethod(hero, (Monster) Obj1, true);
			MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
			bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
			Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
		}	
		
		// Second muzzle effect uses GetFirePos(true).
		effectObj = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[0], hero.GetFirePos(true));
		Globals.MResourceManager.PoolDeleteGameObject(effectObj, 1f);

		//效果结束时回归初始数值
		if (matiSillCount == 0)
		{
			hero.heroFightData.HitRateBuff /= float.Parse(prams[1], CultureInfo.InvariantCulture);
		}
	}

	void PhilipSkill(IHeroPosInfo hero, float time)
	{
		// Runs as a coroutine so the bombs can be spread over time.
		StartCoroutine(IPhilipSkill(hero, time));
	}

	System.Collections.IEnumerator IPhilipSkill(IHeroPosInfo hero, float time)
	{
		// Indices read: 1 bomb count, 2 damage multiplier, 3 blast radius, 4 minimum target x.
		string[] parms = hero.heroFightData.SkillParm.Split('|');//c1|c2|p1|p2|f
		int count = int.Parse(parms[1]);
		float dmgRdc = float.Parse(parms[2], CultureInfo.InvariantCulture);
		float explotionRadius = float.Parse(parms[3], CultureInfo.InvariantCulture);
		float minX = float.Parse(parms[4], CultureInfo.InvariantCulture);
		float nextTime = 0;
		float _time = 0;
		//控制龙啸逻辑的计数器
        
		for (int i = 0; i < count;)
		{
			Vector3 targetPose = Vector3.zero;
			float speed = 0;
			//1.对随机的点产生伤害
			//2.进行炸弹效果。

			//获取目标点和随机出来的相应的等级有几只僵尸
			List<Monster> tagets = RandomOneMonster(minX, explotionRadius, out targetPose,out speed, -1f);
			// Created far off-screen at -1000 before StartBomb positions it.
			MGameObject obj = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[0], Vector3.one * -1000);

			PhysicTailExplosion bomb = obj.obj.GetComponent<PhysicTailExplosion>();

			if (bomb != null) Destroy(bomb);
			bomb = obj.obj.AddComponent<PhysicTailExplosion>();
			bomb.AfterExplosion = delegate
			{
				float dmgPorp = dmgRdc;
				hero.heroFightData.AttackBuff *= dmgPorp;
				foreach (Monster monster in tagets)
				{
					if (monster != null)
					{
						AttackMethod(hero, monster, true);
					}
				}
				hero.heroFightData.AttackBuff /= dmgPorp;
			};

			Vector2 startSpeed = new Vector2(Random.Range(18f, 20f), Random.Range(2f, 3f));

			// Bombs start left of the field at x -20 to -10 and height 3.7 to 7, moving fast to
			// the right.
			Vector3 startPos = new Vector3(Random.Range(-20f, -10f), Random.Range(3.7f, 7f), 0);
			bomb.StartBomb(startPos, startSpeed, targetPose.x, speed,hero.heroFightData.SkillEffectExtra[1]);
			
			Globals.MResourceManager.PoolDeleteGameObject(obj, 17f);

			// Next bomb after a random 0 to 2 s of unpaused time.
			nextTime = Random.Range(0f, 2f);
			_time = 0;
			// _time grows only on frames that are not held by battlePause, so paused time does not
			// count toward the delay.
			while (_time < nextTime)
			{
				_time += Time.deltaTime;
				while (battlePause)
				{
					yield return 0;
				}
				yield return 0;
			}
			//完成龙啸逻辑的计数加 1
			i++;
		}
	}

	void T_DogSkill(IHeroPosInfo hero, float time)
	{
		// Locals val1 and val2 hide the fields of the same name for this method only;
		// ChongFengQiang3's chances are untouched.
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		float val1 = float.Parse(prams[2], CultureInfo.InvariantCulture);
		float val2 = float.Parse(prams[3], CultureInfo.InvariantCulture);
		buffManager.SetDogSkillBuff(hero.heroFightData, time, val1, val2);
	}

	void BethSkill(IHeroPosInfo hero, float time)
	{
		string[] parms = hero.heroFightData.SkillParm.Split('|');
		float val1 = float.Parse(parms[2], CultureInfo.InvariantCulture);
		float val2 = float.Parse(parms[3], CultureInfo.InvariantCulture);
		
		
		// The buff goes to every object tagged Mercenary whose fight data differs from the
		// caster's, so the caster is left out.
		GameObject[] heroObjList = GameObject.FindGameObjectsWithTag("Mercenary");
		List<HeroFightData> list = new List<HeroFightData>();
		foreach (GameObject obj in heroObjList)
		{
			if (obj.GetComponent<Hero>().heroFightData != hero.heroFightData)
			{
				Hero nextHero = obj.GetComponent<Hero>();
				nextHero.AddBuffEffect(hero.heroFightData.SkillEffectExtra[0],time);
				list.Add(obj.GetComponent<Hero>().heroFightData);
			}

		}
		// Timed buff with prams 2 and 3 for the other heroes.
		buffManager.SetBethSkillBuff(list, time, val1, val2);
		Globals.MSoundManager.PlaySound("SoundSinging", time);
	}

	void HerschelSkill(IHeroPosInfo hero)
	{
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		// prams[1] is passed on as read while prams[2] is divided by 1000.
		float time = float.Parse(prams[1], CultureInfo.InvariantCulture);
		float val2 = float.Parse(prams[2], CultureInfo.InvariantCulture);
		val2 = val2 / 1000;

		// Unlike BethSkill this list includes the caster.
		GameObject[] heroObj = GameObject.FindGameObjectsWithTag("Mercenary");
		List<HeroFightData> list = new List<HeroFightData>();
		foreach (GameObject item in heroObj)
		{
			Hero hero1 = item.GetComponent<Hero>();
			hero1.ShowSkillEffect(hero.heroFightData.SkillEffect);
			list.Add(hero1.heroFightData);	
		}
		buffManager.SetHerschelSkillBuff(list, val2, time);
	}

	void ShumpertSkill(IHeroPosInfo hero)
	{
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		// Same shape as HerschelSkill, with the first extra effect shown on each mercenary.
		float time = float.Parse(prams[1], CultureInfo.InvariantCulture);
		float val2 = float.Parse(prams[2], CultureInfo.InvariantCulture);
		val2 = val2 / 1000;

		GameObject[] heroObj = GameObject.FindGameObjectsWithTag("Mercenary");
		List<HeroFightData> list = new List<HeroFightData>();
		foreach (GameObject item in heroObj)
		{
			Hero hero1 = item.GetComponent<Hero>();
			hero1.ShowSkillEffect(hero.heroFightData.SkillEffectExtra[0]);
			list.Add(item.GetComponent<Hero>().heroFightData);
		}
		buffManager.SetShumpertSkillBuff(list, val2, time);
	}

	void MerolSkill(IHeroPosInfo hero)
	{
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		// prams[1] is a range and prams[2] a time divided by 1000.
		float range = float.Parse(prams[1], CultureInfo.InvariantCulture);
		
		float time = float.Parse(prams[2], CultureInfo.InvariantCulture);
		time = time / 1000;

		buffManager.SetMerolSkillBuff(hero.heroFightData, time, range);

	}

	void SashaSkill(IHeroPosInfo hero)
	{
		// prams[1] is divided by 1000 into a time; prams[2] is passed on as read.
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		float val2 = float.Parse(prams[2], CultureInfo.InvariantCulture);
		float time = float.Parse(prams[1], CultureInfo.InvariantCulture);
		time = time / 1000;

		buffManager.SetSashaSkillBuff(hero.heroFightData, val2, time);
	}


	void MaggieSkill(IHeroPosInfo hero)
	{
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		// prams[1] is divided by 1000; prams[2] and prams[3] pass on as read.
		float time = float.Parse(prams[1], CultureInfo.InvariantCulture);
		time = time / 1000;
		float val2 = float.Parse(prams[2], CultureInfo.InvariantCulture);
		float val3 = float.Parse(prams[3], CultureInfo.InvariantCulture);
		buffManager.SetMaggieSkillBuff(hero.heroFightData, time, val2, val3);

	}
	

	void LoriSkill(IHeroPosInfo hero)
	{
		// Fire effect shown at the fire point for 1 s before the shell is launched.
		MGameObject effect1 = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.FireEffect, hero.GetFirePos(false));
		Globals.MResourceManager.PoolDeleteGameObject(effect1, 1f);

		Vector3 targetPose = Vector3.zero;
		float speed = 0;
		List<Monster> tagets = RandomOneMonster(NormalStageData.McyPos(hero.pos).x + miniLine, hero.heroFightData.ExplotionRadius, out targetPose, out speed,NormalStageData.McyPos(hero.pos).x + hero.heroFightData.AttackRange);
		MGameObject obj = Globals.MResourceManager.PoolCreateGameObject("Effects/LiuDanTou");

		PhysicTailExplosion bomb = obj.obj.GetComponent<PhysicTailExplosion>();
		if (bomb != null) Destroy(bomb);
		bomb = obj.obj.AddComponent<PhysicTailExplosion>();
		// Same grenade flow as HeroFire's grenade branch, with no damage multiplier.
		bomb.AfterExplosion = delegate
		{
			foreach (Monster monster in tagets)
			{
				if (monster != null)
				{
					AttackMethod(hero, monster, true);
				}
			}
		};
		Vector2 startSpeed = new Vector2(Random.Range(8f, 9f), Random.Range(8f, 9f));
		bomb.StartBomb(hero.GetFirePos(false), startSpeed, targetPose.x, speed,"Effects/T_baozha_liudan");
		Globals.MResourceManager.PoolDeleteGameObject(obj, 7);
	}

	void AxersSkill(IHeroPosInfo hero)
	{
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		float attackMultiplier = float.Parse(prams[1], CultureInfo.InvariantCulture);
		// WaitForSeconds waits are relative, so the strikes land about 0.21, 0.71 and 1.59 s after
		// the skill starts.
		float[] times = new float[] { 0.2133f, 0.5f, 0.875f};
		
		StartCoroutine(IAxersSkill(hero, times, attackMultiplier));
	}

	System.Collections.IEnumerator IAxersSkill(IHeroPosInfo hero, float[] times, float attackMultiplier)
	{
		// The multiplier stays on for the whole coroutine, so any other attack this hero makes
		// during those 1.59 s is multiplied too.
		hero.heroFightData.AttackBuff *= attackMultiplier;

		for (int i = 0; i < times.Length; i++)
		{
			yield return new WaitForSeconds(times[i]);
			// Targets are looked up again at every strike, so zombies that moved or died since the
			// last strike are handled.
			List<Monster> zombies= FindFistLine(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange);
			foreach (Monster zombie in zombies)
			{
				AttackMethod(hero, zombie, true, times, Monster.EBeHitType.Default );
			}
		}
		
		//技能结束之后回归初始数值
		hero.heroFightData.AttackBuff /= attackMultiplier;
	}

	void MichonneSkill(IHeroPosInfo hero)
	{
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		float attackMultiplier = float.Parse(prams[1], CultureInfo.InvariantCulture);
		float[] times = new float[] { 0.5f, 1.125f };

		// In-range front runs of every lane are collected once, before the buff is applied.
		List<Monster> tagets = FindAllMonster(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange);

		hero.heroFightData.AttackBuff *= attackMultiplier;

		foreach (Monster monster in tagets)
		{
			// The times array and BeBroke hit type go to each zombie's hit handling.
			AttackMethod(hero, monster, true, times, Monster.EBeHitType.BeBroke);
		}
		hero.heroFightData.AttackBuff /= attackMultiplier;
	}
	
	void ShaneSkill(IHeroPosInfo hero )
	{
		MGameObject effect1 = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[0], hero.GetFirePos(false));
		Globals.MResourceManager.PoolDeleteGameObject(effect1, 1f);

		// Every in-range front run of every lane is hit at the multiplied AttackBuff.
		List<Monster> ms = FindAllMonster(NormalStageData.McyPos(hero.pos).x, hero.heroFightData.AttackRange);
		string effect = hero.heroFightData.SkillEffectExtra[1];
		List<int> firstedLine = new List<int>();
		string[] prams = hero.heroFightData.SkillParm.Split('|');
		float dmgPorp = float.Parse(prams[1], CultureInfo.InvariantCulture);
		hero.heroFightData.AttackBuff *= dmgPorp;
		foreach (Monster m in ms)
		{
			Vector3 posAttack = AttackMethod(hero, m, true);
			
			// Only the first zombie hit in each lane draws a trace.
			if (!firstedLine.Contains(m.Path))
			{
				firstedLine.Add(m.Path);
				//特效限制在播放次数内
				MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
				bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
				Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
			}
		}
		hero.heroFightData.AttackBuff /= dmgPorp;
		// Lanes with no hit still get a trace to AttackRange ahead at the lane's height.
		for (int i = 1; i <= 7; i++)
		{
			if (!firstedLine.Contains(i))
			{
				Vector3 posAttack = new Vector3(NormalStageData.McyPos(hero.pos).x + hero.heroFightData.AttackRange, NormalStageData.LinePos(i).y, NormalStageData.LinePos(i).z);
				MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
				bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);
				Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
			}
		}
	}

	void RickSkill(IHeroPosInfo hero)
	{
		hero.ShowSkillEffect();
		MGameObject effect1 = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[0], hero.GetFirePos(false));
		Globals.MResourceManager.PoolDeleteGameObject(effect1, 1f);


		// The nearest zombie has no range check and takes a head shot dealing its current HP.
		Monster m = FindFirstZombie();
		if (m != null)
		{
			string effect = PlayerData.Instance.MercenaryDic[(int) hero.heroFightData.Hero].weapon.TraceEffect;
			Vector3 posAttack = m.GetBloodPointWithTpye(3, false);
			MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);
			bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);

			Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
			HeroHitMonster(m, hero, EAttackType.HeadShot, m.HP, hero.heroFightData.HeadShotEffect, posAttack, null, Monster.EBeHitType.Default);
		}
	}
	/// <summary>
	/// 卡尔技能
	/// </summary>
	/// <param name="hero">Hero.</param>
	void CarlSkill(IHeroPosInfo hero)
	{
		MGameObject effect1 = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[0], hero.GetFirePos(false));
		Globals.MResourceManager.PoolDeleteGameObject(effect1, 1f);

		// The nearest zombie is hit with no range check.
		Monster m = FindFirstZombie();
		if (m != null)
		{
			Vector3 posAttack;
			// SkillParm index 1 is the head-shot chance: with 0.3, a roll below 0.3 deals current
			// HP, and otherwise twice the normal hit value is dealt as a critical.
			float ranNumber = float.Parse(hero.heroFightData.SkillParm.Split('|')[1], CultureInfo.InvariantCulture);
			if (Random.Range(0f, 1f) < ranNumber)
			{
				posAttack = m.GetBloodPointWithTpye(3, false);
				HeroHitMonster(m, hero, EAttackType.HeadShot, m.HP, hero.heroFightData.HeadShotEffect, posAttack, null, Monster.EBeHitType.Default);
			}
			//			子弹伤害将值提升到正常子弹的两倍
			else
			{
				posAttack = m.GetBloodPointWithTpye(3, false);
				int dmg = 2 * hero.heroFightData.GetHitVal(m.monsterData.Shield, false);
				HeroHitMonster(m, hero, EAttackType.Critical, dmg, hero.heroFightData.HeadShotEffect, posAttack, null, Monster.EBeHitType.Default);
			}
			string effect = PlayerData.Instance.MercenaryDic[(int) hero.heroFightData.Hero].weapon.TraceEffect;
			MGameObject bullet = Globals.MResourceManager.PoolCreateGameObject(effect);

			bullet.obj.GetComponent<ITail>().SetPos(hero.GetFirePos(false), posAttack, hero.heroFightData.AttackRange);

			Globals.MResourceManager.PoolDeleteGameObject(bullet, 2);
		}
	}

	public IEnumerator StartPlane()
	{
		// Config ids 10 and 11 are the same values WhenMonsterDead uses for the plane hint's x; id
		// 7 is the damage factor.
		int bombCount = int.Parse(Globals.MDataTableManager.GetConfig<PlaneConfig>().GetConfigElementByID(10));
		float explotionRadius = float.Parse(Globals.MDataTableManager.GetConfig<PlaneConfig>().GetConfigElementByID(11), CultureInfo.InvariantCulture);
		float minX = Globals.MDataTableManager.GetConfig<PlaneConfig>().MinX;
		float maxX = Globals.MDataTableManager.GetConfig<PlaneConfig>().MaxX;
		float dmgP = float.Parse(Globals.MDataTableManager.GetConfig<PlaneConfig>().GetConfigElementByID(7), CultureInfo.InvariantCulture);
		
		for (int i = 0; i < bombCount; i++)
		{
			// Waits grow with i, so bombs land at about 0, 0.1, 0.3, 0.6 s and so on, cumulative
			// sums of 0.1 * i.
			yield return new WaitForSeconds(i * 0.1f);
			DabaoZha(minX, maxX, explotionRadius, bombCount, i, dmgP);
		}
	}

	void DabaoZha(float minX,float maxX,float explotionRadius,int bombCount,int i,float dmgP,float[] times = null)
	{
		Vector3 targetPose = Vector3.zero;
		// RandomOnePoint gets the bomb's 1-based slot out of bombCount and gives the zombies to
		// hit and the aim point.
		List<Monster> tagets = RandomOnePoint(minX, maxX, explotionRadius, bombCount, i+1, out targetPose);

		MGameObject obj = Globals.MResourceManager.PoolCreateGameObject(FightEffects.PlaneEffectBomb, Vector3.one * -1000);//大爆炸被炸死的僵尸会播放
		PhysicTailExplosion bomb = obj.obj.GetComponent<PhysicTailExplosion>();
		if (bomb != null) Destroy(bomb);
		bomb = obj.obj.AddComponent<PhysicTailExplosion>();
		bomb.AfterExplosion = delegate
		{
			foreach (Monster monster in tagets)
			{
				if (monster != null)
				{
					Vector3 dmgPos = monster.GetBloodPointWithTpye(1,false);
					// Damage scales the zombie's own ZombieParm by dmgP rather than a hero stat; a
					// hero of null marks it as damage not from a hero.
					int dmg = (int) (monster.ZombieParm * dmgP);
					HeroHitMonster(monster, null, EAttackType.Normal, dmg, "Effects/beiji", dmgPos, times, Monster.EBeHitType.Default);
				}
			}
		};
		Vector2 startSpeed = new Vector2(0.4f, 0);
		// Falls from height 11 just left of the target with a small sideways speed.
		Vector3 startPos = new Vector3(targetPose.x - 1f, 11f);
		bomb.StartBomb(startPos, startSpeed, targetPose.x, 0,FightEffects.PlaneEffectExpilotion);
		
		Globals.MResourceManager.PoolDeleteGameObject(obj, 7);
	}
	
	/// <summary>
	/// Callback for a zombie striking its enemy hero; no enemy means nothing happens. A hero with
	/// DmgReduceRate above 0 takes Attack * (1 - rate) and strikes back at AttackBuff times
	/// DmgRfcRate; with rate 0.4 and Attack 50 the hero takes 30. Otherwise a HeavyHit roll chooses
	/// heavy or normal damage, and when oscarsLove is above 0 and the target is not oscar, that
	/// share goes to oscar.
	/// </summary>
	public void MonsterAttack(Monster monster)
	{
		// Function parameter 12 multiplies Attack for heavy hits.
		float x = Globals.MDataTableManager.GetFuncPara(12);
		Hero hero = monster.GetEnemy();
		
		//attack mercenary
		if (hero == null)
		{		
			return;
		}


		//attack monster
		//情况1，英雄有减伤
		if (hero.heroFightData.DmgReduceRate > 0f )
		{
			//撞击僵尸盾的声音
			Globals.MSoundManager.PlaySound("SoundZombieAttackShield");

			//插入“僵尸撞击盾”的粒子特效
			MGameObject zmObj = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[0]);
			zmObj.obj.transform.position = hero.transform.position;
			Globals.MResourceManager.PoolDeleteGameObject(zmObj, 2f);
			
			
			
			//获取英雄受到的伤害
			hero.AttackByZombie(  (int) (monster.monsterData.Attack * ( 1f - hero.heroFightData.DmgReduceRate ) ), false, monster.monsterData.HitEffect);

			//这是技能打僵尸时乘上个系数的 伤害区域
			hero.heroFightData.AttackBuff *= hero.heroFightData.DmgRfcRate;
			//开始跳转到打僵尸的伤害
			AttackMethod(hero, monster, true);
			// The division undoes the multiplier, so only this counterattack is scaled.
			hero.heroFightData.AttackBuff /= hero.heroFightData.DmgRfcRate;

			//插入“僵尸撞击盾”的粒子特效
			MGameObject lsObj = Globals.MResourceManager.PoolCreateGameObject(hero.heroFightData.SkillEffectExtra[1]);
			lsObj.obj.transform.position = monster.transform.position;
			Globals.MResourceManager.PoolDeleteGameObject(lsObj, 2f);
		}
		//未减伤时 攻击英雄
		else
		{
			//增加挨打声音，挨打特效
			Globals.MSoundManager.PlaySound("SoundZombieAttack");
			
			
			
			
			int oscarAttack = 0;
			//			 声音之后插入 猛击次数计算
			float ranNumber = RandomHelper.Random(0f, 1f);
			// HeavyHit is a chance from 0 to 1: with 0.2, a roll of 0.15 is heavy.
			if (ranNumber < monster.monsterData.HeavyHit)
			{
				//为奥斯卡减免伤害
				if (oscarsLove > 0 && hero != oscar)
				{
					// With x 1.5, Attack 40 and oscarsLove 0.25: dmgTotal 60, the hero takes
					// (int)(0.75 * 60) = 45 and oscar takes 15.
					int dmgTotal = (int)(x * monster.monsterData.Attack);
					hero.AttackByZombie((int) ((1 - oscarsLove) * dmgTotal), true, monster.monsterData.HeavyHitEffect);
					MGameObject zmObj = Globals.MResourceManager.PoolCreateGameObject(oscar.heroFightData.SkillEffectExtra[1], hero.transform.position);
					Globals.MResourceManager.PoolDeleteGameObject(zmObj, 2f);
					if (oscarsLove > 0)
					{
						
						oscarAttack = (int) (oscarsLove * dmgTotal);
						oscar.AttackByZombie(oscarAttack, false, monster.monsterData.HitEffect);
						if (oscarsLove > 0)
						{
							MGameObject lsObj =
								Globals.MResourceManager.PoolCreateGameObject(oscar.heroFightData.SkillEffectExtra[2], oscar.transform.position);
							Globals.MResourceManager.PoolDeleteGameObject(lsObj, 2f);
						}
					}
				}
				//否则按防御计算
				else
				{
					hero.AttackByZombie((int) (x * monster.monsterData.Attack), true, monster.monsterData.HeavyHitEffect);
				}

			}
			else
			{
				//Oscar 能吃掉部分伤害
				if (oscarsLove > 0 && hero != oscar)
				{
					// Normal hits split the same way: Attack 40 with oscarsLove 0.25 gives 30 to
					// the hero and 10 to oscar.
					int dmgTotal = monster.monsterData.Attack;
					hero.AttackByZombie((int) ((1 - oscarsLove) * dmgTotal), false, monster.monsterData.HitEffect);
					MGameObject zmObj = Globals.MResourceManager.PoolCreateGameObject(oscar.heroFightData.SkillEffectExtra[1], hero.transform.position);
					Globals.MResourceManager.PoolDeleteGameObject(zmObj, 2f);
					if (oscarsLove > 0)
					{

						oscarAttack = (int) (oscarsLove * dmgTotal);
						oscar.AttackByZombie(oscarAttack, false, monster.monsterData.HitEffect);
						if (oscarsLove > 0)
						{
							MGameObject lsObj =
								Globals.MResourceManager.PoolCreateGameObject(oscar.heroFightData.SkillEffectExtra[2], oscar.transform.position);
							Globals.MResourceManager.PoolDeleteGameObject(lsObj, 2f);
						}
					}
				}
				else
				{
					hero.AttackByZombie(monster.monsterData.Attack, false, monster.monsterData.HitEffect);
				}
			}
		}
	}

	public void ForeceRage()
	{
		// Rolls run 0 to 9999, so 20000 always triggers rage.
		CheckRage(20000);
	}
	
	private bool IsRage = false;
	/// <summary>
	/// Seconds of rage left to run; each successful roll adds more, even during a rage, which
	/// lengthens the current one.
	/// </summary>
	private int AllRageTime = 0;//设定的狂暴时间
	private float PassRageTime = 0;//距离狂暴过去的时间
	/// <summary>
	/// Succeeds when a roll of 0 to 9999 is below g; only the first success starts the Raging
	/// coroutine, later ones just add time.
	/// </summary>
	void CheckRage(int g)
	{
		//计算概率
		int value = Random.Range(0, 10000);
		if (value < g)
		{
			//僵尸狂暴
			AllRageTime += RandomHelper.FormatDropAmount(Globals.MDataTableManager.GetFuncParaString(1802)); //读取时间

			//没有进入狂暴才可以执行
			if (!IsRage)
			{
				IsRage = true;
				StartCoroutine(Raging());
			}
		}
	}
	System.Collections.IEnumerator Raging()
	{
		//播放僵尸狂暴音乐
		string SoundName = "SoundMaleZombie";
		Globals.MSoundManager.PlayLoopSound(SoundName);
		// Sets the multiplier first, since both RageAllZombie and any zombie spawned during rage
		// read RageSpeedMtp.
		RageSpeedMtp = Globals.MDataTableManager.GetFuncPara(1801);
		RageAllZombie();

		// Counts time a frame at a time and ends early if the fight UI is missing.
		while (PassRageTime < AllRageTime && uiFight != null)
		{
			PassRageTime += Time.deltaTime;
			// Remaining whole seconds for the progress bar: 10 total and 3.7 passed shows 7 of 10.
			uiFight.SetRageProgress(AllRageTime - (int)PassRageTime,AllRageTime);
			yield return null;
		}
		// Clears every rage field so a later CheckRage can start fresh.
		IsRage = false;
		AllRageTime = 0;
		PassRageTime = 0;
		RageOffAllZombie();
		Globals.MSoundManager.StopLoopSound(SoundName);
	}
	void RageAllZombie()
	{
		//遍历所有怪物队列
		for (int f = 1; f <= 7; f++) {
			// Only zombies already in lanes are enraged here; CreatOneZombie handles those spawned
			// later.
			for (int i = 0; i < allZombie[f].Count; i++)
			{
				RageOneZombie(allZombie[f][i]);
			}
		}
	}
	
	//新增一个僵尸时，也执行
	void RageOneZombie(Monster mo)
	{
		// Applies the current multiplier, 1 outside rage.
		mo.Rage(RageSpeedMtp);
	}
	
	void RageOffAllZombie()
	{
		// Resets the multiplier before looping so zombies spawned after the rage are not enraged.
		RageSpeedMtp = 1f;
		for (int f = 1; f <= 7; f++) {
			for (int i = 0; i < allZombie[f].Count; i++)
			{
				allZombie[f][i].Rage(1f);
			}
		}
	}
}
