/*
 * Runs one battle as a Unity component, from loading the field scene to tearing it down. Other
 * controllers reach most of its public methods by name through Global.globalBus.SendMessage.
 * Loading picks a field asset bundle from the row count and the level, then adds its scene.
 * LetStartNewBattle builds the waves, the full card catalogue, a decorative crowd, the emeralds
 * and the row-end markers, pans the camera and opens deck selection. LetStartRealBattleWithDeck
 * then starts the waves, or runs a chained tutorial on user level 0. Nearly all state lives in
 * static Global tables keyed by row strings "0" to "4" or "row_cell", and LetCloseNewBattle
 * empties them before the next load.
 */
using System;
using System.Collections;
using System.Globalization;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Holds only the two music fields below as instance state. Everything else it reads or writes is
/// static state on Global, which other controllers also change between the calls made here.
/// </summary>
[Serializable]
public class c_GameController_Battle : MonoBehaviour
{
    /// <summary>
    /// Time.time when _playBattleRandomMusic last started a battle track. A waiting call starts a
    /// new track only once 180 s plus a random 10–29 s have passed since this value.
    /// </summary>
    private float lastStartMusic = 0;

    /// <summary>
    /// Index 1 to 3 of the last battle track. It starts at -1 so the first pick is never treated as
    /// a repeat and shifted.
    /// </summary>
    private int lastRandomMusic = -1;

    /// <summary>
    /// Shows the loader, chooses the bundle suffix, waits for the bundle download, adds its scene
    /// to the current one, then starts LetStartNewBattle. The 0.1 s yield gives the loader
    /// interface frames to appear before the download begins.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LoadBattleLevel(int rownum)
    {
        // Loader text and progress are reset before the ComlicatedLoader interface is shown, so it
        // does not open with the previous load's values.
        Global._labelComplicatedLoader = "Загрузка...";
        Global._progressComplicatedLoader = 0;
        Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ComlicatedLoader");
        Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "None");
        Global.globalBus.SendMessage("c_GameController_Battle_cheetDisable");
        yield return new WaitForSeconds(0.1f);
        // endfix selects both the bundle and the scene. 1-row and 3-row maps have one field each,
        // while 5-row maps vary with the 1-based level. Example: _userCurrentLevel 7 is level 8,
        // which falls in 6–10 and gives "01_5", so field01_5.unity3d and scene field01_5 are used.
        // Any other rownum, or a 5-row level outside 3–30, leaves endfix empty and the name
        // becomes just "field".
        string endfix = string.Empty;
        if (rownum == 1)
        {
            endfix = "00_1";
        }
        if (rownum == 3)
        {
            endfix = "00_3";
        }
        if (rownum == 5)
        {
            if (Global._userCurrentLevel + 1 >= 3 && Global._userCurrentLevel + 1 <= 5)
            {
                endfix = "00_5";
            }
            if (Global._userCurrentLevel + 1 >= 6 && Global._userCurrentLevel + 1 <= 10)
            {
                endfix = "01_5";
            }
            if (Global._userCurrentLevel + 1 >= 11 && Global._userCurrentLevel + 1 <= 15)
            {
                endfix = "02_5";
            }
            if (Global._userCurrentLevel + 1 >= 16 && Global._userCurrentLevel + 1 <= 20)
            {
                endfix = "03_5";
            }
            if (Global._userCurrentLevel + 1 >= 21 && Global._userCurrentLevel + 1 <= 24)
            {
                endfix = "04_5";
            }
            if (Global._userCurrentLevel + 1 >= 25 && Global._userCurrentLevel + 1 <= 30)
            {
                endfix = "05_5";
            }
        }
        // Fills Global.downloadBattleField for this platform. isDownloadBattleField then stays
        // true until the scene has been added and a further second has passed.
        getBattleFieldWWWInstance(endfix);
        Global.isDownloadBattleField = true;
        // Yielding the WWW object suspends this coroutine until the download finishes. Only then
        // is assetBundle read and kept in Global.gbattlescene, which LetCloseNewBattle later
        // unloads with Unload(true).
        yield return Global.downloadBattleField;
        Global.gbattlescene = Global.downloadBattleField.assetBundle;
        // LoadLevelAdditive keeps the current scene's objects and adds the field scene from the
        // bundle just loaded. The one-second wait comes before the WWW is disposed, so the
        // additive load gets frames to read from the bundle before its download object is
        // released.
        Application.LoadLevelAdditive(RuntimeServices.op_Addition("field", endfix));
        yield return new WaitForSeconds(1);
        Global.isDownloadBattleField = false;
        Global.downloadBattleField.Dispose();
        StartCoroutine_Auto(c_GameController_Battle_command_LetStartNewBattle());
    }

    private void getBattleFieldWWWInstance(string endfix)
    {
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            Global.downloadBattleField = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/field"), endfix), ".unity3d"));
            return;
        }
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            Global.downloadBattleField = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/../field"), endfix), ".unity3d"));
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Global.downloadBattleField = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/field"), endfix), ".unity3d"));
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            Global.downloadBattleField = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file://", Application.dataPath), "!/assets/field"), endfix), ".unity3d"));
        }
    }

    /// <summary>
    /// Resets per-battle flags and mana, then builds the battle from the level data. Order matters:
    /// generateBattleWaves sets Global._battleWaves and Global.mapRows, which
    /// createRandomFalseCrowd and setEmeraldsOnTheBattleField both read. The timed steps then clear
    /// the loader, show the ready banner, pan the camera over the field for 5 s and open the
    /// deck-selection interface.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetStartNewBattle()
    {
        Global._allWavesHasGone = false;
        Global._canWeCameraControll = false;
        Global._fadeDownCounterForLooseBattleGame = 0;
        Global._isFadeDownCounterForLooseBattleGame = false;
        Global._isGameWasJustLoose = false;
        Global._walkerCamera.transform.position = new Vector3(5f, 25f, 0f);
        // The configured starting mana and its text form go to _generateSecuritySignings under the
        // key bmana right after assignment. Any change to how mana is reset should keep these two
        // lines together.
        Global._system_manacount = Global._system_manacount_from_config;
        Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
        // -1 matches no row, so the first npc spawned by createNpcAndGoOn accepts its first random
        // row.
        Global.battleLastRandomRow = -1;
        generateBattleWaves();
        generateAllCardsBattleDeck();
        createRandomFalseCrowd();
        setEmeraldsOnTheBattleField();
        setEmptyEnemiesInTheEndOfRows();
        // Registering the scene's common_battlefield object in the newbattle destroy group lets
        // LetCloseNewBattle remove it with the other battle objects through CLEAN_GROUP.
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
        {
            "newbattle",
            GameObject.Find("common_battlefield")
        }));
        yield return new WaitForSeconds(1f);
        Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
        yield return new WaitForSeconds(1f);
        StartCoroutine_Auto(showBattleMessageForUser("readystart"));
        yield return new WaitForSeconds(1f);
        StartCoroutine_Auto(showUserBattleFieldBeforRealBattle());
        yield return new WaitForSeconds(5f);
        Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GenerateDeckBattle");
        // Fills Global._noticeCardsAndMobs and may open the NewCardsAndMobs window. It runs last,
        // after the GenerateDeckBattle interface has been set.
        _showAllNewCardsAndMobsInNewLevel();
        yield break;
    }

    /// <summary>
    /// Tears down a battle. Clearing _isBattleGoingRightNow first makes any coroutine that checks
    /// it see the battle as over. StopAllCoroutines then ends every coroutine started on this
    /// component, including startWaves and createNpcAndGoOn. Units are unpaused before their tables
    /// are cleared, because _unpauseAllMobsAndTowersAndTraps walks those tables and also lowers the
    /// pause flags.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetCloseNewBattle()
    {
        Global._isBattleGoingRightNow = false;
        StopAllCoroutines();
        _unpauseAllMobsAndTowersAndTraps();
        Global._drummersLive.Clear();
        // Each table is cleared and then replaced. Clearing empties the old instance for anything
        // still holding a reference to it, and the new instance gives the next battle a fresh
        // table.
        Global._battleEmeralds.Clear();
        Global._battleEmeralds = new Hashtable();
        Global._towers.Clear();
        Global._towers = new Hashtable();
        Global._traps.Clear();
        Global._traps = new Hashtable();
        Global._battleEmeraldBotles.Clear();
        Global._battleEmeraldBotles = new Hashtable();
        Global._battleEmeraldBotleHoverToons.Clear();
        Global._battleEmeraldBotleHoverToons = new Hashtable();
        Global._managenerator_manaproduct.Clear();
        Global._managenerator_manaproduct = new Hashtable();
        Global._battleEmptyEnemy.Clear();
        Global._battleEmptyEnemy = new Hashtable();
        Global._mobs.Clear();
        // _mobs must always hold the five row keys "0" to "4", each with a Hashtable.
        // createNpcAndGoOn and the emerald explosion index it by row and use the result without a
        // null check.
        Global._mobs = new Hashtable(new Hash
        {

            {
                "0",
                new Hashtable()
            },

            {
                "1",
                new Hashtable()
            },

            {
                "2",
                new Hashtable()
            },

            {
                "3",
                new Hashtable()
            },

            {
                "4",
                new Hashtable()
            }
        });
        // Drops any card the player had selected and destroys its two cursor objects, so no build
        // cursor carries over into the next battle.
        Global._isCurrentSelectedCard = false;
        Global._isCurrentSelectedCardCatapult = false;
        if (Global._currentSelectedCardCursorTransparentGO != null)
        {
            UnityEngine.Object.Destroy(Global._currentSelectedCardCursorTransparentGO);
        }
        if (Global._currentSelectedCardCursorGO != null)
        {
            UnityEngine.Object.Destroy(Global._currentSelectedCardCursorGO);
        }
        Global._currentSelectedCardHashtable = null;
        Global._isFadeDownCounterForLooseBattleGame = false;
        // Empties the destroy groups used in battle. This class adds spawned npcs to
        // newbattlenpcs, emeralds, stands and row-end markers to newbattleemerald, the field and
        // explosions to newbattle, and the decorative crowd to newbattlefalsenpcs.
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattlenpcs");
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattleemerald");
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattle");
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattleeffects");
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattlefalsenpcs");
        Global._isMessageFinalWaveHasShowed = false;
        // Unload(true) also destroys every asset already loaded from the field bundle, not just
        // the bundle itself.
        if (Global.gbattlescene != null)
        {
            Global.gbattlescene.Unload(true);
        }
        // Each deck card has a positive cooldown reset to "0" and is then removed through
        // UnSetBattleCard. That call replaces Global._battleDeck with a new array each time, while
        // this loop keeps walking the array it started on. Cooldowns are stored as text, so a
        // non-numeric value makes Int32.Parse throw here.
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._battleDeck);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is Hashtable))
            {
                current = RuntimeServices.Coerce(current, typeof(Hashtable));
            }
            Hashtable oneCardOfDeck = (Hashtable)current;
            object obj = oneCardOfDeck[("currentcooldown")];
            if (!(obj is string))
            {
                obj = RuntimeServices.Coerce(obj, typeof(string));
            }
            if (Int32.Parse((string)obj) > 0)
            {
                oneCardOfDeck["currentcooldown"] = ("0");
                UnityRuntimeServices.Update(enumerator, oneCardOfDeck);
            }
            Global.globalBus.SendMessage("c_GameController_Battle_command_UnSetBattleCard", oneCardOfDeck);
            UnityRuntimeServices.Update(enumerator, oneCardOfDeck);
        }
        // Clearing and setting length to 0 leaves the deck array empty for the next battle,
        // whatever the UnSetBattleCard calls left in it.
        Global._battleDeck.Clear();
        Global._battleDeck.length = 0;
        // Unused assets are unloaded, a managed collection is forced, and then unloading runs
        // again. The second pass can free assets that were only held by objects released during
        // the collection.
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        yield return Resources.UnloadUnusedAssets();
        yield break;
    }

    /// <summary>
    /// Merges the ttype table of every level before the current one into one Hashtable; examples
    /// are "cards" and "waveshash". A key seen in an earlier level keeps that level's value. With
    /// _userCurrentLevel 0 the result is empty, so every key of level 0 counts as new. Level tables
    /// are looked up by the string index "0", "1" and so on, and each must hold ttype.
    /// </summary>
    private Hashtable _getAllFromLevelsBefore_BYTYPE(string ttype)
    {
        Hashtable hashtable = new Hashtable();
        if (Global._userCurrentLevel > 0)
        {
            for (int i = 0; i < Global._userCurrentLevel; i++)
            {
                object obj = (Global._gameLevels[i.ToString()] as Hashtable)[(ttype)];
                if (!(obj is Hashtable))
                {
                    obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
                }
                Hashtable hashtable2 = (Hashtable)obj;
                IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(hashtable2);
                while (enumerator.MoveNext())
                {
                    DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
                    if (!hashtable.ContainsKey(dictionaryEntry.Key))
                    {
                        hashtable.Add(dictionaryEntry.Key, dictionaryEntry.Value);
                        UnityRuntimeServices.Update(enumerator, dictionaryEntry);
                    }
                }
            }
        }
        return hashtable;
    }

    /// <summary>
    /// Collects wave and card keys that appear in the current level but in no earlier level into
    /// Global._noticeCardsAndMobs. Example: if earlier levels used types A and B and this level
    /// uses B and C, only C is pushed. The window opens only when something is new and the current
    /// level is not below _userLevel, so replaying an earlier level shows nothing.
    /// </summary>
    private void _showAllNewCardsAndMobsInNewLevel()
    {
        c_GameController_Battle _c_GameController_Battle = this;
        Global._noticeCardsAndMobs.Clear();
        Hashtable hashtable = _c_GameController_Battle._getAllFromLevelsBefore_BYTYPE("waveshash");
        Hashtable hashtable2 = _c_GameController_Battle._getAllFromLevelsBefore_BYTYPE("cards");
        object obj = (Global._gameLevels[Global._userCurrentLevel.ToString()] as Hashtable)[("waveshash")];
        if (!(obj is Hashtable))
        {
            obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
        }
        Hashtable hashtable3 = (Hashtable)obj;
        object obj2 = (Global._gameLevels[Global._userCurrentLevel.ToString()] as Hashtable)[("cards")];
        if (!(obj2 is Hashtable))
        {
            obj2 = RuntimeServices.Coerce(obj2, typeof(Hashtable));
        }
        Hashtable hashtable4 = (Hashtable)obj2;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(hashtable3);
        while (enumerator.MoveNext())
        {
            DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
            object obj3 = dictionaryEntry.Key;
            if (!(obj3 is string))
            {
                obj3 = RuntimeServices.Coerce(obj3, typeof(string));
            }
            string item = (string)obj3;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            if (!hashtable.ContainsKey(item))
            {
                Global._noticeCardsAndMobs.Push(item);
            }
        }
        IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(hashtable4);
        while (enumerator2.MoveNext())
        {
            DictionaryEntry dictionaryEntry2 = (DictionaryEntry)enumerator2.Current;
            object obj4 = dictionaryEntry2.Key;
            if (!(obj4 is string))
            {
                obj4 = RuntimeServices.Coerce(obj4, typeof(string));
            }
            string item2 = (string)obj4;
            UnityRuntimeServices.Update(enumerator2, dictionaryEntry2);
            if (!hashtable2.ContainsKey(item2))
            {
                Global._noticeCardsAndMobs.Push(item2);
            }
        }
        if (Global._noticeCardsAndMobs.length > 0 && Global._userCurrentLevel >= Global._userLevel)
        {
            Global.globalBus.SendMessage("_createOneNewMobOrCardInLevelForShow");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "NewCardsAndMobs");
        }
    }

    /// <summary>
    /// Puts the first lodgemunchkins card from the full catalogue into the battle deck through
    /// SetBattleCard, then stops. The catalogue must already have been built by
    /// generateAllCardsBattleDeck.
    /// </summary>
    public virtual void c_GameController_Battle_command_letsetTowerToDeckFromTutorial()
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._battleDeckWithAllCards);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is Hashtable))
            {
                current = RuntimeServices.Coerce(current, typeof(Hashtable));
            }
            Hashtable hashtable = (Hashtable)current;
            if (RuntimeServices.EqualityOperator(hashtable["type"], ("lodgemunchkins")))
            {
                Global.globalBus.SendMessage("c_GameController_Battle_command_SetBattleCard", hashtable);
                UnityRuntimeServices.Update(enumerator, hashtable);
                break;
            }
        }
    }

    /// <summary>
    /// On user level 0 this moves the camera to the start, waits 2 s and shows a timed tutorial
    /// message. That message's callback sends returnCameraForRealBattleBegin and the _continue step
    /// through the bus. Every other level runs _continue directly. In both cases this coroutine
    /// itself ends at once.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetStartRealBattleWithDeck()
    {
        Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "RealBattle");
        if (Global._userLevel == 0)
        {
            returnCameraForTutorialBegin();
            yield return new WaitForSeconds(2f);
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
            {

                {
                    "isSelect",
                    false
                },

                {
                    "noPause",
                    true
                },

                {
                    "autoNextByTimer",
                    true
                },

                {
                    "autoNextByTimerCount",
                    4f
                },

                {
                    "selectPos",
                    new Vector2(0f, 0f)
                },

                {
                    "tutorialPos",
                    "top"
                },

                {
                    "text",
                    "Не дайте врагам похитить волшебные изумруды!"
                },

                {
                    "callBack",
                    new Action(() =>
                    {
                        Global.globalBus.SendMessage("returnCameraForRealBattleBegin");
                        Global.globalBus.SendMessage("c_GameController_Battle_command_LetStartRealBattleWithDeck_continue");
                    })
                }
            }));
        }
        else
        {
            StartCoroutine_Auto(c_GameController_Battle_command_LetStartRealBattleWithDeck_continue());
        }
        yield break;
    }

    public virtual IEnumerator c_GameController_Battle_command_LetStartRealBattleWithDeck_continue()
    {
        // Level 0 path: finds the deck slot of the managenerator card so the tutorial highlight
        // sits on it. If there are several matches the last one wins, and if there are none slot 0
        // is used. Slots are 55 px apart starting at x 185, at 102 px above the screen bottom, so
        // slot 2 is highlighted at x 295.
        if (Global._userLevel == 0)
        {
            int ind = 0;
            int manaindex = 0;
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._battleDeck);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                if (!(current is Hashtable))
                {
                    current = RuntimeServices.Coerce(current, typeof(Hashtable));
                }
                Hashtable oneTutorCardPos = (Hashtable)current;
                if (RuntimeServices.EqualityOperator(oneTutorCardPos["type"], ("managenerator")))
                {
                    manaindex = ind;
                }
                ind++;
            }
            StartCoroutine_Auto(showBattleMessageForUser("readybuild"));
            yield return new WaitForSeconds(6f);
            // On this path camera control and the battle flag are turned on only after the 6 s
            // readybuild banner. No waves are started here.
            Global._canWeCameraControll = true;
            Global._isBattleGoingRightNow = true;
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
            {

                {
                    "isSelect",
                    true
                },

                {
                    "noPause",
                    true
                },

                {
                    "selectPos",
                    new Vector2(185 + manaindex * 55, Screen.height - 124 + 22)
                },

                {
                    "tutorialPos",
                    "top"
                },

                {
                    "text",
                    "Нажмите на карточку, чтобы выбрать её."
                },

                {
                    "callBack",
                    new Action(() =>
                    {
                        // Runs when the player clicks the highlighted card. It clears any previous
                        // selection and cursors, stores the managenerator card as the selected
                        // card, and creates the solid and transparent cursor prefabs. Their names
                        // are towers_cursor_ and towers_cursor_transparent_ followed by the card
                        // type, loaded from Global.gass.
                        IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(Global._battleDeck);
                        while (enumerator2.MoveNext())
                        {
                            object current2 = enumerator2.Current;
                            if (!(current2 is Hashtable))
                            {
                                current2 = RuntimeServices.Coerce(current2, typeof(Hashtable));
                            }
                            Hashtable hashtable = (Hashtable)current2;
                            if (RuntimeServices.EqualityOperator(hashtable["type"], ("managenerator")))
                            {
                                Global._isCurrentSelectedCard = false;
                                UnityEngine.Object.Destroy(Global._currentSelectedCardCursorTransparentGO);
                                UnityEngine.Object.Destroy(Global._currentSelectedCardCursorGO);
                                Global._currentSelectedCardHashtable = null;
                                Global._isSpellFiredWithOffsetByRow = false;
                                Global._isSpellFiredWithOffsetByCell = false;
                                Global._currentSelectedCardHashtable = hashtable;
                                UnityRuntimeServices.Update(enumerator2, hashtable);
                                AssetBundle cursorBundle = Global.gass;
                                object obj = RuntimeServices.InvokeBinaryOperator("op_Addition", "towers_cursor_", hashtable["type"]);
                                if (!(obj is string))
                                {
                                    obj = RuntimeServices.Coerce(obj, typeof(string));
                                }
                                Global._currentSelectedCardCursorGO = (GameObject)(UnityEngine.Object.Instantiate(cursorBundle.Load((string)obj), Vector3.zero, Quaternion.identity));
                                UnityRuntimeServices.Update(enumerator2, hashtable);
                                AssetBundle transparentCursorBundle = Global.gass;
                                object obj2 = RuntimeServices.InvokeBinaryOperator("op_Addition", "towers_cursor_transparent_", hashtable["type"]);
                                if (!(obj2 is string))
                                {
                                    obj2 = RuntimeServices.Coerce(obj2, typeof(string));
                                }
                                Global._currentSelectedCardCursorTransparentGO = (GameObject)(UnityEngine.Object.Instantiate(transparentCursorBundle.Load((string)obj2), Vector3.zero, Quaternion.identity));
                                UnityRuntimeServices.Update(enumerator2, hashtable);
                                Global._isCurrentSelectedCard = true;
                                Global._currentSelectedCardTime = Time.time;
                                // The follow-up step sets needSetBuild to ask for a build on the
                                // field; its own callback is empty.
                                Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
                                {

                                    {
                                        "isSelect",
                                        false
                                    },

                                    {
                                        "needSetBuild",
                                        true
                                    },

                                    {
                                        "noPause",
                                        true
                                    },

                                    {
                                        "selectPos",
                                        new Vector2(0f, 0f)
                                    },

                                    {
                                        "tutorialPos",
                                        "top"
                                    },

                                    {
                                        "text",
                                        "Нажмите на дорожку, чтобы построить фонтан маны."
                                    },

                                    {
                                        "callBack",
                                        new Action(() =>
                                        {
                                        })
                                    }
                                }));
                                break;
                            }
                        }
                    })
                }
            }));
            yield break;
        }
        // Other levels: returnCameraForRealBattleBegin moves the camera to x 25 and clears the
        // decorative crowd 2 s later. Camera control returns after this coroutine's own 2 s wait.
        StartCoroutine_Auto(returnCameraForRealBattleBegin());
        yield return new WaitForSeconds(2f);
        Global._canWeCameraControll = true;
        // Level 1 first shows a 5 s camera-controls hint. Its callback starts _continue_continue
        // through the bus; Unity's SendMessage reaches that private method by name.
        if (Global._userLevel == 1)
        {
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
            {

                {
                    "isSelect",
                    false
                },

                {
                    "noPause",
                    true
                },

                {
                    "autoNextByTimer",
                    true
                },

                {
                    "autoNextByTimerCount",
                    5f
                },

                {
                    "selectPos",
                    new Vector2(0f, 0f)
                },

                {
                    "tutorialPos",
                    "top"
                },

                {
                    "text",
                    "Вы можете поворачивать камеру с помощью стрелок и клавиш \"A\" и \"D\"."
                },

                {
                    "callBack",
                    new Action(() =>
                    {
                        Global.globalBus.SendMessage("c_GameController_Battle_command_LetStartRealBattleWithDeck_continue_continue");
                    })
                }
            }));
            yield break;
        }
        StartCoroutine_Auto(c_GameController_Battle_command_LetStartRealBattleWithDeck_continue_continue());
        yield break;
    }

    /// <summary>
    /// Starts the first real waves in order: the 6 s readybuild banner, the configured pause, a 2 s
    /// readyattack banner, then startWaves. The battle flag is checked after every wait, so a
    /// battle closed meanwhile never starts its waves.
    /// </summary>
    private IEnumerator c_GameController_Battle_command_LetStartRealBattleWithDeck_continue_continue()
    {
        StartCoroutine_Auto(showBattleMessageForUser("readybuild"));
        Global._canWeCameraControll = true;
        Global._isBattleGoingRightNow = true;
        yield return new WaitForSeconds(6f);
        if (Global._isBattleGoingRightNow)
        {
            yield return new WaitForSeconds(Global._system_pausebeforestartwave_from_config);
            if (Global._isBattleGoingRightNow)
            {
                StartCoroutine_Auto(showBattleMessageForUser("readyattack"));
                yield return new WaitForSeconds(2f);
                if (Global._isBattleGoingRightNow)
                {
                    StartCoroutine_Auto(startWaves());
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Tutorial-only start of attacks. After the configured pause it announces the attack, waits 6
    /// s and spawns only the first wave through startTutorialWave. Three seconds later it sets
    /// _isTutorial_woodsoldier_stop and chains two timed messages. The last callback goes on to the
    /// mana check for the tower step.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_GoStartAfterManaSetInTutorial()
    {
        yield return new WaitForSeconds(Global._system_pausebeforestartwave_from_config);
        if (Global._isBattleGoingRightNow)
        {
            StartCoroutine_Auto(showBattleMessageForUser("readyattack"));
            yield return new WaitForSeconds(6f);
            StartCoroutine_Auto(startTutorialWave());
            yield return new WaitForSeconds(3f);
            Global._isTutorial_woodsoldier_stop = true;
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
            {

                {
                    "isSelect",
                    false
                },

                {
                    "noPause",
                    true
                },

                {
                    "autoNextByTimer",
                    true
                },

                {
                    "autoNextByTimerCount",
                    6f
                },

                {
                    "selectPos",
                    new Vector2(0f, 0f)
                },

                {
                    "tutorialPos",
                    "top"
                },

                {
                    "text",
                    "К вам приближается враг!"
                },

                {
                    "callBack",
                    new Action(() =>
                    {
                        Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
                        {

                            {
                                "isSelect",
                                false
                            },

                            {
                                "noPause",
                                true
                            },

                            {
                                "autoNextByTimer",
                                true
                            },

                            {
                                "autoNextByTimerCount",
                                6f
                            },

                            {
                                "selectPos",
                                new Vector2(0f, 0f)
                            },

                            {
                                "tutorialPos",
                                "top"
                            },

                            {
                                "text",
                                "Фонтаны маны создают ману для постройки башен, но сами они беззащитны."
                            },

                            {
                                "callBack",
                                new Action(() =>
                                {
                                    Global.globalBus.SendMessage("c_GameController_Battle_CheckForMana_BuildTowerForTutorial");
                                })
                            }
                        }));
                    })
                }
            }));
        }
        yield break;
    }

    /// <summary>
    /// The tower step needs 50 mana, which is the default manacost of lodgemunchkins in the card
    /// table; configuration can change that cost. With less mana this only sets
    /// _isTutorialManaHasTakenForCheck and shows nothing.
    /// </summary>
    public virtual void c_GameController_Battle_CheckForMana_BuildTowerForTutorial()
    {
        if (Global._system_manacount >= 50)
        {
            Global.globalBus.SendMessage("c_GameController_Battle_BuildTowerForTutorial");
            return;
        }
        Global._isTutorialManaHasTakenForCheck = true;
    }

    /// <summary>
    /// Highlights the lodgemunchkins slot, using the last match or slot 0 when the card is absent,
    /// with the same 185 + 55 × index layout as the mana tutorial. The click callback selects that
    /// card and creates both cursors. It then shows an invisible needSetBuild step whose callback
    /// ends the first part of the tutorial.
    /// </summary>
    public virtual void c_GameController_Battle_BuildTowerForTutorial()
    {
        int index = 0;
        int selectedi = 0;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._battleDeck);

        Hashtable hashtable;
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is Hashtable))
            {
                current = RuntimeServices.Coerce(current, typeof(Hashtable));
            }
            hashtable = (Hashtable)current;
            if (RuntimeServices.EqualityOperator(hashtable["type"], ("lodgemunchkins")))
            {
                selectedi = index;
            }
            index++;
        }
        Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
        {

            {
                "isSelect",
                true
            },

            {
                "noPause",
                true
            },

            {
                "selectPos",
                new Vector2(185 + selectedi * 55, Screen.height - 124 + 22)
            },

            {
                "tutorialPos",
                "top"
            },

            {
                "text",
                "Постройте сторожку Жевунов, чтобы не дать дуболомам добраться до замка."
            },

            {
                "callBack",
                new Action(() =>
                {
                    IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(Global._battleDeck);
                    while (enumerator2.MoveNext())
                    {
                        object current2 = enumerator2.Current;
                        if (!(current2 is Hashtable))
                        {
                            current2 = RuntimeServices.Coerce(current2, typeof(Hashtable));
                        }
                        Hashtable hashtable2 = (Hashtable)current2;
                        if (RuntimeServices.EqualityOperator(hashtable2["type"], ("lodgemunchkins")))
                        {
                            Global._isCurrentSelectedCard = false;
                            UnityEngine.Object.Destroy(Global._currentSelectedCardCursorTransparentGO);
                            UnityEngine.Object.Destroy(Global._currentSelectedCardCursorGO);
                            Global._currentSelectedCardHashtable = null;
                            Global._isSpellFiredWithOffsetByRow = false;
                            Global._isSpellFiredWithOffsetByCell = false;
                            Global._currentSelectedCardHashtable = hashtable2;
                            UnityRuntimeServices.Update(enumerator2, hashtable2);
                            AssetBundle cursorBundle = Global.gass;
                            object obj = RuntimeServices.InvokeBinaryOperator("op_Addition", "towers_cursor_", hashtable2["type"]);
                            if (!(obj is string))
                            {
                                obj = RuntimeServices.Coerce(obj, typeof(string));
                            }
                            Global._currentSelectedCardCursorGO = (GameObject)(UnityEngine.Object.Instantiate(cursorBundle.Load((string)obj), Vector3.zero, Quaternion.identity));
                            UnityRuntimeServices.Update(enumerator2, hashtable2);
                            AssetBundle transparentCursorBundle = Global.gass;
                            object obj2 = RuntimeServices.InvokeBinaryOperator("op_Addition", "towers_cursor_transparent_", hashtable2["type"]);
                            if (!(obj2 is string))
                            {
                                obj2 = RuntimeServices.Coerce(obj2, typeof(string));
                            }
                            Global._currentSelectedCardCursorTransparentGO = (GameObject)(UnityEngine.Object.Instantiate(transparentCursorBundle.Load((string)obj2), Vector3.zero, Quaternion.identity));
                            UnityRuntimeServices.Update(enumerator2, hashtable2);
                            Global._isCurrentSelectedCard = true;
                            Global._currentSelectedCardTime = Time.time;
                            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
                            {

                                {
                                    "isSelect",
                                    false
                                },

                                {
                                    "isTutorialNotVisible",
                                    true
                                },

                                {
                                    "needSetBuild",
                                    true
                                },

                                {
                                    "noPause",
                                    true
                                },

                                {
                                    "selectPos",
                                    new Vector2(0f, 0f)
                                },

                                {
                                    "tutorialPos",
                                    "top"
                                },

                                {
                                    "text",
                                    ""
                                },

                                {
                                    "callBack",
                                    new Action(() =>
                                    {
                                        Global.globalBus.SendMessage("c_GameController_Battle_FinishOfFirstPartTutorial");
                                    })
                                }
                            }));
                            break;
                        }
                    }
                })
            }
        }));
    }

    /// <summary>
    /// Releases the tutorial stop flag and shows a 4 s hint. Its callback then runs
    /// goOnNextTutorialWavesWaiter through the bus.
    /// </summary>
    public virtual void c_GameController_Battle_FinishOfFirstPartTutorial()
    {
        Global._isTutorial_woodsoldier_stop = false;
        Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
        {

            {
                "isSelect",
                false
            },

            {
                "noPause",
                true
            },

            {
                "autoNextByTimer",
                true
            },

            {
                "autoNextByTimerCount",
                4f
            },

            {
                "selectPos",
                new Vector2(0f, 0f)
            },

            {
                "tutorialPos",
                "top"
            },

            {
                "text",
                "Стройте больше башен, чтобы защититься от дуболомов."
            },

            {
                "callBack",
                new Action(() =>
                {
                    Global.globalBus.SendMessage("goOnNextTutorialWavesWaiter");
                })
            }
        }));
    }

    /// <summary>
    /// Waits 5 s, then hands over to the regular wave loop unless the battle ended in the meantime.
    /// </summary>
    public virtual IEnumerator goOnNextTutorialWavesWaiter()
    {
        yield return new WaitForSeconds(5f);
        if (Global._isBattleGoingRightNow)
        {
            goOnNextTutorialWaves();
        }
        yield break;
    }

    /// <summary>
    /// Places an npc_empty object at x 61 in all five rows, even on 1-row or 3-row maps, and stores
    /// it in Global._battleEmptyEnemy under the row string. A row's z is 23 − 4 × row, so row 0
    /// sits at z 23 and row 4 at z 7, the same spacing the emeralds use.
    /// </summary>
    private void setEmptyEnemiesInTheEndOfRows()
    {
        int num = 0;
        int num2 = 4;
        for (int i = num; i <= num2; i++)
        {
            GameObject gameObject = (GameObject)(UnityEngine.Object.Instantiate(Global.gass.Load("npc_empty"), new Vector3(61f, 0f, (float)(23 - i * 4)), Quaternion.identity));
            Global._battleEmptyEnemy[i.ToString()] = (gameObject);
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
            {
                "newbattleemerald",
                gameObject
            }));
        }
    }

    /// <summary>
    /// One explosion in one row cell. A random 0.01–0.06 s delay staggers the ten cells that are
    /// started together, and the fireball prefab is placed just above the tile centre. After 1 s
    /// its emitters are switched off and it goes to WaiterDestroyer with 10. The null checks cover
    /// the effect being destroyed during the wait, for example by CLEAN_GROUP on newbattle.
    /// </summary>
    private IEnumerator _makeExplosionOnOneRowOnTheField(int row, int cell)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.06f));
        Vector3 cPos = Global.getVector3OfTileByRowCol(row, cell, false, false);
        GameObject someFXExp = (GameObject)(UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfireball_exp"), new Vector3(cPos.x, 0.4f, cPos.z), Quaternion.identity));
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
        {
            "newbattle",
            someFXExp
        }));
        yield return new WaitForSeconds(1f);
        if (someFXExp != null)
        {
            Global.TurnOffEmittersHierarchy(someFXExp.transform);
        }
        if (someFXExp != null)
        {
            Global.WaiterDestroyer(someFXExp, 10);
        }
        yield break;
    }

    /// <summary>
    /// Freezes the battle. It raises both pause flags read by startWaves and the tutorial, then
    /// sends StopBeAutomaticBoy to every tower, every trap and each living mob in every row. Mobs
    /// with no GameObject, or already dead, are skipped. Each mob object must carry s_NpcParams.
    /// _unpauseAllMobsAndTowersAndTraps reverses these same steps.
    /// </summary>
    public virtual void _pauseAllMobsAndTowersAndTraps()
    {
        Global._isTutorial_woodsoldier_stop = true;
        Global._pauseAllWaves = true;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._towers);
        while (enumerator.MoveNext())
        {
            DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
            GameObject gameObject = ((Hashtable)dictionaryEntry.Value)[("go")] as GameObject;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_StopBeAutomaticBoy", gameObject);
        }
        IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(Global._traps);
        while (enumerator2.MoveNext())
        {
            DictionaryEntry dictionaryEntry2 = (DictionaryEntry)enumerator2.Current;
            GameObject gameObject2 = ((Hashtable)dictionaryEntry2.Value)[("go")] as GameObject;
            UnityRuntimeServices.Update(enumerator2, dictionaryEntry2);
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_StopBeAutomaticBoy", gameObject2);
        }
        IEnumerator enumerator3 = UnityRuntimeServices.GetEnumerator(Global._mobs);
        while (enumerator3.MoveNext())
        {
            DictionaryEntry dictionaryEntry3 = (DictionaryEntry)enumerator3.Current;
            object obj = dictionaryEntry3.Value;
            if (!(obj is Hashtable))
            {
                obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
            }
            Hashtable hashtable = (Hashtable)obj;
            UnityRuntimeServices.Update(enumerator3, dictionaryEntry3);
            IEnumerator enumerator4 = UnityRuntimeServices.GetEnumerator(hashtable);
            while (enumerator4.MoveNext())
            {
                DictionaryEntry dictionaryEntry4 = (DictionaryEntry)enumerator4.Current;
                GameObject gameObject3 = (dictionaryEntry4.Value as Hashtable)[("go")] as GameObject;
                UnityRuntimeServices.Update(enumerator4, dictionaryEntry4);
                if (gameObject3 != null)
                {
                    if (!((s_NpcParams)(gameObject3.GetComponent(typeof(s_NpcParams)))).isDead)
                    {
                        Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_StopBeAutomaticBoy", gameObject3);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirror of the pause. It sends BeginBeAutomaticBoy to every tower, trap and living mob, and
    /// only afterwards lowers _pauseAllWaves and the tutorial stop flag, so spawning resumes after
    /// the units are running again.
    /// </summary>
    public virtual void _unpauseAllMobsAndTowersAndTraps()
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._towers);
        while (enumerator.MoveNext())
        {
            DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
            GameObject gameObject = ((Hashtable)dictionaryEntry.Value)[("go")] as GameObject;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_BeginBeAutomaticBoy", gameObject);
        }
        IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(Global._traps);
        while (enumerator2.MoveNext())
        {
            DictionaryEntry dictionaryEntry2 = (DictionaryEntry)enumerator2.Current;
            GameObject gameObject2 = ((Hashtable)dictionaryEntry2.Value)[("go")] as GameObject;
            UnityRuntimeServices.Update(enumerator2, dictionaryEntry2);
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_BeginBeAutomaticBoy", gameObject2);
        }
        IEnumerator enumerator3 = UnityRuntimeServices.GetEnumerator(Global._mobs);
        while (enumerator3.MoveNext())
        {
            DictionaryEntry dictionaryEntry3 = (DictionaryEntry)enumerator3.Current;
            object obj = dictionaryEntry3.Value;
            if (!(obj is Hashtable))
            {
                obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
            }
            Hashtable hashtable = (Hashtable)obj;
            UnityRuntimeServices.Update(enumerator3, dictionaryEntry3);
            IEnumerator enumerator4 = UnityRuntimeServices.GetEnumerator(hashtable);
            while (enumerator4.MoveNext())
            {
                DictionaryEntry dictionaryEntry4 = (DictionaryEntry)enumerator4.Current;
                GameObject gameObject3 = (dictionaryEntry4.Value as Hashtable)[("go")] as GameObject;
                UnityRuntimeServices.Update(enumerator4, dictionaryEntry4);
                if (gameObject3 != null)
                {
                    if (!((s_NpcParams)(gameObject3.GetComponent(typeof(s_NpcParams)))).isDead)
                    {
                        Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy", gameObject3);
                    }
                }
            }
        }
        Global._pauseAllWaves = false;
        Global._isTutorial_woodsoldier_stop = false;
    }

    /// <summary>
    /// Runs when a row's emerald is lost. It marks the row in _emeraldsSteps and destroys the
    /// _battleEmeraldBotles objects on that row. It then starts explosions on cells 9 down to 0.
    /// After 0.5 s it sets life_CUR to -10 on every living mob in the row except jackpumpkinhead
    /// and kinggnome. While _isTutorial_hasExplodedEmerald is false it also pauses everything,
    /// explains, saves tutorial progress and resumes.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow(int row)
    {
        Global._emeraldsSteps[row.ToString()] = true;
        IEnumerator bottlesEnumerator = UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
        while (bottlesEnumerator.MoveNext())
        {
            DictionaryEntry oneEmerald = (DictionaryEntry)bottlesEnumerator.Current;
            object bottle = oneEmerald.Value;
            if (!(bottle is GameObject))
            {
                bottle = RuntimeServices.Coerce(bottle, typeof(GameObject));
            }
            GameObject emGO = (GameObject)bottle;
            UnityRuntimeServices.Update(bottlesEnumerator, oneEmerald);
            // Each object must have a child named mesh carrying s_EmeraldParams. Destroyed entries
            // compare equal to null under Unity's object equality and are skipped.
            if (emGO != null && ((s_EmeraldParams)emGO.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == row)
            {
                UnityEngine.Object.Destroy(emGO);
            }
        }
        for (int cellp = 9; cellp >= 0; cellp--)
        {
            StartCoroutine_Auto(_makeExplosionOnOneRowOnTheField(row, cellp));
        }
        yield return new WaitForSeconds(0.5f);
        object rowMobs = Global._mobs[row.ToString()];
        if (!(rowMobs is Hashtable))
        {
            rowMobs = RuntimeServices.Coerce(rowMobs, typeof(Hashtable));
        }
        Hashtable rowMobHash = (Hashtable)rowMobs;
        IEnumerator npcEnumerator = UnityRuntimeServices.GetEnumerator(rowMobHash);
        while (npcEnumerator.MoveNext())
        {
            DictionaryEntry oneNpc = (DictionaryEntry)npcEnumerator.Current;
            // s_NpcParams is fetched again for each test. Every entry in the row table must have a
            // go object carrying that component.
            bool isNpcDead = ((s_NpcParams)((oneNpc.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
            UnityRuntimeServices.Update(npcEnumerator, oneNpc);
            bool isOzMonkey = ((s_NpcParams)((oneNpc.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
            UnityRuntimeServices.Update(npcEnumerator, oneNpc);
            bool isJackBoss = ((s_NpcParams)((oneNpc.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "jackpumpkinhead";
            UnityRuntimeServices.Update(npcEnumerator, oneNpc);
            bool isGnomeBoss = ((s_NpcParams)((oneNpc.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "kinggnome";
            UnityRuntimeServices.Update(npcEnumerator, oneNpc);
            // The kill is done by setting life_CUR to -10. jackpumpkinhead and kinggnome are
            // exempt and keep their life.
            if (!isNpcDead && !isJackBoss && !isGnomeBoss)
            {
                ((s_NpcParams)((oneNpc.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).life_CUR = -10;
                UnityRuntimeServices.Update(npcEnumerator, oneNpc);
            }
        }
        // The pause and message happen only on the first explosion while the flag is false. The 8
        // s wait outlasts the message's 7 s timer before units resume.
        if (!Global._isTutorial_hasExplodedEmerald)
        {
            yield return new WaitForSeconds(1f);
            _pauseAllMobsAndTowersAndTraps();
            Global._isTutorial_hasExplodedEmerald = true;
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
            {
                { "isSelect", false },
                { "noPause", true },
                { "autoNextByTimer", true },
                { "autoNextByTimerCount", 7f },
                { "selectPos", new Vector2(0f, 0f) },
                { "tutorialPos", "top" },
                { "text", "Похищенный изумруд взорвался и уничтожил врагов. Но теперь эта дорожка ничем не защищена! Будьте бдительны!" },
                { "callBack", new Action(() =>
                    {
                        Global.globalBus.SendMessage("c_StartController_command_SaveTutorialProgress");
                    }) }
            }));
            yield return new WaitForSeconds(8f);
            _unpauseAllMobsAndTowersAndTraps();
        }
    }

    /// <summary>
    /// First-drop tutorial: runs only while _isTutorial_hasDroppedEmerald is false and a battle is
    /// going. It pauses everything and re-sends the tutorial every frame until the player clicks or
    /// the battle ends. The highlight sits 30 px up and left of the emerald's screen point, so it
    /// follows camera movement. Afterwards it saves progress, rebuilds the emerald on its row's
    /// stand and destroys the dropped object.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_dropEmeraldTutorial(GameObject crossGO)
    {
        if (!Global._isTutorial_hasDroppedEmerald && Global._isBattleGoingRightNow)
        {
            _pauseAllMobsAndTowersAndTraps();
            Global._isTutorial_hasDroppedEmerald = true;
            Vector3 emeraldPos = crossGO.transform.position;
            while (!Global._isTutorial_hasDroppedEmerald_helper && Global._isBattleGoingRightNow)
            {
                // The target is 2 units above the dropped object. WorldToScreenPoint measures y
                // from the bottom, so the value is flipped into top-down GUI space; Screen.height
                // 768 and screen y 500 give GUI y 268.
                Vector3 cPos = Camera.main.WorldToScreenPoint(new Vector3(emeraldPos.x, emeraldPos.y + 2, emeraldPos.z));
                cPos.y = Screen.height - cPos.y;
                Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
                {
                    { "isSelect", true },
                    { "noPause", true },
                    { "invisibleSelect", true },
                    { "invisibleSelectRect", new Rect(0f, 0f, 100f, 100f) },
                    { "selectPos", new Vector2(cPos.x - 30, cPos.y - 30) },
                    { "tutorialPos", "top" },
                    { "text", "Враг обронил похищенный им изумруд.\nНажмите на изумруд, чтобы вернуть его на место." },
                    { "callBack", new Action(() =>
                        {
                            Global._isTutorial_hasDroppedEmerald_helper = true;
                        }) }
                }));
                // Yielding null re-sends the message once per frame with the updated position.
                yield return null;
            }
            // If the battle ended while waiting, the showing flag and the helper are reset. On the
            // normal click path the helper is left true.
            if (!Global._isBattleGoingRightNow)
            {
                Global._isTutorialShowing = false;
                Global._isTutorial_hasDroppedEmerald_helper = false;
            }
            Global.globalBus.SendMessage("c_StartController_command_SaveTutorialProgress");
            yield return new WaitForSeconds(0.2f);
            // crossGO may have been destroyed during the waits. Only when it still exists are a
            // new stand and emerald placed at x 6 on its row, registered as existing and on the
            // field, and added to newbattleemerald.
            if (crossGO != null)
            {
                int curEmeraldRow = ((s_EmeraldParams)crossGO.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row;
                GameObject someBackPlaceEmerald = (GameObject)(UnityEngine.Object.Instantiate(Global.gass.Load("common_emeraldstand"), new Vector3(6f, 0f, (float)(23 - curEmeraldRow * 4)), Quaternion.identity));
                GameObject someBackEmerald = (GameObject)(UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), new Vector3(6f, 2f, (float)(23 - curEmeraldRow * 4)), Quaternion.identity));
                Global._battleEmeralds[curEmeraldRow.ToString()] = new Hashtable(new Hash
                {
                    { "exists", true },
                    { "onthefield", true },
                    { "go", someBackEmerald },
                    { "gostand", someBackPlaceEmerald }
                });
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
                {
                    "newbattleemerald",
                    someBackEmerald
                }));
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
                {
                    "newbattleemerald",
                    someBackPlaceEmerald
                }));
                UnityEngine.Object.Destroy(crossGO);
            }
            yield return new WaitForSeconds(1f);
            _unpauseAllMobsAndTowersAndTraps();
        }
    }

    /// <summary>
    /// Runs the loss sequence once; _isGameWasJustLoose blocks repeat calls until LetStartNewBattle
    /// resets it. Camera control is removed and the camera slides to x 5 over 3 s. After 4 s it
    /// raises _isFadeDownCounterForLooseBattleGame, which the start and close methods clear again.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetLooseBattleGame()
    {
        if (!Global._isGameWasJustLoose)
        {
            Global._isGameWasJustLoose = true;
            Global._canWeCameraControll = false;
            Hashtable moveParams = new Hash
            {
                { "x", 5 },
                { "y", 25 },
                { "z", 0 },
                { "time", 3 },
                { "delay", 0 },
                { "easetype", "linear" }
            };
            iTween.MoveTo(Global._walkerCamera, moveParams);
            yield return new WaitForSeconds(4f);
            Global._isFadeDownCounterForLooseBattleGame = true;
        }
    }

    /// <summary>
    /// Places a stand and an emerald at x 6 on each playable row. 1-row maps use row 2 only, 3-row
    /// maps rows 1 to 3, and any other value rows 0 to 4. All five _emeraldsSteps entries are reset
    /// to false, even on narrower maps.
    /// </summary>
    private void setEmeraldsOnTheBattleField()
    {
        int firstRow = 0;
        int lastRow = 4;
        if (Global.mapRows == 1)
        {
            firstRow = 2;
            lastRow = 2;
        }
        if (Global.mapRows == 3)
        {
            firstRow = 1;
            lastRow = 3;
        }
        for (int i = firstRow; i <= lastRow; i++)
        {
            GameObject emeraldStand = (GameObject)(UnityEngine.Object.Instantiate(Global.gass.Load("common_emeraldstand"), new Vector3(6f, 0f, (float)(23 - i * 4)), Quaternion.identity));
            GameObject emerald = (GameObject)(UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), new Vector3(6f, 2f, (float)(23 - i * 4)), Quaternion.identity));
            Global._battleEmeralds[i.ToString()] = new Hashtable(new Hash
            {
                { "exists", true },
                { "onthefield", true },
                { "go", emerald },
                { "gostand", emeraldStand }
            });
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
            {
                "newbattleemerald",
                emerald
            }));
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
            {
                "newbattleemerald",
                emeraldStand
            }));
        }
        Global._emeraldsSteps["0"] = false;
        Global._emeraldsSteps["1"] = false;
        Global._emeraldsSteps["2"] = false;
        Global._emeraldsSteps["3"] = false;
        Global._emeraldsSteps["4"] = false;
    }

    /// <summary>
    /// Returns a random playable row other than notequals by retrying. On 3-row maps Range(25,
    /// 99)/25 floors to 1, 2 or 3. On 5-row maps Range(0, 124)/25 floors to 0 to 4, since 124/25 is
    /// 4.96. On any other map it returns 2 at once, even when notequals is 2.
    /// </summary>
    private int getRandomNotEqualNumbersRows(int notequals)
    {
        int row = notequals;
        while (row == notequals)
        {
            if (Global.mapRows == 3)
            {
                row = Mathf.FloorToInt(UnityEngine.Random.Range(25f, 99f) / 25f);
            }
            else if (Global.mapRows == 5)
            {
                row = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 124f) / 25f);
            }
            else
            {
                return 2;
            }
        }
        return row;
    }

    /// <summary>
    /// Like getRandomNotEqualNumbersRows, but avoids two rows. Only 5-row maps retry; every other
    /// map returns 2. Example: excluding rows 1 and 3 leaves 0, 2 or 4.
    /// </summary>
    private int getRandomNotEqualNumbersRowsFor3(int notequals1, int notequals2)
    {
        int row = notequals1;
        while (row == notequals1 || row == notequals2)
        {
            if (Global.mapRows == 5)
            {
                row = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 124f) / 25f);
            }
            else
            {
                return 2;
            }
        }
        return row;
    }

    /// <summary>
    /// Maps a formation name to the candidate rows for one wave. 1-row maps always give [2]. 3-row
    /// maps give rows 1–3 for simple, suicide and both three-row formations, and 5-row maps give
    /// all five rows for simple and suicide. Random formations pick distinct random rows and near
    /// formations pick adjacent rows. An unknown name on a 3-row or 5-row map yields an empty
    /// array.
    /// </summary>
    private UnityScript.Lang.Array getRightRowsByFormation(string fnm)
    {
        UnityScript.Lang.Array rows = new UnityScript.Lang.Array();
        if (Global.mapRows == 1)
        {
            rows.Push(2);
        }
        else if (Global.mapRows == 3)
        {
            if (fnm == "simple" || fnm == "3_random_wave" || fnm == "3_near_wave" || fnm == "suicide")
            {
                rows.Push(1);
                rows.Push(2);
                rows.Push(3);
            }
            else if (fnm == "1_random_wave")
            {
                rows.Push(Mathf.FloorToInt(UnityEngine.Random.Range(25f, 99f) / 25f));
            }
            else if (fnm == "2_random_wave")
            {
                int firstRow = Mathf.FloorToInt(UnityEngine.Random.Range(25f, 99f) / 25f);
                rows.Push(firstRow);
                rows.Push(getRandomNotEqualNumbersRows(firstRow));
            }
            else if (fnm == "2_near_wave")
            {
                int firstRow = Mathf.FloorToInt(UnityEngine.Random.Range(25f, 99f) / 25f);
                rows.Push(firstRow);
                if (firstRow == 1 || firstRow == 3)
                {
                    rows.Push(2);
                }
                if (firstRow == 2)
                {
                    // For middle row 2, a second draw of 0–100 floored adds 1 for values 0 to 50
                    // and subtracts 1 otherwise, giving row 3 or row 1.
                    rows.Push(2 + (Mathf.FloorToInt(UnityEngine.Random.Range(0f, 100f)) <= 50 ? 1 : -1));
                }
            }
        }
        else if (Global.mapRows == 5)
        {
            if (fnm == "simple" || fnm == "suicide")
            {
                rows.Push(0);
                rows.Push(1);
                rows.Push(2);
                rows.Push(3);
                rows.Push(4);
            }
            else if (fnm == "1_random_wave")
            {
                rows.Push(Mathf.FloorToInt(UnityEngine.Random.Range(0f, 124f) / 25f));
            }
            else if (fnm == "2_random_wave")
            {
                int firstRow = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 124f) / 25f);
                rows.Push(firstRow);
                rows.Push(getRandomNotEqualNumbersRows(firstRow));
            }
            else if (fnm == "3_random_wave")
            {
                int firstRow = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 124f) / 25f);
                int secondRow = getRandomNotEqualNumbersRows(firstRow);
                int thirdRow = getRandomNotEqualNumbersRowsFor3(firstRow, secondRow);
                rows.Push(firstRow);
                rows.Push(secondRow);
                rows.Push(thirdRow);
            }
            else if (fnm == "2_near_wave")
            {
                int firstRow = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 124f) / 25f);
                rows.Push(firstRow);
                // Edge rows have only one neighbour, so row 0 pairs with 1 and row 4 with 3. Rows
                // 1 to 3 take a random side, as in the 3-row case.
                if (firstRow == 0)
                {
                    rows.Push(1);
                }
                else if (firstRow == 4)
                {
                    rows.Push(3);
                }
                else
                {
                    rows.Push(firstRow + (Mathf.FloorToInt(UnityEngine.Random.Range(0f, 100f)) <= 50 ? 1 : -1));
                }
            }
            else if (fnm == "3_near_wave")
            {
                int firstRow = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 124f) / 25f);
                rows.Push(firstRow);
                // Near triples stay inside rows 0–4. Row 0 gives 0, 1, 2; row 4 gives 4, 3, 2; a
                // middle row gives itself and both neighbours, so row 2 gives 2, 3, 1.
                if (firstRow == 0)
                {
                    rows.Push(1);
                    rows.Push(2);
                }
                else if (firstRow == 4)
                {
                    rows.Push(3);
                    rows.Push(2);
                }
                else
                {
                    rows.Push(firstRow + 1);
                    rows.Push(firstRow - 1);
                }
            }
        }
        return rows;
    }

    /// <summary>
    /// Spawns only the first wave of Global._battleWaves and ends after its last npc. It uses the
    /// same npc spacing and battle check as startWaves, but has no huge-wave, final-wave or pause
    /// handling. goOnNextTutorialWaves later removes that wave with Shift before running startWaves
    /// on the rest.
    /// </summary>
    private IEnumerator startTutorialWave()
    {
        int indexWaves = 0;
        IEnumerator wavesEnumerator = UnityRuntimeServices.GetEnumerator(Global._battleWaves);
        while (wavesEnumerator.MoveNext())
        {
            object wave = wavesEnumerator.Current;
            if (!(wave is UnityScript.Lang.Array))
            {
                wave = RuntimeServices.Coerce(wave, typeof(UnityScript.Lang.Array));
            }
            UnityScript.Lang.Array oneWave = (UnityScript.Lang.Array)wave;
            indexWaves++;
            _playBattleRandomMusic(indexWaves != 1);
            object formation = (oneWave[0] as Hashtable)["formation"];
            if (!(formation is string))
            {
                formation = RuntimeServices.Coerce(formation, typeof(string));
            }
            string fnm = (string)formation;
            UnityRuntimeServices.Update(wavesEnumerator, oneWave);
            // full_random_except_suicide is replaced by a formation from Global._mapFormation. The
            // draw divided by 25 gives an index of 0 to 5 for nearly every draw, and index 1 is
            // turned into 0, so that entry is never chosen.
            if (fnm == "full_random_except_suicide")
            {
                int newFnm = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 150f) / 25f);
                if (newFnm == 1)
                {
                    newFnm = 0;
                }
                object newFormation = Global._mapFormation[newFnm.ToString()];
                if (!(newFormation is string))
                {
                    newFormation = RuntimeServices.Coerce(newFormation, typeof(string));
                }
                fnm = (string)newFormation;
            }
            UnityScript.Lang.Array rowsArray = getRightRowsByFormation(fnm);
            IEnumerator npcEnumerator = UnityRuntimeServices.GetEnumerator(oneWave);
            UnityRuntimeServices.Update(wavesEnumerator, oneWave);
            while (npcEnumerator.MoveNext())
            {
                object npc = npcEnumerator.Current;
                if (!(npc is Hashtable))
                {
                    npc = RuntimeServices.Coerce(npc, typeof(Hashtable));
                }
                Hashtable oneNpc = (Hashtable)npc;
                StartCoroutine_Auto(createNpcAndGoOn(oneNpc, fnm, rowsArray));
                UnityRuntimeServices.Update(npcEnumerator, oneNpc);
                // _currentOutGoingNpcsFromWaves counts in tens per npc, the same scale as
                // _maxNpcsInWaves and the flag positions built in generateBattleWaves.
                Global._currentOutGoingNpcsFromWaves += 10;
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 2.5f));
                if (!Global._isBattleGoingRightNow)
                {
                    yield break;
                }
            }
            yield break;
        }
    }

    /// <summary>
    /// Drops the wave already played by startTutorialWave and runs the normal loop on the remaining
    /// waves. Each call removes one more wave.
    /// </summary>
    private void goOnNextTutorialWaves()
    {
        Global._battleWaves.Shift();
        StartCoroutine_Auto(startWaves());
    }

    /// <summary>
    /// Lowers all sound, plays the big-wave sound after 1 s and restores the volume 4.5 s later.
    /// The two Global calls must stay paired or the volume stays lowered.
    /// </summary>
    private IEnumerator _forHugeWaveHelper()
    {
        Global._game_makeAllSoundAndMusicSomeQuietForBigWaveSoundAndReturnItAgain();
        yield return new WaitForSeconds(1f);
        Global._playUI("sound_ui_bigwave");
        yield return new WaitForSeconds(4.5f);
        Global._game_makeAllSoundAndMusicSomeQuietForBigWaveSoundAndReturnItAgain_OFF();
    }

    /// <summary>
    /// Main wave loop. Each wave is an array of npc hashtables, and its first entry also carries
    /// the wave settings: formation, an optional isHuge and wpause. Per wave it may change music
    /// and announce the final or a huge wave, then resolves rows and spawns npcs 0.2–2.5 s apart.
    /// It holds while _pauseAllWaves is set and then waits wpause seconds. A battle check follows
    /// every wait.
    /// </summary>
    private IEnumerator startWaves()
    {
        int indexWaves = 0;
        IEnumerator wavesEnumerator = UnityRuntimeServices.GetEnumerator(Global._battleWaves);
        while (wavesEnumerator.MoveNext())
        {
            object wave = wavesEnumerator.Current;
            if (!(wave is UnityScript.Lang.Array))
            {
                wave = RuntimeServices.Coerce(wave, typeof(UnityScript.Lang.Array));
            }
            UnityScript.Lang.Array oneWave = (UnityScript.Lang.Array)wave;
            indexWaves++;
            // The flag tutorial is tied to the sixth wave of the sixth level, which is
            // _userCurrentLevel 5 plus one.
            if (indexWaves == 6 && Global._userCurrentLevel + 1 == 6)
            {
                StartCoroutine_Auto(showTutorialForFlagHugeWave());
            }
            // The first wave always switches music. Later waves switch only when nothing is
            // playing and the music timer has run out.
            _playBattleRandomMusic(indexWaves != 1);
            // indexWaves reaches _battleWaves.length on the last wave. The flag set in
            // showBattleMessageForUser limits this banner to one showing per battle, until
            // LetCloseNewBattle resets it.
            if (indexWaves >= Global._battleWaves.length && !Global._isMessageFinalWaveHasShowed)
            {
                StartCoroutine_Auto(showBattleMessageForUser("readyfinalwave"));
            }
            object formation = (oneWave[0] as Hashtable)["formation"];
            if (!(formation is string))
            {
                formation = RuntimeServices.Coerce(formation, typeof(string));
            }
            string fnm = (string)formation;
            UnityRuntimeServices.Update(wavesEnumerator, oneWave);
            // isHuge is optional, and a missing key counts as false.
            bool isHugeWave = RuntimeServices.UnboxBoolean(!(oneWave[0] as Hashtable).ContainsKey("isHuge") ? (object)false : (oneWave[0] as Hashtable)["isHuge"]);
            UnityRuntimeServices.Update(wavesEnumerator, oneWave);
            object wavePause = (oneWave[0] as Hashtable)["wpause"];
            if (!(wavePause is string))
            {
                wavePause = RuntimeServices.Coerce(wavePause, typeof(string));
            }
            // wpause is a number stored as text and parsed with the invariant culture, so "2.5"
            // means two and a half seconds on any device locale. It is the delay after the wave's
            // last npc.
            float pauseTime = float.Parse((string)wavePause, CultureInfo.InvariantCulture);
            UnityRuntimeServices.Update(wavesEnumerator, oneWave);
            if (isHugeWave)
            {
                StartCoroutine_Auto(_forHugeWaveHelper());
                StartCoroutine_Auto(showBattleMessageForUser("hugewave"));
            }
            if (fnm == "full_random_except_suicide")
            {
                int newFnm = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 150f) / 25f);
                if (newFnm == 1)
                {
                    newFnm = 0;
                }
                object newFormation = Global._mapFormation[newFnm.ToString()];
                if (!(newFormation is string))
                {
                    newFormation = RuntimeServices.Coerce(newFormation, typeof(string));
                }
                fnm = (string)newFormation;
            }
            UnityScript.Lang.Array rowsArray = getRightRowsByFormation(fnm);
            IEnumerator npcEnumerator = UnityRuntimeServices.GetEnumerator(oneWave);
            UnityRuntimeServices.Update(wavesEnumerator, oneWave);
            while (npcEnumerator.MoveNext())
            {
                object npc = npcEnumerator.Current;
                if (!(npc is Hashtable))
                {
                    npc = RuntimeServices.Coerce(npc, typeof(Hashtable));
                }
                Hashtable oneNpc = (Hashtable)npc;
                StartCoroutine_Auto(createNpcAndGoOn(oneNpc, fnm, rowsArray));
                UnityRuntimeServices.Update(npcEnumerator, oneNpc);
                Global._currentOutGoingNpcsFromWaves += 10;
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 2.5f));
                // While paused, the loop polls every frame. The spawn delay already served is not
                // extended, so the next npc can appear right after unpausing.
                while (Global._pauseAllWaves)
                {
                    yield return null;
                }
                if (!Global._isBattleGoingRightNow)
                {
                    yield break;
                }
            }
            // decoratorWaiter raises _allWavesHasGone 5 s after the last wave has finished
            // spawning.
            if (indexWaves >= Global._battleWaves.length)
            {
                StartCoroutine_Auto(decoratorWaiter());
            }
            yield return new WaitForSeconds(pauseTime);
            if (!Global._isBattleGoingRightNow)
            {
                yield break;
            }
        }
        // After the last wave, ten rounds of 20 s keep trying to change the music for up to 200 s,
        // stopping early when the battle ends.
        for (int i = 0; i < 10; i++)
        {
            if (!Global._isBattleGoingRightNow)
            {
                yield break;
            }
            yield return new WaitForSeconds(20f);
            if (!Global._isBattleGoingRightNow)
            {
                yield break;
            }
            _playBattleRandomMusic(true);
        }
    }

    /// <summary>
    /// Shown once. Twelve seconds after the sixth wave starts, it pauses all units and points a
    /// manual arrow at x Screen.width/2 + 4 (−80 + 138 − 69 + 15 = 4), y 60. It resumes after 6 s.
    /// Progress is saved from the message callback, which fires when its 5 s timer ends.
    /// </summary>
    private IEnumerator showTutorialForFlagHugeWave()
    {
        if (!Global._isTutorial_hasUsedFlagHugeWave)
        {
            yield return new WaitForSeconds(12f);
            if (!Global._isBattleGoingRightNow)
            {
                yield break;
            }
            Global._isTutorial_hasUsedFlagHugeWave = true;
            _pauseAllMobsAndTowersAndTraps();
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable(new Hash
            {
                { "manualArrow", new Vector2(Screen.width / 2 - 80 + 138 - 69 + 15, 60f) },
                { "isSelect", false },
                { "noPause", true },
                { "autoNextByTimer", true },
                { "autoNextByTimerCount", 5f },
                { "selectPos", new Vector2(0f, 0f) },
                { "tutorialPos", "top" },
                { "text", "Флажок обозначает большую волну врагов.\nБерегитесь!" },
                { "callBack", new Action(() =>
                    {
                        Global.globalBus.SendMessage("c_StartController_command_SaveTutorialProgress");
                    }) }
            }));
            yield return new WaitForSeconds(6f);
            _unpauseAllMobsAndTowersAndTraps();
        }
    }

    /// <summary>
    /// Picks and plays one of sound_music_battle1 to sound_music_battle3. With isWait it does
    /// nothing while music plays or while the timer has not run out; without isWait it always
    /// switches. Range(0, 119) gives 0–118, which divided by 30 and floored gives 0–3, and 0
    /// becomes 1 or 2. A repeat of the last track moves one step, wrapping 4 to 1 and 0 to 3.
    /// Example: last track 3, draw 3, step up gives 4, which wraps to 1.
    /// </summary>
    private void _playBattleRandomMusic(bool isWait)
    {
        if (Global._p_CheckIfMusicPlaying() && isWait)
        {
            return;
        }
        // The extra 10–29 s is drawn again on every call, so the threshold varies between calls.
        if (!(Time.time - lastStartMusic >= 180 + UnityEngine.Random.Range(10, 30)) && isWait)
        {
            return;
        }
        int musicIndex = Mathf.FloorToInt(UnityEngine.Random.Range(0, 119) / 30f);
        if (musicIndex == 0)
        {
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                musicIndex = 1;
            }
            else
            {
                musicIndex = 2;
            }
        }
        if (musicIndex > 3)
        {
            musicIndex = 3;
        }
        if (lastRandomMusic == musicIndex)
        {
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                musicIndex++;
            }
            else
            {
                musicIndex--;
            }
        }
        if (musicIndex > 3)
        {
            musicIndex = 1;
        }
        if (musicIndex <= 0)
        {
            musicIndex = 3;
        }
        lastRandomMusic = musicIndex;
        lastStartMusic = Time.time;
        Global._playMusic(RuntimeServices.op_Addition("sound_music_battle", musicIndex.ToString()));
    }

    private IEnumerator decoratorWaiter()
    {
        yield return new WaitForSeconds(5f);
        Global._allWavesHasGone = true;
    }

    /// <summary>
    /// Shows a banner of type msgType: the fade-in flags are set for 3 s, then fade-out for 2 s,
    /// and then the message interface is set to None. Banners started close together share these
    /// globals, so the later one takes over the text and fade state.
    /// </summary>
    private IEnumerator showBattleMessageForUser(string msgType)
    {
        if (msgType == "readyfinalwave")
        {
            Global._isMessageFinalWaveHasShowed = true;
        }
        Global._textureMsgTypeCurrent = msgType;
        Global._isBattleMessageFadeOut = false;
        Global._isBattleMessageFadeIn = true;
        Global._battleMessageFade = 0;
        Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "BattleMessage");
        yield return new WaitForSeconds(3f);
        Global._isBattleMessageFadeIn = false;
        Global._isBattleMessageFadeOut = true;
        Global._battleMessageFade = 1;
        yield return new WaitForSeconds(2f);
        Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
    }

    /// <summary>
    /// Picks a random element of rowsArray. Range(0, length × 25 − 1)/25 floored gives an index
    /// below length; with length 3 the draw is 0–74, giving index 0, 1 or 2. Elements must be boxed
    /// ints.
    /// </summary>
    private int getRandomRowForWaveOneNpc(UnityScript.Lang.Array rowsArray)
    {
        int index = Mathf.FloorToInt(UnityEngine.Random.Range(0f, rowsArray.length * 25f - 1f) / 25f);
        return RuntimeServices.UnboxInt32(rowsArray[index]);
    }

    /// <summary>
    /// Keeps the rows from rowsArray that have a tower or trap in any cell 0–9, looking up keys of
    /// the form row_cell such as "3_7". isAdded makes sure each row is added only once.
    /// </summary>
    private UnityScript.Lang.Array getRowsWhereWeHaveCardsOnTheField(object rowsArray)
    {
        UnityScript.Lang.Array rows = new UnityScript.Lang.Array();
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(rowsArray);
        while (enumerator.MoveNext())
        {
            int row = RuntimeServices.UnboxInt32(enumerator.Current);
            bool isAdded = false;
            for (int cell = 0; cell <= 9; cell++)
            {
                string cellKey = RuntimeServices.op_Addition(RuntimeServices.op_Addition(row.ToString(), "_"), cell.ToString());
                if ((Global._towers.ContainsKey(cellKey) || Global._traps.ContainsKey(cellKey)) && !isAdded)
                {
                    rows.Push(row);
                    UnityRuntimeServices.Update(enumerator, row);
                    isAdded = true;
                }
            }
        }
        return rows;
    }

    /// <summary>
    /// Spawns one wave npc. On 1-row maps the row is fixed at 2. Otherwise a suicide formation is
    /// narrowed to rows holding towers or traps when there are any. A row different from
    /// Global.battleLastRandomRow is then drawn, one try per frame. The prefab npc_ plus the type
    /// is created at the row start, tuned from the NPC config and started by BeginBeAutomaticBoy.
    /// It is then stored in _mobs under its row and a random name.
    /// </summary>
    private IEnumerator createNpcAndGoOn(Hashtable someMob, string fnm, UnityScript.Lang.Array rowsArray)
    {
        int randomRow = -1;
        bool someOps = true;
        int tryingCalculateRow = 0;
        if (Global.mapRows == 1)
        {
            randomRow = 2;
        }
        else
        {
            if (fnm == "suicide")
            {
                UnityScript.Lang.Array rowsArraySuicideCopy = getRowsWhereWeHaveCardsOnTheField(rowsArray);
                if (rowsArraySuicideCopy.length > 0)
                {
                    rowsArray = rowsArraySuicideCopy;
                }
            }
            while (someOps)
            {
                randomRow = getRandomRowForWaveOneNpc(rowsArray);
                if (randomRow != Global.battleLastRandomRow)
                {
                    someOps = false;
                }
                tryingCalculateRow++;
                // After 21 draws the last one is kept, even if it repeats the previous row. The -1
                // test falls back to row 2.
                if (tryingCalculateRow > 20)
                {
                    if (randomRow == -1)
                    {
                        randomRow = 2;
                    }
                    someOps = false;
                }
                // Yielding on each try spreads retries over frames, so the spawn itself can happen
                // up to 21 frames after the call.
                yield return null;
            }
        }
        // The chosen row is stored before the dreven override below, so a dreven's forced row does
        // not count for the next npc's choice.
        Global.battleLastRandomRow = randomRow;
        if (RuntimeServices.EqualityOperator(someMob["type"], "dreven"))
        {
            // A dreven always spawns in a middle row: Range(25, 75)/25 floors to 1 or 2 for nearly
            // every draw.
            randomRow = Mathf.FloorToInt(UnityEngine.Random.Range(25f, 75f) / 25f);
        }
        Vector3 someRowVector = Global.getStartVector3OfRow(randomRow);
        object prefabName = RuntimeServices.InvokeBinaryOperator("op_Addition", "npc_", someMob["type"]);
        if (!(prefabName is string))
        {
            prefabName = RuntimeServices.Coerce(prefabName, typeof(string));
        }
        GameObject someHorse = (GameObject)(UnityEngine.Object.Instantiate(Global.gass.Load((string)prefabName), someRowVector, Quaternion.identity));
        object typeValue = someMob["type"];
        if (!(typeValue is string))
        {
            typeValue = RuntimeServices.Coerce(typeValue, typeof(string));
        }
        string npcType = (string)typeValue;
        s_NpcParams npcParams = (s_NpcParams)someHorse.GetComponent(typeof(s_NpcParams));
        // Each stat is overridden only when the config has a value under type:param. An empty
        // string keeps the prefab's own value. life sets both max and current life, so the npc
        // starts at full health.
        string configValue = _getConfigNpcsParamHelper(npcType, "life");
        if (configValue != string.Empty)
        {
            npcParams.life_MAX = int.Parse(configValue);
            npcParams.life_CUR = npcParams.life_MAX;
        }
        configValue = _getConfigNpcsParamHelper(npcType, "damagemin");
        if (configValue != string.Empty)
        {
            npcParams.damage_MIN = int.Parse(configValue);
        }
        configValue = _getConfigNpcsParamHelper(npcType, "damagemax");
        if (configValue != string.Empty)
        {
            npcParams.damage_MAX = int.Parse(configValue);
        }
        configValue = _getConfigNpcsParamHelper(npcType, "speedattack");
        if (configValue != string.Empty)
        {
            npcParams.speedAttack = float.Parse(configValue, CultureInfo.InvariantCulture);
        }
        configValue = _getConfigNpcsParamHelper(npcType, "distanceattack");
        if (configValue != string.Empty)
        {
            npcParams.distanceAttack = float.Parse(configValue, CultureInfo.InvariantCulture);
        }
        configValue = _getConfigNpcsParamHelper(npcType, "walkspeed");
        if (configValue != string.Empty)
        {
            npcParams.walkSpeed = float.Parse(configValue, CultureInfo.InvariantCulture);
        }
        configValue = _getConfigNpcsParamHelper(npcType, "walkanimspeed");
        if (configValue != string.Empty)
        {
            npcParams.walkAnimationSpeed = float.Parse(configValue, CultureInfo.InvariantCulture);
        }
        configValue = _getConfigNpcsParamHelper(npcType, "xcenteroffset");
        if (configValue != string.Empty)
        {
            npcParams.xcenteroffset = float.Parse(configValue, CultureInfo.InvariantCulture);
        }
        // dreven reads its two mushroom rows from config when they are present. jackpumpkinhead
        // and kinggnome always take their values from Global config fields.
        if (npcType == "dreven")
        {
            s_AI_npc_Dreven drevenAI = (s_AI_npc_Dreven)someHorse.GetComponent(typeof(s_AI_npc_Dreven));
            if (_getConfigNpcsParamHelper("dreven", "mushroomrow_1") != string.Empty)
            {
                drevenAI._mushroomCasted_firstRow = int.Parse(_getConfigNpcsParamHelper("dreven", "mushroomrow_1"));
            }
            if (_getConfigNpcsParamHelper("dreven", "mushroomrow_2") != string.Empty)
            {
                drevenAI._mushroomCasted_secondRow = int.Parse(_getConfigNpcsParamHelper("dreven", "mushroomrow_2"));
            }
        }
        else if (npcType == "jackpumpkinhead")
        {
            s_AI_npc_JackPumpkinhead jackAI = (s_AI_npc_JackPumpkinhead)someHorse.GetComponent(typeof(s_AI_npc_JackPumpkinhead));
            jackAI._maxNumberAttack = Global._jackpumpkinhead_numberattack_config;
            jackAI._pauseOutMin = Global._jackpumpkinhead_pauseOutMin_config;
            jackAI._pauseOutMax = Global._jackpumpkinhead_pauseOutMax_config;
        }
        else if (npcType == "kinggnome")
        {
            s_AI_npc_KingGnome gnomeAI = (s_AI_npc_KingGnome)someHorse.GetComponent(typeof(s_AI_npc_KingGnome));
            gnomeAI._mobs_random = Global._kinggnome_mobsrandom_config;
            gnomeAI._pauseOutMin = Global._kinggnome_pauseOutMin_config;
            gnomeAI._pauseOutMax = Global._kinggnome_pauseOutMax_config;
        }
        // The name is npc_ plus three random four-digit numbers, for example npc_2345_67898012,
        // and it is the key in the row's _mobs table. If a name repeats, the earlier entry is
        // reused and overwritten by this npc.
        someHorse.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("npc_", UnityEngine.Random.Range(1111, 9999).ToString()), "_"), UnityEngine.Random.Range(1411, 9599).ToString()), UnityEngine.Random.Range(1171, 9991).ToString());
        if (npcType == "froggnome")
        {
            ((s_CreatureFrogAnimationController)someHorse.GetComponent(typeof(s_CreatureFrogAnimationController))).setStart();
        }
        else if (npcType == "dwarf")
        {
            ((s_CreatureDwarfAnimationController)someHorse.GetComponent(typeof(s_CreatureDwarfAnimationController))).setStart();
        }
        else if (npcType == "dreven")
        {
            ((s_CreatureDrevenAnimationController)someHorse.GetComponent(typeof(s_CreatureDrevenAnimationController))).setStart();
        }
        else if (npcType == "jackpumpkinhead")
        {
            ((s_CreatureJackPumpkinheadAnimationController)someHorse.GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setStart();
        }
        else if (npcType == "kinggnome")
        {
            ((s_CreatureKingGnomeAnimationController)someHorse.GetComponent(typeof(s_CreatureKingGnomeAnimationController))).setStart();
        }
        else
        {
            ((s_CreatureAnimationController)someHorse.GetComponent(typeof(s_CreatureAnimationController))).setStart();
        }
        // The same 270° turn about y is applied to the decorative crowd in createRandomFalseCrowd.
        someHorse.transform.Rotate(0f, 270f, 0f);
        npcParams.cellForward = -1;
        npcParams.cellBackward = -1;
        npcParams.row = randomRow;
        npcParams.isMoving = true;
        // The etalon values keep the unmodified speeds. The freeze values are precomputed by
        // cutting each speed by _icetower_percentslowage percent; walkSpeed 2 with 30 gives 2 −
        // 0.6 = 1.4.
        npcParams.etalonWalkAnimationSpeed = npcParams.walkAnimationSpeed;
        npcParams.etalonWalkSpeed = npcParams.walkSpeed;
        npcParams.someFreezeWalkAnimationSpeed = npcParams.walkAnimationSpeed - npcParams.walkAnimationSpeed * Global._icetower_percentslowage / 100f;
        npcParams.someFreezeWalkSpeed = npcParams.walkSpeed - npcParams.walkSpeed * Global._icetower_percentslowage / 100f;
        if (npcType == "froggnome")
        {
            ((s_CreatureFrogAnimationController)someHorse.GetComponent(typeof(s_CreatureFrogAnimationController))).setIdleAnimation();
        }
        else if (npcType == "dwarf")
        {
            ((s_CreatureDwarfAnimationController)someHorse.GetComponent(typeof(s_CreatureDwarfAnimationController))).setIdleAnimation();
        }
        else if (npcType == "dreven")
        {
            ((s_CreatureDrevenAnimationController)someHorse.GetComponent(typeof(s_CreatureDrevenAnimationController))).setIdleAnimation();
        }
        else if (npcType == "jackpumpkinhead")
        {
            ((s_CreatureJackPumpkinheadAnimationController)someHorse.GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setIdleAnimation();
        }
        else if (npcType == "kinggnome")
        {
            ((s_CreatureKingGnomeAnimationController)someHorse.GetComponent(typeof(s_CreatureKingGnomeAnimationController))).setIdleAnimation();
        }
        else
        {
            ((s_CreatureAnimationController)someHorse.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
        }
        Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy", someHorse);
        // The row table must exist from the _mobs reset, or rowMobs is null here. Each entry keeps
        // the wave hashtable under hash and the GameObject under go, which the pause and explosion
        // code read.
        Hashtable rowMobs = Global._mobs[randomRow.ToString()] as Hashtable;
        if (!rowMobs.ContainsKey(someHorse.name))
        {
            rowMobs.Add(someHorse.name, new Hashtable());
        }
        (rowMobs[someHorse.name] as Hashtable)["hash"] = someMob;
        (rowMobs[someHorse.name] as Hashtable)["go"] = someHorse;
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
        {
            "newbattlenpcs",
            someHorse
        }));
        // Each wooddrummer spawned adds one true to Global._drummersLive, which LetCloseNewBattle
        // clears.
        if (npcType == "wooddrummer")
        {
            Global._drummersLive.Push(true);
        }
    }

    /// <summary>
    /// Builds the key npcname:param, for example "dreven:life", and returns the config value as
    /// text. It returns an empty string when Global._containskeys reports the key missing, and
    /// callers treat that as keeping the default.
    /// </summary>
    private string _getConfigNpcsParamHelper(string npcname, string param)
    {
        string configKey = RuntimeServices.op_Addition(RuntimeServices.op_Addition(npcname, ":"), param);
        if (Global._containskeys(Global._configNPCS, configKey, ":"))
        {
            object value = Global._getValueByKeys(Global._configNPCS, configKey, ":");
            if (!(value is string))
            {
                value = RuntimeServices.Coerce(value, typeof(string));
            }
            return (string)value;
        }
        return string.Empty;
    }

    /// <summary>
    /// Loads the current level's waves, allowed cards, row count and slot count into Global, sizes
    /// the deck bar and precomputes wave progress. Deck width grows by 112 px per slot, from 555 at
    /// 5 or fewer slots to 891 at 8 or more. Progress counts ten per npc: with waves of 4, 6 and 5
    /// npcs where the second isHuge, a flag is pushed at 40 and _maxNpcsInWaves ends at 150.
    /// </summary>
    private void generateBattleWaves()
    {
        Hashtable currentLevel = Global._gameLevels[Global._userCurrentLevel.ToString()] as Hashtable;
        object waves = currentLevel["waves"];
        if (!(waves is UnityScript.Lang.Array))
        {
            waves = RuntimeServices.Coerce(waves, typeof(UnityScript.Lang.Array));
        }
        Global._battleWaves = (UnityScript.Lang.Array)waves;
        object cards = currentLevel["cards"];
        if (!(cards is Hashtable))
        {
            cards = RuntimeServices.Coerce(cards, typeof(Hashtable));
        }
        Global._battleRightDeck = (Hashtable)cards;
        // map is the row count; the row logic in this class handles the values 1, 3 and 5.
        Global.mapRows = RuntimeServices.UnboxInt32(currentLevel["map"]);
        Global._systemSLOTS = RuntimeServices.UnboxInt32(currentLevel["slots"]);
        if (Global._systemSLOTS <= 5)
        {
            Global._mobile_width_battledeck = 555;
        }
        else if (Global._systemSLOTS == 6)
        {
            Global._mobile_width_battledeck = 667;
        }
        else if (Global._systemSLOTS == 7)
        {
            Global._mobile_width_battledeck = 779;
        }
        else if (Global._systemSLOTS >= 8)
        {
            Global._mobile_width_battledeck = 891;
        }
        Global._currentOutGoingNpcsFromWaves = 0;
        Global._currentOutGoingNpcsFromWavesScreen = 0;
        Global._maxNpcsInWaves = 0;
        Global._flagsWaves = new UnityScript.Lang.Array();
        IEnumerator wavesEnumerator = UnityRuntimeServices.GetEnumerator(Global._battleWaves);
        while (wavesEnumerator.MoveNext())
        {
            object wave = wavesEnumerator.Current;
            if (!(wave is UnityScript.Lang.Array))
            {
                wave = RuntimeServices.Coerce(wave, typeof(UnityScript.Lang.Array));
            }
            UnityScript.Lang.Array oneWave = (UnityScript.Lang.Array)wave;
            if ((oneWave[0] as Hashtable).ContainsKey("isHuge") && RuntimeServices.ToBool((oneWave[0] as Hashtable)["isHuge"]))
            {
                // The flag position is ten times the npc count before this wave, which is where
                // the huge wave starts on the progress scale.
                Global._flagsWaves.Push(Global._maxNpcsInWaves * 10);
            }
            Global._maxNpcsInWaves += oneWave.length;
            UnityRuntimeServices.Update(wavesEnumerator, oneWave);
        }
        // Multiplying after the loop puts the total on the same ×10 scale as the flags and the
        // per-spawn increments.
        Global._maxNpcsInWaves *= 10;
    }

    /// <summary>
    /// Removes every card whose type equals bc's type from the battle deck by building a new array,
    /// and removes that type from _battleDeckHash. Nothing happens on an empty deck. A type that is
    /// not in the deck still plays the sound and leaves the deck unchanged.
    /// </summary>
    public virtual void c_GameController_Battle_command_UnSetBattleCard(Hashtable bc)
    {
        if (Global._battleDeck.length > 0)
        {
            Global._playUI("sound_ui_takeItem");
            UnityScript.Lang.Array newDeck = new UnityScript.Lang.Array();
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._battleDeck);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                if (!(current is Hashtable))
                {
                    current = RuntimeServices.Coerce(current, typeof(Hashtable));
                }
                Hashtable card = (Hashtable)current;
                if (!RuntimeServices.EqualityOperator(bc["type"], card["type"]))
                {
                    newDeck.Push(card);
                    UnityRuntimeServices.Update(enumerator, card);
                }
            }
            Global._battleDeckHash.Remove(bc["type"]);
            Global._battleDeck = newDeck;
        }
    }

    /// <summary>
    /// Adds bc when a free slot remains, that is, when the deck is shorter than _systemSLOTS. A
    /// card whose type is in _configCOOLDOWNS starts on its full cooldown; others start at "0".
    /// Each type can be added once, since Hashtable.Add throws if _battleDeckHash already has it.
    /// The card hashtable itself is stored and changed in place, so the caller's object sees the
    /// new currentcooldown.
    /// </summary>
    public virtual void c_GameController_Battle_command_SetBattleCard(Hashtable bc)
    {
        if (Global._battleDeck.length < Global._systemSLOTS)
        {
            Global._playUI("sound_ui_takeItem");
            if (Global._configCOOLDOWNS.ContainsKey(bc["type"]))
            {
                bc["currentcooldown"] = bc["cooldown"];
            }
            else
            {
                bc["currentcooldown"] = "0";
            }
            Global._battleDeck.Push(bc);
            Global._battleDeckHash.Add(bc["type"], bc);
        }
    }

    /// <summary>
    /// Builds Global._battleDeckWithAllCards from a built-in table of every card, then overlays
    /// configuration. Every value in the table is a string. Each card takes manacost and cooldown
    /// from _configBUILDS under type:manacost and type:cooldown. Spells then take each of their own
    /// keys from _configSPELLS under type:key. Matching _fullCardsMapForLibrary entries get the
    /// same manacost. Finally every card gets brighthelper and brightflag.
    /// </summary>
    public virtual void generateAllCardsBattleDeck()
    {
        Hash[] allCards = new Hash[]
        {
            new Hash { { "manacost", "25" }, { "type", "managenerator" }, { "cooldown", "10" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "30" }, { "type", "spellflashing" }, { "cooldown", "40" }, { "currentcooldown", "0" }, { "cardtype", "spell" }, { "damagemin", "200" }, { "damagemax", "200" }, { "duration", "0" } },
            new Hash { { "manacost", "40" }, { "type", "spellfreezing" }, { "cooldown", "60" }, { "currentcooldown", "0" }, { "cardtype", "spell" }, { "damagemin", "0" }, { "damagemax", "0" }, { "duration", "12" } },
            new Hash { { "manacost", "40" }, { "type", "spellmadness" }, { "cooldown", "50" }, { "currentcooldown", "0" }, { "cardtype", "spell" }, { "damagemin", "0" }, { "damagemax", "0" }, { "duration", "0" } },
            new Hash { { "manacost", "50" }, { "type", "spellfireball" }, { "cooldown", "60" }, { "currentcooldown", "0" }, { "cardtype", "spell" }, { "damagemin", "200" }, { "damagemax", "200" }, { "duration", "8" } },
            new Hash { { "manacost", "50" }, { "type", "lodgemunchkins" }, { "cooldown", "10" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "75" }, { "type", "icetowermunchkins" }, { "cooldown", "20" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "90" }, { "type", "spellpoisonouscloud" }, { "cooldown", "90" }, { "currentcooldown", "0" }, { "cardtype", "spell" }, { "damagemin", "20" }, { "damagemax", "20" }, { "duration", "8" }, { "pausebetweendamage", "2" } },
            new Hash { { "manacost", "100" }, { "type", "towermunchkins" }, { "cooldown", "10" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "150" }, { "type", "balista" }, { "cooldown", "30" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "200" }, { "type", "catapult" }, { "cooldown", "60" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "100" }, { "type", "spellfirewall" }, { "cooldown", "70" }, { "currentcooldown", "0" }, { "cardtype", "spell" }, { "damagemin", "200" }, { "damagemax", "200" }, { "duration", "0" } },
            new Hash { { "manacost", "50" }, { "type", "spellmagicalbarrier" }, { "cooldown", "120" }, { "currentcooldown", "0" }, { "cardtype", "spell" }, { "damagemin", "50" }, { "damagemax", "50" }, { "duration", "30" } },
            new Hash { { "manacost", "75" }, { "type", "spellcalltoarms" }, { "cooldown", "120" }, { "currentcooldown", "0" }, { "cardtype", "spell" }, { "damagemin", "50" }, { "damagemax", "50" }, { "duration", "30" } },
            new Hash { { "manacost", "100" }, { "type", "spellarmageddon" }, { "cooldown", "120" }, { "currentcooldown", "0" }, { "cardtype", "spell" }, { "damagemin", "200" }, { "damagemax", "200" }, { "duration", "0" } },
            new Hash { { "manacost", "75" }, { "type", "bomb" }, { "cooldown", "75" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "25" }, { "type", "mine" }, { "cooldown", "45" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "50" }, { "type", "paling" }, { "cooldown", "30" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "50" }, { "type", "scaredowl" }, { "cooldown", "15" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "75" }, { "type", "flamethrower" }, { "cooldown", "10" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "75" }, { "type", "poppylawn" }, { "cooldown", "30" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "25" }, { "type", "spike" }, { "cooldown", "30" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "25" }, { "type", "simplewall" }, { "cooldown", "30" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "75" }, { "type", "superwall" }, { "cooldown", "30" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "75" }, { "type", "kustarium" }, { "cooldown", "30" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "75" }, { "type", "forpost" }, { "cooldown", "10" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "5" }, { "type", "startower" }, { "cooldown", "5" }, { "currentcooldown", "0" }, { "cardtype", "tower" } },
            new Hash { { "manacost", "5" }, { "type", "multiarrow" }, { "cooldown", "5" }, { "currentcooldown", "0" }, { "cardtype", "tower" } }
        };
        Global._battleDeckWithAllCards = new UnityScript.Lang.Array((IEnumerable)allCards);
        IEnumerator cardsEnumerator = UnityRuntimeServices.GetEnumerator(Global._battleDeckWithAllCards);
        while (cardsEnumerator.MoveNext())
        {
            object current = cardsEnumerator.Current;
            if (!(current is Hashtable))
            {
                current = RuntimeServices.Coerce(current, typeof(Hashtable));
            }
            Hashtable card = (Hashtable)current;
            object manacostKey = RuntimeServices.InvokeBinaryOperator("op_Addition", card["type"], ":manacost");
            if (!(manacostKey is string))
            {
                manacostKey = RuntimeServices.Coerce(manacostKey, typeof(string));
            }
            if (Global._containskeys(Global._configBUILDS, (string)manacostKey, ":"))
            {
                card["manacost"] = Global._getValueByKeys(Global._configBUILDS, (string)manacostKey, ":");
                UnityRuntimeServices.Update(cardsEnumerator, card);
                if (Global._fullCardsMapForLibrary.ContainsKey(card["type"]))
                {
                    (Global._fullCardsMapForLibrary[card["type"]] as Hashtable)["manacost"] = card["manacost"];
                    UnityRuntimeServices.Update(cardsEnumerator, card);
                }
            }
            object cooldownKey = RuntimeServices.InvokeBinaryOperator("op_Addition", card["type"], ":cooldown");
            if (!(cooldownKey is string))
            {
                cooldownKey = RuntimeServices.Coerce(cooldownKey, typeof(string));
            }
            if (Global._containskeys(Global._configBUILDS, (string)cooldownKey, ":"))
            {
                card["cooldown"] = Global._getValueByKeys(Global._configBUILDS, (string)cooldownKey, ":");
                UnityRuntimeServices.Update(cardsEnumerator, card);
            }
            if (RuntimeServices.EqualityOperator(card["cardtype"], "spell"))
            {
                // The keys are copied first because assigning into a Hashtable while it is being
                // enumerated invalidates the enumerator.
                UnityScript.Lang.Array cardKeys = new UnityScript.Lang.Array();
                IEnumerator keysEnumerator = UnityRuntimeServices.GetEnumerator(card);
                UnityRuntimeServices.Update(cardsEnumerator, card);
                while (keysEnumerator.MoveNext())
                {
                    DictionaryEntry entry = (DictionaryEntry)keysEnumerator.Current;
                    cardKeys.Push(entry.Key);
                    UnityRuntimeServices.Update(keysEnumerator, entry);
                }
                IEnumerator paramEnumerator = UnityRuntimeServices.GetEnumerator(cardKeys);
                while (paramEnumerator.MoveNext())
                {
                    object paramValue = paramEnumerator.Current;
                    if (!(paramValue is string))
                    {
                        paramValue = RuntimeServices.Coerce(paramValue, typeof(string));
                    }
                    string paramName = (string)paramValue;
                    object spellKey = RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", card["type"], ":"), paramName);
                    if (!(spellKey is string))
                    {
                        spellKey = RuntimeServices.Coerce(spellKey, typeof(string));
                    }
                    if (Global._containskeys(Global._configSPELLS, (string)spellKey, ":"))
                    {
                        card[paramName] = Global._getValueByKeys(Global._configSPELLS, (string)spellKey, ":");
                        UnityRuntimeServices.Update(cardsEnumerator, card);
                        UnityRuntimeServices.Update(paramEnumerator, paramName);
                    }
                    // This lookup repeats once per key of the spell and only updates the library
                    // entry. The card's own manacost is set in the key loop when paramName is
                    // manacost.
                    object spellManacostKey = RuntimeServices.InvokeBinaryOperator("op_Addition", card["type"], ":manacost");
                    if (!(spellManacostKey is string))
                    {
                        spellManacostKey = RuntimeServices.Coerce(spellManacostKey, typeof(string));
                    }
                    if (Global._containskeys(Global._configSPELLS, (string)spellManacostKey, ":") && Global._fullCardsMapForLibrary.ContainsKey(card["type"]))
                    {
                        (Global._fullCardsMapForLibrary[card["type"]] as Hashtable)["manacost"] = Global._getValueByKeys(Global._configSPELLS, (string)spellManacostKey, ":");
                        UnityRuntimeServices.Update(cardsEnumerator, card);
                    }
                }
            }
        }
        // These two keys are added after the config pass, so they are never looked up in the spell
        // config.
        IEnumerator brightEnumerator = UnityRuntimeServices.GetEnumerator(Global._battleDeckWithAllCards);
        while (brightEnumerator.MoveNext())
        {
            object current = brightEnumerator.Current;
            if (!(current is Hashtable))
            {
                current = RuntimeServices.Coerce(current, typeof(Hashtable));
            }
            Hashtable card = (Hashtable)current;
            card["brighthelper"] = new Vector2(10f, 10f);
            UnityRuntimeServices.Update(brightEnumerator, card);
            card["brightflag"] = false;
            UnityRuntimeServices.Update(brightEnumerator, card);
        }
    }

    public virtual void c_GameController_Battle_cheetDisable()
    {
    }

    public virtual void c_GameController_Battle_cheetManaEnable()
    {
    }

    public virtual void c_GameController_Battle_cheetCooldownEnable()
    {
    }

    /// <summary>
    /// Pans the camera to x 43 over 3 s, toward the area at x 49 to 62 where createRandomFalseCrowd
    /// placed the crowd. The 5 s wait only delays the end of this coroutine.
    /// </summary>
    private IEnumerator showUserBattleFieldBeforRealBattle()
    {
        Hashtable moveParams = new Hash
        {
            { "x", 43 },
            { "y", 25 },
            { "z", 0 },
            { "time", 3 },
            { "delay", 0 },
            { "easetype", "linear" }
        };
        iTween.MoveTo(Global._walkerCamera, moveParams);
        yield return new WaitForSeconds(5f);
    }

    /// <summary>
    /// Moves the camera to x 25 in 1 s and, 2 s later, destroys the decorative crowd in
    /// newbattlefalsenpcs.
    /// </summary>
    public virtual IEnumerator returnCameraForRealBattleBegin()
    {
        Hashtable moveParams = new Hash
        {
            { "x", 25 },
            { "y", 25 },
            { "z", 0 },
            { "time", 1 },
            { "delay", 0 },
            { "easetype", "easeOutQuad" }
        };
        iTween.MoveTo(Global._walkerCamera, moveParams);
        yield return new WaitForSeconds(2f);
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattlefalsenpcs");
    }

    /// <summary>
    /// Sends the camera over 2 s to x 5, the same point LetStartNewBattle starts from. Unlike
    /// returnCameraForRealBattleBegin, it leaves the crowd in place.
    /// </summary>
    private void returnCameraForTutorialBegin()
    {
        Hashtable moveParams = new Hash
        {
            { "x", 5 },
            { "y", 25 },
            { "z", 0 },
            { "time", 2 },
            { "delay", 0 },
            { "easetype", "easeOutQuad" }
        };
        iTween.MoveTo(Global._walkerCamera, moveParams);
    }

    /// <summary>
    /// Spawns a decorative crowd. It counts the npcs of each type over all waves and places
    /// floor(count/40) copies of each type, at least one, at random x 49–62 and z 3–27. Example: 85
    /// of one type give 2 copies and 10 give 1. Copies only get their animation started, with no AI
    /// or _mobs entry, and they go into newbattlefalsenpcs.
    /// </summary>
    private void createRandomFalseCrowd()
    {
        Hashtable mobsCount = new Hashtable();
        IEnumerator wavesEnumerator = UnityRuntimeServices.GetEnumerator(Global._battleWaves);
        while (wavesEnumerator.MoveNext())
        {
            object wave = wavesEnumerator.Current;
            if (!(wave is UnityScript.Lang.Array))
            {
                wave = RuntimeServices.Coerce(wave, typeof(UnityScript.Lang.Array));
            }
            UnityScript.Lang.Array oneWave = (UnityScript.Lang.Array)wave;
            IEnumerator npcEnumerator = UnityRuntimeServices.GetEnumerator(oneWave);
            UnityRuntimeServices.Update(wavesEnumerator, oneWave);
            while (npcEnumerator.MoveNext())
            {
                object npc = npcEnumerator.Current;
                if (!(npc is Hashtable))
                {
                    npc = RuntimeServices.Coerce(npc, typeof(Hashtable));
                }
                Hashtable oneNpc = (Hashtable)npc;
                if (mobsCount.ContainsKey(oneNpc["type"]))
                {
                    int count = RuntimeServices.UnboxInt32(mobsCount[oneNpc["type"]]);
                    UnityRuntimeServices.Update(npcEnumerator, oneNpc);
                    mobsCount[oneNpc["type"]] = count + 1;
                    UnityRuntimeServices.Update(npcEnumerator, oneNpc);
                }
                else
                {
                    mobsCount.Add(oneNpc["type"], 1);
                    UnityRuntimeServices.Update(npcEnumerator, oneNpc);
                }
            }
        }
        IEnumerator countEnumerator = UnityRuntimeServices.GetEnumerator(mobsCount);
        while (countEnumerator.MoveNext())
        {
            DictionaryEntry entry = (DictionaryEntry)countEnumerator.Current;
            int mobCount = RuntimeServices.UnboxInt32(entry.Value);
            UnityRuntimeServices.Update(countEnumerator, entry);
            int crowdSize = Mathf.FloorToInt(mobCount / 40f);
            if (crowdSize < 1)
            {
                crowdSize = 1;
            }
            for (int i = 1; i <= crowdSize; i++)
            {
                object prefabName = RuntimeServices.InvokeBinaryOperator("op_Addition", "npc_", entry.Key);
                if (!(prefabName is string))
                {
                    prefabName = RuntimeServices.Coerce(prefabName, typeof(string));
                }
                GameObject falseNpc = (GameObject)(UnityEngine.Object.Instantiate(Global.gass.Load((string)prefabName), new Vector3(UnityEngine.Random.Range(49f, 62f), 0f, UnityEngine.Random.Range(3f, 27f)), Quaternion.identity));
                UnityRuntimeServices.Update(countEnumerator, entry);
                if (RuntimeServices.EqualityOperator(entry.Key, "froggnome"))
                {
                    ((s_CreatureFrogAnimationController)falseNpc.GetComponent(typeof(s_CreatureFrogAnimationController))).setStart();
                }
                else if (RuntimeServices.EqualityOperator(entry.Key, "dwarf"))
                {
                    ((s_CreatureDwarfAnimationController)falseNpc.GetComponent(typeof(s_CreatureDwarfAnimationController))).setStart();
                }
                else if (RuntimeServices.EqualityOperator(entry.Key, "dreven"))
                {
                    ((s_CreatureDrevenAnimationController)falseNpc.GetComponent(typeof(s_CreatureDrevenAnimationController))).setStart();
                }
                else if (RuntimeServices.EqualityOperator(entry.Key, "jackpumpkinhead"))
                {
                    ((s_CreatureJackPumpkinheadAnimationController)falseNpc.GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setStart();
                }
                else if (RuntimeServices.EqualityOperator(entry.Key, "kinggnome"))
                {
                    ((s_CreatureKingGnomeAnimationController)falseNpc.GetComponent(typeof(s_CreatureKingGnomeAnimationController))).setStart();
                }
                else
                {
                    ((s_CreatureAnimationController)falseNpc.GetComponent(typeof(s_CreatureAnimationController))).setStart();
                }
                falseNpc.transform.Rotate(0f, 270f, 0f);
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
                {
                    "newbattlefalsenpcs",
                    falseNpc
                }));
            }
        }
    }
}
