using System.Collections;
using UnityEngine;

/// <summary>
/// The resource screen of the version check: Initializing while the shipped bundles are copied,
/// Downloading while an update or a map scene comes down, with the progress bar and the sizes.
/// </summary>
public class UI_Upgrade : UI_Logic
{
	private GameObject initializing;

	private GameObject downloading;

	private UISlider progress;

	private UILabel LB_Progress;

	private UILabel LB_Size;

	public override void InitializeUI()
	{
		initializing = transform.Find("Initializing").gameObject;
		initializing.GetComponent<UILabel>().text = Language.Instance.GetWord(1009001);
		downloading = transform.Find("Downloading").gameObject;
		downloading.GetComponent<UILabel>().text = Language.Instance.GetWord(1009002);
		progress = transform.Find("Progress").GetComponent<UISlider>();
		LB_Progress = transform.Find("Progress/LB_Progress").GetComponent<UILabel>();
		LB_Size = transform.Find("LB_Size").GetComponent<UILabel>();
		LB_Size.text = string.Empty;
		UI_ShowProgress(0f);
	}

	public void UI_ShowInitializing()
	{
		initializing.SetActive(true);
		downloading.SetActive(false);
	}

	public void UI_ShowDownloading()
	{
		initializing.SetActive(false);
		downloading.SetActive(true);
	}

	public void UI_ShowProgress(float val)
	{
		progress.value = val;
		LB_Progress.text = HelpUtil.FormatPercent(Mathf.Clamp01(val));
	}

	public void ShowSize(long current, long all)
	{
		LB_Size.text = HelpUtil.FormatSize(current) + "/" + HelpUtil.FormatSize(all);
	}

	/// <summary>
	/// Follows a download that the map started, then closes.
	/// </summary>
	public void DownloadInGame()
	{
		UI_ShowDownloading();
		StartCoroutine(FollowDownload());
	}

	private IEnumerator FollowDownload()
	{
		DownloadManager download = Globals.MDownloadManager;
		while (download.CurrentProgress < 100 && download.Error == null)
		{
			UI_ShowProgress(download.AllSize <= 0 ? 0f : (float)download.CurrentSize / download.AllSize);
			ShowSize(download.CurrentSize, download.AllSize);
			yield return null;
		}
		Close();
	}
}
