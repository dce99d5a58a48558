/*
 * Betting screen: reads the gambling manager's bet table into hero rows, lets the player pick a
 * side and a stake, and shows either the pre-fight title or the outcome text. PlayerSide mirrors
 * the player's own bet, taken from the table entry with id -1. It decides whether a side click
 * opens the stake slider, withdraws the bet or does nothing. Opening and closing the screen toggle
 * the guess effect and guess state on UI_Unlimited when that screen exists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class UI_Gamble : UI_Logic
{
    private SPUI_Gamble spui;

    private MercenaryEffectConfig mercenaryEftCfg;
    private MercenaryConfig mercenaryCfg;
    private GamblingConfig GamblingCfg;

    /// <summary>
    /// Side picked by the last side click (left 1, right 0), used when the stake is confirmed.
    /// </summary>
    private byte tempSide;
    /// <summary>
    /// -1 means no bet; otherwise it is the side stored by the gambling manager.
    /// </summary>
    private int PlayerSide = -1;//玩家押的那一方

    public UI_Gamble()
    {

    }

    public override void InitializeUI()
    {
        spui = GetComponent<SPUI_Gamble>();
        mercenaryEftCfg = Globals.MDataTableManager.GetConfig<MercenaryEffectConfig>();
        mercenaryCfg = Globals.MDataTableManager.GetConfig<MercenaryConfig>();
        GamblingCfg = Globals.MDataTableManager.GetConfig<GamblingConfig>();
        UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
        UIEventListener.Get(spui.BT_Fight).onClick += ClickFight;
        UIEventListener.Get(spui.BT_Left).onClick += ClickBet;
        UIEventListener.Get(spui.BT_Right).onClick += ClickBet;
        UIEventListener.Get(spui.BT_SliderOK).onClick += ClickBetOK;

        var main = Globals.MUIManager.GetUI<UI_Unlimited>();
        if (main != null)
        {
            main.EnableGuessEFT(false);
        }
    }
    /// <summary>
    /// 设置当前UI的状态
    /// </summary>
    /// <param name="isAccount">true为战斗结束状态  false未战斗结束状态</param>
    public void SetUIState(bool isAccount)
    {
        string content = string.Empty;

        if (!isAccount)
        {
            content = GamblingCfg.GetElemetByID(Globals.MGambleManager.TitleID).Content;
        }
        else
        {
            // Outcome text is the manager's result text on a win, otherwise one of two localized
            // words depending on the lose variant; any other result leaves it empty.
            if (Globals.MGambleManager.GambleReslt == GambleManager.EGambleReslt.BatttleWin)
            {
                content = Globals.MGambleManager.ResultContent();
            }
            else if (Globals.MGambleManager.GambleReslt == GambleManager.EGambleReslt.BatttleLoseWithOutPlayer)
            {
                content = Language.Instance.GetWord(1002101);
            }
            else if (Globals.MGambleManager.GambleReslt == GambleManager.EGambleReslt.BatttleLoseWithPlayer)
            {
                content = Language.Instance.GetWord(1002102);
            }
            
        }
       
        // The winning side is 1 or 0 only for BatttleWin; any other result sends -1.
        int side =  Globals.MGambleManager.WinSide()?1:0;
        if (Globals.MGambleManager.GambleReslt != GambleManager.EGambleReslt.BatttleWin)
        {
            side = -1;
        }
        // PlayerSide here still holds the value from the previous SetHero call, since SetHero runs
        // afterwards.
        spui.SetGambleInfo(isAccount, content, PlayerSide, side);
        SetHero();
    }
    /// <summary>
    /// 设置怪物 佣兵信息
    /// </summary>
    private void SetHero()
    {
        PlayerSide = -1;
        List<SPUI_Gamble.HeroItem> items = new List<SPUI_Gamble.HeroItem>();
        var gambleDic = Globals.MGambleManager.GambleDateDic;
        foreach (var value in gambleDic.Values)
        {
            SPUI_Gamble.HeroItem item = new SPUI_Gamble.HeroItem();
            item.id = value.ID;
            // Id -1 is the player's own entry: it takes the player's name, the "player" icon, and
            // supplies PlayerSide. Other ids are looked up in the mercenary configs and in
            // PlayerData's mercenary levels.
            if (value.ID == -1)
            {
                item.name = PlayerData.Instance.BasicData.Name;
                item.icon = "player";
                PlayerSide = value.PourSide;
            }
            else
            {
                item.name = mercenaryCfg.GetConfigElementByID(value.ID).Name;
                item.icon = mercenaryEftCfg.GetConfigElementByID(mercenaryCfg.GetConfigElementByID(value.ID).MercenaryRes).ResName;
                item.lv = PlayerData.Instance.MercenaryDic[value.ID].Lv;
            }
            item.side = value.PourSide;
            item.allMoney = value.AllMoney;
            item.pourMoney = value.PourMoney;
            item.willGetMoney = value.WillGetMoney;
            items.Add(item);
        }
        spui.SetHero(items);
    }

    private void ClickBet(GameObject go)
    {
        // With no bet, a side click opens the slider capped at current money. Clicking the side
        // already bet on saves a zero stake with side -1, which withdraws the bet, and rebuilds
        // the rows. Clicking the other side does neither, but tempSide records the click in every
        // case.
        if (go == spui.BT_Left)
        {
            if (PlayerSide == -1)
            {
                spui.ShowAmountSlider(true, (Int32)PlayerData.Instance.BasicData.Money);
            }
            else if (PlayerSide == 1)
            {
                Globals.MGambleManager.SaveGambleInfo(0, -1);
                SetHero();
            }
            tempSide = 1;
        }
        else
        {
            if (PlayerSide == -1)
            {
                spui.ShowAmountSlider(true, (Int32)PlayerData.Instance.BasicData.Money);
            }
            else if (PlayerSide == 0)
            {
                Globals.MGambleManager.SaveGambleInfo(0, -1);
                SetHero();
            }
            tempSide = 0;
        }
    }

    private void ClickBetOK(GameObject go)
    {
        // A positive stake is saved for tempSide and the rows are rebuilt; the slider closes
        // whether or not anything was staked.
        if (spui.PourCost > 0)
        {
            Globals.MGambleManager.SaveGambleInfo(spui.PourCost, tempSide);
            SPUI_Gamble.HeroItem item = new SPUI_Gamble.HeroItem();
            var value = Globals.MGambleManager.GambleDateDic[-1];
            item.id = value.ID;
            item.name = PlayerData.Instance.BasicData.Name;
            Debug.Log(PlayerData.Instance.BasicData.Name.Length+"name lenght");
            item.icon = "player";
            PlayerSide = value.PourSide;
            item.side = value.PourSide;
            item.allMoney = value.AllMoney;
            item.pourMoney = value.PourMoney;
            item.willGetMoney = value.WillGetMoney;
            SetHero();
        }
        spui.ShowAmountSlider(false, 0);
    }

    private void ClickClose(GameObject go)
    {
        if (Globals.MUIManager.GetUI<UI_Unlimited>() != null)
        {
            Globals.MUIManager.GetUI<UI_Unlimited>().SetGuessState();
        }
        Close();
    }

    private void ClickFight(GameObject go)
    {
        // Closes this screen first, then asks UI_Unlimited to start the battle.
        Close();
        Globals.MUIManager.GetUI<UI_Unlimited>().Click_StartBattle(go);
    }
}
