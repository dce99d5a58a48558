/*
 * Plain serializable settings record that `JsonUtility` writes to and reads from the settings
 * file; the initial values here stand wherever the file lacks a field.
 */
using System;

[Serializable]
public class LocalData
{
	public bool IsDesinger;

	/// <summary>
	/// Default length is 4; a saved file can replace it with an array of another length.
	/// </summary>
	public int[] Version = new int[4];

	public bool UseGuidance = true;

	public int LastLogin;

	public float MusicVol = 1f;

	public float SoundVol = 0.5f;

	public bool MusicMute;

	public bool SoundMute;

	public float SpeedUp = 1f;

	public bool KeepBright = true;

	public bool TrainedPush = true;

	public bool ExploredPush = true;

	public bool HealedPush = true;

	public bool ZombiesPush = true;

	public bool OilExploitedPush = true;

	public bool RefugeUpdatedPush = true;

	public bool Agreement;

	public int[] NoticeIDs = new int[4];

	public LocalData()
	{
	}
}
