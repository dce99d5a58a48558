/*
 * Controls the post-battle result screen. InitializeUI wires the close and guess buttons and
 * subscribes to rank updates. SetInformation plays the result sound, fills heroes and items, and
 * stores the fight type. Back tears down the battle and returns to a screen chosen by that stored
 * type. SetInformation must run before Back, since _fightType is only set there and otherwise
 * keeps its default value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_Account : UI_Logic
{
    private SPUI_Account spui;
    
    private ISubscriber sb_refreshMyRank;

	private EFightType _fightType;
	
    #region overrider
    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_Account>();
        UIEventListener.Get(spui.BT_Close).onClick += Back;
		UIEventListener.Get(spui.BT_GuessResult).onClick += GambleResult;
        // Unlimited mode hides the guess button; other modes enable it only when the gamble
        // manager allows play, and show its effect in that case.
        if (BattleManager.Instance.FightType != EFightType.UNLIMITED_MODE)
        {
            if (!Globals.MGambleManager.CanPlay)
            {
                spui.BT_GuessResult.GetComponent<UISprite>().color = Color.black;
                spui.BT_GuessResult.GetComponent<BoxCollider>().enabled = false;
                spui.EFT_RBUT.SetActive(false);
            }
            else
            {
                spui.EFT_RBUT.SetActive(true);
            }
        }
        else
        {
            spui.BT_GuessResult.SetActive(false);
        }
		
		// Back unsubscribes this handler before closing the screen.
		sb_refreshMyRank = EventManager.Subscribe(EventNames.ResPointRankInfo.Account);
		sb_refreshMyRank.Handler = this.SetRankInfo;

        //关闭相机移动
        CameraMove._instance.canMove = false;
    }
	#endregion

	#region events
	/// <summary>
	/// args[0] must be a boxed int rank; any other type throws InvalidCastException on the cast.
	/// </summary>
	private void SetRankInfo(object[] args)
	{
		spui.SetRecordRank( (int)args[0] );
	}
	
    /// <summary>
    /// 按动竞猜按钮动画边为不可用
    /// </summary>
    public void SetReultEffectAttr(bool isClickResult)
    {
        if (isClickResult)
        {
             
            spui.EFT_RBUT.SetActive(false);
        }
        else
        {
      
            spui.EFT_RBUT.SetActive(true);
        }
    }
    /// <summary>
    /// Resets the battle state, unsubscribes, and releases the UI and resources, then loads an
    /// empty scene with a callback per fight type to restore the main UI. Sound changes, gamble
    /// reset and asset unloading run right after the LoadEmpty call returns, independent of when
    /// its callback fires.
    /// </summary>
    private void Back(GameObject sender)
    {
        BattleManager.Instance.BattleState = EBattleState.NONE;
		sb_refreshMyRank.Unsubscribe();
        this.Close();
        Globals.MUIManager.DeleteUI<UI_Fight>();
        Globals.MResourceManager.ClearPool();
        Globals.MResourceManager.UnloadAllAssetBundle();
        this.CloseMessageBox();

        System.GC.Collect();
		// Any fight type other than these three loads no scene here.
		if (_fightType == EFightType.RESOURCE_POINT)
		{
        	Globals.MScenesManager.LoadEmpty(() =>
        	{
				Globals.MUIManager.GetUI<UI_Main>().EnableMain(true);
				EventManager.Notify(EventNames.ResPoint.MapState);
        	    Globals.UIState = Globals.EUIState.Other;
        	});
		}
		else if (_fightType == EFightType.RANDOM_EVENT)
		{
			Globals.MScenesManager.LoadEmpty(() =>
			{
				Globals.MUIManager.GetUI<UI_Main>().EnableMain(true);
				NetSender.Instance.OnHandleRandomEvent (PlayerData.Instance.RandomEventData.currentEventID,0);
				Globals.UIState = Globals.EUIState.Other;
			});
		}
        else if (_fightType == EFightType.UNLIMITED_MODE)
        {
            Globals.MScenesManager.LoadEmpty(() =>
            {
                //Unlimited Mode New Function
                Globals.MUIManager.AddUI<UI_Unlimited>((uipage) =>
                {
                    uipage.SetUnlimitedInfo(3000016);
                    uipage.CantTween();
                });
                Globals.MUIManager.GetUI<UI_Main>().gameObject.SetActive(true);
                Globals.UIState = Globals.EUIState.Other;
            });
        }

        Globals.MSoundManager.PlaneMute();
        Globals.MSoundManager.StopAllSound();
        // Unlimited mode never shows the guess button, so no new gamble is set up for it.
        if (_fightType != EFightType.UNLIMITED_MODE)
        {
            Globals.MGambleManager.SetNewGamble();
        }
        Globals.MSoundManager.PlayBGM("BG_Main");
        Resources.UnloadUnusedAssets();
    }
	
	private void GambleResult(GameObject sender)
    {
        // The flag is set first so that SetReultEffectAttr below hides the effect.
        Globals.MGambleManager.isClickResult = true;
        Globals.MUIManager.AddUI<UI_Gamble>((uipage) =>
        {
           
            uipage.SetUIState(true);
        });
        this.SetReultEffectAttr(Globals.MGambleManager.isClickResult);

    }

    #endregion

    #region method
    /// <summary>
    /// Plays the win or lose sound and fills the panel. On RedSecondary maps the record animation
    /// receives the real win flag only when AttackedOnce, otherwise false. fightType defaults to
    /// NONE, which matches none of Back's scene branches.
    /// </summary>
    public void SetInformation(List<SPUI_Account.HeroDeiails> mylist, List<SPUI_Account.ItemDeiails> mitemlist,bool win,int lastRec,int nowRec,EFightType fightType=EFightType.NONE)
    {
        if (BattleManager.Instance.FightMapType == EFightMapType.RedSecondary)
        {
            if (BattleManager.Instance.AttackedOnce)
            {
                spui.UIAnimation(lastRec, nowRec, win);
            }
            else
            {
                spui.UIAnimation(lastRec, nowRec, false);
            }
        }
        if (win)
        {
            Globals.MSoundManager.StopBGM();
            Globals.MSoundManager.PlaySound("SoundWin");
        }
        else
        {
            Globals.MSoundManager.PlaySound("SoundLose");
        }

        spui.FightWin(win);
        spui.SetHeros(mylist);
        var list = spui.SetItems(mitemlist);
        foreach (GameObject obj in list)
        {
            UIEventListener.Get(obj).onPress += Globals.MUIManager.PressGameObj;
        }

		// Stored for Back, which reads it to choose where to return.
		_fightType = fightType;
        if(_fightType == EFightType.UNLIMITED_MODE)
        {
            spui.BT_GuessResult.SetActive(false);
        }
    }


    #endregion
}
