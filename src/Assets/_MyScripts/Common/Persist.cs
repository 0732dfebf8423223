using System;
using System.IO;
using System.Text;
using UnityEngine;

// The game's file helper: shipped data files are read from Application.dataPath;
// the game's own files go to Application.persistentDataPath, and a profile's
// files to the subfolder named by _profilenum. Text is read and written as UTF-8.
public static class Persist
{
	public static string _profilenum = "0";

	private static readonly Encoding utf8 = new UTF8Encoding(false);

	public static bool _isExistsFile(string fullPath)
	{
		return File.Exists(fullPath);
	}

	public static string pathForDocumentsFile(string filename)
	{
		return Path.Combine(Application.dataPath, filename);
	}

	public static string pathForDocumentsFilePersistJust(string filename)
	{
		return Path.Combine(Application.persistentDataPath, filename);
	}

	public static string pathForDocumentsFilePersist(string filename)
	{
		return Path.Combine(Application.persistentDataPath, _profilenum, filename);
	}

	public static string readStringFromFile(string filename)
	{
		return File.ReadAllText(pathForDocumentsFile(filename), utf8);
	}

	public static string readStringFromFilePersist(string filename)
	{
		return File.ReadAllText(pathForDocumentsFilePersist(filename), utf8);
	}

	public static string readStringFromFilePersistJust(string filename)
	{
		return File.ReadAllText(pathForDocumentsFilePersistJust(filename), utf8);
	}

	public static void writeStringToFilePersist(string str, string filename)
	{
		writeStringToPath(str, pathForDocumentsFilePersist(filename));
	}

	public static void writeStringToFilePersistJust(string str, string filename)
	{
		writeStringToPath(str, pathForDocumentsFilePersistJust(filename));
	}

	private static void writeStringToPath(string str, string path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, str, utf8);
	}
}
