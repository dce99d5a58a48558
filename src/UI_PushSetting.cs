/*
 * Lets the player switch each push notification category on or off. On init each toggle is set
 * from its matching GameDefine flag. Each click then flips that flag and writes the config file at
 * once, so the saved state follows every tap.
 */
using UnityEngine;

public class UI_PushSetting:UI_Logic
{
    SPUI_PushSetting spui;

    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_PushSetting>();
        UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
        UIEventListener.Get(spui.TG_Trained.gameObject).onClick += PushTrained;
        UIEventListener.Get(spui.TG_Explored.gameObject).onClick += PushExplored;
        UIEventListener.Get(spui.TG_Healed.gameObject).onClick += PushHealed;
        UIEventListener.Get(spui.TG_RandomEvent.gameObject).onClick += PushRandomEvent;
        UIEventListener.Get(spui.TG_Zombies.gameObject).onClick += PushZombies;
        UIEventListener.Get(spui.TG_FindOil.gameObject).onClick += PushFindOil;
        UIEventListener.Get(spui.TG_OilExploited.gameObject).onClick += PushOilExploited;
        UIEventListener.Get(spui.TG_RefugeUpdated.gameObject).onClick += PushRefugeUpdated;
        // Runs after the listeners are attached; setting a toggle's value does not raise onClick,
        // so this does not flip any flag.
        SetToggleState();
    }

    //初始化toggle状态
    void SetToggleState()
    {
        spui.TG_Trained.value = GameDefine.PushSetting_Trained;
        spui.TG_Explored.value = GameDefine.PushSetting_Explored;
        spui.TG_Healed.value = GameDefine.PushSetting_Healed;
        spui.TG_Zombies.value = GameDefine.PushSetting_Zombies;
        spui.TG_FindOil.value = GameDefine.PushSetting_FindOil;
        spui.TG_OilExploited.value = GameDefine.PushSetting_OilExploited;
        spui.TG_RefugeUpdated.value = GameDefine.PushSetting_RefugeUpdated;
    }

    //关闭
    void ClickClose(GameObject go)
    {
        Close();
    }

    //训练完成
    void PushTrained(GameObject obj)
    {
        // The handler flips the stored flag instead of reading the toggle, so flag and toggle stay
        // matched only because SetToggleState made them equal at the start.
        GameDefine.PushSetting_Trained = !GameDefine.PushSetting_Trained;
        GameDefine.WriteConfigFile();
    }

    //探索完成
    void PushExplored(GameObject obj)
    {
        // Same flip-and-save pattern as PushTrained.
        GameDefine.PushSetting_Explored = !GameDefine.PushSetting_Explored;
        GameDefine.WriteConfigFile();
    }

    //治疗完成
    void PushHealed(GameObject obj)
    {
        GameDefine.PushSetting_Healed = !GameDefine.PushSetting_Healed;
        GameDefine.WriteConfigFile();
    }

    void PushRandomEvent(GameObject obj)
    {

    }

    //僵尸进攻
    void PushZombies(GameObject obj)
    {
        GameDefine.PushSetting_Zombies = !GameDefine.PushSetting_Zombies;
        GameDefine.WriteConfigFile();
    }

    //发现油井
    void PushFindOil(GameObject obj)
    {
        GameDefine.PushSetting_FindOil = !GameDefine.PushSetting_FindOil;
        GameDefine.WriteConfigFile();
    }

    //油井掠夺
    void PushOilExploited(GameObject obj)
    {
        GameDefine.PushSetting_OilExploited = !GameDefine.PushSetting_OilExploited;
        GameDefine.WriteConfigFile();
    }

    //避难所更新                                
    void PushRefugeUpdated(GameObject obj)
    {
        GameDefine.PushSetting_RefugeUpdated = !GameDefine.PushSetting_RefugeUpdated;
        GameDefine.WriteConfigFile();
    }
}
