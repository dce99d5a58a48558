/*
 * Static wrappers over System.IO that check, create and delete files and directories
 * synchronously.
 */
using System.IO;

/// <summary>
/// Synchronous file-system helpers.
/// </summary>
public static class FileSyn
{
	public static bool FileExists(string path)
	{
		return File.Exists(path);
	}

	public static bool DirectoryExists(string path)
	{
		return Directory.Exists(path);
	}

	public static void CreateFile(string path)
	{
		// Missing parent folders are made first, since File.Create throws when its folder is
		// absent.
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir))
		{
			Directory.CreateDirectory(dir);
		}
		// An existing file is truncated to empty; Dispose closes the handle so the file is not
		// left open.
		File.Create(path).Dispose();
	}

	public static void CreateDirectory(string path)
	{
		Directory.CreateDirectory(path);
	}

	public static void DeleteFile(string path)
	{
		File.Delete(path);
	}

	public static void DeleteDirectory(string path)
	{
		// Checked first because Directory.Delete throws on a missing folder; true removes its
		// contents too.
		if (Directory.Exists(path))
		{
			Directory.Delete(path, true);
		}
	}
}
