/*
 * Loads prefabs and keeps pools of reusable instances. When GameDefine.UseHotUpgrade is on and a
 * path has one of the prefixes in CheckIsABs, the asset comes from a bundle file under
 * GameDefine.AssetbundlePath, with its manifest dependencies loaded first and every bundle cached
 * by full file path; otherwise it comes from Resources. The pool calls take the most recently
 * returned instance for a path, or instantiate a new one, and PoolDeleteGameObject deactivates
 * instances and puts them back. Fight preloading queues paths with AddFightPerLoad, then
 * LoadPerFightRes fills one inactive instance per path over several frames while loadingFightRes
 * is true. ClearPool stops that work and destroys pooled instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ResourceManager : MonoBehaviour
{
	/// <summary>
	/// Loaded by GetManifest on first bundle use; it stays null until then, or if the manifest file
	/// cannot be loaded.
	/// </summary>
	AssetBundleManifest manifest;
	//assetBundle的缓存对象，key是路径值是assetbundle对象
	Dictionary<string, AssetBundle> AllAssetBundle = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// Pools of inactive instances keyed by the path callers pass in; a key with an empty list
	/// still counts as pooled, so PoolDeleteGameObject accepts returns for it.
	/// </summary>
	Dictionary<string, List<MGameObject>> _allObj = new Dictionary<string, List<MGameObject>>();
    /// <summary>
    /// Paths queued by AddFightPerLoad for LoadOnePool; duplicates are rejected when added.
    /// </summary>
    List<string> fightPreLoad = new List<string>();

	public ResourceManager()
	{
	}

    public void UnloadAllAssetBundle()
    {
        foreach (AssetBundle ab in AllAssetBundle.Values)
        {
            if(ab!=null)
            {
                // Unload(false) releases the bundle data but keeps assets and instances already
                // loaded from it; after Clear, the next Load opens the files again.
                ab.Unload(false);
            }
        }
        AllAssetBundle.Clear();
    }

    bool CheckIsABs(string path)
    {
        // Only paths with these prefixes can come from bundles when hot upgrade is on; every other
        // path always uses Resources.
        return path.StartsWith("Config") || path.StartsWith("ScenesPfb/stage_") || path.StartsWith("MercenaryPrefab/") || path.StartsWith("ZombiePrefab/");
    }

    public void AddFightPerLoad(string path)
    {
        if(!fightPreLoad.Contains(path))
        {
            fightPreLoad.Add(path);
        }
    }

    public bool loadingFightRes { get; private set; }
    public void LoadPerFightRes()
    {
        // Stays true until LoadOnePool has worked through every queued path or ClearPool stops it.
        loadingFightRes = true;
        
        StartCoroutine(LoadOnePool());
    }

    public IEnumerator LoadOnePool()
    {
        foreach (string preLoadPath in fightPreLoad)
        {
            string path = preLoadPath;
            // A path that already has a pool, even an empty one, is not loaded again.
            if (_allObj.ContainsKey(path))
            {
                continue;
            }
            if (string.IsNullOrEmpty(path))
            {
                continue;
            }

            Object mainObj;
            
            if (GameDefine.UseHotUpgrade && CheckIsABs(path))
            {
                // The bundle file and asset name are the lowercased last path segment:
                // "MercenaryPrefab/Tank_A" becomes asset "tank_a" in AssetbundlePath +
                // "tank_a.ab". A path without '/' gives LastIndexOf -1, so the whole path is used.
                path = path.Substring(path.LastIndexOf("/") + 1);
                path = path.ToLower();
                string name = GameDefine.AssetbundlePath + path + ".ab";
                if (FileSyn.FileExists(name))
                {
                    if (manifest == null)
                    {
                        GetManifest();
                    }

                    if (AllAssetBundle.ContainsKey(name))
                    {
                        mainObj = AllAssetBundle[name].LoadAsset(path);
                    }
                    else
                    {
                        // Dependencies go into the cache before the main bundle so its asset
                        // references resolve; each async load waits frame by frame, and a
                        // dependency already cached is not opened again.
                        string[] deps = manifest.GetAllDependencies(path + ".ab");
                        //加载依赖
                        for (int i = 0; i < deps.Length; i++)
                        {
                            string depsName = GameDefine.AssetbundlePath + deps[i].ToLower();
                            if (!AllAssetBundle.ContainsKey(depsName))
                            {
                                AssetBundleCreateRequest abcr = AssetBundle.LoadFromFileAsync(depsName);
                                while(!abcr.isDone)
                                {
                                    yield return null;
                                }
                                AssetBundle ab = abcr.assetBundle;
                                AllAssetBundle[depsName] = ab;
                            }
                        }

                        AssetBundleCreateRequest abcr2 = AssetBundle.LoadFromFileAsync(name);
                        while (!abcr2.isDone)
                        {
                            yield return null;
                        }
                        AssetBundle abMian = abcr2.assetBundle;

                        AllAssetBundle[name] = abMian;
                        mainObj = abMian.LoadAsset(path);
                    }
                }
                else
                {
                    // Uses preLoadPath because path has been cut down to the lowercase bundle name
                    // by this point.
                    ResourceRequest rq = Resources.LoadAsync<GameObject>(preLoadPath);
                    if (rq.asset == null)
                    {
                        // A missing resource is skipped without creating a pool entry, so a later
                        // preload tries it again.
                        continue;
                    }
                    while(!rq.isDone)
                    {
                        yield return null;
                    }
                    mainObj = rq.asset;
                }
            }
            else
            {
                ResourceRequest rq = Resources.LoadAsync<GameObject>(path);
                if (rq.asset == null)
                {
                    continue;
                }
                while (!rq.isDone)
                {
                    yield return null;
                }
                mainObj = rq.asset;
            }

            // The pool key is the original path, also for bundle assets, as the pool requests use it.
            List<MGameObject> pool = new List<MGameObject>();
            _allObj[preLoadPath] = pool;

            MGameObject m = new MGameObject();
            // Each preloaded path gets one inactive instance, and the yield below spreads
            // instantiation over frames.
            GameObject obj = Instantiate(mainObj) as GameObject;
            obj.SetActive(false);
            m.path = preLoadPath;
            m.obj = obj;
            _allObj[preLoadPath].Add(m);
            yield return null;
        }
        
        loadingFightRes = false;
    }

   
	#region 资源管理
	public GameObject CreatGameObjectAtWord(string path, Vector3 posion, Vector3 eulerAngles = default(Vector3))
	{
		// Always a fresh instance with identity rotation that bypasses the pools; the result is
		// null if LoadResource fails.
		return LoadResource(path, posion);
	}
	public GameObject CreatGameObjectAtLocal(string path, Transform parent, Vector3 posion, Vector3 eulerAngles)
	{
		GameObject obj = LoadResource(path, posion);
		// Setting parent keeps the world position, so localPosition and localEulerAngles are set
		// afterwards to make posion relative to parent.
		obj.transform.parent = parent;
		obj.transform.localPosition = posion;
		obj.transform.localEulerAngles = eulerAngles;
		return obj;
	}

	public MGameObject PoolCreateGameObjectLoacl(string path, Transform parent, Vector3 posion, Vector3 eulerAngles)
	{
		// Creating the empty list here lets the instance be returned later, since
		// PoolDeleteGameObject only adds to pools that already exist.
		if (!_allObj.ContainsKey(path))
		{
			List<MGameObject> list = new List<MGameObject>();
			_allObj[path] = list;
		}

		// With an empty pool a new instance is made and handed out without entering the list.
		if (_allObj[path].Count < 1)
		{
			MGameObject _mobj = new MGameObject();
			GameObject _obj = LoadResource(path, posion, true, parent);
			_obj.transform.localEulerAngles = eulerAngles;
			_mobj.path = path;
			_mobj.obj = _obj;
			return _mobj;
		}

		// Takes the last entry, so the most recently returned instance is reused first.
		MGameObject mobj = _allObj[path][_allObj[path].Count - 1];
		// Unity's == treats a destroyed object as null, so an entry whose instance was destroyed
		// while pooled gets a fresh load.
		if (mobj.obj == null)
		{
			mobj.obj = LoadResource(path, posion, true, parent);
		}

		_allObj[path].Remove(mobj);
		mobj.obj.SetActive(true);
		mobj.obj.transform.parent = parent;
		mobj.obj.transform.localPosition = posion;
		mobj.obj.transform.localEulerAngles = eulerAngles;

		// Reactivating does not restart effects, so every child particle system and Animation is
		// played again.
		ParticleSystem[] parServices = mobj.obj.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem parSystem in parServices)
		{
			parSystem.Play();
		}

		Animation[] anis = mobj.obj.GetComponentsInChildren<Animation>();
		foreach (Animation ani in anis)
		{
			ani.enabled = true;
			ani.Play();
		}

		return mobj;
	}

	public MGameObject PoolCreateGameObject(string path)
	{
		if (!_allObj.ContainsKey(path))
		{
			List<MGameObject> list = new List<MGameObject>();
			_allObj[path] = list;
		}

		if (_allObj[path].Count < 1)//说明池子里没有存储这个东西，所以先做一次真实创建
		{
			MGameObject _mobj = new MGameObject();
			GameObject _obj = LoadResource(path, Vector3.zero);
			_mobj.path = path;
			_mobj.obj = _obj;
			return _mobj;
		}

		// A reused instance keeps the position it had when it was returned, because this overload
		// does not move it; only fresh loads start at the origin.
		MGameObject mobj = _allObj[path][_allObj[path].Count - 1];
		if (mobj.obj == null)
		{
			mobj.obj = LoadResource(path, Vector3.zero);
		}

		_allObj[path].Remove(mobj);
		mobj.obj.SetActive(true);

		ParticleSystem[] parServices = mobj.obj.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem parSystem in parServices)
		{
			parSystem.Play();
		}

		Animation[] anis = mobj.obj.GetComponentsInChildren<Animation>();
		foreach (Animation ani in anis)
		{
			ani.enabled = true;
			ani.Play();
		}

		return mobj;
	}

    void LoadMianRes()
    {
    }

    void LoadFightRes()
    {
    }

	public MGameObject PoolCreateGameObject(string path, Vector3 posion)
	{
		if (!_allObj.ContainsKey(path))
		{
			List<MGameObject> list = new List<MGameObject>();
			_allObj[path] = list;
		}

		if (_allObj[path].Count < 1)
		{
			MGameObject _mobj = new MGameObject();
			GameObject _obj = LoadResource(path, posion);
			_mobj.path = path;
			_mobj.obj = _obj;
			return _mobj;
		}

		MGameObject mobj = _allObj[path][_allObj[path].Count - 1];
		if (mobj.obj == null)
		{
			mobj.obj = LoadResource(path, posion);
		}
		_allObj[path].Remove(mobj);
		mobj.obj.SetActive(true);
		// World position is set on reuse too, and the parent stays null as left by the return.
		mobj.obj.transform.position = posion;
		ParticleSystem[] parServices = mobj.obj.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem parSystem in parServices)
		{
			parSystem.Play();
		}

		Animation[] anis = mobj.obj.GetComponentsInChildren<Animation>();
		foreach (Animation ani in anis)
		{
			ani.enabled = true;
			ani.Play();
		}

		return mobj;
	}

	public void PoolDeleteGameObject(MGameObject mobj, float time = 0)
	{
		// A positive delay defers the whole return to PoolDeleteWaite, which calls back with time
		// 0.
		if (time > 0)
		{
			StartCoroutine(PoolDeleteWaite(mobj, time));
			return;
		}
		if (mobj.obj != null)
		{
			mobj.obj.SetActive(false);
			// Detaching means that destroying the former parent no longer destroys the pooled
			// instance.
			mobj.obj.transform.parent = null;
		}
		// If ClearPool removed this path's list, the instance stays inactive and untracked; an
		// entry with a null obj is still pooled and gets reloaded when reused.
		if (_allObj.ContainsKey(mobj.path))
		{
			_allObj[mobj.path].Add(mobj);
		}
		else
		{
		}
	}

	IEnumerator PoolDeleteWaite(MGameObject mobj, float time)
	{
		yield return new WaitForSeconds(time);
		PoolDeleteGameObject(mobj);
	}

	/// <summary>
	/// 清除掉对象，主要是粒子效果，主角换场景的时候清除掉
	/// </summary>
	public void ClearPool()
	{
		// Stopping coroutines first cancels delayed returns and preloads before the pools are
		// destroyed; a stopped preload is over, so its flag clears.
		StopAllCoroutines();
		loadingFightRes = false;
		// Only pooled, inactive instances are destroyed; instances handed out and not yet returned
		// are not tracked here.
		foreach (List<MGameObject> itemList in _allObj.Values)
		{
			foreach (MGameObject itemObj in itemList)
			{
				Destroy(itemObj.obj);
			}
		}
		_allObj.Clear();
	}

	//对象池加载
	private GameObject LoadResource(string path, Vector3 posion, bool isLocal = false, Transform parent = null)
	{
		GameObject obj = null;
		try
		{
			// Any failure, such as Load returning null, is caught and logged with the path, and
			// null is returned.
			obj = Instantiate(Load(path), posion, Quaternion.identity) as GameObject;
			if (isLocal)
			{
				// With isLocal set, posion ends up as the local position under parent.
				obj.transform.parent = parent;
				obj.transform.localPosition = posion;
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString() + "======" + path);
		}
		return obj;
	}
	#endregion

	#region 处理依赖获取
	public string[] GetDependencies(string name)
	{
		if (manifest == null)
		{
			GetManifest();
		}
		// Names are returned as the manifest lists them; Load and LoadOnePool lowercase them and
		// add the AssetbundlePath prefix before opening files.
		string[] deps = manifest.GetAllDependencies(name);//拿到依赖名
		return deps;
	}

	void GetManifest()
	{
		string manifestPath = GameDefine.AssetbundlePath + "AssetBundles";
		// The manifest asset is read from the bundle named "AssetBundles"; unloading with false
		// frees the bundle but keeps the manifest object.
		AssetBundle manifestBundle = AssetBundle.LoadFromFile(manifestPath);
		if (manifestBundle != null)
		{
			manifestBundle.LoadAsset("AssetBundleManifest");
			manifest = (AssetBundleManifest)manifestBundle.LoadAsset("AssetBundleManifest");//manifest文件
			manifestBundle.Unload(false);
		}
	}
	#endregion

	#region 资源获取加载 (提供给编辑器Instantiate加载资源)
	//同步加载方法
	public Object Load(string path)
	{
		Object resObject = null;
		// Synchronous form of LoadOnePool's branches, with the same bundle naming and cache;
		// Resources.Load serves the path when hot upgrade is off, the prefix does not match, or
		// the bundle file is missing.
		if (GameDefine.UseHotUpgrade)
		{
			if (CheckIsABs(path))
			{
				if (manifest == null)
				{
					GetManifest();
				}

				string name = path.Substring(path.LastIndexOf("/") + 1);
				name = name.ToLower();
				string resABPath = GameDefine.AssetbundlePath + name + ".ab";
				if (FileSyn.FileExists(resABPath))
				{
					if (AllAssetBundle.ContainsKey(resABPath))
					{
						resObject = AllAssetBundle[resABPath].LoadAsset(name);
					}
					else
					{
						// Dependencies are loaded and cached before the main bundle so the asset's
						// references resolve.
						string[] deps = manifest.GetAllDependencies(name + ".ab");//拿到依赖名
						//加载依赖
						for (int i = 0; i < deps.Length; i++)
						{
							string depsName = GameDefine.AssetbundlePath + deps[i].ToLower();
							if (!AllAssetBundle.ContainsKey(depsName))
							{
								AssetBundle ab = AssetBundle.LoadFromFile(depsName);
								AllAssetBundle[depsName] = ab;
							}
						}

						AssetBundle abMian = AssetBundle.LoadFromFile(resABPath);
						resObject = abMian.LoadAsset(name);
						AllAssetBundle[resABPath] = abMian;
					}
				}
				else
				{
                    resObject = Resources.Load(path);
				}
			}
			else
			{
                resObject = Resources.Load(path);
			}
		}
		else
		{
            resObject = Resources.Load(path);
		}

		return resObject;
	}
	#endregion

	//异步加载coroutine方法
	IEnumerator LoadAsyncCoroutine(string path, Action<Object> callback)
	{
		// Uses the same bundle naming as Load, but requests dependencies and the main bundle
		// asynchronously without storing them in AllAssetBundle, and passes the result to
		// callback.
		string name = path.Substring(path.LastIndexOf("/") + 1);
		name = name.ToLower();
		string resABPath = GameDefine.AssetbundlePath + name + ".ab";
		if (FileSyn.FileExists(resABPath))
		{
			string[] deps = manifest.GetAllDependencies(name + ".ab");//拿到依赖名
			//加载依赖
			for (int i = 0; i < deps.Length; i++)
			{
				string depsName = GameDefine.AssetbundlePath + deps[i].ToLower();
				AssetBundleCreateRequest abcr = AssetBundle.LoadFromFileAsync(depsName);//异步加载

				abcr.assetBundle.Unload(false);
				yield return abcr;
			}
			//加载主资源
			AssetBundleCreateRequest abcrMain = AssetBundle.LoadFromFileAsync(resABPath);

			abcrMain.assetBundle.Unload(false);
			yield return abcrMain;
			Object resObject = abcrMain.assetBundle.LoadAsset(name);

			callback(resObject);
		}
		else
		{
			callback(Resources.Load(path));
		}
	}
}

/// <summary>
/// Pairs a pooled instance with the path of its pool; PoolDeleteGameObject uses path to return it
/// there.
/// </summary>
public class MGameObject
{
	public string path;
	public GameObject obj;
}
