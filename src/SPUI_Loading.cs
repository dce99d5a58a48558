/*
 * Drives a loading screen's progress bar. Callers report progress with SetValue(float), and a
 * coroutine started at initialization steps the bar forward by 0.0066 per fixed update whenever it
 * trails the reported value by more than 0.1.
 */
using UnityEngine;
using System.Collections;

public class SPUI_Loading : SPUI_Panel {
    
    private  GameObject FR_Loading;

    private UIProgressBar Bar;

    private float persent;
    protected override void InitializeSPUI()
    {
        this.FR_Loading = this.GetbyPath("Anchor_Center/FR_Loading");
        Bar = GetbyPath("Anchor_Bottom/ProgressBar").GetComponent<UIProgressBar>();
        StartCoroutine(SetValue());

    }
    public void SetValue(float val)
    {
        persent = val;
    }
    IEnumerator SetValue()
    {
        float currentPresent = 0;

            // The coroutine ends once the reported progress reaches 1.
            while (persent<1)
            {
                // With persent 0.5, the bar advances 61 steps to about 0.403.
                while (persent - currentPresent > 0.1f)
                {
                    yield return new WaitForFixedUpdate();
                     SetVal(0.0066f);
                      currentPresent += 0.0066f;
                }
                yield return new WaitForFixedUpdate();
            }
     }
    void SetVal(float val)
    {
        Bar.value += val;
    }

    IEnumerator HideMask(float time)
    {
        yield return new WaitForSeconds(time);
        FR_Loading.SetActive(false);
    }
      
}
