/*
 * Configures Google Play Games when the component wakes, and wraps sign-in and sign-out. Sign
 * shows a waiting UI and starts Authenticate. The callback removes the UI and notifies GoogleLogin
 * with 1 or 0, the user id and the platform type. SignOut signs out and notifies GoogleLogout.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;


public class ThirdPlatformLogin : MonoBehaviour
{

    private void Awake()
    {
        init();
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public void init()
    {
        // Failures in building or activating the configuration are logged and swallowed, so the
        // component carries on without an active platform.
        try
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().WithInvitationDelegate(OnGameNotRun).WithMatchDelegate(OnGameNotRun2).RequireGooglePlus().Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true; // 是否运行调试模式设置为true
            PlayGamesPlatform.Activate();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    #region RealTime delegates

    void OnGameNotRun2(GooglePlayGames.BasicApi.Multiplayer.TurnBasedMatch match, bool shouldAutoLaunch)
    {
    }

    void OnGameNotRun(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept)
    {
    }
    #endregion


    /// <summary>
    /// 登录调用方法.
    /// </summary>
    /// <returns></returns>
    public bool Sign()
    {
        Debug.Log("Sign Start");
        bool ok = false;
        string uid = string.Empty;
        Globals.MUIManager.AddUI<UI_WaiteLoading>(delegate(UI_WaiteLoading uipage)
        {
            uipage.ShowLoading(0.0f);
        });
        // Authenticate reports through this callback. The returned ok is true only if the callback
        // already ran with success before Sign returns, so results should be taken from the
        // GoogleLogin event.
        Social.localUser.Authenticate((bool success) =>
        {
            Globals.MUIManager.DeleteUI<UI_WaiteLoading>();
            ok = success;
            uid = Social.localUser.id;
            Debug.Log("Sign " + success + "=" + uid);
            PlatformType type = GameDefine.PlatformType;
            // The event always carries PLATFORMTYPE_GOOGLEPLAY, whatever GameDefine holds.
            type = PlatformType.PLATFORMTYPE_GOOGLEPLAY;
            EventManager.Notify(EventNames.LoginGame.GoogleLogin, ok ? 1 : 0, uid, type);
        });
        return ok;
    }
    // sign out
    public void SignOut()
    {
        Debug.Log("SignOut===1");
        // Notifies GoogleLogout right after the sign-out call, without checking any result.
        PlayGamesPlatform.Instance.SignOut();
        EventManager.Notify(EventNames.LoginGame.GoogleLogout);
        Debug.Log("SignOut===2");
    }
}
