/*
 * Plays a reload indicator. Reload resets the sprites and makes the object visible, then each
 * FixedUpdate advances a step counter that fills the Full sprite and turns the arrow one full
 * turn. At the end the three TweenAlpha components fade out and a coroutine hides the object half
 * a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SPUI_FightReload : MonoBehaviour
{
    public GameObject BG;
    public GameObject Arror;
    public GameObject Full;
    UISprite bg;

    int allfream;
    int i;
    public float time = 2;
    bool playing = false;


    List<TweenAlpha> alpList = new List<TweenAlpha>();

    void Awake()
    {
        alpList.Add(BG.GetComponent<TweenAlpha>());
        alpList.Add(Arror.GetComponent<TweenAlpha>());
        alpList.Add(Full.GetComponent<TweenAlpha>());
        bg = Full.GetComponent<UISprite>();
    }

    public void Reload()
    {
        this.gameObject.SetActive(true);
        bg.fillAmount = 1;
        Arror.transform.localEulerAngles = Vector3.zero;
        // Steps are counted in FixedUpdate, assumed at 50 per second; time 2 gives 100 steps.
        allfream = (int)(time * 50);//1000/20
        foreach (var o in alpList)
        {
            o.enabled = false;
        }
        BG.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.5f);
        Arror.GetComponent<UISprite>().color = Color.white;
        Full.GetComponent<UISprite>().color = Color.white;
        i = 0;
        playing = true;
    }

    void SetReloadUI()
    {
        i++;
        float a = (float)i / (float)allfream;
        if (a >= 1)
        {
            playing = false;
            foreach (var o in alpList)
            {
                o.ResetToBeginning();
                // Each fade starts from the sprite's current alpha, so BG fades from 0.5 and the
                // others from 1.
                o.from = o.gameObject.GetComponent<UISprite>().color.a / 1;
                o.to = 0;
                o.duration = 0.8f;
                o.enabled = true;
            }
            StartCoroutine(HideGO());
        }
        bg.fillAmount = a;
        Arror.transform.localEulerAngles = new Vector3(0, 0, -a * 360);

    }

    IEnumerator HideGO()
    {
        yield return new WaitForSeconds(0.5f);
        this.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (playing)
            SetReloadUI();
    }
}
