/*
 * Runs one hero in battle: InitData loads the mercenary record, builds the weapon, and starts the
 * animation, skill-roll and shadow coroutines. AnimationLoop plays a FIFO queue of clips and
 * triggers shots through heroFire; when the queue is empty, GetTargetEnemy either plays a pending
 * skill or asks findMonster for the next state and queues attack, melee, reload or idle clips.
 * SkillLoop and hits add pending skills; Skill and SkillEffect later raise heroSkill and spawn
 * effects. AttackByZombie feeds ChangeHp, which leads to Dead and DestroyBody, while CheckMood
 * swaps emotion buffs on attacks and hits. findMonster, heroFire, heroSkill and heroDead are
 * invoked directly, so they need subscribers before InitData starts the loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 英雄角色类           
/// </summary>
public class Hero : MonoBehaviour,IHeroPosInfo
{
    /// <summary>
    /// 英雄死亡事件
    /// </summary>
    public event Mercendead heroDead;

    /// <summary>
    /// 格伦死亡轮回事件
    /// </summary>
    public event Mercendead GlennShow;

    /// <summary>
    /// 英雄开火委托
    /// </summary>
    public event HeroFire heroFire;

    /// <summary>
    /// 英雄使用技能委托
    /// </summary>
    public event HeroSkill heroSkill;

    /// <summary>
    /// 英雄是否找到目标
    /// </summary>
    public event HeroFindMonster findMonster;

    /// <summary>
    /// 英雄雇佣兵数据
    /// </summary>
    public MercenaryData mercenaryData { get; set; }

    /// <summary>
    /// 英雄战斗数据
    /// </summary>
    public HeroFightData heroFightData { get; set; }

    /// <summary>
    /// 雇佣兵伤害飘字特效
    /// </summary>
    private Number3D damageNumber;

    /// <summary>
    /// 雇佣兵血条
    /// </summary>
    private HPBar hpBar;

    /// <summary>
    /// 英雄攻击怪物位置
    /// </summary>
    public int pos { get; set; }

    /// <summary>
    /// 英雄自带动画组件
    /// </summary>
    private Animation anim;

    /// <summary>
    /// 英雄动作枚举
    /// </summary>
    private enum EState
    {
        /// <summary>
        /// The order matters: FindMonster casts the int from findMonster straight to EState, so 0
        /// means Idle, 1 Attack and 2 Melee.
        /// </summary>
        Idle,
        Attack,
        Melee
    };

    /// <summary>
    /// 寻找目标委托
    /// </summary>
    public delegate int HeroFindMonster(IHeroPosInfo hero);

    /// <summary>
    /// 开火委托
    /// </summary>
    public delegate void HeroFire(IHeroPosInfo hero, bool normalAttack);

    /// <summary>
    /// 使用技能委托
    /// </summary>
    public delegate void HeroSkill(IHeroPosInfo hero, EHero name, float time = 0);

    /// <summary>
    /// 死亡委托
    /// </summary>
    public delegate void Mercendead();

    /// <summary>
    /// 供外部调用的技能次数
    /// </summary>
    public int GlennSKillNum;

    /// <summary>
    /// 技能放了多少次
    /// </summary>
    public int _glennSKillNum;

    /// <summary>
    /// 是否暂停
    /// </summary>
    public bool pause;

    /// <summary>
    /// 英雄动画队列
    /// </summary>
    private Queue<AnimationStruct> AnimationQueue = new Queue<AnimationStruct>();

    /// <summary>
    /// 英雄技能几率
    /// </summary>
    private float uniqueRate;

    /// <summary>
    /// 英雄特效播放位置
    /// </summary>
    private Transform effectPoint;

    /// <summary>
    /// Child z_gen; CreatShadow copies its local x every frame.
    /// </summary>
    private Transform gen;

    /// <summary>
    /// 英雄武器
    /// </summary>
    private GameObject weaponObj;
    /// <summary>
    /// Second weapon model, created only when InitData gets id 1023; otherwise it stays null.
    /// </summary>
    private GameObject weaponObj2;
    private GameObject shadow;
    /// <summary>
    /// Name given to the shadow object so Dead can find it again with FindChild.
    /// </summary>
    private string shadowName = "shadow";

    #region 动画_声明

    /// <summary>
    /// Each action has a, b and c clips; the Play* methods queue them in that order and repeat the
    /// b clip for combos and reloads.
    /// </summary>
    private AnimationStruct AS_AttackA, AS_AttackB, AS_AttackC;
    private AnimationStruct AS_MeleeA, AS_MeleeB, AS_MeleeC;
    /// <summary>
    /// Reload1 clips follow attacks or melee and Reload2 clips start from idle (see PlayRelaod);
    /// PlayAttack checks for Reload2C to decide on a lead-in.
    /// </summary>
    private AnimationStruct AS_Reload1A, AS_Reload1B, AS_Reload1C;
    private AnimationStruct AS_Reload2A, AS_Reload2B, AS_Reload2C;
    /// <summary>
    /// Filled only when the model has Skill_b; otherwise the name stays null and the length stays
    /// 0.
    /// </summary>
    private AnimationStruct AS_SkillA, AS_SkillB, AS_SkillC; 

    private AnimationStruct AS_Idle, AS_BeHit, AS_Die;

    /// <summary>
    /// Clip most recently dequeued by AnimationLoop; the Play* methods compare against it to choose
    /// lead-in and wind-down clips.
    /// </summary>
    private AnimationStruct current;

    private bool LoopSkill=false;

    /// <summary>
    /// Pending skills. SkillLoop and T_DOG_Skill raise it, and GetTargetEnemy spends one each time
    /// the queue runs dry; PlaySkill resets it to 0 for id 1023 when findMonster returns 0.
    /// </summary>
    private int skillNum;

    /// <summary>
    /// Rounds left. It starts at 0, so for a weapon with ReloadTime &gt; 0 the first Attack state
    /// reloads before the first shot.
    /// </summary>
    private int clip;

    #endregion
    #region 武器特效
    private GameObject oscarEffect;
    #endregion

    /// <summary>
    /// 初始化角色
    /// </summary>
    private void Awake()
    {
        // The model must already carry an Animation component; Number3D and HPBar are added here
        // at runtime.
        anim = transform.gameObject.GetComponent<Animation>();
        damageNumber = transform.gameObject.AddComponent<Number3D>();
        hpBar = transform.gameObject.AddComponent<HPBar>();

        // Must run before anything reads the AS_* structs, which are still all default until then.
        InitAnimation();
        // World positions are captured once here, so later movement of the hero does not update
        // them.
        bloodPoints[0] = transform.FindChild("z_tou/attackedEffect0").position;
        bloodPoints[1] = transform.FindChild("z_yao/attackedEffect1").position;
        bloodPoints[2] = transform.FindChild("z_yao/attackedEffect2").position;
        gen = transform.FindChild("z_gen");
        effectPoint=transform.FindChild("UniqueSkill");
        effectPoint.gameObject.SetActive(true);
    }

    /// <summary>
    /// 初始化雇佣兵数据
    /// </summary>
    /// <param name="id">雇佣兵Id</param>
    public void InitData(int id)
    {
        // Throws if id is missing from MercenaryDic. heroFightData is built from the same record.
        mercenaryData = PlayerData.Instance.MercenaryDic[id];
        heroFightData = new HeroFightData(mercenaryData);
        // Multiplier that CheckMood applies to the negative mood chance when the hero is hit.
        negaitiveMoodRateMutp = Globals.MDataTableManager.GetFuncPara(2001);

        mercenaryData.StatisitcsData.emotionInBattle = 0;
        //计算当前战斗表情buff
        mercenaryData.GetEmotion(ref positiveMood,ref negaitiveMood,ref positiveMoodRate,ref negaitiveMoodRate);
        // Reapplies an emotion that is still running from before the battle, so the hero starts
        // with its buff.
        if (mercenaryData.CurrentEmotionContinueTime > 0 && mercenaryData.CurrentEmotion > 0)
        {
            EmotionBuff.SetBuff(heroFightData, mercenaryData.CurrentEmotion,false);
        }

        //英雄技能几率
        uniqueRate = float.Parse(mercenaryData.UniqueSkillPara.Split('|')[0], System.Globalization.CultureInfo.InvariantCulture);
        //设置武器模型
        weaponObj = Globals.MResourceManager.CreatGameObjectAtLocal("Weapon/" + mercenaryData.weapon.ResName,
                                    transform.Find("wu_qi"), Vector3.zero, Vector3.zero);
        if (id == 1023)
        {
            weaponObj2 = Globals.MResourceManager.CreatGameObjectAtLocal("Weapon/" + mercenaryData.weapon.ResName,
                                    transform.Find("wu_qi1"), Vector3.zero, Vector3.zero);
        }
        //设置待机操作
        PlayStartIdle();
        //开始动画循环检测
        StartCoroutine(AnimationLoop());

        // Id 1020 gets no SkillLoop, so no periodic skill rolls happen for it.
        if (id != 1020)
            StartCoroutine(SkillLoop());
        //设置血条
        hpBar.HpCeiling = mercenaryData.HPCeiling;
        // With amount 0 this only pushes the current HP to the bar; the red-screen step needs a
        // negative amount.
        ChangeHp(0);

        StartCoroutine(CreatShadow());
    }

    /// <summary>
    /// 创建影子
    /// </summary>
    /// <returns></returns>
    IEnumerator CreatShadow()
    {
        // The shadow is parented to the hero and scaled to 0.01, so it moves and is destroyed with
        // the body.
        GameObject shadow = Globals.MResourceManager.CreatGameObjectAtLocal("Effects/jiangshi_yinYing", transform, Vector3.zero, Vector3.zero);
        shadow.name = shadowName;
        shadow.transform.localScale = Vector3.one * 0.01f;
        while (true)
        {
            // Follows the body's horizontal offset but pins y and z at 0, so the shadow stays on
            // the ground. It runs every frame until StopAllCoroutines.
            shadow.transform.localPosition = new Vector3(gen.localPosition.x, 0, 0);
            yield return 0;
        }
    }

    /// <summary>
    /// 初始化动画结构
    /// </summary>
    private void InitAnimation()
    {
        // Picks the 001 attack set when the model has it, otherwise 002. Melee always uses 002, so
        // on fallback attack and melee share clip names; AnimationLoop tests the attack name first
        // and handles such clips as normal attacks. Attack_002, Idle, Hit and Die must exist
        // because their lengths are read without a check.
        if (anim["Attack_001_b"] != null)
        {
            AS_AttackA.name = "Attack_001_a";
            AS_AttackA.length = anim[AS_AttackA.name].length;
            AS_AttackB.name = "Attack_001_b";
            AS_AttackB.length = anim[AS_AttackB.name].length;
            AS_AttackC.name = "Attack_001_c";
            AS_AttackC.length = anim[AS_AttackC.name].length;
        }
        else
        {
            AS_AttackA.name = "Attack_002_a";
            AS_AttackA.length = anim[AS_AttackA.name].length;
            AS_AttackB.name = "Attack_002_b";
            AS_AttackB.length = anim[AS_AttackB.name].length;
            AS_AttackC.name = "Attack_002_c";
            AS_AttackC.length = anim[AS_AttackC.name].length;
        }

        AS_MeleeA.name = "Attack_002_a";
        AS_MeleeA.length = anim[AS_MeleeA.name].length;
        AS_MeleeB.name = "Attack_002_b";
        AS_MeleeB.length = anim[AS_MeleeB.name].length;
        AS_MeleeC.name = "Attack_002_c";
        AS_MeleeC.length = anim[AS_MeleeC.name].length;
        // Reload clips are read only when Reload_001_b exists; otherwise their names stay null and
        // their lengths stay 0.
        if (anim["Reload_001_b"] != null)
        {
            AS_Reload1A.name = "Reload_001_a";
            AS_Reload1A.length = anim[AS_Reload1A.name].length;
            AS_Reload1B.name = "Reload_001_b";
            AS_Reload1B.length = anim[AS_Reload1B.name].length;
            AS_Reload1C.name = "Reload_001_c";
            AS_Reload1C.length = anim[AS_Reload1C.name].length;

            AS_Reload2A.name = "Reload_002_a";
            AS_Reload2A.length = anim[AS_Reload2A.name].length;
            AS_Reload2B.name = "Reload_002_b";
            AS_Reload2B.length = anim[AS_Reload2B.name].length;
            AS_Reload2C.name = "Reload_002_c";
            AS_Reload2C.length = anim[AS_Reload2C.name].length;
        }

        if (anim["Skill_b"] != null)
        {
            AS_SkillA.name = "Skill_a";
            AS_SkillA.length = anim[AS_SkillA.name].length;
            AS_SkillB.name = "Skill_b";
            AS_SkillB.length = anim[AS_SkillB.name].length;
            AS_SkillC.name = "Skill_c";
            AS_SkillC.length = anim[AS_SkillC.name].length;
        }
        AS_Idle.name = "Idle";
        AS_Idle.length = anim[AS_Idle.name].length;
        AS_BeHit.name = "Hit";
        AS_BeHit.length = anim[AS_BeHit.name].length;
        AS_Die.name = "Die";
        AS_Die.length = anim[AS_Die.name].length;
    }

    /// <summary>
    /// 向队列添加一个动画
    /// </summary>
    /// <param name="ani"></param>
    private void AddOneAnimation(AnimationStruct ani)
    {
        // FIFO, so clips play in the order they were added. AnimationLoop takes one per pass.
        AnimationQueue.Enqueue(ani);
    }

    /// <summary>
    /// 动画循环检测播放循环
    /// </summary>
    /// <returns></returns>
    IEnumerator AnimationLoop()
    {
        // Set when the clip being played is idle; it lets the loop skip waiting on idle so a new
        // action starts at once.
        bool Idle = false;
        float _timer = 0.0f;
        while (true)
        {
            // Any clip other than idle blocks the loop until it finishes or is stopped.
            while (anim.isPlaying && !Idle)
            {
                yield return new WaitForFixedUpdate();
            }
            if (AnimationQueue.Count > 0)
            {
                current = AnimationQueue.Dequeue();
                if (current.name == AS_Idle.name)
                {
                    Idle = true;
                }
                else
                {
                    Idle = false;
                }
                //普攻
                if (current.name == AS_AttackB.name)
                {
                    // LoopSkill is set when a normal attack B clip is dequeued and cleared when any
                    // other clip is. SkillLoop rolls for skills, and T_DOG_Skill can fire on hits,
                    // only while it is set.
                    LoopSkill = true;
                    // When the b clip is at least as long as AttackSpace, it plays and is cut at
                    // AttackSpace; e.g. a 0.8 s clip with a 0.5 s space stops after 0.5 s.
                    // Otherwise the loop waits for the gap first; e.g. a 0.3 s clip with a 1.0 s
                    // space waits 0.7 s, then plays, and the next pass waits for the clip, so
                    // shots stay about 1.0 s apart.
                    if (AS_AttackB.length >= heroFightData.AttackSpace)
                    {
                        anim.Play(current.name);
                        Fire();
                        while (_timer < heroFightData.AttackSpace)
                        {
                            // _timer counts one fixed step per WaitForFixedUpdate, so it tracks
                            // physics time. It is shared by every branch and is reset to 0 after
                            // each use.
                            _timer += Time.fixedDeltaTime;
                            yield return new WaitForFixedUpdate();
                        }
                        _timer = 0;
                        anim.Stop();
                    }
                    else
                    {
                        while (_timer < (heroFightData.AttackSpace - AS_AttackB.length))
                        {
                            _timer += Time.fixedDeltaTime;
                            yield return new WaitForFixedUpdate();
                        }
                       
                        _timer = 0;
                        anim.Play(current.name);
                        Fire();
                    }
                }
                //近战攻击
                else if (current.name == AS_MeleeB.name)
                {
                    // Melee fires at once and does not use ammo. The clip is held until
                    // MeleeAttackSpace runs out or the clip ends, whichever comes first.
                    LoopSkill = false;
                    Fire(false);
                    anim.Play(current.name);
                    while (_timer < heroFightData.MeleeAttackSpace && anim.isPlaying)
                    {
                        _timer += Time.fixedDeltaTime;
                        yield return new WaitForFixedUpdate();
                    }
                    _timer = 0;
                    anim.Stop();
                }

                //第一版OSCAR 使用_b
                else if (mercenaryData.ID == 1023 && current.name == AS_SkillB.name)
                {
                    // For id 1023 each skill b is held for AttackSpace and then stopped, the same
                    // way as a long attack clip.
                    LoopSkill = false;
                    anim.Play(current.name);
                    while (_timer < heroFightData.AttackSpace)
                    {
                        _timer += Time.fixedDeltaTime;
                        yield return new WaitForFixedUpdate();
                    }
                    _timer = 0;
                    anim.Stop();
                }
                //播放动画
                else
                {
                    // Other clips only start here; the wait at the top of the next pass keeps them
                    // from being cut off.
                    LoopSkill = false;
                    anim.Play(current.name);
                }
            }
            //没有可播放动画则获取下一个敌人
            else
            {
                // This runs on every fixed step while the queue is empty, so an idle hero polls
                // for targets and pending skills continuously.
                GetTargetEnemy();
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// 播放攻击动画
    /// </summary>
    private void PlayAttack()
    {
        // No lead-in is queued when the previous clip was already part of an attack or reload.
        // After melee b, melee c closes first; after idle or Reload2C, attack a is queued.
        if (!current.Equals(AS_Idle) && !current.Equals(AS_Reload2C) && !current.Equals(AS_MeleeB))
        {
            AddOneAnimation(AS_AttackB);
        }
        else if (current.Equals(AS_MeleeB))
        {
            AddOneAnimation(AS_MeleeC);
            AddOneAnimation(AS_AttackB);
        }
        else
        {
            AddOneAnimation(AS_AttackA);
            AddOneAnimation(AS_AttackB);
        }
        // Mood is rolled once for each attack that is queued.
        CheckMood();
    }

    /// <summary>
    /// 播放技能动画
    /// </summary>
    private void PlaySkill()
    {
        // effectTime is the delay before heroSkill fires, and skillFinalWaiteTime is the delay
        // before the effect spawns. E.g. SkillDelay 0.2, current Idle, AttackA 0.4 and SkillA 0.5
        // give effectTime 1.1 and skillFinalWaiteTime 0.9.
        mercenaryData.StatisitcsData.skillCount++;
        float effectTime=mercenaryData.mercenaryEffect.SkillDelay;
        float skillFinalWaiteTime = 0;
        //待机 近战情况下 要把a加上
        if (current.Equals(AS_MeleeB))
        {
            AddOneAnimation(AS_MeleeC);
            effectTime += AS_MeleeC.length;
            skillFinalWaiteTime += AS_MeleeC.length;
        }
        else if (current.Equals(AS_Idle))
        {
            AddOneAnimation(AS_AttackA);
            effectTime += AS_AttackA.length;
            skillFinalWaiteTime += AS_AttackA.length;
        }
        //其余情况
        effectTime += AS_SkillA.length;
        // Chained skills skip skill a and take its length back out of effectTime;
        // skillFinalWaiteTime still includes it.
        if (!current.Equals(AS_SkillB))
        {
            AddOneAnimation(AS_SkillA);
        }
        else
        {
            effectTime -= AS_SkillA.length;
        }
        skillFinalWaiteTime += AS_SkillA.length;

        //可以持续使用_b的技能情况
        if (mercenaryData.ID == 1003 || mercenaryData.ID == 1005 || mercenaryData.ID == 1016||mercenaryData.ID==1009)
        {
            // The second field of UniqueSkillPara sets how many b clips repeat; "0.2|3" queues b
            // three times.
            int combo = int.Parse(mercenaryData.UniqueSkillPara.Split('|')[1]);
            for (int i = 0; i < combo; i++)
            {
                AddOneAnimation(AS_SkillB);
            }
        }
        else if (mercenaryData.ID == 1023)
        {
            // When findMonster returns 0 (Idle), only c is queued, pending skills are cleared, and
            // no heroSkill is raised. Otherwise b is queued, and c follows only when skillNum is
            // 1, which is the last pending skill because GetTargetEnemy decrements after this
            // call. So b clips chain across pending skills.
            if (findMonster(this) == 0)
            {
                skillNum = 0;
                AddOneAnimation(AS_SkillC);
                return;
            }
            AddOneAnimation(AS_SkillB);
            if (skillNum==1)
            {
                AddOneAnimation(AS_SkillC);                
            }
            StartCoroutine(Skill(effectTime, skillFinalWaiteTime));
            return;
        }
        else
        {
            AddOneAnimation(AS_SkillB);
        }

        AddOneAnimation(AS_SkillC);

        StartCoroutine(Skill(effectTime, skillFinalWaiteTime));

    }

    /// <summary>
    /// 播放换弹动画
    /// </summary>
    private void PlayRelaod()
    {
        //换弹音效
        if (mercenaryData.weapon.WeaponType == WeaponData.EWeaponType.ChonFeng || mercenaryData.weapon.WeaponType == WeaponData.EWeaponType.JuJi
            || mercenaryData.weapon.WeaponType == WeaponData.EWeaponType.ShouQiang)
        {
            // The reload sound is chosen by weapon type; other types play no sound.
            Globals.MSoundManager.PlaySound("SoundReload");
        }
        else if (mercenaryData.weapon.WeaponType == WeaponData.EWeaponType.XianDan)
        {
            Globals.MSoundManager.PlaySound("SoundShotGunAfterAttack");
        }
        //近战
        if (current.Equals(AS_MeleeB))
        {
            // After melee, melee c closes first, then the Reload1 set runs. ReloadTime sets the b
            // repeats; e.g. 3 gives a, b, b, b, c.
            AddOneAnimation(AS_MeleeC);
            AddOneAnimation(AS_Reload1A);
            for (int i = 0; i < mercenaryData.weapon.ReloadTime; i++)
            {
                AddOneAnimation(AS_Reload1B);
            }
            AddOneAnimation(AS_Reload1C);       
        }
        //待机
        else if (current.Equals(AS_Idle))
        {
            // Only an idle start uses the Reload2 set. Its last clip makes the next PlayAttack or
            // PlayIdle behave as if coming from idle.
            AddOneAnimation(AS_Reload2A);
            for (int i = 0; i < mercenaryData.weapon.ReloadTime; i++)
            {
                AddOneAnimation(AS_Reload2B);
            }
            AddOneAnimation(AS_Reload2C);
        }
        //其余情况
        else
        {
            AddOneAnimation(AS_Reload1A);
            for (int i = 0; i < mercenaryData.weapon.ReloadTime; i++)
            {
                AddOneAnimation(AS_Reload1B);
            }
            AddOneAnimation(AS_Reload1C);

        }
    }

    /// <summary>
    /// 播放近战动画
    /// </summary>
    private void PlayMelee()
    {
        // Right after melee b or a hit, the lead-in is skipped and melee b repeats.
        if (current.Equals(AS_MeleeB) || current.Equals(AS_BeHit))
        {
            AddOneAnimation(AS_MeleeB);
        }
        else
        {
            AddOneAnimation(AS_MeleeA);
            AddOneAnimation(AS_MeleeB);
        }
    }

    /// <summary>
    /// 播放初始时的待机动画
    /// </summary>
    private void PlayStartIdle()
    {
        AnimationQueue.Enqueue(AS_Idle);
    }

    /// <summary>
    /// 待机动画置为队列状态
    /// </summary>
    private void PlayIdle()
    {
        //换弹和第一枪都设置为idle
        if (current.name == AS_Reload2C.name)
        {
            // Reload2C needs no wind-down, so idle is queued directly.
            AnimationQueue.Enqueue(AS_Idle);
        }
        else if (current.name != AS_Idle.name)
        {
            // Attack c starts immediately instead of being queued. current is not idle, so the
            // next pass of AnimationLoop waits for it before dequeuing idle. If current is already
            // idle, nothing is queued and GetTargetEnemy runs again on the next step.
            anim.Play(AS_AttackC.name);
            AnimationQueue.Enqueue(AS_Idle);
        }
    }

    /// <summary>
    /// 受击动画
    /// </summary>
    private void PlayBeHit()
    {
        // A hit cancels any action except a skill. Queued reloads and attacks are dropped and only
        // the hit clip remains.
        if (!current.Equals(AS_SkillA) && !current.Equals(AS_SkillB) && !current.Equals(AS_SkillC))
        {
            AnimationQueue.Clear();
            anim.Stop();
            AnimationQueue.Enqueue(AS_BeHit);
        }
    }

    /// <summary>
    /// 播放死亡动作
    /// </summary>
    private void PlayDie()
    {
        AnimationQueue.Clear();
        StopAllCoroutines();
        anim.Stop();
        anim.Play(AS_Die.name);
    }

    /// <summary>
    /// 开火
    /// </summary>
    /// <param name="normalAttak">普通攻击</param>
    private void Fire(bool normalAttak=true)
    {
        // Runs as a coroutine so the shot lands after the weapon delay without holding up
        // AnimationLoop.
        StartCoroutine(StartFire(normalAttak));
    }

    /// <summary>
    /// 延迟等待开火时间
    /// </summary>
    /// <returns></returns>
    IEnumerator StartFire(bool normalAttak=true)
    {
        //设置开火时间
        if (normalAttak)
        {
            yield return new WaitForSeconds(mercenaryData.mercenaryEffect.Attack2Fire);
        }
        else
        {
            yield return new WaitForSeconds(mercenaryData.mercenaryEffect.Melee2Fire);
        }
        //连放攻击
        if (mercenaryData.weapon.WeaponAttackType == WeaponData.EWeaponAttackType.ChonFeng2)
        {
            if (normalAttak)
            {
                // Each MutipAttackTime entry waits in turn and then fires once, so the delays add
                // up; e.g. [0.1, 0.1, 0.1] gives three shots 0.1 s apart and uses three rounds.
                for (int i = 0; i < mercenaryData.MutipAttackTime.Length; i++)
                {
                    yield return new WaitForSeconds(mercenaryData.MutipAttackTime[i]);
                    heroFire(this, normalAttak);
                    if (mercenaryData.weapon.FireEffect != string.Empty)
                    {
                        MGameObject MFireEffect = Globals.MResourceManager.PoolCreateGameObject(mercenaryData.weapon.FireEffect, GetFirePos());
                        Globals.MResourceManager.PoolDeleteGameObject(MFireEffect, 1);
                    }
                    clip--;
                }
            }
            else
            {
               heroFire(this, normalAttak);
            }
        }
        //标准攻击
        else
        {
            // A standard attack fires once; only normal attacks spend a round and spawn the muzzle
            // effect.
            heroFire(this, normalAttak);
            if (normalAttak)
            {
                clip--;
                if (mercenaryData.weapon.FireEffect != string.Empty)
                {
                    MGameObject MFireEffect = Globals.MResourceManager.PoolCreateGameObject
                                            (mercenaryData.weapon.FireEffect, GetFirePos());
                    if (mercenaryData.weapon.WeaponAttackType == WeaponData.EWeaponAttackType.LiuDan)
                    {
                        // LiuDan effects copy the local rotation of the fire point's parent.
                        MFireEffect.obj.transform.localEulerAngles = transform.FindChild(mercenaryData.weapon.FireEffectPoint).parent.localEulerAngles; 
                    }
                    Globals.MResourceManager.PoolDeleteGameObject(MFireEffect, 1);
                }
            }
        }
    }

    /// <summary>
    /// 每秒检测一次技能触发 格伦轮回的技能次数加一
    /// </summary>
    /// <returns></returns>
    IEnumerator SkillLoop()
    {
        // _time grows only while rolling is allowed, so pauses and non-attack periods do not count
        // toward the one-second interval. Id 1009 is excluded here and rolls on hits instead.
        float _lastTime = 0f;
        float _time = 0f;
        while (true)
        {
            while (!pause && LoopSkill && mercenaryData.ID!=1009)
            {
                //检测技能的时间间隔
                while(_time - _lastTime < 1)
                {
                    _time += Time.fixedDeltaTime;
                    yield return new WaitForFixedUpdate();
                }
                _lastTime = _time;
                
                // With uniqueRate 0.2, about one roll in five succeeds.
                if (RandUniqueSkill())
                {                    
                    Globals.MSoundManager.PlaySound("SoundSkill");
                    MGameObject mobj=Globals.MResourceManager.PoolCreateGameObjectLoacl
                        ("Effects/T_teji_chufa", transform, Vector3.zero, Vector3.zero);
                    Globals.MResourceManager.PoolDeleteGameObject(mobj, 2);
                    if (mercenaryData.ID == 1023)
                    {
                        // Id 1023 gets the third UniqueSkillPara field divided by 2 as an integer:
                        // "0.2|3|5" adds 2, and a value of 1 adds 0.
                        skillNum += int.Parse(mercenaryData.UniqueSkillPara.Split('|')[2]) / 2;
                    }
                    else 
                    { 
                        if (mercenaryData.ID == 1008)
                        {
                            // For id 1008 the check comes before the increment, so GlennSKillNum
                            // successes raise GlennShow. The next success ends this coroutine, and
                            // no further rolls happen for the hero.
                            if (_glennSKillNum == GlennSKillNum)
                            {
                                yield break;
                            }
                            if (GlennShow!=null)
                            {
                                GlennShow();
                            }
                            _glennSKillNum++;
                        }
                        skillNum++;
                    }
                }
                yield return new WaitForFixedUpdate();
            }            
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// T_DOG英雄受击时触发技能
    /// </summary>
    private void T_DOG_Skill()
    {
        // Called from AttackByZombie for id 1009 while LoopSkill is set, so each hit during normal
        // attacks is one roll.
        if (RandUniqueSkill())
        {
            MGameObject mobj=Globals.MResourceManager.PoolCreateGameObjectLoacl
                ("Effects/T_teji_chufa", transform, Vector3.zero, Vector3.zero);
            Globals.MResourceManager.PoolDeleteGameObject(mobj, 2);
            skillNum++;
        }
    }

    /// <summary>
    /// 根据技能几率选择使用技能
    /// </summary>
    /// <returns></returns>
    private bool RandUniqueSkill()
    {
        // A rate of 0 or below never succeeds.
        if (Random.Range(0.0f, 1.0f) < uniqueRate)
        {
            return true;
        }
        return false;   
    }

    /// <summary>
    /// 英雄使用技能
    /// </summary>
    /// <param name="watieTime">_a待机和近战的时间</param>
    /// <returns></returns>
    IEnumerator Skill(float watieTime,float skillWaiteTime)
    {
        // The mercenary ID is cast to EHero. The effect coroutine runs alongside with its own
        // delay, and heroSkill fires after watieTime.
        EHero hero = (EHero)mercenaryData.ID;
        StartCoroutine(SkillEffect(skillWaiteTime));
        yield return new WaitForSeconds(watieTime);
        
        //roli群秒技能单独处理
        if (hero == EHero.Rick || hero == EHero.Lori)
        {
            // Fires once per combo, spaced by the b clip; combo 3 with a 0.4 s b fires at 0, 0.4
            // and 0.8 s after the wait.
            int combo = int.Parse(mercenaryData.UniqueSkillPara.Split('|')[1]);
            
            while (combo > 0)
            {              
                heroSkill(this, hero);
                combo--;
                yield return new WaitForSeconds(AS_SkillB.length);
            }
        }
        //群秒持续时间大于一击就一次性释放
        else if (hero == EHero.Beth||hero==EHero.T_Dog)
        {
            // Raised once with the whole duration instead; e.g. a 0.4 s b clip with combo 3 passes
            // 1.2.
            float time= AS_SkillB.length*int.Parse(mercenaryData.UniqueSkillPara.Split('|')[1]);
            heroSkill(this, hero, time);
        }
        else
        {
            heroSkill(this, hero);
        }
    }

    /// <summary>
    /// 英雄技能特效
    /// </summary>
    /// <param name="skillDelay"></param>
    /// <returns></returns>
    IEnumerator SkillEffect(float skillDelay=0)
    {
        yield return new WaitForSeconds(skillDelay);
        EHero hero = (EHero)mercenaryData.ID;
        float skillTime=0;
        if (hero == EHero.Beth ||hero==EHero.T_Dog)
        {     
            // The effect lasts c plus b times combo for these heroes. Others get a + b + c, using
            // one b whatever the combo.
            skillTime=AS_SkillC.length+AS_SkillB.length*int.Parse(mercenaryData.UniqueSkillPara.Split('|')[1]);
        }
        else
        {
            skillTime=AS_SkillA.length + AS_SkillC.length+ AS_SkillB.length;
        }

        ShowSkillEffect(skillTime);
    }
    /// <summary>
    /// Every spawned skill or buff effect is recorded so RemoveBuffEffect and Dead can hide it.
    /// Entries are only added in this class.
    /// </summary>
    List<MGameObject> buffEffects = new List<MGameObject>();
    public void ShowSkillEffect()
    {}

    public void ShowSkillEffect(float skillTime)
    {
        // Nothing spawns when UniqueSkillEffect is empty. The effect sits on effectPoint and is
        // removed after skillTime.
        if (mercenaryData.UniqueSkillEffect != string.Empty)
        {

            MGameObject mobj=Globals.MResourceManager.PoolCreateGameObjectLoacl
                (mercenaryData.UniqueSkillEffect, effectPoint, Vector3.zero, Vector3.zero);
            buffEffects.Add(mobj);
            Globals.MResourceManager.PoolDeleteGameObject(mobj, skillTime);
        }
    }

    public void ShowSkillEffect(string name)
    {
        MGameObject mobj=Globals.MResourceManager.PoolCreateGameObjectLoacl(name, effectPoint, Vector3.zero, Vector3.zero);
        buffEffects.Add(mobj);
        // Effects spawned by name get a fixed removal delay of 7.
        Globals.MResourceManager.PoolDeleteGameObject(mobj, 7);
    }

    public void AddBuffEffect(string name,float time)
    {
        Globals.MSoundManager.PlaySound("SoundBuff");
        MGameObject mobj = Globals.MResourceManager.PoolCreateGameObjectLoacl(name, effectPoint, Vector3.zero, Vector3.zero);
        buffEffects.Add(mobj);
        // Plays the buff sound; the effect's removal delay is the buff time passed in.
        Globals.MResourceManager.PoolDeleteGameObject(mobj, time);
    }

    public void RemoveBuffEffect(string name)
    {
        foreach (var item in buffEffects)
        {
            // Matches on the path stored on each pooled object. Every match is hidden, not just
            // the newest.
            if (name==item.path)
            {
                if (item.obj!=null)
                {
                    item.obj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 寻找并设置英雄追踪的敌人
    /// </summary>
    void GetTargetEnemy()
    {
        // A pending skill takes priority over target lookup. skillNum is decremented after
        // PlaySkill, so PlaySkill sees a count that includes the current skill.
        if (skillNum > 0)
        {
            PlaySkill();
            skillNum--;
            return;
        }
        FindMonster();
        switch (currentState)
        {
            case EState.Idle: PlayIdle(); break;
            case EState.Attack:
                //需要换弹的武器 弹药为0则必须换弹
                if (mercenaryData.weapon.ReloadTime > 0 && clip<=0)
                {
                    PlayRelaod();
                    clip = mercenaryData.weapon.Cartridge;
                    return;
                }
                
                PlayAttack();
                break;
            case EState.Melee: PlayMelee(); break;
        }
    }

    /// <summary>
    /// 英雄受怪物攻击
    /// </summary>
    /// <param name="value">伤害值</param>
    /// <param name="isHeavy">是否是暴击</param>
    public void AttackByZombie(int value,bool isHeavy,string beHitEffect)
    {
        // Each hit rolls mood with the negative chance multiplied by negaitiveMoodRateMutp.
        CheckMood(true);
        if(mercenaryData.ID==1009&&LoopSkill)
        {
           // This roll comes before the dodge check, so dodged hits can still trigger the skill.
           T_DOG_Skill();
        }
        // A dodge skips damage, effects and the number; with DodgeRate 0.1 about one hit in ten is
        // ignored.
        if (Random.Range(0.0f, 1.0f) < mercenaryData.DodgeRate)
        {
            return;
        }
        // Dao and Bang weapons keep the isHeavy passed in. Other weapons are hit heavily during
        // reload a or b, which also empties the clip so the next Attack state reloads again. They
        // are also hit heavily during attack a or b.
        if (mercenaryData.weapon.WeaponType == WeaponData.EWeaponType.Dao ||
              mercenaryData.weapon.WeaponType == WeaponData.EWeaponType.Bang)
        { }
        else if (current.Equals(AS_Reload1B) || current.Equals(AS_Reload2B) ||
                 current.Equals(AS_Reload2A) || current.Equals(AS_Reload1A))
        { clip = 0;isHeavy = true;  }
        else if (current.Equals(AS_AttackA) || current.Equals(AS_AttackB))
        { isHeavy = true; }  

        ChangeHp(-value);
        if (isHeavy)
        {
            // Only heavy hits interrupt the current action and show a critical number.
            PlayBeHit();
            PlayDamageEffect(beHitEffect);
            damageNumber.Creat3DLabel(-value, EAttackType.Critical, true);
        }
        else
        {
            PlayDamageEffect(beHitEffect);
            damageNumber.Creat3DLabel(-value, EAttackType.Normal, true);
        }

    }

    /// <summary>
    /// 播放被怪物攻击时的掉血特效
    /// </summary>
    /// <param name="name">特效名称</param>
    private void PlayDamageEffect(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        //叠加特效_血滴
        MGameObject mobj = Globals.MResourceManager.PoolCreateGameObject(name , GetBloodPoint());
        StartCoroutine(DestoryMGameObject(mobj,1));
    }

    /// <summary>
    /// 改变英雄血量
    /// </summary>
    /// <param name="amount">增减的数值</param>
    private void ChangeHp(int amount)
    {
        // On a lethal hit with guidance branch 35 recorded as false, the battle pauses, guidance
        // starts, and the method returns without applying damage, so the hero survives this hit. A
        // missing key or a true value falls through.
        if (mercenaryData.HP <= -amount)
        {
            bool b = false;
            if(PlayerData.Instance.Guidance.BranchRecord.TryGetValue(35,out b))
            {
                if (!b)
                {
                    BattleManager.Instance.PauseBattle(true);
                    Globals.MGuidanceManager.TargeObj = gameObject;
                    Globals.MGuidanceManager.BranchGuidance(35,0);
                    return;
                }
            }
        }

        // Once HP is at or below 0, further changes are ignored, so Dead runs at most once from
        // here.
        if (mercenaryData.HP <= 0) return;
        mercenaryData.HP += amount;
        hpBar.Hp = mercenaryData.HP;

        // HP fraction for the red screen; e.g. 30 of 120 gives 0.25. Healing skips the red screen.
        float temp = 1.0f * mercenaryData.HP / mercenaryData.HPCeiling;
        if (amount < 0 && Globals.MUIManager.GetUI<UI_Fight>() != null)
        {
            Globals.MUIManager.GetUI<UI_Fight>().ShowRedScreen(temp, mercenaryData.ID);
        }

        // HP can go below 0; e.g. 10 HP taking 25 ends at -15.
        if (mercenaryData.HP <= 0)
        {
           Dead();
        }
    }

    /// <summary>
    /// 英雄死亡
    /// </summary>
    private void Dead()
    {
        // The Shape value selects the death sound.
        if (mercenaryData.mercenaryEffect.Shape == 1)
        {
            Globals.MSoundManager.PlaySound("SoundMaleDie");
        }
        else if (mercenaryData.mercenaryEffect.Shape == 0)
        {
            Globals.MSoundManager.PlaySound("SoundFemaleDie");
        }
        else
        {
            Globals.MSoundManager.PlaySound("SoundChildrenDie");
        }
        if (oscarEffect!=null)
        {
            // Detached effects are not destroyed with the body.
            oscarEffect.transform.parent = null;
        }
        foreach (var item in buffEffects)
        {
            if (item!=null&&item.obj!=null)
            {
                 item.obj.transform.parent = null;
                 item.obj.SetActive(false);
            }
        }
        tag = "Untagged";

        // Raised before the coroutines stop. heroDead needs a subscriber because it is invoked
        // directly.
        heroDead();
        // The shadow is hidden because the coroutine that moves it stops on the next line.
        transform.FindChild(shadowName).gameObject.SetActive(false);
        // Stops AnimationLoop, SkillLoop, the shadow follow, and any pending shots or skills.
        StopAllCoroutines();
        // Unity cannot start a coroutine on an inactive object, so an inactive hero is left
        // without the death animation and fade.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        StartCoroutine(DestroyBody(AS_Die.length + 0.1f));
    }

    /// <summary>
    /// 延迟等待死亡动作播放之后销毁英雄模型
    /// </summary>
    /// <returns></returns>
    IEnumerator DestroyBody(float time)
    {

        // Clears leftover clips and waits one frame before the die clip plays.
        AnimationQueue.Clear();
        anim.Stop();
        yield return 0;
        //播放匍匐
        anim.Play(AS_Die.name);
        //等待匍匐播放完成后开始渐隐
        yield return new WaitForSeconds(time);
        Renderer[] colored = this.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer item in colored)
        {
            Tweener twn;
            // Accessing material gives each renderer its own copy to fade. Shaders without _Color
            // fade _TintColor instead, over 0.5 s.
            if (item.material.HasProperty("_Color"))
            {
                twn = item.material.DOFade(0, 0.5f);
            }
            else
            {
                twn = item.material.DOFade(0,"_TintColor", 0.5f);
            }
            Globals.MUIManager.AddTweener(twn);twn.Play();
        }
        // One second after the fade starts, the body is hidden and destroyed; the whole sequence
        // takes about the die length + 1.1 s.
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 延迟回收特效
    /// </summary>
    /// <param name="mobj">mobj</param>
    /// <param name="time">时间</param>
    /// <returns></returns>
    IEnumerator DestoryMGameObject(MGameObject mobj, float time)
    {
        yield return new WaitForSeconds(time);
        // Only effects that are still active go back to the pool.
        if (mobj.obj.activeInHierarchy)
        {
         
            Globals.MResourceManager.PoolDeleteGameObject(mobj, 0f);
        }
    }

    /// <summary>
    /// 受击特效点位置
    /// </summary>
    private Vector3[] bloodPoints = new Vector3[3];

    /// <summary>
    /// 获取受击特效点位置
    /// </summary>
    /// <returns></returns>
    private Vector3 GetBloodPoint()
    {
        // The int overload excludes the upper bound, so the index is 0, 1 or 2.
        return bloodPoints[Random.Range(0, bloodPoints.Length)];
    }

    /// <summary>
    /// 显示隐藏奥斯卡的武器特效
    /// </summary>
    /// <param name="show"></param>
    public void ShowOscarEffect(bool show)
    {
        if (show)
        {
            if (oscarEffect == null)
            {
                // The path comes from the first '|' field of MercenaryEffectConfig entry 1020. The
                // effect is created once and kept while shown.
                string effectPath = Globals
                    .MDataTableManager.GetConfig<MercenaryEffectConfig>()._dictMercenaryEffectObject[1020].UniqueSkillEffectExtra;
                oscarEffect = Globals.MResourceManager.CreatGameObjectAtLocal(effectPath.Split('|')[0], transform, Vector3.zero, Vector3.zero);
            }
        }
        else
        {
            if (oscarEffect != null)
            {
                // After Destroy, Unity's == reports the field as null, so the next show creates a
                // new effect.
                Destroy(oscarEffect);
            }
        }
    }

    #region 英雄攻击目标

    //目标怪物类型
    private EState currentState;

    /// <summary>
    /// 外部设置英雄攻击目标怪物类型
    /// </summary>
    private void FindMonster()
    {
        // findMonster is asked again each time the queue runs dry, so the state can change between
        // actions.
        currentState = (EState)findMonster(this);
    }

    /// <summary>
    /// 获取开火点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetFirePos(bool second=false)
    {
        if (second)
        {
            // The first child of the weapon model is used as the muzzle; without one, the model's
            // FireEffectPoint child is used, moved 0.1 left for the second weapon.
            if (weaponObj2.transform.childCount>0)
            {
               return weaponObj2.transform.GetChild(0).position;
            }
            else
            {
                return transform.FindChild(mercenaryData.weapon.FireEffectPoint).position + new Vector3(-0.1f, 0, 0);

            }
        }
        if (weaponObj.transform.childCount>0)
        {
        return weaponObj.transform.GetChild(0).position;
        }
        else
        {
            return transform.FindChild(mercenaryData.weapon.FireEffectPoint).position;
        }
    }

    public Vector3 GetSkillFirePos()
    {
        EHero hero = heroFightData.Hero;

        // Carol's skills come from the child "youtong"; every other hero uses the weapon fire
        // point.
        if (hero == EHero.Carol)
        {
            return transform.FindChild("youtong").position;
        }
        else
        {
            return GetFirePos();
        }
    } 

    #endregion

    #region 英雄表情

    /// <summary>
    /// Emotion ids and their per-roll chances for the current emotion, refreshed through GetEmotion
    /// after each change.
    /// </summary>
    private int positiveMood;
    private int negaitiveMood;
    private float positiveMoodRate;
    private float negaitiveMoodRate;
    private float negaitiveMoodRateMutp;

    /// <summary>
    /// 检测表情触发
    /// </summary>
    private void CheckMood(bool beAttack=false)
    {
        // The positive roll comes first and the negative roll second, so both can succeed in one
        // call and the negative one wins. The old buff is removed before the new one is set, so
        // buffs never stack. The duration is 60 times the configured Last value.
        if (Random.Range(0.0f, 1.0f) < positiveMoodRate)
        {
            Globals.MSoundManager.PlaySound("SoundPostiveEmotion");
            if (mercenaryData.CurrentEmotion > 0)
            {
                EmotionBuff.RomveBuff(heroFightData, mercenaryData.CurrentEmotion);
            }
            mercenaryData.CurrentEmotion = positiveMood;
            mercenaryData.CurrentEmotionStartTime = Globals.MTimeManager.ServerLongTimeNow();
            mercenaryData.CurrentEmotionContinueTime = 60 * RandomHelper.FormatDropAmount(Globals.MDataTableManager.GetConfig<EmotionConfig>().GetConfigElementByID(positiveMood).Last);
            heroFightData.EmotionID = mercenaryData.CurrentEmotion;
            heroFightData.EmotionStartTime = mercenaryData.CurrentEmotionStartTime;
            heroFightData.EmotionKeepTime = mercenaryData.CurrentEmotionContinueTime;
            EmotionBuff.SetBuff(heroFightData, positiveMood,true);
            mercenaryData.GetEmotion(ref positiveMood, ref negaitiveMood, ref positiveMoodRate, ref negaitiveMoodRate);
            CreatEmotion(mercenaryData.CurrentEmotion);
        }
        float tempNegaitiveMoodRate = negaitiveMoodRate;
        if (beAttack)
        {
            // E.g. a 0.05 base with multiplier 2 gives 0.1 when hit.
            tempNegaitiveMoodRate = negaitiveMoodRate * negaitiveMoodRateMutp;
        }

        if (Random.Range(0.0f, 1.0f) < tempNegaitiveMoodRate)
        {
            Globals.MSoundManager.PlaySound("SoundNegativeEmotion");

            if (mercenaryData.CurrentEmotion > 0)
            {
                EmotionBuff.RomveBuff(heroFightData, mercenaryData.CurrentEmotion);
            }
            mercenaryData.CurrentEmotion = negaitiveMood;
            mercenaryData.CurrentEmotionStartTime = Globals.MTimeManager.ServerLongTimeNow();
            mercenaryData.CurrentEmotionContinueTime = 60 * RandomHelper.FormatDropAmount(Globals.MDataTableManager.GetConfig<EmotionConfig>().GetConfigElementByID(negaitiveMood).Last);
            heroFightData.EmotionID = mercenaryData.CurrentEmotion;
            heroFightData.EmotionStartTime = mercenaryData.CurrentEmotionStartTime;
            heroFightData.EmotionKeepTime = mercenaryData.CurrentEmotionContinueTime;
            EmotionBuff.SetBuff(heroFightData, negaitiveMood, true);
            CreatEmotion(mercenaryData.CurrentEmotion);
            mercenaryData.GetEmotion(ref positiveMood, ref negaitiveMood, ref positiveMoodRate, ref negaitiveMoodRate);
        }

    }

    /// <summary>
    /// 创建英雄表情
    /// </summary>
    /// <param name="id"></param>
    private void CreatEmotion(int id)
    {
        // The first time an emotion appears, CreatEmotionAc shows it and the id is added to
        // ActivedEmontion; later appearances use CreatEmotion.
        mercenaryData.StatisitcsData.emotionInBattle++;
        string icon = Globals.MDataTableManager.GetConfig<EmotionConfig>().GetConfigElementByID(id).Icon;
        if (mercenaryData.ActivedEmontion.Contains(mercenaryData.CurrentEmotion))
        {
            hpBar.CreatEmotion(icon);
        }       
        else
        {
            hpBar.CreatEmotionAc(icon);
            mercenaryData.ActivedEmontion.Add(mercenaryData.CurrentEmotion);
        }
    }
    #endregion

}
