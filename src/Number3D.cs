/*
 * Shows a floating damage number. Creat3DLabel creates a UGUI prefab under the "DamageNumber"
 * child and sets its text, its horizontal flip and a white colour. It then plays a legacy
 * Animation clip and starts a coroutine that waits, then fades the text with DOTween. When the
 * fade completes, its callback destroys the spawned object. Each fade's tween and object are also
 * recorded so OnDestroy can kill pending tweens and destroy leftovers. Start must run before any
 * label is made, since rootParent is looked up there and creation is skipped while it is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Number3D : MonoBehaviour
{
    public int aniType = 0;

    //设置数字对应位置
    Dictionary<int, Vector4> textMap = new Dictionary<int, UnityEngine.Vector4>();
    private UnityEngine.Transform rootParent;
    List<UnityEngine.GameObject> allObj = new List<GameObject>();

    List<Tweener> allTweener = new List<Tweener>();

    private bool _mirror = false;

    void Start()
    {
        InitData();

        rootParent = transform.FindChild("DamageNumber");
    }

    void OnDestroy()
    {
        // Pending tweens are killed with complete set to false, so their OnComplete callbacks do
        // not run; the recorded objects are then destroyed directly below.
        for (int i = allTweener.Count - 1; i >= 0; --i)
        {
            if (null != allTweener[i])
            {
                DG.Tweening.TweenExtensions.Kill(allTweener[i], false);
            }
        }
        allTweener.Clear();

        // Objects already destroyed by their fade callback compare equal to null under Unity's
        // equality and are skipped.
        for (int i = allObj.Count - 1; i >= 0; i--)
        {
            if (allObj[i] != null)
            {
                GameObject.DestroyImmediate(allObj[i]);
            }
        }
    }

    void InitData()
    {
        textMap[45] = new Vector4(30, 109, 19, 16);
        textMap[48] = new Vector4(59, 77, 29, 38);
        textMap[49] = new Vector4(102, 1, 23, 40);
        textMap[50] = new Vector4(30, 71, 29, 38);
        textMap[51] = new Vector4(1, 79, 29, 38);
        textMap[52] = new Vector4(88, 41, 29, 38);
        textMap[53] = new Vector4(88, 79, 27, 38);
        textMap[54] = new Vector4(59, 39, 29, 38);
        textMap[55] = new Vector4(30, 33, 29, 38);
        textMap[56] = new Vector4(1, 33, 29, 38);
        textMap[57] = new Vector4(73, 1, 29, 38);
        textMap[-1] = new Vector4(1, 1, 72, 32);
    }



    //type 0 普通攻击 1：暴击  
    public void Creat3DLabel(int num, EAttackType type, bool mirror = false)
    {
        // Labels are dropped, not queued, while the parent is missing or inactive in the
        // hierarchy.
        if (null == rootParent || !rootParent.gameObject.activeInHierarchy)
        {
            return;
        }

        // A zero amount is always shown as a miss, whatever type the caller passed.
        if (num == 0)
        {
            type = EAttackType.Miss;
        }
        _mirror = mirror;

        string aniName = "normalAttack";

        GameObject go;
        GameObject text;

        // Normal keeps "normalAttack", while Critical and HeadShot share "headShut". Miss builds
        // its own label and returns early, so the digit path below never runs for it.
        switch (type)
        {
            case EAttackType.Normal:
                break;
            case EAttackType.Critical:
                aniName = "headShut";
                break;
            case EAttackType.HeadShot:
                aniName = "headShut";
                break;
            case EAttackType.Miss:
                go = UnityEngine.Object.Instantiate(Resources.Load("Effects/UGUI")) as GameObject;
                text = go.transform.FindChild("Number/Text").gameObject;
                text.GetComponent<Text>().text = "#";
                // A negative x scale flips the text horizontally; otherwise the scale is reset,
                // because the prefab instance might otherwise keep whatever scale it was created
                // with.
                if (_mirror)
                {
                    text.transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    text.transform.localScale = Vector3.one;
                }
                // Assigning transform.parent keeps the world position, so localPosition is zeroed
                // afterwards to put the label on the root's origin.
                go.transform.parent = rootParent;
                go.transform.localPosition = Vector3.zero;
                text.GetComponent<Text>().color = Color.white;
                StartCoroutine(TweenColor(go, text));
                go.GetComponent<Animation>().Play(aniName);
                return;
        }




        string numtext = num.ToString();
        string text2 = string.Empty;

        if (type == EAttackType.HeadShot || type == EAttackType.Critical)
        {
            Char[] chars = numtext.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // Each character code is shifted by 100 for every step of the enum value above 1.
                // With an enum value of 2, '5' (code 53) becomes code 153.
                chars[i] = Convert.ToChar(chars[i] + 100 * ((int)type - 1));
            }
            text2 = new string(chars);
        }
        else
        {
            text2 = numtext;
        }

        go = UnityEngine.Object.Instantiate(Resources.Load("Effects/UGUI")) as GameObject;
        text = go.transform.FindChild("Number/Text").gameObject;
        text.GetComponent<Text>().text = text2;
        if (_mirror)
        {
            text.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            text.transform.localScale = Vector3.one;
        }



        go.transform.parent = rootParent;
        go.transform.localPosition = Vector3.zero;
        text.GetComponent<Text>().color = Color.white;
        // Critical and head-shot labels use TweenColor2, which has a longer delay and a longer
        // fade.
        if (type == EAttackType.HeadShot || type == EAttackType.Critical)
        {
            StartCoroutine(TweenColor2(go, text));
        }
        else
        {
            StartCoroutine(TweenColor(go, text));
        }
        go.GetComponent<Animation>().Play(aniName);
    }

    IEnumerator TweenColor(UnityEngine.GameObject obj, UnityEngine.GameObject text)
    {
        // Waits 0.2917 s, then fades over 0.4583 s, so the label lives about 0.75 s in total.
        yield return new WaitForSeconds(0.29166666f);
        // Stops if the text object was destroyed during the wait.
        if (text == null)
        {
            yield break;
        }
         Tweener twnr = text.GetComponent<Text>().DOFade(0, 0.45833334f);
         allTweener.Add(twnr);
         allObj.Add(obj);
         twnr.OnComplete(() =>
         {
            // Completion destroys the whole spawned prefab, not just the text. The list entry
            // remains and becomes a destroyed reference that OnDestroy skips.
            UnityEngine.Object.DestroyImmediate(obj);
         });

         twnr.Play();
    }

    IEnumerator TweenColor2(GameObject obj, GameObject text)
    {
        // Waits 0.3333 s, then fades over 0.5 s, which is about 0.83 s in total. The colour is
        // reset to opaque white first, so the fade always starts from full alpha.
        yield return new WaitForSeconds(0.33333334f);
        if (text)
        {
            text.GetComponent<Text>().color = Color.white;
            Tweener twnr = text.GetComponent<Text>().DOFade(0, 0.5f);
            allTweener.Add(twnr);
            allObj.Add(obj);
            twnr.OnComplete(() =>
            {
                UnityEngine.Object.DestroyImmediate(obj);
            });

            twnr.Play();
        }
    }
}
