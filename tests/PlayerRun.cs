using System;
using System.Diagnostics;
using System.IO;

// Runs the start program (player/) as the user would, with typed commands on standard input.
public static class PlayerRun
{
	public static string NewSave()
	{
		string dir = Path.Combine(Path.GetTempPath(), "ozcards-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static Process Start(string save, string options = "")
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\" --save \"" + save + "\" " + options)
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		return Process.Start(info);
	}

	/// <summary>Runs the commands to the end of input; returns what the player printed and its exit code.</summary>
	public static (string Out, string Err, int Code) Run(string save, string commands, string options = "")
	{
		using Process p = Start(save, options);
		// Stderr is drained in the background while stdout is read below, so a full error pipe
		// cannot stall the player and this read.
		var err = p.StandardError.ReadToEndAsync();
		// Commands go as lines ending in "\n" only.
		p.StandardInput.Write(commands.Replace("\r", ""));
		// Closing input marks the end of the commands.
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return (output, err.Result, p.ExitCode);
	}
}
