/*
 * Static wrappers pass analytics calls to the TalkingData classes: session start and end, setting
 * the account, a charge request and its success keyed by order id, and the device id lookup. The
 * other public methods take their arguments and return without doing anything.
 */
using UnityEngine;


public class SDKSender : MonoBehaviour
{
    private static readonly string TalkingDataID = "TALKINGDATA_APP_ID";


    /// <summary>
    /// Starts the analytics session with the fixed app id and channel name. TalkingDataEnd closes
    /// it.
    /// </summary>
    public static void TalkingDataStart()
    {
        string channelName = "MelmeTro";
        TalkingDataGA.OnStart(TalkingDataID, channelName);
    }

    public static void TalkingDataEnd()
    {
        TalkingDataGA.OnEnd();
    }


    public static void TalkingDataSetUser(string name)
    {
        TDGAAccount.SetAccount(name);
    }

    public static void TalkingDataSetCharge(string name)
    {
        TDGAAccount.SetAccount(name);
    }

    /// <summary>
    /// Opens a charge record under orderid. TalkingDataChargeSucceed must later get the same
    /// orderid to mark that charge as paid.
    /// </summary>
    public static void TalkingDataChargeStart(string orderid, string iapid, int currencyAmount, string currencyType, string payType)
    {
        TDGAVirtualCurrency.OnChargeRequest(orderid, iapid, currencyAmount, currencyType, 1.0, payType);
    }

    public static void TalkingDataChargeSucceed(string orderid)
    {
        TDGAVirtualCurrency.OnChargeSuccess(orderid);
    }


    public static void ShowFacebookWin_In()
    {
    }

    public static void ShowFacebookWin_OutIn()
    {
    }

    public static void FacebookGameLogout()
    {
    }

    public static void FacebookLogout()
    {
    }


    public static void InitSDK_PAY()
    {
    }


    public static void BuyItem(string id)
    {
    }


    public static void BuyItem(int id)
    {
    }


    /// <summary>
    /// Starter.Start calls this at launch and discards the result.
    /// </summary>
    public static string GetDeviceId()
    {
        return TalkingDataGA.GetDeviceId();
    }
}
