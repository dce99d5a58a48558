using UnityEngine;

/// <summary>
/// Device paths.
/// </summary>
public static class DeviceInfo
{
	public static string PersistentDataPath
	{
		get
		{
			return Application.persistentDataPath;
		}
	}
}
