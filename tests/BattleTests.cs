using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// Battles started from the global map and played with typed commands on the default 1280x800 screen.
// The player runs as one process per test; the test reads each screen before its next command (mana
// drops and enemies are where the game puts them). The seed is fixed, but the game walks Hashtables,
// whose order changes from process to process, so runs differ in their details.
public class BattleTests
{
	// Main menu "Играть"; a briefing's "Далее"; the new card/enemy notice's "Далее".
	const string Play = "click 640 236\nwait 1\n", BriefingNext = "click 638 593\nwait 1\n", NoticeNext = "click 640 502\nwait 1\n";
	// The deck screen: card i of Global._battleDeckWithAllCards at (68 + 55i, H/2 - 182), 14 a row, 54x83;
	// the deck's slots at (68 + 55s, H/2 + 35); "В бой!" at (691, H/2 + 40).
	const int Managenerator = 0, Flashing = 1, Freezing = 2, Madness = 3, Fireball = 4, Lodge = 5, PoisonousCloud = 7,
		Firewall = 11, MagicalBarrier = 12, CallToArms = 13, Armageddon = 14, Paling = 17, Spike = 21, SuperWall = 23, StarTower = 26;
	/// <summary>
	/// The centre of "В бой!" (146x73 at (691, 440)): 691 + 73 = 764 and 440 + 36 = 476.
	/// </summary>
	internal const string ToBattle = "click 764 476\n";
	/// <summary>
	/// Centre of a 54x83 card: 68 + 27 = 95 and H/2 - 182 + 41 = 259, 90 px a row. Card 14
	/// (Armageddon) starts the second row at (95, 349).
	/// </summary>
	internal static string DeckCard(int i) { return "click " + (95 + 55 * (i % 14)) + " " + (259 + 90 * (i / 14)) + "\n"; }
	/// <summary>
	/// A slot's top is H/2 + 35 = 435, so its centre is at 435 + 41 = 476.
	/// </summary>
	static string DeckSlot(int s) { return "click " + (95 + 55 * s) + " 476\n"; }
	// The battle HUD: deck card i at (185 + 55i, H - 102), demolish after the slots, "Пауза" and "В меню" top right.
	internal static string HudCard(int i) { return "click " + (212 + 55 * i) + " 740\n"; }
	/// <summary>
	/// The demolish button sits 15 px past the last slot. With 8 slots it starts at 185 + 440 + 15
	/// = 640, as the battle screen shows, and its centre is 667.
	/// </summary>
	static string Demolish(int slots) { return "click " + (227 + 55 * slots) + " 740\n"; }
	/// <summary>
	/// A "Пауза" button of 146x73 at (1129, 5) has its centre at (1202, 41).
	/// </summary>
	const string Pause = "click 1202 41\n", ToMenu = "click 1202 119\n";
	// Messages (a 436-wide group at W/2 - 218): PauseMessage/Win "Далее", Loose "Заново"/"На карту",
	// ExitToMenuAsk "Выйти"/"Отмена", TellNoBattleAbout "OK", Stars "Далее"; the PauseMenu window's buttons.
	const string PauseNext = "click 640 491\n", WinNext = "click 640 491\n", Retry = "click 560 491\n", ToMap = "click 715 491\n",
		Leave = "click 555 450\n", Cancel = "click 725 450\n", NoBattleOk = "click 640 450\n", StarsNext = "click 640 548\n",
		MenuContinue = "click 640 359\n", MenuMain = "click 640 435\n";
	/// <summary>The centre of the field's tile: row r, column c counted from the enemies' side (Global.getVector3OfTileByRowCol).</summary>
	internal static string Tile(int r, int c) { return "clickworld " + (41 - 4 * c) + " 0 " + (23 - 4 * r) + "\n"; }

	[Fact]
	public void Level0TutorialFromANewProfileIsPlayedToAWin()
	{
		using Game g = new Game(PlayerRun.NewSave());
		// A new profile: its name, the two comics, then the map opens mission 0's briefing.
		g.Do("wait 10\n" + Play + "type Дороти\nclick 640 478\nwait 2\n" + Play + "click 1187 743\nwait 1\nclick 1187 743\nwait 1\n");
		// Two briefing pages, the load, then three notices before the deck.
		string deck = g.Do(BriefingNext + BriefingNext + "wait 10\n" + NoticeNext + NoticeNext + NoticeNext);
		// The tutorial points at the mana fountain's card, then at the lodge's; then "В бой!".
		Assert.Contains("\"Нажмите на карточку, чтобы добавить её в колоду!\" [font_arial_24_bold_center_word_wrap_midle]", deck);
		// The highlighted card is card 0's place on the deck screen (68, 218).
		Assert.Contains("Button          68   218    54    83   [tutorial_selectme_pc]", deck);
		g.Do(DeckCard(Managenerator) + "wait 1\n");
		deck = g.Do(DeckCard(Lodge) + "wait 1\n");
		Assert.Contains("\"Ваша колода: 2 из 2\"", deck);
		string battle = g.Do(ToBattle + "wait 13\n");
		Assert.Contains("\"Нажмите на карточку, чтобы выбрать её.\"", battle);
		Assert.Contains("Button         185   698    54    83   [tutorial_selectme_pc]", battle);
		battle = g.Do(HudCard(0) + "wait 1\n" + Tile(2, 8) + "wait 1\n");
		Assert.Contains("\"Мана: 75\"", battle);
		// The first mana drop taken: one more fountain, then the first enemy.
		battle = g.CollectMana(4);
		Assert.Contains("\"Чем больше фонтанов маны, тем быстрее можно строить башни.\"", battle);
		battle = g.Do("wait 6\n");
		Assert.Contains("\"Постройте еще один фонтан маны. Нажмите на карточку.\"", battle);
		g.Do(HudCard(0) + "wait 1\n" + Tile(2, 7) + "wait 1\n");
		battle = g.CollectMana(28);
		Assert.Contains("\"Фонтаны маны создают ману для постройки башен, но сами они беззащитны.\"", battle);
		battle = g.CollectMana(12);
		Assert.Contains("\"Постройте сторожку Жевунов, чтобы не дать дуболомам добраться до замка.\"", battle);
		g.Do(HudCard(1) + "wait 1\n" + Tile(2, 5) + "wait 1\n");
		battle = g.CollectMana(1);
		Assert.Contains("\"Стройте больше башен, чтобы защититься от дуболомов.\"", battle);
		g.Do("wait 10\n");
		// Another lodge, then the two remaining waves to the win.
		battle = g.CollectMana(5);
		g.Do(HudCard(1) + "wait 1\n" + Tile(2, 4) + "wait 1\n");
		// Each round takes ten seconds of drops, for at most 120 s.
		for (int i = 0; i < 12 && !battle.Contains("ПОБЕДА!"); i++) battle = g.CollectMana(10);
		Assert.Contains("\"ПОБЕДА!\"", battle);
		string stars = g.Do(WinNext + "wait 1\n");
		Assert.Contains("\"ПОЗДРАВЛЯЕМ!\"", stars);
		Assert.Contains("[new_starsscreen_star_3]", stars);
		string map = g.Do(StarsNext + "wait 1\n");
		Assert.Contains("\"Энциклопедия\"", map);
		// The profile's level after the tutorial is won.
		Assert.Equal("MjI=", File.ReadAllText(Path.Combine(g.Save, "0", "sl.ini")));
		// Mission 0 is stored with three stars.
		Assert.StartsWith("3,0,", CommonUtils.base64decode(File.ReadAllText(Path.Combine(g.Save, "0", "astra.dat"))));
		// Each placement takes one off a card's count. The tutorial built two fountains and two
		// lodges, hence 997 for both.
		Assert.Equal("997", Count(g.Save, "managenerator"));
		Assert.Equal("997", Count(g.Save, "lodgemunchkins"));
		// Level 1: mission 1 (the flashing is new) opens with the camera hint, which closes by itself.
		Control point = Controls(map).First(c => c.Kind == "Label" && c.Text == "2");
		Assert.Contains("\"Молния\"", g.Do(point.Click + "wait 1\n" + BriefingNext + BriefingNext + "wait 10\n"));
		string hint = g.Do(NoticeNext + DeckCard(Managenerator) + DeckCard(Lodge) + ToBattle + "wait 5\n");
		Assert.Contains("\"Вы можете поворачивать камеру с помощью стрелок и клавиш \"A\" и \"D\".\"", hint);
		Assert.Contains("Label         1129    28   146    73  \"Пауза\" [font_arial_24_bold_center]\n", g.Do("wait 6\n"));
		Assert.DoesNotContain("Exception", g.Errors());
	}

	[Fact]
	public void TheHugeWaveFlagHintOfLevel6IsShownOnceAndSaved()
	{
		// Mission 5 at level 6, its flag hint not seen yet (hlp.dat's fifth flag): 12 s after the sixth wave sets
		// out, the hint points at the waves' flag and stops the field until it closes.
		using Game g = new Game(Save(6, "1|1|1|1|0|1|1"));
		g.Do("wait 10\n");
		g.ToDeck(5);
		string battle = g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + ToBattle + "wait 8\n");
		for (int i = 0; i < 150 && !battle.Contains("Флажок"); i++) battle = g.Do("wait 1\n");
		Assert.Contains("\"Флажок обозначает большую волну врагов.\\nБерегитесь!\"", battle);
		Assert.Contains("Box            620    61    48    66   [tutorial_arrow_up]", battle);
		// Two listings 2 s apart show the same positions only while the field is stopped.
		Assert.Equal(Enemies(g.Do("wait 1\nobjects npc_\n")), Enemies(g.Do("wait 2\nobjects npc_\n")));
		Assert.DoesNotContain("Флажок", g.Do("wait 6\n"));
		// After the hint closes, its flag is written back as 1.
		Assert.Equal("1|1|1|1|1|1|1", File.ReadAllText(Path.Combine(g.Save, "0", "hlp.dat")));
		Assert.DoesNotContain("Exception", g.Errors());
	}

	[Fact]
	public void DeckIsCheckedThenTowersTrapsAndPalingAreBuiltAndDemolished()
	{
		// Mission 26 played again (level 27): every card allowed, 8 slots, no notices and no hints.
		using Game g = new Game(Save(27, "1|1|1|1|1|1|1"));
		g.Do("wait 10\n");
		string deck = g.ToDeck(26);
		Assert.Contains("\"КОЛОДА\"", deck);
		Assert.Contains("\"Ваша колода: 0 из 8\"", deck);
		deck = g.Do(DeckCard(Lodge) + DeckCard(Spike) + DeckCard(Paling) + DeckCard(Flashing) + DeckCard(Freezing) + DeckCard(Fireball) + DeckCard(Madness)
			+ ToBattle + "wait 1\n");
		// The screen prints line breaks as \n, so they are turned back before matching. The seven
		// cards have a lodge but no fountain.
		Assert.Contains("\"Поместите Фонтан Маны и любую боевую башню\nв вашу колоду.", deck.Replace("\\n", "\n"));
		deck = g.Do(NoBattleOk + "wait 1\n" + DeckCard(Managenerator) + DeckCard(Firewall) + "wait 1\n");
		Assert.Contains("\"Ваша колода: 8 из 8\"", deck);
		// The firewall, a ninth card, is refused without a warning.
		Assert.DoesNotContain("Внимание!", deck);
		// A card leaves the deck from its slot and comes back; the firewall found no room.
		Assert.Contains("\"Ваша колода: 7 из 8\"", g.Do(DeckSlot(7) + "wait 1\n"));
		g.Do(DeckCard(Managenerator) + "wait 1\n");
		// The HUD: 0 lodge, 1 spike, 2 paling, 3 flashing, 4 freezing, 5 fireball, 6 madness, 7 mana fountain.
		string battle = g.Do(ToBattle + "wait 8\n");
		Assert.Contains("\"Мана: 100\"", battle);
		Assert.Contains("Button        1129     5   146    73   [mobile_realbattle_menu_btn]", battle);
		battle = g.Do(HudCard(7) + "wait 1\n" + Tile(2, 8) + "wait 1\n" + HudCard(0) + "wait 1\n" + Tile(2, 4) + "wait 1\n"
			+ HudCard(1) + "wait 1\n" + Tile(2, 3) + "wait 1\n");
		// The fountain, the lodge and the spike use up the 100 mana.
		Assert.Equal(0, Mana(battle));
		// Each placed card is on cooldown; with no mana every card is disabled, the demolish button is not.
		Assert.Matches("Label          185   723    54    30  \"[1-9]\" \\[font_arial_24_bold_center\\]", battle);
		Assert.Matches("Label          240   723    54    30  \"2[0-9]\" \\[font_arial_24_bold_center\\]", battle);
		// Card 3 (185 + 165 = 350) is disabled for want of mana.
		Assert.Contains("Button         350   698    54    83   [emptystyle] (disabled)", battle);
		// The demolish button at 640 stays enabled.
		Assert.Contains("Button         640   698    54    83   [mobile_realbattle_menu_btn]\n", battle);
		string field = g.Do("objects tower_rpc\n");
		// Tile(2, 8) is (41 - 32, 0, 23 - 8) = (9, 0, 15). Tile(2, 4) is (25, 0, 15) and Tile(2,
		// 3) is (29, 0, 15).
		Assert.Contains(" (9, 0, 15)", field);
		Assert.Contains(" (25, 0, 15)", field);
		Assert.Contains(" (29, 0, 15)", field);
		Assert.Equal("998", Count(g.Save, "spike"));
		Assert.Equal("998", Count(g.Save, "lodgemunchkins"));
		// The paling goes on the lodge; then the spike is demolished.
		battle = g.CollectMana(15);
		// 50 mana is wanted for the paling.
		Assert.True(Mana(battle) >= 50, battle);
		field = g.Do(HudCard(2) + "wait 1\n" + Tile(2, 4) + "wait 1\nobjects towers_paling\n");
		Assert.Contains("towers_paling(Clone) (25, 0, 15)", field);
		// The deck has 8 slots, so Demolish(8) is the button right after them.
		field = g.Do(Demolish(8) + "wait 1\n" + Tile(2, 3) + "wait 5\nobjects tower_rpc\n");
		Assert.DoesNotContain(" (29, 0, 15)", field);
		Assert.Contains(" (25, 0, 15)", field);
		Assert.Equal("998", Count(g.Save, "paling"));
		Assert.DoesNotContain("Exception", g.Errors());
	}

	[Fact]
	public void TheNineSpellsAreCast()
	{
		// Mission 26 played again (level 27), twice: six spells in the first battle, three in the second.
		using Game g = new Game(Save(27, "1|1|1|1|1|1|1"));
		g.Do("wait 10\n");
		g.ToDeck(26);
		g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + DeckCard(Freezing) + DeckCard(Flashing) + DeckCard(Fireball) + DeckCard(Madness)
			+ DeckCard(PoisonousCloud) + DeckCard(Firewall) + ToBattle + "wait 8\n");
		BuildFountains(g);
		// The freezing falls on every enemy at once; the others on the tile clicked after the card.
		CastSpell(g, 2, "spellfreezing", 40, null, "spells_spellfreezing(Clone)");
		CastSpell(g, 3, "spellflashing", 30, "", "spells_spellflashing_exp(Clone)");
		CastSpell(g, 4, "spellfireball", 50, "", "spells_spellfireball_crater(Clone)");
		CastSpell(g, 5, "spellmadness", 40, "", null);
		CastSpell(g, 6, "spellpoisonouscloud", 90, "", "spells_spellpoisonouscloud(Clone)");
		CastSpell(g, 7, "spellfirewall", 100, "", "spells_spellfirewall(Clone)");

		// The second battle: the barrier and the call to arms on the towers, then the armageddon after its
		// cooldown (it starts a battle on cooldown, rtiming.ini).
		g.Do(ToMenu + "wait 1\n" + Leave + "wait 2\n");
		g.ToDeck(26);
		string battle = g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + DeckCard(MagicalBarrier) + DeckCard(CallToArms) + DeckCard(Armageddon)
			+ ToBattle + "wait 8\n");
		// Card 4, the armageddon (185 + 220 = 405), starts the battle with a 100-119 s cooldown.
		Assert.Matches("Label          405   723    54    30  \"1[01][0-9]\"", battle);
		BuildFountains(g);
		g.Do(HudCard(1) + "wait 1\n" + Tile(2, 5) + "wait 1\n");
		CastSpell(g, 2, "spellmagicalbarrier", 50, null, "spells_spellmagicalbarrier(Clone)");
		CastSpell(g, 3, "spellcalltoarms", 75, null, "spells_spellcalltoarms(Clone)");
		CastSpell(g, 4, "spellarmageddon", 100, "", "spells_spellarmageddon_exp(Clone)");
		Assert.DoesNotContain("Exception", g.Errors());
	}

	/// <summary>Three mana fountains behind rows 1-3 (a fountain's cooldown is 10 s), taking the drops meanwhile.</summary>
	static void BuildFountains(Game g)
	{
		// Fountains go in column 8 of rows 1-3. The 10 s of drops cover the card's cooldown before
		// the next one.
		for (int r = 1; r <= 3; r++)
		{
			g.Do(HudCard(0) + "wait 1\n" + Tile(r, 8) + "wait 1\n");
			g.CollectMana(10);
		}
	}

	/// <summary>Takes mana drops until the card can be paid and is off cooldown, then casts it: on the tile of
	/// the first enemy on the field when a tile is wanted (""), or at once (null). The card's count goes down
	/// by one in ctiming.ini and, where it has one, the spell's effect is on the field.</summary>
	static void CastSpell(Game g, int hud, string spell, int cost, string tile, string effect)
	{
		string screen = g.Do("");
		// The label that marks this card as on cooldown. While it is on screen the card cannot be
		// cast.
		string cooldown = "Label          " + (185 + 55 * hud) + "   723";
		// At most 150 s of drops are collected.
		for (int i = 0; i < 150 && (Mana(screen) < cost || screen.Contains(cooldown)); i++) screen = g.CollectMana(1);
		int mana = Mana(screen);
		// A tile is looked up only when one is wanted. Otherwise tile stays null and no world
		// click is sent.
		if (tile != null) tile = EnemyTile(g.Do("objects npc_\n"));
		string after = g.Do(HudCard(hud) + "wait 1\n" + (tile ?? "") + "wait 1\nobjects spells_\n");
		Assert.True(Mana(after) <= mana - cost + 26, spell + ": " + mana + " -> " + Mana(after));
		// Each run starts from a fresh save, so one cast takes the count to 998.
		Assert.Equal("998", Count(g.Save, spell));
		if (effect != null) Assert.Contains(effect, after);
	}

	/// <summary>The tile under the first enemy on the field (Global.getRowByVector3 / getCellByVector3), else the field's middle.</summary>
	static string EnemyTile(string objects)
	{
		// Only enemy lines (npc_<n>_<n>) count, with x and z taken from the position.
		foreach (Match m in Regex.Matches(objects, "^npc_\\d+_\\d+ \\((-?[\\d.]+), (-?[\\d.]+), (-?[\\d.]+)\\)", RegexOptions.Multiline))
		{
			float x = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), z = float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
			// Only x from 9 to 43 is kept, so the column stays 0..8: x = 43 gives column 0 and x =
			// 9 gives column 8.
			if (x < 9 || x > 43) continue;
			// The inverse of Tile: z = 15 gives floor(5 - 2.5) = 2 and x = 9 gives floor(9 - 0.5)
			// = 8. A tile is 4 wide.
			return Tile((int)Math.Floor(5 - (z - 5) / 4), (int)Math.Floor(9 - (x - 7) / 4));
		}
		return Tile(2, 4);
	}

	[Fact]
	public void CameraPauseAStolenEmeraldAndLeavingTheBattle()
	{
		// Mission 1 played again (level 2): three rows; the deck is the fountain, the lodge and the flashing.
		using Game g = new Game(Save(2, "1|1|1|1|1|1|1"));
		g.Do("wait 10\n");
		g.ToDeck(1);
		g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + DeckCard(Flashing) + ToBattle + "wait 4\n");
		// The camera follows A/D, the arrows and the mouse at the screen's edge, between x 5 and 43.
		Assert.Equal(25f, CameraX(g.Do("objects walkerCamera\n")));
		// D held 1 s moves it by 10: 25 to 35.
		Assert.Equal(35f, CameraX(g.Do("key D 1\nobjects walkerCamera\n")), 0);
		// RightArrow for 1 s would reach 45, but x stops at 43.
		Assert.Equal(43f, CameraX(g.Do("key RightArrow 1\nobjects walkerCamera\n")), 0);
		Assert.Equal(33f, CameraX(g.Do("key LeftArrow 1\nobjects walkerCamera\n")), 0);
		Assert.Equal(27f, CameraX(g.Do("move 0 400\nwait 1\nmove 640 400\nobjects walkerCamera\n")), 0);
		// A held 0.2 s moves it by 2: 27 to 25.
		Assert.Equal(25f, CameraX(g.Do("key A 0.2\nobjects walkerCamera\n")), 0);

		// "Пауза" stops the battle until "Далее"; Esc opens the pause menu, which also stops it.
		string enemies = g.Do("wait 15\nobjects npc_\n");
		string paused = g.Do(Pause + "wait 1\n");
		Assert.Contains("\"ИГРА ОСТАНОВЛЕНА\"", paused);
		// Listings equal 5 s apart mean the field is stopped.
		Assert.Equal(Enemies(g.Do("objects npc_\n")), Enemies(g.Do("wait 5\nobjects npc_\n")));
		string resumed = g.Do(PauseNext + "wait 1\nobjects npc_\n");
		Assert.DoesNotContain("ИГРА ОСТАНОВЛЕНА", resumed);
		// Once running again, positions change within a second.
		Assert.NotEqual(Enemies(resumed), Enemies(g.Do("wait 1\nobjects npc_\n")));
		string menu = g.Do("key Escape\nwait 1\n");
		Assert.Contains("\"Continue\"", menu);
		Assert.Equal(Enemies(g.Do("objects npc_\n")), Enemies(g.Do("wait 3\nobjects npc_\n")));
		g.Do(MenuContinue + "wait 1\n");
		Assert.NotEqual(Enemies(g.Do("objects npc_\n")), Enemies(g.Do("wait 1\nobjects npc_\n")));

		// An enemy steals an emerald; the flashing kills it on its way back, it drops the emerald in a bottle,
		// and a click on the bottle puts the emerald back on its stand.
		string carried = "";
		// An emerald on its stand is at x 6. The loop waits, for at most 90 s, for one with any
		// other x, which is being carried.
		for (int i = 0; i < 90 && !Regex.IsMatch(carried, "^common_emerald\\(Clone\\) \\((?!6,)", RegexOptions.Multiline); i++)
			carried = g.Do("wait 1\nobjects common_emerald(\n");
		Match thief = Regex.Match(carried, "^common_emerald\\(Clone\\) \\(([\\d.]+), [\\d.]+, ([\\d.]+)\\)", RegexOptions.Multiline);
		while (!thief.Success || thief.Groups[1].Value == "6") thief = thief.NextMatch();
		// One unit ahead of the thief, which carries the emerald towards larger x.
		float x = float.Parse(thief.Groups[1].Value, CultureInfo.InvariantCulture) + 1, z = float.Parse(thief.Groups[2].Value, CultureInfo.InvariantCulture);
		// The inverse of Tile's z = 23 - 4r.
		int row = (int)Math.Floor(5 - (z - 5) / 4);
		string dropped = g.Do(HudCard(2) + "wait 1\n" + Tile(row, (int)Math.Floor(9 - (x - 7) / 4)) + "wait 2\nobjects emerald_\n");
		Match bottle = Regex.Match(dropped, "^emerald_\\d+_\\d+ \\(([\\d.]+), [\\d.]+, ([\\d.]+)\\)", RegexOptions.Multiline);
		Assert.True(bottle.Success, dropped);
		string back = g.Do("clickworld " + bottle.Groups[1].Value + " 0.8 " + bottle.Groups[2].Value + "\nwait 1\nobjects emerald_\nobjects common_emerald(\n");
		Assert.DoesNotContain("emerald_", back.Replace("common_emerald", ""));
		// The emerald is back on its stand at x 6, y 2, in its row's z.
		Assert.Contains("common_emerald(Clone) (6, 2, " + (23 - 4 * row) + ")", back);

		// "В меню" asks first: "Отмена" goes on with the battle, "Выйти" leaves it for the main menu.
		string ask = g.Do(ToMenu + "wait 1\n");
		Assert.Contains("\"Покинуть игру?\"", ask);
		Assert.Equal(Enemies(g.Do("objects npc_\n")), Enemies(g.Do("wait 2\nobjects npc_\n")));
		g.Do(Cancel + "wait 1\n");
		Assert.NotEqual(Enemies(g.Do("objects npc_\n")), Enemies(g.Do("wait 1\nobjects npc_\n")));
		string main = g.Do(ToMenu + "wait 1\n" + Leave + "wait 2\nobjects npc_\nobjects tower_rpc\n");
		Assert.Contains("\"Играть\"", main);
		Assert.DoesNotContain("npc_", main);
		Assert.DoesNotContain("tower_rpc", main);
		// The pause menu's "Main menu" leaves as well, and the game time runs again.
		g.ToDeck(1);
		g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + ToBattle + "wait 4\n");
		main = g.Do("key Escape\nwait 1\n" + MenuMain + "wait 2\n");
		Assert.Contains("\"Играть\"", main);
		Assert.Contains("\"КОЛОДА\"", g.ToDeck(1));
		Assert.DoesNotContain("Exception", g.Errors());
	}

	static float CameraX(string objects)
	{
		return float.Parse(Regex.Match(objects, "^walkerCamera \\((-?[\\d.]+),", RegexOptions.Multiline).Groups[1].Value, CultureInfo.InvariantCulture);
	}

	/// <summary>The enemies' lines of an `objects npc_` listing, their positions included.</summary>
	static string Enemies(string objects)
	{
		return string.Join("\n", Regex.Matches(objects, "^npc_\\d+_\\d+ .*$", RegexOptions.Multiline).Select(m => m.Value));
	}

	[Fact]
	public void ARowExplodesBesideADroppedEmeraldAndEmeraldHintsAreSavedForTheLoadedProfile()
	{
		// Mission 1 played again (level 2) by Элли, who has seen every hint (she is loaded at the start), then by
		// Тотошка, who has no hlp.dat yet. The deck: the fountain, the lodge and the flashing.
		string save = Save(2, "1|1|1|1|1|1|1");
		// Тотошка is the second profile and uses folder "1".
		File.WriteAllText(Path.Combine(save, "profiles.dat"), "Элли\nТотошка\nccccccc\nccccccc\nccccccc");
		Directory.CreateDirectory(Path.Combine(save, "1"));
		// He gets Элли's level and stars but no hlp.dat, so every hint is new to him.
		foreach (string f in new[] { "sl.ini", "astra.dat" }) File.Copy(Path.Combine(save, "0", f), Path.Combine(save, "1", f));
		using Game g = new Game(save);
		g.Do("wait 10\n");
		// Элли: the flashing strikes down the thief of row 3 and its bottle lies there; then row 1's emerald
		// explodes, which kills row 1's enemies and leaves row 3's bottle where it is.
		g.ToDeck(1);
		g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + DeckCard(Flashing) + ToBattle + "wait 8\n");
		string tile = null;
		for (int i = 0; i < 150 && tile == null; i++) tile = ThiefTile(g.Do("wait 1\nobjects common_emerald(\n"), 3);
		// Row 3 is z = 23 - 12 = 11 and column 8 is x = 9.
		const string Bottle = "(?m)^emerald_\\d+_\\d+ \\(9, 0.4, 11\\)$";
		Assert.Matches(Bottle, g.Do(HudCard(2) + "wait 1\n" + tile + "wait 1\nobjects emerald_\n"));
		string field = "";
		for (int i = 0; i < 60 && !field.Contains("spells_spellfireball_exp"); i++) field = g.Do("wait 1\nobjects spells_spellfireball_exp\n");
		// Row 1's explosion shows at column 0 (x 41) of row 1 (z 19).
		Assert.Contains("spells_spellfireball_exp(Clone) (41, 0.4, 19)", field);
		field = g.Do("wait 8\nobjects npc_\nobjects emerald_\n");
		Assert.Matches(Bottle, field);
		// Row 1's enemies must be below ground (negative y) and none may stand at y 0.
		Assert.Matches("(?m)^npc_\\d+_\\d+ \\([\\d.]+, -[\\d.]+, 19\\)$", field);
		Assert.DoesNotMatch("(?m)^npc_\\d+_\\d+ \\([\\d.]+, 0, 19\\)$", field);
		Assert.DoesNotContain("изумруд", field);
		// Тотошка: the first dropped emerald and the first explosion show their hints, saved in his hlp.dat.
		g.Do(ToMenu + "wait 1\n" + Leave + "wait 2\n");
		Assert.Contains("\"ИГРОК: Тотошка\"", g.Do("click 640 319\nwait 1\nclick 637 283\nclick 558 561\nwait 2\n"));
		g.ToDeck(1);
		g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + DeckCard(Flashing) + ToBattle + "wait 8\n");
		tile = null;
		for (int i = 0; i < 150 && tile == null; i++) tile = ThiefTile(g.Do("wait 1\nobjects common_emerald(\n"), -1);
		string hint = g.Do(HudCard(2) + "wait 1\n" + tile + "wait 0.5\nobjects emerald_\n");
		Assert.Contains("\"Враг обронил похищенный им изумруд.\\nНажмите на изумруд, чтобы вернуть его на место.\"", hint);
		Match bottle = Regex.Match(hint, "^emerald_\\d+_\\d+ \\(([\\d.]+), [\\d.]+, ([\\d.]+)\\)", RegexOptions.Multiline);
		string back = g.Do("clickworld " + bottle.Groups[1].Value + " 2.4 " + bottle.Groups[2].Value + "\nwait 1\nobjects common_emerald(\n");
		Assert.Contains("common_emerald(Clone) (6, 2, " + bottle.Groups[2].Value + ")", back);
		// The sixth flag is the dropped-emerald hint.
		Assert.Equal("0|0|0|0|0|1|0", File.ReadAllText(Path.Combine(save, "1", "hlp.dat")));
		string exploded = "";
		for (int i = 0; i < 90 && !exploded.Contains("взорвался"); i++) exploded = g.Do("wait 1\n");
		Assert.Contains("\"Похищенный изумруд взорвался и уничтожил врагов. Но теперь эта дорожка ничем не защищена! Будьте бдительны!\"", exploded);
		g.Do("wait 8\n");
		// The seventh flag is the exploded-emerald hint. Элли's file stays as it was.
		Assert.Equal("0|0|0|0|0|1|1", File.ReadAllText(Path.Combine(save, "1", "hlp.dat")));
		Assert.Equal("1|1|1|1|1|1|1", File.ReadAllText(Path.Combine(save, "0", "hlp.dat")));
		Assert.DoesNotContain("Exception", g.Errors());
	}

	[Fact]
	public void EnemiesWalkOnPastAnEmeraldBottleThatWasClickedBack()
	{
		// Mission 4 played again (level 5) with nothing built: the flashing strikes down the first thief, whose
		// bottle is clicked back; the enemies, the drummer of the last wave among them, look for bottles at each
		// new cell (Global._battleEmeraldBotles keeps the entry of the one that is gone) until the battle ends.
		using Game g = new Game(Save(5, "1|1|1|1|1|1|1"));
		g.Do("wait 10\n");
		g.ToDeck(4);
		g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + DeckCard(Flashing) + ToBattle + "wait 8\n");
		string tile = null;
		for (int i = 0; i < 150 && tile == null; i++) tile = ThiefTile(g.Do("wait 1\nobjects common_emerald(\n"), -1);
		Match bottle = Regex.Match(g.Do(HudCard(2) + "wait 1\n" + tile + "wait 1\nobjects emerald_\n"), "^emerald_\\d+_\\d+ \\(([\\d.]+), [\\d.]+, ([\\d.]+)\\)", RegexOptions.Multiline);
		string battle = g.Do("clickworld " + bottle.Groups[1].Value + " 2.4 " + bottle.Groups[2].Value + "\nwait 1\nobjects emerald_\n");
		Assert.DoesNotMatch("(?m)^emerald_", battle);
		for (int i = 0; i < 300 && !battle.Contains("ПОБЕДА!") && !battle.Contains("ПОРАЖЕНИЕ!"); i++) battle = g.Do("wait 1\n");
		Assert.Matches("\"(ПОБЕДА|ПОРАЖЕНИЕ)!\"", battle);
		Assert.DoesNotContain("Exception", g.Errors());
	}

	[Fact]
	public void AMaddenedFrogGnomeThatTookAnEmeraldFightsTheEnemiesItMeets()
	{
		// Mission 16 played again (level 17): the frog gnomes of the first wave take emeralds. The madness cast on
		// the first of them, which has jumped no tower, turns it on the enemies it meets on its way back.
		using Game g = new Game(Save(17, "1|1|1|1|1|1|1"));
		g.Do("wait 10\n");
		g.ToDeck(16);
		g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + DeckCard(Madness) + ToBattle + "wait 8\n" + HudCard(0) + "wait 1\n" + Tile(2, 8) + "wait 1\n");
		string tile = null;
		for (int i = 0; i < 150 && tile == null; i++) tile = ThiefTile(g.Do("wait 1\nobjects common_emerald(\n"), -1);
		string battle = g.Do(HudCard(2) + "wait 1\n" + tile + "wait 1\n");
		Assert.Equal("998", Count(g.Save, "spellmadness"));
		for (int i = 0; i < 300 && !battle.Contains("ПОБЕДА!") && !battle.Contains("ПОРАЖЕНИЕ!"); i++) battle = g.Do("wait 1\n");
		Assert.Matches("\"(ПОБЕДА|ПОРАЖЕНИЕ)!\"", battle);
		Assert.DoesNotContain("Exception", g.Errors());
	}

	[Fact]
	public void AJackPumpkinheadThatChangedRowDiesThereAndLeavesNoEntryBehind()
	{
		// Mission 23 played again (level 24): the jack pumpkinhead of the last wave walks in from the enemies' side,
		// throws its pumpkins and goes back out to take a new row. A lodge aims at the enemies filed under its own
		// row in Global._mobs: those of the new row kill the jack, those of the first one read that row to the end.
		// A pumpkin that a lodge kills explodes once, on its tile.
		using Game g = new Game(Save(24, "1|1|1|1|1|1|1"));
		g.Do("wait 10\n");
		g.ToDeck(23);
		g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + ToBattle + "wait 8\n");
		// Mana fountains first; lodges by the jack's way in, once it is seen, in every row but its first, and in
		// that one as well when it has left it; fallen lodges are built again.
		var builds = new List<(int Card, string Tile)>(Enumerable.Range(0, 5).Select(r => (0, Tile(r, 8))));
		string first = null, battle = g.CollectMana(1);
		int firstRow = -1;
		bool moved = false, gone = false;
		var explosions = new Dictionary<string, int>();
		for (int i = 0; i < 600 && !gone; i++)
		{
			string field = g.Do("objects tikva\nobjects spells_spellfireball_exp\n");
			Match jack = Regex.Match(field, "^tikva \\([\\d.]+, [\\d.]+, (\\d+)\\)", RegexOptions.Multiline);
			var now = Regex.Matches(field, "^spells_spellfireball_exp\\(Clone\\) (.*)$", RegexOptions.Multiline).GroupBy(m => m.Groups[1].Value).ToDictionary(e => e.Key, e => e.Count());
			// At each position at most one more explosion shows than in the previous poll. A
			// pumpkin explodes once.
			Assert.All(now, e => Assert.True(e.Value <= explosions.GetValueOrDefault(e.Key) + 1, "explosions at " + e.Key));
			explosions = now;
			if (jack.Success && first == null)
			{
				first = jack.Groups[1].Value;
				// The inverse of Tile's z = 23 - 4r.
				firstRow = (23 - int.Parse(first)) / 4;
				// Lodges (card 1) go in columns 2 and 3 of every row but the jack's first.
				builds.AddRange(new[] { 2, 3 }.SelectMany(c => Enumerable.Range(0, 5).Where(r => r != firstRow).Select(r => (1, Tile(r, c)))));
			}
			if (jack.Success && !moved && jack.Groups[1].Value != first)
			{
				moved = true;
				// Put at the front, so the jack's first row gets lodges in columns 2-4 before any
				// other build.
				builds.InsertRange(0, new[] { 2, 3, 4 }.Select(c => (1, Tile(firstRow, c))));
			}
			gone = first != null && !jack.Success;
			// A build needs 50 mana and its card off cooldown.
			if (builds.Count > 0 && Mana(battle) >= 50 && !battle.Contains("Label          " + (185 + 55 * builds[0].Card) + "   723"))
			{
				var next = builds[0];
				builds.RemoveAt(0);
				// Lodge builds go back to the end of the list, so each tile is tried again and
				// fallen lodges are built anew.
				if (next.Card == 1) builds.Add(next);
				g.Do(HudCard(next.Card) + "wait 1\n" + next.Tile + "wait 1\n");
			}
			battle = g.CollectMana(1);
		}
		Assert.True(moved, "the jack pumpkinhead changed row");
		Assert.True(gone, "the jack pumpkinhead died");
		g.Do("wait 15\n");
		Assert.DoesNotContain("Exception", g.Errors());
	}

	[Fact]
	public void AStarTowerFiresAgainAfterTheExplodedEmeraldHintStoppedIt()
	{
		// Mission 20 played again (level 21) by a profile that has not seen the exploded-emerald hint, which stops
		// every tower for 8 s and then starts them again. A star tower in row 2 shoots at enemies on its diagonals.
		using Game g = new Game(Save(21, "1|1|1|1|1|1|0"));
		g.Do("wait 10\n");
		g.ToDeck(20);
		string battle = g.Do(DeckCard(Managenerator) + DeckCard(StarTower) + ToBattle + "wait 8\n" + HudCard(0) + "wait 1\n" + Tile(4, 8) + "wait 1\n");
		for (int i = 0; i < 60 && Mana(battle) < 150; i++) battle = g.CollectMana(1);
		g.Do(HudCard(1) + "wait 1\n" + Tile(2, 8) + "wait 1\n");
		string hint = "";
		for (int i = 0; i < 150 && !hint.Contains("взорвался"); i++) hint = g.Do("wait 1\n");
		Assert.Contains("\"Похищенный изумруд взорвался", hint);
		for (int i = 0; i < 10 && hint.Contains("взорвался"); i++) hint = g.Do("wait 1\n");
		// A star flies 5 s, less than the pause: any star seen now was shot after it.
		string stars = "";
		for (int i = 0; i < 8 && !stars.Contains("spell_startower_star("); i++) stars = g.Do("wait 1\nobjects spell_startower_star\n");
		Assert.Contains("spell_startower_star(Clone)", stars);
		Assert.DoesNotContain("Exception", g.Errors());
	}

	[Fact]
	public void ADrummerLeftInABattleGivesNoBonusInTheNext()
	{
		// Mission 24 (level 25) is left for the main menu as soon as its first wave, two caprals and a drummer, is
		// out; then mission 23, which has no drummer, with a superwall (800 life) in the first enemy's row.
		using Game g = new Game(Save(25, "1|1|1|1|1|1|1"));
		g.Do("wait 10\n");
		g.ToDeck(24);
		string field = g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + ToBattle + "wait 8\n");
		// Waits for three enemies: two caprals and the drummer.
		for (int i = 0; i < 60 && Regex.Matches(field, "^npc_\\d+_\\d+ ", RegexOptions.Multiline).Count < 3; i++) field = g.Do("wait 1\nobjects npc_\n");
		Assert.Contains("\"Играть\"", g.Do(ToMenu + "wait 1\n" + Leave + "wait 2\n"));
		g.ToDeck(23);
		field = g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + DeckCard(SuperWall) + ToBattle + "wait 8\n");
		Match enemy = Match.Empty;
		for (int i = 0; i < 60 && !enemy.Success; i++) enemy = Regex.Match(g.Do("wait 1\nobjects npc_\n"), "^npc_\\d+_\\d+ \\([\\d.]+, 0, (\\d+)\\)", RegexOptions.Multiline);
		// x 29 is column 3, in the first enemy's row (its z).
		string wall = "(29, 0, " + enemy.Groups[1].Value + ")";
		g.Do(HudCard(2) + "wait 1\nclickworld 29 0 " + enemy.Groups[1].Value + "\nwait 1\n");
		// The enemies' blows wear it down; with the seed it stands 135 s, with the drummer's 20 % (xtiming.ini)
		// still counted it would fall after 122 s.
		int seconds = 0;
		while (seconds < 300 && g.Do("wait 1\nobjects tower_rpc\n").Contains(wall)) seconds++;
		// Above the 122 s a counted drummer's bonus would give, and below the 300 s limit, so the
		// wall did fall.
		Assert.InRange(seconds, 128, 299);
		Assert.DoesNotContain("Exception", g.Errors());
	}

	/// <summary>The tile a step ahead of the first enemy carrying an emerald away (in the row, or any: -1), else null.</summary>
	static string ThiefTile(string objects, int row)
	{
		foreach (Match m in Regex.Matches(objects, "^common_emerald\\(Clone\\) \\(((?!6,)[\\d.]+), [\\d.]+, ([\\d.]+)\\)", RegexOptions.Multiline))
		{
			float x = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) + 1, z = float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
			int r = (int)Math.Floor(5 - (z - 5) / 4);
			if (row < 0 || r == row) return Tile(r, (int)Math.Floor(9 - (x - 7) / 4));
		}
		return null;
	}

	[Fact]
	public void MusicAndSoundsPlayAndFollowTheMusicVolume()
	{
		// Mission 1 played again (level 2) with nothing built: its row explosions win it. `objects sound_2d` lists
		// the sources Global._playMusic and _playUI start, with their clip, volume and state.
		using Game g = new Game(Save(2, "1|1|1|1|1|1|1"));
		// Any volume above 0 matches.
		Assert.Matches(Playing("sound_music_menu", "0.[1-9]\\d*"), g.Do("wait 10\nobjects sound_2d\n"));
		g.ToDeck(1);
		Assert.Matches(Playing("sound_music_battle[123]", "0.[1-9]\\d*"), g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + ToBattle + "wait 30\nobjects sound_2d\n"));
		string won = "";
		for (int i = 0; i < 150 && !won.Contains("ПОБЕДА!"); i++) won = g.Do("wait 1\nobjects sound_2d\n");
		Assert.Matches(Playing("sound_music_win", "[\\d.]+"), won);
		// Back in the main menu, "Настройки" clicks; the music slider at 0 and "Принять" silence the menu music.
		g.Do(WinNext + "wait 1\n" + StarsNext + "wait 1\nclick 1202 41\nwait 5\n");
		Assert.Matches(Playing("sound_ui_click", "0.7"), g.Do("click 640 485\nobjects sound_2d\n"));
		// The slider held at its left end gives volume 0 and a muted source.
		Assert.Matches(Playing("sound_music_menu", "0") + " muted", g.Do("wait 1\nhold 606 308 0.2\nclick 640 571\nwait 1\nobjects sound_2d\n"));
		Assert.Equal("1|0|70|1", File.ReadAllText(Path.Combine(g.Save, "config.ut")));
		Assert.DoesNotContain("Exception", g.Errors());
	}

	/// <summary>An `objects` line of a sound source playing the clip at the volume.</summary>
	static string Playing(string clip, string volume)
	{
		return "(?m)^sound_2d\\(Clone\\) \\(.*\\) sound " + clip + " volume " + volume + " playing";
	}

	[Fact]
	public void ALostBattleIsPlayedAgainOrLeftForTheMap()
	{
		// Mission 11 played again (level 12) with nothing built: the flying monkeys carry emeralds away,
		// and the next enemy at an emptied castle loses the battle.
		string save = Save(12, "1|1|1|1|1|1|1");
		string level = File.ReadAllText(Path.Combine(save, "0", "sl.ini"));
		using Game g = new Game(save);
		g.Do("wait 10\n");
		g.ToDeck(11);
		string battle = g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + ToBattle + "wait 30\n");
		for (int i = 0; i < 300 && !battle.Contains("ПОРАЖЕНИЕ!"); i++) battle = g.Do("wait 1\nobjects sound_2d\n");
		Assert.Contains("\"ПОРАЖЕНИЕ!\"", battle);
		Assert.Matches(Playing("sound_music_loose", "[\\d.]+"), battle);
		// "Заново" loads the mission again, to its deck.
		string deck = g.Do(Retry + "wait 12\n");
		Assert.Contains("\"КОЛОДА\"", deck);
		// At level 12 the deck has 7 slots.
		Assert.Contains("\"Ваша колода: 0 из 7\"", deck);
		battle = g.Do(DeckCard(Managenerator) + DeckCard(Lodge) + ToBattle + "wait 30\n");
		for (int i = 0; i < 30 && !battle.Contains("ПОРАЖЕНИЕ!"); i++) battle = g.Do("wait 10\n");
		Assert.Contains("\"ПОРАЖЕНИЕ!\"", battle);
		// "На карту": the map, the level and the stars as they were.
		string map = g.Do(ToMap + "wait 2\nobjects npc_\n");
		Assert.Contains("\"Энциклопедия\"", map);
		Assert.DoesNotContain("npc_", map);
		// A lost battle leaves the level unchanged.
		Assert.Equal(level, File.ReadAllText(Path.Combine(save, "0", "sl.ini")));
		Assert.DoesNotContain("Exception", g.Errors());
	}

	sealed class Control
	{
		public string Kind, Text, Style;
		public float X, Y, W, H;
		public bool Enabled;
		/// <summary>
		/// The centre of the control, in whole pixels.
		/// </summary>
		public string Click { get { return string.Format(CultureInfo.InvariantCulture, "click {0:0} {1:0}\n", X + W / 2, Y + H / 2); } }
	}

	/// <summary>
	/// A screen line: kind, x, y, width, height, then an optional "text", [style] and (disabled).
	/// </summary>
	static readonly Regex ControlLine = new Regex("^(\\w+)\\s+(-?\\d+)\\s+(-?\\d+)\\s+(\\d+)\\s+(\\d+)\\s*(?:\"(.*)\")?\\s*(?:\\[(\\w*)\\])?\\s*(\\(disabled\\))?$");

	static List<Control> Controls(string screen)
	{
		return screen.Split('\n').Select(l => ControlLine.Match(l.TrimEnd())).Where(m => m.Success).Select(m => new Control
		{
			Kind = m.Groups[1].Value, X = float.Parse(m.Groups[2].Value), Y = float.Parse(m.Groups[3].Value),
			W = float.Parse(m.Groups[4].Value), H = float.Parse(m.Groups[5].Value), Text = m.Groups[6].Value,
			Style = m.Groups[7].Value, Enabled = !m.Groups[8].Success
		}).ToList();
	}

	/// <summary>The player as one process: each step sends commands and returns what they printed and then the screen.</summary>
	internal sealed class Game : IDisposable
	{
		readonly Process p;
		readonly Task<string> err;
		public readonly string Save;

		public Game(string save)
		{
			Save = save;
			// The seed is fixed, though Hashtable order still varies (see the class comment).
			p = PlayerRun.Start(save, "--seed 3");
			// Stderr is read from the start, so the player never blocks on a full error pipe.
			err = p.StandardError.ReadToEndAsync();
		}

		public string Do(string commands)
		{
			// Every step ends with a screen dump and an "objects _bus" listing. The "_bus " line
			// marks the end of the step and is not returned. If the player exits, ReadLine gives
			// null and the loop ends.
			p.StandardInput.Write(commands + "screen\nobjects _bus\n");
			p.StandardInput.Flush();
			StringBuilder sb = new StringBuilder();
			string line;
			while ((line = p.StandardOutput.ReadLine()) != null && !line.StartsWith("_bus ")) sb.Append(line).Append('\n');
			return sb.ToString();
		}

		/// <summary>Waits the seconds a second at a time, clicking each mana drop shown; the last screen.</summary>
		public string CollectMana(int seconds)
		{
			string screen = Do("");
			for (int i = 0; i < seconds; i++)
			{
				// Mana drops are the 100x100 buttons of style emptystyle. All drops on the screen
				// are clicked before the second passes.
				string clicks = string.Concat(Controls(screen).Where(c => c.Kind == "Button" && c.Style == "emptystyle" && c.W == 100 && c.H == 100).Select(c => c.Click));
				screen = Do(clicks + "wait 1\n");
			}
			return screen;
		}

		/// <summary>From the main menu over the map's point of the mission and its briefing to the deck.</summary>
		public string ToDeck(int mission)
		{
			string map = Do(Play);
			// The map labels each point with mission + 1. The click lands 30 and 14 px into that
			// label.
			Control point = Controls(map).First(c => c.Kind == "Label" && c.Text == (mission + 1).ToString());
			return Do(string.Format(CultureInfo.InvariantCulture, "click {0:0} {1:0}\nwait 1\n", point.X + 30, point.Y + 14)
				+ BriefingNext + BriefingNext + "wait 10\n");
		}

		public string Errors()
		{
			// Closing stdin ends the commands. Stdout is drained before waiting, so the player
			// cannot block on a full output pipe.
			p.StandardInput.Close();
			p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return err.Result;
		}

		public void Dispose()
		{
			// This is reached when a test fails before Errors was called.
			if (!p.HasExited) p.Kill();
			p.Dispose();
		}
	}

	/// <summary>A save folder with one profile at the level, its missions' stars, and hlp.dat (null: none yet).</summary>
	internal static string Save(int level, string hlp)
	{
		string save = PlayerRun.NewSave();
		// Элли is the first of five lines; cprofile.dat's "0" picks her, with folder "0".
		File.WriteAllText(Path.Combine(save, "profiles.dat"), "Элли\nccccccc\nccccccc\nccccccc\nccccccc");
		File.WriteAllText(Path.Combine(save, "cprofile.dat"), "0");
		string dir = Directory.CreateDirectory(Path.Combine(save, "0")).FullName;
		File.WriteAllText(Path.Combine(dir, "sl.ini"), CommonUtils.base64encode(Global._cryptLevel(level + 1).ToString()));
		// Stars for 31 missions, 3 for each below the level. Level 2 gives "3,3,0,...".
		File.WriteAllText(Path.Combine(dir, "astra.dat"), CommonUtils.base64encode(string.Join(",", Enumerable.Range(0, 31).Select(i => i < level ? "3" : "0"))));
		if (hlp != null) File.WriteAllText(Path.Combine(dir, "hlp.dat"), hlp);
		return save;
	}

	internal static int Mana(string screen)
	{
		// This needs the battle HUD on the screen; without the "Мана:" label, int.Parse throws on
		// the empty group.
		return int.Parse(Regex.Match(screen, "\"Мана: (-?\\d+)\"").Groups[1].Value);
	}

	/// <summary>A card's count in the profile's ctiming.ini.</summary>
	static string Count(string save, string card)
	{
		string text = CommonUtils.base64decode(File.ReadAllText(Path.Combine(save, "0", "ctiming.ini")));
		// Gives "" when the card has no entry.
		return Regex.Match(text, "\"" + card + "\":\"(\\d+)\"").Groups[1].Value;
	}
}
