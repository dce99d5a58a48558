// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a value from 0 to 1, in numberOfSteps
// steps when that is above 1; a change runs onChange with UIProgressBar.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	/// <summary>How many values the bar can take (0 or 1: any value).</summary>
	public int numberOfSteps;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (this.value == before || !gameObject.InScene) return;
			UIProgressBar previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = previous;
			}
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	/// <summary>The share of the content that is in view.</summary>
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
