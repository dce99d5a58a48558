/*
 * Drives a mercenary management window built on NGUI. InitializeSPUI finds every widget by path
 * once and wires the click handlers. After that, outside callers push data in through the public
 * Refresh and Set methods, which write labels, sprites, sliders and 3D models. The left button
 * column goes through ClickButton, which swaps the visible right-hand frame and sets the title
 * text that SetTitle later joins with a name. The hero list on the right is rebuilt by
 * SetMercenaryHead and reordered by BubbleMercenaryHead according to sortType. The rescue, main
 * and new-mercenary views share one body model built by CreateMode, and the countdowns run on
 * Invoke timers or coroutines that are cancelled and restarted on each refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Panel subclass whose widget fields are all filled in InitializeSPUI, so no Refresh or Set method
/// should be called before that override has run.
/// </summary>
public class SPUI_Mercenary : SPUI_Panel 
{
	#region Class && Enum

	/// <summary>
	/// Per-mercenary record supplied by the caller through SetMercenaryHead. The panel keeps the
	/// caller's dictionary and reads these fields again whenever the hero list is sorted.
	/// </summary>
	public class MercenaryHead
	{
		public int id;
		/// <summary>
		/// True draws the head in colour with an HP bar and emotion badge. False draws a black
		/// silhouette with a clue counter, and also decides which block the head falls into when
		/// sorting.
		/// </summary>
		public bool archived;
		public string name;
		public string icon;
		public string emoIcon;
		/// <summary>
		/// Seconds until the emotion badge on the head is hidden; zero or less hides it at once
		/// (see CountRestEMOTime).
		/// </summary>
		public int emoRestTime;
		public int level;
		public int status; // 1:play 2:free 3:explore 
		/// <summary>
		/// Written straight into the head's UIProgressBar, whose value NGUI keeps between 0 and 1.
		/// A value of 0 or below also tints the portrait red.
		/// </summary>
		public float hp;
		public int maxHp;
		/// <summary>
		/// Shown as "n/3" on silhouette heads and used as the descending sort key for the
		/// non-archived block.
		/// </summary>
		public int clueCount;
		public int fc;
		/// <summary>
		/// Ascending sort key for the archived block when the WP sort is active.
		/// </summary>
		public int weaponType;
	
		/// <summary>
		/// Head widget bound to this record by SetMercenaryHead; it is reused across refreshes
		/// because the widget is named after id.
		/// </summary>
		public GameObject obj;
	}
	
	/// <summary>
	/// Input row for SetEmotionIcon; id becomes the clone's name and the key into EmotionItems.
	/// </summary>
	public class EmotionIcon
	{
		public int id;
		public string name;
		public string icon;
		public string Info;
		public bool IsActived;	// 有效果 说明已经残疾了
	}

	/// <summary>
	/// Stored per emotion clone so that ClickEmotionIcon can find the tip text from the id parsed
	/// out of the pressed object's name.
	/// </summary>
	struct EmotionItem
	{
		public int id;
		public GameObject obj;
		public string tips;
		public string name;
	}

	/// <summary>
	/// Item row for RefreshPhysique; id must match a child name under the drug strip unless it
	/// equals the TransMed id.
	/// </summary>
	public class ItemUIData
	{
		public string itemIcon;
		public int itemCount;
		public int id;
	}	
	
	/// <summary>
	/// One weapon slot for RefreshWeapon; state picks the slot's look.
	/// </summary>
	public class WeaponUIData
	{
		/// <summary>
		/// Old shows the slot darkened with the "NO" marker, New shows it tinted with "Lock", and
		/// Now shows it fully and also fills the main weapon panel.
		/// </summary>
		public enum State
		{
			Old,New,Now,
		}
		public int id;
		public string icon;
		public string name;
		public State state;
	}

	/// <summary>
	/// Generic stat bar: now/max gives the slider fill, and next is the preview value where a panel
	/// shows one.
	/// </summary>
	public class Attribute
	{
		public float now;
		public float max;
		public float next;
		public float val;
	}

	/// <summary>
	/// One column of the reform comparison. RefreshRefromWeapon draws its seven Attributes as
	/// separate rows.
	/// </summary>
	public class CompareWeapon
	{
		public int id;
		public string name;
		public string icon;
		
		// 伤害
		public Attribute dmg;
		// 移动速度
		public Attribute sp;
		// 暴击
		public Attribute cirit;

		// 射击距离
		public Attribute distance;
		// 换弹时间s
		public Attribute reload;
		// 每枪消耗
		public Attribute expend;
		// 装弹量
		public Attribute clip;
	}

	/// <summary>
	/// Value order matters: ChangeSort cycles through the values with modulo 4, so adding a value
	/// means changing that arithmetic.
	/// </summary>
	enum SortType
	{
		FC, HP, WP, Get
	}

	#endregion
	
	#region Const
	//0 主页面，1 战力，2 生理，3 情绪，4 武器强化，5 武器专精，6 爆头率，7 遭遇率，8 总览，9 统 计, 10 线索, 11 药剂, 12 营救
	public enum EUIStatus
	{
		Main,FightLv,Physique,Emotion,Weapon,WeaponTrain,HeadShot,Exploration,Summary,Statistics,Clue,ConvertDrug, Rescue	
	}
	// 强化点状态 0->那个强化点，1->爆头率，2->生理级别，3->武器专精
	public enum PointType
	{
		/// <summary>
		/// Picks which SPUI_LevelPoint LightOnePoint reads a widget from.
		/// </summary>
		WeaponStrengthen,HeadShot,BodyLv,WeaponMaster
	}
	
	#endregion
	
	#region Memeber Brower

	/// <summary>
	/// Localized name of the open sub-panel; set by ClickButton, CluePanel and RescuePanel, and
	/// read by SetTitle.
	/// </summary>
	private string title = string.Empty;
	
	public GameObject BT_Close { get; private set; }		// 底部关闭
	public GameObject BT_SecClose { get; private set; }

	public GameObject BT_Main { get; private set; }			// 主界面
	public GameObject BT_FightLv { get; private set; }		// 战力界面
	public GameObject BT_Physique { get; private set; }		// 生理界面
	public GameObject BT_Emotion { get; private set; }		// 情绪界面
	public GameObject BT_Weapon { get; private set; }		// 武器界面
	public GameObject BT_WeaponTrain { get; private set; }	// 武器专精
	public GameObject BT_HeadShot { get; private set; }		// 爆头率
	public GameObject BT_Exploration { get; private set; }	// 搜寻速率
	public GameObject BT_Summary { get; private set; }		// 总览
	public GameObject BT_Statistics { get; private set; }	// 统计

	public GameObject FR_Rescue { get; private set; }
	public GameObject FR_Clue { get; private set; }
	
	private GameObject  BT_LeftBTS_Up;
	private GameObject BT_LeftBTS_Down;
	/// <summary>
	/// Selection marker that ClickButton moves under the pressed left button; it starts under
	/// BT_Main.
	/// </summary>
	private Transform selectSP;									// 选中标签 Main Panel
	
	// 情绪提示界面 Main Panel
	public GameObject FR_Tip;
	private UILabel LB_Title;
	private GameObject FR_Left;
	private GameObject FR_Other;
	private GameObject FR_Main;
	private GameObject FR_FightLv;
	private GameObject FR_Physique;
	private GameObject FR_Emotion;
	private GameObject FR_HeadShot;
	private GameObject FR_Weapon;
	private GameObject FR_WeaponTrain;
	private GameObject FR_Exploration;
	private GameObject FR_Summary;
	private GameObject FR_Statistics;
	private UILabel LB_Sort;
	private GameObject BT_Sort_Left;
	private GameObject BT_Sort_Right;
	// 主界面控件 Main Panel
	private UILabel LB_Name;
	private UILabel LB_Lv;
	private UILabel LB_EXP;
	private UILabel LB_FC;
	private UILabel LB_HP;
	private UILabel LB_DMG;
	private UILabel LB_SP;
	private UILabel LB_Hit;
	private UILabel LB_Dodge;
	private UILabel LB_Cirit;
	private UILabel LB_HeadShot;
	private UILabel LB_DMG_N;
	private UILabel LB_SP_N;
	private UILabel LB_Hit_N;
	private UILabel LB_Dodge_N;
	private UILabel LB_Cirit_N;
	private UILabel LB_HeadShot_N;
	private UILabel LB_Skill;
	private UILabel LB_SkillInf;
	private UISprite SP_SKillIcon;
	private UISprite SP_Emo;
	private UISlider PB_MainExp;
	private UISlider PB_MainHp;
	
	private GameObject Message;

	// 总览界面控件 Summarry
	private UILabel LB_Sumarry_Name;
	private UILabel LB_Sumarry_Info;
	private SPUI_Poly Poly_Summarry;

	// 生理界面控件 Physique
	private UILabel LB_Phy_Name;
	private SPUI_LevelPoint SL_Phy_Lv;
	private GameObject FR_Phy_NotMax;
	private GameObject FR_Phy_Max;
	
	private GameObject TG_Phy;
	private GameObject FR_Phy_Pan2;
	public GameObject BT_Phy_Left;
	/// <summary>
	/// Toggle for drug picking in the physique panel; ClickPhyToge flips it, and GetChoosePlane
	/// reports it as isTrans.
	/// </summary>
	private bool myPhyToge = true;
	public GameObject BT_Phy_Right;
	public GameObject BT_Phy_Use
	{
		get; private set;
	}
	public GameObject Phy_ItemPanel;

	// =========== 武器强化界面 Weapon Controls
	private UITexture SP_WIcon;
	private UISprite SP_WP_Parts;
	private UILabel	 LB_WP_Parts;
	private UILabel LB_WP_Name;
	private UISlider SL_WP_DMG;
	private UILabel LB_WP_DMG;
	// 强化按钮
	public GameObject BT_WP_Strengthen
	{	get; private set; }
	// 重制按钮
	public GameObject BT_WP_Reform
	{	get; private set; }

	private UILabel LB_WP_Tip;
	private SPUI_LevelPoint SL_WP_Level;
	private Queue<GameObject> FR_Cwp_Old = new Queue<GameObject>();

	// 武器重制界面 Controls
	private GameObject BT_WP_CloseCmp;
	private SPUI_LevelPoint SL_WPM_Lv;
	private GameObject NotMax;
	public GameObject BT_WPM_ONE
	{
		get; private set;
	}
	public GameObject BT_WPM_ALL
	{
		get;
		private set;
	}
	public GameObject BT_WPM_ITEM_TIP
	{
		get; private set;
	}

	// =========== 爆头率界面 Controls
	private SPUI_LevelPoint SL_HS_Level;
	private UISprite SP_HS_ItemIcon;
	private UILabel LB_HS_ItemCount;
	private UILabel LB_HS_Info;
	public GameObject BT_HS_Upgrad
	{
		get; private set;
	}
	public GameObject BT_HS_StartUpgrad
	{
		get; private set;
	}
	private GameObject FR_HS_Start;
	private GameObject FR_HS_Runing;
	private GameObject FR_HS_Max;
	private UISlider SL_HS_Time;
	private UILabel LB_HS_Time;
	private UILabel LB_HS_NeedOil;

	// Cule界面控件
	public GameObject BT_CU_GetMercenary
	{
		get; private set;
	}
	
	// 官头线索
	public List<GameObject> BT_Clues
	{
		get; private set;
	}

	// 表情界面控件 Emotion
	private UILabel LB_EmotionTipName;
	private UILabel LB_EmotionTipInfo;
	private UILabel LB_EMO_Name;
	private UILabel LB_EMO_Time;
	private UILabel LB_EMO_Function;
    private UISprite SP_EMO_Icon;
	
	// 线索界面控件 Clue
	private UILabel LB_CU_Count;
	private GameObject BT_CU_Clue1;
	private GameObject BT_CU_Clue2;
	private GameObject BT_CU_Clue3;
	private UILabel LB_CU_Trace;

	// 营救界面控件 Rescue
	public GameObject BT_RC_Rescue
	{
		get; private set;
	}
	private UILabel LB_RC_ItemCount;
	private UILabel LB_RC_Time;
	private UILabel LB_RC_OK;
	private UILabel LB;
	private UISprite SP_RC_ItemIcon;
	private GameObject BG1;

	#endregion

	#region Member Function

	/// <summary>
	/// Finds all widgets by path and hooks up handlers. The container frames (FR_Left, FR_Other,
	/// FR_Main and so on) are fetched before the children that are looked up relative to them, so
	/// this order has to be kept.
	/// </summary>
	protected override void InitializeSPUI()
	{
		/// 左侧按钮
		// 主界面
		BT_Close = GetbyPath("Anchor_Center/BT_Close");
		LB_Title = GetbyPath("Anchor_Center/LB_Title").GetComponent<UILabel>();
		FR_Left = GetbyPath("Anchor_Center/FR_Left/GD");
		BT_Main = GetbyPath("BT_Main", FR_Left);
		// 战力界面
		BT_FightLv = GetbyPath("BT_FightLv",FR_Left);
		// 生理界面
		BT_Physique = GetbyPath("BT_Physique",FR_Left);
		// 情绪界面
		BT_Emotion = GetbyPath("BT_Emotion",FR_Left);
		// 武器界面
		BT_Weapon = GetbyPath("BT_Weapon",FR_Left);
		// 武器专精
		BT_WeaponTrain = GetbyPath("BT_WeaponTrain",FR_Left);
		// 爆头率
		BT_HeadShot=GetbyPath("BT_HeadShot",FR_Left);
		// 搜寻速率
		BT_Exploration=GetbyPath("BT_Exploration",FR_Left);
		// 总览
		BT_Summary=GetbyPath("BT_Summary",FR_Left);
		// 统计
		BT_Statistics=GetbyPath("BT_Statistics",FR_Left);

		// selectSP starts as a child of BT_Main; ClickButton later reparents it.
		selectSP = GetbyPath("Select", BT_Main).transform;
		
		BT_LeftBTS_Down = GetbyPath("Anchor_Center/BT_Down");
		BT_LeftBTS_Up = GetbyPath("Anchor_Center/BT_Up");
		
		FR_Other = GetbyPath("Anchor_Center/FR_Other");

		/// 右侧按钮
		FR_Rescue = GetbyPath("FR_Rescue", FR_Other);
		FR_Clue = GetbyPath("FR_Clue", FR_Other);
		FR_FightLv=GetbyPath("FR_FightLv",FR_Other);
		FR_Physique=GetbyPath("FR_Physique",FR_Other);
		FR_Emotion=GetbyPath("FR_Emotion",FR_Other);
		FR_HeadShot=GetbyPath("FR_HeadShot",FR_Other);
		FR_Weapon=GetbyPath("FR_Weapon",FR_Other);
		FR_WeaponTrain=GetbyPath("FR_WeaponTrain",FR_Other);
		FR_Exploration=GetbyPath("FR_Exploration",FR_Other);
		FR_Summary=GetbyPath("FR_Summary",FR_Other);
		FR_Statistics=GetbyPath("FR_Statistics",FR_Other);

		FR_Main=GetbyPath("FR_Main",FR_Other);

		///////////////////////////////////////////// 主外面
		CollectionsRoot = FR_Main.transform.FindChild("Colletcion");
		LB_Money = FR_Main.transform.FindChild("LB_PrivateMoney").GetComponent<UILabel>();

		// 情绪提示界面
		LB_EmotionTipName = GetbyPath("LB_Name", FR_Tip).GetComponent<UILabel>();
		LB_EmotionTipInfo = GetbyPath("LB_Info", FR_Tip).GetComponent<UILabel>();

		LB_EMO_Name = GetbyPath("LB_Name", FR_Emotion).GetComponent<UILabel>();
		LB_EMO_Time = GetbyPath("LB_Time", FR_Emotion).GetComponent<UILabel>();
		LB_EMO_Function = GetbyPath("LB_Info", FR_Emotion).GetComponent<UILabel>();
		SP_EMO_Icon = GetbyPath("SP_Icon", FR_Emotion).GetComponent<UISprite>();

		//---------------- 切换按钮
		LB_Sort = GetbyPath("Anchor_Center/FR_Right/LB_Sort").GetComponent<UILabel>();
		BT_Sort_Left = GetbyPath("Anchor_Center/FR_Right/BT_Left");
		BT_Sort_Right = GetbyPath("Anchor_Center/FR_Right/BT_Right");
		// Both arrows share one handler; ChangeSort tells them apart by comparing the sender.
		RegisterUIButtonClick(BT_Sort_Left, ChangeSort);
		RegisterUIButtonClick(BT_Sort_Right , ChangeSort);

		// 主界面
		LB_Lv = GetbyPath("LB_Lv", FR_Main).GetComponent<UILabel>();
		LB_EXP = GetbyPath("PB_Exp/Label", FR_Main).GetComponent<UILabel>();
		LB_FC = GetbyPath("LB_FC", FR_Main).GetComponent<UILabel>();
		LB_HP = GetbyPath("PB_Hp/Label", FR_Main).GetComponent<UILabel>();
		LB_DMG = GetbyPath("GD/DMG/LB_Val", FR_Main).GetComponent<UILabel>();
		LB_SP = GetbyPath("GD/SP/LB_Val", FR_Main).GetComponent<UILabel>();
		LB_Hit = GetbyPath("GD/Hit/LB_Val", FR_Main).GetComponent<UILabel>();
		LB_Dodge = GetbyPath("GD/Dodge/LB_Val", FR_Main).GetComponent<UILabel>();
		LB_Cirit = GetbyPath("GD/Cirit/LB_Val", FR_Main).GetComponent<UILabel>();
		LB_HeadShot = GetbyPath("GD/HeadShot/LB_Val", FR_Main).GetComponent<UILabel>();
		LB_DMG_N = GetbyPath("GD/DMG/LB_Name", FR_Main).GetComponent<UILabel>();
		LB_SP_N =  GetbyPath("GD/SP/LB_Name", FR_Main).GetComponent<UILabel>();
		LB_Hit_N = GetbyPath("GD/Hit/LB_Name", FR_Main).GetComponent<UILabel>();
		LB_Dodge_N = GetbyPath("GD/Dodge/LB_Name", FR_Main).GetComponent<UILabel>();
		LB_Cirit_N = GetbyPath("GD/Cirit/LB_Name", FR_Main).GetComponent<UILabel>();
		LB_HeadShot_N = GetbyPath("GD/HeadShot/LB_Name", FR_Main).GetComponent<UILabel>();
		SP_Emo = GetbyPath("EMO", FR_Main).GetComponent<UISprite>();
		SL_WPM_Lv = GetbyPath("LvPoint", FR_WeaponTrain).GetComponent<SPUI_LevelPoint>();
		LB_Skill = GetbyPath("LB_Skill", FR_Main).GetComponent<UILabel>();
		SP_SKillIcon = GetbyPath("SP_Icon", FR_Main).GetComponent<UISprite>();
		LB_SkillInf = GetbyPath("LB_SkillInf", FR_Main).GetComponent<UILabel>();
		PB_MainExp = GetbyPath("PB_Exp", FR_Main).GetComponent<UISlider>();
		PB_MainHp = GetbyPath("PB_Hp", FR_Main).GetComponent<UISlider>();
		Message = GetbyPath("Message", FR_Main);
		// Clicking the model area shows one of the lines stored by RefreshMain.
		RegisterUIButtonClick(Message , ClickModel);

		// 总览界面
		LB_Sumarry_Name = GetbyPath("LB_Name", FR_Summary).GetComponent<UILabel>();
		LB_Sumarry_Info = GetbyPath("LB_Info", FR_Summary).GetComponent<UILabel>();
		Poly_Summarry = GetbyPath("Poly", FR_Summary).GetComponent<SPUI_Poly>();

		// 生理界面
		LB_Phy_Name = GetbyPath("LB_Name", FR_Physique).GetComponent<UILabel>();
		SL_Phy_Lv = GetbyPath("LvPoint", FR_Physique).GetComponent<SPUI_LevelPoint>();
		FR_Phy_Max = GetbyPath("MAX", FR_Physique);
		FR_Phy_NotMax = GetbyPath("NotMAX", FR_Physique);
		TG_Phy = GetbyPath("Check", FR_Phy_NotMax);
		// The check box flips myPhyToge through ClickPhyToge.
		RegisterUIButtonClick(TG_Phy.gameObject , ClickPhyToge);
		FR_Phy_Pan2 = GetbyPath("Plan/Wrap", FR_Phy_NotMax);
		BT_Phy_Left = GetbyPath("BT_Left", FR_Phy_NotMax);
		BT_Phy_Right = GetbyPath("BT_Right", FR_Phy_NotMax);
		Phy_ItemPanel = GetbyPath("Plan", FR_Phy_NotMax);
		// Both arrows go to MoveItems, which scrolls the drug strip and steps currentDrugId.
		RegisterUIButtonClick(BT_Phy_Left, MoveItems);
		RegisterUIButtonClick(BT_Phy_Right , MoveItems);
		BT_Phy_Use = GetbyPath("BT_Use", FR_Phy_NotMax);

		// 武器强化界面
		SP_WIcon = GetbyPath("Weapon/weapon_Icon", FR_Weapon).GetComponent<UITexture>();
		LB_WP_Name = GetbyPath("Weapon/LB_Name", FR_Weapon).GetComponent<UILabel>();
		SP_WP_Parts = GetbyPath("Weapon/SP_Parts", FR_Weapon).GetComponent<UISprite>();
		LB_WP_Parts = GetbyPath("Weapon/LB_Parts" ,FR_Weapon).GetComponent<UILabel>();
		SL_WP_DMG = GetbyPath("Weapon/SL_DMG", FR_Weapon).GetComponent<UISlider>();
		LB_WP_DMG = GetbyPath("Weapon/LB_DMG", FR_Weapon).GetComponent<UILabel>();
		BT_WP_Strengthen = GetbyPath("Weapon/BT_OK", FR_Weapon);
		LB_WP_Tip = GetbyPath("Weapon/LB_Tip", FR_Weapon).GetComponent<UILabel>();
		SL_WP_Level = GetbyPath("Weapon/LvPoint", FR_Weapon).GetComponent<SPUI_LevelPoint>();
		// 武器重制界面
		BT_WP_CloseCmp = GetbyPath("Cwp/BT_Close", FR_Weapon);
		// Closing only hides the Cwp frame; the cloned compare columns stay under it until the
		// next RefreshRefromWeapon.
		RegisterUIButtonClick(BT_WP_CloseCmp , ColseCompareWeapon);

		// 武器专精界面
		NotMax = GetbyPath("NotMAX", FR_WeaponTrain);
		BT_WPM_ONE=GetbyPath("BT_One", NotMax);
		BT_WPM_ALL=GetbyPath("BT_All", NotMax);
		BT_WPM_ITEM_TIP=GetbyPath("PackItem/SP_ItemBg", NotMax);

		SL_HS_Level = GetbyPath("LvPoint", FR_HeadShot).GetComponent<SPUI_LevelPoint>();

		// 爆头率界面
		FR_HS_Start = GetbyPath("FR_Start", FR_HeadShot);
		SP_HS_ItemIcon = GetbyPath("Item/SP_Icon", FR_HS_Start).GetComponent<UISprite>();
		LB_HS_ItemCount = GetbyPath("Item/LB_Count", FR_HS_Start).GetComponent<UILabel>();
		LB_HS_Info = GetbyPath("LB_Info", FR_HS_Start).GetComponent<UILabel>();
		BT_HS_StartUpgrad = GetbyPath("BT_OK", FR_HS_Start);
		FR_HS_Max = GetbyPath("FR_Max", FR_HeadShot);
		FR_HS_Runing = GetbyPath("FR_Runing", FR_HeadShot);
		SL_HS_Time = GetbyPath("SL_Time", FR_HS_Runing).GetComponent<UISlider>();
		BT_HS_Upgrad = GetbyPath("BT_OK", FR_HS_Runing);
		LB_HS_Time = GetbyPath("LB_Time", FR_HS_Runing).GetComponent<UILabel>();
		LB_HS_NeedOil = GetbyPath("LB_Oil", FR_HS_Runing).GetComponent<UILabel>();
		
		// 线索界面
		BT_CU_GetMercenary = GetbyPath("BT_Get", FR_Clue);
		BT_CU_Clue1 = GetbyPath("Clue1", FR_Clue);
		BT_CU_Clue2 = GetbyPath("Clue2", FR_Clue);
		BT_CU_Clue3 = GetbyPath("Clue3", FR_Clue);
		LB_CU_Trace = GetbyPath("LB_Count/LB_Trace", FR_Clue).GetComponent<UILabel>();

		// List order is clue 1, 2, 3, so clue index i maps to BT_Clues[i - 1] throughout the clue
		// methods.
		BT_Clues = new List<GameObject>();
		BT_Clues.Add(BT_CU_Clue1);
		BT_Clues.Add(BT_CU_Clue2);
		BT_Clues.Add(BT_CU_Clue3);
		
		LB_CU_Count = GetbyPath("LB_Count", FR_Clue).GetComponent<UILabel>();

		// 营救界面
		SP_RC_ItemIcon = GetbyPath("Item/SP_Icon", FR_Rescue).GetComponent<UISprite>();
		LB_RC_ItemCount = GetbyPath("Item/LB_Count", FR_Rescue).GetComponent<UILabel>();
		LB_RC_Time = GetbyPath("LB_Time", FR_Rescue).GetComponent<UILabel>();
		LB_RC_OK = GetbyPath("LB_OK", FR_Rescue).GetComponent<UILabel>();
		LB = GetbyPath("LB", FR_Rescue).GetComponent<UILabel>();
		BT_RC_Rescue = GetbyPath("BT_Rescue", FR_Rescue);
		BG1 = GetbyPath("Anchor_Center/BG/BG1");

		// Opens the main sub-panel and shows the label for the default sortType, which is FC
		// because it is enum value 0.
		ClickButton(BT_Main);
		ShowSortLabel(sortType);

		// Both arrow buttons share MoveLeftBts. The next statement snaps the left list to whole
		// rows when a drag ends, through the UIScrollView on FR_Left's parent, the same object
		// whose SpringPanel MoveLeftBts drives.
		UIEventListener.Get(BT_LeftBTS_Down).onClick += MoveLeftBts;
		UIEventListener.Get(BT_LeftBTS_Up).onClick += MoveLeftBts;

		(FR_Left.transform.parent.GetComponent<UIScrollView>()).onDragFinished += DragLeftButtonFinshed;
	}
	// 拖到最后
	void MoveLeftBts(GameObject go)
	{
		// 向上移动
		if(go == BT_LeftBTS_Up)
		{
			// Jumps the left button list to one of two fixed y targets: 0 for the up arrow and 540
			// for any other sender. Enabling the SpringPanel then animates the move.
			FR_Left.transform.parent.GetComponent<SpringPanel>().target = new Vector3(-412.1329f, 0, 0);
		}
		else // 向下移动
		{
			FR_Left.transform.parent.GetComponent<SpringPanel>().target = new Vector3(-412.1329f, 540, 0);
		}

		FR_Left.transform.parent.GetComponent<SpringPanel>().enabled = true;
	}

	/// <summary>
	/// Snaps the left list to the nearest multiple of 90 after a drag. The y position is truncated
	/// to int first, and then rounded by its remainder.
	/// </summary>
	void DragLeftButtonFinshed()
	{
		int rowHeight = 90;
		// Example: y = 130 gives rows 1 and remainder 40, which is below 45, so the target is 90.
		// y = 140 gives remainder 50, so the target is 180.
		int rows = (int)FR_Left.transform.parent.localPosition.y / rowHeight;
		int remainder = (int)FR_Left.transform.parent.localPosition.y % rowHeight;

		int dis = 0;
		// 向下移动,回到下边的位置
		if(remainder < rowHeight/2)
		{
			dis = rows * rowHeight;
		}
		else
		{
			dis = (rows + 1) * rowHeight;
		}

		FR_Left.transform.parent.GetComponent<SpringPanel>().target = new Vector3(-412.1329f, dis, 0);
	
		FR_Left.transform.parent.GetComponent<SpringPanel>().enabled = true;
	}

	/// <summary>
	/// Frame shown on the right; each panel switch deactivates it before activating the new one.
	/// </summary>
	GameObject currentPanel;
	// 进入文本点击处理
	public void ClickButton(GameObject sender)
	{
		// Switches sub-panels: hides any tip, stops the weapon upgrade effect, moves the icon
		// highlight, hides the old frame, and then shows the frame and title matching sender. A
		// sender matching none of the branches leaves title unchanged and currentPanel pointing at
		// the frame just hidden.
		Globals.MUIManager.HideTips();
		GetbyPath("T_UI_wuqishengji", FR_Weapon).SetActive(false);

		// lastBt is the SP_Icon child of the previously pressed button, so only one left button
		// shows its icon highlight at a time.
		if(lastBt != null)
			lastBt.SetActive(false);
		lastBt = sender.transform.FindChild("SP_Icon").gameObject;
		lastBt.SetActive(true);

		if(currentPanel != null)
			currentPanel.SetActive(false);
		
		if(sender == BT_Main)
		{
			title = Language.Instance.GetWord(1000100);
			FR_Main.SetActive(true);
			currentPanel = FR_Main;
		}
		else if(sender == BT_FightLv)
		{
			title = Language.Instance.GetWord(1000101);
			FR_FightLv.SetActive(true);
			currentPanel = FR_FightLv;
		}
		else if(sender == BT_Physique)
		{
			title = Language.Instance.GetWord(1000102);
			FR_Physique.SetActive(true);
			currentPanel = FR_Physique;
		}
		else if(sender == BT_Emotion)
		{
			title = Language.Instance.GetWord(1000103);
			FR_Emotion.SetActive(true);
			currentPanel = FR_Emotion;
		}else if(sender == BT_HeadShot)
		{
			title = Language.Instance.GetWord(1000106);
			FR_HeadShot.SetActive(true);
			currentPanel = FR_HeadShot;
		}
		else if(sender == BT_Weapon)
		{
			title = Language.Instance.GetWord(1000104);
			FR_Weapon.SetActive(true);
			currentPanel = FR_Weapon;
		}
		else if(sender == BT_WeaponTrain)
		{
			title = Language.Instance.GetWord(1000105);
			FR_WeaponTrain.SetActive(true);
			currentPanel = FR_WeaponTrain;
		}
		else if(sender == BT_Exploration)
		{
			title = Language.Instance.GetWord(1000107);
			FR_Exploration.SetActive(true);
			currentPanel = FR_Exploration;
		}
		else if(sender == BT_Summary)
		{
			title = Language.Instance.GetWord(1000108);
			FR_Summary.SetActive(true);
			currentPanel = FR_Summary;
		}
		else if(sender == BT_Statistics)
		{
			title = Language.Instance.GetWord(1000109);
			FR_Statistics.SetActive(true);
			currentPanel = FR_Statistics;
		}

		// Reparents the marker and resets its local transform so it sits on the new button at unit
		// scale.
		selectSP.parent = sender.transform;
		selectSP.localScale = Vector3.one;
		selectSP.localPosition = Vector3.zero;
		
		// Resetting the tween replays the scale pop on every switch, even when the same button is
		// pressed again.
		selectSP.GetComponent<TweenScale>().ResetToBeginning();
		selectSP.GetComponent<TweenScale>().enabled = true;
	}
	GameObject lastBt;
	
	public void CluePanel()
	{
		// Opened from outside rather than from a left button, so lastBt and selectSP stay on
		// whatever button was last pressed.
		title = Language.Instance.GetWord(1000110);
		currentPanel.SetActive(false);
		FR_Clue.SetActive(true);
		currentPanel = FR_Clue;
	}
	// ==================== 
	public void RescuePanel(string name, string weaponName= "" , bool isFront = true)
	{
		// Shows a mercenary lying dead, with the weapon mounts hidden and the timer labels
		// visible. isFront only mirrors the model holder's x between 82 and -82.
		title = Language.Instance.GetWord(1000111);
		currentPanel.SetActive(false);
		currentPanel = FR_Rescue;
		LB_RC_Time.gameObject.SetActive(true);
		LB.gameObject.SetActive(true);
		LB_RC_OK.gameObject.SetActive(false);

		// CreateMode reparents the shared model under this frame's Model node.
		Transform moduleParent = GetbyPath("Model" , FR_Rescue).transform;
		CreateMode(moduleParent , name , weaponName);
		model.transform.FindChild("wu_qi").gameObject.SetActive(false);

		Transform secondWeaponMount = model.transform.FindChild("wu_qi1");

		if(secondWeaponMount != null)
			secondWeaponMount.gameObject.SetActive(false);

		Animation anim = model.GetComponent<Animation>();
		anim.Play("Die");
		// Jumping the Die clip's time to its length makes the model appear in the final pose of
		// that clip instead of playing the fall.
		anim["Die"].time = anim["Die"].length;

		if(isFront)
			moduleParent.transform.localPosition = new Vector3(82, -94.8f, -30f);
		else
			moduleParent.transform.localPosition = new Vector3(-82, -94.8f, -30f);

		// The frame is activated last, after the model and labels are in place.
		FR_Rescue.SetActive(true);
		BT_RC_Rescue.SetActive(true);
	}

	/// <summary>
	/// Body and weapon instances shared by every view that calls CreateMode; weaponModel2 exists
	/// only when the body has a "wu_qi1" mount.
	/// </summary>
	GameObject model;
	GameObject weaponModel;
	GameObject weaponModel2;
	
	/// <summary>
	/// Builds or reuses the body under root and always rebuilds the weapons. The body is reused
	/// when its name contains the requested name; otherwise it is destroyed and loaded from
	/// "MercenaryPrefab/" + name. Any exception in the block is caught and not rethrown.
	/// </summary>
	void CreateMode(Transform root , string name , string weaponName)
	{
		try
		{
			// 创建Body
			if(model != null)
			{
				if(!model.name.Contains(name))
				{
					Destroy(model);
					model = null;
				}
			}
					
			if(model == null)
			{
				// Only the body's direct children are moved to the UI layer; deeper descendants
				// keep their layer.
				model = Globals.MResourceManager.CreatGameObjectAtLocal("MercenaryPrefab/" + name , root , Vector3.zero, Vector3.zero);

				// Set Layer...
				foreach(Transform t in model.transform)
					t.gameObject.layer = LayerMask.NameToLayer("UI");
			}
			
			// 显示Model
			model.transform.parent = root;
			model.transform.localPosition = Vector3.zero;
			model.transform.localScale = Vector3.one * 8138.0f;
			// Animation stays off while the weapons are swapped and is switched back on at the end
			// of the try block.
			model.GetComponent<Animation>().enabled = false;
			
			// 创建武器
			if(weaponModel != null)
			{
				// A previous weapon is always destroyed, so the following null check always passes
				// and the weapon is recreated on every call.
				Destroy(weaponModel);
				weaponModel = null;
				
				if(weaponModel2 != null)
				{
					Destroy(weaponModel2);
					weaponModel2 = null;
				}
			}
			
			if(weaponModel == null)
			{
				weaponModel = Globals.MResourceManager.CreatGameObjectAtLocal("Weapon/" + weaponName , model.transform.Find("wu_qi"), Vector3.zero, Vector3.zero);
				model.transform.FindChild("wu_qi").gameObject.SetActive(true);

				weaponModel.gameObject.layer = LayerMask.NameToLayer("UI");
				weaponModel.transform.localScale = Vector3.one;
				
				// A second copy of the same weapon prefab goes on "wu_qi1" when that mount exists.
				if(model.transform.Find("wu_qi1") != null)
				{
					weaponModel2 = Globals.MResourceManager.CreatGameObjectAtLocal("Weapon/" + weaponName , model.transform.Find("wu_qi1"), Vector3.zero, Vector3.zero);
					model.transform.FindChild("wu_qi1").gameObject.SetActive(true);
					
					weaponModel2.gameObject.layer = LayerMask.NameToLayer("UI");
					weaponModel2.transform.localScale = Vector3.one;
				}
			}
			
			model.GetComponent<Animation>().enabled = true;
		}
		catch{}
	}
	IEnumerator HDS()
	{
		yield return 0;

		if(model.transform.FindChild("z_tou").transform.localPosition.x < model.transform.FindChild("z_yao").transform.localPosition.x)
			model.transform.localPosition = new Vector3(208, -72f, 24f);
		else
			model.transform.localPosition = new Vector3(-52, -72f, 24f);

		FR_Rescue.SetActive(true);
	}

	/// <summary>
	/// Turns the rescue view into the success state: weapons shown again, model centred at x 43 and
	/// idling, and the timer, count and rescue button hidden. count is written to LB_RC_ItemCount
	/// even though that label is hidden here.
	/// </summary>
	public void RescueOK(int count)
	{
		GetbyPath("LB_Des" , FR_Rescue).SetActive(true);
		GetbyPath("LB_Des" , FR_Rescue).GetComponent<UILabel>().text = Language.Instance.GetWord(1000504); 
		SP_RC_ItemIcon.transform.parent.gameObject.SetActive(false);

		Animation anim = model.GetComponent<Animation>();
		model.transform.FindChild("wu_qi").gameObject.SetActive(true);

		Transform secondWeaponMount = model.transform.FindChild("wu_qi1");
		if(secondWeaponMount != null)
			secondWeaponMount.gameObject.SetActive(true);
		
		// Moves the model's parent rather than the model, matching how RescuePanel places it.
		model.transform.parent.transform.localPosition = new Vector3(43, -94.8f, -30f);
		
		foreach(Transform t in model.transform.FindChild("wu_qi"))
			t.gameObject.layer = LayerMask.NameToLayer("UI");

		anim.Play("Idle");

		GetbyPath("Moving", FR_Rescue).SetActive(false);
		LB_RC_ItemCount.gameObject.SetActive(false);
		BT_RC_Rescue.SetActive(false);
		LB_RC_ItemCount.text = count.ToString();
		LB_RC_OK.text = Language.Instance.GetWord(1000321); 
		LB_RC_Time.gameObject.SetActive(false);
		LB.gameObject.SetActive(false);
		LB_RC_OK.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the rescue cost and starts a fresh countdown of time seconds; any countdown already
	/// running is stopped first, so only one updates the label.
	/// </summary>
	public void RefreshRescie(int count, string icon, int time)
	{
		GetbyPath("LB_Des" , FR_Rescue).SetActive(false);
		SP_RC_ItemIcon.transform.parent.gameObject.SetActive(true);
		GetbyPath("Moving", FR_Rescue).SetActive(true);
		LB_RC_ItemCount.gameObject.SetActive(true);
		LB_RC_ItemCount.text = count.ToString();
		SP_RC_ItemIcon.spriteName = icon;
		
		LB_RC_Time.text = HelpUtil.FormatTime(time);
		daedTimeCount = time;
		if(RoutineDeadTime != null)
			StopCoroutine(RoutineDeadTime);
		RoutineDeadTime = StartCoroutine(DeadTime());
	}
	/// <summary>
	/// Remaining rescue seconds, written by DeadTime on each frame.
	/// </summary>
	private int daedTimeCount;
	Coroutine RoutineDeadTime;
	/// <summary>
	/// Recomputes the remaining time from real elapsed time instead of subtracting per frame, so
	/// frame rate and Time.timeScale do not affect it. The loop exits once the value reaches zero
	/// or below.
	/// </summary>
	IEnumerator DeadTime()
	{
		float startTIme = Time.realtimeSinceStartup;
		int startReshTme = daedTimeCount;

		while(daedTimeCount > 0)
		{
			// Example: start 60 s; after 12.7 real seconds the cast truncates to 12, giving 48.
			daedTimeCount = startReshTme - (int)(Time.realtimeSinceStartup - startTIme);
			yield return 0;
			LB_RC_Time.text = HelpUtil.FormatTime(daedTimeCount);
		}
	}
	// ==================== 

	SortType sortType;

	/// <summary>
	/// Steps sortType forward or back through FC, HP, WP, Get with wrap-around, then relabels and
	/// re-sorts the heads.
	/// </summary>
	void ChangeSort(GameObject sender)
	{
		// 下一个
		if(sender == BT_Sort_Right)
		{
			// Forward wraps Get (3) to (3 + 1) % 4 = 0, which is FC.
			sortType = (SortType)(((int)sortType + 1) % 4);
		}

		// 上一个
		if(sender == BT_Sort_Left)
		{
			// Adding 3 modulo 4 steps back one without going negative: FC (0) becomes (0 + 3) % 4
			// = 3, which is Get.
			sortType = (SortType)(((int)sortType + 3) % 4);
		}
		
		ShowSortLabel(sortType);
		BubbleMercenaryHead();
	}
	/// <summary>
	/// Each SortType value has its own localized word.
	/// </summary>
	void ShowSortLabel(SortType _sortType)
	{
		switch(_sortType)
		{
		case SortType.FC:
			LB_Sort.text = Language.Instance.GetWord(1000317);
			break;
		case SortType.WP:
			LB_Sort.text = Language.Instance.GetWord(1000318);
			break;
		case SortType.HP:
			LB_Sort.text = Language.Instance.GetWord(1000319);
			break;
		case SortType.Get:
			LB_Sort.text = Language.Instance.GetWord(1000320);
			break;
		}
	}
	
	// rest time
	int restEmotion;
	int restMainEmotion;
	/// <summary>
	/// Clears the emotion panel and stops its countdown.
	/// </summary>
	public void SetEmotionEmpty()
	{
		CancelInvoke("DesEmotion");
        SP_EMO_Icon.spriteName = string.Empty;

		LB_EMO_Name.text = string.Empty;
		LB_EMO_Function.text = string.Empty;
		LB_EMO_Time.text = string.Empty;
		GetbyPath("Line", FR_Emotion).SetActive(false);
		GetbyPath("LB_Des", FR_Emotion).SetActive(false);
	}
	/// <summary>
	/// Fills the emotion panel. With a positive restTime it starts a one-second repeating tick at
	/// once; otherwise no timer label is set.
	/// </summary>
	public void SetEmotion(string icon, string name, string info, int restTime)
	{
		GetbyPath("Line", FR_Emotion).SetActive(true);
		GetbyPath("LB_Des", FR_Emotion).SetActive(true);
		SP_EMO_Icon.spriteName = icon;
		LB_EMO_Name.text = name;
		LB_EMO_Function.text = info;
		// restEmotion is used only by the emotion panel timer. The main mood timer uses restMainEmotion.
		restEmotion = restTime;

		CancelInvoke("DesEmotion");
		// Cancelling first keeps a single repeating tick however often this is called.
		if(restEmotion > 0) InvokeRepeating("DesEmotion", 0, 1);
	}
	/// <summary>
	/// Shows restEmotion and then decrements it. Example: 3 displays 3, 2 and 1 on the first three
	/// ticks; the fourth tick takes it to -1, and SetEmotionEmpty clears the panel in the same
	/// frame.
	/// </summary>
	private void DesEmotion()
	{
		if(restEmotion >= 0)
		{
			LB_EMO_Time.text = HelpUtil.FormatTime(restEmotion);
			restEmotion--;
			if(restEmotion < 0)
			{
				SetEmotionEmpty();
				CancelInvoke("DesEmotion");
			}
		}
	}

	/// <summary>
	/// Clones the hidden template "Pfb" once per emotion, beside the template, and records each
	/// clone in EmotionItems. An existing id is overwritten in the dictionary, while the earlier
	/// clone stays in the scene.
	/// </summary>
	public void SetEmotionIcon(List<EmotionIcon> emotions)
	{
		GameObject EmotionPfb = GetbyPath("Anchor_Center/FR_Other/FR_Emotion/Emotions/Pfb");

		foreach(EmotionIcon ei in emotions)
		{
			GameObject e = null;
			e = GameObject.Instantiate(EmotionPfb) as GameObject;
			// The name holds the id so that ClickEmotionIcon can parse it back.
			e.name = ei.id.ToString();
			e.transform.parent = EmotionPfb.transform.parent;
			NormalizeTransform(e);
			e.SetActive(true);
			
			UISprite icon = GetbyPath("Pfb_Icon", e).GetComponent<UISprite>();
			icon.spriteName = ei.icon;
			
			UIEventListener.Get(e).onPress += ClickEmotionIcon;
			
			// Indexer assignment, so a repeated id replaces the entry instead of throwing.
			EmotionItems[ei.id] = new EmotionItem()
			{
				id = ei.id,
				obj = e,
				tips = ei.Info,
				name = ei.name,
			};
		}
	}
	
	/// <summary>
	/// Keyed by emotion id; filled by SetEmotionIcon and read by SetEmotion(List&lt;int&gt;) and
	/// ClickEmotionIcon.
	/// </summary>
	Dictionary<int,EmotionItem> EmotionItems = new Dictionary<int, EmotionItem>();

	/// <summary>
	/// Icons whose id is in actived are pressable and drawn at full colour. All others lose their
	/// collider, so they cannot show a tip, and are drawn as half-transparent black.
	/// </summary>
	public void SetEmotion(List<int> actived)
	{
		foreach(EmotionItem ei in EmotionItems.Values)
		{
			if(actived.Contains(ei.id))
			{
				ei.obj.GetComponent<BoxCollider>().enabled = true;
				GetbyPath("Pfb_Icon" , ei.obj).GetComponent<UISprite>().color = Color.white;
			}
			else
			{
				ei.obj.GetComponent<BoxCollider>().enabled = false;
				GetbyPath("Pfb_Icon" , ei.obj).GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);
			}
		}
	}
	
	/// <summary>
	/// Press shows the tip on the icon; release hides it. The sender name must parse as an int that
	/// is present in EmotionItems.
	/// </summary>
	public void ClickEmotionIcon(GameObject sender, bool Press)
	{
		if(Press == true)
		{
			int id = int.Parse(sender.name);
			
			// The tip is reparented under the pressed icon so it follows that icon, at a small
			// fixed offset.
			FR_Tip.transform.parent = sender.transform;
			FR_Tip.transform.localPosition = new Vector3(2,7,0);
			FR_Tip.transform.localScale = Vector3.one;

			SetEmotionTip(EmotionItems[id].name , EmotionItems[id].tips);
			FR_Tip.SetActive(true);
		}
		else
		{
			FR_Tip.SetActive(false);
		}
	}
	
	/// <summary>
	/// Bubble-sorts the head widgets in place by sibling index and then repositions the grid. Each
	/// swap moves child j + 1 to index j, which exchanges two neighbours. Every child name must be
	/// a key in merDic.
	/// </summary>
	public void BubbleMercenaryHead()
	{
		int archivedCount = 0;
		Transform PA = GetbyPath("Anchor_Center/FR_Right/SV_Hero/GD").transform;
		// Counts archived heads, which sets the boundary between the two sorted blocks.
		for (int i = 0; i < PA.childCount; i++)
		{
			if (merDic[PA.GetChild(i).name].archived)
				archivedCount ++;
		}
		// Get order puts non-archived heads first, sorted by clueCount descending, and leaves the
		// archived block in its relative order.
		if (sortType == SortType.Get)
		{
			for (int i = PA.childCount; i > 0; i--)
			{
				for (int j = 0; j < i-1; j++)
				{
					// Swaps when an archived head sits before a non-archived one. Example: [A
					// archived, B not] becomes [B, A].
					if (merDic[PA.GetChild(j).name].archived && !merDic[PA.GetChild(j+1).name].archived)
					{
						PA.GetChild(j + 1).SetSiblingIndex(j);
					}
				}
			}
			// Sorts only the first childCount - archivedCount heads, which is the non-archived
			// block.
			for (int i = PA.childCount - archivedCount; i > 0; i--)
			{
				for (int j = 0; j < i-1; j++)
				{
					if (merDic[PA.GetChild(j).name].clueCount < merDic[PA.GetChild(j+1).name].clueCount)
					{
						PA.GetChild(j + 1).SetSiblingIndex(j);
					}
				}
			}
			PA.GetComponent<UIGrid>().Reposition();
			return;
		}
		// For FC, HP and WP the archived heads move to the front instead. Example: [A not, B
		// archived, C archived] becomes [B, C, A].
		for (int i = PA.childCount; i > 0; i--)
		{
			for (int j = 0; j < i-1; j++)
			{
				if (!merDic[PA.GetChild(j).name].archived && merDic[PA.GetChild(j+1).name].archived)
				{
					PA.GetChild(j + 1).SetSiblingIndex(j);
				}
			}
		}
		// WP sorts the archived block by weaponType ascending and the rest by clueCount
		// descending.
		if (sortType == SortType.WP)
		{
			// Inner bounds keep the comparisons inside indices 0 to archivedCount - 1.
			for (int i = archivedCount; i > 0; i--)
			{
				for (int j = 0; j < i-1; j++)
				{
					if (merDic[PA.GetChild(j).name].weaponType > merDic[PA.GetChild(j+1).name].weaponType)
					{
						PA.GetChild(j + 1).SetSiblingIndex(j);
					}
				}
			}
			for (int i = PA.childCount - archivedCount; i > 0; i--)
			{
				// Starting j at archivedCount limits this pass to the non-archived tail.
				for (int j = archivedCount; j < archivedCount + i-1; j++)
				{
					if (merDic[PA.GetChild(j).name].clueCount < merDic[PA.GetChild(j+1).name].clueCount)
					{
						PA.GetChild(j + 1).SetSiblingIndex(j);
					}
				}
			}
			PA.GetComponent<UIGrid>().Reposition();
			return;
		}
		// FC and HP sort the archived block descending by fc or by maxHp; larger values rise to
		// the front.
		for (int i = archivedCount; i > 0; i--)
		{
			for (int j = 0; j < i-1; j++)
			{
				bool change = false;
				switch (sortType)
				{
				case SortType.FC:
					change = merDic[PA.GetChild(j).name].fc < merDic[PA.GetChild(j+1).name].fc ? true : false;
					break;
				case SortType.HP:
					change = merDic[PA.GetChild(j).name].maxHp < merDic[PA.GetChild(j+1).name].maxHp ? true : false;
					break;
				}
				
				if (change)
				{
					PA.GetChild(j + 1).SetSiblingIndex(j);
				}
			}
		}
		// The non-archived tail is ordered by clueCount descending, as in the WP branch.
		for (int i = PA.childCount - archivedCount; i > 0; i--)
		{
			for (int j = archivedCount; j < archivedCount + i-1; j++)
			{
				if (merDic[PA.GetChild(j).name].clueCount < merDic[PA.GetChild(j+1).name].clueCount)
				{
					PA.GetChild(j + 1).SetSiblingIndex(j);
				}
			}
		}
		// Repositioning applies the new sibling order to the grid layout.
		PA.GetComponent<UIGrid>().Reposition();
	}
	/// <summary>
	/// The caller's dictionary itself (a reference), keyed by the same strings as the head widget
	/// names.
	/// </summary>
	Dictionary<string, MercenaryHead> merDic;
	/// <summary>
	/// Rebuilds the hero list: hides every head, then reuses a head whose name matches the
	/// mercenary id, or clones the HeroItem template for a new one, fills it and reactivates it.
	/// Heads for ids no longer present stay hidden.
	/// </summary>
	public void SetMercenaryHead(ref Dictionary<string, MercenaryHead> mercenaries)
	{
		merDic = mercenaries;
		// Deactivates all current heads first; only the ones matched below are switched back on.
		ClearMercenaryPanel();
		
		GameObject Prefab = GetbyPath("Anchor_Center/FR_Right/SV_Hero/HeroItem");
		Transform Parent = GetbyPath("Anchor_Center/FR_Right/SV_Hero/GD").transform;
		foreach(MercenaryHead mh in mercenaries.Values)
		{
			GameObject mi;
			// Lookup by id string works because each head is renamed to mh.id further down.
			Transform old = Parent.FindChild(mh.id.ToString());
			if (old == null)
			{
				mi = GameObject.Instantiate(Prefab) as GameObject;
				mi.transform.parent = Parent;
				NormalizeTransform(mi);
			} else
				mi = old.gameObject;

			mh.obj = mi;

			SetLabelText(GetbyPath("LB_Level", mi), mh.level);
			UISprite hero = GetbyPath("SP_Hero", mi).GetComponent<UISprite>();
			UISprite lvsprite = GetbyPath("SP_Level", mi).GetComponent<UISprite>();
			hero.spriteName = mh.icon;
			
			// Non-archived heads are drawn as black silhouettes.
			if(!mh.archived)
			{
				lvsprite.color = Color.black;
				hero.color = Color.black;
			}
			else
			{
				lvsprite.color = Color.white;
				hero.color = Color.white;

				// Dead heads are tinted red on top of the white archived colour.
				if (mh.hp <= 0)
				{
					hero.color = new Color32(255,123,123,255);
				}
				
				// One badge countdown per mercenary id: a running coroutine for the same id is
				// stopped before the new one starts, so an older timer cannot hide a newer badge.
				if (mh.emoIcon != string.Empty)
				{
					var emo = GetbyPath("SP_Emotion", mi);
					emo.SetActive(true);
					emo.GetComponent<UISprite>().spriteName = mh.emoIcon;
					if (RestEMOTimeDic.ContainsKey(mh.id) && RestEMOTimeDic[mh.id] != null)
						StopCoroutine(RestEMOTimeDic[mh.id]);
					var cor = StartCoroutine(CountRestEMOTime(emo, mh.emoRestTime));
					RestEMOTimeDic[mh.id] = cor;
				}
			}
			// The HP bar shows only for archived mercenaries.
			GetbyPath("PG_HP", mi).SetActive(mh.archived);
			SetState(mi, mh.status);
			
			// Tracing
			string tracingStr = string.Empty;
			// Clue progress appears only on silhouettes and is capped in the text at 3/3. Example:
			// clueCount 2 gives the coloured 2 followed by "/3".
			if(!mh.archived)
			{
				if(mh.clueCount >= 3)
				{
					tracingStr = "[DEA202]3/3[-]";
				}else
				{
					tracingStr = "[DEA202]" + mh.clueCount + "[-]/3";
				}
			}
			
			// The naming has to happen before the sort, because BubbleMercenaryHead looks merDic
			// up by child name.
			mi.name = mh.id.ToString();
			
			SetLabelText(GetbyPath("LB_Count", mi) , tracingStr);
			
			// hp is passed in unchanged, so values above 1 show as a full bar.
			mi.transform.FindChild("PG_HP").gameObject.GetComponent<UIProgressBar>().value = mh.hp;
			
			mi.SetActive(true);
			
			RegisterUIButtonClick(mi , ClickHead);
		}
		// Sorts right after filling and disables the scroll view's SpringPanel so no leftover
		// spring motion keeps moving the list.
		Parent.GetComponent<UIGrid>().repositionNow = true;
		BubbleMercenaryHead();

		// 复位
		Parent.transform.parent.GetComponent<SpringPanel>().enabled = false;
	}
	/// <summary>
	/// Badge countdowns keyed by mercenary id; SetMercenaryHead stops and replaces them.
	/// </summary>
	private Dictionary<int, Coroutine> RestEMOTimeDic = new Dictionary<int, Coroutine>();
	/// <summary>
	/// Hides the badge after time seconds of scaled game time, or at once when time is zero or
	/// less.
	/// </summary>
	IEnumerator CountRestEMOTime(GameObject obj, int time)
	{
		if (time <= 0)
		{
			obj.SetActive(false);
			yield break;
		}
		yield return new WaitForSeconds(time);
		obj.SetActive(false);
	}
	/// <summary>
	/// Status 1, 2 and 3 each pick a status sprite; any other value hides the marker.
	/// </summary>
	public void SetState(GameObject obj, int status)
	{
		UISprite spt = GetbyPath("SP_Stu", obj).GetComponent<UISprite>();
		spt.gameObject.SetActive(true);
		if (status == 1)
		{
			spt.spriteName = "xunlian";
		}
		else if (status == 2)
		{
			spt.spriteName = "jiahao";
		}
		else if (status == 3)
		{
			spt.spriteName = "tansuo";
		}
		else
		{
			spt.gameObject.SetActive(false);
		}
	}
	
	List<GameObject> uselessMerHead = new List<GameObject>();
	/// <summary>
	/// Hides every child of the head grid except one named "HeroItem" and records it in
	/// uselessMerHead.
	/// </summary>
	void ClearMercenaryPanel()
	{
		GameObject PA = GetbyPath("Anchor_Center/FR_Right/SV_Hero/GD");
		foreach(Transform t in PA.transform)
		{
			if(t.name != "HeroItem")
			{
				t.gameObject.SetActive(false);
				uselessMerHead.Add(t.gameObject);
			}
		}
	}
	
	GameObject headSelect;
	/// <summary>
	/// 点击 -> 船员头像
	/// </summary>
	/// <param name="sender">Sender.</param>
	public void ClickHead(GameObject sender)
	{
		// Keeps one highlighted head: the previous SP_Choose is turned off before the new one is
		// turned on.
		if(headSelect != null)
		{
			headSelect.SetActive(false);
		}
		
		GameObject select = sender.transform.FindChild("SP_Choose").gameObject;
		select.SetActive(true);
		headSelect = select;
	}
	
	public void SetEmotionTip(string name, string info)
	{
		LB_EmotionTipName.text = name;
		LB_EmotionTipInfo.text = info;
	}

	/// <summary>
	/// Overwrites the emotion panel texts without touching its timer or divider.
	/// </summary>
	public void CurrentEmotionInfo(string Name, string Icon, string Function)
	{
		LB_EMO_Name.text = Name;
		LB_EMO_Function.text = Function;
		SP_EMO_Icon.spriteName = Icon;
	}
	
	/// <summary>
	/// Joins the given name with the sub-panel title, so it needs to be called after the panel
	/// switch to show the new title.
	/// </summary>
	public void SetTitle(string name)
	{
		LB_Title.text = name + "/" + title;
	}
	
	/// <summary>
	/// Fills the main page and rebuilds the model for name and weaponName. It then restarts the
	/// random speech timer, which reads speak on a later click. When isMax is true the exp text and
	/// bar show full, whatever exp and expVal hold.
	/// </summary>
	public void RefreshMain(string name, string weaponName, string lv, string exp, string fc, string hp, int dmg, int sp, int hit, int dodge, int cirit, int headshot,
	                        string skillName, string skillIcon, string skill, float expVal, float hpVal, bool isMax, string[] speak = null)
	{
		// Kept for ClickModel; null turns speech off.
		modleSpeak = speak;
		
		LB_Lv.text = lv;
		
		if(isMax)
		{
			LB_EXP.text = "MAX";
		}
		else
		{
			LB_EXP.text = exp;
		}
		
		// An empty fc leaves the label unchanged; it is never hidden here.
		if(!string.IsNullOrEmpty(fc))
		{
			LB_FC.gameObject.SetActive(true);
			LB_FC.text = fc;
		}
		
		LB_HP.text = hp;
		// 四维
		LB_DMG_N.text = Language.Instance.GetWord(1000114);
		LB_SP_N.text = Language.Instance.GetWord(1000115);
		LB_Hit_N.text = Language.Instance.GetWord(1000116);
		LB_Dodge_N.text = Language.Instance.GetWord(1000117);
		LB_Cirit_N.text = Language.Instance.GetWord(1000118);
		LB_HeadShot_N.text = Language.Instance.GetWord(1000119);
		
		LB_DMG.text = dmg.ToString();
		LB_SP.text = sp.ToString();
		LB_Hit.text = hit.ToString();
		LB_Dodge.text = dodge.ToString();
		LB_Cirit.text = cirit.ToString();
		LB_HeadShot.text = headshot.ToString();
		LB_Skill.text = skillName;
		LB_SkillInf.text = skill;
		SP_SKillIcon.spriteName = skillIcon+"Skill";
		if(isMax)
		{
			PB_MainExp.value = 1;
		}
		else
		{
			PB_MainExp.value = expVal;
		}
		PB_MainHp.value = hpVal;
		
		// The shared model is moved under the main frame's Model node and set to idle.
		Transform moduleParent = GetbyPath("Model" , FR_Main).transform;
		CreateMode(moduleParent , name , weaponName);
		model.GetComponent<Animation>().Play("Idle");

		// 播放台词
		RandomTalk();
	}

	/// <summary>
	/// Shows the main-page mood icon while restTIme is positive and hides it after that many
	/// one-second ticks. The label is not updated, only hidden at the end.
	/// </summary>
	public void RefreshMainEMO(string icon, int restTIme)
	{
		restMainEmotion = restTIme;
		if(restTIme > 0)
		{
			SP_Emo.spriteName = icon;
			SP_Emo.gameObject.SetActive(true);
		}
		else
		{
			SP_Emo.gameObject.SetActive(false);
		}
		
		CancelInvoke("DesMainEmotion");
		if(restMainEmotion > 0) InvokeRepeating("DesMainEmotion", 0, 1);
	}
	/// <summary>
	/// Same countdown as DesEmotion, but it only hides SP_Emo. Example: 2 hides it on the third
	/// tick, about two seconds after the call.
	/// </summary>
	private void DesMainEmotion()
	{
		if(restMainEmotion >= 0)
		{
			restMainEmotion--;
			if(restMainEmotion < 0)
			{
				SP_Emo.gameObject.SetActive(false);
				CancelInvoke("DesMainEmotion");
			}
		}
	}
	
	// 根节点
	public Transform CollectionsRoot
	{
		get; private set;
	}

	private UILabel LB_Money;

	/// <summary>
	/// Writes the money label and fills collection slots in dictionary order, then hides every
	/// unused slot. Example: 3 items fill slots 0 to 2 and hide the rest.
	/// </summary>
	public void SetColletction(Dictionary<int , string> items , long money)
	{
		// 设置贡献值
		LB_Money.text = money.ToString();

		int i = 0;
		foreach(KeyValuePair<int , string> cltm in items)
		{
			// At the seventh item the method returns, which also skips the hiding loop, so only
			// six slots are filled.
			if(i> 5) return;
			
			Transform tran = CollectionsRoot.GetChild(i);
			tran.GetComponent<UISprite>().spriteName = cltm.Value;
			tran.name = cltm.Key.ToString();
			tran.gameObject.SetActive(true);
			i ++;
		}
		// 关闭剩余的
		for(; i < CollectionsRoot.childCount; ++i)
		{
			CollectionsRoot.GetChild(i).gameObject.SetActive(false);
		}
	}

	Coroutine routineTalk;
	/// <summary>
	/// Only one pending speech timer exists; a new RefreshMain restarts it.
	/// </summary>
	void RandomTalk()
	{
		if(routineTalk != null) StopCoroutine(routineTalk);

		routineTalk = StartCoroutine(RandomSpeak());
	}
	/// <summary>
	/// Speaks once after a random 5 to 10 seconds, and only if the main page is visible; it does
	/// not repeat.
	/// </summary>
	IEnumerator RandomSpeak()
	{
		float time = UnityEngine.Random.Range(5.0f , 10.0f);
		yield return new WaitForSeconds(time);
	
		if(FR_Main.activeInHierarchy)
			ClickModel(Message);
	}
	string[] modleSpeak;
	/// <summary>
	/// Shows a random stored line as a tip at the "Pop" child of go, then (re)arms a 5-second hide.
	/// </summary>
	private void ClickModel(GameObject go)
	{
		if(modleSpeak == null)
		{
			return;
		}
		Globals.MUIManager.CreatTips(modleSpeak[UnityEngine.Random.Range(0,modleSpeak.Length)], go.transform.FindChild("Pop").transform.position, 6);
		// Resetting _time restarts the countdown of a hide coroutine already running; showTip
		// stops a second one from starting.
		time = 5;
		_time = 0;
		if(!showTip)
			StartCoroutine(hideMessage());
	}
	
	private float _time;
	private float time = 5f;
	private bool showTip = false;
	/// <summary>
	/// Counts scaled frame time up to time and then hides all tips through the UI manager.
	/// </summary>
	IEnumerator hideMessage()
	{
		showTip = true;
		while(_time < time)
		{
			_time += Time.deltaTime;
			yield return 0;
		}
		showTip = false;
		Globals.MUIManager.HideTips();
	}

	/// <summary>
	/// The radar polygon takes attrs as given.
	/// </summary>
	public void RefreshSummary(string name, string info, float[] attrs) 
	{
		LB_Sumarry_Name.text = name;
		LB_Sumarry_Info.text = info;
		
		Poly_Summarry.value = attrs;
	}
	
	/// <summary>
	/// Writes vals in the order of the GD children. Extra values are ignored, and children beyond
	/// vals.Length keep their old text.
	/// </summary>
	public void RefreshStatistics(int[] vals)
	{
		Transform PA = FR_Statistics.transform.FindChild("GD");
		
		for(int i = 0; i < PA.childCount; i++) 
		{
			if (vals.Length > i)
				PA.GetChild(i).FindChild("LB_Val").GetComponent<UILabel>().text = vals[i].ToString();
		}
	}
	
	/// <summary>
	/// A negative nextHit marks the level as maxed: NextData is hidden and the exp bar is shown
	/// full.
	/// </summary>
	public void RefreshFightLv(int hit, int nextHit, int lv, int expFrom, int expTo)
	{
		GetbyPath("LB_Lv", FR_FightLv).GetComponent<UILabel>().text = lv.ToString();
		GetbyPath("LB_Hit", FR_FightLv).GetComponent<UILabel>().text = hit.ToString();
		
		bool isMax = nextHit < 0;
		GetbyPath("NextData", FR_FightLv).SetActive(!isMax);
		GetbyPath("Max", FR_FightLv).SetActive(isMax);

		if(isMax)
		{
			GetbyPath("LB_Exp", FR_FightLv).GetComponent<UILabel>().text = "MAX";
			GetbyPath("EXP_bar", FR_FightLv).GetComponent<UISlider>().value = 1;
		}
		else
		{
			GetbyPath("LB_Exp", FR_FightLv).GetComponent<UILabel>().text = expFrom + "/" + expTo;
			// Example: expFrom 30 and expTo 120 give a bar at 0.25 and the text "30/120".
			GetbyPath("EXP_bar", FR_FightLv).GetComponent<UISlider>().value = (float)expFrom / (float)expTo;
		}

		// Written even when NextData is hidden at max.
		GetbyPath("NextData/NextHit", FR_FightLv).GetComponent<UILabel>().text = nextHit.ToString();
	}
	
	/// <summary>
	/// A negative nextValue means max level, with the same sentinel as RefreshFightLv.
	/// </summary>
	public void RefreshExploration(int lv, int survivalValue, int nextValue)
	{
		bool isMax = nextValue < 0;
		
		GetbyPath("LB_Lv", FR_Exploration).GetComponent<UILabel>().text = lv.ToString();
		GetbyPath("Data/Val1", FR_Exploration).GetComponent<UILabel>().text = survivalValue.ToString();
		
		GetbyPath("Data/Max", FR_Exploration).SetActive(isMax);
		GetbyPath("Data/NotMax", FR_Exploration).SetActive(!isMax);
		
		GetbyPath("Data/NotMax/Val2", FR_Exploration).GetComponent<UILabel>().text = nextValue.ToString();
	}

	/// <summary>
	/// Drug id required for the next physique level, compared against the strip ids 401 to 405.
	/// </summary>
	private int _phy_needitemID;
	/// <summary>
	/// Drug currently under the picker; MoveItems and ClickPhyToge move it, and GetChoosePlane
	/// reports it.
	/// </summary>
	public int currentDrugId;
	private GameObject selectedDrug;

	/// <summary>
	/// Each arrow press moves the strip's spring target by 75 units and steps currentDrugId by one.
	/// </summary>
	private void MoveItems(GameObject go)
	{
		if(go == BT_Phy_Right)
		{
			Phy_ItemPanel.GetComponent<SpringPanel>().target += new Vector3(75, 0, 0);
			currentDrugId ++;
			// Keeps the id cycling within a five-step window. Moving right from 405 gives 406,
			// which becomes 401. Moving left from 401 gives 400, which becomes 405.
			if(currentDrugId > 405)
				currentDrugId -= 5;
		}

		if(go == BT_Phy_Left)
		{
			Phy_ItemPanel.GetComponent<SpringPanel>().target -= new Vector3(75, 0, 0);
			currentDrugId --;
			if(currentDrugId < 401 )
				currentDrugId += 5;
		}

		Phy_ItemPanel.GetComponent<SpringPanel>().enabled = true;
	}
	
	/// <summary>
	/// Lets the caller read the toggle state and the chosen drug id when the use button is pressed.
	/// </summary>
	public void GetChoosePlane(out bool isTrans, out int drugID)
	{
		isTrans = myPhyToge;
		drugID = currentDrugId;
	}

	/// <summary>
	/// Sets one attribute row: slider now/max, the same word in both name labels, current value in
	/// Val1 and next value in Val2.
	/// </summary>
	private void SetPhyAtr(string trans, Attribute atr, int name)
	{
		GetbyPath("GD/" + trans + "/Slider", FR_Physique).GetComponent<UISlider>().value = atr.now / atr.max;
		GetbyPath("GD/" + trans + "/Name1", FR_Physique).GetComponent<UILabel>().text = Language.Instance.GetWord(name);
		GetbyPath("GD/" + trans + "/Name2", FR_Physique).GetComponent<UILabel>().text = Language.Instance.GetWord(name);
		GetbyPath("GD/" + trans + "/Val1", FR_Physique).GetComponent<UILabel>().text = atr.now.ToString();
		GetbyPath("GD/" + trans + "/Val2", FR_Physique).GetComponent<UILabel>().text = atr.next.ToString();
	}
	/// <summary>
	/// Max-level version that shows only the current value.
	/// </summary>
	private void SetPhyAtrMax(string trans , Attribute atr , int name)
	{
		GetbyPath("GD/" + trans + "/Slider", FR_Phy_Max).GetComponent<UISlider>().value = atr.now / atr.max;
		GetbyPath("GD/" + trans + "/Name1", FR_Phy_Max).GetComponent<UILabel>().text = Language.Instance.GetWord(name);
		GetbyPath("GD/" + trans + "/Val1", FR_Phy_Max).GetComponent<UILabel>().text = atr.now.ToString();
	}

	/// <summary>
	/// Refreshes the physique page. At or above maxLevel it shows the final stats; otherwise it
	/// shows the preview rows and the drug counts, and resets the drug picker.
	/// </summary>
	public void RefreshPhysique(string name, string icon, int level,
	                            Attribute hp, Attribute melee, Attribute shot, Attribute dodge,
	                            int needId,
	                            List<ItemUIData> items , byte maxLevel, int TransMed)
	{
		LB_Phy_Name.text = name;

		SL_Phy_Lv.Level = level;

		// Example: level 5 and maxLevel 5 count as max.
		bool isMax = level >= maxLevel;
		FR_Phy_NotMax.SetActive(!isMax);
		FR_Phy_Max.SetActive(isMax);
		// ps. 满级不显示提升值
		GetbyPath("GD", FR_Physique).SetActive(!isMax);

		if(selectedDrug != null)
			selectedDrug.SetActive(false);

		// max 
		if(isMax)
		{
			SetPhyAtrMax("HP", hp, 1000010);
			SetPhyAtrMax("AT", melee, 1000127);
			SetPhyAtrMax("ST", shot, 1000126);
			SetPhyAtrMax("DG", dodge, 1000117);
		}
		else
		{
			SetPhyAtr("HP", hp, 1000010);
			SetPhyAtr("AT", melee, 1000127);
			SetPhyAtr("ST", shot, 1000126);
			SetPhyAtr("DG", dodge, 1000117);
			
			_phy_needitemID = needId;

			// 药品列表
			foreach(ItemUIData iud in items)
			{
				// The item whose id equals TransMed goes to its own icon and count labels instead
				// of the strip.
				if(iud.id == TransMed)
				{
					GetbyPath("Icon", FR_Phy_NotMax).GetComponent<UISprite>().spriteName = iud.itemIcon;
					GetbyPath("Count406", FR_Phy_NotMax).GetComponent<UILabel>().text = iud.itemCount.ToString();
					continue;
				}
				// Other items are found by id as a child of the strip, so every such id must match
				// a strip child name.
				GameObject Go = GetbyPath(iud.id.ToString(), FR_Phy_Pan2);
				UISprite sp = GetbyPath("Icon", Go).GetComponent<UISprite>();
				Go.GetComponent<SPUI_Zoom>().Count = iud.itemCount;
				sp.spriteName = iud.itemIcon;
			}

			// Setting true and then calling the toggle flips it to false, so each refresh ends in
			// the locked mode, which focuses on the required drug.
			myPhyToge = true;

			ClickPhyToge(null);
		}
	}
	
	/// <summary>
	/// 从高级拿取药品
	/// 初始化时触发
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void ClickPhyToge(GameObject sender)
	{
		// The false mode locks the arrows and highlights only the required drug, selecting it and
		// scrolling to it. The true mode unlocks the arrows, blacks out the required drug and
		// greys out any drug whose count is 0 or below.
		myPhyToge = !myPhyToge;
		GetbyPath("S" , TG_Phy.gameObject).SetActive(myPhyToge);
		// 从高级拿取药品
		if(!myPhyToge)
		{
			ButtonEnable(BT_Phy_Left, false);
			ButtonEnable(BT_Phy_Right , false);
			
			// Walks the fixed strip ids 401 to 405.
			for(int i = 401; i < 406; ++i)
			{
				GameObject Go = GetbyPath(i.ToString(), FR_Phy_Pan2);
				UISprite sp = GetbyPath("Icon", Go).GetComponent<UISprite>();
				sp.color = Color.white;
				if(i == _phy_needitemID) 
				{
					sp.color = Color.white;
					if(Go.GetComponent<SPUI_Zoom>().Count <= 0)
					{
						sp.color = Color.gray; 
					}
					// Pins the selection to the required drug while the arrows are locked.
					currentDrugId = i;
					StartCoroutine(Repos(i));
				}
				else
					sp.color = Color.black;	
			}
		}
		else
		{
			ButtonEnable(BT_Phy_Left, true);
			ButtonEnable(BT_Phy_Right , true);
			
			for(int i = 401; i < 406; ++i)
			{
				GameObject Go = GetbyPath(i.ToString(), FR_Phy_Pan2);
				UISprite sp = GetbyPath("Icon", Go).GetComponent<UISprite>();
				sp.color = Color.white;
				if(i == _phy_needitemID) 
				{
					sp.color = Color.black;
				}
				else
				{
					sp.color = Color.white;
					if(Go.GetComponent<SPUI_Zoom>().Count <= 0)
					{
						sp.color = Color.gray; 
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits 0.1 s before scrolling, then centres the strip on drug i.
	/// </summary>
	IEnumerator Repos(int i)
	{
		yield return new WaitForSeconds(0.1f);
		
		// Example: i = 403 gives 403 % 400 = 3, so x = 3 * 75 + 20.15067 = 245.15067.
		FR_Phy_Pan2.transform.parent.GetComponent<SpringPanel>().target = new Vector3(i%400 * 75 + 20.15067f , -106f , 0);
		FR_Phy_Pan2.transform.parent.GetComponent<SpringPanel>().enabled = true;
	}
	
	/// <summary>
	/// Fills up to the weapon slots and the main weapon panel. BT_WP_Reform is cleared first and is
	/// set again only by a slot in the Now state, so without one it stays null. attrs must have at
	/// least 7 entries: index 0 is damage and 1 to 6 are the listed rows.
	/// </summary>
	public void RefreshWeapon(List<WeaponUIData> weapons, int strengthenCount, string strengthenIcon, int reformCount, string reformIcon, int strengthenLevel, float strengthen, List<Attribute> attrs)
	{
		BT_WP_Reform = null;
		// Slots are filled from "Weapon3" downward, so the first weapon in the list goes to
		// Weapon3, the second to Weapon2, and so on.
		int i=3;
		foreach(WeaponUIData wid in weapons)
		{
			GameObject Go = GetbyPath("SV_Weapon/GD/Weapon" + i ,FR_Weapon);
			i--;
			GetbyPath("BT_OK", Go).SetActive(false);
			GetbyPath("weapon_Icon", Go).GetComponent<UITexture>().mainTexture = Resources.Load("UI/UIAtlas/UITextrue/Weapon/" + wid.icon) as Texture2D;
			// Old: every child is hidden except "NO", a black background and a black icon.
			if(wid.state == WeaponUIData.State.Old)
			{
				foreach(Transform t in Go.transform)
				{
					t.gameObject.SetActive(false);
					if(t.name == "NO") t.gameObject.SetActive(true);
					if(t.name == "SP_BG")
					{
						t.gameObject.SetActive(true);
						t.GetComponent<UISprite>().color = Color.black;
					}
					if(t.name == "weapon_Icon")
					{
						t.gameObject.SetActive(true);
						t.GetComponent<UITexture>().color = Color.black;
					}
				}
			}
			// New: same as Old but with "Lock" and a dark translucent icon tint.
			if(wid.state == WeaponUIData.State.New)
			{
				foreach(Transform t in Go.transform)
				{
					t.gameObject.SetActive(false);
					if(t.name == "Lock") t.gameObject.SetActive(true);
					if(t.name == "SP_BG")
					{
						t.gameObject.SetActive(true);
						t.GetComponent<UISprite>().color = Color.black;
					}
					if(t.name == "weapon_Icon")
					{
						t.gameObject.SetActive(true);
						t.GetComponent<UITexture>().color = new Color32(0, 0, 1 , 112);
					}
				}
			}
			// Now: every child is shown except "Lock" and "NO", at full colour.
			if(wid.state == WeaponUIData.State.Now)
			{
				foreach(Transform t in Go.transform)
				{
					t.gameObject.SetActive(true);
					if(t.name == "Lock" || t.name == "NO") t.gameObject.SetActive(false);
					if(t.name == "SP_BG") t.GetComponent<UISprite>().color = Color.white;
					if(t.name == "weapon_Icon") t.GetComponent<UITexture>().color = Color.white;
				}
				
				// An empty reformIcon means reform is locked, so the parts display and the reform
				// button are hidden.
				bool isLock = reformIcon == string.Empty;
				GetbyPath("LB_Parts", Go).SetActive(!isLock);
				SetLabelText(GetbyPath("LB_Parts", Go), reformCount + "/1");
				GetbyPath("SP_Parts", Go).GetComponent<UISprite>().spriteName = reformIcon;
				GetbyPath("SP_Parts", Go).SetActive(!isLock);
				// 刷新
				SP_WIcon.mainTexture = Resources.Load("UI/UIAtlas/UITextrue/Weapon/" + wid.icon) as Texture2D;
				SP_WP_Parts.spriteName = strengthenIcon;
				LB_WP_Name.text =  wid.name;
				LB_WP_Parts.text = strengthenCount + "/1";
				
				GameObject BTREn = GetbyPath("Weapon/BT_OK", FR_Weapon);
				BT_WP_Reform = GetbyPath("BT_OK", Go);
				BT_WP_Reform.SetActive(!isLock);
				
				// At the top strengthen level with at least one reform part, strengthening is
				// disabled and reform enabled; in every other case it is the reverse.
				if (strengthenLevel == PlayerData.Instance.DataReadOnly.MaxWeaponLv && reformCount >= 1)
				{
					ButtonEnable(BTREn, false);
					ButtonEnable(BT_WP_Reform, true);
				}
				else
				{
					ButtonEnable(BTREn, true);
					ButtonEnable(BT_WP_Reform, false);
				}
			}
			Go.SetActive(true);
		}
		
		// Distance and Reload are formatted with two decimals; the rest use default formatting.
		SetWeaponAttribute("SP", attrs[1], 1000115);
		SetWeaponAttribute("Cirit", attrs[2], 1000118);
		SetWeaponAttribute("Distance", attrs[3], 1000128, "0.00");
		SetWeaponAttribute("Reload", attrs[4], 1000129, "0.00");
		SetWeaponAttribute("Expend", attrs[5], 1000130);
		SetWeaponAttribute("Clip", attrs[6], 1000131);
		
		// Damage uses its own slider and label instead of a GD row.
		SL_WP_DMG.value = attrs[0].now * 1f /  attrs[0].max;
		LB_WP_DMG.text = attrs[0].now.ToString();
		
		// Truncates the fraction to whole percent, for example 0.456 becomes 45%.
		float fff = strengthen * 100f;
		int percent = (int)fff;
		LB_WP_Tip.text = string.Format("{0}{1}", Language.Instance.GetWord(1000300), " " + percent + "%");
		
		// 等级
		SL_WP_Level.Level = strengthenLevel;

		// The strengthen button and its tip are shown only below MaxWeaponLv.
		if(strengthenLevel < PlayerData.Instance.DataReadOnly.MaxWeaponLv)
		{
			BT_WP_Strengthen.SetActive(true);
		}
		else
		{
			BT_WP_Strengthen.SetActive(false);
		}
		// 当前等级强化未完成
		if(strengthenLevel < PlayerData.Instance.DataReadOnly.MaxWeaponLv)
		{
			BT_WP_Strengthen.SetActive(true);
			LB_WP_Tip.enabled = true;
		}
		else
		{
			BT_WP_Strengthen.SetActive(false);
			LB_WP_Tip.enabled = false;
		}
	}
	
	/// <summary>
	/// Sets one weapon stat row; when fromat is given it is applied only to non-zero values.
	/// Example: "0.00" turns 1.5 into "1.50", while 0 prints as "0".
	/// </summary>
	private void SetWeaponAttribute(string root, Attribute atr, int name, string fromat = null)
	{
		GameObject Go = GetbyPath("GD/" + root, FR_Weapon);
		Go.transform.FindChild("Slider").GetComponent<UISlider>().value = atr.now / atr.max;
		if(fromat == null)
		{
			Go.transform.FindChild("Val").GetComponent<UILabel>().text = atr.now.ToString();
		}
		else
		{
			// 数值为0 时 不选择格式
			if(atr.now!=0)
			{
				Go.transform.FindChild("Val").GetComponent<UILabel>().text = atr.now.ToString(fromat);
			}else
			{
				Go.transform.FindChild("Val").GetComponent<UILabel>().text = atr.now.ToString();
			}
		}
		Go.transform.FindChild("Name").GetComponent<UILabel>().text = Language.Instance.GetWord(name);
		Go = null;
	}

	/// <summary>
	/// 点亮一个点
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="type">Type.</param>
	public UIWidget LightOnePoint(int index, PointType type)
	{
		// Returns the light widget at index from the level-point bar that type selects, or null
		// for a value outside the switch.
		switch(type)
		{
		case PointType.WeaponStrengthen:
			return SL_WP_Level.GetLightWidget(index);
		case PointType.HeadShot:
			return SL_HS_Level.GetLightWidget(index);
		case PointType.BodyLv:
			return SL_Phy_Lv.GetLightWidget(index);
		case PointType.WeaponMaster:
			return SL_WPM_Lv.GetLightWidget(index);
		}
		return null;
	}
	
	IEnumerator HideMask()
	{
		yield return new WaitForSeconds(0.67f);
		BG1.SetActive(false);
	}
	
	/// <summary>
	/// 武器attack增加显示
	/// </summary>
	/// <param name="val">Value.</param>
	public void AddStrengthenVal(int val)
	{
		// Replays every particle system under the upgrade effect and floats a "+val" copy of the
		// damage label, which is destroyed after 2 s.
		GameObject AttackAdd = GetbyPath("LB_AttackAdd", FR_Weapon);
		
		GameObject P = GetbyPath("T_UI_wuqishengji", FR_Weapon);
		P.SetActive(true);
		foreach(Transform t in P.transform)
		{
			t.GetComponent<ParticleSystem>().Stop();
			t.GetComponent<ParticleSystem>().Play();	
		}
		
		// The clone is placed at the template's position and parented beside it, so the template
		// itself stays hidden and reusable.
		GameObject f = GameObject.Instantiate(AttackAdd) as GameObject;
		
		f.transform.localPosition = AttackAdd.transform.localPosition;
		f.transform.parent = AttackAdd.transform.parent;
		f.GetComponent<UILabel>().text = "+"+val;
		f.transform.localScale = Vector3.one;
		
		f.SetActive(true);
		
		Destroy(f, 2.0f);
	}
	
	private void ColseCompareWeapon(GameObject sender)
	{
		GetbyPath("Cwp" , FR_Weapon).SetActive(false);
	}
	/// <summary>
	/// Opens the compare overlay and builds one column per weapon from the FR_Cwp template. It
	/// returns the column's BT_OK buttons, each renamed to its weapon id, so the caller can tell
	/// them apart.
	/// </summary>
	public List<GameObject> RefreshRefromWeapon(List<CompareWeapon> weapons)
	{
		GetbyPath("Cwp" ,FR_Weapon).SetActive(true);

		List<GameObject> lst = new List<GameObject>();
		GameObject FR_Cwp = GetbyPath("Cwp/GD/FR_Cwp", FR_Weapon);
		// Clears the siblings of the template left by a previous call before new columns are
		// cloned.
		DeleteBrothers(FR_Cwp);
		
		int i = 0;
		foreach (CompareWeapon w in weapons)
		{
			GameObject go = Instantiate(FR_Cwp) as GameObject;
			GetbyPath("LB_Name" , go).GetComponent<UILabel>().text = w.name;
			GetbyPath("SP_Icon" , go).GetComponent<UISprite>().spriteName = w.icon;
			
			Transform PA = GetbyPath("GD_SL/SL" , go).transform;
			
			SetReformWeaponAtr(PA , w.dmg , 1000114);
			SetReformWeaponAtr(PA , w.sp , 1000115);
			SetReformWeaponAtr(PA , w.cirit , 1000118);
			SetReformWeaponAtr(PA , w.distance , 1000128 , "0.00");
			SetReformWeaponAtr(PA , w.expend , 1000130);
			SetReformWeaponAtr(PA , w.clip , 1000131);
			SetReformWeaponAtr(PA , w.reload , 1000129 , "0.00");

			go.name = w.id.ToString();
			go.transform.parent = FR_Cwp.transform.parent;
			
			NormalizeLocalScale(go);
			go.SetActive(true);

			// The button name, not its parent, carries the id.
			GameObject BT = GetbyPath("BT_OK" , go);
			BT.name = w.id.ToString();
			lst.Add(BT);
			
			// Centres the columns 336 apart. Example: 3 weapons give x = -336, 0 and 336; 2
			// weapons give -168 and 168.
			int x = (int)((i - ((float)(weapons.Count - 1) / 2.0f)) * 336.0f);
			go.transform.localPosition = new Vector3(x , 0, 0);
			i ++;
		}
		((FR_Cwp.transform.parent).gameObject).SetActive(true);
		return lst;
	}
	
	/// <summary>
	/// Clones one attribute row from pfb and fills it with the change from now to next. This also
	/// clamps atr.now and atr.next to atr.max, which changes the caller's Attribute object because
	/// it is a class.
	/// </summary>
	private void SetReformWeaponAtr(Transform pfb , Attribute atr , int name, string format = null)
	{
		GameObject go = Instantiate(pfb.gameObject) as GameObject;
		// The sign of delta picks an up or down arrow; zero hides the arrow and blanks the Add
		// label.
		float delta = atr.next - atr.now;
		GetbyPath("Name" , go).GetComponent<UILabel>().text = Language.Instance.GetWord(name);
		
		if(delta == 0)
		{
			GetbyPath("Flag" , go).SetActive(false);
		}else if(delta > 0)
		{
			GetbyPath("Flag" , go).GetComponent<UISprite>().spriteName = "ar_up";
		}
		else if(delta < 0)
		{
			GetbyPath("Flag" , go).GetComponent<UISprite>().spriteName = "ar_down";
		}

		if(format == null)
		{
			if(delta==0)
			{GetbyPath("Add" , go).GetComponent<UILabel>().text = string.Empty;}
			else
			{GetbyPath("Add" , go).GetComponent<UILabel>().text = Mathf.Abs(delta).ToString();}
			GetbyPath("Val" , go).GetComponent<UILabel>().text = atr.next.ToString();
		}
		else
		{
			if(delta!=0)
			{GetbyPath("Add" , go).GetComponent<UILabel>().text = Mathf.Abs(delta).ToString();}
			else
			{GetbyPath("Add" , go).GetComponent<UILabel>().text = string.Empty;}
			if(atr.next!=0)
			{GetbyPath("Val" , go).GetComponent<UILabel>().text = atr.next.ToString(format);}
			else
			{GetbyPath("Val" , go).GetComponent<UILabel>().text = atr.next.ToString();}
		}
		
		// Clamping happens after the texts are written, so the labels show the unclamped values
		// and only the bar widths are capped.
		if(atr.next > atr.max)
			atr.next = atr.max;
		
		if(atr.now > atr.max)
			atr.now = atr.max;
		
		// Bars are scaled to 69 pixels, and S is the longer bar. Example: now 50, next 80, max 100
		// gives S = 55 and F = 34, growth style.
		if(atr.next > atr.now)
		{
			GetbyPath("S" , go).GetComponent<UISprite>().width = (int)(atr.next * 69 / atr.max);
			GetbyPath("F" , go).GetComponent<UISprite>().width = (int)(atr.now  * 69 / atr.max);
			GetbyPath("S" , go).GetComponent<UISprite>().spriteName = "zengzhang";
		}
		else
		{
			GetbyPath("F" , go).GetComponent<UISprite>().width = (int)(atr.next * 69 / atr.max);
			GetbyPath("S" , go).GetComponent<UISprite>().width = (int)(atr.now  * 69 / atr.max);
			GetbyPath("S" , go).GetComponent<UISprite>().spriteName = "jianshao";
		}

		go.transform.parent = pfb.transform.parent;
		NormalizeLocalScale(go);
		go.SetActive(true);
	}
	
	private void ClearCompareWeapon()
	{
		Transform PA = GetbyPath("Cwp/GD" , FR_Weapon).transform;
		foreach (Transform t in PA)
		{
			if (t.name != "FR_Cwp")
			{
				FR_Cwp_Old.Enqueue(t.gameObject);
				t.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Hides the compare overlay without removing its columns.
	/// </summary>
	public void HideCompareWeapon()
	{
		GetbyPath("Cwp" , FR_Weapon).SetActive(false);
	}
	
	/// <summary>
	/// Shows either the MAX or the NotMAX block of the weapon training page. Only the NotMAX branch
	/// writes the exp bar and the training item.
	/// </summary>
	public void RefreshWeaponManster(Attribute exp, Attribute dmg, Attribute sp, Attribute crite,
	                                 int level , int itemId , string itemIcon , int itemCount , bool max = false)
	{
		SL_WPM_Lv.Level = level;
		
		GetbyPath("NotMAX", FR_WeaponTrain).SetActive(!max);
		GetbyPath("MAX", FR_WeaponTrain).SetActive(max);

		if(max)
		{
			SetMaxAttr("AT", dmg, 1000114);
			SetMaxAttr("SP", sp, 1000115);
			SetMaxAttr("CR", crite, 1000118);
		}
		else
		{
			SetNotMaxAttr("AT", dmg, 1000114);
			SetNotMaxAttr("SP", sp, 1000115);
			SetNotMaxAttr("CR", crite, 1000118);
			
			// Example: exp 40 of 200 gives a fill of 0.2 and the text "40/200".
			GetbyPath("NotMAX/SL_EXP", FR_WeaponTrain).GetComponent<UISlider>().value = exp.now / exp.max;
			GetbyPath("NotMAX/SL_EXP/Label", FR_WeaponTrain).GetComponent<UILabel>().text = string.Format("{0}/{1}",exp.now, exp.max);
			GetbyPath("NotMAX/PackItem/LB_Count", FR_WeaponTrain).GetComponent<UILabel>().text = itemCount.ToString();
			GetbyPath("NotMAX/PackItem/SP_Icon", FR_WeaponTrain).GetComponent<UISprite>().spriteName = itemIcon;
			// The item id is stored in the button's name.
			BT_WPM_ITEM_TIP.name = itemId.ToString();
		}
	}
	
	/// <summary>
	/// Max-level row: slider plus current value formatted as a percent.
	/// </summary>
	private void SetMaxAttr(string tran, Attribute atr, int name)
	{
		GetbyPath("MAX/GD/" + tran + "/Slider",FR_WeaponTrain).GetComponent<UISlider>().value = atr.now / atr.max;
		
		GetbyPath("MAX/GD/" + tran + "/Val1",FR_WeaponTrain).GetComponent<UILabel>().text = HelpUtil.FormatPercent(atr.now);
		
		GetbyPath("MAX/GD/" + tran + "/Name1",FR_WeaponTrain).GetComponent<UILabel>().text = Language.Instance.GetWord(name);
	}
	
	/// <summary>
	/// Non-max row: current and next values, both formatted as percents.
	/// </summary>
	private void SetNotMaxAttr(string tran, Attribute atr, int name)
	{
		GetbyPath("NotMAX/GD/" + tran + "/Slider",FR_WeaponTrain).GetComponent<UISlider>().value = atr.now / atr.max;
		
		GetbyPath("NotMAX/GD/" + tran + "/Val1",FR_WeaponTrain).GetComponent<UILabel>().text = HelpUtil.FormatPercent(atr.now);
		
		GetbyPath("NotMAX/GD/" + tran + "/Name1",FR_WeaponTrain).GetComponent<UILabel>().text = Language.Instance.GetWord(name);
		
		GetbyPath("NotMAX/GD/" + tran + "/Val2",FR_WeaponTrain).GetComponent<UILabel>().text = HelpUtil.FormatPercent(atr.next);
		
		GetbyPath("NotMAX/GD/" + tran + "/Name2",FR_WeaponTrain).GetComponent<UILabel>().text = Language.Instance.GetWord(name);
	}


	/// <summary>
	/// Total and elapsed seconds of the head-shot training; RefreshHeadShotTime advances the
	/// elapsed count once per second.
	/// </summary>
	private int trainHeadShotTime;
	private int trainHeadShotTimePass;

	/// <summary>
	/// Picks the Max, Running or Start frame for head-shot training. Any previous timer is
	/// cancelled first, even when the method returns early.
	/// </summary>
	public void RefreshHeadShot(int level, Attribute hs, int allTime, int passTime , int itemCount , int needCount , string icon)
	{	
		trainHeadShotTime = allTime;
		trainHeadShotTimePass = passTime;
		CancelInvoke("RefreshHeadShotTime");
		
		// A level above the maximum leaves every frame unchanged.
		if(level > PlayerData.Instance.DataReadOnly.MaxHeadShotLevel) return;
		
		SL_HS_Level.Level = level;
		
		if(level == PlayerData.Instance.DataReadOnly.MaxHeadShotLevel)
		{
			GetbyPath("Val", FR_HS_Max).GetComponent<UILabel>().text = hs.now.ToString();
			FR_HS_Max.SetActive(true);
			FR_HS_Runing.SetActive(false);
			FR_HS_Start.SetActive(false);
			return;
		}
		
		// A non-negative passTime means training is under way.
		if(passTime >= 0) // Running
		{
			GetbyPath("Val", FR_HS_Runing).GetComponent<UILabel>().text = hs.now.ToString();
			FR_HS_Max.SetActive(false);
			FR_HS_Runing.SetActive(true);
			FR_HS_Start.SetActive(false);
			
			// Decremented because the repeating call runs at once and adds one back. Example:
			// allTime 3600 and passTime 600 show 3000 s left and a fill of 600/3600 ≈ 0.167.
			trainHeadShotTimePass --;
			InvokeRepeating("RefreshHeadShotTime", 0f, 1f);
		}
		else // Start
		{
			FR_HS_Max.SetActive(false);
			FR_HS_Runing.SetActive(false);
			FR_HS_Start.SetActive(true);
			
			GetbyPath("Data/Val1", FR_HS_Start).GetComponent<UILabel>().text = hs.now.ToString();
			GetbyPath("Data/Val2", FR_HS_Start).GetComponent<UILabel>().text = hs.next.ToString();
			
			// Splits allTime for the localized format. Example: 3725 gives 1 h, 2 min and 5 s.
			int hours = allTime / 3600;
			int minutes = (allTime % 3600) / 60;
			int seconds = (allTime % 3600) % 60;
			
			LB_HS_Info.text = string.Format(Language.Instance.GetWord(1000304) , hours , minutes , seconds);
			SP_HS_ItemIcon.spriteName = icon;
			// A shortfall is shown with the held count in red.
			if(itemCount >= needCount) 
				LB_HS_ItemCount.text = itemCount + "/" + needCount;
			else
				LB_HS_ItemCount.text = "[FF0000]" + itemCount + "[-]" + "/" + needCount;
		}
	}
	/// <summary>
	/// One-second tick: advances elapsed time, stops it at the total, then writes the remaining
	/// time and the progress fraction.
	/// </summary>
	private void RefreshHeadShotTime()
	{
		trainHeadShotTimePass ++;
		
		if(trainHeadShotTime < trainHeadShotTimePass)
		{
			trainHeadShotTimePass = trainHeadShotTime;
		}

		LB_HS_Time.text = string.Format(Language.Instance.GetWord(1000305) + " " , HelpUtil.FormatTime((trainHeadShotTime - trainHeadShotTimePass)));
		SL_HS_Time.value = (float)trainHeadShotTimePass / (float)trainHeadShotTime;
	}
	
	public void RefreshHeadShotOil(int oilCost)
	{
		LB_HS_NeedOil.text = oilCost.ToString();
	}
	
	// 线索界面
	int maxClueCount = 3;

	/// <summary>
	/// Redraws the three clue slots: the first acrivedNum are revealed and the next one is made
	/// clickable when clues remain. clues must hold at least three entries.
	/// </summary>
	public void RefreshCule(int haveCount, int acrivedNum, List<string> clues, string trace)
	{
		BT_CU_GetMercenary.SetActive(true);
		LB_CU_Trace.text = trace;
		GetbyPath("NewMercenary", FR_Clue).SetActive(false);
		LB_CU_Count.gameObject.SetActive(true);
		LB_CU_Count.text = haveCount.ToString();
		
		for(int i = 1; i <= maxClueCount; ++i)
		{
			bool couldShow = i <= acrivedNum;
			
			// ShowClue also sets refreshClue, which stops a reveal coroutine that is still
			// waiting.
			ShowClue(BT_Clues[i - 1] , couldShow , i , clues[i - 1]);
		}

		// 如果有剩余Count , 并且暂时没有显示此项,则允许点击触发效果
		if(acrivedNum < 3 && haveCount > 0)
		{
			// Example: 1 revealed and haveCount 2 makes slot 2 clickable.
			EnableOneClue(acrivedNum + 1);
		}
		// The recruit button stays visible only once all three clues are revealed, replacing the
		// activation at the top of the method.
		if(acrivedNum >= 3)
			BT_CU_GetMercenary.SetActive(true);
		else
			BT_CU_GetMercenary.SetActive(false);
	}
	
	/// <summary>
	/// Resets one slot to a static state with no animation running. A revealed slot snaps Info to
	/// its tween end; a hidden slot shows "NO CLUE n" over a dark sprite. Every slot's collider is
	/// turned off.
	/// </summary>
	private void ShowClue(GameObject go, bool show, int index, string info)
	{
		// Tells any StartShow coroutine still waiting to abort.
		refreshClue = true;
		go.SetActive(true);
		go.transform.FindChild("None").GetComponent<UISprite>().color = Color.white;
		go.transform.FindChild("Info/L").GetComponent<UILabel>().text = info;
		go.transform.FindChild("Info/Sprite").GetComponent<UISprite>().color = Color.white;

		if(show)
		{
			var w = go.transform.FindChild("Info");
			w.localPosition = w.GetComponent<TweenPosition>().to;
			w.GetComponent<TweenPosition>().enabled = false;
			w.GetComponent<TweenAlpha>().enabled = false;
		}
		else
		{
			go.transform.FindChild("None/LB").GetComponent<UILabel>().text = "NO CLUE " + index;
			go.transform.FindChild("None/Sprite").GetComponent<UISprite>().color = Color.black;
			go.transform.FindChild("None").GetComponent<TweenAlpha>().enabled = false;
			go.transform.FindChild("None/Sprite").GetComponent<TweenScale>().enabled = false;
		}
		go.GetComponent<BoxCollider>().enabled = false;
		go.transform.FindChild("Info").gameObject.SetActive(show);
		go.transform.FindChild("None").gameObject.SetActive(!show);
	}

	/// <summary>
	/// Makes clue slot i clickable: collider on, a bright sprite, an empty label and the pulse
	/// tween started.
	/// </summary>
	private void EnableOneClue(int i)
	{
		BT_Clues[i - 1].GetComponent<BoxCollider>().enabled = true;
		BT_Clues[i - 1].transform.FindChild("None/Sprite").GetComponent<UISprite>().color = Color.white;
		BT_Clues[i - 1].transform.FindChild("None/LB").GetComponent<UILabel>().text = string.Empty;
		BT_Clues[i - 1].transform.FindChild("None/Sprite").GetComponent<TweenScale>().enabled = true;
	}

	/// <summary>
	/// Starts revealing clue i: the slot is locked against further clicks, the "None" cover fades
	/// out, and the count label shows clueCount.
	/// </summary>
	public void PlayOneAnimtion(int i , int clueCount)
	{
		BT_Clues[i - 1].transform.FindChild("None/Sprite").GetComponent<TweenScale>().ResetToBeginning();
		BT_Clues[i - 1].transform.FindChild("None").GetComponent<TweenAlpha>().ResetToBeginning();
		
		LB_CU_Count.text = clueCount.ToString();

		BT_Clues[i - 1].GetComponent<BoxCollider>().enabled = false;
		
		BT_Clues[i - 1].transform.FindChild("None/Sprite").GetComponent<TweenScale>().enabled = false;
		BT_Clues[i - 1].transform.FindChild("None").GetComponent<TweenAlpha>().enabled = true;

		// Cleared so that the coroutine runs to the end unless a redraw happens during its 0.3 s
		// wait.
		refreshClue = false;
		StartCoroutine(StartShow(i , clueCount));
	}
	
	bool refreshClue = false;
	/// <summary>
	/// After about 0.3 s of scaled time it swaps the cover for the tweened-in Info, then unlocks
	/// the next slot or shows the recruit button.
	/// </summary>
	private IEnumerator StartShow(int i , int clueCount)
	{
		float time = 0f;
		while (time < .3f)
		{
			time += Time.deltaTime;
			// A ShowClue call during the wait sets this flag and cancels the reveal.
			if(refreshClue)
			{
				yield break;
			}
			yield return null;
		}
		BT_Clues[i - 1].transform.FindChild("None").gameObject.SetActive(false);
		BT_Clues[i - 1].transform.FindChild("Info").GetComponent<TweenPosition>().ResetToBeginning();
		BT_Clues[i - 1].transform.FindChild("Info").GetComponent<TweenAlpha>().ResetToBeginning();
		BT_Clues[i - 1].transform.FindChild("Info").GetComponent<TweenAlpha>().enabled = true;
		BT_Clues[i - 1].transform.FindChild("Info").GetComponent<TweenPosition>().enabled = true;
		BT_Clues[i - 1].transform.FindChild("Info").gameObject.SetActive(true);

		// 如果有剩余Count , 并且暂时没有显示此项,则允许点击触发效果
		if(i < maxClueCount && clueCount > 0)
		{
			// Slot i + 1 is unlocked only when clueCount is still positive.
			EnableOneClue(i + 1);
		}
		
		// Revealing the third clue shows the recruit button.
		if(i == maxClueCount)
		{
			BT_CU_GetMercenary.SetActive(true);
		}
	}
	
	/// <summary>
	/// Original description text, captured on the first NewMercenary call so the typewriter can
	/// replay it each time.
	/// </summary>
	string des = string.Empty;
	/// <summary>
	/// Replaces the clue slots with the new-mercenary view, replays the typewriter text, moves the
	/// shared model under it in Idle, and returns the join button for the caller to wire.
	/// </summary>
	public GameObject NewMercenary(string bodyName, string weaponName)
	{
		UILabel LB_Des = GetbyPath("NewMercenary/LB_Des" , FR_Clue).GetComponent<UILabel>();
		// Captured only while des is still empty, before the label is blanked below.
		if(des == string.Empty) des = LB_Des.text;

		for(int i = 1; i <= maxClueCount; ++i)
		{
			GetbyPath("Clue" + i , FR_Clue).SetActive(false);
		}
		
		LB_Des.text = string.Empty;
		
		LB_CU_Count.gameObject.SetActive(false);
		BT_CU_GetMercenary.SetActive(false);
		
		// The typewriter is reset while the label is blank, and the text is then assigned so that
		// it types out again.
		LB_Des.GetComponent<TypewriterEffect>().ResetToBeginning();
		LB_Des.text = des;
	
		GetbyPath("NewMercenary", FR_Clue).SetActive(true);
		
		CreateMode(GetbyPath("NewMercenary/Model" , FR_Clue).transform , bodyName , weaponName);
		model.GetComponent<Animation>().Play("Idle");
		
		return GetbyPath("NewMercenary/BT_Join", FR_Clue);
	}
	#endregion
}
