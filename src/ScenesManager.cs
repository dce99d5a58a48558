/*
 * Swaps scenes asynchronously while UI_Loading shows progress, and runs the registered callback
 * once loading completes. A fight load reads a ScenesEffectConfig row picked by resource point and
 * local time of day. It loads the "Fight" scene, then instantiates that row's scene prefab. The
 * prefab comes either from the resource manager (asset-bundle path) or from Resources.LoadAsync,
 * and then fog and material colours are applied. sceneData and fightScencPfb are shared state:
 * loadScene fills them and SetSceneByTime reads them. LoadEmpty(afterload) destroys the prefab
 * before leaving.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public class ScenesManager : MonoBehaviour
{
    /// <summary>
    /// Holds the scene load in progress; each load replaces it.
    /// </summary>
    private AsyncOperation async = null;

    /// <summary>
    /// The row chosen in loadScene. SetSceneByTime reads it, so it is only valid after a fight load
    /// has started.
    /// </summary>
    private ScenesEffectConfig.ScenesEffectObject sceneData;

    /// <summary>
    /// The instantiated scene prefab. The callback overload of LoadEmpty destroys it; the
    /// parameterless overload does not.
    /// </summary>
    private GameObject fightScencPfb;

    public delegate void delgeteVoid();

    /// <summary>
    /// Loads synchronously, with no loading UI, no music stop and no prefab cleanup.
    /// </summary>
    public void LoadEmpty()
    {
        SceneManager.LoadScene("Empty");
    }

    public void LoadEmpty(UI_Loading.VoidDelegate afterload)
    {
        Globals.MSoundManager.StopBGM();

        // The loading UI is added and given its callback before the coroutine starts, because the
        // coroutine fetches it through GetUI on every frame.
        Globals.MUIManager.AddUI<UI_Loading>(null);
        Globals.MUIManager.GetUI<UI_Loading>().SetLoad(afterload);
        if (fightScencPfb != null)
            GameObject.Destroy(fightScencPfb);

        StartCoroutine(loadEmptyScene());
    }

    IEnumerator loadEmptyScene()
    {
        Globals.MUIManager.ClearAllTweener();//清除所有动画
        async = SceneManager.LoadSceneAsync("Empty");
        // Unity keeps progress within 0..1, so the loop only ends at the isDone break. It yields
        // one frame per pass.
        while (async.progress <= 1)
        {
            Globals.MUIManager.GetUI<UI_Loading>().SetValue(async.progress);
            if (async.isDone)
                break;
            yield return 0;
        }
    }

    public void LoadFightScene(int resPointID, UI_Loading.VoidDelegate afterload, delgeteVoid addRes = null)
    {
        Globals.MSoundManager.StopBGM();

        Globals.MUIManager.AddUI<UI_Loading>(null);
        Globals.MUIManager.GetUI<UI_Loading>().SetLoad(afterload);
        StartCoroutine(loadScene(resPointID, addRes));
    }

    IEnumerator loadScene(int resPointID, delgeteVoid addRes = null)
    {
        // Config id is resPointID * 100 + time-of-day value. For example, resPointID 12 at 10:00
        // gives Noon (2), so the id is 1202.
        sceneData = Globals.MDataTableManager.GetConfig<ScenesEffectConfig>().GetConfigElementByID(resPointID * 100 + (int)GetCurentTime());
        async = SceneManager.LoadSceneAsync("Fight");
        while (async.progress <= 1)
        {
            // The scene load covers only the first half of the bar (0 to 0.5).
            Globals.MUIManager.GetUI<UI_Loading>().SetValue(async.progress / 2);
            if (async.isDone)
                break;
            yield return 0;
        }
        if (IsAssetBundleScene(resPointID))
        {
            GameObject obj = Globals.MResourceManager.Load("ScenesPfb/" + sceneData.SceneName) as GameObject;
            fightScencPfb = GameObject.Instantiate(obj) as GameObject;
            fightScencPfb.transform.position = Vector3.zero;
            if (null != addRes)
            {
                addRes();
            }
            // Holds the bar at 0.99 while the resource manager reports fight resources still
            // loading, so the bar does not reach 1 before they finish.
            while (Globals.MResourceManager.loadingFightRes)
            {
                Globals.MUIManager.GetUI<UI_Loading>().SetValue(0.99f); // keep the loading ui
                yield return null; // wait
            }
            Globals.MUIManager.GetUI<UI_Loading>().SetValue(1.0f);

        }
        else
        {
            ResourceRequest rrq = Resources.LoadAsync<GameObject>("ScenesPfb/" + sceneData.SceneName);
            while (rrq.progress <= 1)
            {
                // Maps prefab load progress 0..1 onto the bar's second half. For example, 0.4
                // becomes 0.7.
                Globals.MUIManager.GetUI<UI_Loading>().SetValue(rrq.progress / 2 + 0.5f);
                if (rrq.isDone)
                {
                    fightScencPfb = GameObject.Instantiate(rrq.asset) as GameObject;
                    fightScencPfb.transform.position = Vector3.zero;
                    if (null != addRes)
                    {
                        addRes();
                    }
                    break;
                }
                yield return 0;
            }
        } 

        // Runs after either branch, once fightScencPfb exists, because it looks up children of the
        // prefab.
        SetSceneByTime();
    }

    /// <summary>
    /// Returns false whenever hot upgrade is off. With scene download on, only Location 2 or 3
    /// counts as a bundle scene. Otherwise every point does.
    /// </summary>
    bool IsAssetBundleScene(int ResPointID)
    {
        if(!GameDefine.UseHotUpgrade)
        {
            return false;
        }
        int locationType = Globals.MDataTableManager.GetConfig<MapAreaConfig>().GetConfigElementByID(ResPointID).Location;
        if(GameDefine.UseDownloadScene)
        {
            if (locationType == 2 || locationType == 3)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    public void SetSceneByTime()
    {
        // FogColor goes through FomateColor, so it is read as packed RGBA.
        RenderSettings.fogColor = FomateColor(sceneData.FogColor);
        RenderSettings.fogStartDistance = sceneData.FogStartDis;
        RenderSettings.fogEndDistance = sceneData.FogEndDis;

        if (string.IsNullOrEmpty(sceneData.MatColor))
            return;

        // MatColor holds entries separated by ';', each "childName,hexRGBA". For example,
        // "Rock,336699FF;Water,FFFFFF80" recolours two children.
        string[] effectList = sceneData.MatColor.Split(';');
        foreach (string str in effectList)
        {
            string[] temp = str.Split(',');
            // A missing child, a missing Renderer, a missing comma or bad hex throws. The catch
            // logs the entry and moves on to the next one.
            try
            {
                // Materials with _Color use the color property. Otherwise _TintColor is set if the
                // material has it. Materials with neither are left unchanged.
                if (fightScencPfb.transform.FindChild(temp[0]).GetComponent<Renderer>().material.HasProperty("_Color"))
                {
                    fightScencPfb.transform.FindChild(temp[0]).GetComponent<Renderer>().material.color = FomateColor(ulong.Parse(temp[1],System.Globalization.NumberStyles.HexNumber));
                }
                else if (fightScencPfb.transform.FindChild(temp[0]).GetComponent<Renderer>().material.HasProperty("_TintColor"))
                {
                    fightScencPfb.transform.FindChild(temp[0]).GetComponent<Renderer>().material.SetColor("_TintColor", FomateColor(ulong.Parse(temp[1],System.Globalization.NumberStyles.HexNumber)));
                }
            }
            catch
            {
                Debug.Log(str);
            }
        }
    }

    /// <summary>
    /// Unpacks 0xRRGGBBAA from the low 32 bits, alpha first. For example, 0x336699FF gives red
    /// 0x33, green 0x66, blue 0x99, alpha 0xFF.
    /// </summary>
    private Color32 FomateColor(ulong rgba)
    {
        byte alpha = (byte)(rgba & 0xff);
        rgba >>= 8;
        byte blue = (byte)(rgba & 0xff);
        rgba >>= 8;
        byte green = (byte)(rgba & 0xff);
        rgba >>= 8;
        byte red = (byte)(rgba & 0xff);
        return new Color32(red, green, blue, alpha);
    }

    /// <summary>
    /// These values become the last two digits of the ScenesEffectConfig id in loadScene.
    /// </summary>
    private enum ETimeType
    {
        Morning = 1,                            //早晨
        Noon = 2,                               //中午
        Afternoon = 3,                          //下午
        Night = 4,                              //晚上
    }

    /// <summary>
    /// Buckets the local hour: 3–8 Morning, 9–14 Noon, 15–20 Afternoon, 21–2 Night.
    /// </summary>
    private ETimeType GetCurentTime()
    {
        int hour = System.DateTime.Now.Hour;
        if(hour>=3&&hour<9)
        {
            return ETimeType.Morning;
        }
        else if(hour>=9&&hour<15)
        {
            return ETimeType.Noon;
        }
        else if(hour>=15&&hour<21)
        {
            return ETimeType.Afternoon;
        }
        else if (hour >= 21 || hour < 3)
        {
            return ETimeType.Night;
        }
        return ETimeType.Noon;
    }
}
