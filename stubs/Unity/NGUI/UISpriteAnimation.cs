// Stand-in for NGUI's UISpriteAnimation: steps its UISprite through the atlas sprites whose names
// start with namePrefix, framesPerSecond a second, looping or once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	[NonSerialized] private readonly List<string> frames = new List<string>();
	[NonSerialized] private int index;
	[NonSerialized] private float elapsed;

	public bool isPlaying { get { return enabled; } }

	/// <summary>
	/// NGUI's ResetToBeginning also restarts a finished animation and shows the first frame at
	/// once; this stub only rewinds, so a finished one-shot animation stays disabled.
	/// </summary>
	public void ResetToBeginning()
	{
		index = 0;
		elapsed = 0f;
	}

	private void Start() { RebuildFrames(); }

	private void RebuildFrames()
	{
		frames.Clear();
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null || sprite.atlas == null) return;
		foreach (string n in sprite.atlas.GetListOfSprites())
		{
			if (string.IsNullOrEmpty(namePrefix) || n.StartsWith(namePrefix, StringComparison.Ordinal)) frames.Add(n);
		}
		frames.Sort(string.CompareOrdinal);
	}

	private void Update()
	{
		if (frames.Count == 0 || framesPerSecond <= 0) return;
		elapsed += RealTime.deltaTime;
		float rate = 1f / framesPerSecond;
		while (elapsed >= rate)
		{
			elapsed -= rate;
			if (index + 1 < frames.Count) index++;
			else if (loop) index = 0;
			else
			{
				enabled = false;
				break;
			}
		}
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null) sprite.spriteName = frames[index];
	}
}
