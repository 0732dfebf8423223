/*
 * Runs the player process with scripted standard input through PlayerRun, then checks the printed
 * screens, Application.Quit, the exit code, standard error and the files in the save folder.
 */
using System.IO;
using Xunit;

// The launch: loader, splash, bundles and loading screens into the game scene.
public class LaunchTests
{
	[Fact]
	public void LaunchReachesTheGameSceneWithProfilesAndDataRead()
	{
		string save = PlayerRun.NewSave();
		var r = PlayerRun.Run(save, "wait 5\nscreen\nwait 25\nscreen\nobjects _bus\n");
		Assert.Contains("Загрузка", r.Out);
		Assert.Contains("_bus", r.Out);
		Assert.DoesNotContain("Начало игры", r.Out.Substring(r.Out.LastIndexOf("Загрузка")));
		Assert.Equal("0", File.ReadAllText(Path.Combine(save, "cprofile.dat")));
		// A fresh save has five profile slots, so the file holds four newlines.
		Assert.Equal(5, File.ReadAllText(Path.Combine(save, "profiles.dat")).Split('\n').Length);
		Assert.DoesNotContain("Exception", r.Err);
	}

	[Fact]
	public void SecondCopyOnTheSameSaveFolderIsRefused()
	{
		string save = PlayerRun.NewSave();
		using var first = PlayerRun.Start(save);
		first.StandardInput.WriteLine("wait 1");
		first.StandardInput.Flush();
		// Gives the first copy time to start and claim the save folder before the second launches.
		System.Threading.Thread.Sleep(3000);
		var second = PlayerRun.Run(save, "wait 1\nscreen\nclick 640 450\n");
		// Closing its input lets the first copy run to the end of its commands and exit.
		first.StandardInput.Close();
		first.WaitForExit();
		Assert.Contains("Другая копия игры\\nуже запущена!", second.Out);
		Assert.Contains("Application.Quit", second.Out);
		Assert.Equal(0, second.Code);
	}

	[Fact]
	public void DesktopBelow1024x768IsRefused()
	{
		var r = PlayerRun.Run(PlayerRun.NewSave(), "wait 1\nscreen\nclick 400 350\n", "--screen 800x600");
		Assert.Contains("Минимальное разрешение 1024x768", r.Out);
		Assert.Contains("Application.Quit", r.Out);
	}

	[Fact]
	public void CorruptConfigIsNoticedAndReplacedByDefaults()
	{
		string save = PlayerRun.NewSave();
		File.WriteAllText(Path.Combine(save, "config.ut"), "1|loud");
		var r = PlayerRun.Run(save, "wait 1\nscreen\nclick 640 450\nwait 25\nobjects _bus\n");
		Assert.Contains("Файл настроек поврежден", r.Out);
		Assert.Contains("_bus", r.Out);
		// The corrupt file is deleted, not rewritten.
		Assert.False(File.Exists(Path.Combine(save, "config.ut")));
		Assert.DoesNotContain("Exception", r.Err);
	}
}
