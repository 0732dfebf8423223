using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// Options, profiles, the comics, the library, the global map, the credits and leaving, started from the
// main menu (c_GuiCommonController Base) on the default 1280x800 screen.
// Click points are the centres of the code's rects: a 146x73 button at (x, y) is clicked at (x+73, y+36).
public class MenuTests
{
	// Main menu: the group at (W/2-73, H/2-200) = (567, 200), buttons 83 apart.
	const string Start = "wait 10\n";
	/// <summary>
	/// Buttons are 83 apart, so Play is 200+36 = 236 and Profiles is 283+36 = 319.
	/// </summary>
	const string Play = "click 640 236\n", Profiles = "click 640 319\n", Library = "click 640 402\n", Options = "click 640 485\n", Exit = "click 640 568\n";
	// Messages: a 436-wide group at W/2-218 = 422; a window's Briefing "Далее" at (W/2-325+250, H/2-212+369).
	const string BriefingNext = "click 638 593\n";
	// Each check prints the screen, then "_bus (0, 0, 0)" to end that screen in the output.
	const string Show = "screen\nobjects _bus\n";

	static string[] Screens(string output)
	{
		// A new screen starts at each "_bus " line, so s[i] is the output before the (i+1)-th
		// Show. Empty output still gives one empty screen.
		return output.Split('\n').Aggregate(new[] { "" }, (s, line) => line.StartsWith("_bus ") ? s.Append("").ToArray()
			: s.Take(s.Length - 1).Append(s[s.Length - 1] + line + "\n").ToArray());
	}

	/// <summary>A control line as the player's `screen` prints it.</summary>
	static string Control(string kind, int x, int y, int w, int h, string text, string style)
	{
		// Invariant culture keeps numbers free of locale separators. Text is quoted only when
		// non-empty, and the style is always shown.
		return string.Format(CultureInfo.InvariantCulture, "{0,-12} {1,5:0} {2,5:0} {3,5:0} {4,5:0}  {5}{6}", kind, x, y, w, h,
			text.Length > 0 ? "\"" + text + "\"" : "", " [" + style + "]");
	}

	/// <summary>A save folder whose profile slots hold these names, the first one loaded; each named
	/// profile at the given level with the given stars per mission.</summary>
	static string Save(int level, string stars, params string[] names)
	{
		string save = PlayerRun.NewSave();
		// Unused slots hold "ccccccc", the same marker the game leaves in a deleted slot. More
		// than five names makes Repeat throw on a negative count.
		string[] all = names.Concat(Enumerable.Repeat("ccccccc", 5 - names.Length)).ToArray();
		File.WriteAllText(Path.Combine(save, "profiles.dat"), string.Join("\n", all));
		File.WriteAllText(Path.Combine(save, "cprofile.dat"), "0");
		// Stars are padded with "0" or cut to 31 entries, one per mission from 0 to 30.
		string[] progress = stars.Split(',').Concat(Enumerable.Repeat("0", 31)).Take(31).ToArray();
		for (int i = 0; i < names.Length; i++)
		{
			// A profile's files live in a folder named by its slot index.
			string dir = Path.Combine(save, i.ToString());
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "sl.ini"), CommonUtils.base64encode(Global._cryptLevel(level + 1).ToString()));
			File.WriteAllText(Path.Combine(dir, "astra.dat"), CommonUtils.base64encode(string.Join(",", progress)));
			File.WriteAllText(Path.Combine(dir, "hlp.dat"), "1|1|1|1|1|1|1");
		}
		return save;
	}

	[Fact]
	public void OptionsAreSavedToConfigAndReadAtTheNextLaunch()
	{
		string save = PlayerRun.NewSave();
		// Options group (422, 214): music slider row y 297-320, sound 347-370, x 184..340 from the group = 0..100 %;
		// the cursor check (642, 454), the fullscreen check (642, 394). Leaving fullscreen makes the window 1024x768,
		// where "Принять" is at (294+145, 198+298).
		var r = PlayerRun.Run(save, Start + Options + "hold 684 308 0.2\nhold 645 358 0.2\nclick 669 480\nclick 669 420\n" + Show + "click 512 532\nwait 1\n" + Show);
		string[] s = Screens(r.Out);
		Assert.Contains("\"НАСТРОЙКИ\"", s[0]);
		Assert.Contains("\"Играть\"", s[1]);
		Assert.Equal("0|50|25|0", File.ReadAllText(Path.Combine(save, "config.ut")));
		Assert.DoesNotContain("Exception", r.Err);

		// The next launch opens in the 1024x768 window, so Options is at (512, 184+3*83+36) =
		// (512, 469).
		var next = PlayerRun.Run(save, Start + "click 512 469\nwait 1\n" + Show);
		string options = Screens(next.Out)[0];
		// 1024x768 window: the group at (294, 198); the sliders at 294 + 156*v/100 + 184 - 9.
		Assert.Contains(Control("Box", 547, 281, 19, 23, "", "new_optionscreen_slide_slider"), options);
		Assert.Contains(Control("Box", 508, 331, 19, 23, "", "new_optionscreen_slide_slider"), options);
		Assert.DoesNotContain("new_optionscreen_checkbox_check", options);
		Assert.DoesNotContain("_gameCursor", options);
		Assert.DoesNotContain("Exception", next.Err);
	}

	[Fact]
	public void ProfilesAreListedSelectedRenamedAndDeleted()
	{
		string save = Save(3, "3", "Элли", "Тотошка");
		// ProfileList group (422, 165): rows at (482, 232 + 34i); "Изменить" (485, 445), "Удалить" (651, 445),
		// "Выбрать" (485, 525). Rename message: OK at (567, 442). DeleteProfileAsk: "Да" at (482, 414).
		var r = PlayerRun.Run(save, Start + Show
			+ Profiles + "wait 1\n" + Show
			+ "click 637 283\nclick 558 561\nwait 2\n" + Show
			+ Profiles + "click 637 283\nclick 558 481\nwait 1\ntype Смит!\nclick 640 478\nwait 1\n"
			+ "click 637 249\nclick 724 481\nwait 1\n" + Show + "click 555 450\nwait 2\n" + Show);
		string[] s = Screens(r.Out);
		Assert.Contains("\"ИГРОК: Элли\"", s[0]);
		Assert.Contains("\"Тотошка\"", s[1]);
		Assert.Contains("\"НОВЫЙ ИГРОК\"", s[1]);
		Assert.Contains("\"ИГРОК: Тотошка\"", s[2]);
		Assert.Equal("1", File.ReadAllText(Path.Combine(save, "cprofile.dat")));
		Assert.Contains("\"УДАЛИТЬ ИГРОКА?\"", s[3]);
		// Deleting slot 0 empties it in place. Later slots don't move, and only slot 0's files are
		// removed.
		Assert.Equal("ccccccc\nТотошкаСми\nccccccc\nccccccc\nccccccc", File.ReadAllText(Path.Combine(save, "profiles.dat")));
		Assert.False(File.Exists(Path.Combine(save, "0", "sl.ini")));
		Assert.True(File.Exists(Path.Combine(save, "1", "sl.ini")));
		Assert.DoesNotContain("Exception", r.Err);
	}

	[Fact]
	public void NewProfileNameFollowsTheRules()
	{
		string save = Save(3, "3", "Элли");
		// Row 1 is empty: "Создать" (485, 525) opens ProfileCreate (OK at 567, 442; TellExistingProfileAbout OK at 567, 414).
		var r = PlayerRun.Run(save, Start + Profiles + "click 637 283\nclick 558 561\nwait 1\n" + Show
			+ "type Элли\nclick 640 478\nwait 1\n" + Show
			+ "click 640 450\nwait 1\ntype @Гудвин Великий!\nwait 1\n" + Show + "click 640 478\nwait 1\n");
		string[] s = Screens(r.Out);
		// OK stays disabled while the name field is empty.
		Assert.Contains(Control("Box", 567, 442, 146, 73, "", "mobile_realbattle_menu_btn_disabled"), s[0]);
		Assert.Contains("\"Внимание!\"", s[1]);
		// '@', spaces and '!' are dropped, and the name is cut at 10 characters.
		Assert.Contains(Control("TextField", 422, 377, 436, 40, "ЭллиГудвин", "font_arial_24_bold_center"), s[2]);
		Assert.Equal("Элли\nЭллиГудвин\nccccccc\nccccccc\nccccccc", File.ReadAllText(Path.Combine(save, "profiles.dat")));
		Assert.DoesNotContain("Exception", r.Err);
	}

	[Fact]
	public void NewProfileAtLevelZeroSeesTheComicsThenTheMapWithTheFirstBriefing()
	{
		string save = PlayerRun.NewSave();
		// With no named profile "Играть" asks for a name; at level 0 it then shows Comics1 ("Далее" at W-166, H-93).
		var r = PlayerRun.Run(save, Start + Play + "wait 1\ntype Дороти\nclick 640 478\nwait 2\n"
			+ Play + "wait 1\n" + Show + "click 1187 743\nwait 1\n" + Show + "click 1187 743\nwait 1\n" + Show);
		string[] s = Screens(r.Out);
		Assert.Contains("[tutorial_comics_1]", s[0]);
		Assert.Contains("[tutorial_comics_2]", s[1]);
		Assert.Contains("[new_briefscreen_background]", s[2]);
		Assert.Contains("\"Король гномов послал деревянную армию на страну Оз!\"", s[2]);
		// Behind the briefing the map, centred on mission 0 at (180, 930) and kept on the screen: offset (0, -280).
		Assert.Contains(Control("Button", 150, 620, 60, 60, "", "mobile_realbattle_menu_btn") + " (disabled)", s[2]);
		Assert.Contains(Control("Box", 373, 620, 60, 60, "", "mobile_realbattle_menu_btn_disabled") + " (disabled)", s[2]);
		Assert.StartsWith("Дороти\n", File.ReadAllText(Path.Combine(save, "profiles.dat")));
		Assert.DoesNotContain("Exception", r.Err);
	}

	[Fact]
	public void LibraryShowsTabsCardDetailsAndScrolls()
	{
		// Library group (212, 153): tabs at (255 + 155i, 173), cards at (276 + 111i, 268 + 111j) in a list
		// scrolled by the down arrow at (733, 534); the details' name at (764, 273); "Закрыть" at (567, 593).
		var r = PlayerRun.Run(Save(3, "3", "Элли"), Start + Library + "wait 1\n" + Show
			+ "click 440 322\nwait 1\n" + Show + "hold 744 545 1\n" + Show
			+ "click 485 203\nwait 1\n" + Show + "click 640 629\nwait 1\n" + Show);
		string[] s = Screens(r.Out);
		Assert.Contains("\"ЭНЦИКЛОПЕДИЯ\"", s[0]);
		Assert.Contains(Control("Label", 764, 273, 245, 30, "Фонтан Маны", "font_arial_16_bold_center"), s[0]);
		Assert.Contains(Control("Label", 764, 273, 245, 30, "Сторожка Жевунов", "font_arial_16_bold_center"), s[1]);
		Assert.Contains(Control("Button", 276, 268, 107, 107, "", "emptystyle"), s[1]);
		// Holding the down arrow for 1 s moved the cards up 45 px, from 268 to 223.
		Assert.Contains(Control("Button", 276, 223, 107, 107, "", "emptystyle"), s[2]);
		Assert.Contains(Control("Button", 410, 173, 150, 60, "", "new_libraryscreen_btn_slot_active"), s[3]);
		Assert.Contains(Control("Label", 764, 273, 245, 30, "Деревянный солдат", "font_arial_16_bold_center"), s[3]);
		Assert.Contains("\"Играть\"", s[4]);
		Assert.DoesNotContain("ЭНЦИКЛОПЕДИЯ", s[4]);
		Assert.DoesNotContain("Exception", r.Err);
	}

	[Fact]
	public void GlobalMapOpensMissionsUpToTheLevelWithStarsAndLoadsTheChosenBattle()
	{
		// Level 2, stars 3 and 2 on missions 0 and 1. The map (1920x1080) is centred on mission 2 at (626, 930)
		// and kept on the screen: offset (0, -280); a point is a 60x60 button around it, its stars below it.
		var r = PlayerRun.Run(Save(2, "3,2", "Элли"), Start + Play + "wait 1\n" + Show
			+ "click 1202 41\nwait 1\n" + Show + Play + "wait 1\nclick 626 650\nwait 1\n" + Show
			+ BriefingNext + "wait 1\n" + Show + BriefingNext + "wait 8\nobjects common_battlefield\n");
		string[] s = Screens(r.Out);
		Assert.Contains(Control("Button", 596, 620, 60, 60, "", "mobile_realbattle_menu_btn"), s[0]);
		Assert.Contains(Control("Label", 596, 636, 60, 30, "3", "font_arial_24_bold_center"), s[0]);
		Assert.Contains(Control("Box", 819, 620, 60, 60, "", "mobile_realbattle_menu_btn_disabled"), s[0]);
		// A star box is centred under its point: 180-109/2 ≈ 126 and 403-73/2 ≈ 367. Its y is the
		// button's bottom, 620+60 = 680.
		Assert.Contains(Control("Box", 126, 680, 109, 35, "", "new_starsscreen_star_3"), s[0]);
		Assert.Contains(Control("Box", 367, 680, 73, 35, "", "new_starsscreen_star_2"), s[0]);
		Assert.DoesNotContain("new_starsscreen_star_1", s[0]);
		Assert.Contains("\"ИГРОК: Элли\"", s[1]);
		Assert.Contains("\"Появились деревянные капралы.\"", s[2]);
		Assert.Contains("\"Стена задержит их у башен.\"", s[3]);
		Assert.Contains("common_battlefield (", s[4]);
		Assert.DoesNotContain("Exception", r.Err);

		// Level 5: the map is centred on mission 5 and kept on the screen, offset (-640, -280), mission 0 off it;
		// dragged 600 points right, mission 0's button is at x 110 and opens its briefing.
		var dragged = PlayerRun.Run(Save(5, "3", "Элли"), Start + Play + "wait 1\n" + Show
			+ "drag 300 500 900 450\n" + Show + "click 140 650\nwait 1\n" + Show);
		string[] d = Screens(dragged.Out);
		// Mission 0's label "1" is not printed while it is off the screen.
		Assert.DoesNotContain("\"1\"", d[0]);
		Assert.Contains(Control("Button", 110, 620, 60, 60, "", "mobile_realbattle_menu_btn"), d[1]);
		Assert.Contains("\"Король гномов послал деревянную армию на страну Оз!\"", d[2]);
		Assert.DoesNotContain("Exception", dragged.Err);
	}

	[Fact]
	public void CreditsFollowTheFinalBriefingAndReturnToTheMainMenu()
	{
		// Level 30 (the last mission won): the map's last point, mission 30 at (403, 150), opens the final
		// briefing (lb.ini line 30); its last page starts the credits (c_GuiWindowController, _userLevel >= 30),
		// which scroll up 0.6 px a frame from H-10 and give way to the main menu below -1360 (about 120 s).
		var r = PlayerRun.Run(Save(30, "3", "Элли"), Start + Play + "wait 1\nclick 403 150\nwait 1\n" + Show
			+ BriefingNext + "wait 1\n" + BriefingNext + "wait 10\n" + Show + "wait 115\n" + Show);
		string[] s = Screens(r.Out);
		Assert.Contains("\"Король гномов повержен!\"", s[0]);
		Assert.Contains("\"ПОЗДРАВЛЯЕМ!\"", s[1]);
		Assert.Contains("\"Вы спасли страну Оз\"", s[1]);
		Assert.Contains("\"Играть\"", s[2]);
		Assert.DoesNotContain("ПОЗДРАВЛЯЕМ", s[2]);
		Assert.DoesNotContain("Exception", r.Err);
	}

	[Fact]
	public void LeavingTheGameFromTheMainMenu()
	{
		// ExitToSystemAsk group (422, 249): "Отмена" at (652, 414), "Выйти" at (482, 414).
		var r = PlayerRun.Run(Save(3, "3", "Элли"), Start + Exit + "wait 1\n" + Show + "click 725 450\nwait 1\n" + Show
			+ Exit + "wait 1\nclick 555 450\nwait 1\n" + Show);
		string[] s = Screens(r.Out);
		Assert.Contains("\"ВЫХОД\"", s[0]);
		Assert.DoesNotContain("ВЫХОД", s[1]);
		Assert.Contains("The game called Application.Quit.", r.Out);
		// Leaving through the menu exits with code 0.
		Assert.Equal(0, r.Code);
		Assert.DoesNotContain("Exception", r.Err);
	}
}
