/*
 * Drives the map screen's area unlocking. UI_MapDrawer.CheckState reads how many map pieces the
 * player has used per location and gives each location a MapStateDraw, set to UnDraw, Drawing,
 * UnDownload or Open. Each state change either plays an animated transition or lays out the mask,
 * resource points and buttons directly. The draw and download buttons lead to UI_MapLoader, a
 * progress popup, or to a scene download through UI_Upgrade. Init must run first, because
 * MapStateDraw uses the static spui, mapDic, scenesEftCfg and resourcePoints it fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_MapLoader : UI_Logic
{
    public byte location { get; set; }
    private UISlider SL;
    private UILabel LB;
    /// <summary>
    /// Progress from 0 to 1. It is never reset, so WaiteClose waits on the value that Draw
    /// advances.
    /// </summary>
    private float percent;
    /// <summary>
    /// Fill rate per second: at 0.3 the bar takes about 3.3 seconds to fill when no download limits
    /// it.
    /// </summary>
    private float speed = 0.3f;
    private System.Text.StringBuilder sb = new System.Text.StringBuilder();
    public override void InitializeUI()
    {
        NeedBlurEffect = false;
        SL = transform.FindChild("ProgressBar").GetComponent<UISlider>();
        LB = transform.FindChild("Text").GetComponent<UILabel>();
        SL.value = 0;
        // This background track is stopped by each close path below, just before Close.
        Globals.MSoundManager.PlayBGM2("SoundDrawMap");
    }
    public void PlayLoadAni(bool needDownLoad)
    {
        StartCoroutine(Draw(needDownLoad));
    }
    /// <summary>
    /// Advances the bar once per frame. With a download, the bar is capped by the real byte ratio,
    /// so it never runs ahead of the data. When done, it stops the music, refreshes UI_Main's map
    /// and closes the popup.
    /// </summary>
    IEnumerator Draw(bool needDownLoad)
    {
        float rPercent = 0;
        if (!needDownLoad)
        {
            // Without a download the bar is driven only by time and speed.
            while (percent < 1)
            {
                SL.value = percent;
                percent += Time.deltaTime * speed;
                yield return null;
            }
            // Forces exactly 1, because the last step can overshoot, then waits one frame so the
            // full bar is drawn before closing.
            percent = 1;
            SL.value = 1;
            yield return null;
            Globals.MSoundManager.StopBGM2();
            Globals.MUIManager.GetUI<UI_Main>().FreshMapOpen();
            Close();
        }
        else
        {
            while (percent < 1)
            {
                percent += Time.deltaTime * speed;
                // An unknown or zero total gives a ratio of 0, which holds the bar at 0 and avoids
                // dividing by zero.
                if (Globals.MDownloadManager.AllSize <= 0)
                    rPercent = 0;
                else
                    rPercent = (float)Globals.MDownloadManager.CurrentSize / (float)Globals.MDownloadManager.AllSize;
                // Example: after timed growth to 0.5 with 300 of 1000 bytes loaded, percent
                // becomes min(0.5, 0.3) = 0.3.
                percent = Mathf.Min(percent, rPercent);
                SL.value = percent;
                SetDownSize(Globals.MDownloadManager.CurrentSize, Globals.MDownloadManager.AllSize);
                yield return null;
            }
            percent = 1;
            SL.value = 1;
            yield return null;
            Globals.MSoundManager.StopBGM2();
            Globals.MUIManager.GetUI<UI_Main>().FreshMapOpen();
            Close();
        }
    }
    public void FinishAni(object[] args)
    {
        StartCoroutine(WaiteClose());
    }
    /// <summary>
    /// Finishes the popup only after percent has reached 1, then does the same close steps as Draw.
    /// </summary>
    IEnumerator WaiteClose()
    {
        while (percent < 1)
        {
            yield return null;
        }
        Globals.MSoundManager.StopBGM2();
        Globals.MUIManager.GetUI<UI_Main>().FreshMapOpen();
        Close();
    }
    void SetDownSize(long currentsize, long allsize)
    {
        FormatSize(currentsize, allsize);
        LB.text = sb.ToString();
    }
    void FormatSize(long currentsize, long allsize)
    {
        sb.Length = 0;
        sb.Append("正在绘制地图...(");
        // Example: 500000 of 2000000 bytes skips the bytes branch (total not under 1024) and takes
        // the KB branch (current under 1048576), giving "488KB/1953KB)" through integer division.
        if (allsize < 1024)
        {
            sb.Append(currentsize);
            sb.Append("Bytes/");
            sb.Append(allsize);
            sb.Append("Bytes)");
        }
        else if (currentsize < 1048576)
        {
            sb.Append(currentsize / 1024);
            sb.Append("KB/");
            sb.Append(allsize / 1024);
            sb.Append("KB)");
        }
        else
        {
            sb.Append(currentsize / 1024 / 1024);
            sb.Append("M/");
            sb.Append(allsize / 1024 / 1024);
            sb.Append("M)");
        }
    }
}
public class UI_MapDrawer : MonoBehaviour
{
    /// <summary>
    /// Set in Init and shared by every MapStateDraw for all mask, icon and drawer calls.
    /// </summary>
    private static SPUI_Main spui;

    /// <summary>
    /// None is the default of a new MapStateDraw, so its first assignment always falls through to
    /// SetState.
    /// </summary>
    private enum EMapAreaState
    {
        None,
        Drawing,
        UnDraw,
        Open,
        UnDownload
    }

    /// <summary>
    /// Per-location view state. Assigning usedPice or CurrentState immediately updates the map
    /// objects of location id.
    /// </summary>
    class MapStateDraw
    {
        public long downloadSize;
        public int id;
        public int havePice;
        private int _usedPice;
        private EMapAreaState _currentState;
        public int usedPice
        {
            get
            {
                return _usedPice;
            }
            // Refreshes before storing, so the animation flag compares the new count with the old
            // one; setting an unchanged count refreshes without animation.
            set
            {
                FreshDrawnState(value, _usedPice != value);
                _usedPice = value;
            }
        }


        public EMapAreaState CurrentState
        {
            get
            {
                return _currentState;
            }
            // The backing field is written inside FreshState, after the visuals are updated.
            set
            {
                FreshState(value);
            }
        }
        /// <summary>
        /// Does nothing until a drawer button exists, so the first usedPice assignment in
        /// CheckState only stores the value.
        /// </summary>
        void FreshDrawnState(int now, bool useAni)
        {
            if (BT_Drewer != null)
                spui.FreshDrawer(id, now, PlayerData.Instance.DataReadOnly.MaxMapPiece, havePice, useAni);
        }
        /// <summary>
        /// Four transitions get animated handlers; any other pair, including a repeat of the same
        /// state, goes through SetState's direct layout.
        /// </summary>
        void FreshState(EMapAreaState state)
        {
            if (_currentState == EMapAreaState.UnDraw && state == EMapAreaState.Drawing)
            {
                UnDraw2Drawing();
            }
            else if (_currentState == EMapAreaState.Drawing && state == EMapAreaState.Open)
            {
                Drawing2Open();
            }
            else if (_currentState == EMapAreaState.Drawing && state == EMapAreaState.UnDownload)
            {
                Drawing2UnDownload();
            }
            else if ( _currentState == EMapAreaState.UnDownload && state == EMapAreaState.Open)
            {
                UnDownload2Open();
            }
            else
                SetState(state);


            _currentState = state;
        }
        /// <summary>
        /// Static layout per state. The drawer and download buttons are created and hooked up only
        /// if absent, so repeated calls don't stack click handlers.
        /// </summary>
        void SetState(EMapAreaState state)
        {
            if (state == EMapAreaState.Open)
            {
                spui.ShowLocationMask(id, false);

                foreach (var item in resourcePoints[id])
                {
                    item.SetActive(true);
                }

                spui.ShowDownloadIcon(id, false);
            }
            else if (state == EMapAreaState.UnDraw)
            {
                spui.ShowLocationMask(id, true);

                foreach (var item in resourcePoints[id])
                {
                    item.SetActive(false);
                }

                spui.ShowDownloadIcon(id, false);
            }
            else if (state == EMapAreaState.Drawing)
            {
                spui.ShowLocationMask(id, true);

                foreach (var item in resourcePoints[id])
                {
                    item.SetActive(false);
                }

                if (BT_Drewer == null)
                {
                    BT_Drewer = spui.CreateDrawer(id, usedPice, PlayerData.Instance.DataReadOnly.MaxMapPiece, havePice);
                    UIEventListener.Get(BT_Drewer).onClick += ClickDrawMap;

                }

                spui.ShowDownloadIcon(id, false);
            }
            //下载地图模式
            else if (state == EMapAreaState.UnDownload)
            {
                spui.ShowLocationMask(id, false);
                foreach (var item in resourcePoints[id])
                {
                    item.SetActive(false);
                }
                // Unlike the other states, the mask is hidden here while the resource points stay
                // inactive until the area is downloaded.
                if (BT_Downloader == null)
                {
                    BT_Downloader = spui.ShowDownloadIcon(id, true);
                    UIEventListener.Get(BT_Downloader).onClick += ClickDownloadMap;
                }

               
            }
        }
        /// <summary>
        /// Fades the drawer out and fades the download icon in, creating its button once.
        /// </summary>
        void Drawing2UnDownload()
        {

            spui.FadeOutDrawer();
            if (BT_Downloader == null)
            {
                BT_Downloader = spui.ShowDownloadIconFadeIn(id, true);
                UIEventListener.Get(BT_Downloader).onClick += ClickDownloadMap;
            }

        }

        void UnDraw2Drawing()
        {
            BT_Drewer = spui.CreateDrawer(id, usedPice, PlayerData.Instance.DataReadOnly.MaxMapPiece, havePice);
            UIEventListener.Get(BT_Drewer).onClick += ClickDrawMap;
        }
        /// <summary>
        /// Fades out the drawer and opens each resource point of this location through spui.
        /// </summary>
        void Drawing2Open()
        {
            spui.FadeOutDrawer();
            foreach (var item in resourcePoints[id])
            {
                spui.OpenRespoint(item);
            }
        }
        void UnDownload2Open()
        {

            spui.ShowDownloadIcon(id, false);
            foreach (var item in resourcePoints[id])
            {
                spui.OpenRespoint(item);
            }
        }
        GameObject BT_Drewer;
        GameObject BT_Downloader;
        static UIManager.GUICallback<UI_Upgrade> abf;

        /// <summary>
        /// Location2Item maps the location to the item consumed per piece. The loader is shown and
        /// the activate request sent only while the player holds such an item and the location is
        /// below MaxMapPiece.
        /// </summary>
        void ClickDrawMap(GameObject go)
        {
            var needID = PlayerData.Instance.DataReadOnly.Location2Item[(byte)id];
            var havenum = PlayerData.Instance.GetItemNum(needID);
            if (havenum > 0 && PlayerData.Instance.MapLocation[(byte)id] < PlayerData.Instance.DataReadOnly.MaxMapPiece)
            {
                Globals.MUIManager.AddUI<UI_MapLoader>(delegate(UI_MapLoader uipage)
                  {
                      uipage.location = (byte)id;
                      uipage.PlayLoadAni(false);
                  });
                NetSender.Instance.OnAcitveMapPiece(needID);
            }
        }
        /// <summary>
        /// Shows a confirmation with the total size of this location's scenes; confirming runs
        /// DownLoad.
        /// </summary>
        void ClickDownloadMap(GameObject go)
        {
            long sumsize = 0;
            // Sums OneSceneSize for every scene of the location, whether or not its bundle is
            // already on disk.
            foreach (var item in mapDic.Values)
            {
                if (item.Location == id)
                    sumsize += Globals.MVersionManager.OneSceneSize(item.Id);
            }
            string content = Language.Instance.GetWord(1003905);
            content = content + "\n";
            content = content + Language.Instance.GetWord(1003903) + HelpUtil.FormatSize(sumsize);
            // Off LAN connectivity, an extra warning line is appended inside a color tag.
            if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                content = content + string.Format("\n[FF000000]{0}[-]", Language.Instance.GetWord(1003904));
            }
            Globals.MUIManager.CreatMBSuerDo(delegate(GameObject obj)
            {
                DownLoad();
            }, content, 1);
        }

        /// <summary>
        /// Queues only the scenes whose bundle file is missing, then starts the download and shows
        /// UI_Upgrade in its in-game mode.
        /// </summary>
        public void DownLoad()
        {
            // Clears earlier queued items so only this location's scenes are downloaded.
            Globals.MDownloadManager.ClearDownloadItem();

            foreach (var item in mapDic.Values)
            {
                if (item.Location == id)
                {
                    // The bundle name comes from the scene effect entry with ID scene Id * 100 +
                    // 1; for example, scene 12 uses entry 1201.
                    string abName = scenesEftCfg.GetConfigElementByID(item.Id * 100 + 1).SceneName + ".ab";
                    if (!FileSyn.FileExists(Application.persistentDataPath + "/ABs/" + abName))//需要下载
                    {
                        Globals.MVersionManager.AddOneDownloadScene(item.Id);
                    }
                }
            }
            Globals.MDownloadManager.StartDownload();
            Globals.MUIManager.AddUI<UI_Upgrade>(delegate(UI_Upgrade page)
                {
                    page.DownloadInGame();
                });
        }

    }
    /// <summary>
    /// Keyed by location. Entries persist across CheckState calls, so later calls see the old state
    /// and can animate transitions.
    /// </summary>
    Dictionary<int, MapStateDraw> mapstate = new Dictionary<int, MapStateDraw>();

    static Dictionary<int, MapAreaConfig.MapAreaObject> mapDic = null;
    static ScenesEffectConfig scenesEftCfg = null;
    /// <summary>
    /// Resource point buttons grouped by location. Several areas may share one location.
    /// </summary>
    static Dictionary<int, List<GameObject>> resourcePoints = new Dictionary<int, List<GameObject>>();
    /// <summary>
    /// The order matters: spui and mapDic must be set before InitPostion reads them, and
    /// resourcePoints must be filled before CheckState's states index it.
    /// </summary>
    public void Init()
    {
        spui = GetComponent<SPUI_Main>();
        mapDic = Globals.MDataTableManager.GetConfig<MapAreaConfig>()._dictMapAreaObject;
        scenesEftCfg = Globals.MDataTableManager.GetConfig<ScenesEffectConfig>();
        InitPostion();
        CheckState();
    }
    /// <summary>
    /// Rebuilds the grouping from scratch, so calling Init again doesn't duplicate buttons.
    /// </summary>
    static void InitPostion()
    {
        resourcePoints.Clear();
        SetInDic(EMapArea.C, spui.BT_C);
        SetInDic(EMapArea.XiaoHe, spui.BT_XiaoHe);
        SetInDic(EMapArea.ZhongZhiDi, spui.BT_ZhongZhiDi);
        SetInDic(EMapArea.ZouLang, spui.BT_GuoDao);
        SetInDic(EMapArea.JingBei, spui.BT_JingBei);
        SetInDic(EMapArea.ZongDu, spui.BT_ZongDu);
        SetInDic(EMapArea.DaMen, spui.BT_DaMen);
        SetInDic(EMapArea.JueDou, spui.BT_JueDou);
        SetInDic(EMapArea.YangShi, spui.BT_YangShi);
        SetInDic(EMapArea.TanPan, spui.BT_TanPan);
    }
    /// <summary>
    /// Appends obj to the list of the location that point belongs to, creating the list on first
    /// use.
    /// </summary>
    static void SetInDic(EMapArea point, GameObject obj)
    {
        if (!resourcePoints.ContainsKey(mapDic[(int)point].Location))
        {
            resourcePoints[mapDic[(int)point].Location] = new List<GameObject>();
        }
        resourcePoints[mapDic[(int)point].Location].Add(obj);
    }
    /// <summary>
    /// Locations are unlocked in key order. The lowest incomplete one is drawable, higher ones stay
    /// hidden, and lower ones count as drawn.
    /// </summary>
    public void CheckState()
    {
        // Stays 255 if no location has an item entry and unused pieces; then every key below 255
        // is treated as already drawn.
        byte minId = byte.MaxValue;
        foreach (var item in PlayerData.Instance.MapLocation)
        {
            int needid = 0;
            if (PlayerData.Instance.DataReadOnly.Location2Item.TryGetValue(item.Key, out needid) &&
                    item.Value < PlayerData.Instance.DataReadOnly.MaxMapPiece && item.Key < minId)
            {
                minId = item.Key;
            }
        }
        // Example: MapLocation {1: max, 2: 3, 3: 0} gives minId 2. Location 1 becomes Open or
        // UnDownload, 2 becomes Drawing and 3 becomes UnDraw.
        foreach (var item in PlayerData.Instance.MapLocation)
        {
            if (!mapstate.ContainsKey(item.Key))
            {
                mapstate[item.Key] = new MapStateDraw();
                mapstate[item.Key].id = item.Key;
            }
            int needid = PlayerData.Instance.DataReadOnly.Location2Item[item.Key];
            mapstate[item.Key].havePice = PlayerData.Instance.GetItemNum(needid);
            // Set before CurrentState, so a drawer created by this call already shows the current
            // piece count.
            mapstate[item.Key].usedPice = item.Value;
            if (item.Key > minId)
                mapstate[item.Key].CurrentState = EMapAreaState.UnDraw;
            else if (item.Key == minId)
                mapstate[item.Key].CurrentState = EMapAreaState.Drawing;
            else if (GameDefine.UseHotUpgrade && GameDefine.UseDownloadScene)
            {
                // A drawn location needs a download if any of its scenes still lacks a bundle file
                // with nonzero size.
                long size = 0;
                foreach (var kvp in mapDic)
                {
                    if (kvp.Value.Location == item.Key)
                    {
                        size += GetDownLoadSize(kvp.Value.Id);
                    }
                }
                mapstate[item.Key].downloadSize = size;
                if (size > 0)
                    mapstate[item.Key].CurrentState = EMapAreaState.UnDownload;
                else
                    mapstate[item.Key].CurrentState = EMapAreaState.Open;
            }
            else//关闭热更快速更新和资源下载开关
            {
                //开启打开地图模式
                mapstate[item.Key].CurrentState = EMapAreaState.Open;
            }

        }
    }
   

    /// <summary>
    /// Returns the scene's size when its bundle is absent from persistentDataPath/ABs, using the
    /// same naming as DownLoad; returns 0 if the bundle is present.
    /// </summary>
    public long GetDownLoadSize(int ResPointID)
    {
        string abName = scenesEftCfg.GetConfigElementByID(ResPointID * 100 + 1).SceneName + ".ab";
        if (!FileSyn.FileExists(Application.persistentDataPath + "/ABs/" + abName))//需要下载
            return Globals.MVersionManager.OneSceneSize(ResPointID);
        return 0;
    }

}
