/*
 * Binds a settings panel's close button and eight UIToggles, one under each labelled row in
 * Anchor_Center.
 */
using UnityEngine;

public class SPUI_PushSetting : SPUI_Panel
{
    public UnityEngine.GameObject BT_Close
    {
        get;
        private set;
    }
    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");

        TG_Trained = GetbyPath("Anchor_Center/LB_Trained/Toggle").GetComponent<UIToggle>();
        TG_Explored = GetbyPath("Anchor_Center/LB_Explored/Toggle").GetComponent<UIToggle>();
        TG_Healed = GetbyPath("Anchor_Center/LB_Healed/Toggle").GetComponent<UIToggle>();
        TG_RandomEvent = GetbyPath("Anchor_Center/LB_RandomEvent/Toggle").GetComponent<UIToggle>();
        TG_Zombies = GetbyPath("Anchor_Center/LB_Zombies/Toggle").GetComponent<UIToggle>();
        TG_FindOil = GetbyPath("Anchor_Center/LB_FindOil/Toggle").GetComponent<UIToggle>();
        TG_OilExploited = GetbyPath("Anchor_Center/LB_OilExploited/Toggle").GetComponent<UIToggle>();
        TG_RefugeUpdated = GetbyPath("Anchor_Center/LB_RefugeUpdated/Toggle").GetComponent<UIToggle>();

    }

    /// <summary>
    /// These public fields are assigned in InitializeSPUI, which Awake runs, so they hold their
    /// toggles only after the panel has awoken.
    /// </summary>
    public UIToggle TG_Trained;
    public UIToggle TG_Explored;
    public UIToggle TG_Healed;
    public UIToggle TG_RandomEvent;
    public UIToggle TG_Zombies;
    public UIToggle TG_FindOil;
    public UIToggle TG_OilExploited;
    public UIToggle TG_RefugeUpdated;

}
