/*
 * Draws a health bar over a character and shows short-lived emotion effects. Awake creates the
 * hero or monster bar under the HpBarPoint child, chosen by tag, and every fixed step keeps that
 * anchor's x aligned with the z_yao child. Setting Hp records the real value and reveals the bar.
 * FixedUpdate then drains the displayed value UIHpNow toward Hp by 2% of HpCeiling per step,
 * scaling the Hp child to match. It hides the bar 5 seconds after the last reveal, or once the
 * displayed value is not positive. Emotion effects are created once, reused, and deactivated after
 * 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//显示人物血条
public class HPBar : MonoBehaviour
{

    public float HpCeiling; // 血量上限
    private float _hp = -100;                //人物血量
    public float Hp
    {
        get { return _hp; }

        set
        {
            _hp = value;
            // -0.01 marks a bar with no synced display value, either before the first assignment
            // or after death; the display then jumps straight to the new value instead of
            // draining.
            if (UIHpNow == -0.01f)
            {
                UIHpNow = value;
            }
            ShowHp(true);
            if (Hp <= 0)
            {
                // Marks the display as reset, so FixedUpdate hides the bar and the next assignment
                // starts fresh.
                UIHpNow = -0.01f;
            }

        }
    }
    /// <summary>
    /// Health value currently drawn, which lags behind Hp while it drains.
    /// </summary>
    private float UIHpNow = -0.01f;          //UI血量

    private GameObject HpBarObj;                 //预制体
    private Transform HpTransform;           //Hp血条
    private Transform hpBarPoint;               //血条锚点
    private Transform gen;
    private Transform tou;                      //头部           
    /// <summary>
    /// Time, in seconds since level load, after which FixedUpdate hides the bar.
    /// </summary>
    private float hideTime;                 //血条消失时间
    private void Awake()
    {
        hpBarPoint = transform.Find("HpBarPoint");
        // Objects tagged Mercenary get the hero bar; all others get the monster bar.
        if (tag == "Mercenary")
        {
            HpBarObj = Globals.MResourceManager.CreatGameObjectAtLocal("HpBar/HpBar_Hero", hpBarPoint, Vector3.zero, Vector3.zero);
        }
        else
        {
            HpBarObj = Globals.MResourceManager.CreatGameObjectAtLocal("HpBar/HpBar_Monster", hpBarPoint, Vector3.zero, Vector3.zero);
        }
        HpBarObj.transform.localScale = Vector3.one;
        gen = transform.FindChild("z_yao"); ;               //通过跟节点转换
        tou = transform.FindChild("z_tou");          //获得头部节点
        HpTransform = HpBarObj.transform.FindChild("Hp");    //获得生命条脚本
        // Only x follows the z_yao child; y and z keep the anchor's own values.
        hpBarPoint.transform.localPosition = new Vector3(gen.transform.localPosition.x, hpBarPoint.transform.localPosition.y, hpBarPoint.transform.localPosition.z); //根据身高设置坐标

    }

    private void FixedUpdate()
    {
        // Repeated every step so the bar keeps following z_yao as it moves.
        hpBarPoint.transform.localPosition = new Vector3(gen.transform.localPosition.x, hpBarPoint.transform.localPosition.y, hpBarPoint.transform.localPosition.z);
        // Ratio of displayed to maximum health, capped at 1 so health above HpCeiling never widens
        // the bar.
        var hpRatio = UIHpNow / HpCeiling;
        if (hpRatio > 1) hpRatio = 1;
        if (UIHpNow > 0)
        {
            if (Hp < UIHpNow)
            {
                // Width uses the ratio from before this step's decrement, minus a 0.02 margin. For
                // example, with HpCeiling 100, UIHpNow 60 and Hp 30, scale x is 0.58 and UIHpNow
                // becomes max(58, 30) = 58, so the drain reaches 30 after 15 steps.
                HpTransform.transform.localScale = new Vector3(hpRatio - 0.02f, 1, 1);     
                //y轴显示完整
                UIHpNow = Mathf.Max(UIHpNow - 0.02f * HpCeiling, Hp);
                // Hides as soon as the drained value reaches zero.
                if (UIHpNow <= 0)
                {
                    ShowHp(false);
                }
            }
            else
            {
                HpTransform.transform.localScale = new Vector3(hpRatio - 0.02f, 1, 1);    //y轴显示完整
                // Increases show at once; only decreases animate.
                UIHpNow = Hp;
            }

            // The 5-second window set by ShowHp expires and hides the bar even while health
            // remains.
            if (hideTime < Time.timeSinceLevelLoad)
            {
                ShowHp(false);
            }
        }
        else
        {
            ShowHp(false);
        }

        if (emotionEffect != null)
        {
            // Keeps the emotion effect's x aligned with the z_tou child.
            emotionEffect.transform.localPosition = new Vector3(tou.transform.localPosition.x, emotionEffect.transform.localPosition.y, emotionEffect.transform.localPosition.z); //根据身高设置坐标
        }
    }
    //血条消失
    private void ShowHp(bool show)
    {
        if (show)
        {
            // A display value at or below zero, including the -0.01 marker, leaves the bar hidden
            // and the timer unchanged.
            if (UIHpNow > 0)
            {
                hideTime = Time.timeSinceLevelLoad + 5;
                hpBarPoint.gameObject.SetActive(show);
                // Resets every renderer under the anchor to white.
                SetColor(Color.white, hpBarPoint.transform);
            }

        }
        else
        {
            hpBarPoint.gameObject.SetActive(show);
        }

    }

    //被攻击的时候  炸死
    public void CreatDaze()
    {
        var position = new Vector3(0, 0.026f, 0);
        var obj = Globals.MResourceManager.PoolCreateGameObjectLoacl("Effects/biaoqing_xuerou", transform, position, Vector3.one);
        // The effect is returned to the pool with a delay argument of 2.
        Globals.MResourceManager.PoolDeleteGameObject(obj, 2);
    }

    private IEnumerator HideGameObject(GameObject mobj, float time)
    {
        // WaitForSeconds follows scaled time.
        yield return new WaitForSeconds(time);
        mobj.SetActive(false);
    }

    private GameObject emotionEffect = null;
    //生成情绪  暂时被打          
    public void CreatEmotion(string icon)
    {
        var position = new Vector3(0, 0.026f, 0);
        // The effect is created once per character and then reactivated, so only one exists at a
        // time.
        if (emotionEffect == null)
        {
            emotionEffect = Globals.MResourceManager.CreatGameObjectAtLocal("Effects/biaoqing_qingxu", transform, position, Vector3.one);
        }
        else
        {
            emotionEffect.SetActive(true);
        }
        // The icon name is applied to the EmotionSprite on the reused instance on each call.
        emotionEffect.transform.FindChild("biaoqing_di/qingxu").GetComponent<EmotionSprite>().spriteName = icon;

        StartCoroutine(HideGameObject(emotionEffect, 2));
    }

    //攻击到特定部位的掉落物  获取效果
    private GameObject emotionEffectAc = null;
    public void CreatEmotionAc(string icon)
    {
        var position = new Vector3(0, 0, 0);
        if (emotionEffectAc == null)
        {
            emotionEffectAc = Globals.MResourceManager.CreatGameObjectAtLocal("Effects/biaoqing_huode", transform, position, Vector3.one);
        }
        else
        {
            emotionEffectAc.SetActive(true);
        }
        emotionEffectAc.transform.FindChild("qingxu_huode").GetComponent<EmotionSprite>().spriteName = icon;
        StartCoroutine(HideGameObject(emotionEffectAc, 2));
    }





    #region
    private void SetColor(Color32 color, Transform tran = null)
    {
        Renderer[] rendererArr = null;
        // Without a transform, every active Renderer in the scene is recoloured; otherwise the
        // transform and all its descendants are.
        if (tran == null)
        {
            rendererArr = (Renderer[])FindObjectsOfType(typeof(Renderer));

        }
        else
        {
            rendererArr = FindGameObjInType<Renderer>(tran.gameObject).ToArray();
        }
        foreach (var ren in rendererArr)
        {
            // Reading material gives each renderer its own material instance, so shared materials
            // are not changed.
            ren.material.color = color;
        }

    }
    /// <summary>
    /// Collects components of type T from obj and every descendant in depth-first order, inactive
    /// children included.
    /// </summary>
    private List<T> FindGameObjInType<T>(GameObject obj) where T : Component
    {
        List<T> list = new List<T>();
        List<Transform> transformList = new List<Transform>();
        GetAllChildren(obj.transform, ref transformList);
        foreach (var child in transformList)
        {
            if (child.gameObject.GetComponent<T>() != null)
            {
                list.Add(child.gameObject.GetComponent<T>());
            }
        }
        return list;
    }

    /// <summary>
    /// Adds root before its children, recursing through the whole hierarchy.
    /// </summary>
    private void GetAllChildren(Transform root, ref List<Transform> list)
    {
        list.Add(root);
        foreach (Transform child in root)
        {
            GetAllChildren(child, ref list);
        }
    }

    #endregion
}
