/*
 * Loads XML config assets through the resource manager and caches one ConfigBase instance per
 * type. GetConfig<T> creates and loads a config on the first request and returns the cached
 * instance afterwards. AddConfig<T> builds the instance, stores it under the type's short name and
 * calls its Load with the root element parsed by LoadConfig. Of the SystemModule lifecycle
 * methods, only Initialize does anything: it returns true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using Mono.Xml;

public class SystemConfig : SystemModule
{
    public  SystemConfig()
    {
	}

	public override bool Initialize()
	{
		return true;
	}

	public override void Dispose()
	{
	}

	public override void Start(object startInfo)
	{
	}

	public override void Update()
	{
	}

	public override void OnGUI()
	{
	}

    /// <summary>
    /// The asset name is the config class name, so a class named XConfig is read from
    /// "Config/XConfig". Returns null when the first Load fails; the failed instance stays cached,
    /// so a later call returns it without loading again.
    /// </summary>
    public T GetConfig<T>() where T : ConfigBase
    {
		Type configType = typeof(T);
        if (!_configs.ContainsKey(configType.Name))
        {
            if (!AddConfig<T>(configType.Name))
            {
                return null;
            }
        }
        return (T)_configs[configType.Name];
	}

    /// <summary>
    /// Removes any cached entry keyed by the EvtConfig type's full name, loads configName through
    /// AddConfig on every call, and returns the entry under that key.
    /// </summary>
    public EvtConfig GetConfig(string configName)
    {
        _configs[typeof(EvtConfig).ToString()] = null;
        _configs.Remove(typeof(EvtConfig).ToString());
        AddConfig<EvtConfig>(configName);
        return (EvtConfig)_configs[typeof(EvtConfig).ToString()];
    }

	/// <summary>
	/// Returns false without loading when the type is already cached. The instance is stored before
	/// Load runs, so it stays cached even when Load returns false or LoadConfig throws.
	/// </summary>
	protected bool AddConfig<T>(string assetFile) where T : ConfigBase
	{
		Type configType = typeof(T);
		if (_configs.ContainsKey(configType.Name))
		{
			return false;
		}
        _configs[configType.Name] = Activator.CreateInstance<T>();
		return _configs[configType.Name].Load(LoadConfig(assetFile));
	}

    /// <summary>
    /// Encodes the string as UTF-8 bytes.
    /// </summary>
    public static byte[] StringToUTF8ByteArray(String pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();

        byte[] byteArray = encoding.GetBytes(pXmlString);

        return byteArray;
    }

    /// <summary>
    /// Reads the text asset at "Config/" plus assetFile, parses it with SecurityParser and returns
    /// the root element. Any failure is logged with the file name and stack trace, then thrown
    /// again.
    /// </summary>
    protected SecurityElement LoadConfig(string assetFile)
    {
		try
		{
            SecurityParser loader = new SecurityParser();

            TextAsset _XmlAsset = null;
            if (GameDefine.Setting_IsDesinger)
            {
            }
            else
            {
                UnityEngine.Object _Object;

                _Object = Globals.MResourceManager.Load(CONFIGPATH + "/" + assetFile);

                _XmlAsset = _Object as TextAsset;

                loader.LoadXml(_XmlAsset.text);
            }
			return loader.ToXml();
		}
		catch (System.Exception ex)
		{
			UnityEngine.Debug.LogError("Load " + assetFile + " error:" + ex.Message+" "+ex.StackTrace);
			throw ex;
		}
    }

    /// <summary>
    /// Returns the raw text of the same "Config/" asset without parsing it, and logs and rethrows
    /// any failure.
    /// </summary>
    protected string LoadConfigMetro(string assetFile)
    {
        try
        {
            TextAsset _XmlAsset = null;

            UnityEngine.Object _Object;

            _Object = Globals.MResourceManager.Load(CONFIGPATH + "/" + assetFile);

            _XmlAsset = _Object as TextAsset;

            return _XmlAsset.text;
            
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("Load" + assetFile + "error:" + ex.Message + string.Empty + ex.StackTrace);
            throw ex;
        }
    }
    
    private readonly string	CONFIGPATH	= "Config";
    /// <summary>
    /// Cache of loaded configs keyed by the config type's short name, filled by AddConfig.
    /// </summary>
    protected Dictionary<string, ConfigBase> _configs = new Dictionary<string, ConfigBase>();
}
