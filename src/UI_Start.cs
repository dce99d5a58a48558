/*
 * Runs the start screen. InitializeUI wires the start and Google Play buttons, subscribes to the
 * Google login event, sets the logo and version label, and starts the version check. When the
 * check finishes, AfterCheckVerison loads tables, sound and IAP. Pressing start re-signs through
 * the third-party platform or logs in with the device ID, and both routes end in EnterGame.
 * EnterGame connects to the login server and waits for map data. FadeInMain then drops both
 * subscriptions, and CloseStart plays the transition, loads an empty scene, adds UI_Main and
 * closes this page.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class UI_Start : UI_Logic

{

	GameObject BT_EnterGame;



	GameObject BT_FB;

	UILabel LB_Version;

	ISubscriber sb_OnThirdPlatformLogin;

	ISubscriber IGetMapdata;



	public UI_Start()

	{

	}



	public override void InitializeUI()

	{

		NeedBlurEffect = false;



		BT_EnterGame = transform.FindChild("Anchor_Center/Start/BT_Start").gameObject;

		UIEventListener.Get(BT_EnterGame).onClick += EnterGame;



		LB_Version = transform.FindChild("Anchor_Center/Start/LB_Version").GetComponent<UILabel>();



		BT_FB = transform.FindChild("Anchor_Center/Start/BT_FB").gameObject;

		BT_FB.GetComponent<UISprite>().spriteName = "googlePlay01";

		UIEventListener.Get(BT_FB).onClick += ClickGameCenter;



		sb_OnThirdPlatformLogin = EventManager.Subscribe(EventNames.LoginGame.GoogleLogin);

		sb_OnThirdPlatformLogin.Handler = OnThirdPlatformLogin;



		SetFrLoading();



		SetVersion();

        // The handler is attached before Step1_CheckEnv starts, so it is in place even if the
        // check completes during that call.
        Globals.MVersionManager.AfterVersionCheck += AfterCheckVerison;

        Globals.MVersionManager.Step1_CheckEnv();

    }

	void SetFrLoading()

	{

		var sprLoading = transform.FindChild("Anchor_Center/Start/FR_Loading").gameObject.GetComponent<UISprite>();

		if (GameDefine.Language == ELanguage.zh_CN)

		{

			sprLoading.spriteName = "LOGO";

		}

		else

		{

			sprLoading.spriteName = "LOGO_TW";



			Vector3 pos = sprLoading.transform.localPosition;

			// Only the non-zh_CN logo is shifted 32 units down, and its z is flattened to 0.
			pos.y -= 32;

			pos.z = 0f;

			sprLoading.transform.localPosition = pos;

		}



		sprLoading.MakePixelPerfect();

	}



	void SetVersion()

	{

		LB_Version.text = string.Format("V {0}", StrVersion (GameDefine.Version));

	}



	/// <summary>
	/// Joins the first three entries with dots, e.g. {1, 2, 3} gives "1.2.3" and the label shows "V
	/// 1.2.3". Arrays shorter than three throw IndexOutOfRangeException, and any extra entries are
	/// ignored.
	/// </summary>
	string StrVersion(int [] version)

	{

		string str = string.Empty;



		for (int i = 0; i < 3; i++) {

            str += version[i];



			if (i != 2) {

                str += ".";

			}

		}



		return str;

	}

	void EnterGame(GameObject go)

	{

        // During maintenance, pressing start only re-runs the version check and goes no further.
        if (Globals.MVersionManager.IsMaintaining)

        {

            Globals.MVersionManager.CheckVerison();

            return;

        }



		GameDefine.ELoginMethod lastLogin = GameDefine.LastLogin;

		// The switch-account flag is cleared here, so it forces the third-party route only once.
		// If LoginType is neither FaceBook nor GoogleIOS, the press does nothing. A successful
		// sign-in continues through OnThirdPlatformLogin.
		if (lastLogin == GameDefine.ELoginMethod.ThirdPlatfrom || Main.switchAccount)

		{

            Main.switchAccount = false;

            if (GameDefine.LoginType == ELoginType.FaceBook) {

				SDKSender.ShowFacebookWin_In();

            } else if (GameDefine.LoginType == ELoginType.GoogleIOS ) {

                Globals.MGoogleLogin.Sign();

            }			

		}

		else

		{

			// The device route fills in the platform type and ID from the device and enters at
			// once, without any event round trip.
			GameDefine.PlatformType = GameDefine.GetDefultPlatform();

			GameDefine.PlatformId = GameDefine.GetDeviceID();



			EnterGame();

		}

	}



    public void EnterGame()

	{

        // The start button stays hidden for the rest of the loading flow.
        Globals.MUIManager.ShowUILoading (true, 0);
        ShowStartButton (false);



        Animator anim = GameObject.Find("xx5").GetComponent<Animator>();

        anim.Stop();



		Globals.MLSNetManager.Init(GameDefine.Setting_LoginServerIp, GameDefine.Setting_LoginServerPort);



        // The map-data subscription is made on every call and released in FadeInMain.
        IGetMapdata = EventManager.Subscribe(EventNames.LoginGame.HasMapData);

        IGetMapdata.Handler = FadeInMain;



    }



	void ClickFB( GameObject go)

	{

		if (GameDefine.LastLogin != GameDefine.ELoginMethod.ThirdPlatfrom)

		{

			string word_body = string.Format (Language.Instance.GetWord (1004201), GameDefine.GetPlatformName ());



			Globals.MUIManager.CreatMBSuerDo ((GameObject sender) => 

				{

					SDKSender.ShowFacebookWin_OutIn();

				}, word_body);

		}

		else

		{

			SDKSender.ShowFacebookWin_OutIn();

		}

	}



	void ClickGameCenter(GameObject go)

    {

        // Confirmation (word 1004201) is asked only when the last login used the device ID. Any
        // other last login signs in directly.
        if (GameDefine.LastLogin == GameDefine.ELoginMethod.DeviceID)

        {

            string word_body = string.Format(Language.Instance.GetWord(1004201), GameDefine.GetPlatformName());



            Globals.MUIManager.CreatMBSuerDo((GameObject sender) =>

            {

                Globals.MGoogleLogin.Sign();

            }, word_body);

        }

        else

        {

            Globals.MGoogleLogin.Sign();



        }        

    }



    void OnThirdPlatformLogin( object [] args )

	{

		// The event arguments are: [0] success when greater than 0, [1] platform ID string, [2]
		// platform type as an int. Writing the config file persists LastLogin, so the next start
		// press takes the third-party route.
		if ((int)args[0] > 0)

		{

            Debug.Log("OnThirdPlatformLogin===1");

            string platformId = (string)args [1];

			GameDefine.PlatformType = (PlatformType)(int)args[2];

			GameDefine.PlatformId = SystemConfig.StringToUTF8ByteArray(platformId);

			GameDefine.LastLogin = GameDefine.ELoginMethod.ThirdPlatfrom;

			GameDefine.WriteConfigFile ();



            EnterGame();



            Debug.Log("OnThirdPlatformLogin===2");



        }

		else

		{

			Globals.MUIManager.CreatMessageLabel("login filed");

		}

    }



    void ShowStartButton(bool show)

	{

		BT_EnterGame.SetActive (show);

	}

	

	public void FadeInMain(object[] parms)

	{

        // Both subscriptions are released here, so this page reacts to no further login or
        // map-data events.
        IGetMapdata.Unsubscribe();

        sb_OnThirdPlatformLogin.Unsubscribe();

        LB_Version.enabled = false;



        transform.FindChild("Anchor_Center/Show").gameObject.SetActive(true);

        StartCoroutine(CloseStart());

    }



    IEnumerator CloseStart()

    {

        var ctrl = GameObject.Find("Camera_denglu").GetComponent<Animator>();



        ctrl.SetBool("Login", true);

        // Disabling the collider blocks input while the transition tweens run.
        transform.FindChild("Anchor_Center").GetComponent<BoxCollider>().enabled = false;

        transform.FindChild("Anchor_Center/Show/Mask").gameObject.GetComponent<TweenAlpha>().enabled = true;

        transform.FindChild("Anchor_Center/Start/FR_Loading").gameObject.GetComponent<TweenAlpha>().enabled = true;



        // Waits 1.2 seconds for the camera animation and fades. It then loads the empty scene and
        // waits one more frame before adding UI_Main.
        yield return new WaitForSeconds(1.2f);



        Globals.MScenesManager.LoadEmpty();



        yield return null;

        Globals.MUIManager.AddUI<UI_Main>((UI_Main page) =>

        {

            page.InitGameMap();

        });



        Close();

    }



    void AfterCheckVerison()

    {

        SetVersion();



        // The data tables are initialised and loaded before sound and IAP setup, and the login
        // music then starts.
        Globals.MDataTableManager.InitDataTable();

        Globals.MDataTableManager.LoadAllConfig ();

        

        Globals.MSoundManager.InitiData();

        Globals.MIAPManager.InitIAP();



        Globals.MSoundManager.PlayBGM("BG_Login");



        // The provision page is shown only when provisions are enabled and the agreement has not
        // yet been accepted.
        if (GameDefine.UseProvision && !GameDefine.PushSetting_Agreement)

        {

            Globals.MUIManager.AddUI<UI_Provision>();

        }

    }



}
