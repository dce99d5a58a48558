using System.Collections;
using UnityEngine;

/// <summary>
/// The waiting overlay shown while a request is answered. Its Loading object appears only after
/// the given delay, so a quick answer never shows it.
/// </summary>
public class UI_WaiteLoading : UI_Logic
{
	private GameObject loading;

	public override void InitializeUI()
	{
		loading = transform.Find("Loading").gameObject;
		loading.SetActive(false);
	}

	public void ShowLoading(float time)
	{
		StopAllCoroutines();
		loading.SetActive(false);
		StartCoroutine(Show(time));
	}

	private IEnumerator Show(float time)
	{
		yield return new WaitForSeconds(time);
		loading.SetActive(true);
	}
}
