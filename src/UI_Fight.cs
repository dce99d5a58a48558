/*
 * Fight screen controller: it wires the buttons on an SPUI_Fight view and turns clicks into events
 * for the battle code that subscribes. Those events cover formation, escape, pause, signal bomb
 * and helicopter. It also pushes battle state back into the view: kills, resources, progress,
 * pointer position and rage time. InitializeUI must run first, because it fetches spui, which
 * almost every other method dereferences. The pause, formation-editing and escape paths share the
 * setingFormation flag, so the escape dialog leaves pause state alone while formation editing is
 * active. Per-unit health ratios gathered in hpDic drive a red screen flash, and FixedUpdate
 * clears it once hideTime passes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UI_Fight : UI_Logic
{
    public delegate void DeletegateBool(bool yes);
    public delegate void DeletegateVoid();
    public delegate void SelectFormation(int index);
    /// <summary>
    /// The handler returns the remaining bomb count; ClickSignalBomb treats any negative value as
    /// no bomb fired.
    /// </summary>
    public delegate int SignalBomb();

    public event DeletegateVoid EClicksetformation;
    public event DeletegateVoid EClicksetformationok;
    public event DeletegateVoid EClickEscape;
    public event SelectFormation EChooseFormation;
    public event DeletegateBool ClickPause;
    public event SignalBomb ESignalBomb;
    public event DeletegateVoid EAutoAttack;
    public event DeletegateVoid ECallHelicopter;
    private SPUI_Fight spui;

    public bool isUnlimited;

    /// <summary>
    /// Holds the reference to PlayerData's mercenary dictionary taken when this component is
    /// created, so SetHeroList reads the current contents of that same dictionary object.
    /// </summary>
    private  Dictionary<int, MercenaryData> AllMercenaries = PlayerData.Instance.MercenaryDic;

    public GameObject moneyPoint;

    /// <summary>
    /// True between ClickSetFormation and ClickSettingOK (or OnDIsable); while set, the escape
    /// dialog neither pauses nor resumes the game.
    /// </summary>
    private bool setingFormation;
    /// <summary>
    /// Fractional part of the level time recorded by RedScreen(true); ShowRedScreen adds it into
    /// hideTime so the hide moment keeps that fraction.
    /// </summary>
    private float startTime;
    /// <summary>
    /// Latest health ratio reported per unit id by ShowRedScreen; entries are overwritten but never
    /// removed in this class.
    /// </summary>
    private Dictionary<int, float> hpDic = new Dictionary<int, float>();

    public GameObject BT_Helicopter
    {
        get
        {
            return spui.BT_Heli;
        }
    }

    public void PasueGame(bool pause)
    {
        ClickPause(pause);
    }

    public void CanClickCallHelicopter(bool show)
    {
        // Both the collider and the tint change, white when usable and black when not, so the look
        // matches whether clicks get through.
        spui.BT_Heli.GetComponent<BoxCollider>().enabled = show;
        if (show)
        {
            spui.BT_Heli.GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            spui.BT_Heli.GetComponent<UISprite>().color = Color.black;
        }
    }

    public override void InitializeUI()
    {
        NeedBlurEffect = false;
        spui = gameObject.GetComponent<SPUI_Fight>();
        UIEventListener.Get(spui.BT_SetFormation).onClick += ClickSetFormation;
        UIEventListener.Get(spui.BT_SettingOK).onClick += ClickSettingOK;
        UIEventListener.Get(spui.BT_Escape).onClick += ClickEcspe;
        UIEventListener.Get(spui.BT_SignalBomb).onClick += ClickSignalBomb;
        spui.BT_SettingOK.SetActive(false);
        spui.BT_SetFormation.SetActive(true);

        // The three resource add buttons share ClickTrade, which tells them apart by comparing the
        // sender against each button.
        UIEventListener.Get(spui.BT_BulletsAdd).onClick += ClickTrade;
        UIEventListener.Get(spui.BT_FoodAdd).onClick += ClickTrade;
        UIEventListener.Get(spui.BT_MoneyAdd).onClick += ClickTrade;

        UIEventListener.Get(spui.BT_OilAdd).onClick += ClickPurchase;

        // The three formation buttons share ClickFormation, which reads the formation index from
        // the sender's GameObject name.
        UIEventListener.Get(spui.BT_Formation1).onClick += ClickFormation;
        UIEventListener.Get(spui.BT_Formation2).onClick += ClickFormation;
        UIEventListener.Get(spui.BT_Formation3).onClick += ClickFormation;

        UpdateResInfo();

        SetHelicopterUI();
    }

    void ClickFormation(GameObject sender)
    {
        if (EChooseFormation != null)
        {
            // The button's name must be a plain integer such as "2", or int.Parse throws. The
            // event and the highlight only happen when EChooseFormation has a subscriber.
            int index = int.Parse(sender.name);
            EChooseFormation(index);
            ChooseFormation(index);
        }
    }

    public void ChooseFormation(int index)
    {
        spui.HIghtLightSelected(index);
    }

    public void DisableChangeFormation()
    {
        spui.BT_SetFormation.GetComponent<BoxCollider>().enabled = false;
        spui.BT_SetFormation.GetComponent<UISprite>().color = Color.black;
    }

    public void ShowPackage()
    {
        spui.ShowBackPack();
    }

    public void ClickSignalBomb(GameObject go)
    {
        spui.BT_SignalBomb.GetComponent<BoxCollider>().enabled = false;
        int count = ESignalBomb();
        // A count of zero or more means a bomb was used: the sound plays, the counter updates, and
        // a pooled flare effect moves to y = 10 over 20 seconds, then returns to the pool at 21
        // seconds, just after the tween ends.
        if (count >= 0)
        {
            Globals.MSoundManager.PlaySound("SoundSignalBomb");
            spui.SetBombCount(count);
            var go2 = Globals.MResourceManager.PoolCreateGameObject("Effects/T_xinhaodan", new Vector3(-3.66f, -0.24f, 7.92f));
            Globals.MResourceManager.PoolDeleteGameObject(go2, 21.0f);
            var tweener = go2.obj.transform.DOMoveY(10.0f, 20.0f, false);
            Globals.MUIManager.AddTweener(tweener);
            tweener.Play();
        }
    }

    public void CanNotEcape()
    {
        spui.BT_Escape.GetComponent<BoxCollider>().enabled = false;
    }

    void ClickTrade(GameObject go)
    {
        PasueGame(true);
        // Maps the clicked button to the trade type passed to UI_Trade: money 1, food 3, bullets
        // 4; an unmatched sender keeps 1. The game is paused before the trade page opens.
        byte type = 1;
        if (go == spui.BT_MoneyAdd)
        {
            type = 1;
        }
        else if (go == spui.BT_FoodAdd)
        {
            type = 3;
        }
        else if (go == spui.BT_BulletsAdd)
        {
            type = 4;
        }
        var tradeType = type;
        Globals.MUIManager.AddUI<UI_Trade>((uipage) =>
        {
            uipage.flag = 1;
            uipage.FreshUI(tradeType);
        });
    }

    void ClickPurchase(GameObject go)
    {
        // The purchase page opens only once the IAP manager reports it is initialized; otherwise
        // the click does nothing and the game is not paused.
        if (Globals.MIAPManager.IsInitialized)
        {
            PasueGame(true);
            Globals.MUIManager.AddUI<UI_Purchase>((uipage) =>
            {
                uipage.flag = 1;
            });
        }
    }

    void ClickSetFormation(GameObject sender)
    {
        // The flag is set and subscribers are told before the OK button replaces the set-formation
        // button; sender is that same button, so the last line repeats the hide.
        setingFormation = true;
        EClicksetformation();
        spui.BT_SettingOK.SetActive(true);
        spui.BT_SetFormation.SetActive(false);
        sender.SetActive(false);

    }

    void ClickSettingOK(GameObject sender)
    {
        spui.BT_SettingOK.SetActive(false);
        spui.BT_SetFormation.SetActive(true);
        EClicksetformationok();
        // Resources are re-read from PlayerData after subscribers handle the confirmation, so the
        // view shows whatever they changed.
        UpdateResInfo();
        setingFormation = false;
    }

    public void ClickEcspe(GameObject sender)
    {
        // Pauses only when not editing formation; the cancel branch mirrors this, so it never
        // resumes a pause it did not make. Confirming raises EClickEscape without resuming.
        if (!setingFormation)
        {
            ClickPause(true);
        }

        spui.ShowMessageBox((go) =>
        {
            EClickEscape();
        }, (go) =>
        {
            if (!setingFormation)
            {
                ClickPause(false);
            }
        }, Language.Instance.GetWord(1001115));
    }

    public void Escape()
    {
        EClickEscape();
    }

    public Dictionary<int, GameObject> SetHeroList(List<int> inFormation,int current)
    {
        List<UIHeroHead> heroHeads = new List<UIHeroHead>();
        foreach (MercenaryData data in AllMercenaries.Values)
        {
            // Only ACTIVE mercenaries get a head. A head counts as in formation if PlayerData's
            // battle team holds its id or the id appears in inFormation; inThisPos is set only
            // when current is positive and equals the id.
            if (data.MercenaryStates != EMercenaryStates.ACTIVE)
            {
                continue;
            }

			UIHeroHead t1 = new UIHeroHead ();
			t1.icon = data.ResName;
			t1.fc = data.FC;
            t1.inFormation =  PlayerData.Instance.BattleTeam.ContainsValue(data.ID);
            t1.id = data.ID;
			t1.level =  data.Lv;
            // Multiplying by 1.0f forces float division: HP 30 with ceiling 120 gives 0.25 rather
            // than integer 0.
            t1.hp = 1.0f * data.HP / data.HPCeiling;

            if (current > 0&&current==data.ID)
            {
                t1.inThisPos = true;
            }
            foreach (int item in inFormation)
            {
            	if (item == data.ID)
            	{
            		t1.inFormation = true;
            	}
            }
             
            heroHeads.Add(t1);
        }
        // The view builds the heads and returns its own id-to-GameObject map, which is passed
        // straight back to the caller.
        return spui.SetHeroList(heroHeads);
    }

    public bool ShowPanel {get;private set;}

    public void ShowMercenaryPanel(bool show)
    {
        ShowPanel = show;
        spui.ShowSecectMercenary(show);
    }

    public void MercenaryPanelCallback(EventDelegate.Callback cb)
    {
        spui.OnTweenOver(cb);
    }

    public void SetKillNum(int num)
    {
        spui.SetKillNum(num);
    }

    public void SetRecord(int num, bool isNew)
    {
        spui.ShowRecord(num, isNew);
    }

    public void UpdateResInfo()
    {
        spui.SetResInfo(
            PlayerData.Instance.BasicData.Oil,
            PlayerData.Instance.BasicData.Money,
            PlayerData.Instance.BasicData.Food,
            PlayerData.Instance.BasicData.Bullets);
    }

    public void UpdateBulltes(int num)
    {
        // Negative counts are ignored, leaving the shown bullet number unchanged.
        if(num <0)
        {
            return;
        }
        spui.SetBullets(num);
    }

    public void SetProgress(float value)
    {
        spui.SetBattleProgress(value);
    }

    /// <summary>
    /// 血量剩余50% 闪红 0%为死亡时不闪红
    /// </summary>
    /// <param name="value"></param>
    public void ShowRedScreen(float value,int id)
    {
        hpDic[id] = value;

        bool flash = false;
        
        // The flash is on when any tracked unit is above 0 and at or below half health. {1: 0.3,
        // 2: 0} flashes because of unit 1; {1: 0} alone does not, since dead units are excluded.
        foreach (float hp in hpDic.Values)
        {
            if (hp > 0 && hp <= 0.5f)
            {
                flash = true;
            }
        }

        spui.SetRedScreen(flash);
        
        // The hide moment is the whole-second part of now plus two, plus startTime. With now 10.3
        // and startTime 0.4: (int)12.3 = 12, so hideTime = 12.4, and FixedUpdate clears the flash
        // once level time passes 12.4.
        hideTime = (Int32)(Time.timeSinceLevelLoad + 2.0f) + startTime;
    }

    /// <summary>
    /// Starts in the past, so FixedUpdate keeps the red screen off until ShowRedScreen sets a later
    /// time.
    /// </summary>
    private float hideTime = -100.0f;

    public void RedScreen(bool show)
    {
        // The view receives the opposite of the argument. false shows the red screen; true hides
        // it and records the fractional second in startTime, so 7.65 gives 0.65.
        if (!show)
        {
            show = true;
        }
        else
        {
            show = false;
            startTime = Time.timeSinceLevelLoad - (Int32)Time.timeSinceLevelLoad;
        }

        spui.SetRedScreen(show);
    }

    public void MessageBox(UIEventListener.VoidDelegate fbtEvt, UIEventListener.VoidDelegate sbtEvt,string messge)
    {
        spui.ShowMessageBox(fbtEvt, sbtEvt,messge);
    }

    public void ShowSingle(bool show,int count = 0)
    {
        spui.ShowSingleBomb(show,count);
    }

    void FixedUpdate()
    {
        // Runs every physics step, so the red screen is forced off as soon as hideTime falls
        // behind the level clock, whichever call turned it on.
        if (hideTime < Time.timeSinceLevelLoad)
        {
            spui.SetRedScreen(false);
        }
    }

    public void OnDIsable()
    {
        setingFormation = false;
    }

    /// <summary>
    /// Set by the first empty-bullet prompt and not cleared in this class, so the prompt appears at
    /// most once per instance.
    /// </summary>
    private bool bulletEmptyTip;
    public void PointOutBulletEmpty()
    {
        if (!bulletEmptyTip)
        {
            bulletEmptyTip = true;
            ClickPause(true);
            // Confirm opens the trade page with type 4, the same type ClickTrade uses for bullets,
            // and leaves the game paused; cancel resumes it.
            Globals.MUIManager.GetUI<UI_Fight>().MessageBox((go) =>
            {
                Globals.MUIManager.AddUI<UI_Trade>((uipage) =>
                {
                    uipage.flag = 1;
                    uipage.FreshUI(4);
                });
            }, (go) =>
            {
                ClickPause(false);
            }, Language.Instance.GetWord(1001114));
        }
    }
    #region 导弹车
    void SetHelicopterUI()
    {
        UIEventListener.Get(spui.TG_HeliAuto.gameObject).onClick += ClickHelicopterAutoAttack;
        UIEventListener.Get(spui.BT_Heli).onClick += ClickHelicopterButton;
    }
    public void ClickHelicopterButton(GameObject go)
    {
        // Helicopter calls are raised only in wild battles; elsewhere a localized message label is
        // shown instead.
        if (BattleManager.Instance.IsWild)
        {
            ECallHelicopter();
        }
        else
        {
            Globals.MUIManager.CreatMessageLabel(1001116);
        }
    }
    void ClickHelicopterAutoAttack(GameObject go)
    {
        EAutoAttack();
    }
    /// <summary>
    /// 设置tag位置
    /// </summary>
    /// <param name="val"></param>
    public void UISetHeliTag(float val)
    {
        spui.SetHeliTag(val);
    }
    /// <summary>
    ///0正常 1使用中 不能申请呼叫 2冷却
    /// </summary>
    /// <param name="state"></param>
    public void UISetButtonState(int state, float restTime = 0)
    {
        spui.SetButtonState(state, restTime);
    }
    /// <summary>
    /// 更具百分比设置油量
    /// </summary>
    public void UIUpdateOilVal(float val)
    {
        spui.UpdateOilVal(val);
    }
    /// <summary>
    /// 达到期限没有资格解锁时的处理
    /// </summary>
    /// <param name="show"></param>
    /// <param name="canAuto"></param>
    /// <param name="minLevel"></param>
    public void UIShowAuto(bool show,bool canAuto,int minLevel)
    {
        spui.ShowAuto(show,canAuto,minLevel);
    }
    #endregion

    public void PointerAnimation(bool big)
    {
        // The TweenScale is enabled on demand, then played forward to grow or in reverse to
        // shrink.
        if (!spui.Pointer_B.GetComponent<TweenScale>().enabled)
        {
            spui.Pointer_B.GetComponent<TweenScale>().enabled = true;
        }

        if (big)
        {
            spui.Pointer_B.GetComponent<TweenScale>().PlayForward();
        }
        else
        {
            spui.Pointer_B.GetComponent<TweenScale>().PlayReverse();
        }
    }

    public void HidePointer(bool eft = false)
    {
        if (eft)
        {
			// Optional effect: a copy of Pointer_EFT is placed at the pointer under the same
			// parent with unit scale, then destroyed after 10 seconds.
			GameObject eftGo = (GameObject)MonoBehaviour.Instantiate(spui.Pointer_EFT);
            eftGo.transform.position = spui.Pointer.transform.position;
            eftGo.transform.parent = spui.Pointer.transform.parent;
			eftGo.transform.localScale = Vector3.one;
			eftGo.SetActive(true);
			MonoBehaviour.Destroy(eftGo, 10f);
        }
        if (spui != null)
        {
            // The pointer is not deactivated but moved to (1000, 0); ShowPointer brings it back by
            // setting a new position.
            spui.Pointer.transform.position = new Vector2(1000.0f, 0.0f);
        }
        
    }

    public void ShowPointer(Vector2 pos)
    {
        // Converts the screen position through the NGUI UI camera into world space for the
        // pointer.
        spui.Pointer.transform.position = UICamera.mainCamera.ScreenToWorldPoint(pos);
    }

    public void SetRageProgress(int  restTime,int alltime)
    {
        // Ratio of remaining to total time: 3 of 10 gives 0.3 with label "3". At zero or below,
        // the label is empty and the bar is 0.
        float v = (float)restTime / (float)alltime;
        if (restTime > 0)
        {
            spui.SetRageProgress(restTime.ToString(), v);
        }
        else
        {
            spui.SetRageProgress(string.Empty,0);
        }
    }
}
