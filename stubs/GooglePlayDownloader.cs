// Stand-in for the Google Play expansion-file downloader plug-in. It plays the phone: the
// expansion folder is persistentDataPath/obb, and FetchOBB logs "FetchOBB" and, as a finished
// download would, writes a blank placeholder main expansion file there (no download can be had).
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return true; }

	public static string GetExpansionFilePath() { return Path.Combine(Application.persistentDataPath, "obb"); }

	/// <summary>The first main.*.obb in path, or null.</summary>
	public static string GetMainOBBPath(string path)
	{
		if (!Directory.Exists(path)) return null;
		return Directory.GetFiles(path, "main.*.obb").OrderBy(f => f).FirstOrDefault();
	}

	public static void FetchOBB()
	{
		Debug.Log("FetchOBB");
		string folder = GetExpansionFilePath();
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, "main.1.obb"), new byte[0]);
	}
}
