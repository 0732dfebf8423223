// The game's scenes, built in code as the Unity editor would have saved them: the loader, the game
// scene with the bus and its controllers, and the battle fields loaded beside it.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>The layer of the field's ground (c_UpdateController.layerMaskSquare) and of the catapult.</summary>
	public const int SquareLayer = 8, CatapultLayer = 9;

	/// <summary>
	/// Every field name maps to the same Field builder, so all fields share one ground.
	/// </summary>
	public static readonly string[] Fields = { "field00_1", "field00_3", "field00_5", "field01_5", "field02_5", "field03_5", "field04_5", "field05_5" };

	public static void Register()
	{
		Engine.Scenes["loader"] = Loader;
		Engine.Scenes["game"] = Game;
		foreach (string field in Fields) Engine.Scenes[field] = Field;
	}

	/// <summary>
	/// The camera is tagged MainCamera so Camera.main finds it, and it is tilted 60 degrees
	/// downward.
	/// </summary>
	static GameObject Camera(string name, Vector3 position)
	{
		GameObject go = new GameObject(name) { tag = "MainCamera" };
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
		go.AddComponent<Camera>();
		return go;
	}

	static void Loader()
	{
		Camera("Main Camera", Vector3.zero);
		new GameObject("_splash").AddComponent<s_SplashScene>();
		new GameObject("_bubus").AddComponent<s_StreamAdditiveScene>();
	}

	static void Game()
	{
		// These are the names c_GuiCommonController.Start looks up, so these objects must exist
		// before that Start runs.
		new GameObject("_gui_styles_common").AddComponent<c_GuiCommonStyleController>();
		new GameObject("_gui_styles_window").AddComponent<c_GuiWindowStyleController>();
		new GameObject("_gui_styles_message").AddComponent<c_GuiMessageStyleController>();

		GameObject camera = Camera("walkerCamera", new Vector3(5f, 25f, 0f));
		s_HorizontalCamera walker = camera.AddComponent<s_HorizontalCamera>();
		walker.moveSpeed = 10f; walker.minH = 5f; walker.maxH = 43f;
		GameObject ambient = new GameObject("_globalmapambient");
		// Parented to the camera so the looping ambient sound moves with it.
		ambient.transform.parent = camera.transform;
		ambient.transform.localPosition = Vector3.zero;
		AudioSource sound = ambient.AddComponent<AudioSource>();
		sound.clip = new AudioClip { name = "sound_ambient_globalmap", length = 60f };
		sound.loop = true;

		GameObject bus = new GameObject("_bus");
		foreach (string controller in new[] { "c_StartController", "c_GuiMessageController", "c_GuiWindowController", "c_GuiCommonController",
			"c_GameController_Battle", "c_GameController_BattleSpells", "c_GameController_NpcClassDistribution",
			"c_GameController_CardClassDistribution", "c_UpdateController", "c_DestroyController", "c_GameController_Base" })
		{
			// Controllers are created by name from the game assembly, in the order listed.
			Type type = Type.GetType(controller + ", Assembly-CSharp");
			Component c = bus.AddComponent(type);
			// Only controllers that declare layerMaskSquare get masks: 1 << 8 = 256 for the ground
			// and 1 << 9 = 512 for the catapult.
			if (type.GetField("layerMaskSquare") != null)
			{
				type.GetField("layerMaskSquare").SetValue(c, (LayerMask)(1 << SquareLayer));
				type.GetField("layerMaskSquareCatapult").SetValue(c, (LayerMask)(1 << CatapultLayer));
			}
		}
	}

	static void Field()
	{
		GameObject field = new GameObject("common_battlefield") { layer = SquareLayer };
		BoxCollider ground = field.AddComponent<BoxCollider>();
		// A center y of -0.5 with a height of 1 puts the top face at y 0; the box spans x -20 to
		// 60 and z -7 to 33.
		ground.center = new Vector3(20f, -0.5f, 13f);
		ground.size = new Vector3(80f, 1f, 40f);
	}
}
