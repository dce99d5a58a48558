/*
 * Shows a loading screen. A coroutine started on enable eases the progress bar towards the target
 * set by SetValue or SetLoad. Once its tracked value reaches 1, it fires EAfterLoad and closes the
 * screen. A second coroutine animates the "Loading" dots.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class UI_Loading : UI_Logic
{
	UIProgressBar Bar;
	Transform Bus;

	UILabel label;

	UILabel LB_Size;

	float addValPerFrame = 0.008f;

	public void SetSize(long cur, long all)
	{
		LB_Size.text = FormatSize (cur, all);
	}

	string FormatSize( long currentsize, long allsize)
	{
		// The builder is shared and reused, so it must be cleared first. Units follow the sizes
		// with integer division, e.g. cur 512000 and all 2097152 give "(500KB/2048KB)".
		sb.Length = 0;
		sb.Append ("(");
		if (allsize < 1024) {
			sb.Append (currentsize);
			sb.Append ("Bytes/");
			sb.Append (allsize);
			sb.Append ("Bytes)");
		} else if (currentsize < 1048576) {
			sb.Append (currentsize / 1024);
			sb.Append ("KB/");
			sb.Append (allsize / 1024);
			sb.Append ("KB)");
		} else {
			sb.Append (currentsize / 1024 / 1024);
			sb.Append ("M/");
			sb.Append (allsize / 1024 / 1024);
			sb.Append ("M)");
		}
		return sb.ToString ();
	}

	public delegate void VoidDelegate();

	public event VoidDelegate EAfterLoad;
	
	StringBuilder sb = new StringBuilder();
	
	public override void InitializeUI () 
	{
		NeedBlurEffect = false;
		Bar = transform.FindChild ("Anchor_Bottom/ProgressBar").GetComponent<UIProgressBar> ();
		Bus = transform.FindChild ("Anchor_Bottom/Thumb");

		label = transform.FindChild ("Anchor_Bottom/LB").GetComponent<UILabel> ();
		LB_Size = transform.FindChild ("Anchor_Bottom/LB_Size").GetComponent<UILabel> ();
		
		Bar.value = 0;
		StartCoroutine (LabelShow ());
	}

	IEnumerator LabelShow()
	{
		int i = 0;
		while (true) {
			yield return new WaitForSeconds(0.3f);
			switch(i)
			{
			case 0:
				label.text = "Loading";
				break;
			case 1:
				label.text = "Loading.";
				break;
			case 2:
				label.text = "Loading..";
				break;
			case 3:
				label.text = "Loading...";
				break;
			}
			i = (i+1)%4;
		}
	}

	public void SetLoad( VoidDelegate afterLoad, float val = 0 )
	{
		// Each call adds another handler, so all handlers passed in run once loading finishes.
		EAfterLoad += afterLoad;
		SetValue (val);
	}

	float persent;

	Coroutine routine;

	public void SetValue( float val)
	{
		persent = val;
	}

	IEnumerator SetValue()
	{
		float currentPresent = 0f;
		while (currentPresent < 1)
		{
			// Advances 0.008 per fixed update until the target is met, snapping to it when the
			// next step would overshoot. The outer loop waits for a new target until 1 is reached.
			while (persent > currentPresent) 
			{
				yield return new WaitForFixedUpdate();
				SetVal(addValPerFrame);
				
				if (persent < currentPresent + addValPerFrame) {
					currentPresent = persent;
					continue;
				}
				
				currentPresent += addValPerFrame;
			}

			yield return new WaitForFixedUpdate();
		}
		
		if(EAfterLoad!=null)
			EAfterLoad();
		
		Close ();
	}

	void SetVal(float val)
	{
		Bar.value += val;

		// Maps bar values 0.17–1 onto thumb x from -236 to 318; e.g. a value of 0.585 gives v 0.5
		// and x 41.
		float v = (Bar.value - 0.17f) / (0.83f);

		float x = Mathf.Clamp01 (v) * 554 - 236;
		Bus.localPosition = new Vector3 (x, 170, 0);
	}
	
	IEnumerator HideMask(float time)
	{
		yield return new WaitForSeconds(time);
	}
	
	void OnEnable()
	{
		routine = StartCoroutine(SetValue());
	}
	void OnDisable()
	{
		if(routine != null)
			StopCoroutine(routine);
		Bar.value = 0;
	}
}
