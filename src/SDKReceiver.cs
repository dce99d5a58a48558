/*
 * Static SDK hooks: a Facebook logout restarts the game through Main.StartGame and then sets
 * Main.switchAccount, and CloseMask removes the UI_PayMask screen.
 */
using UnityEngine;

public class SDKReceiver : MonoBehaviour
{

    #region 清除资源

    /// <summary>
    /// facebook账号退出
    /// </summary>
    public static  void SDK_OnFacebookLogout()
    {
        Main.StartGame();
        Main.switchAccount = true;
    }

    public static bool HasInitSDK = false;

    public static  void CloseMask()
    {
        Globals.MUIManager.DeleteUI<UI_PayMask>();
    }

    #endregion

}
