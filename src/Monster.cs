/*
 * Drives one pooled enemy from spawn to death. InitZombie resets per-spawn state and starts
 * coroutines for the opening idle, HP regeneration and a ground shadow. Movement is a chain of
 * coroutines that hand off to each other: start idle, walk, daze when too close to the unit ahead,
 * attack while a hero is in range, then walk again. The routinAni handles let hits and stuns
 * interrupt that chain. Damage arrives through MonsterBeHit and the skill entry points, which all
 * lower HP through DesHp and call Dead when HP reaches zero, while attached effects are tracked by
 * path in effectObjs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Monster : MonoBehaviour
{
	/// <summary>
	/// Resource paths for attached effects. TyreeseEffect and MiltonEffect are overwritten at
	/// runtime by BeTyreeseHit and ShowLightningEffect, and because the class is static, the new
	/// path is shared by every Monster.
	/// </summary>
	private static class Effect
	{
		public static string MiltonEffect = "Effects/T_mierdun_guai";

		public static string TyreeseEffect = "Effects/T_taierxi_xuanyun";

		public static string ShdowEffect = "Effects/jiangshi_yinYing";

		public static string RageEffect = "Effects/T_jiangshi_kuangbao02";
	}

	public enum EBeHitType
	{
		Default,
		BeBroke,
		Dizzy,
		Lighting
	}

	/// <summary>
	/// Parameters of a chained lightning debuff, stored by SetMiltonBuff and read by Lightning. At
	/// each jump, rate is multiplied by rateDecrease, so the chance to spread shrinks along the
	/// chain.
	/// </summary>
	private struct MiltonSkill
	{
		public int times;

		public float intervalTime;

		public int burnVal;

		public float rate;

		public float rateDecrease;

		public float range;

		public IHeroPosInfo hero;
	}

	public delegate void ZombieDead(Monster obj);

	public delegate void MonsterAttack(Monster monster);

	public delegate float FrowardZombie(Monster zb);

	/// <summary>
	/// Minimum x gap kept to the unit ahead. InitZombie rerolls it each spawn to between 1.2 and
	/// 1.92.
	/// </summary>
	private float intervalDis = 1.2f;

	/// <summary>
	/// Extra gap on top of intervalDis that a dazed monster needs before it walks again. This keeps
	/// it from flipping between walking and dazing at the boundary.
	/// </summary>
	private float intervalDisTolerance = 0.5f;

	/// <summary>
	/// Displacement per second while walking. It is always negative in x, so monsters move toward
	/// lower x.
	/// </summary>
	private Vector3 zombieSpeed = default(Vector3);

	/// <summary>
	/// Chance from 0 to 1 compared with a random roll in StartSound; ZombieSoundWaite plays the
	/// same role in WaiteSound.
	/// </summary>
	private float ZombieSoundStart;

	private float ZombieSoundWaite;

	public float ZombieParm = 1f;

	public Transform _transform;

	public bool trigerPlane;

	/// <summary>
	/// Clip time saved when pausing, so that unpausing resumes the clip from the same frame.
	/// </summary>
	private float aniPauseTime;

	private bool _pause;

	public bool isUpSide;

	private ZombieDead EDead;

	private FrowardZombie FrowardZombieXpos;

	public MonsterAttack monsterAttack;

	public float speed;

	private AnimationStruct AS_AttackA;

	private AnimationStruct AS_AttackB1;

	private AnimationStruct AS_AttackB2;

	private AnimationStruct AS_AttackC;

	private AnimationStruct AS_Walk;

	private AnimationStruct AS_Idle1;

	private AnimationStruct AS_Idle2;

	private AnimationStruct AS_BeHit;

	private AnimationStruct AS_Die1;

	private AnimationStruct AS_Die2;

	private AnimationStruct AS_Die3;

	private Animation anim;

	public MonsterData monsterData;

	private Transform gen;

	private string attackAniName;

	private HPBar UI3D;

	private Number3D mumber3d;

	private MGameObject _res;

	private int maxHp;

	private float fX;

	public int HP;

	private Vector3 lastSpeed;

	/// <summary>
	/// Damage multiplier applied in BeAttack and set by DaleTag; 1 leaves damage unchanged. For
	/// example, 1.5 turns a 100 hit into 150.
	/// </summary>
	private float dalesTag = 1f;

	/// <summary>
	/// Attached effects keyed by resource path, so each path is spawned at most once per monster.
	/// </summary>
	private Dictionary<string, MGameObject> effectObjs = new Dictionary<string, MGameObject>();

	/// <summary>
	/// Last clip started by PlayAnimtion; the pause setter uses its name to save and restore
	/// playback time.
	/// </summary>
	private AnimationStruct currentAnimation;

	private Coroutine routinAniWalk;

	private Coroutine routinAniDaze;

	private Coroutine routinAniAttack;

	/// <summary>
	/// True while a hit reaction or stun runs; it ends the PlayWalkAni loop.
	/// </summary>
	private bool beHit;

	private GameObject EFT_Rage;

	private bool isSofiaBuring;

	private float SofiaBuringTime;

	private bool isBuringByCarol;

	private float CarolBuringTime;

	/// <summary>
	/// Remaining bleed ticks. A value above zero means Blood is running, so DarylDmg only adds
	/// ticks.
	/// </summary>
	private float DarylBloodingTimes;

	private float beTyresseHitTime;

	private bool isTyreeseStun;

	public bool isLightning;

	private MiltonSkill miltonSkill;

	private MGameObject LightingEffect;

	public bool BeGleenTag;

	public int Path
	{
		get;
		set;
	}

	public NormalStageData.MonsterItem monster
	{
		get;
		set;
	}

	/// <summary>
	/// Pausing stores the current clip time and stops the animation; unpausing writes that time
	/// back before replaying the same clip.
	/// </summary>
	public bool pause
	{
		get
		{
			return _pause;
		}
		set
		{
			_pause = value;
			if (!_pause)
			{
				anim[currentAnimation.name].time = aniPauseTime;
				anim.Play(currentAnimation.name);
			}
			else
			{
				aniPauseTime = anim[currentAnimation.name].time;
				anim.Stop();
			}
		}
	}

	public int exp
	{
		get;
		private set;
	}

	/// <summary>
	/// Caches clip names and lengths from anim, so it must run after anim is assigned in Awake.
	/// </summary>
	private void InitAnimation()
	{
		AS_AttackA.name = "Attack_a";
		AS_AttackA.length = anim[AS_AttackA.name].length;
		AS_AttackB1.name = "Attack_b1";
		AS_AttackB1.length = anim[AS_AttackB1.name].length;
		AS_AttackB2.name = "Attack_b2";
		AS_AttackB2.length = anim[AS_AttackB1.name].length;
		AS_AttackC.name = "Attack_c";
		AS_AttackC.length = anim[AS_AttackC.name].length;
		AS_Idle1.name = "Idle_001";
		AS_Idle1.length = anim[AS_Idle1.name].length;
		AS_Idle2.name = "Idle_002";
		AS_Idle2.length = anim[AS_Idle2.name].length;
		AS_Die1.name = "Die_001";
		AS_Die1.length = anim[AS_Die1.name].length;
		AS_Die2.name = "Die_002";
		AS_Die2.length = anim[AS_Die2.name].length;
		AS_Die3.name = "Die_003";
		AS_Die3.length = anim[AS_Die3.name].length;
		AS_Walk.name = "Walk";
		AS_Walk.length = anim[AS_Walk.name].length;
		AS_BeHit.name = "Hit";
		AS_BeHit.length = anim[AS_BeHit.name].length;
	}

	/// <summary>
	/// Runs once per pooled instance. The added Number3D and HPBar components and the sound chances
	/// persist across reuse, while per-spawn state is reset in InitZombie.
	/// </summary>
	private void Awake()
	{
		_transform = base.transform;
		anim = base.gameObject.GetComponent<Animation>();
		mumber3d = base.gameObject.AddComponent<Number3D>();
		UI3D = base.gameObject.AddComponent<HPBar>();
		InitAnimation();
		gen = base.transform.FindChild("z_gen");
		ZombieSoundStart = Globals.MDataTableManager.GetFuncPara(2401);
		ZombieSoundWaite = Globals.MDataTableManager.GetFuncPara(2402);
	}

	/// <summary>
	/// Called on each spawn. It rebuilds MonsterData from id and fcP, refills HP, restores a white
	/// tint after the death fade and starts the behaviour coroutines. Dead's StopAllCoroutines has
	/// already ended the previous spawn's loops.
	/// </summary>
	public void InitZombie(int id, bool upSide, ZombieDead Edead, FrowardZombie fZombieX, float fcP, MGameObject res)
	{
		EDead = Edead;
		FrowardZombieXpos = fZombieX;
		beHit = false;
		isSofiaBuring = false;
		isBuringByCarol = false;
		isLightning = false;
		DarylBloodingTimes = 0f;
		beTyresseHitTime = 0f;
		isTyreeseStun = false;
		dalesTag = 1f;
		isUpSide = upSide;
		intervalDis = 1.2f;
		// Adds 0 to 60% of the base gap; for example, a roll of 0.5 gives 1.8.
		intervalDis += intervalDis * UnityEngine.Random.Range(0f, 0.6f);
		base.gameObject.tag = "Monster";
		monsterData = new MonsterData(id, fcP);
		ZombieParm = fcP;
		speed = monsterData.Speed;
		anim[AS_Walk.name].speed = 1f;
		zombieSpeed = new Vector3(-1f * monsterData.Speed, 0f, 0f);
		maxHp = monsterData.MaxHP;
		monsterData.HP = maxHp;
		exp = monsterData.Exp;
		UI3D.HpCeiling = maxHp;
		base.StartCoroutine(PlayStartDaze());
		base.StartCoroutine(RecoverLoop());
		HP = monsterData.HP;
		_res = res;
		base.StartCoroutine(CreatShadow());
		BeGleenTag = false;
		// The tint reset is needed because DestoryThis fades materials to alpha 0 before the
		// object returns to the pool.
		Renderer[] componentsInChildren = base.gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer val in componentsInChildren)
		{
			val.material.color = Color.white;
		}
		StartSound();
	}

	/// <summary>
	/// Spawns the shadow at 0.01 scale. Every frame it then copies the root bone's local x while
	/// pinning y and z to 0, so the shadow follows sideways sway but stays on the ground plane.
	/// </summary>
	private IEnumerator CreatShadow()
	{
		AddEffect("Effects/jiangshi_yinYing", base.transform, Vector3.zero);
		effectObjs["Effects/jiangshi_yinYing"].obj.transform.localScale = Vector3.one * 0.01f;
		while (true)
		{
			effectObjs["Effects/jiangshi_yinYing"].obj.transform.localPosition = new Vector3(gen.localPosition.x, 0f, 0f);
			yield return 0;
		}
	}

	/// <summary>
	/// The callback returns the x of the unit ahead; since monsters walk toward lower x, a gap
	/// below intervalDis means too close. A null callback or a result of -1000 counts as not close.
	/// Example: at x 10 with the unit ahead at 9 and intervalDis 1.5, the gap is 1, so this returns
	/// true.
	/// </summary>
	private bool CloseToForwardZombie()
	{
		if (FrowardZombieXpos == null)
		{
			return false;
		}
		fX = FrowardZombieXpos(this);
		if (fX == -1000f)
		{
			return false;
		}
		if (base.transform.position.x - fX < intervalDis)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Mirrors CloseToForwardZombie with the tolerance added. With intervalDis 1.5 the gap must
	/// exceed 2.0, so a monster stopped at a gap of 1.4 waits until the unit ahead pulls away.
	/// </summary>
	private bool CanReWalk()
	{
		if (FrowardZombieXpos == null)
		{
			return true;
		}
		fX = FrowardZombieXpos(this);
		if (fX == -1000f)
		{
			return true;
		}
		if (base.transform.position.x - fX > intervalDis + intervalDisTolerance)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Heals once per whole second of level time while not paused, where Recover is a fraction of
	/// MaxHP. The delta passes to DesHp as a negative value, which raises HP and refreshes the bar.
	/// Example: MaxHP 1000, Recover 0.01 and HP 500 give 510. At HP 995 the target 1005 is capped,
	/// so DesHp(-5) brings HP to 1000.
	/// </summary>
	private IEnumerator RecoverLoop()
	{
		if (monsterData.Recover <= 0f)
		{
			yield break;
		}
		int lastSecond = 0;
		while (true)
		{
			while (pause)
			{
				yield return new WaitForFixedUpdate();
			}
			// Waits for the integer second to change, so there is at most one heal per second
			// however many fixed steps pass.
			while (lastSecond == (int)Time.timeSinceLevelLoad)
			{
				yield return new WaitForFixedUpdate();
			}
			lastSecond = (int)Time.timeSinceLevelLoad;
			int _tempHp = (int)((float)monsterData.MaxHP * monsterData.Recover + (float)monsterData.HP);
			if (_tempHp > monsterData.MaxHP)
			{
				// DesHp ignores the call once HP is 0, so regeneration cannot revive a dead
				// monster, although the assignment below still writes the capped value.
				DesHp(monsterData.HP - monsterData.MaxHP, null);
				monsterData.HP = monsterData.MaxHP;
			}
			else
			{
				DesHp(monsterData.HP - _tempHp, null);
				monsterData.HP = _tempHp;
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Scans hero slots in a fixed priority order that depends on the lane: upper lane 0,1,2,3,4
	/// and lower lane 1,0,2,4,3. It returns CheckHero for the first slot holding a living hero.
	/// That result is null when the hero is out of range, and later slots are not tried.
	/// </summary>
	public Hero GetEnemy()
	{
		if (isUpSide)
		{
			if (ContainHero(0))
			{
				return CheckHero(0);
			}
			if (ContainHero(1))
			{
				return CheckHero(1);
			}
			if (ContainHero(2))
			{
				return CheckHero(2);
			}
			if (ContainHero(3))
			{
				return CheckHero(3);
			}
			if (ContainHero(4))
			{
				return CheckHero(4);
			}
		}
		else
		{
			if (ContainHero(1))
			{
				return CheckHero(1);
			}
			if (ContainHero(0))
			{
				return CheckHero(0);
			}
			if (ContainHero(2))
			{
				return CheckHero(2);
			}
			if (ContainHero(4))
			{
				return CheckHero(4);
			}
			if (ContainHero(3))
			{
				return CheckHero(3);
			}
		}
		return null;
	}

	private bool ContainHero(int pos)
	{
		if (BattleManager.Instance.MBattle.mercenarys.ContainsKey(pos))
		{
			if (BattleManager.Instance.MBattle.mercenarys[pos].mercenaryData.HP > 0)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// A hero is in range only when it is at lower x than the monster and the x gap is under
	/// AttackRange. Example: monster at 8, hero at 5 and range 4 give a gap of 3, so the hero is
	/// returned.
	/// </summary>
	private Hero CheckHero(int pos)
	{
		Hero hero = BattleManager.Instance.MBattle.mercenarys[pos];
		if (hero != null && _transform.position.x - hero.transform.position.x < monsterData.AttackRange && _transform.position.x > hero.transform.position.x)
		{
			return hero;
		}
		return null;
	}

	/// <summary>
	/// Entry point for hero damage, ignored while the object is inactive. Flag 0 records the damage
	/// under the hero's name and flag 2 under the helicopter entry; other values record nothing.
	/// The damage itself is applied by MBeHit so it can be split over timed hits.
	/// </summary>
	public void MonsterBeHit(IHeroPosInfo hero, EAttackType attackType, int value, string effect, Vector3 hitPos, float[] attackTimes = null, EBeHitType beHitType = EBeHitType.Default, byte flag = 0)
	{
		if (base.gameObject.activeInHierarchy)
		{
			switch (flag)
			{
			case 0:
				BattleManager.Instance.MAccountVa.AddAcrualDMG(value, 0, hero.heroFightData.Hero.ToString());
				break;
			case 2:
				BattleManager.Instance.MAccountVa.AddAcrualDMG(value, 2, "Helicopter");
				break;
			}
			BattleManager.Instance.MAccountVa.GetFinal();
			StartCoroutine(MBeHit(hero, attackType, value, effect, hitPos, attackTimes, beHitType));
		}
	}

	private IEnumerator MBeHit(IHeroPosInfo hero, EAttackType attackType, int value, string effect, Vector3 hitPos, float[] attackTimes, EBeHitType beHitType)
	{
		if (beHitType == EBeHitType.BeBroke)
		{
			StartCoroutine(BeHit());
		}
		if (attackTimes != null)
		{
			// Splits damage evenly, and the last hit takes the remainder so the total is exact.
			// Example: 100 over 3 times gives 33, 33 and 34.
			int eachAttackVal = value / attackTimes.Length;
			int i = 0;
			while (i < attackTimes.Length)
			{
				yield return new WaitForSeconds(attackTimes[i]);
				if (i == attackTimes.Length - 1)
				{
					eachAttackVal = value - i * eachAttackVal;
				}
				BeAttack(hero, attackType, eachAttackVal, effect, hitPos);
				i++;
			}
		}
		else
		{
			BeAttack(hero, attackType, value, effect, hitPos);
		}
		// Stun and lightning follow-ups start only after every part has landed and the monster is
		// still alive. Lighting uses the full hit value as each lightning tick.
		if (beHitType == EBeHitType.Dizzy && HP > 0)
		{
			StartTyreese();
		}
		if (beHitType == EBeHitType.Lighting && HP > 0)
		{
			miltonSkill.burnVal = value;
			ShowMiltonBuff();
		}
	}

	/// <summary>
	/// Applies the DaleTag multiplier first, then clamps damage to remaining HP so overkill is
	/// neither shown nor counted. A Miss shows a 0 label and deals nothing. HeadShot removes all HP
	/// whatever value was passed.
	/// </summary>
	private void BeAttack(IHeroPosInfo hero, EAttackType attackType, int value, string effect, Vector3 pos)
	{
		if (dalesTag != 1f)
		{
			value = (int)(dalesTag * (float)value);
		}
		if (monsterData == null || monsterData.HP <= 0)
		{
			return;
		}
		if (value > monsterData.HP)
		{
			value = monsterData.HP;
		}
		EAttackType eAttackType = attackType;
		if (eAttackType == EAttackType.Miss)
		{
			mumber3d.Creat3DLabel(0, attackType);
			return;
		}
		// Each hit type picks its own sound and death clip: Critical uses Die_002, Normal uses
		// Die_001 and HeadShot uses Die_003.
		switch (eAttackType)
		{
		case EAttackType.Critical:
			Globals.MSoundManager.PlaySound("SoundNormal");
			DesHp(value, hero);
			if (monsterData.HP <= 0)
			{
				Dead(AS_Die2);
			}
			mumber3d.Creat3DLabel(-value, attackType);
			PlayDamageEffect(effect, pos);
			break;
		case EAttackType.Normal:
			Globals.MSoundManager.PlaySound("SoundNormal");
			DesHp(value, hero);
			if (monsterData.HP <= 0)
			{
				Dead(AS_Die1);
			}
			mumber3d.Creat3DLabel(-value, attackType);
			PlayDamageEffect(effect, pos);
			break;
		case EAttackType.HeadShot:
			Globals.MSoundManager.PlaySound("SoundHeadShot");
			value = monsterData.HP;
			DesHp(value, hero);
			Dead(AS_Die3);
			mumber3d.Creat3DLabel(-value, attackType);
			PlayDamageEffect(effect, pos);
			break;
		}
	}

	/// <summary>
	/// Applies only while HP is above zero, so later damage to a dead monster is dropped. The kill
	/// is credited once, to the hero whose hit crosses zero. A negative hp heals, which RecoverLoop
	/// relies on.
	/// </summary>
	private void DesHp(int hp, IHeroPosInfo hero)
	{
		if (monsterData.HP > 0)
		{
			monsterData.HP -= hp;
			HP = monsterData.HP;
			UI3D.Hp = monsterData.HP;
			if (hero != null && monsterData.HP <= 0)
			{
				hero.heroFightData.Statisitcs.killNum++;
			}
		}
	}

	/// <summary>
	/// Plays a pooled one-shot effect at the hit point and queues its return 2 seconds later; a
	/// null or empty name skips it.
	/// </summary>
	private void PlayDamageEffect(string name, Vector3 targetPos)
	{
		if (!string.IsNullOrEmpty(name))
		{
			MGameObject val = Globals.MResourceManager.PoolCreateGameObject(name, targetPos);
			Globals.MResourceManager.PoolDeleteGameObject(val, 2f);
		}
	}

	/// <summary>
	/// Stops every coroutine on this object first, including the walk, regeneration, shadow and
	/// burn loops. It then notifies the owner through EDead and untags the object. A small z push
	/// moves the body back. If the total drop count exceeds BigDrop, it returns without clearing
	/// effects or starting the death sequence.
	/// </summary>
	private void Dead(AnimationStruct ani)
	{
		base.StopAllCoroutines();
		if (EDead != null)
		{
			EDead(this);
		}
		tag = "Untagged";
		base.transform.position += new Vector3(0f, 0f, 0.1f);
		int num = 0;
		foreach (NormalStageData.MonsterDropItem item in monster.DropItem)
		{
			num += item.count;
		}
		if (num > PlayerData.Instance.DataReadOnly.BigDrop)
		{
			return;
		}
		// Keys are copied first because RemoveEffect deletes entries from the dictionary.
		List<string> list = new List<string>(effectObjs.Keys);
		for (int num2 = list.Count - 1; num2 >= 0; num2--)
		{
			RemoveEffect(list[num2]);
		}
		effectObjs.Clear();
		StartCoroutine(DestoryThis(anim[ani.name].length, ani));
	}

	/// <summary>
	/// Plays the death clip and waits its length, then clears monsterData so pending lightning
	/// ticks and hits exit. Each material with _Color is set to half alpha and tweened to 0 over
	/// 1.5 s, and after 2 more seconds the object returns to the pool.
	/// </summary>
	private IEnumerator DestoryThis(float time, AnimationStruct stu)
	{
		PlayAnimtion(stu);
		yield return new WaitForSeconds(time);
		monsterData = null;
		Renderer[] colored = base.gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer item in colored)
		{
			if (item.material.HasProperty("_Color"))
			{
				item.material.SetColor("_Color", new Color32(255, 255, 255, 128));
				DG.Tweening.Tweener twn = item.material.DOFade(0f, 1.5f);
				Globals.MUIManager.AddTweener(twn);
				twn.Play();
			}
		}
		yield return new WaitForSeconds(2f);
		Globals.MResourceManager.PoolDeleteGameObject(_res, 0f);
	}

	private void CreateDazeEffect()
	{
		if (UnityEngine.Random.Range(0f, 1f) > 0f)
		{
			CreatDaze();
		}
	}

	/// <summary>
	/// Spawns a short-lived effect parented to the body so it follows movement, and returns it to
	/// the pool after 2 seconds.
	/// </summary>
	public void CreatDaze()
	{
		Vector3 localPosition = new Vector3(0f, 0.026f, 0f);
		MGameObject val = Globals.MResourceManager.PoolCreateGameObjectLoacl("Effects/biaoqing_xuerou", base.transform, localPosition, Vector3.one);
		Globals.MResourceManager.PoolDeleteGameObject(val, 2f);
	}

	/// <summary>
	/// Picks a random attachment point. Indices 0 to 2 are under z_tou, 3 to 5 under z_yao, and 6
	/// and 7 under z_gen. Type 3, or an upper hero against a lower-lane monster, picks from 0 to 2.
	/// A lower hero against an upper-lane monster picks from 3 to 7, and any other case picks from
	/// all eight. The integer Random.Range excludes its maximum.
	/// </summary>
	public Vector3 GetBloodPointWithTpye(int type, bool heroUpside = false)
	{
		if (type == 3)
		{
			return GetBloodPoint(UnityEngine.Random.Range(0, 3));
		}
		if (heroUpside && !isUpSide)
		{
			return GetBloodPoint(UnityEngine.Random.Range(0, 3));
		}
		if (!heroUpside && isUpSide)
		{
			return GetBloodPoint(UnityEngine.Random.Range(3, 8));
		}
		return GetBloodPoint(UnityEngine.Random.Range(0, 8));
	}

	/// <summary>
	/// Looks the child up by path on every call; an index outside 0 to 7 returns Vector3.zero.
	/// </summary>
	private Vector3 GetBloodPoint(int point)
	{
		Vector3 result = Vector3.zero;
		switch (point)
		{
		case 0:
			result = base.transform.FindChild("z_tou/BloodPoint0").position;
			break;
		case 1:
			result = base.transform.FindChild("z_tou/BloodPoint1").position;
			break;
		case 2:
			result = base.transform.FindChild("z_tou/BloodPoint2").position;
			break;
		case 3:
			result = base.transform.FindChild("z_yao/BloodPoint3").position;
			break;
		case 4:
			result = base.transform.FindChild("z_yao/BloodPoint4").position;
			break;
		case 5:
			result = base.transform.FindChild("z_yao/BloodPoint5").position;
			break;
		case 6:
			result = base.transform.FindChild("z_gen/BloodPoint6").position;
			break;
		case 7:
			result = base.transform.FindChild("z_gen/BloodPoint7").position;
			break;
		}
		return result;
	}

	private bool FindHero()
	{
		return GetEnemy() != null;
	}

	/// <summary>
	/// With no fade it stops all clips and restarts this one at time 0; with a fade it rewinds the
	/// clip and crossfades into it.
	/// </summary>
	private void PlayAnimtion(AnimationStruct animationStruct, float fadeTime = 0f)
	{
		currentAnimation = animationStruct;
		if (fadeTime <= 0f)
		{
			anim.Stop();
			anim[animationStruct.name].time = 0f;
			anim.Play(animationStruct.name);
		}
		else
		{
			anim[animationStruct.name].time = 0f;
			anim.CrossFade(animationStruct.name, fadeTime);
		}
	}

	/// <summary>
	/// Reports true while the clip's time is below its length; callers poll it each fixed step to
	/// wait for a clip to finish.
	/// </summary>
	private bool isPlayAni(string name)
	{
		if (anim[name].time < anim[name].length)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Spawn sequence: Idle_002 plays through, then Idle_001 holds for a random 0 to 1 second so
	/// monsters spawned together start at different moments, and then the walk loop begins.
	/// </summary>
	private IEnumerator PlayStartDaze()
	{
		CreateDazeEffect();
		PlayAnimtion(AS_Idle2, 0.3f);
		while (isPlayAni(AS_Idle2.name))
		{
			yield return new WaitForFixedUpdate();
		}
		PlayAnimtion(AS_Idle1, 0f);
		float num = UnityEngine.Random.Range(0f, 1f);
		float _time = 0f;
		while (_time < num)
		{
			_time += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		routinAniWalk = StartCoroutine(PlayWalkAni());
	}

	/// <summary>
	/// Each fixed step checks spacing before heroes, so a monster queued behind another dazes even
	/// with a hero in range. A hero in range plays Attack_a through and hands off to PlayAttack.
	/// Movement is applied after the yield and scaled by fixedDeltaTime.
	/// </summary>
	private IEnumerator PlayWalkAni()
	{
		PlayAnimtion(AS_Walk, 0.3f);
		while (!beHit)
		{
			while (pause)
			{
				yield return new WaitForFixedUpdate();
			}
			if (CloseToForwardZombie())
			{
				routinAniDaze = StartCoroutine(PlayDaze());
				yield break;
			}
			if (FindHero())
			{
				PlayAnimtion(AS_AttackA, 0.3f);
				while (isPlayAni(AS_AttackA.name))
				{
					yield return new WaitForFixedUpdate();
				}
				routinAniAttack = StartCoroutine(PlayAttack());
				yield break;
			}
			yield return new WaitForFixedUpdate();
			base.transform.position += Time.fixedDeltaTime * zombieSpeed;
		}
	}

	/// <summary>
	/// Stops all three state coroutines so only the hit reaction runs. After the Hit clip, walking
	/// restarts from scratch, so spacing and targets are checked again.
	/// </summary>
	private IEnumerator BeHit()
	{
		beHit = true;
		if (routinAniDaze != null)
		{
			StopCoroutine(routinAniDaze);
		}
		if (routinAniAttack != null)
		{
			StopCoroutine(routinAniAttack);
		}
		if (routinAniWalk != null)
		{
			StopCoroutine(routinAniWalk);
		}
		PlayAnimtion(AS_BeHit, 0.1f);
		while (isPlayAni(AS_BeHit.name))
		{
			yield return new WaitForFixedUpdate();
		}
		beHit = false;
		routinAniWalk = StartCoroutine(PlayWalkAni());
	}

	private void PlayDead(AnimationStruct ani)
	{
		StopAllCoroutines();
		PlayAnimtion(ani);
	}

	/// <summary>
	/// Waiting state: Idle_002 plays through, then Idle_001 holds until CanReWalk allows walking.
	/// After every 2 to 3 seconds of waiting, the coroutine restarts itself to replay the idle
	/// variation. The anim.Stop calls inside the pause loops keep the clip frozen.
	/// </summary>
	private IEnumerator PlayDaze()
	{
		WaiteSound();
		CreateDazeEffect();
		PlayAnimtion(AS_Idle2, 0.3f);
		while (isPlayAni(AS_Idle2.name))
		{
			while (pause)
			{
				anim.Stop();
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForFixedUpdate();
		}
		PlayAnimtion(AS_Idle1);
		float waiteTime = 0f;
		float _time = UnityEngine.Random.Range(2f, 3f);
		while (!CanReWalk())
		{
			waiteTime += Time.fixedDeltaTime;
			if (waiteTime > _time)
			{
				waiteTime -= _time;
				PlayAnimtion(AS_Idle2);
				// Starts a fresh coroutine and exits this one, storing the new handle so BeHit and
				// TyreeseHit can still stop it.
				routinAniDaze = StartCoroutine(PlayDaze());
				yield break;
			}
			while (pause)
			{
				anim.Stop();
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForFixedUpdate();
		}
		routinAniWalk = StartCoroutine(PlayWalkAni());
	}

	/// <summary>
	/// Each pass calls monsterAttack once, then plays Attack_b1 (70%) or Attack_b2 (30%) to
	/// completion. When no hero is in range, Attack_c plays and walking resumes. monsterAttack must
	/// be assigned before an attack starts.
	/// </summary>
	private IEnumerator PlayAttack()
	{
		if (routinAniWalk != null)
		{
			StopCoroutine(routinAniWalk);
		}
		while (FindHero())
		{
			monsterAttack(this);
			// The attack callback can leave this monster at 0 HP; the loop then ends without
			// playing further clips.
			if (HP <= 0)
			{
				yield break;
			}
			if (UnityEngine.Random.Range(0f, 1f) < 0.7f)
			{
				PlayAnimtion(AS_AttackB1);
				while (isPlayAni(AS_AttackB1.name))
				{
					while (pause)
					{
						anim.Stop();
						yield return new WaitForFixedUpdate();
					}
					yield return new WaitForFixedUpdate();
				}
				continue;
			}
			PlayAnimtion(AS_AttackB2);
			while (isPlayAni(AS_AttackB2.name))
			{
				while (pause)
				{
					anim.Stop();
					yield return new WaitForFixedUpdate();
				}
				yield return new WaitForFixedUpdate();
			}
		}
		PlayAnimtion(AS_AttackC);
		while (isPlayAni(AS_AttackC.name))
		{
			yield return new WaitForFixedUpdate();
		}
		routinAniWalk = StartCoroutine(PlayWalkAni());
	}

	/// <summary>
	/// Scales walk clip speed and move speed from the base MonsterData speed, so repeated calls do
	/// not compound: a base of 1 with 1.5 gives 1.5 each time. A multiplier of 1 or less switches
	/// the rage particles off.
	/// </summary>
	public void Rage(float speedMtp)
	{
		RageEFT(speedMtp > 1f);
		anim[AS_Walk.name].speed = speedMtp;
		speed = monsterData.Speed * speedMtp;
		zombieSpeed = new Vector3(0f - speed, 0f, 0f);
	}

	/// <summary>
	/// Toggles emission on each child particle system instead of removing the effect. AddEffect
	/// spawns nothing when the path is already tracked.
	/// </summary>
	private void RageEFT(bool yes)
	{
		if (yes)
		{
			AddEffect("Effects/T_jiangshi_kuangbao02", base.transform.FindChild("z_yao"), Vector3.zero);
			EFT_Rage = effectObjs["Effects/T_jiangshi_kuangbao02"].obj;
			foreach (Transform item in EFT_Rage.transform)
			{
				UnityEngine.ParticleSystem.EmissionModule emission = item.GetComponent<ParticleSystem>().emission;
				emission.enabled = true;
			}
		}
		else
		{
			foreach (Transform item2 in EFT_Rage.transform)
			{
				UnityEngine.ParticleSystem.EmissionModule emission2 = item2.GetComponent<ParticleSystem>().emission;
				emission2.enabled = false;
			}
		}
	}

	/// <summary>
	/// While a burn is active, the new duration extends the running loop, which rereads
	/// SofiaBuringTime each step; the interval and damage of the new call are ignored. Otherwise a
	/// new Burn starts.
	/// </summary>
	public void SofiaBurn(float allTime, float intervalTime, int burnVal, IHeroPosInfo hero)
	{
		if (isSofiaBuring)
		{
			SofiaBuringTime += allTime;
		}
		else
		{
			StartCoroutine(Burn(allTime, intervalTime, burnVal, hero));
		}
	}

	/// <summary>
	/// Counts the whole intervals elapsed and deals damage for each new one, so a long step can
	/// deal several ticks at once. Example: interval 0.5, burnVal 10 and 3 s give 6 ticks, 60 in
	/// total. The effect path comes from SkillEffectExtra[1].
	/// </summary>
	private IEnumerator Burn(float allTime, float intervalTime, int burnVal, IHeroPosInfo hero)
	{
		if (monsterData.HP <= 0)
		{
			yield break;
		}
		SofiaBuringTime = allTime;
		isSofiaBuring = true;
		ShowBurnEffect(true, hero.heroFightData.SkillEffectExtra[1]);
		float time = 0f;
		int lastburnCount = 0;
		int burnCount = 0;
		while (time < SofiaBuringTime)
		{
			while (pause)
			{
				yield return new WaitForFixedUpdate();
			}
			time += Time.fixedDeltaTime;
			burnCount = (int)(time / intervalTime);
			if (burnCount - lastburnCount > 0)
			{
				if (monsterData.HP <= 0)
				{
					yield break;
				}
				int num = (burnCount - lastburnCount) * burnVal;
				lastburnCount = burnCount;
				mumber3d.Creat3DLabel(-num, EAttackType.Normal);
				DesHp(num, hero);
				if (monsterData.HP <= 0)
				{
					Dead(AS_Die1);
					yield break;
				}
			}
			yield return new WaitForFixedUpdate();
		}
		isSofiaBuring = false;
		ShowBurnEffect(false, hero.heroFightData.SkillEffectExtra[1]);
	}

	/// <summary>
	/// Switching on spawns through AddEffect, which returns null if the effect exists, so nothing
	/// is re-enabled. Switching off stops emission and returns the object to the pool after 3
	/// seconds, so live particles can finish.
	/// </summary>
	private void ShowBurnEffect(bool show, string effect)
	{
		GameObject val = null;
		if (show)
		{
			val = AddEffect(effect, base.transform.FindChild("z_yao"), Vector3.zero);
		}
		else
		{
			if (effectObjs.ContainsKey(effect))
			{
				val = effectObjs[effect].obj;
				RemoveEffect(effect, 3f);
			}
		}
		if (val != null)
		{
			foreach (Transform item in val.transform)
			{
				UnityEngine.ParticleSystem.EmissionModule emission = item.GetComponent<ParticleSystem>().emission;
				emission.enabled = show;
			}
		}
	}

	/// <summary>
	/// Same scheme as SofiaBurn with its own flag and timer, so both burns can run together.
	/// </summary>
	public void CarolBurn(float allTime, float intervalTime, int burnVal, IHeroPosInfo hero)
	{
		if (isBuringByCarol)
		{
			CarolBuringTime += allTime;
		}
		else
		{
			StartCoroutine(CBurn(allTime, intervalTime, burnVal, hero));
		}
	}

	/// <summary>
	/// Unlike Burn, the HP check runs every step, and the effect path comes from
	/// SkillEffectExtra[0].
	/// </summary>
	private IEnumerator CBurn(float allTime, float intervalTime, int burnVal, IHeroPosInfo hero)
	{
		if (monsterData.HP <= 0)
		{
			yield break;
		}
		CarolBuringTime = allTime;
		isBuringByCarol = true;
		ShowBurnEffect(true, hero.heroFightData.SkillEffectExtra[0]);
		float time = 0f;
		int lastburnCount = 0;
		int burnCount = 0;
		while (time < CarolBuringTime)
		{
			while (pause)
			{
				yield return new WaitForFixedUpdate();
			}
			time += Time.fixedDeltaTime;
			burnCount = (int)(time / intervalTime);
			if (monsterData.HP <= 0)
			{
				yield break;
			}
			if (burnCount - lastburnCount > 0)
			{
				int num = (burnCount - lastburnCount) * burnVal;
				lastburnCount = burnCount;
				mumber3d.Creat3DLabel(-num, EAttackType.Normal);
				DesHp(num, hero);
				if (monsterData.HP <= 0)
				{
					Dead(AS_Die1);
					yield break;
				}
			}
			yield return new WaitForFixedUpdate();
		}
		isBuringByCarol = false;
		ShowBurnEffect(false, hero.heroFightData.SkillEffectExtra[0]);
	}

	/// <summary>
	/// Counts ticks, not seconds: a call during an active bleed adds times to the remaining count.
	/// </summary>
	public void DarylDmg(int times, float intervalTime, int burnVal, IHeroPosInfo hero)
	{
		if (DarylBloodingTimes > 0f)
		{
			DarylBloodingTimes += times;
		}
		else
		{
			StartCoroutine(Blood(times, intervalTime, burnVal, hero));
		}
	}

	/// <summary>
	/// Each step that crosses an interval boundary deals burnVal per interval passed but lowers the
	/// remaining count by one, and no damage number is shown. Example: times 4, interval 1 and
	/// burnVal 5 deal 20 over about 4 seconds.
	/// </summary>
	private IEnumerator Blood(int allTime, float intervalTime, int burnVal, IHeroPosInfo hero)
	{
		if (monsterData.HP <= 0)
		{
			yield break;
		}
		ShowBloodEffect(true);
		float time = 0f;
		int lastburnCount = 0;
		int burnCount = 0;
		DarylBloodingTimes = allTime;
		while (DarylBloodingTimes > 0f)
		{
			while (pause)
			{
				yield return new WaitForFixedUpdate();
			}
			time += Time.fixedDeltaTime;
			burnCount = (int)(time / intervalTime);
			if (burnCount - lastburnCount > 0)
			{
				if (monsterData.HP <= 0)
				{
					yield break;
				}
				int hp = (burnCount - lastburnCount) * burnVal;
				lastburnCount = burnCount;
				DesHp(hp, hero);
				if (monsterData.HP <= 0)
				{
					Dead(AS_Die1);
					yield break;
				}
				DarylBloodingTimes -= 1f;
			}
			yield return new WaitForFixedUpdate();
		}
		ShowBloodEffect(false);
	}

	/// <summary>
	/// Plays an effect at the body and hides every child renderer without deactivating the object.
	/// </summary>
	public void ShowGoodEffect()
	{
		MGameObject val = Globals.MResourceManager.PoolCreateGameObject("Effects/T_dabao", base.transform.position);
		Globals.MResourceManager.PoolDeleteGameObject(val, 5f);
		Renderer[] array = base.gameObject.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < array.Length; i++)
		{
			array[i].enabled = false;
		}
	}

	private void ShowBloodEffect(bool show)
	{
	}

	/// <summary>
	/// The multiplier stays in effect until InitZombie resets it to 1.
	/// </summary>
	public void DaleTag(float parm, string effect)
	{
		dalesTag = parm;
		AddEffect(effect, base.transform, Vector3.zero);
	}

	/// <summary>
	/// Spawns an effect under parent only if its path is not tracked, and returns the new
	/// GameObject. A tracked path returns null, which callers use as a signal that nothing was
	/// created.
	/// </summary>
	private GameObject AddEffect(string path, Transform parent, Vector3 pos)
	{
		if (!effectObjs.ContainsKey(path) || effectObjs[path] == null)
		{
			effectObjs[path] = Globals.MResourceManager.PoolCreateGameObjectLoacl(path, parent, Vector3.zero, Vector3.zero);
			return effectObjs[path].obj;
		}
		return null;
	}

	/// <summary>
	/// Unparents the effect before pooling, returns it after time seconds and drops the key so the
	/// path can be added again.
	/// </summary>
	private void RemoveEffect(string path, float time = 0f)
	{
		if (effectObjs.ContainsKey(path))
		{
			if (effectObjs[path] == null)
			{
				Debug.LogError("===" + path);
			}
			effectObjs[path].obj.transform.parent = null;
			Globals.MResourceManager.PoolDeleteGameObject(effectObjs[path], time);
			effectObjs[path] = null;
			effectObjs.Remove(path);
		}
	}

	/// <summary>
	/// Accumulates stun duration and swaps the shared effect path; the stun begins only when an
	/// EBeHitType.Dizzy hit lands.
	/// </summary>
	public void BeTyreeseHit(float time, string effect)
	{
		Effect.TyreeseEffect = effect;
		beTyresseHitTime += time;
	}

	private void StartTyreese()
	{
		AddEffect(Effect.TyreeseEffect, base.transform, Vector3.zero);
		if (!isTyreeseStun)
		{
			isTyreeseStun = true;
			StartCoroutine(TyreeseHit());
		}
	}

	/// <summary>
	/// Stun length includes the Hit clip: if the clip takes 0.5 s and beTyresseHitTime is 2,
	/// Idle_001 holds for 1.5 s more. Time added during the stun extends it, because the loop
	/// rereads the field.
	/// </summary>
	private IEnumerator TyreeseHit()
	{
		beHit = true;
		if (routinAniDaze != null)
		{
			StopCoroutine(routinAniDaze);
		}
		if (routinAniAttack != null)
		{
			StopCoroutine(routinAniAttack);
		}
		if (routinAniWalk != null)
		{
			StopCoroutine(routinAniWalk);
		}
		PlayAnimtion(AS_BeHit, 0.1f);
		float _time = 0f;
		while (isPlayAni(AS_BeHit.name))
		{
			_time += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		PlayAnimtion(AS_Idle1, 0.3f);
		while (_time < beTyresseHitTime)
		{
			_time += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		beTyresseHitTime = 0f;
		RemoveEffect(Effect.TyreeseEffect);
		isTyreeseStun = false;
		beHit = false;
		routinAniWalk = StartCoroutine(PlayWalkAni());
	}

	/// <summary>
	/// Must run before ShowMiltonBuff, because Lightning and ShowLightningEffect read
	/// miltonSkill.hero.
	/// </summary>
	public void SetMiltonBuff(int times, float intervalTime, int burnVal, float rate, float rateDecrease, float range, IHeroPosInfo _hero)
	{
		miltonSkill.times = times;
		miltonSkill.intervalTime = intervalTime;
		miltonSkill.burnVal = burnVal;
		miltonSkill.rate = rate;
		miltonSkill.rateDecrease = rateDecrease;
		miltonSkill.range = range;
		miltonSkill.hero = _hero;
	}

	public void ShowMiltonBuff()
	{
		if (monsterData == null || monsterData.HP <= 0)
		{
			return;
		}
		StartCoroutine(Lightning());
	}

	/// <summary>
	/// After every interval this deals burnVal and tries to spread to nearby monsters, times times
	/// in all. Each jump passes on the full times count, so chains end through the shrinking chance
	/// and the isLightning check.
	/// </summary>
	private IEnumerator Lightning()
	{
		ShowLightningEffect(true);
		float time = 0f;
		int timeCount = miltonSkill.times;
		while (timeCount > 0)
		{
			while (time < miltonSkill.intervalTime)
			{
				time += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
			time = 0f;
			if (monsterData == null)
			{
				yield break;
			}
			DesHp(miltonSkill.burnVal, miltonSkill.hero);
			if (monsterData.HP <= 0)
			{
				Dead(AS_Die1);
				yield break;
			}
			SendLightning(miltonSkill.times, miltonSkill.intervalTime, miltonSkill.burnVal, miltonSkill.rate, miltonSkill.rateDecrease, miltonSkill.range, miltonSkill.hero);
			timeCount--;
		}
		ShowLightningEffect(false);
	}

	public void ShowLightningEffect(bool show)
	{
		Effect.MiltonEffect = miltonSkill.hero.heroFightData.SkillEffectExtra[0];
		isLightning = show;
		if (show)
		{
			AddEffect(Effect.MiltonEffect, base.transform, Vector3.zero);
		}
		else
		{
			RemoveEffect(Effect.MiltonEffect);
		}
	}

	/// <summary>
	/// Scans every Monster in the scene and compares squared distance with range squared. A monster
	/// in range that is not already electrified is infected if a roll beats the reduced rate.
	/// Example: rate 0.8 and decrease 0.5 give 0.4 for this jump and 0.2 for the next. The caster
	/// is skipped because its own isLightning is true.
	/// </summary>
	private void SendLightning(int times, float intervalTime, int burnVal, float rate, float rateDecrease, float range, IHeroPosInfo hero)
	{
		Monster[] array = UnityEngine.Object.FindObjectsOfType<Monster>();
		rate *= rateDecrease;
		for (int i = 0; i < array.Length; i++)
		{
			if ((array[i].transform.position - base.transform.position).sqrMagnitude < range * range && !array[i].isLightning && UnityEngine.Random.Range(0f, 1f) < rate)
			{
				array[i].SetMiltonBuff(times, intervalTime, burnVal, rate, rateDecrease, range, hero);
				array[i].ShowMiltonBuff();
			}
		}
	}

	public void GleenTag(string effect)
	{
		BeGleenTag = true;
		AddEffect(effect, base.transform, Vector3.zero);
	}

	/// <summary>
	/// Plays Sound_1 on spawn with chance ZombieSoundStart; WaiteSound does the same with Sound_2
	/// when dazing.
	/// </summary>
	private void StartSound()
	{
		if (!string.IsNullOrEmpty(monsterData.Sound_1) && UnityEngine.Random.Range(0f, 1f) < ZombieSoundStart)
		{
			Globals.MSoundManager.PlaySound(monsterData.Sound_1);
		}
	}

	private void WaiteSound()
	{
		if (!string.IsNullOrEmpty(monsterData.Sound_2) && UnityEngine.Random.Range(0f, 1f) < ZombieSoundWaite)
		{
			Globals.MSoundManager.PlaySound(monsterData.Sound_2);
		}
	}
}
