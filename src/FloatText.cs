/*
 * Pools NGUI labels and sprites that pop up under this object, then drift, fade and scale over
 * time. AddString and AddSprite reuse a deactivated entry from the matching unused list when one
 * exists. Otherwise they create a new widget. Either way the entry goes into mList and a per-kind
 * live list. Each Update takes the seconds since an entry started and drives its alpha, its offset
 * from startPos and its uniform scale from one of three curve sets, picked by attackType. Once
 * that time passes the set's lifetime computed in Start, Delete hides the widget and returns the
 * entry to its pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloatText : MonoBehaviour
{
	public UIAtlas atlas;
	public int fontSize = 16;
	public UIFont bitmapFont;
	public Transform target;

	/// <summary>
	/// Every live entry of either kind; Update iterates only this list, so an entry animates only
	/// while it is here.
	/// </summary>
	List<Entry> mList = new List<Entry>();

	/// <summary>
	/// Live entries split by widget type; Delete checks whether the widget is a UISprite to pick
	/// which live list and which pool the entry moves between.
	/// </summary>
	List<Entry> mLabelList = new List<Entry>();
	List<Entry> mSpirteList = new List<Entry>();

	/// <summary>
	/// Pools of finished entries whose widgets are deactivated; reuse pops the last one.
	/// </summary>
	List<Entry> mUnusedLabel = new List<Entry>();
	List<Entry> mUnusedSprite = new List<Entry>();

    //Curve
    public AnimationCurve offsetCurveX = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));
    /// <summary>
    /// Default Y offset curve; it and the X curve above rise from 0 to 40 over 3 s and serve every
    /// attackType except baoJi and baoTou, which includes all sprites, since AddSprite never sets
    /// attackType.
    /// </summary>
    public AnimationCurve offsetCurveY = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));

    /// <summary>
    /// Alpha holds 1 until 1 s, then falls to 0 at 3 s; scale grows from 0 to full size in the
    /// first 0.25 s.
    /// </summary>
    public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(3f, 0f));
    public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));

    /// <summary>
    /// Crit set, chosen when attackType equals Entry.EType.baoJi (1); like the default set, its X
    /// offset is mirrored for right entries.
    /// </summary>
    public AnimationCurve offsetCurveX_baoJi = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));
    public AnimationCurve offsetCurveY_baoJi = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));

    public AnimationCurve alphaCurve_baoJi = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(3f, 0f));
    public AnimationCurve scaleCurve_baoJi = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));

    /// <summary>
    /// Chosen for attackType Entry.EType.baoTou (2); this branch adds the X curve unchanged whether
    /// or not the entry is right.
    /// </summary>
    public AnimationCurve offsetCurveX_baoTou = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));
    public AnimationCurve offsetCurveY_baoTou = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));

    public AnimationCurve alphaCurve_baoTou = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(3f, 0f));
    public AnimationCurve scaleCurve_baoTou = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));

    /// <summary>
    /// Lifetime of each curve set in seconds, set in Start; with the default curves each is max(3,
    /// 3, 0.25) = 3, so an entry is deleted on the first Update more than 3 s after it started.
    /// </summary>
    float totalEnd;
    float totalEndBaoJi;
    float totalEndBaoTou;

    //Color
    Color headShotText = Color.white;
    /// <summary>
    /// Colour triples for SetColor, each a body colour plus gradient top and bottom: headShot for
    /// colType 3, cirt for 2 and normal for 1.
    /// </summary>
    Color headShotTextTop = new Color32(255, 64, 64, 255);
    Color headShotTextBottom = new Color32(210, 0, 0, 255);

    Color cirtText = new Color32(255, 210, 23, 255);
    Color cirtTextTop = Color.white;
    Color cirtTextBottom = new Color32(255, 121, 0, 255);

    Color normalText = Color.white;
    Color normalTextTop = Color.white;
    Color normalTextBottom = new Color32(201, 201, 201, 255);

    /// <summary>
    /// One pooled widget with its animation state; startPos is captured when the widget is created
    /// and kept across every reuse.
    /// </summary>
    protected class Entry
    {
		public float startTime;
		public UIWidget widget;
		public Vector3 startPos;
        public bool right;
        /// <summary>
        /// Compared against EType values; only AddString writes it, so reused label entries take
        /// the new value while sprite entries keep 0.
        /// </summary>
        public short attackType;

        /// <summary>
        /// Values 0–3 match attackType; Update tests only baoJi and baoTou, so puTong and miss both
        /// fall through to the default curves.
        /// </summary>
        public enum EType
        {
            puTong,
            baoJi,
            baoTou,
            miss
        }
	}

	/// <summary>
	/// For each set, takes the last key time of the X offset, alpha and scale curves as the
	/// lifetime; the Y curve is not consulted. Each of those curves needs at least one key, since
	/// keys[keys.Length - 1] is read directly.
	/// </summary>
	void Start () {
        Keyframe[] keys = offsetCurveX.keys;
        Keyframe[] keys2 = alphaCurve.keys;
        Keyframe[] keys3 = scaleCurve.keys;
        float num = keys[keys.Length - 1].time;
        float num2 = keys2[keys2.Length - 1].time;
        float num3 = keys3[keys3.Length - 1].time;
        this.totalEnd = Mathf.Max(num3, Mathf.Max(num, num2));

        keys = offsetCurveX_baoJi.keys;
        keys2 = alphaCurve_baoJi.keys;
        keys3 = scaleCurve_baoJi.keys;
        num = keys[keys.Length - 1].time;
        num2 = keys2[keys2.Length - 1].time;
        num3 = keys3[keys3.Length - 1].time;
        this.totalEndBaoJi = Mathf.Max(num3, Mathf.Max(num, num2));

        keys = offsetCurveX_baoTou.keys;
        keys2 = alphaCurve_baoTou.keys;
        keys3 = scaleCurve_baoTou.keys;
        num = keys[keys.Length - 1].time;
        num2 = keys2[keys2.Length - 1].time;
        num3 = keys3[keys3.Length - 1].time;
        this.totalEndBaoTou = Mathf.Max(num3, Mathf.Max(num, num2));
    }

    /// <summary>
    /// colType picks the colour scheme in SetColor, and type becomes attackType, which chooses the
    /// curve set; right mirrors the X drift in the sets that honour it.
    /// </summary>
    public void AddString(string str, short colType = 0, short type = 0, bool right = false)
	{

		// A reused label keeps its startPos, font and depth; only text, colours, start time, type
		// and side are reset. Its widget stays inactive until the next Update switches it back on.
		if (mUnusedLabel.Count > 0)
		{
			Entry item = mUnusedLabel[mUnusedLabel.Count - 1];
			mUnusedLabel.Remove(item);
			item.startTime = RealTime.time;
			(item.widget as UILabel).text = str;
            SetColor(item.widget as UILabel, colType);
			item.attackType = type;

            item.right = right;
			mLabelList.Add(item);
			mList.Add(item);
			return;
		}

		// New label: centred, with gradient enabled so that SetColor's top and bottom colours
		// show, drawn at depth 10.
		UILabel label = NGUITools.AddWidget<UILabel>(gameObject, int.MaxValue);

		label.alignment = NGUIText.Alignment.Center;
		label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		label.bitmapFont = bitmapFont;
		label.fontSize = fontSize;
		label.text = str;

        label.applyGradient = true;
        SetColor(label, colType);

		label.depth = 10;

		Entry ent = new Entry();
		// Update offsets from this position, the label's local position right after creation.
		ent.startPos = label.transform.localPosition;
		ent.widget = label;
		ent.startTime = RealTime.time;
		ent.attackType = type;

        ent.right = right;
		mList.Add(ent);

		mLabelList.Add(ent);
	}

    /// <summary>
    /// Types 0–3 set all three colours; any other value changes nothing, so a reused label keeps
    /// the colours from its previous use.
    /// </summary>
    void SetColor(UILabel label, int type)
    {
        if (type == 0)
        {
            label.color = Color.white;
            label.gradientTop = Color.white;
            label.gradientBottom = Color.white;
            return;
        }
        else if (type == 1)
        {
            label.color = normalText;
            label.gradientTop = normalTextTop;
            label.gradientBottom = normalTextBottom;
            return;
        }
        else if (type == 2)
        {
            label.color = cirtText;
            label.gradientTop = cirtTextTop;
            label.gradientBottom = cirtTextBottom;
            return;
        }
        else if (type == 3)
        {
            label.color = headShotText;
            label.gradientTop = headShotTextTop;
            label.gradientBottom = headShotTextBottom;
            return;
        }
    }

    /// <summary>
    /// Same pooling as AddString, keyed by sprite name; sprite entries never get an attackType, so
    /// they always follow the default curves.
    /// </summary>
    public void AddSprite(string name, bool right = false)
	{

		if (mUnusedSprite.Count > 0)
		{
			Entry item = mUnusedSprite[mUnusedSprite.Count - 1];
			mUnusedSprite.Remove(item);
			(item.widget as UISprite).spriteName = name;
			item.startTime = RealTime.time;
			item.right = right;
			mSpirteList.Add(item);
			mList.Add(item);
			return;
		}


		// New sprite from the atlas, sized to 0.6 of its local size before MakePixelPerfect and
		// drawn at depth 10.
		UISprite sprite = NGUITools.AddSprite(gameObject, atlas, name, int.MaxValue);
        float realSize = 0.6f;
		sprite.width = (int)(sprite.localSize.x * realSize);
		sprite.height = (int)(sprite.localSize.y * realSize);
		sprite.MakePixelPerfect();
		sprite.depth = 10;
		Entry ent = new Entry();
		ent.startPos = sprite.transform.localPosition;
		ent.widget = sprite;
		ent.startTime = RealTime.time;
        ent.right = right;
		mList.Add(ent);
		mSpirteList.Add(ent);
	}

	/// <summary>
	/// Moves the entry from its live list to the pool for its widget type and hides the widget;
	/// both the Entry and the widget are kept for reuse.
	/// </summary>
	void Delete(Entry ent)
	{

		if (ent.widget is UISprite)
		{
			mSpirteList.Remove(ent);
			mUnusedSprite.Add(ent);
		}
		else
		{
			mLabelList.Remove(ent);
			mUnusedLabel.Add(ent);
		}

		mList.Remove(ent);
		NGUITools.SetActive(ent.widget.gameObject, false);
	}

	/// <summary>
	/// Walks mList backwards, so that when Delete removes the current entry, the indices still to
	/// visit are unchanged.
	/// </summary>
	void Update () {
		float realTime = RealTime.time;
		int index = mList.Count;
		while (index > 0)
		{
			Entry item = mList[--index];
			// Elapsed seconds on the same clock as startTime; e.g. 1.5 s into a default entry,
			// alpha lies between its 1 s and 3 s keys and scale has been 1 since 0.25 s.
			float time = realTime - item.startTime;

            if (item.attackType == (int)Entry.EType.baoJi)
            {
                item.widget.alpha = alphaCurve_baoJi.Evaluate(time);

                float offsetX;
                if (item.right)
	            {
		            offsetX = -offsetCurveX_baoJi.Evaluate(time);
                }
                else
                {
                    offsetX = offsetCurveX_baoJi.Evaluate(time);
                }
                item.widget.transform.localPosition = item.startPos + new Vector3(offsetX, offsetCurveY_baoJi.Evaluate(time), 0f);

	            float scale = scaleCurve_baoJi.Evaluate(time);
	            item.widget.transform.localScale = new Vector3(scale, scale, scale);
            
	            // Reactivates a pooled widget on its first frame after reuse, once this frame's
	            // alpha, position and scale are already set.
	            if (item.widget.gameObject.activeInHierarchy == false)
	            {
		            NGUITools.SetActive(item.widget.gameObject, true);
	            }
                if (time > this.totalEndBaoJi)
                {
                    Delete(item);
                }
            }
            else if (item.attackType == (int)Entry.EType.baoTou)
            {
                item.widget.alpha = alphaCurve_baoTou.Evaluate(time);

                item.widget.transform.localPosition = item.startPos + new Vector3(offsetCurveX_baoTou.Evaluate(time), offsetCurveY_baoTou.Evaluate(time), 0f);

                float scale = scaleCurve_baoTou.Evaluate(time);
                item.widget.transform.localScale = new Vector3(scale, scale, scale);

                if (item.widget.gameObject.activeInHierarchy == false)
                {
                    NGUITools.SetActive(item.widget.gameObject, true);
                }
                if (time > this.totalEndBaoTou)
                {
                    Delete(item);
                }
            }
            else
            {
                float _offX;
                if (item.right)
                {
                    _offX = -this.offsetCurveX.Evaluate(time);
                }
                else
                {
                    _offX = this.offsetCurveX.Evaluate(time);
                }
                item.widget.alpha = this.alphaCurve.Evaluate(time);
                item.widget.transform.localPosition = item.startPos + new Vector3(_offX, this.offsetCurveY.Evaluate(time), 0f);

                float _scale = this.scaleCurve.Evaluate(time);
                if (item.widget.gameObject.activeInHierarchy == false)
                {
                    NGUITools.SetActive(item.widget.gameObject, true);
                }
                item.widget.transform.localScale = new Vector3(_scale, _scale, _scale);
                if (time > this.totalEnd)
                {
                    Delete(item);
                }
            }
		}
	}
}
