/*
 * Holds Inspector-assigned inputs, labels and buttons for a GM tool panel covering battle,
 * trigger, flag and wave testing; no behaviour is defined here.
 */
using UnityEngine;

public class SPUI_GMTool : MonoBehaviour 
{
    public UIInput IP_Battle_Stage;
    public UIInput IP_Battle_Pram;
    public UIPopupList List_Battle_Res;
    public GameObject BT_Battle;

    public UIInput IP_Tirgger_ID;
    public GameObject BT_Tirgger;

    public GameObject BT_Rest;

    public UIInput IP_Change_FlagIndex;
    public UIInput IP_Change_FlagVal;
    public GameObject BT_Change;

    public UIInput IP_Check_FlagIndex;
    public UILabel LB_Check_FlagVal;
    public GameObject BT_Check;

    public UIInput IP_Waves_Num;
    public UILabel LB_Wavesl;
    public GameObject BT_Test;

    public GameObject BT_Close;
}
