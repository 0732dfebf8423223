using System;
using System.IO;
using UnityEngine;

// Single-copy check: the first running copy of the game takes an exclusive lock on
// a file in Application.persistentDataPath and holds it while the process lives;
// another copy that uses the same save folder then fails to take it.
public static class AppHelper
{
	private const string lockFileName = "running.lock";

	private static FileStream runningLock;

	public static bool isAlreadyRunning()
	{
		if (runningLock != null) return false;
		string folder = Application.persistentDataPath;
		Directory.CreateDirectory(folder);
		try
		{
			runningLock = new FileStream(Path.Combine(folder, lockFileName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
			return false;
		}
		catch (IOException)
		{
			return true;
		}
	}
}
