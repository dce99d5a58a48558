// Stand-in for NGUI's TypewriterEffect: reveals the text of its UILabel a few characters at a time
// (colour codes such as [FF0000] and [-] at once), then runs onFinished with
// TypewriterEffect.current set. Turning it on, ResetToBeginning, or new text in the label starts over.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public static TypewriterEffect current;

	public int charsPerSecond = 20;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[NonSerialized] private UILabel label;
	[NonSerialized] private bool reset = true;
	[NonSerialized] private bool finished;
	[NonSerialized] private string fullText = "";
	[NonSerialized] private string shown;
	[NonSerialized] private int offset;
	[NonSerialized] private float nextCharTime;

	/// <summary>Typing and not yet at the end.</summary>
	public bool isActive { get { return enabled && !finished; } }

	public void ResetToBeginning()
	{
		reset = true;
		finished = false;
	}

	/// <summary>Shows the whole text at once and finishes.</summary>
	public void Finish()
	{
		if (finished || label == null) return;
		offset = fullText.Length;
		Show();
		Done();
	}

	private void OnEnable() { ResetToBeginning(); }

	private void Update()
	{
		if (label == null) label = GetComponent<UILabel>();
		if (label == null) return;
		if (!reset && !finished && label.text != shown) reset = true;
		if (reset)
		{
			reset = false;
			finished = false;
			fullText = label.text;
			offset = 0;
			nextCharTime = RealTime.time;
			Show();
		}
		if (finished) return;
		float interval = 1f / Mathf.Max(1, charsPerSecond);
		while (offset < fullText.Length && RealTime.time >= nextCharTime)
		{
			offset = SkipCodes(fullText, offset);
			if (offset < fullText.Length) offset++;
			offset = SkipCodes(fullText, offset);
			nextCharTime += interval;
		}
		Show();
		if (offset >= fullText.Length) Done();
	}

	private void Show()
	{
		shown = fullText.Substring(0, Math.Min(offset, fullText.Length));
		label.text = shown;
	}

	private void Done()
	{
		finished = true;
		TypewriterEffect previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
		}
		finally
		{
			current = previous;
		}
	}

	/// <summary>Steps over NGUI markup at i: [RRGGBB], [RRGGBBAA], [-], [b], [/b] and the like.</summary>
	private static int SkipCodes(string text, int i)
	{
		while (i < text.Length && text[i] == '[')
		{
			int close = text.IndexOf(']', i);
			if (close < 0 || close - i > 9) break;
			i = close + 1;
		}
		return i;
	}
}
