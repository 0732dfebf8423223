// Stands in for the game's asset bundles: resources.unity3d (Global.gass), original.unity3d and the
// field*.unity3d bundles, built in code. Every name the scripts load from Global.gass is here, of the
// kind the code casts it to: prefabs carry the components, child objects, tags, layers and values the
// code fetches from them; the art is blank (1x1 textures, silent audio clips and animation clips that
// have only a length). original.unity3d and the field bundles hold nothing the code loads.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds every asset the scripts load by name from Global.gass, as the type the code casts it to.
/// Names must match the load calls exactly, because nothing else links the two.
/// </summary>
public static class Assets
{
	/// <summary>Enemies: type : s_AI_npc_ class : animation controller (s_Creature…AnimationController,
	/// empty for the plain one) : the clips it has besides the common ones.</summary>
	static readonly string[] Npcs =
	{
		"woodsoldier:WoodSoldier::", "woodcapral:WoodCapral::", "wooddrummer:WoodDrummer::", "woodgeneral:WoodGeneral::",
		"sabertoothedtiger:SaberToothedTiger::", "mushroom:MushRoom::", "ozmonkey:OzMonkey::",
		"pumpkin:Pumpkin:Pumpkin:",
		"froggnome:FrogGnome:Frog:idlefrog idleattackfrog walkfrog runfrog attackfrog hitfrog hitshortfrog deathfrog jumpfailfrog",
		"dwarf:Dwarf:Dwarf:dwarfToHeap heapToDwarf heapIdle heapWalk heapDeath",
		"dreven:Dreven:Dreven:cast",
		"jackpumpkinhead:JackPumpkinhead:JackPumpkinhead:attack_left attack_right turn",
		"kinggnome:KingGnome:KingGnome:tankidle tankidleattack tankwalk tankattack tankhit tankhitshort tankdeath",
	};
	/// <summary>
	/// Every enemy mesh gets these clips. An entry's fourth field is appended to them.
	/// </summary>
	const string NpcClips = "idle idleattack walk run jump attack hit hitshort destroy walkafterdestroy death";

	/// <summary>Tower, trap and gain cards: label : s_AI_tower_ class (looked up by name: the bomb has
	/// none).</summary>
	static readonly string[] Cards =
	{
		"managenerator:ManaGenerator", "lodgemunchkins:LodgeMunchkins", "towermunchkins:TowerMunchkins",
		"icetowermunchkins:IcetowerMunchkins", "balista:Balista", "catapult:Catapult", "flamethrower:FlameThrower",
		"forpost:Forpost", "multiarrow:MultiArrow", "startower:StarTower", "scaredowl:ScaredOwl", "simplewall:SimpleWall",
		"superwall:SuperWall", "paling:Paling", "bomb:Bomb", "mine:Mine", "poppylawn:PoppyLawn", "spike:Spike", "kustarium:Kustarium",
	};
	/// <summary>The cards c_UpdateController.isThisTrap files under Global._traps.</summary>
	const string Traps = " bomb mine poppylawn spike kustarium ";
	/// <summary>The states s_CardAnimationNoBone looks for as towers_&lt;towername&gt;_a_&lt;state&gt;.</summary>
	static readonly string[] NoBoneStates = { "idle", "attack", "death", "death1", "death2" };

	static readonly string[] Spells =
	{
		"spellflashing", "spellfreezing", "spellmadness", "spellfireball", "spellpoisonouscloud",
		"spellfirewall", "spellmagicalbarrier", "spellcalltoarms", "spellarmageddon",
	};

	/// <summary>Particle effects: spells, projectiles and explosions.</summary>
	static readonly string[] Effects =
	{
		"spells_spellfreezing", "spells_spellsleeping", "spells_spellmadness", "spells_spellfirewall", "spells_spellpoisonouscloud",
		"spells_spellarmageddon_fly", "spells_spellarmageddon_exp", "spells_spellfireball_fly", "spells_spellfireball_exp",
		"spells_spellfireball_crater", "spells_spellflashing_fly", "spells_spellflashing_exp", "spells_spellmagicalbarrier",
		"spells_spellcalltoarms", "spells_arrow_fly", "spells_fireball_fly", "spells_fireball_explosion",
		"spells_iceball_fly", "spells_iceball_explosion", "spells_flamethrower_fly",
	};

	/// <summary>Sound names: sound_obj_npcs_npc_&lt;type&gt;_&lt;verb&gt;, sound_obj_{towers,traps}_&lt;label&gt;_&lt;verb&gt;.</summary>
	const string NpcSounds = "attack hit death idle walkidle frogidle rideridle";
	const string CardSounds = "attack hit idle eat hrap active unactive";

	public static void Register()
	{
		AssetBundle res = Bundle("resources.unity3d");
		// These bundles are registered in Engine.Bundles under their file names but left empty.
		// Only res is filled.
		Bundle("original.unity3d");
		foreach (string field in Scenes.Fields) Bundle(field + ".unity3d");

		// Sounds: Global._playUI/_playSound/_playMusic instantiate sound_2d and give its AudioSource a clip.
		Prefab(res, "sound_2d").AddComponent<AudioSource>().playOnAwake = false;
		foreach (string s in new[] { "click", "check", "build", "bigwave", "takeItem" }) Clip(res, "sound_ui_" + s, 1f);
		for (int i = 1; i <= 3; i++) Clip(res, "sound_music_battle" + i, 120f);
		Clip(res, "sound_music_menu", 120f);
		Clip(res, "sound_music_win", 8f);
		Clip(res, "sound_music_loose", 8f);
		foreach (string spell in Spells)
		{
			Clip(res, "sound_obj_spells_" + spell + "_cast", 1f);
			Clip(res, "sound_obj_spells_" + spell + "_hit", 1f);
		}

		// GUI pictures (Global.generate_CommonStyles): card icons, briefing portraits and pictures.
		foreach (string spell in Spells) { Picture(res, "spells_icons_mobile_" + spell); Picture(res, "selected_mobile_" + spell); }
		Picture(res, "character_default");
		BriefingPictures(res);

		// Every entry has exactly three colons, so Split always gives four fields. An empty third
		// field makes the controller lookup below ask for s_CreatureAnimationController itself.
		foreach (string npc in Npcs) Npc(res, npc.Split(':'));
		GameObject empty = Prefab(res, "npc_empty");        // the per-row dummy target past the field's end
		empty.AddComponent<s_NpcParams>().label = "empty";   // a label no class dispatch answers to
		Child(empty, "HITPOINT", 2f);

		foreach (string card in Cards) Card(res, card.Split(':'));

		foreach (string fx in Effects) Effect(res, fx);
		Effect(res, "spell_startower_star").AddComponent<s_AI_tower_StarTower_Star>();

		Prefab(res, "common_emerald").AddComponent<MeshRenderer>();
		Prefab(res, "common_emeraldstand").AddComponent<MeshRenderer>();
		Prefab(res, "common_tilespell").AddComponent<MeshRenderer>();
		// The dropped emerald bottle: c_UpdateController finds its child mesh by the square ray (tag EMERALD).
		GameObject bottle = Child(Prefab(res, "common_emeraldback"), "mesh", 0f);
		bottle.tag = "EMERALD";
		bottle.layer = Scenes.SquareLayer;
		bottle.AddComponent<MeshRenderer>();
		bottle.AddComponent<s_EmeraldParams>();
		bottle.AddComponent<s_EmeraldHoverToon>();
		Box(bottle, 0.8f, 1.6f);
	}

	/// <summary>
	/// Builds npc_&lt;type&gt; and its sounds and icons. The controllers must be on the prefab
	/// before Mesh runs, because Mesh hands its Animation only to components already present.
	/// </summary>
	static void Npc(AssetBundle res, string[] spec)
	{
		string type = spec[0];
		GameObject go = Prefab(res, "npc_" + type);
		go.AddComponent<s_NpcParams>().label = type;
		AddByName(go, "s_AI_npc_" + spec[1]);
		AddByName(go, "s_Creature" + spec[2] + "AnimationController");
		// The AIs' tutorial branch asks every enemy for the plain controller, and a pumpkin in a wave is
		// started through it.
		if (go.GetComponent<s_CreatureAnimationController>() == null) go.AddComponent<s_CreatureAnimationController>();
		// Trim drops the trailing space left when the fourth field is empty, as for "woodsoldier".
		// Without it, Split would add a clip with an empty name.
		GameObject mesh = Mesh(go, (NpcClips + " " + spec[3]).Trim().Split(' '));
		Child(go, "HITPOINT", 2f);
		Child(go, "bspdummy", 0f);
		foreach (string verb in NpcSounds.Split(' ')) Clip(res, "sound_obj_npcs_npc_" + type + "_" + verb, 1f);
		Picture(res, "npc_icons_" + type);
		Picture(res, "selected_mobile_" + type);

		switch (type)
		{
			case "woodsoldier": case "woodcapral": case "wooddrummer": case "woodgeneral": Child(mesh, "lefthand", 1.5f); break;
			case "froggnome": Child(mesh, "frog", 0f).AddComponent<SkinnedMeshRenderer>(); break;
			case "dwarf": Child(go, "HITPOINTHEAP", 0.5f); break;
			case "jackpumpkinhead": Child(mesh, "tikva", 3f).AddComponent<MeshRenderer>(); break;
			case "ozmonkey": Child(go, "TOWERPARENT", 3f); break;
			case "kinggnome":
				GameObject tank = Child(mesh, "tank", 0f);
				tank.AddComponent<SkinnedMeshRenderer>();
				// FIREBUM starts with emission off. The other two tank emitters keep the default.
				Child(tank, "FIREBUM", 2f).AddComponent<ParticleEmitter>().emit = false;
				Child(tank, "FX_FlamethrowerFlare", 2f).AddComponent<ParticleEmitter>();
				Child(tank, "smoke", 2f).AddComponent<ParticleEmitter>();
				break;
		}
	}

	/// <summary>
	/// Builds towers_&lt;label&gt; with its params, animation components and the AI found by name,
	/// then the per-state parts, cursors, sounds and icons. As with Npc, the components come before
	/// Mesh so they receive its Animation.
	/// </summary>
	static void Card(AssetBundle res, string[] spec)
	{
		string label = spec[0];
		GameObject go = Prefab(res, "towers_" + label);
		s_CardParams card = go.AddComponent<s_CardParams>();
		card.label = label;
		// Traps starts and ends with a space, so each label is matched whole, including the first
		// and the last. No label can match as part of another.
		card.type = Traps.Contains(" " + label + " ") ? "trap" : "tower";
		go.AddComponent<s_CardAnimationDistribution>();
		go.AddComponent<s_CardAnimationController>();
		go.AddComponent<s_CardAnimationNoBone>().towername = label;
		AddByName(go, "s_AI_tower_" + spec[1]);
		Mesh(go, "idle", "attack", "death", "digest", "down");

		// One prefab per state for s_CardAnimationNoBone, each a mesh playing its "Take 001".
		foreach (string state in NoBoneStates)
		{
			GameObject part = Prefab(res, "towers_" + label + "_a_" + state);
			GameObject mesh = Mesh(part, "Take 001");
			Animation animation = mesh.GetComponent<Animation>();
			animation.clip = animation.GetClip("Take 001");
			// Idle loops, every death state holds its last frame, and the rest play once. The mode
			// is set on both the clip and its AnimationState.
			animation.clip.wrapMode = animation["Take 001"].wrapMode =
				state == "idle" ? WrapMode.Loop : state.StartsWith("death") ? WrapMode.ClampForever : WrapMode.Once;
			if (label == "catapult" && state == "idle")
			{
				// Placed as the tower's child a_idle: a_idle/mesh/catapult is what the catapult ray finds.
				GameObject catapult = Child(mesh, "catapult", 0f);
				catapult.tag = "CATAPULT";
				catapult.layer = Scenes.CatapultLayer;
				catapult.AddComponent<SkinnedMeshRenderer>();
				catapult.AddComponent<s_SkinnedMeshRendererHoverToon>();
				Box(catapult, 1.8f, 3f);
			}
		}

		Prefab(res, "towers_cursor_" + label).AddComponent<MeshRenderer>();
		Prefab(res, "towers_cursor_transparent_" + label).AddComponent<MeshRenderer>();
		foreach (string verb in CardSounds.Split(' '))
		{
			Clip(res, "sound_obj_towers_" + label + "_" + verb, 1f);
			// Both sound families are registered for every label, whatever its type.
			Clip(res, "sound_obj_traps_" + label + "_" + verb, 1f);
		}
		Picture(res, "towers_icons_mobile_" + label);
		Picture(res, "selected_mobile_" + label);
	}

	/// <summary>The picture names lb.ini gives the briefings: "picture=text", or "img=picture".</summary>
	static void BriefingPictures(AssetBundle res)
	{
		string file = Path.Combine(Application.dataPath, "lb.ini");
		if (!File.Exists(file)) return;
		// Each line is base64-decoded after spaces and CRs are stripped. A line that fails to
		// decode is skipped.
		foreach (string line in File.ReadAllText(file).Split('\n'))
		{
			string brief;
			try { brief = CommonUtils.base64decode(line.Replace("\r", "").Replace(" ", "")); }
			catch (FormatException) { continue; }
			foreach (string page in brief.Split('\n'))
			{
				// Pages without '=' are skipped. The picture is the right side for "img=…" and the
				// left side otherwise, and an empty name adds nothing.
				string[] kv = page.Replace("\r", "").Split('=');
				if (kv.Length < 2) continue;
				string name = kv[0] == "img" ? kv[1] : kv[0];
				if (name != "") Picture(res, name);
			}
		}
	}

	static AssetBundle Bundle(string file)
	{
		AssetBundle bundle = new AssetBundle { name = file };
		Engine.Bundles[file] = bundle;
		return bundle;
	}

	static GameObject Prefab(AssetBundle bundle, string name)
	{
		GameObject go = Engine.NewAsset(name);
		bundle.Add(name, go);
		return go;
	}

	static GameObject Child(GameObject parent, string name, float height)
	{
		GameObject child = Engine.NewAsset(name);
		child.transform.parent = parent.transform;
		// The height is local y, so the child sits that far above its parent's origin.
		child.transform.localPosition = new Vector3(0f, height, 0f);
		return child;
	}

	/// <summary>The child "mesh" with a renderer and an Animation holding the named clips; the owner's
	/// controllers get it as their animationt.</summary>
	static GameObject Mesh(GameObject owner, params string[] clips)
	{
		GameObject mesh = Child(owner, "mesh", 0f);
		mesh.AddComponent<SkinnedMeshRenderer>();
		Animation animation = mesh.AddComponent<Animation>();
		foreach (string clip in clips) animation.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		foreach (Component c in owner.GetComponents<Component>())
		{
			// GetField without binding flags finds only public fields, so a non-public animationt
			// is left unset.
			var field = c.GetType().GetField("animationt");
			if (field != null && field.FieldType == typeof(Animation)) field.SetValue(c, animation);
		}
		return mesh;
	}

	static GameObject Effect(AssetBundle res, string name)
	{
		GameObject go = Prefab(res, name);
		go.AddComponent<ParticleEmitter>();
		Child(go, "particles", 0f).AddComponent<ParticleEmitter>();   // Global.TurnOffEmittersHierarchy walks the children
		return go;
	}

	static void Box(GameObject go, float halfWidth, float height)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		// The box stands on the object's origin. For example, Box(bottle, 0.8, 1.6) gives a 1.6 ×
		// 1.6 × 1.6 box centred at y 0.8.
		box.center = new Vector3(0f, height / 2f, 0f);
		box.size = new Vector3(halfWidth * 2f, height, halfWidth * 2f);
	}

	static void AddByName(GameObject go, string className)
	{
		// GetType returns null when Assembly-CSharp has no such class, and then nothing is added,
		// as for the bomb.
		Type type = Type.GetType(className + ", Assembly-CSharp");
		if (type != null) go.AddComponent(type);
	}

	static void Clip(AssetBundle res, string name, float length) { res.Add(name, new AudioClip { length = length }); }

	static void Picture(AssetBundle res, string name) { res.Add(name, new Texture2D(1, 1)); }
}
