/*
 * Runs the startup resource check as a chain of numbered steps. Step1 checks the environment.
 * Step2 either copies the packaged asset bundles into writable storage (Step3) or goes straight to
 * the server check (Step4). Step4 reads a JSON server list and leads to a retry prompt, a
 * maintenance notice, a full-package prompt, or a bundle update (Step6), and it ends in Step7,
 * which fires AfterVersionCheck. Transfers are handed to Globals.MDownloadManager. Coroutines poll
 * its progress while GameState moves through Initializing, Initialized, Downloading and InGame.
 * Shared state is the FileSize table, the server addresses set by SetTargetVersion, and
 * GameDefine.Version, which is written back to the config file after each change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 版本控制器
/// </summary>
public class VersionManager : MonoBehaviour
{
    /// <summary>
    /// Step7_CheckOver invokes this at the end of every path that completes the check; if it is
    /// left null, the call is skipped.
    /// </summary>
    public VoidDelegate AfterVersionCheck;
    private string P_FlieSizePath;              //用来下载的临时文件路径
    private string S_FlieSizePath;
    private string P_ManifestPath;
    private string S_ManifestPath;              //用来拷贝 清单 的临时文件路径
    private string S_AssetBundlePath;
    private string P_AssetBundlePath;
    /// <summary>
    /// The resource address of the chosen server entry, set only by SetTargetVersion during Step4.
    /// Paths built from it before then start from a null base.
    /// </summary>
    private string _AssetBundleDownloadPath;
    public string PackageDownloadPath;
    private UI_Upgrade UIUpgrade;
    /// <summary>
    /// Bytes2Dic fills this from a size file of name:size lines, clearing it on every parse. Sizes
    /// feed progress totals and per-item download sizes.
    /// </summary>
    public Dictionary<string, long> FileSize = new Dictionary<string, long>();  //需要下载的文件大小
    private readonly string str_FileSize = "_FileSize.txt";
    /// <summary>
    /// Step3 waits for Initialized and Step6 waits for InGame, so these values are what end those
    /// loops.
    /// </summary>
    public EGameState GameState = EGameState.Open;
    private int targetABsVersion;                   //从服务器获得的版本号
    public bool NeedUpdateResource;
    /// <summary>
    /// The resource version of the chosen server entry. It is compared with GameDefine.Version[2]
    /// and copied into it by SetResourceVersionCode once an update finishes.
    /// </summary>
    public int TargetConfigVersion;
    public int TargetScenesVersion;
    public bool IsMaintaining;
    private long _allsize = 1;
    public delegate void VoidDelegate();

    public bool ReadSizeFileSucceed;                //是否读取了大小文件
    
    public enum EGameState
    {
        Open,
        Initializing,
        Initialized,
        Downloading,
        InGame,
    }

    /// <summary>
    /// Every remote size file, manifest and bundle is fetched from the Android subfolder of the
    /// server address. With no address set, the result is just "Android/".
    /// </summary>
    private string AssetBundleDownloadPath
    {
        get
        {
            return _AssetBundleDownloadPath+ "Android/";
        }
    }

    /// <summary>
    /// P_ paths point into GameDefine.AssetbundlePath, the writable copy, and S_ paths point into
    /// the packaged streaming assets folder. Both manifests use the file name AssetBundles.
    /// </summary>
    void Awake()
    {
        P_AssetBundlePath = GameDefine.AssetbundlePath;
        P_FlieSizePath = GameDefine.AssetbundlePath + str_FileSize;
        P_ManifestPath = GameDefine.AssetbundlePath + "AssetBundles";

        S_ManifestPath = Application.streamingAssetsPath + "/ABs/AssetBundles";
        S_AssetBundlePath = Application.streamingAssetsPath + "/ABs/";
        S_FlieSizePath = S_AssetBundlePath + str_FileSize;
	}

    /// <summary>
    /// With hot upgrade off, the whole check is skipped and Step7 fires AfterVersionCheck at once.
    /// An empty persistent data path shows only a message, and no further step is started.
    /// </summary>
    public void Step1_CheckEnv()
    {

        if (GameDefine.UseHotUpgrade)
        {
            if (string.IsNullOrEmpty(Application.persistentDataPath))
            {
                Globals.MUIManager.CreatMessageLabel("Sorry,maybe you need restart you phone.");
            }
            else
            {
                Step2_CheckInit();
            }
        }
        else
        {
            Step7_CheckOver();
        }
    }
    /// <summary>
    /// 检查是否需要初始化资源
    /// </summary>
    public void Step2_CheckInit()
    {
        // A false result means the bundle folder is new, wiped or unfinished, so it is filled from
        // the package before the server check.
        if (!HasInitResources())
        {
            StartCoroutine(Step3_Initial());
        }
        else
        {
            StartCoroutine(Step4_CheckVersion());
        }
    }
    /// <summary>
    /// 初始化基础资源
    /// </summary>
    IEnumerator Step3_Initial()
    {
        // InitResources queues the copies and starts InitiResource, which sets GameState to
        // Initialized once progress reaches 100. Meanwhile this loop shows that 0–100 progress
        // scaled to 0–1.
        UI_ShowInitializing();
        Globals.MVersionManager.InitResources();

        while (Globals.MVersionManager.GameState != EGameState.Initialized)
        {
            UI_ShowProgress(Globals.MDownloadManager.CurrentProgress / 100.0f);
            yield return null;
        }
        UI_HideUpgrade();
        StartCoroutine(Step4_CheckVersion());
    }

    /// <summary>
    /// Reruns only the server check, skipping the environment and initialisation steps.
    /// </summary>
    public void CheckVerison()
    {
        StartCoroutine(Step4_CheckVersion());
    }

    /// <summary>
    /// 1检查版本
    /// </summary>
    IEnumerator Step4_CheckVersion()
    {
        // Polled one frame at a time so the loading indicator keeps running. A transport error
        // goes to Step5_0, whose retry starts this coroutine again.
        WWW www = new WWW(GameDefine.ABsVersionPath);
        Globals.MUIManager.ShowUILoading(true, 0f);
        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)      // 读 ABsVersion 的时候失败.
        {
            Debug.Log(www.error);
            Step5_0_CheckError(www.error);
            yield break;
        }

        ServerList list = new ServerList();
        list = JsonUtility.FromJson<ServerList>(www.text);

        int[] TVersion = null;
        // List[0] serves clients whose Version[1] is not above its own, and List[1] serves newer
        // clients. Example: local Version[1] 3 against List[0].Version[1] 4 picks List[0]. A
        // Version[0] above 100 there ends in maintenance; otherwise 4 differs from 3 and Step5_2
        // asks for a full package. Local 5 against 4 picks List[1].
        if (GameDefine.Version[1] <= list.List[0].Version[1])           //检查是不是可以升级的版本
        {
            // SetTargetVersion also stores the entry's resource address, package address and login
            // IP, so the chosen entry decides where every later download comes from.
            TVersion = SetTargetVersion(list.List[0]);
            if (list.List[0].Version[0]>100)
            {
                Step5_1_IsMaintaning();                                 //该版本正在维护
                yield break;
            }
            IsMaintaining = false;
        }
        else
        {
            IsMaintaining = false;
            TVersion = SetTargetVersion(list.List[1]);
        }

        // Indexing TVersion can throw, for example on a server array with fewer than three items.
        // The catch sends that to the same retry prompt as a network error.
        try
        {
            if (GameDefine.Version[1] != TVersion[1])   //如果不一样  那么提醒去下载整包
            {
                Step5_2_UpgradFullPackage();
                yield break;
            }
            // Equal program versions with differing resource versions lead to a bundle update. Any
            // difference counts, not only a higher server value.
            TargetConfigVersion = TVersion[2];		//检查资源版本是否需要升级
            if (GameDefine.Version[2] != TargetConfigVersion)
            {

                StartCoroutine(Step6_UpgradABs());
                yield break;
            }
            Step7_CheckOver();                      //不用升级 那么就是检查完毕
        }
        catch (System.Exception e)
        {
            Step5_0_CheckError(e.ToString());
            yield break;
        }
    }
    /// <summary>
    /// 5.0去服务器检查版本号 出错 答复是否需要重试
    /// </summary>
    private void Step5_0_CheckError(string log)
    {
        // The box's button restarts Step4 from the beginning, so the user can retry any number of
        // times.
        Debug.LogError("=====" + log);
        Globals.MUIManager.ShowUILoading(false, 0f);
        string cont = Language.Instance.GetWord(1004004);
        string title = Language.Instance.GetWord(1004002);
        Globals.MUIManager.CreatMessageBox(
        (sender) =>
        {
            StartCoroutine(Step4_CheckVersion());
        }, title, cont, 1);
    }

    /// <summary>
    /// 5.1程序正在维护
    /// </summary>
    private void Step5_1_IsMaintaning()
    {
        // Ends the chain here. Nothing restarts the check, so AfterVersionCheck is not fired on
        // this path.
        Globals.MUIManager.ShowUILoading(false, 0f);
        Globals.MUIManager.CreatMessageLabel(1004005);
        IsMaintaining = true;
    }

    /// <summary>
    /// 需要更新完整包
    /// </summary>
    private void Step5_2_UpgradFullPackage()
    {
        // The box has no close option, so the chain stops here. Its button only opens
        // PackageDownloadPath, which SetTargetVersion filled from the chosen entry.
        Globals.MUIManager.ShowUILoading(false, 0f);
        string cont = Language.Instance.GetWord(1003901);
        string title = Language.Instance.GetWord(1003906);
        Globals.MUIManager.CreatMessageBoxNoClose(
        (sender) =>
        {
            Application.OpenURL(Globals.MVersionManager.PackageDownloadPath);
        }, title, cont, 1);
    }

    /// <summary>
    /// 6更新AB包
    /// </summary>
    /// <returns></returns>
    IEnumerator Step6_UpgradABs()
    {
        // ReadConfigFile loads the size table. UpdateResources then compares manifests and asks
        // the user before any transfer. Downloading sets GameState to InGame, which ends the loop
        // below.
        Globals.MUIManager.ShowUILoading(false, 0f);
        ReadConfigFile(false);
        UI_ShowDownloading();
        UI_ShowProgress(0f);
        Globals.MVersionManager.UpdateResources();
        while (Globals.MVersionManager.GameState != EGameState.InGame)
        {
            // Keeps the bar at zero when no sized item is queued, instead of dividing by zero.
            if (Globals.MDownloadManager.AllSize <= 0)
            {
                UI_ShowProgress(0f);
            }
            else
            {
                UI_ShowProgress((float)Globals.MDownloadManager.CurrentSize / (float)Globals.MDownloadManager.AllSize);
            }
            UI_ShowSize(Globals.MDownloadManager.CurrentSize, Globals.MDownloadManager.AllSize);
            yield return null;
        }
        // The new resource version is saved only after the downloads finish. An interrupted update
        // therefore still shows a version difference at the next Step4 and runs again.
        Globals.MVersionManager.SetResourceVersionCode();
        Language.ReadConfigFile();
        UI_HideUpgrade();
        Step7_CheckOver();
    }

    /// <summary>
    /// 7检查完毕
    /// </summary>
    private void Step7_CheckOver()
    {
        Globals.MUIManager.ShowUILoading(false, 0f);
        if (AfterVersionCheck != null)
        {
            AfterVersionCheck();
        }
    }

    public void UI_ShowInitializing()
    {
        Globals.MUIManager.AddUI<UI_Upgrade>((UI_Upgrade page) =>
        {
            page.UI_ShowInitializing();
        });
    }

    public void UI_ShowDownloading()
    {
        Globals.MUIManager.AddUI<UI_Upgrade>((UI_Upgrade page) =>
        {
            page.UI_ShowDownloading();
        });
    }

    public void UI_HideUpgrade()
    {
        Globals.MUIManager.DeleteUI<UI_Upgrade>();
    }

    public void UI_ShowProgress(float val)
    {
        if (UIUpgrade == null)
        {
            UIUpgrade = Globals.MUIManager.GetUI<UI_Upgrade>();
        }
        UIUpgrade.UI_ShowProgress(val);
    }

    public void UI_ShowSize(long nowSize, long allSize)
    {
        if (UIUpgrade == null)
        {
            UIUpgrade = Globals.MUIManager.GetUI<UI_Upgrade>();
        }
        UIUpgrade.ShowSize(nowSize, allSize);
    }

    /// <summary>
    /// 是否已经初始化了资源
    /// </summary>
    public bool HasInitResources()
    {
        // DefineVersion is read as dot-separated parts, e.g. "1.3.7". Version[1] is compared with
        // 3, and on a change it takes 3 and the whole bundle folder is deleted, so bundles from
        // the previous program version are dropped.
        string[] defineVersion = GameDefine.DefineVersion.Split('.');
        if (GameDefine.Version[1] != int.Parse(defineVersion[1]))
        {
            GameDefine.Version[1] = int.Parse(defineVersion[1]);
            if (FileSyn.DirectoryExists(GameDefine.AssetbundlePath))
            {
                FileSyn.DeleteDirectory(GameDefine.AssetbundlePath);
            }
        }
        // Saved even when nothing changed, so any Version[1] change is stored before the checks
        // below return.
        GameDefine.WriteConfigFile();
        // A missing folder is created empty and reported as not initialised, which sends Step2 to
        // the copy step.
        if (!FileSyn.DirectoryExists(GameDefine.AssetbundlePath))
        {
            FileSyn.CreateDirectory(GameDefine.AssetbundlePath);
            return false;
        }
        // A stored resource version below the packaged one, e.g. 5 against 7, wipes and recreates
        // the folder so the packaged bundles are copied again.
        if (GameDefine.Version[2] < int.Parse(defineVersion[2]))
        {
            FileSyn.DeleteDirectory(GameDefine.AssetbundlePath);
            FileSyn.CreateDirectory(GameDefine.AssetbundlePath);
            return false;
        }
        // The copied manifest marks a finished copy. A folder without it is reported as not
        // initialised and is copied again.
        if (FileSyn.FileExists(P_ManifestPath))
        {
            GameState = EGameState.Initialized;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 把包内的资源拷贝到可写目录
    /// </summary>
    public void InitResources()
    {
        // Spins on isDone without yielding, so this call returns only after the packaged size file
        // has been read. An error is only logged, and whatever bytes arrived are still parsed.
        WWW www;
        if (Application.platform == RuntimePlatform.Android)
        {
            www = new WWW(S_FlieSizePath);
        }
        else
        {
            www = new WWW("file://" + S_FlieSizePath);
        }
        while (!www.isDone)
        {
        }
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        Bytes2Dic(www.bytes);

        string srcPath, destPath;
        // Only names listed in the size file that also exist in the package are copied. The size
        // file and the manifest are skipped here and queued after the loop, each with size 0.
        foreach (string key in FileSize.Keys)
        {
            srcPath = S_AssetBundlePath + key;
            if (FileSyn.FileExists(srcPath) && key != str_FileSize && key != "AssetBundles")
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    srcPath = S_AssetBundlePath + key;
                }
                else
                {
                    srcPath = "file://" + S_AssetBundlePath + key;
                }
                destPath = P_AssetBundlePath + key;
                Globals.MDownloadManager.AddDownloadItem(srcPath, destPath, 0);
            }
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            Globals.MDownloadManager.AddDownloadItem(S_FlieSizePath, P_FlieSizePath, 0);
            Globals.MDownloadManager.AddDownloadItem(S_ManifestPath, P_ManifestPath, 0);
        }
        else
        {
            Globals.MDownloadManager.AddDownloadItem("file://" + S_ManifestPath, P_ManifestPath, 0);
            Globals.MDownloadManager.AddDownloadItem("file://" + S_FlieSizePath, P_FlieSizePath, 0);
        }
        Globals.MDownloadManager.StartDownload();
        // InitiResource tracks completion and sets GameState, which Step3 polls.
        StartCoroutine(InitiResource());
    }

    /// <summary>
    /// Sets Initializing, waits until progress reaches 100, then lets one more frame pass before
    /// setting Initialized.
    /// </summary>
    IEnumerator InitiResource()
    {
        GameState = EGameState.Initializing;
        while (Globals.MDownloadManager.CurrentProgress < 100)
        {
            yield return null;
        }
        yield return null;
        GameState = EGameState.Initialized;
        // The stored resource version takes the packaged value, e.g. "1.3.7" sets Version[2] to 7.
        // The config file is written only when the value changed.
        string[] _v = GameDefine.DefineVersion.Split('.');
        if (GameDefine.Version[2] != int.Parse(_v[2]))
        {
            GameDefine.Version[2] = int.Parse(_v[2]);
            GameDefine.WriteConfigFile();
        }
    }

    /// <summary>
    /// Records the entry's resource address, package address and login server IP, and returns its
    /// version array.
    /// </summary>
    private int[] SetTargetVersion(Server sr)
    {
        _AssetBundleDownloadPath = sr.ResoucresAddress;
        PackageDownloadPath = sr.PackageAddress;
        GameDefine.Setting_LoginServerIp = sr.IPAddress;
        return sr.Version;
    }

    /// <summary>
    /// Blocking form of the Step4 decision. It returns true when a full package is needed;
    /// otherwise it records TargetConfigVersion and sets NeedUpdateResource on a resource mismatch.
    /// It never clears NeedUpdateResource and does not call SetTargetVersion.
    /// </summary>
    public bool NeedDownload()
    {
        WWW www = new WWW(GameDefine.ABsVersionPath);
        while (!www.isDone)
        {
        }
        ServerList list = JsonUtility.FromJson<ServerList>(www.text);
        int[] version = (GameDefine.Version[1] <= list.List[0].Version[1] ? list.List[0] : list.List[1]).Version;
        if (GameDefine.Version[1] != version[1])
        {
            return true;
        }
        TargetConfigVersion = version[2];
        if (GameDefine.Version[2] != TargetConfigVersion)
        {
            NeedUpdateResource = true;
        }
        return false;
    }

    /// <summary>
    /// 写入大小文件
    /// </summary>
    public void WriteConfigFile(byte[] bytes)
    {
        // Overwrites the local size file with the given bytes. Failures are only logged, and the
        // next read uses whatever file is then on disk.
        try
        {
            using (FileStream stream = new FileStream(P_FlieSizePath, FileMode.Create, FileAccess.Write))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(bytes);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Write config file failed, Exception:" + e.Message);
        }
    }

    /// <summary>
    /// 读取大小文件
    /// </summary>
    public bool ReadConfigFile(bool force = false)
    {
        // The remote size file is fetched, blocking, only when no local copy exists or force is
        // set. The local file is then always parsed. A failed read shows a retry box whose button
        // calls this again with force; that retry runs later, so this call's result reflects only
        // the first attempt.
        ReadSizeFileSucceed = false;
        string filePath = P_FlieSizePath;
        if (!FileSyn.FileExists(filePath) || force)
        {
            WWW www = new WWW(AssetBundleDownloadPath + str_FileSize);
            while (!www.isDone)
            {
            }
            if (www.error == null)
            {
                // A failed download leaves any existing local file in place, so the read below may
                // still succeed with the older copy.
                WriteConfigFile(www.bytes);
            }
        }
        try
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    Bytes2Dic(reader.ReadBytes((int)reader.BaseStream.Length));
                }
            }
            ReadSizeFileSucceed = true;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("Open config file failed, Exception:" + e.Message);
        }
        if (!ReadSizeFileSucceed)
        {
            DownLoadSizeError();
        }
        return ReadSizeFileSucceed;
    }

    /// <summary>
    /// 读取大小文件错误
    /// </summary>
    private void DownLoadSizeError()
    {
        string content = Language.Instance.GetWord(1004001);
        string title = Language.Instance.GetWord(1004002);
        Globals.MUIManager.CreatMessageBox(DownLoadSize, title, content, 1);
    }

    /// <summary>
    /// The retry from the error box always refetches the remote size file before reading it.
    /// </summary>
    private void DownLoadSize(GameObject go)
    {
        ReadConfigFile(true);
    }

    /// <summary>
    /// Decodes UTF-8 text whose lines are name:size pairs, e.g. "a.ab:1024" stores 1024 under a.ab.
    /// Later duplicates overwrite earlier ones, and lines without exactly one colon are skipped. A
    /// non-numeric size makes long.Parse throw.
    /// </summary>
    private void Bytes2Dic(byte[] bytes)
    {
        FileSize.Clear();
        string text = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        string[] lines = text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            // This tests the line count of the whole text, so text without any newline yields an
            // empty table.
            if (lines.Length <= 1)
            {
                continue;
            }
            string[] pair = lines[i].Split(':');
            if (pair.Length == 2)
            {
                FileSize[pair[0]] = long.Parse(pair[1]);
            }
        }
    }

    /// <summary>
    /// 比较新旧清单 收集需要下载的资源
    /// </summary>
    public IEnumerator UpdateRes()
    {
        // Sets Downloading, then fetches the server size file and manifest bundle. Either failure
        // opens a retry box whose button restarts this coroutine through UpdateResources.
        GameState = EGameState.Downloading;
        WWW www = new WWW(AssetBundleDownloadPath + str_FileSize);
        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            DownLoadManifestSizeError();
            yield break;
        }
        Bytes2Dic(www.bytes);

        www = new WWW(AssetBundleDownloadPath + "AssetBundles");
        UnityEngine.AssetBundle newABsManifest = null;
        while (!www.isDone)
        {
            yield return null;
        }
        if (www.error != null)
        {
            DownLoadManifestSizeError();
            yield break;
        }
        newABsManifest = www.assetBundle;
        UnityEngine.AssetBundleManifest manifest = (UnityEngine.AssetBundleManifest)newABsManifest.LoadAsset("AssetBundleManifest");
        string[] newABs = manifest.GetAllAssetBundles();

        // Names and hashes are copied out before the new manifest bundle is unloaded, since only
        // they are used afterwards.
        Dictionary<string, Hash128> newPaths = new Dictionary<string, Hash128>();
        for (int i = 0; i < newABs.Length; i++)
        {
            newPaths[newABs[i]] = manifest.GetAssetBundleHash(newABs[i]);
        }
        newABsManifest.Unload(false);

        string path = P_ManifestPath;
        // The local manifest comes from the package copy or the last finished update. A bundle is
        // queued when its hash differs from that manifest or its file is missing locally, which
        // also catches deleted or never-copied files.
        UnityEngine.AssetBundle oldABsManifest = AssetBundle.LoadFromFile(path);
        UnityEngine.AssetBundleManifest oilManifest = (UnityEngine.AssetBundleManifest)oldABsManifest.LoadAsset("AssetBundleManifest");
        List<string> items = new List<string>();
        foreach (KeyValuePair<string, Hash128> _item in newPaths)               //所有需要新下载的资源  加入列表
        {
            if (!oilManifest.GetAssetBundleHash(_item.Key).Equals(_item.Value))       //如果旧资源和新资源的hash不一样 那么下载最新的资源
            {
                items.Add(_item.Key);
            }
            else if (!FileSyn.FileExists(P_AssetBundlePath + _item.Key))
            {
                items.Add(_item.Key);
            }
        }
        oldABsManifest.Unload(false);


        long allSize = 0;
        long cSize = 0;
        // Cleared first so items left from the initial copy or an earlier attempt are not carried
        // into this transfer.
        Globals.MDownloadManager.ClearDownloadItem();
        foreach (string _path in items)
        {
            if (!IsInsideBundleFolder(_path))
            {
                Debug.LogWarning("Skip asset bundle outside bundle folder: " + _path);
                continue;
            }
            // With UseDownloadScene, stage_ bundles are not queued and any stale local copy is
            // deleted. Such bundles are left to OneSceneSize and AddOneDownloadScene.
            if (GameDefine.UseDownloadScene && _path.StartsWith("stage_"))            //场景包需要先不下载
            {
                string tempPath = P_AssetBundlePath + _path;
                if (FileSyn.FileExists(tempPath))
                {
                    FileSyn.DeleteFile(tempPath);
                }
                continue;
            }
            cSize = 0;

            // A bundle missing from the size table adds 0 to the total and to its item, so the
            // shown total can fall below the real transfer.
            if (FileSize.ContainsKey(_path))
            {
                cSize = FileSize[_path];
            }
            allSize += cSize;
            Globals.MDownloadManager.AddDownloadItem(AssetBundleDownloadPath + _path, P_AssetBundlePath + _path, cSize);
        }
        // The new manifest is queued after every bundle and replaces the local one, so the next
        // comparison starts from the new hashes.
        Globals.MDownloadManager.AddDownloadItem(AssetBundleDownloadPath + "AssetBundles", P_ManifestPath, 0);
        // Nothing transfers yet. CheckNetState asks the user, and only StartDown begins the
        // download.
        CheckNetState(allSize);
    }

    /// <summary>
    /// 下载大小文件错误
    /// </summary>
    private void DownLoadManifestSizeError()
    {
        string content = Language.Instance.GetWord(1004004);        //您当前的网络连接不稳定，下载必要资源失败，点击“是”重试
        string title = Language.Instance.GetWord(1004002);          //提示
        Globals.MUIManager.CreatMessageBox(
             DownLoadManifestSize,
             title, content, 1);
    }
    /// <summary>
    /// 重新下载大小文件
    /// </summary>
    void DownLoadManifestSize(GameObject go)
    {
        // Restarts the whole comparison, including both fetches.
        UpdateResources();
    }

    /// <summary>
    /// 获取单个场景的大小
    /// </summary>
    /// <param name="ResPointID"></param>
    /// <returns></returns>
    public long OneSceneSize(int ResPointID)
    {
        // The scene config ID is ResPointID * 100 + 1, e.g. point 12 reads entry 1201, and its
        // SceneName plus ".ab" is the bundle key. The total covers every dependency listed in
        // FileSize plus the scene bundle, whether or not those files are already on disk.
        string sceneKey = Globals.MDataTableManager.GetConfig<ScenesEffectConfig>().GetConfigElementByID(ResPointID * 100 + 1).SceneName + ".ab"; //获取每个场景的路径
        long size=0;
        string[] dependencies = Globals.MResourceManager.GetDependencies(sceneKey);

        for (int j = 0; j < dependencies.Length; j++)
        {
            if (Globals.MVersionManager.FileSize.ContainsKey(dependencies[j] ))
            {
                size += ABSize(dependencies[j]);      
            }
        }
        size += ABSize(sceneKey);
        return size;
    }

    /// <summary>
    /// 增加一个下载场景
    /// </summary>
    /// <param name="ResPointID"></param>
    public void AddOneDownloadScene(int ResPointID)
    {

        // Queues the dependencies and scene bundle that OneSceneSize counts, limited to names
        // inside the bundle folder. StartDownload is not called here.
        string sceneKey = Globals.MDataTableManager.GetConfig<ScenesEffectConfig>().GetConfigElementByID(ResPointID * 100+1).SceneName + ".ab"; //获取每个场景的路径

        string[] dependencies = Globals.MResourceManager.GetDependencies(sceneKey);
        for (int j = 0; j < dependencies.Length; j++)
        {
            if (Globals.MVersionManager.FileSize.ContainsKey(dependencies[j] ) && IsInsideBundleFolder(dependencies[j]))
            {
                Globals.MDownloadManager.AddDownloadItem(AssetBundleDownloadPath + dependencies[j], P_AssetBundlePath + dependencies[j], ABSize(dependencies[j]));
            }
        }

        if (IsInsideBundleFolder(sceneKey))
        {
            Globals.MDownloadManager.AddDownloadItem(AssetBundleDownloadPath + sceneKey, P_AssetBundlePath + sceneKey, ABSize(sceneKey));
        }

    }

    /// <summary>
    /// Rejects empty or rooted names, then resolves both paths and requires the bundle root as a
    /// prefix. Example: root "/data/ab/" with "../x" resolves to "/data/x" and is rejected. Any
    /// exception while resolving also gives false.
    /// </summary>
    private bool IsInsideBundleFolder(string name)
    {
        if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name))
        {
            return false;
        }
        try
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(P_AssetBundlePath) ? "." : P_AssetBundlePath);
            root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(P_AssetBundlePath + name);
            return full.StartsWith(root, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns 0 for names absent from FileSize. After the check on this instance, the value is
    /// read from Globals.MVersionManager.FileSize.
    /// </summary>
    private long ABSize(string sceneName)
    {
        if (FileSize.ContainsKey(sceneName))
        {
            return Globals.MVersionManager.FileSize[sceneName];
        }
        else
        {
            
            return 0;
        }
    }

    /// <summary>
    /// The prompt shows the formatted total size. When the device is not on a local area network
    /// connection, one extra highlighted warning line is added. Confirming calls StartDown.
    /// </summary>
    private void CheckNetState(long size)
    {
        _allsize = size;
        string content = Language.Instance.GetWord(1003902);
        content += "\n";
        content += Language.Instance.GetWord(1003903) + HelpUtil.FormatSize(_allsize);
        if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)      //提示准备下载
        {
            content += string.Format("\n[FF000000]{0}[-]", Language.Instance.GetWord(1003904));
        }
        string title = Language.Instance.GetWord(1003906);
        Globals.MUIManager.CreatMessageBox(StartDown, title, content, 1);
    }

    /// <summary>
    /// 同意下载
    /// </summary>
    /// <param name="sender"></param>
    private void StartDown(GameObject sender)
    {
        StartCoroutine(Downloading());
    }
    /// <summary>
    /// 显示进度条
    /// </summary>
    IEnumerator Downloading()
    {
        // StartDownload runs again on every retry from DownloadError. Completion writes Version[3]
        // and the config file, then sets InGame, which releases the wait loop in Step6.
        Globals.MDownloadManager.StartDownload();
        while (Globals.MDownloadManager.CurrentProgress < 100)
        {
            // An error stops this coroutine and opens a retry box whose button starts it again.
            if (Globals.MDownloadManager.Error != null)
            {
                DownloadError();
                yield break;
            }
            yield return null;
        }
        GameDefine.Version[3] = targetABsVersion;
        GameDefine.WriteConfigFile();
        GameState = EGameState.InGame;
    }
    /// <summary>
    /// 下载错误
    /// </summary>
    private void DownloadError()
    {
        string content = Language.Instance.GetWord(1004007);
        string title = Language.Instance.GetWord(1004002);
        Globals.MUIManager.CreatMessageBox(StartDown, title, content, 1);
    }

    /// <summary>
    /// 开始更新资源
    /// </summary>
    public void UpdateResources()
    {
        StartCoroutine(UpdateRes());
    }

    /// <summary>
    /// 设置资源版本号
    /// </summary>
    public void SetResourceVersionCode()
    {
        // Saves the server resource version and clears NeedUpdateResource, so the next Step4 finds
        // no resource difference.
        GameDefine.Version[2] = TargetConfigVersion;
        NeedUpdateResource = false;
        GameDefine.WriteConfigFile();
    }
}
