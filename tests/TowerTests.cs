using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static BattleTests;

// The ice tower, the flamethrower, the forpost and the catapult at work in battles of mission 23
// played again (level 24: all four cards allowed, 8 slots, no hints), with BattleTests' player commands.
// Enemies go down random rows, so each step picks its enemies from `objects npc_`, where a dead enemy sinks
// into the ground. Sounds play from objects on what made or took them (`objects sound_2d`: position, clip).
public class TowerTests
{
	// Cards of the deck screen (Global._battleDeckWithAllCards).
	const int Fountain = 0, Ice = 6, Catapult = 10, Flame = 19, Forpost = 25;
	const RegexOptions Lines = RegexOptions.Multiline;

	/// <summary>
	/// Tiles are 4 units on a side: z 5 gives row 5, z 9 row 4; x 7 gives column 9, x 11 column 8.
	/// </summary>
	static int Row(float z) { return (int)Math.Floor(5 - (z - 5) / 4); }   // Global.getRowByVector3
	static int Col(float x) { return (int)Math.Floor(9 - (x - 7) / 4); }   // Global.getCellByVector3
	static float F(Group g) { return float.Parse(g.Value, CultureInfo.InvariantCulture); }

	/// <summary>An enemy as `objects npc_` lists it; one that died sinks into the ground (Global.AnimationDeathWaiterDestroyer).</summary>
	sealed record Npc(string Name, float X, float Y, float Z, string At)
	{
		public int Row => TowerTests.Row(Z);
		public int Col => TowerTests.Col(X);
		public bool Sinking => Y < -0.5f;
	}

	static List<Npc> Npcs(string objects)
	{
		// Group 2 keeps the position text as printed, so sounds can be matched to the enemy by
		// exact text.
		return Regex.Matches(objects, @"^(npc_\d+_\d+) (\((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\))", Lines)
			.Select(m => new Npc(m.Groups[1].Value, F(m.Groups[3]), F(m.Groups[4]), F(m.Groups[5]), m.Groups[2].Value)).ToList();
	}

	/// <summary>The positions (x, z) of the objects listed with the prefix, or of the sound objects playing the clip.</summary>
	static List<(float X, float Z)> Places(string objects, string prefix, string clip = "")
	{
		// The clip must be followed by a space, so a clip name does not also match longer names it
		// begins with.
		return Regex.Matches(objects, "^" + Regex.Escape(prefix) + @"\S* \((-?[\d.]+), -?[\d.]+, (-?[\d.]+)\)" + (clip == "" ? "" : " sound " + clip + " "), Lines)
			.Select(m => (F(m.Groups[1]), F(m.Groups[2]))).ToList();
	}

	/// <summary>Whether the enemy was hit: its hit sound plays on it.</summary>
	static bool Hit(string objects, Npc npc) { return Regex.IsMatch(objects, "^sound_2d\\(Clone\\) " + Regex.Escape(npc.At) + " sound sound_obj_npcs_npc_\\w+_hit ", Lines); }

	static string Build(int hud, int row, int col) { return HudCard(hud) + "wait 1\n" + Tile(row, col) + "wait 1\n"; }

	/// <summary>The command at the GUI point of the 1280x800 screen where the battle camera (walkerCamera at (25, 25, 0), turned 60° down,
	/// 60° field of view) shows the world point, as the player's clickworld computes it.</summary>
	static string OnScreen(string command, float x, float y, float z)
	{
		// The point is turned by 60° about the x axis into the camera's frame (ly up, lz depth),
		// with the camera 25 up at z 0.
		double a = Math.PI / 3, dy = y - 25, ly = Math.Cos(a) * dy + Math.Sin(a) * z, lz = Math.Cos(a) * z - Math.Sin(a) * dy;
		// Pixels per unit at depth lz for a 60° view 800 high. For example, (25, 0, 14.43) lies on
		// the view axis (ly 0, lz 28.87) and maps to the centre 640 400.
		double k = 400 / Math.Tan(Math.PI / 6) / lz;
		return string.Format(CultureInfo.InvariantCulture, "{0} {1:0} {2:0}\n", command, 640 + (x - 25) * k, 400 - ly * k);
	}

	static Game Battle(params int[] cards)
	{
		Game g = new Game(Save(24, "1|1|1|1|1|1|1"));
		g.Do("wait 10\n");
		g.ToDeck(23);
		g.Do(string.Concat(cards.Select(DeckCard)) + ToBattle + "wait 8\n");
		return g;
	}

	/// <summary>Whether the HUD card can be paid and is off cooldown (no seconds shown on it).</summary>
	static bool Ready(string screen, int hud, int cost) { return Mana(screen) >= cost && !screen.Contains("Label          " + (185 + 55 * hud) + "   723"); }

	[Fact]
	public void IceTowerFlamethrowerAndForpostKillTheEnemiesInTheirReach()
	{
		using Game g = Battle(Fountain, Ice, Flame, Forpost);   // the HUD: 0 fountain, 1 ice tower, 2 flamethrower, 3 forpost
		Dictionary<string, Npc> dead = new Dictionary<string, Npc>();   // where each enemy was first seen sinking
		string Look(string commands)
		{
			string objects = g.Do(commands + "objects npc_\n");
			foreach (Npc n in Npcs(objects).Where(n => n.Sinking)) dead.TryAdd(n.Name, n);
			return objects;
		}
		string Step() { g.CollectMana(1); return Look(""); }
		List<float> Walk(string name, int halfSeconds)
		{
			List<float> xs = new List<float>();
			for (int i = 0; i <= halfSeconds; i++) xs.AddRange(Npcs(Look(i == 0 ? "" : "wait 0.5\n")).Where(n => n.Name == name).Select(n => n.X));
			return xs.Zip(xs.Skip(1), (a, b) => a - b).ToList();
		}
		g.Do(Build(0, 4, 8));

		// The first enemy on the field walks unhit; then the ice tower built in its row hits it, and after a
		// hit it walks on at 70% of its speed (icetowermunchkins:percentslowage) for a while.
		Npc first = null;
		for (int i = 0; i < 60 && first == null; i++) first = Npcs(Step()).FirstOrDefault(n => n.X < 46);
		Assert.NotNull(first);
		// Enemies walk toward smaller x, so each step is a positive distance per half second. The
		// largest is taken as the unslowed speed.
		float speed = Walk(first.Name, 6).Max();
		g.Do(Build(1, first.Row, 7));
		List<float> slowed = Walk(first.Name, 24);
		int run = 0, longest = 0;
		// The slowed steps must fall between 50% and 85% of that speed three or more times in a
		// row. A single such step is not enough.
		foreach (float step in slowed) longest = Math.Max(longest, run = step > 0.5f * speed && step < 0.85f * speed ? run + 1 : 0);
		Assert.True(longest >= 3, speed + ": " + string.Join(" ", slowed));

		// The flamethrower in the row of another enemy on the field.
		Npc second = null;
		for (int i = 0; i < 90 && second == null; i++)
		{
			string screen = Step();
			// An enemy is picked only when the card can be built, and only while it is still well
			// before column 7 (x over 21).
			if (Ready(screen, 2, 75)) second = Npcs(screen).FirstOrDefault(n => n.Row != first.Row && n.X > 21 && n.X < 44 && !n.Sinking);
		}
		Assert.NotNull(second);
		g.Do(Build(2, second.Row, 7));

		// The forpost between two enemies of a third row: one that has passed its tile, one still coming.
		Npc behind = null;
		for (int i = 0; i < 90 && behind == null; i++)
		{
			string screen = Step();
			List<Npc> field = Npcs(screen).Where(n => n.Row != first.Row && n.Row != second.Row && !n.Sinking).ToList();
			// Tile columns grow toward smaller x. The forpost goes one column behind `a`, and `b`,
			// three or more columns back, still has to pass it.
			if (Ready(screen, 3, 75)) behind = field.FirstOrDefault(a => a.X > 11 && field.Any(b => b.Row == a.Row && b.X < 46 && a.Col - b.Col >= 3));
		}
		Assert.NotNull(behind);
		// This is the centre of that tile: column 7 gives x 13.
		float forpost = 41 - 4 * (behind.Col - 1);
		g.Do(Build(3, behind.Row, behind.Col - 1));

		// Each tower kills its enemy: the ice tower and the flamethrower before it reaches them, the forpost
		// behind it, while it also shoots ahead.
		bool shotAhead = false;
		// Waits at most 90 s for all three deaths and for a forpost hit sound in that row ahead of
		// the forpost.
		for (int i = 0; i < 90 && !(shotAhead && dead.ContainsKey(first.Name) && dead.ContainsKey(second.Name) && dead.ContainsKey(behind.Name)); i++)
			shotAhead |= Places(Look("wait 1\nobjects sound_2d\n"), "sound_2d(Clone)", "sound_obj_towers_forpost_hit").Any(p => Row(p.Z) == behind.Row && p.X > forpost);
		Assert.True(shotAhead);
		Assert.True(dead.ContainsKey(first.Name) && dead.ContainsKey(second.Name) && dead.ContainsKey(behind.Name), string.Join(" ", dead.Keys));
		// Killed before passing the column 7 towers at x 13.
		Assert.InRange(dead[first.Name].X, 14f, 46f);
		Assert.InRange(dead[second.Name].X, 14f, 46f);
		Assert.InRange(dead[behind.Name].X, 6f, forpost);
		Assert.DoesNotContain("Exception", g.Errors());
	}

	[Fact]
	public void CatapultFiresWhenReloadedAtTheThreeByThreeTilesItIsAimedAt()
	{
		using Game g = Battle(Fountain, Catapult);   // the HUD: 0 fountain, 1 catapult
		foreach (int c in new[] { 8, 7, 6 })
		{
			g.Do(Build(0, 4, c));
			g.CollectMana(9);
		}
		string screen = g.Do("");
		// Each collection also lets time pass until the 200 mana card is ready.
		for (int i = 0; i < 150 && !Ready(screen, 1, 200); i++) screen = g.CollectMana(1);   // it starts the battle on cooldown (rtiming.ini)
		g.Do(Build(1, 0, 8));
		// The catapult's tile, row 0 column 8, is centred at x 9, z 23.
		string catapult = OnScreen("click", 9, 1.5f, 23);

		// An enemy stands before the catapult to attack it, and one carrying an emerald (6 above it) back from the
		// castle is on the tiles around. Both shots go to the first one's tile.
		Npc target = null;
		string objects = "";
		for (int i = 0; i < 120 && target == null; i++)
		{
			// On the first pass `before` is empty. After that, an enemy at the same position as a
			// second earlier is standing still.
			List<Npc> before = Npcs(objects), now = Npcs(objects = g.Do("wait 1\nobjects npc_\nobjects common_emerald(\n"));
			List<(float X, float Z)> emeralds = Places(objects, "common_emerald(Clone)");
			// x between 9 and 15 is column 8 or 7, at or just before the catapult. The emerald is
			// listed at its carrier's x and z.
			target = now.FirstOrDefault(n => n.Row == 0 && n.X > 9 && n.X < 15 && before.Any(b => b.At == n.At)
				&& now.Any(t => emeralds.Contains((t.X, t.Z)) && Math.Abs(t.Row - n.Row) <= 1 && Math.Abs(t.Col - n.Col) <= 1));
		}
		Assert.NotNull(target);
		// The column margin is one wider than the 3x3, since enemies keep walking along their row.
		List<Npc> outside = Npcs(objects).Where(n => Math.Abs(n.Row - target.Row) >= 2 || Math.Abs(n.Col - target.Col) >= 3).ToList();
		// At least one enemy must stand just past the 3x3, two rows off, so the no-hit check tests
		// its edge.
		Assert.Contains(outside, n => Math.Abs(n.Row - target.Row) == 2 && Math.Abs(n.Col - target.Col) <= 1);

		// Watching: no enemy off the 3x3 tiles is ever hit (as a wood soldier shows: its hit sound plays on it); the
		// target sinks dead; an enemy killed with an emerald drops it in a bottle, and the pointer rests on that.
		bool killed = false, hovered = false;
		void Look(string commands)
		{
			objects = g.Do(commands + "objects npc_\nobjects sound_2d\nobjects emerald_\n");
			Assert.DoesNotContain(Npcs(objects), n => outside.Any(o => o.Name == n.Name) && Hit(objects, n));
			killed |= Npcs(objects).Any(n => n.Name == target.Name && n.Sinking);
			List<(float X, float Z)> bottles = Places(objects, "emerald_");
			// Only the first bottle seen is hovered, once.
			if (hovered || bottles.Count == 0) return;
			g.Do(OnScreen("move", bottles[0].X, 1.2f, bottles[0].Z) + "wait 0.5\n");
			hovered = true;
		}
		// A click on the catapult shows the 3x3 cursor, a click on the field fires there; reloading (catapult:speedattack
		// 8 s) it does not aim, then it does.
		Assert.Equal(9, Regex.Matches(g.Do(catapult + "wait 0.5\nobjects tilespell_\n"), "^tilespell_", Lines).Count);
		Look(Tile(target.Row, target.Col) + "wait 2.5\n");
		string reloading = g.Do(catapult + "wait 0.5\nobjects tilespell_\nobjects sound_2d\n");
		Assert.DoesNotContain("tilespell_", reloading);
		Assert.Contains("sound sound_obj_towers_catapult_unactive ", reloading);
		// Together with the 3 s already waited, this covers the 8 s reload.
		for (int i = 0; i < 8; i++) Look("wait 1\n");
		Assert.Equal(9, Regex.Matches(g.Do(catapult + "wait 0.5\nobjects tilespell_\n"), "^tilespell_", Lines).Count);
		Look(Tile(target.Row, target.Col) + "wait 2.5\n");
		for (int i = 0; i < 10 && !killed; i++) Look("wait 1\n");
		Assert.True(killed);
		Assert.True(hovered);
		g.Do(OnScreen("move", 9, 1.5f, 23) + "wait 1\n");   // and on the catapult
		Assert.DoesNotContain("Exception", g.Errors());
	}
}
