/*
 * Drives the settings panel. InitializeUI wires the buttons, toggles and sliders, shows the
 * player's name, code and start date, and picks the linked-button sprite and store label from the
 * login type and GM level. Account linking runs through ClickLink, OnThirdPlatformLogin and the
 * bind reply BlindBack, all of which update GameDefine and write the config file. Volume and mute
 * controls write to GameDefine settings and notify MSoundManager, while FistSet mutes those
 * handlers as SetSoundBTS syncs the widgets. ClickClose drops the three subscriptions and saves
 * the config.
 */
using UnityEngine;
using System.Collections;

public class UI_Setting : UI_Logic
{
	private SPUI_Setting spui;
	private ISubscriber sb_bindAccount;
	private ISubscriber sb_thirdPlatformLogout;
	private ISubscriber sb_thirdPlatformLogin;
	/// <summary>
	/// True while SetSoundBTS pushes stored values into the widgets and for one frame after, so the
	/// change handlers ignore those updates.
	/// </summary>
	private bool FistSet = false;

	public override void InitializeUI()
    {
		spui = gameObject.GetComponent<SPUI_Setting>();
		UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
		UIEventListener.Get(spui.BT_Delete).onClick += ClickDelete;
		UIEventListener.Get(spui.BT_Store).onClick += BTStore;
		UIEventListener.Get(spui.BT_PlayMoive).onClick += BTPlayMoive;
		UIEventListener.Get(spui.BT_KeepBright).onClick += BTKeepBright;
		UIEventListener.Get(spui.BT_Push).onClick += BTPush;
		UIEventListener.Get(spui.BT_Link).onClick += ClickLink;
		UIEventListener.Get(spui.BT_Switch).onClick += ClickSwitch;
		EventDelegate.Add(spui.TG_Music.onChange, MusicMute);
		EventDelegate.Add(spui.TG_Sound.onChange, SoundMute);
		EventDelegate.Add(spui.SL_Music.onChange, MusicVal);
		EventDelegate.Add(spui.SL_Sound.onChange, SoundVal);

		System.DateTime date = Globals.MTimeManager.ServerTimeToLocalTime(PlayerData.Instance.BasicData.StartGameDate);
		spui.SetName(PlayerData.Instance.BasicData.Name, PlayerData.Instance.BasicData.Code, date);
		SetBTBright();
		SetSoundBTS();

		// Only these two login types change the linked sprite; any other type keeps the prefab's
		// sprite.
		if (GameDefine.LoginType == ELoginType.FacebookWin)
		{
			spui.BT_Linked.GetComponent<UISprite>().spriteName = "facebook02";
		}
		else if (GameDefine.LoginType == ELoginType.GoogleIOS)
		{
			spui.BT_Linked.GetComponent<UISprite>().spriteName = "googlePlay02";
		}

		// The label follows the same GMLEVEL, then UseExchangeCode, order as BTStore, so the
		// caption matches what the button opens.
		if (PlayerData.Instance.BasicData.GMLEVEL > 0)
		{
			spui.BT_Store.GetComponentInChildren<UILabel>().text = "STORE";
		}
		else
		{
			if (GameDefine.UseExchangeCode)
			{
				spui.BT_Store.GetComponentInChildren<UILabel>().text = Language.Instance.GetWord(1004801);
			}
			else
			{
				spui.BT_Store.GetComponentInChildren<UILabel>().text = Language.Instance.GetWord(1001905);
			}
		}

		sb_bindAccount = EventManager.Subscribe(EventNames.SDK.UWP_BIND_ACCOUNT);
		sb_bindAccount.Handler = BlindBack;

		sb_thirdPlatformLogout = EventManager.Subscribe(EventNames.LoginGame.GoogleLogout);
		sb_thirdPlatformLogout.Handler = SDK_OnFacebookLogout;

		sb_thirdPlatformLogin = EventManager.Subscribe(EventNames.LoginGame.GoogleLogin);
		sb_thirdPlatformLogin.Handler = OnThirdPlatformLogin;

		InitUI();
	}

	/// <summary>
	/// Bound to the GoogleLogout event; it restarts the game and then sets Main.switchAccount.
	/// </summary>
	void SDK_OnFacebookLogout(params object[] args)
	{
		Debug.Log("SDK_OnFacebookLogout===1");
		Main.StartGame();
		Main.switchAccount = true;
	}

	void OnThirdPlatformLogin(params object[] args)
	{
		// args[0] above 0 means success; then args[1] must be the token string and args[2] a
		// platform value as a boxed int.
		if ((int)args[0] > 0)
		{
			string token = (string)args[1];
			GameDefine.PlatformType = (PlatformType)(int)args[2];
			// The token is kept as bytes in PlatformId and written to the config file before the
			// bind request is sent with that type and id.
			GameDefine.PlatformId = SystemConfig.StringToUTF8ByteArray(token);
			GameDefine.LastLogin = GameDefine.ELoginMethod.ThirdPlatfrom;
			GameDefine.WriteConfigFile();

			NetSender.Instance.OnBlindAccount(GameDefine.PlatformType, GameDefine.PlatformId);
		}
		else
		{
			// Failure shows a literal, unlocalized text.
			Globals.MUIManager.CreatMessageLabel("login filed");
		}
	}

	public void BlindBack(params object[] parms)
	{
		// The unboxing cast needs parms[0] to be a boxed byte exactly; a boxed int would throw.
		byte result = (byte)parms[0];
		//now result=0时绑定，result=1时解绑定
		if (result == 0)
		{
			InitUI();
			string msg = string.Format(Language.Instance.GetWord(1004205), GameDefine.GetPlatformName());
			Globals.MUIManager.CreatMessageLabel(msg);
		}
		else
		{//解绑后，我们用设备id登陆，并且game sdk 的fb账户清除绑定！
			// Any nonzero result takes this path and falls back to the default platform and the
			// device id for later logins.
			GameDefine.PlatformType = GameDefine.GetDefultPlatform();
			GameDefine.PlatformId = GameDefine.GetDeviceID();
			GameDefine.LastLogin = GameDefine.ELoginMethod.DeviceID;
			GameDefine.WriteConfigFile();

			SDKSender.FacebookLogout();

			string msg = string.Format(Language.Instance.GetWord(1004203), GameDefine.GetPlatformName());
			Globals.MUIManager.CreatMessageLabel(msg);
		}
	}

	/// <summary>
	/// Called from InitializeUI and after a successful bind; which button shows depends only on
	/// LastLogin.
	/// </summary>
	void InitUI()
	{
		if (GameDefine.LastLogin == GameDefine.ELoginMethod.ThirdPlatfrom)
		{//如果玩家已经绑了一个平台账号，则隐藏绑定按钮
			spui.BT_Link.SetActive(false);
			spui.BT_Linked.SetActive(true);
			spui.BT_Linked.GetComponentInChildren<UILabel>().text = Language.Instance.GetWord(1001930);
		}
		else
		{
			spui.BT_Link.SetActive(true);
			spui.BT_Linked.SetActive(false);
		}
	}

	void ClickLink(GameObject go)
	{
		if (GameDefine.LoginType == ELoginType.FacebookWin)
		{
			SDKSender.ShowFacebookWin_OutIn();
		}
		else if (GameDefine.LoginType == ELoginType.GoogleIOS)
		{
			Globals.MGoogleLogin.Sign();
		}
	}

	void ClickSwitch(GameObject go)
	{
		// When the account is bound to a third-party platform, the logout goes through
		// CreatMBSuerDo with a warning message; otherwise it runs at once.
		if (GameDefine.LoginType == ELoginType.FacebookWin)
		{
			if (GameDefine.LastLogin == GameDefine.ELoginMethod.ThirdPlatfrom)
			{
				string label = string.Format(Language.Instance.GetWord(1004202), GameDefine.GetPlatformName());
				Globals.MUIManager.CreatMBSuerDo((GameObject obj) =>
				{
					SDKSender.FacebookGameLogout();
				}, label);
			}
			else
			{
				SDKSender.FacebookGameLogout();
			}
		}
		else if (GameDefine.LoginType == ELoginType.GoogleIOS)
		{
			if (GameDefine.LastLogin == GameDefine.ELoginMethod.ThirdPlatfrom)
			{
				string label = string.Format(Language.Instance.GetWord(1004202), GameDefine.GetPlatformName());
				Globals.MUIManager.CreatMBSuerDo((GameObject obj) =>
				{
					Globals.MGoogleLogin.SignOut();
				}, label);
			}
			else
			{//如果绑定 第三方平台账户了！这样退出，会导致无法设备登陆
				Globals.MGoogleLogin.SignOut();
			}
		}
	}

	public void ClickClose(GameObject go)
	{
		sb_thirdPlatformLogin.Unsubscribe();
		sb_thirdPlatformLogout.Unsubscribe();
		sb_bindAccount.Unsubscribe();
		// Writes the config here so setting changes made in this panel are saved when it closes.
		GameDefine.WriteConfigFile();
		RetrunMain(go);
	}

	void ClickDelete(GameObject go)
	{
		string msg = Language.Instance.GetWord(1001920);
		Globals.MUIManager.CreatMBSuerDo((GameObject sender) =>
		{
			// The lookup path must exist under this object, or FindChild returns null and the next
			// call throws.
			transform.FindChild("Anchor_Center/Mask").gameObject.SetActive(true);
			GameOver();
		}, msg);
	}

	void GameOver()
	{
		Globals.MUIManager.AddUI<UI_GameOver>((UI_GameOver sender) =>
		{
			sender.ShowTexture(UI_GameOver.OverType.GiveUp);
		});
	}
    
    /// <summary>
    /// GM players open UI_PrivateStore, then UseExchangeCode opens UI_Exchange; otherwise an
    /// external page chosen by Publisher is opened.
    /// </summary>
    void BTStore(GameObject sender)
    {
		if (PlayerData.Instance.BasicData.GMLEVEL > 0)
		{
			Globals.MUIManager.AddUI<UI_PrivateStore>(null);
		}
		else 
		{
			if (GameDefine.UseExchangeCode)
			{
				Globals.MUIManager.AddUI<UI_Exchange>(null);
			}
			else
			{
				if (GameDefine.Publisher == EPublisher.SC)
				{
					Application.OpenURL("https://www.microsoft.com/zh-cn/store/p/waves-of-zombies/9p4fdqnngbdb");
				}
				else
				{
					Application.OpenURL("http://www.studio.example/article_1207_1");
				}
			}
		}
    }

	void BTPush(GameObject sender)
	{
		Globals.MUIManager.AddUI<UI_PushSetting>(null);
	}

	void BTPlayMoive(GameObject sender)
	{
		PlayAniamtion();
	}

	public void PlayAniamtion()
	{
		// Plays the bundled movie full screen with no controls, letterboxed on black.
		Handheld.PlayFullScreenMovie("DramaMoive.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
	}

	void BTKeepBright(GameObject sender)
	{
		// The flag and Screen.sleepTimeout change together, and SetBTBright then colors the button
		// white when on and black when off.
		GameDefine.Setting_KeepBirght = !GameDefine.Setting_KeepBirght;
		if (GameDefine.Setting_KeepBirght)
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		else
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		SetBTBright();
	}

	void SetBTBright()
	{
		if (GameDefine.Setting_KeepBirght)
		{
			spui.BT_KeepBright.GetComponent<UIWidget>().color = Color.white;
		}
		else
		{
			spui.BT_KeepBright.GetComponent<UIWidget>().color = Color.black;
		}
	}

	void SetSoundBTS()
	{
		// Setting these widget values can raise onChange; FistSet makes the handlers skip those
		// calls so they do not write back or call the sound manager.
		FistSet = true;
		if (spui.SL_Sound.value != GameDefine.Setting_SoundVol)
		{
			spui.SL_Sound.value = GameDefine.Setting_SoundVol;
		}
		if (spui.SL_Music.value != GameDefine.Setting_MusicVol)
		{
			spui.SL_Music.value = GameDefine.Setting_MusicVol;
		}
		// The toggles mean enabled, the opposite of the mute flags, so equal values mean they are
		// out of sync. For example, MusicMute true with the toggle on sets the toggle off.
		if (spui.TG_Music.value == GameDefine.Setting_MusicMute)
		{
			spui.TG_Music.value = !GameDefine.Setting_MusicMute;
		}
		if (spui.TG_Sound.value == GameDefine.Setting_SoundMute)
		{
			spui.TG_Sound.value = !GameDefine.Setting_SoundMute;
		}
		StartCoroutine(En());
	}
	/// <summary>
	/// Clears FistSet one frame later, after the change events from SetSoundBTS have been handled.
	/// </summary>
	IEnumerator En()
	{
		yield return null;
		FistSet = false;
	}

	void MusicMute()
	{
		if (!FistSet)
		{
			// Inverted because the toggle is on when music plays; SoundMute follows the same rule.
			GameDefine.Setting_MusicMute = !spui.TG_Music.value;
			Globals.MSoundManager.SetMusicMute();
		}
	}
	void SoundMute()
	{
		if (!FistSet)
		{
			GameDefine.Setting_SoundMute = !spui.TG_Sound.value;
			Globals.MSoundManager.SetSoundMute();
		}
	}
	void MusicVal()
	{
		if (!FistSet)
		{
			GameDefine.Setting_MusicVol = spui.SL_Music.value;
			Globals.MSoundManager.SetMusicVal();
		}
	}
	void SoundVal()
	{
		if (!FistSet)
		{
			GameDefine.Setting_SoundVol = spui.SL_Sound.value;
			Globals.MSoundManager.SetSoundVal();
		}
	}
}
