/*
 * Unity component that fronts a SystemConfig store. InitDataTable initializes the store and caches
 * the general parameter table, and GetConfig and GetEventConfig fetch tables from the store.
 * LoadAllConfig steps through the config list across frames and reads cached parameters at once.
 * InitDataTable must run before LoadAllConfig or any GetFuncPara call, because configData is set
 * only there.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

public class DataTableManager : MonoBehaviour
{
    /// <summary>
    /// 游戏语言
    /// </summary>
    public enum GameLanguage
    {
        LANGUAGE_CN,   //中文
        LANGUAGE_EN,   //英文
        LANGUAGE_JP,
        LANGUAGE_OTHER,
    }

    public GameLanguage MCurrentLanguage;
    /// <summary>
    /// Cached ConfigConfig used by every GetFuncPara overload and by GetFuncParaString. It is null
    /// until InitDataTable runs.
    /// </summary>
    ConfigConfig configData;
    /// <summary>
    /// 系统数据表
    /// </summary>
    private SystemConfig _mSystemConfig = new SystemConfig();

    public void InitDataTable()
    {
        //系统数据表
        _mSystemConfig.Initialize();
        // Runs after Initialize so that the store can return the parameter table.
        configData = GetConfig<ConfigConfig>();
    }

    private void Dispose()
    {
        _mSystemConfig.Dispose();
    }

    public T GetConfig<T>() where T : ConfigBase
    {
        if (_mSystemConfig == null)
        {
            // default(T) is null for these reference types.
            return default(T);
        }
        return _mSystemConfig.GetConfig<T>();
    }

    public EvtConfig GetEventConfig(string configName)
    {
        // Event tables are fetched by a name under "Event/" rather than by type.
        return _mSystemConfig.GetConfig("Event/" + configName);
    }

    /// <summary>
    /// 加载并保存所有config
    /// </summary>
    public void LoadAllConfig()
    {
        // The coroutine gets only through its first step before LoadConfigParams runs. The
        // parameters read there therefore come from configData, not from anything the coroutine
        // requests.
        StartCoroutine( LoadConfig());
        LoadConfigParams();
    }

    private IEnumerator LoadConfig()
    {
        // Walks every ConfigMissions value below MaxNum, requests some tables through GetConfig,
        // and yields after each value, so the loop takes one frame per value. The byte counter
        // works while MaxNum stays below 256.
        for (byte i = 0; i < (byte)ConfigManager.ConfigMissions.MaxNum; i++)
        {
            switch (i)
            {
                case (byte)ConfigManager.ConfigMissions.AchievementGroup:
                    break;
                case (byte)ConfigManager.ConfigMissions.ArmedHelicopter:
                    break;
                case (byte)ConfigManager.ConfigMissions.CashTrade:
                    GetConfig<NormalStageConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.Collection:
                    break;
                case (byte)ConfigManager.ConfigMissions.Config:
                    GetConfig<GamblingConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.Disscount:
                    GetConfig<CollectionConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.Emotion:
                    break;
                case (byte)ConfigManager.ConfigMissions.EventLocation:
                    GetConfig<MercenaryEffectConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.EventsInfo:
                    GetConfig<WeaponEffectConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.Guidance:
                    GetConfig<ItemConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.InitValue:
                    GetConfig<EventsInfoConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.ItemRecord:
                    GetConfig<WeaponConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.Item:
                    GetConfig<MercenaryConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.MapArea:
                    GetConfig<MonsterEffectConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.MapPath:
                    GetConfig<MainAreaConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.Mercenary:
                    GetConfig<PeopleTalkingConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.MercenaryEffect:
                    GetConfig<MapAreaConfig>();
                    break;
                case (byte)ConfigManager.ConfigMissions.MonsterEffect:
                    GetConfig<PopulationConfig>();
                    break;
            }
            yield return null ;
        }
    }

    public float GetFuncPara(int id)
    {
        float value = 1;
        // TryParse overwrites value, so a failed parse returns 0 rather than 1. An absent id reads
        // as "0.01" and returns 0.01f.
        float.TryParse(configData.ValueData(id), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
        return value;
    }
    public int GetFuncParaInt(int id)
    {
        // Truncates toward zero: 2.9 gives 2, and an absent id (0.01) gives 0.
        return (int)GetFuncPara(id);
    }
    public float GetFuncPara(uint id)
    {
        // The uint overloads cast to int, so ids above int.MaxValue wrap to negative ids.
        return GetFuncPara((int)id);
    }
    public int GetFuncParaInt(uint id)
    {
        return GetFuncParaInt((int)id);
    }

    public string GetFuncParaString(int id)
    {
        // Returns the raw string, or "0.01" when the id is missing.
        return configData.ValueData(id);
    }
    /// <summary>
    /// 加载配置参数
    /// </summary>
    private void LoadConfigParams()
    {
        // Id 115 supplies timeUnit. With no entry for that id, timeUnit becomes 0.01.
        timeUnit = GetFuncPara(115);// 一分钟是这么多秒
    }
    /// <summary>
    /// 一分钟
    /// </summary>
    public float timeUnit { get; private set; }
}
