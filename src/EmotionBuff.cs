/*
 * Applies and removes hero stat buffs for emotions. There are two kinds. The static part reads an
 * "index,value;index,value" function string from the emotion config and multiplies or divides five
 * buff fields on a HeroFightData by 1 + value. It also records every buffed hero in a shared list,
 * and can describe a function string as localized text. The instance part runs one timed coroutine
 * per named skill: it applies the buff, waits in real time, then reverts. A timestamp field for
 * each skill shows whether that skill's buff is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;

public class EmotionBuff : MonoBehaviour
{
    public static List<HeroFightData> allBuffRecored = new List<HeroFightData>();
    //狗表情
    float startTimeDogSkill;
    //贝丝表情
    float startTimeBethSkill;
    //威廉表情
    float startTimeHerschelSkill;
    //夏姆表情
    float startTimeShumpertSkill;
    //洛罗表情
    float startTimeMerolSkill;
    //萨莎表情
    float startTimeSashaSkill;
    //玛姬表情
    float startTimeMaggieSkill;

    /// <summary>
    /// Builds one line per entry: the localized stat name, a "+" for positive values, then the
    /// value as a whole percent. For example, "3,0.2" shows the name for index 3 followed by +20%.
    /// Unknown indexes show no name.
    /// </summary>
    public static string EmotionDesc(string function)
    {
        string mGetStr = string.Empty;
        string[] EF = function.Split(';');
        for (int i = 0; i < EF.Length; i++)
        {
            if (i > 0)
            {
                mGetStr += "\n";
            }
            string[] EFDetail = EF[i].Split(',');
            mGetStr += GetName(EFDetail[0]);
            // Invariant culture makes "0.2" parse the same whatever the device locale.
            var va = float.Parse(EFDetail[1], CultureInfo.InvariantCulture);
            if (va > 0)
            {
                mGetStr += "+";
            }
            mGetStr += va.ToString("p0");
        }
        return mGetStr;
    }

    private static string GetName(string index)
    {
        switch (index)
        {
            case "1":
                return Language.Instance.GetWord(1000116);
            case "2":
                return Language.Instance.GetWord(1000115);
            case "3":
                return Language.Instance.GetWord(1000114);
            case "4":
                return Language.Instance.GetWord(1000118);
            case "5":
                return Language.Instance.GetWord(1000119);
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Counts the SetBuff calls made with countNum set. It is static, so it is shared by all heroes
    /// and is not reset here.
    /// </summary>
    public static int emoCount
    {
        get;
        set;
    }
    /// <summary>
    /// 设置表情增益
    /// </summary>
    public static void SetBuff(HeroFightData data, int buff, bool countNum = false)
    {
        if (countNum)
        {
            emoCount++;
        }
        // The list is static and allows duplicates, so the same hero buffed twice appears twice.
        allBuffRecored.Add(data);
        var dataSource = Globals.MDataTableManager.GetConfig<EmotionConfig>().GetConfigElementByID(buff).Function;
        string[] EF = dataSource.Split(';');
        for (int i = 0; i < EF.Length; i++)
        {
            string[] EFDetail = EF[i].Split(',');
            // Every entry multiplies its stat. Indexes outside 1 to 5 change nothing.
            GetName(EFDetail[0], EFDetail[1], data);
        }
    }

    public static void RomveBuff(HeroFightData data, int buff)
    {
        // Removes only the first matching record, then divides by the same factors that SetBuff
        // used for this buff ID. A matching set and remove pair returns the stats to their values,
        // apart from float rounding.
        allBuffRecored.Remove(data);
        var dataSource = Globals.MDataTableManager.GetConfig<EmotionConfig>().GetConfigElementByID(buff).Function;
        string[] EF = dataSource.Split(';');
        for (int i = 0; i < EF.Length; i++)
        {
            string[] EFDetail = EF[i].Split(',');
            SubBuff(EFDetail[0], EFDetail[1], data);
        }
    }

    private static string GetName(string index, string val, HeroFightData data)
    {

        // The config value is a fraction, so 0.2 becomes a factor of 1.2 and -0.1 becomes 0.9.
        var value = float.Parse(val, CultureInfo.InvariantCulture) + 1;
        switch (index)
        {
            case "1":
                data.HitRateBuff *= value;
                break;
            case "2":
                data.AttackSpeedBuff *= value;
                break;
            case "3":
                data.AttackBuff *= value;
                break;
            case "4":
                data.CriticalBuff *= value;
                break;
            case "5":
                data.HeadShotBuff *= value;
                break;
            default:
                break;
        }
        return string.Empty;
    }
    private static string SubBuff(string index, string val, HeroFightData data)
    {

        var value = float.Parse(val, CultureInfo.InvariantCulture) + 1;
        switch (index)
        {
            case "1":
                data.HitRateBuff /= value;
                break;
            case "2":
                data.AttackSpeedBuff /= value;
                break;
            case "3":
                data.AttackBuff /= value;
                break;
            case "4":
                data.CriticalBuff /= value;
                break;
            case "5":
                data.HeadShotBuff /= value;
                break;
            default:
                break;
        }
        return string.Empty;
    }

    /// <summary>
    /// 设置狗的表情
    /// </summary>
    /// <param name="datas"></param>
    public void SetDogSkillBuff(HeroFightData datas, float time, float rdcDmg, float rfcDmg)
    {
        // The stamp is 0 only when no dog buff is active, so this starts one coroutine. A repeat
        // call during the buff only restamps the time, which extends the duration. The new time,
        // rdcDmg and rfcDmg are ignored, and the revert uses the original amounts. The other
        // Set*SkillBuff methods follow the same pattern.
        if (startTimeDogSkill == 0)
            StartCoroutine(TogSkillBuff(datas, time, rdcDmg, rfcDmg));
        else
        {
            startTimeDogSkill = Time.realtimeSinceStartup;
        }
    }
    IEnumerator TogSkillBuff(HeroFightData data, float time, float rdcDmg, float rfcDmg)
    {
        // Unlike the other skills, the dog buff adds to and subtracts from rates instead of
        // multiplying.
        data.DmgReduceRate += rdcDmg;
        data.DmgRfcRate += rfcDmg;
        startTimeDogSkill = Time.realtimeSinceStartup;
        // realtimeSinceStartup ignores the time scale, so the buff keeps counting down while the
        // game is paused.
        while (Time.realtimeSinceStartup - startTimeDogSkill < time)
        {
            yield return 0;
        }
        startTimeDogSkill = 0;
        data.DmgReduceRate -= rdcDmg;
        data.DmgRfcRate -= rfcDmg;
    }

    /// <summary>
    /// 设置贝丝的表情
    /// </summary>
    /// <param name="datas"></param>
    public void SetBethSkillBuff(List<HeroFightData> datas, float time, float cirRate, float attackMultiplier)
    {
        if (startTimeBethSkill == 0)
            StartCoroutine(BethSkillBuff(datas, time, cirRate, attackMultiplier));
        else
        {
            startTimeBethSkill = Time.realtimeSinceStartup;
        }
    }
    IEnumerator BethSkillBuff(List<HeroFightData> datas, float time, float hitVal, float attackMultiplier)
    {
        foreach (var data in datas)
        {
            // Each listed hero gets the same factors, and the same list is divided back at the
            // end. Changing that list while the buff runs changes which heroes get reverted.
            data.CriticalBuff *= hitVal;
            data.AttackBuff *= attackMultiplier;
        }
        startTimeBethSkill = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTimeBethSkill < time)
        {
            yield return 0;
        }
        startTimeBethSkill = 0;
        foreach (var data in datas)
        {
            data.CriticalBuff /= hitVal;
            data.AttackBuff /= attackMultiplier;
        }
    }

    public void RemoveBethBuff()
    {
        // Setting the stamp to 0 makes the running loop measure time since startup, which normally
        // exceeds the duration. The Beth coroutine then reverts on its next frame, and the next
        // SetBethSkillBuff starts fresh.
        startTimeBethSkill = 0;
    }
    /// <summary>
    /// 设置Herschel的表情
    /// </summary>
    /// <param name="datas"></param>
    public void SetHerschelSkillBuff(List<HeroFightData> datas, float time, float hitVal)
    {
        if (startTimeHerschelSkill == 0)
            StartCoroutine(HerschelSkillBuff(datas, time, hitVal));
        else
        {
            startTimeHerschelSkill = Time.realtimeSinceStartup;
        }
    }
    IEnumerator HerschelSkillBuff(List<HeroFightData> datas, float time, float hitVal)
    {
        foreach (var data in datas)
        {
            data.HitRateBuff *= hitVal;
        }
        startTimeHerschelSkill = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTimeHerschelSkill < time)
        {
            yield return 0;
        }
        startTimeHerschelSkill = 0;
        foreach (var data in datas)
        {
            data.HitRateBuff /= hitVal;
        }
    }
    /// <summary>
    /// 设置Shumpert的表情
    /// </summary>
    /// <param name="datas"></param>
    public void SetShumpertSkillBuff(List<HeroFightData> datas, float time, float atkVal)
    {
        if (startTimeShumpertSkill == 0)
            StartCoroutine(ShumpertSkillBuff(datas, time, atkVal));
        else
        {
            startTimeShumpertSkill = Time.realtimeSinceStartup;
        }
    }
    IEnumerator ShumpertSkillBuff(List<HeroFightData> datas, float time, float atkVal)
    {
        foreach (var data in datas)
        {
            data.AttackBuff *= atkVal;
        }
        startTimeShumpertSkill = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTimeShumpertSkill < time)
        {
            yield return 0;
        }
        startTimeShumpertSkill = 0;
        foreach (var data in datas)
        {
            data.AttackBuff /= atkVal;
        }
    }
    /// <summary>
    /// 设置Merol的表情
    /// </summary>
    /// <param name="data"></param>
    public void SetMerolSkillBuff(HeroFightData data, float time, float atkVal)
    {
        if (startTimeMerolSkill == 0)
            StartCoroutine(MerolSkillBuff(data, time, atkVal));
        else
        {
            startTimeMerolSkill = Time.realtimeSinceStartup;
        }
    }
    IEnumerator MerolSkillBuff(HeroFightData data, float time, float atkVal)
    {
        data.AttackBuff *= atkVal;
        startTimeMerolSkill = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTimeMerolSkill < time)
        {
            yield return 0;
        }
        startTimeMerolSkill = 0;
        data.AttackBuff /= atkVal;
    }

    /// <summary>
    /// 设置Sasha的表情
    /// </summary>
    /// <param name="data"></param>
    public void SetSashaSkillBuff(HeroFightData data, float time, float hitVal)
    {
        if (startTimeSashaSkill == 0)
            StartCoroutine(SashaSkillBuff(data, time, hitVal));
        else
        {
            startTimeSashaSkill = Time.realtimeSinceStartup;
        }
    }
    IEnumerator SashaSkillBuff(HeroFightData data, float time, float hitVal)
    {
        data.HitRateBuff *= hitVal;
        startTimeSashaSkill = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTimeSashaSkill < time)
        {
            yield return 0;
        }
        startTimeSashaSkill = 0;
        data.HitRateBuff /= hitVal;
    }

    /// <summary>
    /// 设置Maggie的表情
    /// </summary>
    /// <param name="data"></param>
    public void SetMaggieSkillBuff(HeroFightData data, float time, float hitVal,float attackVal)
    {
        if (startTimeMaggieSkill == 0)
            StartCoroutine(MaggieSkillBuff(data, time, hitVal,attackVal));
        else
        {
            startTimeMaggieSkill = Time.realtimeSinceStartup;
        }
    }
    IEnumerator MaggieSkillBuff(HeroFightData data, float time, float hitVal,float attackVal)
    {
        data.HitRateBuff *= hitVal;
        data.AttackBuff *= attackVal;
        startTimeMaggieSkill = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTimeMaggieSkill < time)
        {
            yield return 0;
        }
        startTimeMaggieSkill = 0;
        data.HitRateBuff /= hitVal;
        data.AttackBuff /= attackVal;
    }
}
