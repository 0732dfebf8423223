/*
 * Boots the game: it fixes frame rate and background behaviour, keeps shared scene objects alive
 * across scene loads, runs a timed loading bar, then loads profiles, per-profile progress, card
 * counts, level definitions and tuning configs into static Global state before switching to the
 * base interface. Loading is a chain in which each step calls the next: _readProfiles,
 * _read_ProfilesDatas, _read_ProfilesDatas_next_HLP, _read_ProfilesDatas_next_CURLVL, then the
 * c_StartController_command_continue_superother coroutine, which ends by sending
 * c_StartController_command_StartGame. When a saved file fails to parse, that step writes defaults
 * and does not continue itself; it hands the name of the next step to
 * c_MessageController_command_setCorruptedFileMessage through the bus object. The save methods
 * write the same text formats the readers parse, so field order and separators must match on both
 * sides.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class c_StartController : MonoBehaviour
{
	public virtual void Awake()
	{
		// The frame rate is capped at 30, and the app pauses rather than keeps updating while it
		// is not focused.
		Application.targetFrameRate = 30;
		Application.runInBackground = false;
	}

	public virtual void OnApplicationFocus(bool val)
	{
		// Focus changes during the loading chain are ignored. Tracking starts only after
		// c_StartController_command_StartGame sets isGameLoaded.
		if (!Global.isGameLoaded)
		{
			return;
		}
		if (!val)
		{
			// The time is recorded only when focus is lost, so _gameFocusLooseTime keeps the last
			// moment the game went out of focus.
			Global._gameFocusLooseTime = Time.time;
		}
		Global._isGameFocused = val;
	}

	public virtual void Start()
	{
		Global.globalBus = GameObject.Find("_bus");
		Global._walkerCamera = GameObject.Find("walkerCamera");
		Global._globalmapambient = (AudioSource)GameObject.Find("walkerCamera/_globalmapambient").GetComponent(typeof(AudioSource));
		// The option is stored on a 0 to 100 scale and AudioSource.volume takes 0 to 1. For
		// example, an option of 75 gives 0.75.
		Global._globalmapambient.volume = Global._options_sound_volume / 100f * 1f;
		// These objects must survive scene loads because later code reaches the bus and camera
		// through the Global references set above.
		DontDestroyOnLoad(Global.globalBus);
		DontDestroyOnLoad(Global._walkerCamera);
		DontDestroyOnLoad(GameObject.Find("_gui_styles_common"));
		DontDestroyOnLoad(GameObject.Find("_gui_styles_window"));
		DontDestroyOnLoad(GameObject.Find("_gui_styles_message"));
		// Hands control to the loading coroutine through the bus instead of calling it directly.
		Global.globalBus.gameObject.SendMessage("c_StartController_command_continue");
	}

	/// <summary>
	/// Shows the loader interface and raises its progress by 10 every 0.1 seconds. Ten waits give a
	/// bar from 0 to 100 over about one second. The label changes once, at 70. Profile loading
	/// starts only after the bar reaches 100.
	/// </summary>
	public virtual IEnumerator c_StartController_command_continue()
	{
		Global._labelComplicatedLoader = "Инициализация...";
		Global._progressComplicatedLoader = 0;
		Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ComlicatedLoader");
		yield return new WaitForSeconds(0.10000000f);
		Global._progressComplicatedLoader = 10;
		yield return new WaitForSeconds(0.10000000f);
		Global._progressComplicatedLoader = 20;
		yield return new WaitForSeconds(0.10000000f);
		Global._progressComplicatedLoader = 30;
		yield return new WaitForSeconds(0.10000000f);
		Global._progressComplicatedLoader = 40;
		yield return new WaitForSeconds(0.10000000f);
		Global._progressComplicatedLoader = 50;
		yield return new WaitForSeconds(0.10000000f);
		Global._progressComplicatedLoader = 60;
		yield return new WaitForSeconds(0.10000000f);
		Global._labelComplicatedLoader = "Начало игры...";
		Global._progressComplicatedLoader = 70;
		yield return new WaitForSeconds(0.10000000f);
		Global._progressComplicatedLoader = 80;
		yield return new WaitForSeconds(0.10000000f);
		Global._progressComplicatedLoader = 90;
		yield return new WaitForSeconds(0.10000000f);
		Global._progressComplicatedLoader = 100;
		// Starts the read chain. Everything after this point runs synchronously until a coroutine
		// yields or a corrupted-file message takes over.
		_readProfiles();
	}

	public virtual void c_StartController_command_StartGame()
	{
		// Both dimensions must meet the minimum. For example, 1280x720 fails because 720 is below
		// 768. On failure only the error interface is shown, but isGameLoaded is still set, so
		// focus tracking starts anyway.
		if (Screen.currentResolution.width < 1024 || Screen.currentResolution.height < 768)
		{
			Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "BaseBack");
			Global.isGameLoaded = true;
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "DisplayError");
			return;
		}
		// This is the normal start: switch music and ambience, show the base interface, clear the
		// loader message, then ask for the battle deck to be built.
		Global.globalBus.SendMessage("_playMainMenuMusic", false);
		Global._globalmapambient.Play();
		Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Base");
		Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
		Global.isGameLoaded = true;
		Global.globalBus.SendMessage("generateAllCardsBattleDeck");
	}

	/// <summary>
	/// Spends one copy of a card. Nothing changes when the label is unknown, when the stored
	/// signing does not match one recomputed from the string count, or when the count is already 0.
	/// For example, a count of 3 with no spend entry becomes a count of 2 with "label;spend" = 1,
	/// and the new config is then written out.
	/// </summary>
	public virtual void c_StartController_command_spendSomeCard(string cardlabel)
	{
		System.Collections.Hashtable system_cardsnum = Global._system_cardsnum;
		if (system_cardsnum.ContainsKey(cardlabel))
		{
			string securityCheck = Global._getSecuritySigning(cardlabel);
			object cardsnumStr = Global._system_cardsnum_str[cardlabel];
			// The string table can hold non-string values, for example after loading from JSON, so
			// the value is coerced before it is passed to the signing check.
			if (!(cardsnumStr is string))
			{
				cardsnumStr = RuntimeServices.Coerce(cardsnumStr, typeof(string));
			}
			if (securityCheck == Global._calculateSecuritySigning(cardlabel, (string)cardsnumStr))
			{
				int newCount = RuntimeServices.UnboxInt32(Global._system_cardsnum[cardlabel]) - 1;
				// A count of 0 gives -1 here, so spending is refused and neither table is touched.
				if (newCount >= 0)
				{
					// Spend totals share the same two tables under the card label plus ";spend",
					// so they are written out and read back together with the counts.
					string spendKey = cardlabel + ";spend";
					if (Global._system_cardsnum.ContainsKey(spendKey))
					{
						int spent = RuntimeServices.UnboxInt32(Global._system_cardsnum[spendKey]);
						Global._system_cardsnum[spendKey] = spent + 1;
						// The string mirror is rebuilt from the integer table so the two never
						// disagree for this key.
						Global._system_cardsnum_str[spendKey] = Global._system_cardsnum[spendKey].ToString();
					}
					else
					{
						Global._system_cardsnum.Add(spendKey, 1);
						Global._system_cardsnum_str.Add(spendKey, "1");
					}
					// The integer table and the string mirror are updated together. The signing
					// below is regenerated from the string form only, and only for the card label,
					// not for the spend key.
					Global._system_cardsnum[cardlabel] = newCount;
					Global._system_cardsnum_str[cardlabel] = newCount.ToString();
					object updatedStr = Global._system_cardsnum_str[cardlabel];
					if (!(updatedStr is string))
					{
						updatedStr = RuntimeServices.Coerce(updatedStr, typeof(string));
					}
					Global._generateSecuritySignings(cardlabel, (string)updatedStr);
					// Persists right away, so every successful spend is written to ctiming.ini
					// before control returns.
					Global.globalBus.SendMessage("c_StartController_command_createLocalCardsConfig");
				}
			}
		}
	}

	/// <summary>
	/// Writes all card data as one base64 blob to ctiming.ini. Each card table is serialized with
	/// sj and the segments are joined with "|". The counts table is put in front of all cards,
	/// because c_StartController_command_readLocalCardsConfig treats segment 0 as counts and every
	/// later segment as a card.
	/// </summary>
	public virtual void c_StartController_command_createLocalCardsConfig()
	{
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		foreach (DictionaryEntry item in Global._fullCardsMap)
		{
			UnityScript.Lang.Array array2 = array;
			object value = item.Value;
			if (!(value is System.Collections.Hashtable))
			{
				value = RuntimeServices.Coerce(value, typeof(System.Collections.Hashtable));
			}
			array2.Push(Global.sj((System.Collections.Hashtable)value));
		}
		// Unshift puts the counts first, after the cards have been pushed. Pushing it last would
		// make the reader take the first card as the counts table.
		array.Unshift(Global.sj(Global._system_cardsnum_str));
		Persist.writeStringToFilePersist(CommonUtils.base64encode(array.Join("|")), "ctiming.ini");
	}

	/// <summary>
	/// Reverses c_StartController_command_createLocalCardsConfig. It base64-decodes, splits on "|",
	/// parses segment 0 as the counts table and each remaining segment as a card. When isnew is
	/// true it reads the copy written by writeStringToFilePersist; otherwise it reads through
	/// readStringFromFile, which is what the startup chain does. There is no try here, so a parse
	/// failure propagates to the caller.
	/// </summary>
	private void c_StartController_command_readLocalCardsConfig(bool isnew)
	{
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)CommonUtils.base64decode(isnew ? Persist.readStringFromFilePersist("ctiming.ini") : Persist.readStringFromFile("ctiming.ini")).Split('|');
		// sjread parses an array, so each segment is wrapped in brackets and element 0 of the
		// result is taken as the object.
		object obj = RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", (object)"[", array[0]), (object)"]");
		if (!(obj is string))
		{
			obj = RuntimeServices.Coerce(obj, typeof(string));
		}
		UnityScript.Lang.Array array2 = Global.sjread((string)obj);
		object obj2 = array2[0];
		if (!(obj2 is System.Collections.Hashtable))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(System.Collections.Hashtable));
		}
		System.Collections.Hashtable system_cardsnum_str = (System.Collections.Hashtable)obj2;
		// The string table is replaced wholesale, while the integer table is only overwritten key
		// by key below. Keys already in _system_cardsnum that are not in the file therefore keep
		// their old values.
		Global._system_cardsnum_str = system_cardsnum_str;
		foreach (DictionaryEntry item in Global._system_cardsnum_str)
		{
			System.Collections.Hashtable system_cardsnum = Global._system_cardsnum;
			object key = item.Key;
			object value = item.Value;
			if (!(value is string))
			{
				value = RuntimeServices.Coerce(value, typeof(string));
			}
			// int.Parse throws on a non-numeric count, which stops the whole read.
			system_cardsnum[key] = int.Parse((string)value);

			object key2 = item.Key;
			if (!(key2 is string))
			{
				key2 = RuntimeServices.Coerce(key2, typeof(string));
			}
			string v1 = (string)key2;
			object value2 = item.Value;
			if (!(value2 is string))
			{
				value2 = RuntimeServices.Coerce(value2, typeof(string));
			}
			// A signing is regenerated for every loaded entry, spend keys included, so a later
			// c_StartController_command_spendSomeCard check compares against values derived from
			// what was just read.
			Global._generateSecuritySignings(v1, (string)value2);
		}
		// Drops the counts segment so the loop below sees only card segments.
		array.Shift();
		foreach (string item2 in array)
		{
			UnityScript.Lang.Array array3 = Global.sjread("[" + item2 + "]");
			object obj3 = array3[0];
			if (!(obj3 is System.Collections.Hashtable))
			{
				obj3 = RuntimeServices.Coerce(obj3, typeof(System.Collections.Hashtable));
			}
			System.Collections.Hashtable hashtable = (System.Collections.Hashtable)obj3;
			// Cards are keyed by their own "cardlabel" field. A card that already exists is
			// replaced as a whole table, not merged.
			if (Global._fullCardsMap.ContainsKey(hashtable["cardlabel"]))
			{
				Global._fullCardsMap[hashtable["cardlabel"]] = hashtable;
				continue;
			}
			Global._fullCardsMap.Add((object)hashtable["cardlabel"], (object)hashtable);
		}
	}

	public virtual void c_StartController_command_SaveTutorialProgress()
	{
		// Writes the seven tutorial flags as "1" or "0" separated by "|", for example
		// "1|0|0|1|0|0|0". _read_ProfilesDatas_next_HLP reads them back by position 0 to 6, so the
		// order here must not change.
		Persist.writeStringToFilePersist((Global._isTutorial_hasUsedSpell ? "1" : "0") + "|" + (Global._isTutorial_hasUsedTrap ? "1" : "0") + "|" + (Global._isTutorial_hasUsedWall ? "1" : "0") + "|" + (Global._isTutorial_hasUsedBreak ? "1" : "0") + "|" + (Global._isTutorial_hasUsedFlagHugeWave ? "1" : "0") + "|" + (Global._isTutorial_hasDroppedEmerald ? "1" : "0") + "|" + (Global._isTutorial_hasExplodedEmerald ? "1" : "0"), "hlp.dat");
	}

	public virtual void c_StartController_command_SaveMissionProgress()
	{
		// Mission progress is stored as comma-joined values, base64-encoded. _read_ProfilesDatas
		// splits on "," after decoding.
		Persist.writeStringToFilePersist(CommonUtils.base64encode(Global._missionProgress.Join(",")), "astra.dat");
	}

	/// <summary>
	/// Loads the five profile names and the selected index. A valid pair of files means
	/// profiles.dat has exactly five lines and cprofile.dat holds 0 to 4; that pair continues the
	/// chain directly. An invalid or unreadable pair is replaced by defaults and the chain resumes
	/// through the corrupted-file message. A missing profiles.dat gets defaults silently.
	/// </summary>
	public virtual void _readProfiles()
	{
		// These three flags are reset on every load so a previous profile's tutorial state does
		// not carry over.
		Global._isTutorialBuildHasSet = (Global._isTutorialManaHasTaken = (Global._isTutorialManaHasTakenForCheck = false));
		Global._profiles.Clear();
		if (Persist._isExistsFile(Persist.pathForDocumentsFilePersistJust("profiles.dat")))
		{
			try
			{
				UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)Persist.readStringFromFilePersistJust("profiles.dat").Split('\n');
				string text = null;
				text = Persist.readStringFromFilePersistJust("cprofile.dat");
				// For example, cprofile.dat "2" with five name lines is accepted. "5", or a file
				// with four lines, goes to the else branch. A non-numeric value throws and lands
				// in the catch, which has the same effect.
				if (int.Parse(text) >= 0 && int.Parse(text) <= 4 && array.length == 5)
				{
					// The same index string goes into Persist and into both the loaded and
					// selected fields, so they agree until the player changes the selection.
					string value = (Persist._profilenum = text);
					value = (Global._selectedProfileNumLoaded = value);
					value = (Global._selectedProfileNum = value);
					int num = 0;
					// Profile numbers come from line order, so line k of profiles.dat is profile
					// k.
					foreach (string item in array)
					{
						Global._profiles.Push(new System.Collections.Hashtable
						{
							{
								"num",
								num.ToString()
							},
							{
								"name",
								item
							}
						});
						if (Global._selectedProfileNum == num.ToString())
						{
							Global._selectedProfileName = item;
						}
						num++;
					}
					c_StartController_command_continue_other();
				}
				else
				{
					_autoCreateProfiles();
					// The name of the next step is passed instead of calling it, so the chain
					// resumes from the message handler.
					Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "c_StartController_command_continue_other");
				}
			}
			catch (Exception)
			{
				_autoCreateProfiles();
				Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "c_StartController_command_continue_other");
			}
			return;
		}
		_autoCreateProfiles();
		c_StartController_command_continue_other();
	}

	/// <summary>
	/// Writes the loaded profile index and the names one per line. With five profiles this produces
	/// exactly the five lines _readProfiles requires.
	/// </summary>
	public virtual void c_StartController_command_SaveProfiles()
	{
		Persist.writeStringToFilePersistJust(Global._selectedProfileNumLoaded, "cprofile.dat");
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		foreach (System.Collections.Hashtable item in Global._profiles)
		{
			array.Push((object)item["name"]);
		}
		Persist.writeStringToFilePersistJust(array.Join("\n"), "profiles.dat");
	}

	/// <summary>
	/// Resets all five profile slots. It deletes each slot's level save, mission file and tutorial
	/// file, ignoring any errors, writes five default names with profile 0 selected, and fills
	/// _profiles to match. _profiles is expected to be empty beforehand, which _readProfiles
	/// ensures by clearing it.
	/// </summary>
	private void _autoCreateProfiles()
	{
		for (int i = 0; i < 5; i++)
		{
			try
			{
				// File.Delete does nothing for a missing file but throws for a missing directory.
				// The empty catch lets a slot without a folder be skipped.
				File.Delete(Persist.pathForDocumentsFilePersistJust(i + "/" + Global._globalLevelSaveFileName));
				File.Delete(Persist.pathForDocumentsFilePersistJust(i + "/astra.dat"));
				File.Delete(Persist.pathForDocumentsFilePersistJust(i + "/hlp.dat"));
			}
			catch (Exception)
			{
			}
		}
		Persist.writeStringToFilePersistJust("ccccccc\nccccccc\nccccccc\nccccccc\nccccccc", "profiles.dat");
		Persist.writeStringToFilePersistJust("0", "cprofile.dat");
		Persist._profilenum = "0";
		for (int j = 0; j < 5; j++)
		{
			Global._profiles.Push(new System.Collections.Hashtable
			{
				{
					"num",
					j.ToString()
				},
				{
					"name",
					"ccccccc"
				}
			});
		}
		Global._selectedProfileNum = "0";
		Global._selectedProfileNumLoaded = "0";
		Global._selectedProfileName = "ccccccc";
	}

	/// <summary>
	/// Resets mission progress to 31 entries of "0" (indexes 0 through 30 inclusive) and saves it,
	/// so astra.dat exists for later reads.
	/// </summary>
	private void __read_ProfilesDatas_catch_for_ASTRADAT()
	{
		Global._missionProgress = new UnityScript.Lang.Array();
		for (int i = 0; i <= 30; i++)
		{
			Global._missionProgress.Push("0");
		}
		c_StartController_command_SaveMissionProgress();
	}

	/// <summary>
	/// Designer builds store the level as plain text one higher than _userLevel. "1" here reads
	/// back as level 0.
	/// </summary>
	public virtual void __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild()
	{
		Persist.writeStringToFilePersist("1", Global._globalLevelSaveFileName);
		Global._userLevel = 0;
	}

	/// <summary>
	/// Non-designer builds store the level through _cryptLevel and base64 instead of plain text.
	/// </summary>
	public virtual void __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild_NO()
	{
		Persist.writeStringToFilePersist(CommonUtils.base64encode(Global._cryptLevel(1).ToString()), Global._globalLevelSaveFileName);
		Global._userLevel = 0;
	}

	/// <summary>
	/// Loads mission progress, then moves on to the tutorial flags. A missing astra.dat is replaced
	/// by defaults and the chain continues directly. A file that fails to decode is replaced too,
	/// but the chain resumes only through the corrupted-file message.
	/// </summary>
	public virtual void _read_ProfilesDatas()
	{
		if (Persist._isExistsFile(Persist.pathForDocumentsFilePersist("astra.dat")))
		{
			try
			{
				Global._missionProgress = (UnityScript.Lang.Array)(System.Array)CommonUtils.base64decode(Persist.readStringFromFilePersist("astra.dat")).Split(',');
				// The next step is called inside the try, so any exception it lets escape would
				// also be handled by the catch below.
				_read_ProfilesDatas_next_HLP();
			}
			catch (Exception)
			{
				__read_ProfilesDatas_catch_for_ASTRADAT();
				Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "_read_ProfilesDatas_next_HLP");
			}
			return;
		}
		__read_ProfilesDatas_catch_for_ASTRADAT();
		_read_ProfilesDatas_next_HLP();
	}

	public virtual void _read_ProfilesDatas_next_HLP()
	{
		// All seven flags start false, so a missing hlp.dat means no tutorial step has been done.
		Global._isTutorial_hasUsedSpell = Global._isTutorial_hasUsedTrap = Global._isTutorial_hasUsedWall = Global._isTutorial_hasUsedBreak = Global._isTutorial_hasUsedFlagHugeWave = Global._isTutorial_hasDroppedEmerald = Global._isTutorial_hasExplodedEmerald = false;
		if (Persist._isExistsFile(Persist.pathForDocumentsFilePersist("hlp.dat")))
		{
			try
			{
				// Fields are read by position. Each is true only when it parses to exactly 1, so
				// "2" gives false and a non-numeric field throws into the catch.
				UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)Persist.readStringFromFilePersist("hlp.dat").Split('|');
				object obj = array[0];
				if (!(obj is string))
				{
					obj = RuntimeServices.Coerce(obj, typeof(string));
				}
				Global._isTutorial_hasUsedSpell = int.Parse((string)obj) == 1;
				object obj2 = array[1];
				if (!(obj2 is string))
				{
					obj2 = RuntimeServices.Coerce(obj2, typeof(string));
				}
				Global._isTutorial_hasUsedTrap = int.Parse((string)obj2) == 1;
				object obj3 = array[2];
				if (!(obj3 is string))
				{
					obj3 = RuntimeServices.Coerce(obj3, typeof(string));
				}
				Global._isTutorial_hasUsedWall = int.Parse((string)obj3) == 1;
				object obj4 = array[3];
				if (!(obj4 is string))
				{
					obj4 = RuntimeServices.Coerce(obj4, typeof(string));
				}
				Global._isTutorial_hasUsedBreak = int.Parse((string)obj4) == 1;
				object obj5 = array[4];
				if (!(obj5 is string))
				{
					obj5 = RuntimeServices.Coerce(obj5, typeof(string));
				}
				Global._isTutorial_hasUsedFlagHugeWave = int.Parse((string)obj5) == 1;
				object obj6 = array[5];
				if (!(obj6 is string))
				{
					obj6 = RuntimeServices.Coerce(obj6, typeof(string));
				}
				Global._isTutorial_hasDroppedEmerald = int.Parse((string)obj6) == 1;
				object obj7 = array[6];
				if (!(obj7 is string))
				{
					obj7 = RuntimeServices.Coerce(obj7, typeof(string));
				}
				Global._isTutorial_hasExplodedEmerald = int.Parse((string)obj7) == 1;
				_read_ProfilesDatas_next_CURLVL();
			}
			catch (Exception)
			{
				try
				{
					// The unreadable file is removed so it does not fail again on the next start.
					// A failed delete is ignored.
					File.Delete(Persist.pathForDocumentsFilePersist("hlp.dat"));
				}
				catch (Exception)
				{
				}
				// Resets the flags a second time because fields parsed before the failure may
				// already have been set to true.
				Global._isTutorial_hasUsedSpell = false;
				Global._isTutorial_hasUsedTrap = false;
				Global._isTutorial_hasUsedWall = false;
				Global._isTutorial_hasUsedBreak = false;
				Global._isTutorial_hasUsedFlagHugeWave = false;
				Global._isTutorial_hasDroppedEmerald = false;
				Global._isTutorial_hasExplodedEmerald = false;
				Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "_read_ProfilesDatas_next_CURLVL");
			}
			return;
		}
		_read_ProfilesDatas_next_CURLVL();
	}

	/// <summary>
	/// Loads the player's level for the current profile. Designer builds read a plain integer;
	/// other builds base64-decode the value and pass it through _uncryptLevel. In both, a result
	/// outside 0 to 30 rewrites the default and sets level 0, but the chain still continues. Only a
	/// parse exception diverts it to the corrupted-file message.
	/// </summary>
	public virtual void _read_ProfilesDatas_next_CURLVL()
	{
		if (Global.isGameDesignerBuild)
		{
			if (Persist._isExistsFile(Persist.pathForDocumentsFilePersist(Global._globalLevelSaveFileName)))
			{
				try
				{
					// For example, a file holding "5" gives _userLevel 4, while "0" gives -1 and
					// "32" gives 31, and both of those are reset below.
					Global._userLevel = int.Parse(Persist.readStringFromFilePersist(Global._globalLevelSaveFileName)) - 1;
					if (Global._userLevel < 0 || Global._userLevel > 30)
					{
						__read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild();
					}
					// StartCoroutine runs the final step up to its first yield before returning.
					StartCoroutine(c_StartController_command_continue_superother());
				}
				catch (Exception)
				{
					__read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild();
					Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "c_StartController_command_continue_superother");
				}
			}
			else
			{
				__read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild();
				StartCoroutine(c_StartController_command_continue_superother());
			}
		}
		else if (Persist._isExistsFile(Persist.pathForDocumentsFilePersist(Global._globalLevelSaveFileName)))
		{
			try
			{
				Global._userLevel = Global._uncryptLevel(int.Parse(CommonUtils.base64decode(Persist.readStringFromFilePersist(Global._globalLevelSaveFileName))) - 1);
				if (Global._userLevel < 0 || Global._userLevel > 30)
				{
					__read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild_NO();
				}
				StartCoroutine(c_StartController_command_continue_superother());
			}
			catch (Exception)
			{
				__read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild_NO();
				Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "c_StartController_command_continue_superother");
			}
		}
		else
		{
			__read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild_NO();
			StartCoroutine(c_StartController_command_continue_superother());
		}
	}

	/// <summary>
	/// Entry point for resuming after the profile corrupted-file message. Its name is the one
	/// _readProfiles passes along.
	/// </summary>
	public virtual void c_StartController_command_continue_other()
	{
		_read_ProfilesDatas();
	}

	/// <summary>
	/// Final loading step. It reads card data, level definitions and briefs, and the map, cooldown,
	/// spell, build and NPC configs, then copies selected tuning values out of the parsed configs
	/// into Global. After a half-second pause it starts the game. Order matters: briefs attach to
	/// levels that must already exist, and the lookups below need the configs loaded first.
	/// </summary>
	public virtual IEnumerator c_StartController_command_continue_superother()
	{
		c_StartController_command_readLocalCardsConfig(false);
		if (Global.isGameDesignerBuild)
		{
			_readLevels_files();
		}
		else
		{
			_readLevels_onefile();
		}
		// _parseLevelBriefAndAdd indexes _gameLevels by number and casts the result, so a brief
		// line without a matching level fails. Levels must be loaded before this call.
		_readLevelsBrief_onefile();
		getConfig_GlobalMap();
		getConfig_cooldowns();
		getConfig_SPELLS();
		getConfig_BUILDS();
		getConfig_NPCS();
		// Keys take the form "name:param", split on ":" into the nested tables built by
		// getConfig_NPCS. A missing key leaves the Global value as it was.
		if (Global._containskeys(Global._configNPCS, "wooddrummer:damagepercentbonus", ":"))
		{
			string val = (string)Global._getValueByKeys(Global._configNPCS, "wooddrummer:damagepercentbonus", ":");
			// Floats are parsed with the invariant culture, so "0.25" works whatever the device
			// locale. Integers use plain int.Parse.
			Global._drummerDamagePercentBonus = float.Parse(val, CultureInfo.InvariantCulture);
		}
		if (Global._containskeys(Global._configNPCS, "jackpumpkinhead:numberattack", ":"))
		{
			string val2 = (string)Global._getValueByKeys(Global._configNPCS, "jackpumpkinhead:numberattack", ":");
			Global._jackpumpkinhead_numberattack_config = int.Parse(val2);
		}
		if (Global._containskeys(Global._configNPCS, "jackpumpkinhead:pauseoutmin", ":"))
		{
			string val3 = (string)Global._getValueByKeys(Global._configNPCS, "jackpumpkinhead:pauseoutmin", ":");
			Global._jackpumpkinhead_pauseOutMin_config = float.Parse(val3, CultureInfo.InvariantCulture);
		}
		if (Global._containskeys(Global._configNPCS, "jackpumpkinhead:pauseoutmax", ":"))
		{
			string val4 = (string)Global._getValueByKeys(Global._configNPCS, "jackpumpkinhead:pauseoutmax", ":");
			Global._jackpumpkinhead_pauseOutMax_config = float.Parse(val4, CultureInfo.InvariantCulture);
		}
		if (Global._containskeys(Global._configNPCS, "kinggnome:mobsrandom", ":"))
		{
			string val2 = (string)Global._getValueByKeys(Global._configNPCS, "kinggnome:mobsrandom", ":");
			Global._kinggnome_mobsrandom_config = val2;
		}
		if (Global._containskeys(Global._configNPCS, "kinggnome:pauseoutmin", ":"))
		{
			string val5 = (string)Global._getValueByKeys(Global._configNPCS, "kinggnome:pauseoutmin", ":");
			Global._kinggnome_pauseOutMin_config = float.Parse(val5, CultureInfo.InvariantCulture);
		}
		if (Global._containskeys(Global._configNPCS, "kinggnome:pauseoutmax", ":"))
		{
			string val6 = (string)Global._getValueByKeys(Global._configNPCS, "kinggnome:pauseoutmax", ":");
			Global._kinggnome_pauseOutMax_config = float.Parse(val6, CultureInfo.InvariantCulture);
		}
		if (Global._containskeys(Global._configNPCS, "kinggnome:tankdestroypercent", ":"))
		{
			string val7 = (string)Global._getValueByKeys(Global._configNPCS, "kinggnome:tankdestroypercent", ":");
			Global._kinggnome_tankdestroypercent_config = float.Parse(val7, CultureInfo.InvariantCulture);
		}
		// Building values come from the table filled by getConfig_BUILDS, using the same
		// "name:param" lookup.
		if (Global._containskeys(Global._configBUILDS, "icetowermunchkins:durationslowage", ":"))
		{
			string val8 = (string)Global._getValueByKeys(Global._configBUILDS, "icetowermunchkins:durationslowage", ":");
			Global._icetower_durationslowage = float.Parse(val8, CultureInfo.InvariantCulture);
		}
		if (Global._containskeys(Global._configBUILDS, "icetowermunchkins:percentslowage", ":"))
		{
			string val9 = (string)Global._getValueByKeys(Global._configBUILDS, "icetowermunchkins:percentslowage", ":");
			Global._icetower_percentslowage = float.Parse(val9, CultureInfo.InvariantCulture);
		}
		if (Global._containskeys(Global._configBUILDS, "managenerator:bubblehidetime", ":"))
		{
			string val10 = (string)Global._getValueByKeys(Global._configBUILDS, "managenerator:bubblehidetime", ":");
			Global._managenerator_manabubble_hidetime = float.Parse(val10, CultureInfo.InvariantCulture);
		}
		if (Global._containskeys(Global._configBUILDS, "managenerator:startbattlemana", ":"))
		{
			string val11 = (string)Global._getValueByKeys(Global._configBUILDS, "managenerator:startbattlemana", ":");
			Global._system_manacount_from_config = int.Parse(val11);
		}
		if (Global._containskeys(Global._configBUILDS, "managenerator:pausebeforestartwave", ":"))
		{
			string val12 = (string)Global._getValueByKeys(Global._configBUILDS, "managenerator:pausebeforestartwave", ":");
			Global._system_pausebeforestartwave_from_config = float.Parse(val12, CultureInfo.InvariantCulture);
		}
		// Nothing after the configs depends on this pause. It only delays the switch to the game
		// interface.
		yield return new WaitForSeconds(0.5f);
		Global.globalBus.SendMessage("c_StartController_command_StartGame");
	}

	/// <summary>
	/// Reads levels.ini from the non-persist documents path. Each line has its CR, LF and spaces
	/// removed, is base64-decoded and parsed as the level with that line's index. A placeholder
	/// level (map 1, no cards or waves, 10 slots) is then added at the index after the last line.
	/// For example, three lines give levels "0" to "2" plus a placeholder "3". A missing file adds
	/// nothing.
	/// </summary>
	private void _readLevels_onefile()
	{
		if (!Persist._isExistsFile(Persist.pathForDocumentsFile("levels.ini")))
		{
			return;
		}
		string text = Persist.readStringFromFile("levels.ini");
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)text.Split('\n');
		int num = 0;
		foreach (string item2 in array)
		{
			string text2 = item2.Replace("\n", string.Empty);
			text2 = text2.Replace("\r", string.Empty);
			text2 = text2.Replace(" ", string.Empty);
			_parseLevelAndAdd(CommonUtils.base64decode(text2), num);
			num++;
		}
		if (!Global._gameLevels.ContainsKey(num.ToString()))
		{
			Global._gameLevels.Add((object)num.ToString(), (object)new System.Collections.Hashtable
			{
				{
					"map",
					1
				},
				{
					"cards",
					new System.Collections.Hashtable()
				},
				{
					"waves",
					new UnityScript.Lang.Array()
				},
				{
					"waveshash",
					new System.Collections.Hashtable()
				},
				{
					"slots",
					10
				}
			});
		}
	}

	/// <summary>
	/// Same line handling as _readLevels_onefile, but each decoded line is parsed as a brief and
	/// attached to the level with that index.
	/// </summary>
	private void _readLevelsBrief_onefile()
	{
		if (!Persist._isExistsFile(Persist.pathForDocumentsFile("lb.ini")))
		{
			return;
		}
		string text = Persist.readStringFromFile("lb.ini");
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)text.Split('\n');
		int num = 0;
		foreach (string item2 in array)
		{
			string text2 = item2.Replace("\n", string.Empty);
			text2 = text2.Replace("\r", string.Empty);
			text2 = text2.Replace(" ", string.Empty);
			_parseLevelBriefAndAdd(CommonUtils.base64decode(text2), num);
			num++;
		}
	}

	/// <summary>
	/// Designer builds keep one plain-text file per level, named level1.txt and upward, which fills
	/// indexes 0 to count-1. A missing file within that range is skipped. The placeholder level
	/// then takes index count.
	/// </summary>
	private void _readLevels_files()
	{
		int num = howManyLevelsWeHave();
		for (int i = 0; i < num; i++)
		{
			string text = "level" + (i + 1) + ".txt";
			if (Persist._isExistsFile(Persist.pathForDocumentsFile(text)))
			{
				string val = Persist.readStringFromFile(text);
				_parseLevelAndAdd(val, i);
			}
		}
		// Unlike the one-file reader, this uses Add without a ContainsKey check. Hashtable.Add
		// throws if index count is already present in _gameLevels.
		Global._gameLevels.Add((object)num.ToString(), (object)new System.Collections.Hashtable
		{
			{
				"map",
				1
			},
			{
				"cards",
				new System.Collections.Hashtable()
			},
			{
				"waves",
				new UnityScript.Lang.Array()
			},
			{
				"waveshash",
				new System.Collections.Hashtable()
			},
			{
				"slots",
				10
			}
		});
	}

	/// <summary>
	/// Each line of a brief is "character=description", split on "=". The list is stored under the
	/// key "bfrief" of the level sl, replacing any earlier brief for that level.
	/// </summary>
	private void _parseLevelBriefAndAdd(string curLevelBrief, int sl)
	{
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		UnityScript.Lang.Array array2 = (UnityScript.Lang.Array)(System.Array)curLevelBrief.Split('\n');
		foreach (string item in array2)
		{
			string text = item.Replace("\n", string.Empty);
			text = text.Replace("\r", string.Empty);
			UnityScript.Lang.Array array3 = (UnityScript.Lang.Array)(System.Array)text.Split('=');
			array.Push(new System.Collections.Hashtable
			{
				{
					"charachter",
					array3[0]
				},
				{
					"description",
					array3[1]
				}
			});
		}
		((System.Collections.Hashtable)Global._gameLevels[sl.ToString()])["bfrief"] = array;
	}

	private void _parseLevelAndAdd(string curLevel, int sl)
	{
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)curLevel.Split('\n');
		object obj = array[0];
		if (!(obj is string))
		{
			obj = RuntimeServices.Coerce(obj, typeof(string));
		}
		int num = int.Parse((string)obj);
		object obj2 = array[1];
		if (!(obj2 is string))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(string));
		}
		int num2 = int.Parse((string)obj2);
		UnityScript.Lang.Array array2 = (UnityScript.Lang.Array)(System.Array)array[2].ToString().Split(',');
		System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
		foreach (string item2 in array2)
		{
			string text = item2.Replace("\n", string.Empty);
			text = text.Replace("\r", string.Empty);
			if (!hashtable.ContainsKey(text))
			{
				// Duplicate card labels collapse into one key. Only CR and LF are removed here, so
				// spaces around labels stay part of the key.
				hashtable.Add((object)text, true);
			}
		}
		// Removes the three header lines so the loop below sees only wave lines.
		array.Shift();
		array.Shift();
		array.Shift();
		UnityScript.Lang.Array array3 = new UnityScript.Lang.Array();
		System.Collections.Hashtable hashtable2 = new System.Collections.Hashtable();
		foreach (string item3 in array)
		{
			string text2 = item3.Replace("\n", string.Empty);
			text2 = text2.Replace("\r", string.Empty);
			text2 = text2.Replace(" ", string.Empty);
			if (text2 != string.Empty)
			{
				// A wave line reads "huge=formationKey=pause=type-count,type-count", with spaces
				// already removed. For example, "1=a=2.5=goblin-2,orc-1" gives one wave of three
				// entries, all marked huge with wpause "2.5".
				UnityScript.Lang.Array array4 = (UnityScript.Lang.Array)(System.Array)text2.Split('=');
				object obj3 = array4[0];
				if (!(obj3 is string))
				{
					obj3 = RuntimeServices.Coerce(obj3, typeof(string));
				}
				// Only exactly 1 marks the wave as huge; any other number gives false.
				bool flag = int.Parse((string)obj3) == 1;
				// The formation field is a key into Global._mapFormation. Its mapped value, not
				// the key, is stored on each entry.
				object obj4 = Global._mapFormation[array4[1]];
				if (!(obj4 is string))
				{
					obj4 = RuntimeServices.Coerce(obj4, typeof(string));
				}
				string formation = (string)obj4;
				object obj5 = array4[2];
				if (!(obj5 is string))
				{
					obj5 = RuntimeServices.Coerce(obj5, typeof(string));
				}
				// The pause is parsed with the invariant culture but stored back through
				// ToString(), which uses the current culture.
				float num3 = float.Parse((string)obj5, CultureInfo.InvariantCulture);
				UnityScript.Lang.Array array5 = (UnityScript.Lang.Array)(System.Array)array4[3].ToString().Split(',');
				UnityScript.Lang.Array array6 = new UnityScript.Lang.Array();
				foreach (string item4 in array5)
				{
					string text3 = item4.Replace("\n", string.Empty);
					text3 = text3.Replace("\r", string.Empty);
					UnityScript.Lang.Array array7 = (UnityScript.Lang.Array)(System.Array)text3.Split('-');
					object obj6 = array7[1];
					if (!(obj6 is string))
					{
						obj6 = RuntimeServices.Coerce(obj6, typeof(string));
					}
					int num4 = int.Parse((string)obj6);
					object obj7 = array7[0];
					if (!(obj7 is string))
					{
						obj7 = RuntimeServices.Coerce(obj7, typeof(string));
					}
					string type = (string)obj7;
					// Each "type-count" pair is expanded into count separate entries, so "orc-3"
					// adds three identical entries. A count of 0 adds nothing.
					for (int num5 = 0; num5 < num4; num5++)
					{
						array6.Push(new System.Collections.Hashtable
						{
							{
								"type",
								type
							},
							{
								"formation",
								formation
							},
							{
								"isHuge",
								flag
							},
							{
								"wpause",
								num3.ToString()
							}
						});
						// waveshash collects each enemy type that appears in any wave of the
						// level, once.
						if (!hashtable2.ContainsKey(type))
						{
							hashtable2.Add((object)type, true);
						}
					}
				}
				array3.Push(array6);
			}
		}
		if (!Global._gameLevels.ContainsKey(sl.ToString()))
		{
			Global._gameLevels.Add((object)sl.ToString(), (object)new System.Collections.Hashtable
			{
				{
					"map",
					num
				},
				{
					"cards",
					hashtable
				},
				{
					"waves",
					array3
				},
				{
					"waveshash",
					hashtable2
				},
				{
					"slots",
					num2
				}
			});
		}
	}

	/// <summary>
	/// Loads global map points from gmap.ogb as plain text in designer builds, or from base64
	/// gtiming.ini otherwise. A missing file returns before clearing, so earlier points stay. Each
	/// line "key,x,y,ismission" is grouped under its key, and the keys are then collected as floats
	/// in ascending order into _configGlobalMapArr.
	/// </summary>
	private void getConfig_GlobalMap()
	{
		if (!Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "gmap.ogb" : "gtiming.ini")))
		{
			return;
		}
		Global._configGlobalMap.Clear();
		string text = string.Empty;
		text = (Global.isGameDesignerBuild ? Persist.readStringFromFile("gmap.ogb") : CommonUtils.base64decode(Persist.readStringFromFile("gtiming.ini")));
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)text.Split('\n');
		foreach (string item in array)
		{
			string text2 = item.Replace("\n", string.Empty);
			text2 = text2.Replace("\r", string.Empty);
			text2 = text2.Replace(" ", string.Empty);
			if (!(text2 != string.Empty))
			{
				continue;
			}
			UnityScript.Lang.Array array2 = (UnityScript.Lang.Array)(System.Array)text2.Split(',');
			// Lines that do not have exactly four comma fields are skipped without any message.
			if (array2.length != 4)
			{
				continue;
			}
			// A key seen before appends to its list, so points under one key keep file order.
			if (Global._configGlobalMap.ContainsKey(array2[0]))
			{
				UnityScript.Lang.Array array3 = Global._configGlobalMap[array2[0]] as UnityScript.Lang.Array;
				object obj = array2[1];
				if (!(obj is string))
				{
					obj = RuntimeServices.Coerce(obj, typeof(string));
				}
				float x = int.Parse((string)obj);
				object obj2 = array2[2];
				if (!(obj2 is string))
				{
					obj2 = RuntimeServices.Coerce(obj2, typeof(string));
				}
				// The y value is flipped against a 1080 height. For example, a file y of 80
				// becomes 1000.
				int num = 1080 - int.Parse((string)obj2);
				object obj3 = array2[3];
				if (!(obj3 is string))
				{
					obj3 = RuntimeServices.Coerce(obj3, typeof(string));
				}
				array3.Push(new System.Collections.Hashtable
				{
					{
						"pos",
						new Vector2(x, num)
					},
					{
						"ismission",
						int.Parse((string)obj3)
					}
				});
				continue;
			}
			Global._configGlobalMap.Add((object)array2[0], (object)new UnityScript.Lang.Array());
			UnityScript.Lang.Array array4 = Global._configGlobalMap[array2[0]] as UnityScript.Lang.Array;
			object obj4 = array2[1];
			if (!(obj4 is string))
			{
				obj4 = RuntimeServices.Coerce(obj4, typeof(string));
			}
			float x2 = int.Parse((string)obj4);
			object obj5 = array2[2];
			if (!(obj5 is string))
			{
				obj5 = RuntimeServices.Coerce(obj5, typeof(string));
			}
			int num2 = 1080 - int.Parse((string)obj5);
			object obj6 = array2[3];
			if (!(obj6 is string))
			{
				obj6 = RuntimeServices.Coerce(obj6, typeof(string));
			}
			array4.Push(new System.Collections.Hashtable
			{
				{
					"pos",
					new Vector2(x2, num2)
				},
				{
					"ismission",
					int.Parse((string)obj6)
				}
			});
		}
		UnityScript.Lang.Array array5 = new UnityScript.Lang.Array();
		foreach (DictionaryEntry item2 in Global._configGlobalMap)
		{
			UnityScript.Lang.Array array6 = array5;
			object key = item2.Key;
			if (!(key is string))
			{
				key = RuntimeServices.Coerce(key, typeof(string));
			}
			// Every map key must parse as a number. A non-numeric key throws here after the points
			// have already been stored.
			array6.Push(float.Parse((string)key, CultureInfo.InvariantCulture));
		}
		array5.Sort();
		Global._configGlobalMapArr = array5;
	}

	/// <summary>
	/// Designer builds count level files. On Android the count is fixed at 30; elsewhere it counts
	/// consecutive level1.txt, level2.txt and so on, stopping at the first gap and checking at most
	/// 100. Other builds use the line count of levels.ini, which includes an empty last entry if
	/// the file ends with a newline.
	/// </summary>
	private int howManyLevelsWeHave()
	{
		int num = 0;
		if (Global.isGameDesignerBuild)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				num = 30;
			}
			else
			{
				for (int i = 0; i < 100; i++)
				{
					if (Persist._isExistsFile(Persist.pathForDocumentsFile("level" + (i + 1) + ".txt")))
					{
						num++;
						continue;
					}
					return num;
				}
			}
		}
		else
		{
			string text = Persist.readStringFromFile("levels.ini");
			UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)text.Split('\n');
			num = array.length;
		}
		return num;
	}

	/// <summary>
	/// Reads NPC tuning lines of the form "npcname:param=value", with spaces removed, into nested
	/// tables keyed first by name, then by param. Values stay strings. A later line with the same
	/// name and param overwrites the earlier one. The table is not cleared first, so entries merge
	/// with whatever it already holds. Malformed lines are skipped and are logged only in designer
	/// builds.
	/// </summary>
	private void getConfig_NPCS()
	{
		if (!Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "config_npcs.txt" : "xtiming.ini")))
		{
			return;
		}
		string text = string.Empty;
		text = (Global.isGameDesignerBuild ? Persist.readStringFromFile("config_npcs.txt") : CommonUtils.base64decode(Persist.readStringFromFile("xtiming.ini")));
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)text.Split('\n');
		foreach (string item in array)
		{
			string text2 = item.Replace("\n", string.Empty);
			text2 = text2.Replace("\r", string.Empty);
			text2 = text2.Replace(" ", string.Empty);
			if (!(text2 != string.Empty))
			{
				continue;
			}
			UnityScript.Lang.Array array2 = (UnityScript.Lang.Array)(System.Array)text2.Split('=');
			if (array2.length == 2)
			{
				UnityScript.Lang.Array array3 = (UnityScript.Lang.Array)(System.Array)((object)array2[0]).ToString().Split(':');
				if (array3.length == 2)
				{
					if (Global._configNPCS.ContainsKey(array3[0]))
					{
						(Global._configNPCS[array3[0]] as System.Collections.Hashtable)[array3[1]] = array2[1];
						continue;
					}
					Global._configNPCS[array3[0]] = new System.Collections.Hashtable();
					(Global._configNPCS[array3[0]] as System.Collections.Hashtable)[array3[1]] = array2[1];
				}
				else if (Global.isGameDesignerBuild)
				{
					Debug.Log("config npcs error: [line] " + text2 + " | right usage: npcname:param=value");
				}
			}
			else if (Global.isGameDesignerBuild)
			{
				Debug.Log("config npcs error: [line] " + text2 + " | right usage: npcname:param=value");
			}
		}
	}

	/// <summary>
	/// Same line format and merge rules as getConfig_NPCS, for buildings, filling
	/// Global._configBUILDS from config_builds.txt or base64 ytiming.ini.
	/// </summary>
	private void getConfig_BUILDS()
	{
		if (!Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "config_builds.txt" : "ytiming.ini")))
		{
			return;
		}
		string text = string.Empty;
		text = (Global.isGameDesignerBuild ? Persist.readStringFromFile("config_builds.txt") : CommonUtils.base64decode(Persist.readStringFromFile("ytiming.ini")));
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)text.Split('\n');
		foreach (string item in array)
		{
			string text2 = item.Replace("\n", string.Empty);
			text2 = text2.Replace("\r", string.Empty);
			text2 = text2.Replace(" ", string.Empty);
			if (!(text2 != string.Empty))
			{
				continue;
			}
			UnityScript.Lang.Array array2 = (UnityScript.Lang.Array)(System.Array)text2.Split('=');
			if (array2.length == 2)
			{
				UnityScript.Lang.Array array3 = (UnityScript.Lang.Array)(System.Array)((object)array2[0]).ToString().Split(':');
				if (array3.length == 2)
				{
					if (Global._configBUILDS.ContainsKey(array3[0]))
					{
						(Global._configBUILDS[array3[0]] as System.Collections.Hashtable)[array3[1]] = array2[1];
						continue;
					}
					Global._configBUILDS[array3[0]] = new System.Collections.Hashtable();
					(Global._configBUILDS[array3[0]] as System.Collections.Hashtable)[array3[1]] = array2[1];
				}
				else if (Global.isGameDesignerBuild)
				{
					Debug.Log("config builds error: [line] " + text2 + " | right usage: buildname:param=value");
				}
			}
			else if (Global.isGameDesignerBuild)
			{
				Debug.Log("config builds error: [line] " + text2 + " | right usage: buildname:param=value");
			}
		}
	}

	/// <summary>
	/// Same line format and merge rules as getConfig_NPCS, for spells, filling Global._configSPELLS
	/// from config_spells.txt or base64 ztiming.ini.
	/// </summary>
	private void getConfig_SPELLS()
	{
		if (!Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "config_spells.txt" : "ztiming.ini")))
		{
			return;
		}
		string text = string.Empty;
		text = (Global.isGameDesignerBuild ? Persist.readStringFromFile("config_spells.txt") : CommonUtils.base64decode(Persist.readStringFromFile("ztiming.ini")));
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)text.Split('\n');
		foreach (string item in array)
		{
			string text2 = item.Replace("\n", string.Empty);
			text2 = text2.Replace("\r", string.Empty);
			text2 = text2.Replace(" ", string.Empty);
			if (!(text2 != string.Empty))
			{
				continue;
			}
			UnityScript.Lang.Array array2 = (UnityScript.Lang.Array)(System.Array)text2.Split('=');
			if (array2.length == 2)
			{
				UnityScript.Lang.Array array3 = (UnityScript.Lang.Array)(System.Array)((object)array2[0]).ToString().Split(':');
				if (array3.length == 2)
				{
					if (Global._configSPELLS.ContainsKey(array3[0]))
					{
						(Global._configSPELLS[array3[0]] as System.Collections.Hashtable)[array3[1]] = array2[1];
						continue;
					}
					Global._configSPELLS[array3[0]] = new System.Collections.Hashtable();
					(Global._configSPELLS[array3[0]] as System.Collections.Hashtable)[array3[1]] = array2[1];
				}
				else if (Global.isGameDesignerBuild)
				{
					Debug.Log("config spells error: [line] " + text2 + " | right usage: spellname:param=value");
				}
			}
			else if (Global.isGameDesignerBuild)
			{
				Debug.Log("config spells error: [line] " + text2 + " | right usage: spellname:param=value");
			}
		}
	}

	/// <summary>
	/// Each non-blank line, with spaces removed, becomes a key set to true in _configCOOLDOWNS.
	/// Keys are only ever added here, never removed.
	/// </summary>
	private void getConfig_cooldowns()
	{
		if (!Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "config_cooldowns.txt" : "rtiming.ini")))
		{
			return;
		}
		string text = string.Empty;
		text = (Global.isGameDesignerBuild ? Persist.readStringFromFile("config_cooldowns.txt") : CommonUtils.base64decode(Persist.readStringFromFile("rtiming.ini")));
		UnityScript.Lang.Array array = (UnityScript.Lang.Array)(System.Array)text.Split('\n');
		foreach (string item in array)
		{
			string text2 = item.Replace("\n", string.Empty);
			text2 = text2.Replace("\r", string.Empty);
			text2 = text2.Replace(" ", string.Empty);
			if (text2 != string.Empty)
			{
				Global._configCOOLDOWNS[text2] = true;
			}
		}
	}

	public virtual void Main()
	{
	}
}
