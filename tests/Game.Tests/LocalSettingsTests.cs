/*
 * Checks that GameDefine's settings round-trip through Setting.txt under persistentDataPath: a
 * first read creates the file, and a written volume survives a later read.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LocalSettingsTests
{
	[Fact]
	public void ReadConfigFile_CreatesSettingsAndReadsBackWhatWasWritten()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
		Application.persistentDataPath = dir;

		GameDefine.ReadConfigFile();
		Assert.True(File.Exists(Path.Combine(dir, "Setting.txt")));

		GameDefine.Setting_MusicVol = 0.25f;
		GameDefine.WriteConfigFile();
		GameDefine.Setting_MusicVol = 1f;
		GameDefine.ReadConfigFile();
		Assert.Equal(0.25f, GameDefine.Setting_MusicVol);
	}
}
