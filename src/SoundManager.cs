/*
 * Plays main music on the BGM source, a second looping track on BGM2, and named loop sounds on
 * their own objects. It also runs pooled one-shot and timed effects parented under BGM, and a
 * plane sound moved by tweens. InitiData must run first. It finds the three sources, loads
 * SoundConfig, sets _hasInit and applies the saved settings; most play and stop methods return
 * early before that. Clip names and volumes come from SoundConfig. Effect objects go back to
 * allSoundObj after playing, and CheckSound runs every 5 s to destroy any that sit idle over 10 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class SoundManager : MonoBehaviour
{
    private SoundConfig soundConfig;
    private AudioSource BGMAudio;
    private AudioSource BGMAudio2;
    private AudioSource PlaneAudio;

    private bool _hasInit = false;

    private readonly string soundPath = "Sounds/";

    /// <summary>
    /// Both start muted until InitiData copies the saved settings.
    /// </summary>
    private bool soundMute = true;
    private bool musicMute = true;

    private float musicVal;
    private float soundVal;
    private float monsterVal = 1.0f;
    /// <summary>
    /// Zero until PlayBGM runs, so SetMusicVal inside InitiData leaves the main track at volume 0.
    /// </summary>
    private float playingMusicVal = 0.0f;

    /// <summary>
    /// One looping object per name for PlayLoopSound.
    /// </summary>
    private Dictionary<string, GameObject> BG2Sound = new Dictionary<string, GameObject>();

    /// <summary>
    /// Idle pooled effect objects per sound name. An entry is removed while it plays and added back
    /// when it finishes.
    /// </summary>
    Dictionary<string, List<SoundRes>> allSoundObj = new Dictionary<string, List<SoundRes>>();
    /// <summary>
    /// Sound name mapped to how many objects AddSoundPool should pre-create. It is cleared once the
    /// pool is built.
    /// </summary>
    public Dictionary<string, int> soundfight = new Dictionary<string, int>();

    public void InitiData()
    {
        // GameObject.Find needs objects named BGM, BGM2 and Plane in the scene when this runs.
        BGMAudio = GameObject.Find("BGM").GetComponent<AudioSource>();
        BGMAudio2 = GameObject.Find("BGM2").GetComponent<AudioSource>();
        PlaneAudio = GameObject.Find("Plane").GetComponent<AudioSource>();

        soundConfig = Globals.MDataTableManager.GetConfig<SoundConfig>();

        _hasInit = true;

        SetMusicVal();
        SetSoundVal();
        SetMusicMute();
        SetSoundMute();

        // InvokeRepeating finds CheckSound by its string name, so renaming that method stops the
        // cleanup without any error.
        InvokeRepeating("CheckSound", 0.0f, 5.0f); // update per 5 s
    }

    void OnDestory()
    {
        StopAllCoroutines();
    }

    #region Set Func
    /// <summary>
    /// Writes playingMusicVal × musicVal straight to the main track.
    /// </summary>
    public void SetMusicVal()
    {
        musicVal = Mathf.Clamp01(GameDefine.Setting_MusicVol);
        {
            BGMAudio.volume = playingMusicVal * musicVal;
        }
    }

    /// <summary>
    /// When unmuted, volume is clip volume × music setting × monsterVal. For example, 0.8 × 0.5 × 1
    /// = 0.4.
    /// </summary>
    public void SetMusicMute()
    {
        musicMute = GameDefine.Setting_MusicMute;
        if (musicMute)
        {
            BGMAudio.volume = 0.0f;
        }
        else
        {
            BGMAudio.volume = playingMusicVal * musicVal * monsterVal;
        }
    }

    public void SetSoundVal()
    {
        soundVal = Mathf.Clamp01(GameDefine.Setting_SoundVol);
    }

    public void SetSoundMute()
    {
        soundMute = GameDefine.Setting_SoundMute;
    }

    public void SetMonsterVal(float val)
    {
        // Forced to 0 while sound effects are muted. For example, val 0.3 with sound on gives 0.3,
        // which then scales the music through SetMusicMute.
        monsterVal = Mathf.Clamp01((soundMute ? 0.0f : 1.0f) * val);
        SetMusicMute();
    }
    #endregion Set Func

    public void PlayBGM(string name)
    {
        // Reset before the init check, so monsterVal returns to 1 even when nothing plays.
        monsterVal = 1f;

        if (!_hasInit)
            return;
        BGMAudio.clip = Globals.MResourceManager.Load("Sounds/" + soundConfig.GetConfigElementByName(name).Name) as AudioClip;
        // playingMusicVal holds the main track's clip volume, which SetMusicVal and SetMusicMute
        // later apply to the main track.
        playingMusicVal = soundConfig.GetConfigElementByName(name).Volume;
        if (musicMute)
        {
            BGMAudio.volume = 0.0f;
        }
        else
        {
            BGMAudio.volume = playingMusicVal * musicVal;
        }
        BGMAudio.loop = true; //循环播放
        BGMAudio.Play();
    }

    public void StopBGM()
    {
        if (!_hasInit)
            return;
        BGMAudio.Stop();
    }

    /// <summary>
    /// This track follows the sound-effect volume and mute, not the music settings.
    /// </summary>
    public void PlayBGM2(string name)
    {
        if (!_hasInit)
            return;
        BGMAudio2.clip = Globals.MResourceManager.Load("Sounds/" + soundConfig.GetConfigElementByName(name).Name) as AudioClip;
        float clipVal = soundConfig.GetConfigElementByName(name).Volume;
        if (soundMute)
        {
            BGMAudio2.volume = 0.0f;
        }
        else
        {
            BGMAudio2.volume = clipVal * soundVal;
        }
        BGMAudio2.loop = true; //循环播放
        BGMAudio2.Play();
    }

    public void StopBGM2()
    {
        if (!_hasInit)
            return;

        if (BGMAudio2 != null)
            BGMAudio2.Stop();
    }

    public void PlayLoopSound(string name)
    {
        if (!_hasInit)
            return;
        // Any earlier object under this name is destroyed first, so each name has at most one loop
        // playing. These objects are not parented under BGM.
        if (BG2Sound.ContainsKey(name))
            GameObject.DestroyImmediate(BG2Sound[name]);
        GameObject go = new GameObject();
        go.name = name;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Globals.MResourceManager.Load("Sounds/" + soundConfig.GetConfigElementByName(name).Name) as AudioClip;
        float clipVal = soundConfig.GetConfigElementByName(name).Volume;
        if (soundMute)
        {
            source.volume = 0.0f;
        }
        else
        {
            source.volume = clipVal * soundVal;
        }
        source.loop = true; //循环播放
        source.Play();
        BG2Sound[name] = go;
    }

    public void StopLoopSound(string name)
    {
        Debug.Log("StopBGM2");
        if (!_hasInit)
            return;
        if (BG2Sound.ContainsKey(name))
        {
            GameObject.DestroyImmediate(BG2Sound[name]);
            BG2Sound.Remove(name);
        }
    }

    public void PlaySound(string name)
    {
        // The mute check comes first, so muted calls start no coroutine.
        if (soundMute)
            return;

        if (!_hasInit)
            return;
        
        StartCoroutine(PlaySoundEffect(name));
    }

    IEnumerator PlaySoundEffect(string name)
    {
        // Unknown names are logged and dropped. With no idle object, a new one is created under
        // BGM and plays once. Otherwise the first idle object is reactivated (StopSound may have
        // disabled it) and replayed.
        if (!soundConfig._dictSoundObject.ContainsKey(name))
        {
            Debug.Log("did not find sound : " + name);
            yield break;
        }

        if (!allSoundObj.ContainsKey(name) || allSoundObj[name].Count == 0)
        {
            GameObject go = new GameObject();
            go.name = name;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = Globals.MResourceManager.Load(soundPath + soundConfig.GetConfigElementByName(name).Name) as AudioClip;
            source.volume = soundConfig.GetConfigElementByName(name).Volume * soundVal;
            source.loop = false; //once
            source.Play();
            go.transform.parent = BGMAudio.transform; //资源回收
            SoundRes res = new SoundRes();
            res.soundObj = go;
            res.length = source.clip.length;
            // The object joins the pool only after its clip length has passed. Overlapping plays
            // of the same sound therefore each create a new object.
            yield return new WaitForSeconds(res.length);
           
            // startTime marks the return to the pool. CheckSound measures idle time from here.
            res.startTime = Time.time;
            if(!allSoundObj.ContainsKey(name))
            {
                allSoundObj[name] = new List<SoundRes>();
            }
            allSoundObj[name].Add(res);
        }
        else
        {
            SoundRes res = allSoundObj[name][0];
            allSoundObj[name].Remove(res);
            res.soundObj.SetActive(true);
            res.soundObj.GetComponent<AudioSource>().loop = false;
            res.soundObj.GetComponent<AudioSource>().volume = soundConfig.GetConfigElementByName(name).Volume * soundVal;
            res.soundObj.GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(res.length);
          
            res.startTime = Time.time;
            allSoundObj[name].Add(res);
        }

    }
    // house keep
    void CheckSound()
    {
        // Destroys pooled objects idle for over 10 s. Playing objects are not in the lists, so
        // they are untouched. i only advances when an entry is kept, because a removal moves the
        // last entry into slot i.
        foreach (var item in allSoundObj)
        {
            List<SoundRes> temp = item.Value;
            if (temp != null && 0 < temp.Count)
            {
                for (int i = 0; i < temp.Count; )
                {
                    if (Time.time - temp[i].startTime > 10.0f)
                    {
                        Destroy(temp[i].soundObj);
                        ListFastRemoveAt(item.Value, i);
                    }
                    else
                    {
                        ++i;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Constant-time removal that does not keep order. For example, [A,B,C] with index 0 becomes
    /// [C,B]. This changes which entry PlaySoundEffect takes next from slot 0.
    /// </summary>
    void ListFastRemoveAt<T>(List<T> list, int index)
    {
        if (null == list || list.Count <= 0)
        {
            return;
        }
        if (index != list.Count - 1)
        {
            list[index] = list[list.Count - 1];
        }
        list.RemoveAt(list.Count - 1);
    }

    public void SetSoundClipVal(AudioSource source, string soundName)
    {
        // Same volume formula as the effects, plus the mute factor. For example, unmuted, soundVal
        // 0.5 and config volume 0.6 give 0.3.
        source.volume = (soundMute ? 0.0f : 1.0f) * soundVal * soundConfig.GetConfigElementByName(soundName).Volume;
    }

    public void PlaySound(string name, float time)
    {
        if (soundMute)
            return;

        if (!_hasInit)
            return;

        StartCoroutine(PlaySoundEffect(name, time));
    }

    /// <summary>
    /// Only deactivates matching children under BGM. They stay in the pool and are reactivated when
    /// reused.
    /// </summary>
    public void StopSound(string name)
    {

        foreach (Transform trans in BGMAudio.transform)
        {
            if (trans.name == name)
            {
                trans.gameObject.SetActive(false);
            }
        }
    }

    IEnumerator PlaySoundEffect(string name, float time)
    {
        if (!soundConfig._dictSoundObject.ContainsKey(name))
        {
            Debug.Log("did not find sound : " + name);
            yield break;
        }

        if (!allSoundObj.ContainsKey(name) || allSoundObj[name].Count == 0)
        {
            GameObject go = new GameObject();
            go.name = name;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = Globals.MResourceManager.Load(soundPath + soundConfig.GetConfigElementByName(name).Name) as AudioClip;
            source.volume = soundConfig.GetConfigElementByName(name).Volume * soundVal;
            // Looping means a clip shorter than time repeats until the Stop below.
            source.loop = true; //循环播放
            source.Play();
            go.transform.parent = BGMAudio.transform; //资源回收
            SoundRes res = new SoundRes();
            res.soundObj = go;
            res.length = source.clip.length;
            // Stops after time seconds whatever the clip length, then returns the object to the
            // pool.
            yield return new WaitForSeconds(time);
            source.Stop();
            res.startTime = Time.time;
            if (!allSoundObj.ContainsKey(name))
            {
                allSoundObj[name] = new List<SoundRes>();
            }
            allSoundObj[name].Add(res);
        }
        else
        {
            SoundRes res = allSoundObj[name][0];
            allSoundObj[name].Remove(res);
            res.soundObj.SetActive(true);
            AudioSource source = res.soundObj.GetComponent<AudioSource>();
            source.volume = soundConfig.GetConfigElementByName(name).Volume * soundVal;
            source.Play();
            yield return new WaitForSeconds(time);
            source.Stop();
            res.startTime = Time.time;
            allSoundObj[name].Add(res);           
        }

    }

    public void StopAllSound()
    {
        foreach (Transform trans in BGMAudio.transform)
        {
            // Every child of BGM must have an AudioSource, since each one is fetched and stopped.
            trans.GetComponent<AudioSource>().Stop();
        }
    }

    public void CreatSoundPool()
    {
        StartCoroutine(AddSoundPool());
    }

    /// <summary>
    /// For each soundfight entry, creates that many silent objects with clips loaded from "Sounds/"
    /// plus the key itself, not the config Name. Each object is parented under BGM and pooled.
    /// </summary>
    IEnumerator AddSoundPool()
    {
        string name = string.Empty;
        foreach (var item in soundfight)
        {
            for (int i = 0; i < item.Value; i++)
            {
                GameObject go = new GameObject();
                name = item.Key;
                go.name = name;
                AudioSource source = go.AddComponent<AudioSource>();
                ResourceRequest rrq = Resources.LoadAsync<AudioClip>("Sounds/" + name);
                if(null==rrq.asset)
                {
                    continue;
                }
                while (!rrq.isDone)
                {
                    // Yields a frame at a time until the async load finishes, so pool creation is
                    // spread over frames.
                    yield return null;
                }
                source.clip = rrq.asset as AudioClip;

                // Pre-created objects start silent. PlaySoundEffect sets the real volume when it
                // reuses them.
                source.volume = 0.0f;
                go.transform.parent = BGMAudio.transform; //资源回收
                SoundRes res = new SoundRes();
                res.soundObj = go;
                res.length = source.clip.length;
                // Stamped at creation, so CheckSound removes pre-created objects left unused for
                // more than 10 s.
                res.startTime = Time.time;
                if (!allSoundObj.ContainsKey(name))
                {
                    allSoundObj[name] = new List<SoundRes>();
                }
                allSoundObj[name].Add(res);
            }
        }
        soundfight.Clear();
    }

    /// <returns>声音完成时间</returns>
    public float PlaneSoundIn(string name)
    {
        // Places the plane source at local y 100, plays the clip unless sounds are muted, and
        // moves it down to 7.5 over 2 s. The returned 2 lets the caller wait for the move.
        float _tweenTime = 2.0f;
        PlaneAudio.transform.localPosition = new Vector3(0, 100.0f, 0);
        PlaneAudio.clip = Globals.MResourceManager.Load(soundPath + name) as AudioClip;
        if(!soundMute)
        {
            PlaneAudio.volume = soundVal;
            PlaneAudio.Play();
        }
        Tweener tw = PlaneAudio.transform.DOLocalMoveY(7.5f, _tweenTime, false);
        Globals.MUIManager.AddTweener(tw);
        tw.Play();

        return _tweenTime;
    }

    public void PlaneMute()
    {
        PlaneAudio.Stop();
    }

    /// <returns>声音完成时间</returns>
    public float PlaneSoundOut()
    {
        // Moves the plane source back up to y 100 over 3 s. It does not stop the clip; PlaneMute
        // does that.
        float _tweenTime = 3.0f;
        Tweener tw = PlaneAudio.transform.DOLocalMoveY(100.0f, _tweenTime, false);
        Globals.MUIManager.AddTweener(tw);
        tw.Play();

        return _tweenTime;
    }

    public float PlaneSoundCome()
    {
        // Moves to y 0 over 3 s. PlaneSoundBack returns it to 7.5.
        float _tweenTime = 3.0f;
        Tweener tw = PlaneAudio.transform.DOLocalMoveY(0.0f, _tweenTime, false);
        Globals.MUIManager.AddTweener(tw);
        tw.Play();

        return _tweenTime;
    }

    public float PlaneSoundBack()
    {
        float _tweenTime = 3.0f;
        Tweener tw = PlaneAudio.transform.DOLocalMoveY(7.5f, _tweenTime, false);
        Globals.MUIManager.AddTweener(tw);
        tw.Play();

        return _tweenTime;
    }
}
/// <summary>
/// Pool entry: the effect object, its clip length, and when it last went back to the pool.
/// </summary>
class SoundRes
{
    public GameObject soundObj;
    public float startTime = 0.0f;
    public float length = 0.0f;
}
