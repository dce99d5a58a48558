/*
 * Drives a dialogue panel that shows one frame at a time: typed text with an optional picture, a
 * list of choice buttons, a hero card, a name entry card, or a drop list revealed item by item.
 * Most show methods first call CloseFR, which hides the frame recorded in lastTR, then show their
 * own frame and record it there. AddUIOption and SetItems skip that close while options are
 * current, so choices accumulate and a drop list can appear beside them. Timed parts run as
 * coroutines on fixed delays, and the hero card reports its end through the showHeroOver delegate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class SPUI_Drama : SPUI_Panel
{
	#region UI导航组件
	public Transform TR_Text { get; private set; }
	public Transform TR_Name { get; private set; }
	public Transform BT_Name { get; private set; }
	public Transform BT_NameMask { get; private set; }
	public Transform BT_OptionsPFB { get; private set; }
	public Transform TR_Options { get; private set; }
	public Transform TR_Hero { get; private set; }
	public Transform TR_Tip{get;private set;}
	public GameObject BT_ItemClose{ get; private set;}
	public UIInput IP_Name{get;private set;}
	private GameObject BT_Up;
	private GameObject BT_Down;
	private GameObject FR_ItemClose;
	private GameObject FR_Drop;
	private GameObject ItemPfb;
	public UIVoidDelegate showHeroOver;
	#endregion

	#region private
	UITexture textureSp;
	/// <summary>
	/// Frame shown most recently; CloseFR hides it, and SetItems and AddUIOption compare it with
	/// TR_Options to decide whether to close first.
	/// </summary>
	Transform lastTR;
	/// <summary>
	/// Picture name from the previous ShowUIText call, kept so the colour fade plays only when the
	/// picture changes.
	/// </summary>
	private string lastTexture=string.Empty;
	/// <summary>
	/// Running delay used by SetItems to schedule items at 0, 0.8, 1.6 seconds and so on.
	/// </summary>
	private float time;
	public List<GameObject> gos=new List<GameObject>();
	/// <summary>
	/// Seconds between revealing consecutive drop items; ShowClose waits count times this.
	/// </summary>
	private float eachTime=0.8f;
	/// <summary>
	/// Number of items in the current drop list; ClickUpItem uses it to compute the scroll target.
	/// </summary>
	private int itemCount=4;
	/// <summary>
	/// One drop list entry; a count of zero or less is shown in red.
	/// </summary>
	public struct Item{
		public int id;
		public string name;
		public string icon;
		public int count;
	}
	#endregion
	/// <summary>
	/// Child lookups use fixed paths that must match the prefab hierarchy; the two click handlers
	/// are registered once here.
	/// </summary>
	protected override void InitializeSPUI()
	{
		// UI导航组件
		TR_Text = transform.FindChild("Anchor_Center/Text");
		TR_Name = transform.FindChild("Anchor_Center/Name");
		TR_Options = transform.FindChild("Anchor_Center/Option");
		BT_OptionsPFB = transform.FindChild("Anchor_Center/Option/BT");
		TR_Hero = transform.FindChild("Anchor_Center/Hero");
		IP_Name = transform.FindChild("Anchor_Center/Name/Show/Input").GetComponent<UIInput>();
		BT_Name = transform.FindChild("Anchor_Center/Name/Show/BT_OK");
		BT_NameMask=transform.FindChild("Anchor_Center/Name/Tween");
		FR_Drop=GetbyPath("Anchor_Center/Drop");
		ItemPfb=GetbyPath("Panel/GD/Item",FR_Drop);
		BT_Up=GetbyPath("BT_Up",FR_Drop);
		BT_Down=GetbyPath("BT_Down",FR_Drop);
		FR_ItemClose=GetbyPath("PL_Close",FR_Drop);
		BT_ItemClose=GetbyPath("PL_Close/BT_Close",FR_Drop);
		textureSp = transform.FindChild("Anchor_Center/TextureDrama").GetComponent<UITexture>();
		// Clicking the input slides the name frame forward; clicking the frame itself slides it
		// back.
		UIEventListener.Get(IP_Name.gameObject).onClick+=MoveInputName;
		UIEventListener.Get(TR_Name.gameObject).onClick+=HideInput;
	}
	#region 事件
	public void ShowUIText(string str, string texture="")
	{
		// Closing first also stops any sound left over from the previous line.
		CloseFR();
		TR_Text.gameObject.SetActive(true);
		TR_Text.FindChild("LB_Text").GetComponent<UILabel>().text = str;
        var tp = TR_Text.FindChild("LB_Text").GetComponent<TypewriterEffect>();
        // Removing before adding keeps exactly one StopSound subscription however often this runs,
        // so the sound stops once when typing finishes.
        EventDelegate.Remove(tp.onFinished,StopSound);
        Globals.MSoundManager.PlayBGM2("SoundTriggeringEvent");
        tp.enabled=true;
        tp.ResetToBeginning();
        EventDelegate.Add(tp.onFinished,StopSound);
        // Without a picture the texture stays hidden; with one, both tweens restart from the
        // beginning before the new texture loads from Resources.
        if (string.IsNullOrEmpty(texture))
		{
			textureSp.gameObject.SetActive(false);
		}
		else
		{
			textureSp.gameObject.GetComponent<TweenColor>().ResetToBeginning();
			textureSp.gameObject.GetComponent<TweenPosition>().ResetToBeginning();

			textureSp.mainTexture = Resources.Load("UI/UIAtlas/UITextrue/Drama/" + texture) as Texture2D;
			textureSp.gameObject.SetActive(true);
			// The colour fade plays only when the picture differs from the last call, so
			// consecutive lines with the same picture only slide.
			if(lastTexture!=texture)
			{
				textureSp.gameObject.GetComponent<TweenColor>().PlayForward();
			}
			textureSp.gameObject.GetComponent<TweenPosition>().PlayForward();
		}
		// Stored even when empty, so a picture shown after a line without one fades in again.
		lastTexture=texture;
		lastTR = TR_Text;
	}
    void StopSound()
    {
        Globals.MSoundManager.StopBGM2();
    }
	public void SetItems(List<Item> items)
	{
		// When options are the current frame they are kept, so a drop list can appear beside them;
		// otherwise the previous frame is closed.
		if(lastTR!=TR_Options)
		{
			CloseFR();
		}
		lastTR=FR_Drop.transform;
		FR_Drop.SetActive(true);
		foreach(var go in gos)
		{
			DestroyImmediate(go);
		}
		BT_Up.SetActive(false);
		BT_Down.SetActive(false);
		FR_ItemClose.SetActive(false);
		DeleteBrothers(ItemPfb);
		itemCount=items.Count;
		// Unsubscribing before subscribing keeps one handler each even when SetItems runs several
		// times.
		UIEventListener.Get(BT_Up).onClick-=ClickUpItem;
		UIEventListener.Get(BT_Down).onClick-=ClickDownItem;
		UIEventListener.Get(BT_Up).onClick+=ClickUpItem;
		UIEventListener.Get(BT_Down).onClick+=ClickDownItem;
		
		// More than four items do not fit, so the grid is moved down to y -155 and laid out from
		// its bottom; otherwise it is centered at zero.
		if(items.Count>4)
		{
			ItemPfb.transform.parent.localPosition=new Vector3(0,-155,0);
			ItemPfb.transform.parent.GetComponent<UIGrid>().pivot=UIWidget.Pivot.Bottom;
		}
		else
		{
			ItemPfb.transform.parent.localPosition=Vector3.zero;
			ItemPfb.transform.parent.GetComponent<UIGrid>().pivot=UIWidget.Pivot.Center;
		}
		// Items start at 0, 0.8, 1.6 seconds and so on; with three items the close frame appears
		// at 2.4 seconds, one slot after the last item.
		time=0;
		foreach(var item in items)
		{
			StartCoroutine(ShowItem(time,item));
			time+=eachTime;
		}
		StartCoroutine(ShowClose(items.Count));
	}
	private void ClickUpItem(GameObject go)
	{
		// Springs the scroll panel toward y = 2 - (itemCount - 4) * 100; with 6 items that is
		// -198, with 4 items it is 2.
		var sp=ItemPfb.transform.parent.parent.GetComponent<SpringPanel>();
		sp.target=new Vector3(0,2-(itemCount-4)*100,0);
		sp.enabled=true;
	}
	private void ClickDownItem(GameObject go)
	{
		var sp=ItemPfb.transform.parent.parent.GetComponent<SpringPanel>();
		// Springs the scroll panel to the fixed y 8, independent of itemCount.
		sp.target=new Vector3(0,8,0);
		sp.enabled=true;
	}
	IEnumerator ShowClose(int count)
	{
		yield return new WaitForSeconds(count*eachTime);
		// Four or more items put the close button at a fixed height of 209; fewer stack it 50
		// units per item above 51, so 3 items give 151.
		if(count>=4)
		{
			BT_ItemClose.transform.parent.localPosition=new Vector3(147,209,0);
		}
		else
		{
			BT_ItemClose.transform.parent.localPosition=new Vector3(147,51+(count-1)*50,0);
		}
		FR_ItemClose.SetActive(true);
	}
	IEnumerator ShowItem(float time,Item item)
	{
		yield return new WaitForSeconds(time);
		var obj=Instantiate(ItemPfb);
		var count=obj.transform.FindChild("Count").GetComponent<UILabel>();
		count.text=item.count.ToString();
		if(item.count>0)
		{
			count.color=Color.white;
		}
		else
		{
			count.color=Color.red;
		}
		
		obj.transform.FindChild("Name").GetComponent<UILabel>().text=item.name;
		obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName=item.icon;
		// Setting parent keeps the world scale, so localScale is reset to one after reparenting
		// under the grid.
		obj.transform.parent=ItemPfb.transform.parent;
		obj.transform.localScale=Vector3.one;
		obj.SetActive(true);
		// The grid is repositioned on every item, so each new entry animates the list into place.
		ItemPfb.transform.parent.GetComponent<UIGrid>().animateSmoothly=true;
		ItemPfb.transform.parent.GetComponent<UIGrid>().Reposition();
		ItemPfb.transform.parent.GetComponent<UIGrid>().enabled=true;
		ItemPfb.transform.parent.GetComponent<UIGrid>().repositionNow=true;
		// The up and down buttons appear with the item scheduled at 4 * eachTime, the fifth one,
		// so only lists longer than four show them.
		if(time==4*eachTime)
		{
			BT_Up.SetActive(true);
			BT_Down.SetActive(true);
		}
	}
	/// <summary>
	/// Adds the UI option.
	/// </summary>
	/// <param name="str">String.</param>
	/// <param name="id">Identifier.</param>
	/// <param name="texture">Texture.</param> 
	public GameObject AddUIOption(string str, string id,string texture="")
	{
		if(lastTR!=TR_Options)
		{
			CloseFR();
		}
		if (string.IsNullOrEmpty(texture))
		{
			textureSp.gameObject.SetActive(false);
		}
		else
		{
			textureSp.mainTexture = Resources.Load("UI/UIAtlas/UITextrue/Drama/" + texture) as Texture2D;
			textureSp.gameObject.SetActive(true);
		}
		// The clone is named after id and returned, so the caller can hook its click and tell
		// options apart; repeated calls while options are current add more buttons.
		GameObject choice = Instantiate(BT_OptionsPFB.gameObject) as GameObject;
		choice.name = id;
		choice.gameObject.SetActive(true);
		choice.transform.FindChild("LB_Text").GetComponent<UILabel>().text = str;
		choice.transform.parent = BT_OptionsPFB.parent;
		choice.transform.localScale = BT_OptionsPFB.parent.localScale;
		
		TR_Options.GetComponent<UIGrid>().repositionNow = true;
		TR_Options.gameObject.SetActive(true);
		lastTR=TR_Options;
		return choice;
	}
	public void ShowUIHero(string name,string icon)
	{
		CloseFR();
		// Reset first so a card shown again starts its alpha tween from the beginning.
		TR_Hero.GetComponent<TweenAlpha>().ResetToBeginning();
		TR_Hero.gameObject.SetActive(true);
		TR_Hero.FindChild("SP_Icon").GetComponent<UISprite>().spriteName=icon;
		TR_Hero.FindChild("LB_Name").GetComponent<UILabel>().text=name;
		lastTR = TR_Hero;
		StartCoroutine(HideUIHero());
	}
	IEnumerator HideUIHero()
	{
		// Plays the alpha tween in reverse, holds 2 seconds, plays it forward, then after another
		// 0.8 seconds calls showHeroOver, which must be assigned because it is invoked without a
		// null check.
		TR_Hero.GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(2f);
		TR_Hero.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(0.8f);
		showHeroOver();
	}
	public void ShowIPName()
	{
		CloseFR();
		TR_Name.gameObject.SetActive(true);
		lastTR=TR_Name;
	}
	public void MoveInputName(GameObject go)
	{
		TR_Name.GetComponent<TweenPosition>().PlayForward();
	}
	public void ShowFullName(string name, string code, DateTime time)
	{
		StartCoroutine(ShowName(name, code, time));
	}
	IEnumerator ShowName(string name, string code, DateTime time)
	{
		// Hides the input area and fills the card; the date reads day, the Month enum name for the
		// month number, and year, separated by spaces.
		TR_Name.FindChild("Show").gameObject.SetActive(false);
		TR_Name.FindChild("Tween/LB_Name").GetComponent<UILabel>().text = name;
		TR_Name.FindChild("Tween/LB_ID").GetComponent<UILabel>().text = code;
		string date = time.Day + " " + (Month)time.Month + " " + time.Year;
		TR_Name.FindChild("Tween/LB_Birth").GetComponent<UILabel>().text = date;
		TR_Name.FindChild("Tween").gameObject.SetActive(true);
		// The mask starts receiving clicks only 2.5 seconds after the card appears.
		yield return new WaitForSeconds(2.5f);
		BT_NameMask.GetComponent<BoxCollider>().enabled = true;
	}
	public void HideInput(GameObject go)
	{
		TR_Name.GetComponent<TweenPosition>().PlayReverse();
	}
	#endregion
	#region 刷新
	/// <summary>
	/// Stops the scene sound and hides the picture, the text and the last frame. The options frame
	/// is hidden and its clones removed when it was the last frame or is still shown.
	/// </summary>
	public void CloseFR()
	{
        StopSound();
		// Each field is checked for null so CloseFR can run before InitializeSPUI has assigned
		// them.
		if (textureSp != null)
		{
			textureSp.gameObject.SetActive(false);
		}
		if (lastTR != null)
		{
			lastTR.gameObject.SetActive(false);
		}
		if (TR_Text != null)
		{
			TR_Text.gameObject.SetActive(false);
		}
		// activeSelf catches options left visible after lastTR moved on, for example when
		// AddUIOption is followed by SetItems, which sets lastTR to the drop frame without closing
		// the options.
		if (TR_Options!=null&&(lastTR==TR_Options||TR_Options.gameObject.activeSelf))
		{
			TR_Options.gameObject.SetActive(false);
			DeleteBrothers(BT_OptionsPFB.gameObject);
		}

    }
	#endregion
}
