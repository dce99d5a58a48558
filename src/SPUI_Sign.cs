/*
 * Drives a sign-in panel made of a diary book frame and a sign card frame. Clicks on the diary
 * frame step through the diary entries one at a time. After the last entry, Diary2Sign slides the
 * book left and grows the sign card in. The back button runs Sign2Diary, which reverses that
 * animation, and its finished callbacks hand control back to the diary. ShowSignData fills the day
 * grid, starts the countdown coroutine and preselects today, and OnClickItemCanGet sets the use
 * button to match the clicked day. Tween finished callbacks are kept in fields so each callback
 * can remove itself after it fires.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 签到面板逻辑
/// </summary>
public class SPUI_Sign : SPUI_Panel
{
	private Transform _transform;

	/// <summary>
	/// 关闭按钮
	/// </summary>
	public GameObject BT_Close {
		get;
		private set;
	}

	/// <summary>
	/// 领取按钮
	/// </summary>
	public GameObject BT_USE {
		get;
		private set;
	}


	private Transform FR_Sign, FR_Book;
	private Transform FR_Tips, FR_Diary;

	private UILabel LB_Tips, LB_Date, LB_Name, LB_DiaryContent;
	private UISprite SP_DiraryImage;
	private Transform DiaryArrow;
	private GameObject BT_Back;

	private Transform TA_Oil, TIME;
	/// <summary>
	/// Index of the next diary entry to show; NextDiary resets it to 0 once the list is exhausted.
	/// </summary>
	private int diaryPage = 0;

	/// <summary>
	/// Book slide duration in seconds; it is also used as the delay before the sign card animates
	/// in, so the card appears only after the book stops.
	/// </summary>
	private float bookTime = 0.8f;
	private float singTime = 0.3f;

	/// <summary>
	/// Alpha and scale endpoints for the sign card fade and grow, and the book's left and right
	/// slide positions.
	/// </summary>
	private float Asmall = 0.7f, Abig = 1.0f;
	private Vector3 Ssmall = 0.5f * Vector3.one, Sbig = Vector3.one;

	private Vector3 Pleft = new Vector3(-142f, 0, 0);
	private Vector3 Pright = new Vector3(020f, 0, 0);
	/// <summary>
	/// Kept so the callbacks can remove themselves from the shared tween components, which later
	/// animations reuse.
	/// </summary>
	private EventDelegate onSignShown;
	private EventDelegate onSignHidden;
	private EventDelegate onBookBack;

	private List<DiaryItem> Diary = new List<DiaryItem>();
	/// <summary>
	/// Grid data by slot position; OnClickItemCanGet maps a slot's numeric name back to an index in
	/// this list.
	/// </summary>
	private List<SignItem> AllSingItem;
	private int Today;
	/// <summary>
	/// Ping-pong pulse on today's icon; ShowSignData resets the icon scale and destroys it before
	/// rebuilding the grid.
	/// </summary>
	private TweenScale tws;

	private UnityEngine.Coroutine CountTime;

	public struct DiaryItem
	{
		public string date;
		public string content;
		public string textureName;
		public string sign;
	}

	/// <summary>
	/// itemId doubles as the day number compared against Today; an id of 100 is mapped to slot
	/// index 7 when clicked.
	/// </summary>
	public struct SignItem
	{
		public int itemId;
		public string itemIcon;
		public int itemCount;
		public bool signed;
	}

	protected override void InitializeSPUI ()
	{
		_transform = transform;
		FR_Book = _transform.Find ("Anchor_Center/FR_Book");
		FR_Sign = _transform.Find ("Anchor_Center/FR_Sign");

		TA_Oil = FR_Sign.Find ("T/TA_Oil");
		TIME = FR_Sign.Find ("T/LB_Tm");

		BT_USE = FR_Sign.Find ("T/BT_Use").gameObject;
		BT_Close = FR_Sign.Find ("T/BT_Close").gameObject;

		FR_Tips = FR_Book.Find ("Tips");
		FR_Diary = FR_Book.Find ("Diary");

		LB_Tips = FR_Tips.Find ("LB_Tips").GetComponent<UILabel> ();
		BT_Back = FR_Tips.Find ("BT_Back").gameObject;

		LB_Date = FR_Diary.Find ("LB_Date").GetComponent<UILabel> ();
		LB_Name = FR_Diary.Find ("LB_Name").GetComponent<UILabel> ();
		LB_DiaryContent = FR_Diary.Find ("LB_Content").GetComponent<UILabel> ();
		SP_DiraryImage = FR_Diary.Find ("Image").GetComponent<UISprite> ();
		DiaryArrow = FR_Diary.Find ("Ar");

		// The back button starts the reverse animation, and any click on the diary frame advances
		// one page.
		UIEventListener.Get (BT_Back).onClick += Sign2Diary;
		UIEventListener.Get (FR_Diary.gameObject).onClick += NextDiary;
	}

	public void SetDiaryList (List<DiaryItem> list)
	{
		// Stores the list reference as is; diaryPage is not reset, so a replacement list continues
		// from the current index.
		Diary = list;
	}

	/// <summary>
	/// With three entries, successive clicks show entries 0, 1 and 2, and the fourth click starts
	/// Diary2Sign and resets the index to 0. The GameObject argument is ignored, which is why
	/// internal callers pass null.
	/// </summary>
	private void NextDiary (GameObject go)
	{
		if (diaryPage >= Diary.Count) {
			Diary2Sign ();
			diaryPage = 0;
			return;
		}
		DiaryItem item = Diary [diaryPage];
		ShowDiary (item.date, item.content, item.textureName, item.sign);
		diaryPage++;
	}

	/// <summary>
	/// Snaps the book to its tween's start position and disables the tween so it does not animate,
	/// hides the sign card, then shows the first pending entry.
	/// </summary>
	public void ShowDiary ()
	{
		FR_Sign.gameObject.SetActive (false);
		FR_Book.gameObject.SetActive (true);
		TweenPosition bookTStwenPosition = FR_Book.GetComponent<TweenPosition> ();
		FR_Book.localPosition = bookTStwenPosition.from;
		bookTStwenPosition.enabled = false;
		FR_Diary.gameObject.SetActive (true);
		FR_Tips.gameObject.SetActive (false);
		FR_Sign.gameObject.SetActive (false);
		FR_Sign.GetChild (0).gameObject.SetActive (false);

		NextDiary (null);
	}

	/// <summary>
	/// Opposite of ShowDiary: the book is snapped to its tween's end position and the sign card is
	/// shown at full alpha and scale 1 with its tweens disabled, so it appears without animating.
	/// </summary>
	public void ShowSign ()
	{
		FR_Book.gameObject.SetActive (true);
		FR_Sign.gameObject.SetActive (true);
		TweenPosition bookTStwenPosition = FR_Book.GetComponent<TweenPosition> ();
		FR_Book.localPosition = bookTStwenPosition.to;
		bookTStwenPosition.enabled = false;
		FR_Diary.gameObject.SetActive (false);
		FR_Tips.gameObject.SetActive (true);

		TweenAlpha tweenMessageBack = FR_Sign.GetComponent<TweenAlpha> ();
		tweenMessageBack.enabled = false;
		TweenScale tweenScalMessageBack = FR_Sign.GetComponent<TweenScale> ();
		tweenScalMessageBack.enabled = false;

		UISprite mysprite = FR_Sign.GetComponent<UISprite>();
		mysprite.alpha = 1f;
		FR_Sign.localScale = Vector3.one;
			
		FR_Sign.GetChild (0).gameObject.SetActive (true);


	}

	/// <summary>
	/// The diary collider is disabled so page clicks during the animation cannot reach NextDiary;
	/// TweenBack re-enables it. The card starts at alpha 0 and scale 0, the book slides right to
	/// left over 0.8 s, then the card fades from 0.7 to 1 and scales from 0.5 to 1 over 0.3 s,
	/// delayed 0.8 s.
	/// </summary>
	private void Diary2Sign ()
	{
		FR_Diary.GetComponent<BoxCollider> ().enabled = false;
		UISprite mysprite = FR_Sign.GetComponent<UISprite>();
		mysprite.alpha = 0f;
		FR_Sign.localScale = Vector3.zero;
		TweenPosition book = TweenPosition.Begin (FR_Book.gameObject, bookTime, Pleft);
		book.from = Pright;
		book.delay = 0;
		FR_Sign.gameObject.SetActive (true);
		TweenAlpha signFadeIn = TweenAlpha.Begin (FR_Sign.gameObject, singTime, Abig);
		signFadeIn.from = Asmall;
		signFadeIn.delay = bookTime;
		TweenScale signGrow = TweenScale.Begin (FR_Sign.gameObject, singTime, Sbig);
		signGrow.from = Ssmall;
		signGrow.delay = bookTime;
		onSignShown = new EventDelegate (ShowTip);
		// When the grow finishes, ShowTip swaps the diary content for the tips content.
		signGrow.AddOnFinished(onSignShown);
	}

	/// <summary>
	/// Removes its own callback first so the next use of this TweenScale, for example the shrink in
	/// Sign2Diary, does not call it again.
	/// </summary>
	private void ShowTip ()
	{	
		TweenScale tw = FR_Sign.GetComponent<TweenScale> ();
		tw.RemoveOnFinished (onSignShown);
		FR_Diary.gameObject.SetActive (false);
		FR_Tips.gameObject.SetActive (true);
		FR_Sign.GetChild (0).gameObject.SetActive (true);
	}

	/// <summary>
	/// The back button collider stays off until TweenBack finishes. The card fades and shrinks for
	/// 0.3 s, the book slides back to the right after a 0.3 s delay, and the whole reversal takes
	/// 1.1 s.
	/// </summary>
	private void Sign2Diary (GameObject go = null)
	{
		BT_Back.GetComponent<BoxCollider> ().enabled = false;
		FR_Sign.GetChild (0).gameObject.SetActive (false);
		TweenAlpha signFadeOut = TweenAlpha.Begin (FR_Sign.gameObject, singTime, Asmall);
		signFadeOut.from = Abig;
		signFadeOut.delay = 0;
		TweenScale signShrink = TweenScale.Begin (FR_Sign.gameObject, singTime, Ssmall);
		signShrink.from = Sbig;
		signShrink.delay = 0;
		onSignHidden = new EventDelegate (TweenABack);
		signShrink.AddOnFinished (onSignHidden);
		TweenPosition book = TweenPosition.Begin (FR_Book.gameObject, bookTime, Pright);
		book.from = Pleft;
		book.delay = singTime;
		onBookBack = new EventDelegate (TweenBack);
		book.AddOnFinished (onBookBack);
	}

	private void TweenABack ()
	{
		TweenScale scaleTween = FR_Sign.GetComponent<TweenScale> ();
		scaleTween.RemoveOnFinished (onSignHidden);
		FR_Sign.gameObject.SetActive (false);
		FR_Sign.GetChild (0).gameObject.SetActive (false);
	}

	/// <summary>
	/// Runs when the book slide ends; because NextDiary reset diaryPage, returning shows the first
	/// entry again.
	/// </summary>
	private void TweenBack ()
	{
		TweenPosition book = FR_Book.GetComponent<TweenPosition> ();
		book.RemoveOnFinished (onBookBack);
		FR_Diary.GetComponent<BoxCollider> ().enabled = true;
		BT_Back.GetComponent<BoxCollider> ().enabled = true;
		FR_Diary.gameObject.SetActive (true);
		FR_Sign.gameObject.SetActive (false);
		FR_Sign.GetChild (0).gameObject.SetActive (false);
		FR_Tips.gameObject.SetActive (false);

		NextDiary (null);
	}

	public void SetTips (string tips)
	{
		LB_Tips.text = tips;
	}

	/// <summary>
	/// Both language branches set the same date position.
	/// </summary>
	private void ShowDiary (string date, string content, string textureName, string sign)
	{
		if (GameDefine.Language == ELanguage.zh_CN) {
			LB_Date.transform.localPosition = new Vector3 (-61.6f, 142f, 0f);
		} else {
			LB_Date.transform.localPosition = new Vector3 (-61.6f, 142f, 0f);
		}
		LB_Date.text = date;
		LB_DiaryContent.text = content;
		LB_Name.text = sign;

		// Without an image, the arrow goes under the content label: with the content at y 50 and
		// height 120, the arrow sits at y -70. With an image, it goes half the sprite height below
		// the sprite's centre.
		if (string.IsNullOrEmpty (textureName)) {
			SP_DiraryImage.enabled = false;
			DiaryArrow.localPosition = new Vector3 (142f, LB_DiaryContent.transform.localPosition.y - LB_DiaryContent.height, 0f);
		} else {
			SP_DiraryImage.enabled = true;
			SP_DiraryImage.spriteName = textureName;
			SP_DiraryImage.MakePixelPerfect ();
			if (string.IsNullOrEmpty (textureName)) {
				SP_DiraryImage.transform.localPosition = new Vector3 (0, 0, 0);
			} else {
				SP_DiraryImage.transform.localPosition = new Vector3 (16f, 0, 0);
			}

			DiaryArrow.localPosition = new Vector3 (142f, SP_DiraryImage.transform.localPosition.y - SP_DiraryImage.height / 2, 0f);
		}

		// A non-empty signature overrides both placements with a fixed arrow position.
		if (!string.IsNullOrEmpty (sign)) {
			DiaryArrow.localPosition = new Vector3 (134f, -117f, 0f);
		}

	}

	public void ShowSignData (List<SignItem> list, int restTime, int currentDay)
	{
		// The pulsing icon's scale is reset before the tween is destroyed so it is not left
		// enlarged mid-pulse.
		if (tws != null) {
			tws.transform.localScale = Vector3.one;
			DestroyImmediate (tws);
		}

		// Only one countdown runs at a time; the previous coroutine is stopped before the new one
		// starts.
		if (CountTime != null) {
			StopCoroutine (CountTime);
		}
		CountTime = StartCoroutine (SetTimeLB (restTime));
		// Today and AllSingItem must be set before the loop, because the auto-selection below
		// calls OnClickItemCanGet, which reads them.
		Today = currentDay;
		AllSingItem = list;

		Transform grid = transform.Find ("Anchor_Center/FR_Sign/T/Grid");
		Transform tr;

		string world = Language.Instance.GetWord (1004509);
		// Iterates over the grid's children, so list needs at least grid.childCount entries. Each
		// slot is renamed to its itemId so click handlers can recover the day from the name.
		for (int i = 0; i < grid.childCount; i++) {
			tr = grid.GetChild (i);
			tr.name = list [i].itemId.ToString ();
			tr.Find ("Icon").GetComponent<UISprite> ().spriteName = list [i].itemIcon;

			// Ids up to 7 get a day label formatted with the id; any other id uses a single fixed
			// word.
			if (list [i].itemId <= 7) {
				tr.Find ("LB").GetComponent<UILabel> ().text = string.Format (world, list [i].itemId);
			} else {
				tr.Find ("LB").GetComponent<UILabel> ().text = Language.Instance.GetWord (1004510);;
			}

			tr.Find ("LB_Count").GetComponent<UILabel> ().text = list [i].itemCount.ToString ();

			UISprite icon = tr.Find ("Icon").GetComponent<UISprite> ();
			UISprite iconstatu = tr.Find ("Sign").GetComponent<UISprite> ();

			// Handlers are assigned rather than added, so rebuilding the grid does not stack
			// duplicate callbacks.
			UIEventListener.Get (icon.gameObject).onClick = null;
			UIEventListener.Get (icon.gameObject).onClick = OnClickItemCanGet;	

			UIEventListener.Get (icon.gameObject).onPress = null;
			UIEventListener.Get (icon.gameObject).onPress = Globals.MUIManager.PressSginGameObj;	

			//当前日期,默认选中
			if (list [i].itemId == currentDay) {
				OnClickItemCanGet (icon.gameObject);
			}
			//过去的日期，和今日可领
			if (list [i].itemId <= currentDay) {
				//今日
				if (list [i].itemId == currentDay && !list [i].signed) {
					tws = TweenScale.Begin (icon.gameObject, 0.6f, Vector3.one * 1.1f);
					tws.style = UITweener.Style.PingPong;
					tws.from = Vector3.one;
					
					iconstatu.enabled = false;
				}
				//已过时间，今日已领
				else {
					iconstatu.enabled = true;
					if (list [i].signed) {
						icon.alpha = 1.0f;
						iconstatu.spriteName = "qd-dui";
					} else {
						icon.alpha = 0.5f;
						iconstatu.spriteName = "qd-kebuqian";
					}
					iconstatu.MakePixelPerfect ();
				}
					
			}
			//不能领的日期
			else {
				//最后一天,不显示状态，有的话显示对号
				if (i == 7) {
					if (list [i].signed) {
						icon.alpha = 1.0f;
						iconstatu.spriteName = "qd-dui";
						iconstatu.enabled = true;
						iconstatu.MakePixelPerfect ();
					} else {
						iconstatu.enabled = false;
					}
				}
				//不显示状态
				else {
					iconstatu.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Shows restTime, then counts down once per second, running restTime + 1 times, so a value of
	/// 2 shows 2, 1 and 0 before ending. The value passed to the formatter is reduced modulo
	/// GameDefine.Day2Second, and one StringBuilder and one WaitForSeconds are reused for every
	/// tick.
	/// </summary>
	private IEnumerator SetTimeLB (int restTime)
	{
		UILabel LB_Time = TIME.Find ("LB_Time").GetComponent<UILabel> ();
		StringBuilder sb = new StringBuilder ();
		WaitForSeconds oneSecond = new WaitForSeconds (1f);
		while (restTime >= 0) {
			HelpUtil.FormatTime (restTime % GameDefine.Day2Second, ref sb);
			LB_Time.text = sb.ToString ();
			yield return oneSecond;
			restTime--;
		}
	}

	private void OnClickItemCanGet (GameObject go)
	{

		int index = 0;
		int i = 0;
		// The clicked object is the icon, and its parent slot carries the itemId as its name; "3"
		// maps to index 2, and "100" maps to index 7. Non-numeric names do nothing.
		if (int.TryParse (go.transform.parent.name, out index)) {
			if (index == 100) {
				i = 7;
			} else {
				i = index - 1;
			}
			if (AllSingItem [i].itemId <= Today) {

				// Today and unsigned: the use button is enabled with its claim text, and the oil
				// price is hidden.
				if (AllSingItem [i].itemId == Today && !AllSingItem [i].signed) {
					SelectDay (go, index);
					TIME.gameObject.SetActive (true);

					BT_USE.gameObject.SetActive (true);
					BT_USE.GetComponentInChildren<UILabel> ().text = Language.Instance.GetWord (1004502);
					BT_USE.GetComponent<UISprite> ().color = Color.white;
					BT_USE.GetComponent<BoxCollider> ().enabled = true;
					TA_Oil.gameObject.SetActive (false);

				} else {
					SelectDay (go, index);

					// The countdown is shown only when the selected day is today.
					TIME.gameObject.SetActive (AllSingItem [i].itemId == Today);
					// Signed days get a black button with its collider off. Unsigned past days
					// keep the button clickable and show the oil price, so SetOilSignPrice
					// supplies what that option costs.
					if (AllSingItem [i].signed) {
						BT_USE.gameObject.SetActive (true);
						BT_USE.GetComponentInChildren<UILabel> ().text = Language.Instance.GetWord (1004505);
						BT_USE.GetComponent<UISprite> ().color = Color.black;
						BT_USE.GetComponent<BoxCollider> ().enabled = false;
						TA_Oil.gameObject.SetActive (false);
					} else {
						BT_USE.gameObject.SetActive (true);
						BT_USE.GetComponentInChildren<UILabel> ().text = Language.Instance.GetWord (1004506);
						BT_USE.GetComponent<UISprite> ().color = Color.white;
						BT_USE.GetComponent<BoxCollider> ().enabled = true;
						TA_Oil.gameObject.SetActive (true);
					}
				}

			} else {
				string str = Language.Instance.GetWord (1004504);
				Globals.MUIManager.CreatMessageLabel (str);
			}
		}
	}

	private int selectedDay;
	private UIWidget lastHighLight;

	/// <summary>
	/// The highlight is the slot's UIWidget; the previous slot's widget is disabled, so only one
	/// slot is highlighted at a time.
	/// </summary>
	private void SelectDay (GameObject go, int id)
	{
		selectedDay = id;
		if (lastHighLight != null) {
			lastHighLight.enabled = false;
		}
		lastHighLight = go.transform.parent.GetComponent<UIWidget> ();
		lastHighLight.enabled = true;
	}

	/// <summary>
	/// Returns the raw slot id, not the list index, so the last slot reports 100. It returns 0 if
	/// no day has been selected yet.
	/// </summary>
	public int GetSelectedDay ()
	{
		return selectedDay;
	}

	public void SetOilSignPrice (int price)
	{
		TA_Oil.Find ("LB_Num").GetComponent<UILabel> ().text = price.ToString ();

	}
}
