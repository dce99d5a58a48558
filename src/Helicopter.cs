/*
 * Runs a player-called helicopter gunship as a state machine driven by fuel. It waits at the
 * airport, flies in, hovers, fires either by press-and-hold or automatically, and flies back,
 * after which StartState checks whether there is enough fuel for another call. Start loads stats
 * from the data tables, builds the model, hooks up the UI buttons and starts two loops: WaiteClick
 * and CheckPress, which restart each other for manual firing, and UpdatePlaneOil, which drains
 * fuel and forces returns. ChangeState alone sets the fuel rate and the call-button display. Each
 * shot goes through Fire, which spends ammo, looks for a monster along the aim and resolves the
 * damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Helicopter : MonoBehaviour
{
	/// <summary>
	/// Used as a z depth: Start subtracts the camera z from it to get dis, the depth at which mouse
	/// rays are intersected when aiming.
	/// </summary>
	private float midLineX=4.485f;
	/// <summary>
	/// Height of the aiming line. Mouse aim points are projected from the gun down to this y to get
	/// an x position in 0..15.
	/// </summary>
	private float midLineY=-1.706f;
	public int MaxLv=10;
	public int MinAutoLevel=1;
	/// <summary>
	/// GetAnageZ and Fire overwrite this with GunUD's position, so GetRX uses whichever of them ran
	/// last.
	/// </summary>
	private Vector3 gunOrigin=new Vector3(-4.58f,4.33f,4.485f);
	private float dis;
	private int AverageAmount=1;
	private Vector3 panelPoint;
	private float val_criticalC=1f;
	private float critlcalRate;
	private float val_hitC=1f;
	private float val_headshotC1=1f;
	private float val_headshotC2=1f;
	/// <summary>
	/// Seconds between shots. The firing loops compare elapsed time against multiples of it.
	/// </summary>
	private float atkSpace = 1f; //attack interval
	//__________________________________________________
	public float PlaneFuel; //飞机油量
	public float StartPlaneFuel; //开始时飞机油量
	int Level;
	public float ReadyTime;
	public uint FuelTank; //油箱总量
	public int Attack;
	public int Hit;
	public int Critical;
	public int HeadShot;
	public readonly int ReformItem=0;
	public float Penetration;
	private float rangeX=0.3f;
	public float AtkSpd;
	public int AmmoConsume;
	public float ConsumeFuel_Fly;
	public float ConsumeFuel_Hang;
	public float ConsumeFuel_Attack;

	public bool pause = false;
	/// <summary>
	/// Slope and intercept of y = k*z + b through ZombieLine1 and ZombieLine7 in the yz plane,
	/// giving the ground height at any depth in the zombie band.
	/// </summary>
	float k,b; //zombie line2 with yoz
	float rot_x;
	/// <summary>
	/// Spin-up target for rot_x, which grows by 10 per second, so spinning up from rest takes about
	/// one second.
	/// </summary>
	float maxRotation = 10f;
	float TrailSpeed = 15f;
	/// <summary>
	/// True when the plane last left from the airport, so callCount grows only for calls from the
	/// ground and not for recalls during a return.
	/// </summary>
	bool fromGround = true;
	EHelicopterState HelicopterState;
	
	bool ATUO_ATTACK=false;

	private enum EHelicopterState
	{
		CantCall,
		Waite,//等待
		Coming,//射出
		Floating,//停留
		PreAttack,//攻击前摇
		Attacking,//攻击中
		AutoAttacking,//自动击中
		AttackLater,//攻击后摇
		Going,//返航
		LackGoing,//缺油返航
	}
	Coroutine routineAuto=null;
	public int callCount=0;

	// Use this for initialization
	void Start () {
		dis=midLineX-Camera.main.transform.position.z;
		k = (NormalStageData.ZombieLine1.y - NormalStageData.ZombieLine7.y) / (NormalStageData.ZombieLine1.z - NormalStageData.ZombieLine7.z);
		b = NormalStageData.ZombieLine1.y - k * NormalStageData.ZombieLine1.z;
		StartCoroutine(WaiteClick(Vector3.zero));

		//__________________________
		val_criticalC=Globals.MDataTableManager.GetFuncPara(2);
		val_hitC=Globals.MDataTableManager.GetFuncPara(3);
		val_headshotC1=Globals.MDataTableManager.GetFuncPara(5);
		val_headshotC2=Globals.MDataTableManager.GetFuncPara(6);
		MaxLv=Globals.MDataTableManager.GetFuncParaInt(1811);
		MinAutoLevel=Globals.MDataTableManager.GetFuncParaInt(1817);
		ConsumeFuel_Attack=Globals.MDataTableManager.GetFuncParaInt(1804);
		ConsumeFuel_Hang=Globals.MDataTableManager.GetFuncParaInt(1816);
		ConsumeFuel_Fly=Globals.MDataTableManager.GetFuncParaInt(1803);
		AmmoConsume=Globals.MDataTableManager.GetFuncParaInt(1812);
		AtkSpd=Globals.MDataTableManager.GetFuncPara(1805)*val_hitC;
		Penetration=Globals.MDataTableManager.GetFuncPara(1809);

		// With AtkSpd 4, shots are 0.25 s apart.
		atkSpace = 1f/ AtkSpd; //攻击間隔
		AverageAmount=Globals.MDataTableManager.GetFuncParaInt(2303);
		// The level of the plane list's second entry selects both the stat set below and the
		// config row.
		Level=PlayerData.Instance.AirportData.Planes[1].Level;
		// Below MaxLv one set of hit, critical and headshot ids is used; at or above it, a
		// separate set.
		if(Level<MaxLv)
		{
			Hit=Globals.MDataTableManager.GetFuncParaInt(1806);
			Critical=Globals.MDataTableManager.GetFuncParaInt(1807);
			HeadShot=Globals.MDataTableManager.GetFuncParaInt(1808);
		}else
		{
			Hit=Globals.MDataTableManager.GetFuncParaInt(1813);
			Critical=Globals.MDataTableManager.GetFuncParaInt(1814);
			HeadShot=Globals.MDataTableManager.GetFuncParaInt(1815);
		}

		ArmedHelicopterConfig.ArmedHelicopterObject temp0=Globals.MDataTableManager.GetConfig<ArmedHelicopterConfig>().GetConfigElementByID(Level);
		ReadyTime=temp0.ReadyTime;
		FuelTank=(uint)temp0.MaxOil;
		ReadyTime=temp0.ReadyTime;
		Attack=temp0.Atk;

		// Width of the band of a 0..1 roll that HitMonster gives to criticals, placed just above
		// the headshot band.
		critlcalRate=Critical*val_criticalC;
		
		// Order matters. SetPlaneOil needs FuelTank from the config, and AddPlaneRes must assign
		// UIFight before StartState, whose ChangeState updates the call button.
		SetPlaneOil();
		AddPlaneRes();
		StartState();
		// Tags the fuel fraction needed for a round trip. With ReadyTime 5, a fly cost of 2 per
		// second and a tank of 100, the tag sits at 0.2.
		UIFight.UISetHeliTag(2f*ReadyTime*ConsumeFuel_Fly/FuelTank);
		UIFight.UIUpdateOilVal(PlaneFuel/FuelTank);
		StartCoroutine(UpdatePlaneOil());
	}

	/// <summary>
	/// Handles one press after WaiteClick sees a button-down. The press must be held 0.2 s within
	/// 20 pixels of its start. The gun then spins up while the pointer stays within 70 pixels, and
	/// once rot_x passes maxRotation the gun fires until release, a state change or empty ammo.
	/// WaiteClick is restarted at the end either way.
	/// </summary>
	IEnumerator CheckPress()
	{
		bool yes=false;
		Vector3 temp=Input.mousePosition;//上一次鼠标位置
		Vector3 startPos=Input.mousePosition;

		rot_x = 0f;
		// rot_x was just reset, so the factor is 1. Applying z per second over the roughly
		// one-second spin-up turns GunUD by about the mouse-based angle.
		float z=maxRotation / (maxRotation - rot_x) *GetAnageZ(-100)/1f;
		float time=0f;
		bool startMove=true;

		while(Input.GetMouseButton(0))
		{
			// Holds while paused or not hovering, leaving this wait if the button is released.
			while(pause || HelicopterState!=EHelicopterState.Floating)
			{
				if(!Input.GetMouseButton(0))
					break;
				yield return null;
			}
			// time is never reset, so the 0.2 s hold check runs only on the first pass.
			while(time<0.2f)
			{
				time+=Time.unscaledDeltaTime;
				yield return null;
				
				if((Input.mousePosition-startPos).sqrMagnitude>400f)
				{
					UIFight.HidePointer();
					break;
				}
			}
			// time is still under 0.2 here only when the pointer moved too far during the hold
			// check.
			if(time<0.2f)
				break;
			yield return null;
			
			// An auto attack that has taken over the gun ends the manual press.
			if(HelicopterState==EHelicopterState.AutoAttacking)
			{
				break;
			}else if(startMove)
			{
				startMove=false;
				UIFight.ShowPointer(startPos);
				UIFight.PointerAnimation(true);
			}
			// GunRotation turns rot_x degrees each frame, so its spin speeds up as rot_x grows.
			rot_x+=10f*Time.unscaledDeltaTime;
			GunRotation.Rotate(new Vector3(rot_x,0f,0f));
			GunUD.Rotate(new Vector3(0f,0f,z*Time.unscaledDeltaTime));
			
			
			if((Input.mousePosition-startPos).sqrMagnitude>4900f)
			{
				UIFight.PointerAnimation(false);
				UIFight.HidePointer();
				break;
			}
			if(rot_x>maxRotation)
			{
				yes=true;
				break;
			}
		}
		if(yes)
		{
			UIFight.HidePointer(true);
			// Camera panning is locked while firing. It is unlocked after the loop, or by
			// UpdatePlaneOil when it forces a return.
			CameraMove._instance.canMove=false;
			ChangeState(EHelicopterState.Attacking);
			float firTime=0f;
			int firCount=-1;
			float rx=0f;
			
			ParticleSystem.EmissionModule emission=AmmoDrop.emission;
			emission.enabled=true;
			Globals.MSoundManager.PlayBGM2("SoundThePlaneAttack");
			
			// The loop also ends when UpdatePlaneOil switches the state to a return.
			while(Input.GetMouseButton(0) && HelicopterState==EHelicopterState.Attacking)
			{
				while(pause)
				{
					yield return null;
				}				
				
				rx=GetRX();
				// Slides the camera toward x = rx*7/15, so aim 0..15 maps to camera x 0..7, moving
				// 0.1 units per frame.
				Camera.main.transform.position=Vector3.MoveTowards(Camera.main.transform.position, new Vector3(rx*7f/15f, 0.8f, 22.70826f), 0.1f);
				firTime+=Time.unscaledDeltaTime;
				// firCount starts at -1, so the first frame fires at once. After a shot at 0.016 s
				// with atkSpace 0.25, firCount becomes ceil(0.064) = 1, so the next shot waits
				// until firTime passes 0.25. At most one shot fires per frame.
				if(firTime>firCount*atkSpace)
				{
					// Needs strictly more bullets than one shot consumes; otherwise the player is
					// told and firing stops.
					if(PlayerData.Instance.BasicData.Bullets > AmmoConsume)
					{
						firCount=Mathf.CeilToInt(firTime/atkSpace);
						Fire(rx);
					}else
					{
						Globals.MUIManager.GetUI<UI_Fight>().PointOutBulletEmpty();
						break;
					}
				}
				GunRotation.Rotate(new Vector3(rot_x,0f,0f));
				yield return null;
			}
			
			Globals.MSoundManager.StopBGM2();
			emission.enabled=false;
			

			// A return started during firing is kept; otherwise the plane goes back to hovering.
			if(HelicopterState==EHelicopterState.Going || HelicopterState==EHelicopterState.LackGoing)
			{}
			else
				ChangeState(EHelicopterState.Floating);
			
			// Muzzle smoke is parented to the gun so it follows it, and goes back to the pool
			// after 4 s.
			MGameObject obj=Globals.MResourceManager.PoolCreateGameObject(FightEffects.APQ_Yan, GunFireEftPoint.position);
			obj.obj.transform.parent=GunFireEftPoint;
			obj.obj.transform.localScale=Vector3.one;
			Globals.MResourceManager.PoolDeleteGameObject(obj,4f);
			
			
			temp=Input.mousePosition;
			
			CameraMove._instance.canMove=true;
			UIFight.HidePointer();
		}
		
		StartCoroutine(WaiteClick(temp));
	}
	
	/// <summary>
	/// True only on the frame the button goes down while the plane is coming or hovering, and never
	/// when the pointer is over a UI element.
	/// </summary>
	bool CheckClick()
	{
		bool point=HelicopterState==EHelicopterState.Coming || HelicopterState==EHelicopterState.Floating? Input.GetMouseButtonDown(0):false;
		
		if(UICamera.Raycast(Input.mousePosition))
			return false;
		
		return point;
	}
	
	/// <summary>
	/// Waits for the next valid press. Unless an auto attack owns the gun, it spins the barrel down
	/// at 10 per second and hides the pointer once when spin-down starts and once when it ends,
	/// then starts CheckPress.
	/// </summary>
	IEnumerator WaiteClick(Vector3 upPos)
	{
		bool showPoint=false,hidePoint=true;
		
		Camera.main.ScreenPointToRay(Input.mousePosition);
		while(!CheckClick())
		{
			while(pause)
			{
				yield return null;
			}
			if(HelicopterState!=EHelicopterState.AutoAttacking)
			{
				if(rot_x>0f)
				{
					if(!showPoint)
					{
						showPoint=true;
						UIFight.HidePointer();
						UIFight.PointerAnimation(false);
						hidePoint=false;
					}
					rot_x-=10f*Time.unscaledDeltaTime;
					GunRotation.Rotate(new Vector3(rot_x,0f,0f));
				}else if(!hidePoint)
				{
					hidePoint=true;
					UIFight.HidePointer();
				
				}
			}
			yield return null;
		}
		StartCoroutine(CheckPress());
	}
	
	/// <summary>
	/// Waits until the plane can fire, spins the gun up from the current rot_x, then fires while
	/// sweeping rx across 0..15 until the state leaves AutoAttacking.
	/// </summary>
	IEnumerator AutoAttack()
	{
		//等待飞机可以射击
		while((HelicopterState != EHelicopterState.Floating) && (HelicopterState != EHelicopterState.Attacking))
		{
			yield return null;
		}

		// The sweep starts at a random x and moves atkSpace*0.5 per frame, reversing once it
		// passes either end.
		float rx  = UnityEngine.Random.Range(0f,15f);
		float movePerFrame = this.atkSpace * 0.5f;
		bool yes=false;
		
		// The factor keeps the total turn near the computed angle over the spin-up that remains.
		// With rot_x at 5 it is 2, covering the angle in the half second left.
		float z=maxRotation / (maxRotation - rot_x) *GetAnageZ(rx)/1f;

		ChangeState(EHelicopterState.AutoAttacking);//进入自动攻击状态
		//先旋转枪到攻击方向
		while(HelicopterState == EHelicopterState.AutoAttacking)
		{
			while(pause)
			{
				yield return null;
			}
			yield return null;
			rot_x+=10f*Time.deltaTime;
			GunRotation.Rotate(new Vector3(rot_x,0f,0f));
			GunUD.Rotate(new Vector3(0f,0f,z*Time.deltaTime));
			if(rot_x>maxRotation)
			{
				yes =true;
				break;
			}
		}

		if(yes)
		{	
			float firTime= 0f;//发射时间 。攻击速度。发射数量
			int firCount = -1;//v*t=<n
			int shotsFired = 0;
			
			ParticleSystem.EmissionModule emission= AmmoDrop.emission;
			emission.enabled=true;
			Globals.MSoundManager.PlayBGM2("SoundThePlaneAttack");
			while(HelicopterState == EHelicopterState.AutoAttacking)
			{
				while(pause)
				{
					yield return null;
				}
				firTime += Time.deltaTime;
				
				
				if(rx>15f && movePerFrame>0f || rx<0f  && movePerFrame<0f)
				{
					movePerFrame = -movePerFrame;
				}
				rx+=movePerFrame;
				
				// Same cadence rule as the manual loop, but running out of bullets does not end
				// this loop.
				if(firTime > firCount * atkSpace)
				{
					if(PlayerData.Instance.BasicData.Bullets > AmmoConsume)
					{
						firCount = Mathf.CeilToInt(firTime/atkSpace);
						shotsFired++;
						Fire(rx); 
					}else
					{
						Globals.MUIManager.GetUI<UI_Fight>().PointOutBulletEmpty();
					}
				}
				
				GunRotation.Rotate(new Vector3(rot_x,0f,0f));
				yield return null;
			}
			
			Globals.MSoundManager.StopBGM2();
			emission.enabled=false;
		}
		MGameObject obj=Globals.MResourceManager.PoolCreateGameObject(FightEffects.APQ_Yan, GunFireEftPoint.position);
		obj.obj.transform.parent=GunFireEftPoint;
		obj.obj.transform.localScale=Vector3.one;
		Globals.MResourceManager.PoolDeleteGameObject(obj,4f);
	}

	#region   test
	/// <summary>
	/// Returns the signed angle in degrees from GunUD's right direction to a target. The value -100
	/// means use the mouse: the ray is followed to depth dis, its height capped at the gun's, and
	/// the line from the gun through that point is extended to midLineY for x, clamped to 0..15.
	/// For example, a gun at (-4.58, 4.33) and a point at (0, 1.33) give about 4.64. The target
	/// height comes from k and b at a random depth.
	/// </summary>
	float GetAnageZ(float autoStartPosX=-100)
	{
		gunOrigin=GunUD.transform.position;

		float ax=0;
		if(autoStartPosX==-100)
		{
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			float t=dis / ray.direction.z;
			float x=t * ray.direction.x + ray.origin.x;
			float y=t * ray.direction.y + ray.origin.y;
			if(y>gunOrigin.y)
				y=gunOrigin.y;

			ax= (midLineY - gunOrigin.y) * (x - gunOrigin.x) / (y-gunOrigin.y) + gunOrigin.x;
			ax= Mathf.Clamp(ax,0f,15f);
		}else
		{
			ax=autoStartPosX;
		}
		
		float targetZ= UnityEngine.Random.Range(NormalStageData.ZombieLine7.z, NormalStageData.ZombieLine1.z);
		
		float targetY= k * targetZ + b;
		float arx=ax;
		Vector3 gunRight=GunUD.TransformDirection(Vector2.right).normalized;
		Vector3 toTarget=new Vector2(arx,targetY)-(Vector2)gunOrigin;
		Vector3 toTargetDir=toTarget.normalized;//单位化向量;
		// Vector2.Angle is unsigned, so the sign comes from comparing the x components of the two
		// directions.
		float angle= Vector2.Angle(gunRight,toTargetDir)*Mathf.Sign(toTargetDir.x-gunRight.x);
		return angle;
	}

	#endregion


	/// <summary>
	/// Same mouse projection as GetAnageZ, returning only the x on the aiming line, or the argument
	/// itself when it is not -100.
	/// </summary>
	float GetRX(float autoStartPosX=-100)
	{
		float r;
		if(autoStartPosX==-100)
		{
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			float t=dis / ray.direction.z;
			float x=t * ray.direction.x + ray.origin.x;
			float y=t * ray.direction.y + ray.origin.y;
			if(y>gunOrigin.y)
				y=gunOrigin.y;
			r= (midLineY - gunOrigin.y) * (x - gunOrigin.x) / (y-gunOrigin.y) + gunOrigin.x;
			r=Mathf.Clamp(r,0f,15f);
		}else
		{
			r=autoStartPosX;
		}
		return r;

	}

	
	/// <summary>
	/// Spends one shot of ammo, aims GunUD at rx, and looks for a monster in the strip from x back
	/// toward the gun. A hit resolves damage and draws a tracer to the monster. Otherwise the
	/// tracer and a ground effect land at a random point in that strip.
	/// </summary>
	void Fire( float rx)
	{
		gunOrigin=GunUD.transform.position;
		
		Globals.MUIManager.GetUI<UI_Fight>().UpdateBulltes(PlayerData.Instance.BasicData.Bullets-AmmoConsume);
		PlayerData.Instance.BasicData.Bullets-=AmmoConsume;
		BattleManager.Instance.AmmoCostAll+=AmmoConsume;

		float z=UnityEngine.Random.Range(NormalStageData.ZombieLine7.z, NormalStageData.ZombieLine1.z);
		float y= k * z + b;
		float x = rx + UnityEngine.Random.Range(-rangeX, rangeX);
		Vector3 temp=new Vector2(rx,midLineY)-(Vector2)gunOrigin ;
		// Vector2.Angle is unsigned, so rotz is never positive.
		float rotz=-Vector2.Angle(Vector2.right, temp);
		GunUD.eulerAngles=new Vector3(0f,0f,rotz);

		MGameObject diaodan=Globals.MResourceManager.PoolCreateGameObject(FightEffects.APQ_Qianghuo, GunFireEftPoint.position);
		diaodan.obj.transform.eulerAngles=new Vector3(0f,0f,rotz);
		Globals.MResourceManager.PoolDeleteGameObject(diaodan,1f);

		// For example, x 10 and a fire point at x -5 give xx = 10 - 15/5 = 7, so monsters are
		// searched between 7 and 10.
		float xx=x- (x-GunFirePoint.position.x)/5f;
		Monster monster=BattleManager.Instance.MMonsterManager.HelicopterGetMonster(xx,x);
		if(monster!=null)
		{
			int dmg=0;
			EAttackType attakType=HitMonster(monster ,out dmg);//调用击中方法确定击中
			Vector3 hitPos=monster.GetBloodPointWithTpye((int)attakType);
			
			monster.MonsterBeHit(null, attakType, dmg, GetEffects(attakType), hitPos, flag: 2);

			MGameObject trail=Globals.MResourceManager.PoolCreateGameObject(FightEffects.APQ_Dandao);
			trail.obj.GetComponent<ITail>().SetPos(GunFirePoint.position,hitPos,TrailSpeed);
			Globals.MResourceManager.PoolDeleteGameObject(trail,2f);
			BattleManager.Instance.MAccountVa.AddHeroTheoryDMG(TheoryDMG(),"Helicopter");
		}else
		{
			x=UnityEngine.Random.Range(xx, x);
			MGameObject playerTrail=Globals.MResourceManager.PoolCreateGameObject(FightEffects.APQ_Dandao);
			playerTrail.obj.GetComponent<ITail>().SetPos(GunFirePoint.position,new Vector3(x,y,z),TrailSpeed);
			Globals.MResourceManager.PoolDeleteGameObject(playerTrail,2f);

			MGameObject trail2=Globals.MResourceManager.PoolCreateGameObject(FightEffects.APQ_Dimian,new Vector3(x,y+0.05f,z));
			Globals.MResourceManager.PoolDeleteGameObject(trail2,2f);
		}
	}

	/// <summary>
	/// Theoretical damage recorded for each hit in Fire. For example, Attack 100, critRate 0.2,
	/// achievement critical 2, HeadShot 5, all coefficients 1, AverageAmount 1 and Hit 1 give
	/// (100*1.2 + 6) * 1 * 1 = 126.
	/// </summary>
	public float TheoryDMG()
	{
		float fAtk =0f;
		int Atk =0;
		fAtk=Hit*val_hitC;
		Atk=Attack;
		float ff =0f;
		ff=(Atk*(1+critlcalRate*(PlayerData.Instance.Achievement.AchivementCritical-1f))+(HeadShot+val_headshotC2)*val_headshotC1)*AverageAmount*fAtk;
		return  ff;
	}

	string GetEffects(EAttackType attackTpye)
	{
		switch(attackTpye)
		{
		case EAttackType.HeadShot:
			return "Effects/jiangshi_baotou";
		default:
			return "Effects/jiangshi_beiji_APQ";
		}
	}
	
	/// <summary>
	/// Floored at 0 but not capped, so a rate of 1 or more always passes HitMonster's roll.
	/// </summary>
	public float GetHitRate(int enemyDodgeValue)
	{
		int temp=Hit-enemyDodgeValue;
		return temp<0? 0f:temp*val_hitC;
	}
	/// <summary>
	/// Shot damage is Attack times (100 - (shield - Penetration))/100, with the factor floored at
	/// 0.1. For example, shield 20, Penetration 10 and Attack 100 give 90. With max HP 5000,
	/// HeadShot 5 and coefficients 1, the rate is 6*90*2/4910, about 0.22, and it is capped at 1.
	/// </summary>
	public float GetHeadShotRate(int monsterMaxHp,int shield)
	{

		float shieldRate=(100f-(shield-Penetration))/100f;
		float shieldDmg=(shieldRate>0.1f? shieldRate:0.1f)* (Attack);
		float tempDmg=monsterMaxHp-shieldDmg;
		if(tempDmg<=0)
		{
			return 1;
		}
		return Mathf.Min(val_headshotC1*(HeadShot+val_headshotC2)*shieldDmg*2 /tempDmg,1);
	}
	
	/// <summary>
	/// Unlike GetHeadShotRate, shield minus Penetration is floored at 0 first. For example, Attack
	/// 100, shield 30 and Penetration 10 give a factor of 0.8 and damage of 72 to 88, rounded up.
	/// </summary>
	public int GetHitVal(int shield)
	{
		float tempRealShid=shield-Penetration;
		tempRealShid=tempRealShid<0f? 0f:tempRealShid;
		float shieldRate=(100f-tempRealShid)/100f;
		float tempDmg=UnityEngine.Random.Range(0.9f,1.1f)*Attack;
		float temp=shieldRate>0.1f?shieldRate:0.1f;
		tempDmg*=temp;

		
		return Mathf.CeilToInt(tempDmg);
	}

	/// <summary>
	/// One roll against the hit rate decides Miss. Otherwise a second roll is split into bands:
	/// below the headshot rate is a headshot, the next critlcalRate of width is a critical, and the
	/// rest is normal. Damage is computed for every result and doubled for criticals.
	/// </summary>
	EAttackType HitMonster(Monster monster,out int dmg)
	{
		EAttackType attakType;
		float rate;
		//先判断miss,再判定爆头或者暴击
		if(UnityEngine.Random.Range(0f,1f)> GetHitRate(monster.monsterData.Dodge))
		{
			attakType= EAttackType.Miss;
		}else
		{
			rate = UnityEngine.Random.Range(0f,1f);
			if(rate <  GetHeadShotRate( monster.monsterData.MaxHP,monster.monsterData.Shield))
			{
				attakType= EAttackType.HeadShot;
			}else if(rate < critlcalRate+ GetHeadShotRate( monster.monsterData.MaxHP,monster.monsterData.Shield) )
			{
				attakType= EAttackType.Critical;
			}else
			{
				attakType= EAttackType.Normal;
			}
		}
		dmg=GetHitVal(monster.monsterData.Shield);//get real dmg
		
		if(attakType==EAttackType.Critical)
			dmg=dmg*2;

		return attakType;
	}




	#region 召唤 自动攻击 飞机降落
	//游戏开始实行状态
	void StartState()
	{
		// The plane can be called only if the fuel covers ReadyTime out and ReadyTime back at the
		// flying cost.
		if(PlaneFuel>=2f*ReadyTime*ConsumeFuel_Fly)
		{
			ChangeState(EHelicopterState.Waite);
		}else
		{
			ChangeState(EHelicopterState.CantCall);
		}
	}
	
	/// <summary>
	/// Caps the stored oil at the tank size and records the starting amount that AccountGame
	/// settles against.
	/// </summary>
	void SetPlaneOil()
	{
		if(PlayerData.Instance.BasicData.PlaneOil>FuelTank)
		{
			PlaneFuel=FuelTank;
		}else
		{
			PlaneFuel=(uint)PlayerData.Instance.BasicData.PlaneOil;
		}
		StartPlaneFuel=PlaneFuel;
	}
	
	//召唤直升飞机
	void OnClickShowPlane()
	{
		// From the airport, or during a return, this sends the plane in, turning it around
		// mid-return. Any other state asks BackAirport to return it.
		if(HelicopterState==EHelicopterState.Waite || HelicopterState==EHelicopterState.Going )
		{
			ChangeState(EHelicopterState.Coming);
			StartCoroutine(Coming());
		}
		else
			BackAirport();
	}
	
	//射出飞机
	IEnumerator Coming()
	{
		// timeInWay is the distance from the airport in flight seconds: positive on the way out,
		// negative on the way back. Negating it lets a recall resume from the same point, so a
		// plane recalled at -2 starts at 2. ReadyTime is raised to the animation length, and the
		// animation starts that long before arrival, at 1.9 s when ReadyTime is 5.
		if(ReadyTime < ANIMATION_START_LENGTH)
			ReadyTime = ANIMATION_START_LENGTH;
		
		timeInWay=-timeInWay;
		while(timeInWay<ReadyTime && HelicopterState==EHelicopterState.Coming)
		{
			if(timeInWay >= ReadyTime - ANIMATION_START_LENGTH)
			{
				SetPlaneAnimationState(0);
				break;
			}
			yield return null;
			timeInWay+=Time.deltaTime;
		}
		
		AddKuoSanEffect();
		while(timeInWay < ReadyTime && HelicopterState == EHelicopterState.Coming)
		{
			yield return null;
			timeInWay += Time.deltaTime;
		}
		
		if(HelicopterState==EHelicopterState.Coming)//还在进行的话，才要更新游戏显示
		{
			ChangeState(EHelicopterState.Floating);
			if(fromGround)
			{
				callCount++;
				fromGround=false;
			}
			UIFight.UIShowAuto(true ,Level>=MinAutoLevel,MinAutoLevel);
			timeInWay=ReadyTime;
		}
	}
	
	
	/// <summary>
	/// Toggles auto attack. Turning it off stops the coroutine and the firing sound, and returns an
	/// auto-attacking plane to hovering.
	/// </summary>
	void OnClickAutoPlane()
	{
		ATUO_ATTACK=!ATUO_ATTACK;
		
		if(ATUO_ATTACK)
		{
			routineAuto=StartCoroutine(AutoAttack());
		}else
		{
			if(routineAuto!=null)
				StopCoroutine(routineAuto);
			Globals.MSoundManager.StopBGM2();
			if(HelicopterState==EHelicopterState.AutoAttacking)
			{
				ChangeState(EHelicopterState.Floating);
			}
		}
	}
	
	/// <summary>
	/// Drains fuel at OilCostPerSec everywhere except the airport states. During a return, fuel at
	/// or below (2*ReadyTime + timeInWay) times the fly cost marks the return as LackGoing; for
	/// example, 14 with ReadyTime 5, cost 2 and timeInWay -3. Otherwise, fuel down to one leg
	/// forces a return.
	/// </summary>
	IEnumerator UpdatePlaneOil()
	{
		while(PlaneFuel>0)
		{
			if(HelicopterState!=EHelicopterState.Waite && HelicopterState!=EHelicopterState.CantCall)
			{
				PlaneFuel-=OilCostPerSec*Time.deltaTime/1f;
				if(HelicopterState==EHelicopterState.Going && PlaneFuel <= (2f*ReadyTime+timeInWay)*ConsumeFuel_Fly)
				{
					if(!CameraMove._instance.canMove)
						CameraMove._instance.canMove=true;
					LackOil();
				}
				else if(HelicopterState!=EHelicopterState.LackGoing && PlaneFuel<= ReadyTime*ConsumeFuel_Fly)
				{
					
					if(!CameraMove._instance.canMove)
						CameraMove._instance.canMove=true;
					BackAirport();
				}
				
				UIFight.UIUpdateOilVal(PlaneFuel/FuelTank);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// LackGoing shows call-button state 0, and UpdatePlaneOil applies neither fuel check to it.
	/// </summary>
	void LackOil()//缺油
	{
		if(HelicopterState!=EHelicopterState.Going)
			BackAirport();
		ChangeState(EHelicopterState.LackGoing);
	}
	
	/// <summary>
	/// 飞机降落
	/// </summary>
	void BackAirport()
	{

		if(UIFight!=null)
		{
			UIFight.HidePointer();
		}
		
		// Ignored at the airport or on an ordinary return. Any other state starts a return and
		// fades the spread effect.
		if(HelicopterState!=EHelicopterState.Waite && HelicopterState!=EHelicopterState.Going)
		{
			ChangeState(EHelicopterState.Going);
			HideKuoSanEffect();
			StartCoroutine(Going());
		}
	}
	
	/// <summary>
	/// Counts timeInWay from minus the distance up to 0. On landing it marks the next call as from
	/// the ground and lets StartState choose between Waite and CantCall.
	/// </summary>
	IEnumerator Going()
	{
		UIFight.UIShowAuto(false,Level>=MinAutoLevel,MinAutoLevel);
		
		
		SetPlaneAnimationState(1);
		
		
		timeInWay=-timeInWay;
		while(timeInWay<0 && (HelicopterState==EHelicopterState.Going || HelicopterState==EHelicopterState.LackGoing))
		{
			yield return null;
			timeInWay+=Time.deltaTime;
		}
		if(HelicopterState==EHelicopterState.Going || HelicopterState==EHelicopterState.LackGoing)
		{
			
			timeInWay=0;
			ChangeState(EHelicopterState.Waite);
			fromGround=true;
			StartState();
		}
	}
	
	/// <summary>
	/// Creates the spread effect once and reuses it. If a fade ran earlier, it is stopped and each
	/// child is turned back on.
	/// </summary>
	private void AddKuoSanEffect()
	{
		if(KuoSanEft==null)
		{
			KuoSanEft=Globals.MResourceManager.PoolCreateGameObject(FightEffects.APQ_KuoSan,new Vector3(-7.83f,-1.706f,4.485f));
		}
		
		if(routine!=null)
		{
			StopCoroutine(routine);
			for(int i=0;i<KuoSanEft.obj.transform.childCount;i++)
			{
				Transform obj=KuoSanEft.obj.transform.GetChild(i);
				ParticleSystem system=obj.GetComponent<ParticleSystem>();
				if(system!=null)
				{
					ParticleSystem.EmissionModule emission= system.emission;
					emission.enabled=true;
				}else
				{
					obj.gameObject.SetActive(true);
				}
			}
		}
	}

	private void HideKuoSanEffect()
	{
		if(KuoSanEft!=null)
			routine=StartCoroutine(IEHideKuoSanEffect());
	}
	
	IEnumerator IEHideKuoSanEffect()
	{
		int i=0;
		while(i<KuoSanEft.obj.transform.childCount)
		{
			Transform trans= KuoSanEft.obj.transform.GetChild(i);
			if(trans.GetComponent<ParticleSystem>()!=null)
			{
				ParticleSystem.EmissionModule emission= trans.GetComponent<ParticleSystem>().emission;
				emission.enabled=false;
			}else
			{
				trans.gameObject.SetActive(false);
			}
			yield return new WaitForSeconds(0.5f);
			i++;
		}
	}
	
	/// <summary>
	/// State 0 plays the arrival clip, then idle, and cancels any gun lowering. Any other value
	/// plays the leaving clip and lowers the gun, but only if an animation is playing.
	/// </summary>
	void SetPlaneAnimationState(int state)
	{
		if(state==0)
		{
			if(hidegun!=null)
			{
				StopCoroutine(hidegun);
			}
			PlaneAnimation.CrossFade("Start2");
			PlaneAnimation.CrossFadeQueued("Idle2");
		}else
		{
			if(PlaneAnimation.isPlaying)
			{
				PlaneAnimation.CrossFade("End2");
				hidegun=StartCoroutine(HideGun());
			}
		}
	}
	
	/// <summary>
	/// Lerps GunUD over one second toward the rotation that maps its current right direction onto
	/// (1, -0.8, 0).
	/// </summary>
	IEnumerator HideGun()
	{
		Quaternion from= GunUD.rotation;
		Vector3 fromV= GunUD.TransformDirection(Vector3.right);
		Quaternion to=Quaternion.FromToRotation(fromV,new Vector3(1f,-0.8f,0));
		float time=0;
		while(time<1f)
		{
			time+=Time.deltaTime;
			Quaternion rotation=Quaternion.Lerp(from,to,time);
			GunUD.rotation=rotation;
			yield return null;
		}
	}
	#endregion
	
	
	/// <summary>
	/// The states not listed, Waite and CantCall, burn no fuel.
	/// </summary>
	void ChangeState(EHelicopterState state)
	{
		HelicopterState=state;
		ChangeUIState();
		switch(state)
		{
		case EHelicopterState.Coming:
		case EHelicopterState.Going:
		case EHelicopterState.LackGoing:
			OilCostPerSec=ConsumeFuel_Fly;
			break;
		case EHelicopterState.Attacking:
			OilCostPerSec=ConsumeFuel_Attack;
			EventManager.Notify(EventNames.Guidance.HilicopterStartAttack);///飞机开始攻击引导-------------事件
			break;
		case EHelicopterState.PreAttack:
		case EHelicopterState.AutoAttacking:
			OilCostPerSec=ConsumeFuel_Attack;
			break;
		case EHelicopterState.AttackLater:
			OilCostPerSec=ConsumeFuel_Hang;
			break;
		case EHelicopterState.Floating:
			EventManager.Notify(EventNames.Guidance.HelicopterArrived);///飞机浮空引导-------------事件
			OilCostPerSec=ConsumeFuel_Hang;
			break;
		default:
			OilCostPerSec=0f;
			break;
		}
	}
	/// <summary>
	/// Coming and Going read timeInWay here before negating it, so their times are the seconds the
	/// new leg takes: ReadyTime - 2 for a recall at -2, and ReadyTime when leaving a hover.
	/// </summary>
	void ChangeUIState()
	{
		switch(HelicopterState)
		{
		case EHelicopterState.Waite:
			UIFight.UISetButtonState(1);
			break;
		case EHelicopterState.CantCall:
		case EHelicopterState.LackGoing:
			UIFight.UISetButtonState(0,-timeInWay);
			break;
		case EHelicopterState.Coming:
			UIFight.UISetButtonState(3,ReadyTime+timeInWay);
			break;
		case EHelicopterState.Going:
			UIFight.UISetButtonState(1,timeInWay);
			break;
		default:
			UIFight.UISetButtonState(2);
			break;
		}
	}
	/// <summary>
	/// Waits ReadyTime + timeInWay minus a table delay, then forces monster rage.
	/// </summary>
	IEnumerator IEForceRage()
	{
		float tm=ReadyTime+timeInWay-Globals.MDataTableManager.GetFuncPara(1104);
		yield return new WaitForSeconds(tm);
		BattleManager.Instance.MMonsterManager.ForeceRage();
	}

	public void StartRage()
	{
		StartCoroutine(IEForceRage());
	}
	
	/// <summary>
	/// Flight seconds between the plane and the airport; see Coming for the sign.
	/// </summary>
	float timeInWay=0f;
	UI_Fight UIFight;
	GameObject PlaneMode;
	Animation PlaneAnimation;
	Transform GunLR;
	Transform GunUD;
	Transform GunRotation;
	Transform GunFireEftPoint;
	Transform GunFirePoint;
	ParticleSystem AmmoDrop;
	MGameObject KuoSanEft;
	float OilCostPerSec;
	Coroutine routine=null,hidegun=null;
	
	/// <summary>
	/// Length of the arrival animation, which is also the minimum ReadyTime.
	/// </summary>
	readonly float ANIMATION_START_LENGTH = 3.1f;

	/// <summary>
	/// Finds the parts by child index, so the model's hierarchy order must match these GetChild
	/// calls.
	/// </summary>
	void AddPlaneRes()
	{
		UIFight=Globals.MUIManager.GetUI<UI_Fight>();

		PlaneMode=Globals.MResourceManager.CreatGameObjectAtWord("Weapon/APQ",new Vector3(-9.5f, 20f, 8f));
		Globals.MSoundManager.SetSoundClipVal(PlaneMode.GetComponent<AudioSource>(),"SoundCallThePlane");
		PlaneAnimation=PlaneMode.GetComponent<Animation>();
		GunLR=PlaneMode.transform.GetChild(0);
		AmmoDrop=GunLR.transform.GetChild(1).GetComponent<ParticleSystem>();
		GunUD=GunLR.transform.GetChild(0);
		GunRotation=GunUD.transform.GetChild(0);
		GunFirePoint=GunRotation.transform.GetChild(0);
		GunFireEftPoint=GunRotation.transform.GetChild(1);

		UIFight.ECallHelicopter+=OnClickShowPlane;
		UIFight.EAutoAttack+=OnClickAutoPlane;
	}

	//游戏结算
	public void AccountGame()
	{
		// Takes the fuel needed to fly home, |timeInWay| times the fly cost, off the fuel left,
		// floored at 0, and deducts the difference from the starting fuel. For example, start 100,
		// 60 left, hovering at 5 with cost 2: 60 - 10 = 50, so 50 is used.
		Globals.MSoundManager.StopBGM2();
		StopAllCoroutines();
		//计算结算油量
		float temp=PlaneFuel;
		if(timeInWay>0)
		{
			temp-=timeInWay*ConsumeFuel_Fly;
		}else if(timeInWay<0)
		{
			temp+=timeInWay*ConsumeFuel_Fly;
		}
		if(temp<0)
		{
			temp=0;
		}
		int t=(int)(StartPlaneFuel-temp);
		NetSender.Instance.OnUpdateFightOilPlane(1,t);
		PlayerData.Instance.BasicData.PlaneOil-=t;
	}
}
