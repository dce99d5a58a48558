/*
 * Every half second, shows the first j+1 children and hides the rest, so the visible count cycles.
 */
using UnityEngine;
using System.Collections;

public class SPUI_ChatEffect : MonoBehaviour {
    private int childrenCount;
    private int j;
	// Use this for initialization
    private void OnEnable()
    {
        childrenCount = transform.childCount;

        StartCoroutine(StartAni());
    }
    IEnumerator StartAni()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // j wraps at the child count cached in OnEnable: with 3 children, 2, 3, then 1 show.
            j++;
            j = j % childrenCount;
            SetShow();
        }
    }

    private void SetShow()
    {
        for (var i = 0; i < childrenCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive((i <= j));
        }
    }
}
