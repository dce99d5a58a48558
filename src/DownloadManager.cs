using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads (or copies, for file paths) a queue of files one after another. CurrentProgress goes
/// from 0 to 100 over the files; CurrentSize adds each finished file's expected size, out of
/// AllSize. A failed file stops the queue and leaves its message in Error.
/// </summary>
public class DownloadManager : MonoBehaviour
{
	private class DownloadItem
	{
		public string Url;
		public string SavePath;
		public long Size;
	}

	private readonly List<DownloadItem> items = new List<DownloadItem>();

	private Coroutine routine;

	public int CurrentProgress = 100;

	public long CurrentSize;

	public long AllSize;

	public string Error;

	public void AddDownloadItem(string url, string savePath, long size)
	{
		DownloadItem item = new DownloadItem();
		item.Url = url;
		item.SavePath = savePath;
		item.Size = size;
		items.Add(item);
	}

	public void ClearDownloadItem()
	{
		if (routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
		items.Clear();
		CurrentSize = 0;
		AllSize = 0;
		Error = null;
	}

	public void StartDownload()
	{
		if (routine != null)
		{
			StopCoroutine(routine);
		}
		Error = null;
		CurrentSize = 0;
		CurrentProgress = 0;
		AllSize = 0;
		foreach (DownloadItem item in items)
		{
			AllSize += item.Size;
		}
		routine = StartCoroutine(Download(items.ToArray()));
	}

	private IEnumerator Download(DownloadItem[] list)
	{
		for (int i = 0; i < list.Length; i++)
		{
			WWW www = new WWW(list[i].Url);
			yield return www;
			if (www.error != null)
			{
				Error = www.error;
				Debug.LogError("Download " + list[i].Url + " failed: " + www.error);
				routine = null;
				yield break;
			}
			string dir = Path.GetDirectoryName(list[i].SavePath);
			if (!string.IsNullOrEmpty(dir) && !FileSyn.DirectoryExists(dir))
			{
				FileSyn.CreateDirectory(dir);
			}
			File.WriteAllBytes(list[i].SavePath, www.bytes);
			items.Remove(list[i]);
			CurrentSize += list[i].Size;
			CurrentProgress = (i + 1) * 100 / list.Length;
		}
		CurrentProgress = 100;
		routine = null;
	}
}
