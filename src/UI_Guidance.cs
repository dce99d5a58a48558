/*
 * Drives the tutorial overlay: tip clicks and the hero-shown event call the guidance manager to
 * advance a step, and tips and highlight areas are drawn through SPUI_Guidance. Tip positions come
 * from "x,y[,type]" strings, read either as fixed UI coordinates or as offsets from a world
 * object.
 */
using UnityEngine;
using System.Globalization;

public class UI_Guidance : UI_Logic
{
	SPUI_Guidance spui;

	ISubscriber ISetNameOK;

	public UI_Guidance()
	{
		
	}
	
	public override void InitializeUI () {
		NeedBlurEffect = false;
		spui = GetComponent<SPUI_Guidance>();

		UIEventListener.Get (spui.TR_Tip.gameObject).onClick += NextStep;

		spui.showHeroOver += NextStep;
	}

	public void CameraCan( bool yes)
	{
		// Enabling or disabling the UICamera turns NGUI input for this panel on or off.
		transform.FindChild("Anchor_Center/Camera").GetComponent<UICamera>().enabled = yes;
	}

	public void NextStep( GameObject go)
	{
		// With its collider off, the tip stops receiving clicks until something turns it back on.
		spui.TR_Tip.GetComponent<BoxCollider>().enabled = false;
		Globals.MGuidanceManager.NextGuidance ();
	}

	private void NextStep()
	{
		spui.showHeroOver -= NextStep;
		Globals.MGuidanceManager.NextGuidance ();
	}

	public GameObject HighLightArea(string str)
	{
		return spui.ShowHighLightArea(str,true);
	}

	public void ShowBlackFG()
	{
		spui.BlackFG ();
	}

	public void CloseHighLightArea()
	{
		spui.CloseHighLight ();
	}

	public void CloseOther()
	{
		spui.CloseHighLight ();
		spui.CloseFR ();
	}

	public void ShowUITip( string str)
	{
		spui.ShowTip ( str, new Vector3 (326, -124, 0), false);
	}

	public void ShowUITipWithHighLight( string str, string rt, string pos)
	{
		CloseOther ();

		Vector3 _pos;

		// An empty pos uses the default spot and passes true to ShowTip. Otherwise pos is "x,y"
		// plus an optional integer type, which stays 0 if it is absent or unparseable.
		if( string.IsNullOrEmpty(pos)){
			_pos = new Vector3 (326, -124, 0);
			if( !string.IsNullOrEmpty(str))
				spui.ShowTip ( str, _pos, true);
		}else
		{
			string[] arr = pos.Split( new char[]{','});
			int type = 0;
			if( arr.Length>2 )
			{
				int.TryParse(arr[2], out type);
			}
			_pos = new Vector3 ( float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), 0);
			if( !string.IsNullOrEmpty(str))
				spui.ShowTip ( str, _pos, false, type);
		}

		spui.ShowHighLightArea(rt, false);
	}

	public void ShowUITipWithHighLight2( string str, string srt, string pos, GameObject obj)
	{
		if( obj == null)
			return;

		// The anchor is the object's UI position nudged by (-10, 70). rt becomes "x,y,srt", and
		// the tip offsets in pos are added to the anchor.
		Vector3 v = POS (obj) + new Vector3 (-10, 70, 0);

		string rt = string.Format("{0},{1},{2}", v.x, v.y, srt);

		CloseOther ();

		Vector3 _pos;
		
		if( string.IsNullOrEmpty(pos)){
			_pos = new Vector3 (326, -124, 0);
			if( !string.IsNullOrEmpty(str))
				spui.ShowTip ( str, _pos, true);
		}else
		{
			string[] arr = pos.Split( new char[]{','});
			int type = 0;
			if( arr.Length>2 )
			{
				int.TryParse(arr[2], out type);
			}
			_pos = new Vector3 ( float.Parse(arr[0], CultureInfo.InvariantCulture) + v.x, float.Parse(arr[1], CultureInfo.InvariantCulture) + v.y, 0);
			if( !string.IsNullOrEmpty(str))
				spui.ShowTip ( str, _pos, false, type);
		}
		
		spui.ShowHighLightArea(rt, false);
	}

	Vector3 POS( GameObject obj)
	{
		// The point goes from world to screen through the main camera, then from screen to world
		// through the UI camera, then into SPUI's UI space.
		Vector3 pos = Camera.main.WorldToScreenPoint (obj.transform.position);
		pos = Globals.MUIManager.uicamera.GetComponent<Camera> ().ScreenToWorldPoint (pos);
		return spui.GetUIVector (pos);
	}
}
