/*
 * Drives per-frame input and battle bookkeeping for the game through shared static state on
 * Global. Update first checks the fullscreen setting against the real screen once a second. Once
 * the game is loaded, it turns the mouse or first touch into a screen point and raycasts it into
 * the board. That raycast drives emerald pickup, catapult targeting, and placing the selected
 * card, spell or break action. Update then ticks the battle timers: win check, outgoing-NPC
 * counter, lose sequence and deck cooldowns. Other components are reached by SendMessage on
 * Global.globalBus, and the private helpers run only after a click passes a 0.2-second debounce.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class c_UpdateController : MonoBehaviour
{
	/// <summary>
	/// Layer used by the board-square raycast that finds emeralds and the hit point for card and
	/// catapult cursors.
	/// </summary>
	public LayerMask layerMaskSquare;
	/// <summary>
	/// Layer used by the separate raycast that picks catapult towers.
	/// </summary>
	public LayerMask layerMaskSquareCatapult;
	/// <summary>
	/// Time of the last fullscreen and resolution check; Update repeats that check once this is
	/// more than one second old.
	/// </summary>
	private float _someAutoAltEnterTime;

	/// <summary>
	/// Seeds every interval timer with the current time so the first outgoing-NPC step, win check,
	/// cooldown tick and fullscreen check are measured from scene start rather than from zero.
	/// </summary>
	public virtual void Start ()
	{
		Global._currentOutGoingNpcsFromWavesScreenTime = Time.time;
		Global._allWavesHasGoneTimer = Time.time;
		Global._battleDeckCooldownTime = Time.time;
		this._someAutoAltEnterTime = Time.time;
	}

	public virtual void Update ()
	{
		// Keeps Global._options_is_fullscreen in step with the real screen state, for example
		// after a system fullscreen toggle. Leaving fullscreen forces a 1024x768 window, and
		// entering it uses the desktop resolution. Both branches then ask the map and camera to
		// re-fit and save the options.
		if (Time.time - this._someAutoAltEnterTime > 1) {
			if (Global._options_is_fullscreen && !Screen.fullScreen) {
				Global._options_is_fullscreen = false;
				Screen.SetResolution (1024, 768, false);
				Global.globalBus.SendMessage ("_normalize_global_map");
				Global.globalBus.SendMessage ("_setCameraToCurrentLevel");
				// Music and sound volumes are saved as 0 while the matching switch is off, so the
				// saved options carry the mute state.
				Global._saveGlobalOptions (((!Global._isMusicOn) ? (0) : (Global._options_music_volume)), ((!Global._isSoundOn) ? (0) : (Global._options_sound_volume)));
			}
			else if (!Global._options_is_fullscreen && Screen.fullScreen) {
				Global._options_is_fullscreen = true;
				Screen.SetResolution (Screen.currentResolution.width, Screen.currentResolution.height, true);
				Global.globalBus.SendMessage ("_normalize_global_map");
				Global.globalBus.SendMessage ("_setCameraToCurrentLevel");
				Global._saveGlobalOptions (((!Global._isMusicOn) ? (0) : (Global._options_music_volume)), ((!Global._isSoundOn) ? (0) : (Global._options_sound_volume)));
			}
			// While the desktop is smaller than 1024x768, both GUI controllers are switched to
			// their error screens; this is repeated on every one-second check for as long as the
			// condition holds.
			if (Screen.currentResolution.width < 1024 || Screen.currentResolution.height < 768) {
				Global.globalBus.SendMessage ("c_GuiCommonController_command_SetInterface", "BaseBack");
				Global.globalBus.SendMessage ("c_GuiMessageController_command_SetInterface", "DisplayError");
			}
			this._someAutoAltEnterTime = Time.time;
		}
		if (Global.isGameLoaded) {
			// Flags the tutorial step as finished once its auto-advance timer has run for
			// _isTutorialTimerCount seconds.
			if ((Global._isTutorialShowing && Global._isTutorialTimerAutoNextByTimer && Time.time - Global._isTutorialTimer > Global._isTutorialTimerCount)) {
				Global._isTutorialTimerEnd = true;
			}
			// Credits scroll by 0.6 per frame, so speed depends on frame rate. Starting from 0,
			// the position passes -1360 on frame 2267 (-1360.2), and the GUI then returns to the
			// base interface.
			if (Global._is_CreditRotating) {
				Global._creditRotatorY -= (float)0.6;
				if (Global._creditRotatorY < -1360) {
					Global._is_CreditRotating = false;
					Global.globalBus.SendMessage ("c_GuiCommonController_command_SetInterface", "Base");
				}
			}
			// On touch builds mousePos stays the zero vector in any frame where the first touch
			// did not begin, end or move. This includes frames with no touches or a stationary
			// finger.
			Vector3 mousePos = default(Vector3);
			// Touch tap logic: Began clears hasClicked and arms canClick, Moved disarms canClick
			// so a drag is not treated as a tap, and Ended sets hasClicked. A tap therefore counts
			// only when both flags are true after a touch with no movement.
			if ((Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) && (Global.isIPhoneBuild || Global.isAndroidBuild)) {
				if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began) {
					Global._isIphoneTouchHasClicked = false;
					Global._isIphoneTouchCanClick = true;
					Vector2 fingerPos = Input.GetTouch (0).position;
					mousePos = new Vector3 (fingerPos.x, fingerPos.y, 0);
				}
				else {
					if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended) {
						Vector2 fingerPos_0 = Input.GetTouch (0).position;
						mousePos = new Vector3 (fingerPos_0.x, fingerPos_0.y, 0);
						Global._isIphoneTouchHasClicked = true;
					}
					else {
						if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Moved) {
							Global._isIphoneTouchCanClick = false;
							Vector2 fingerPos_1 = Input.GetTouch (0).position;
							mousePos = new Vector3 (fingerPos_1.x, fingerPos_1.y, 0);
						}
					}
				}
			}
			else {
				mousePos = Input.mousePosition;
			}
			// gmPos is in GUI coordinates with y measured from the top, and realmPos keeps screen
			// coordinates with y from the bottom. For example, with a 768-pixel screen a pointer
			// at y=100 gives gmPos.y=668.
			Global.gmPos = new Vector2 (mousePos.x, Screen.height - mousePos.y);
			Global.realmPos = new Vector2 (mousePos.x, mousePos.y);
			// Pointer handling runs only while the point lies inside the screen rectangle; outside
			// it the battle timers below still run.
			if (!(mousePos.x < 0) && !(mousePos.x > Screen.width) && !(mousePos.y < 0) && !(mousePos.y > Screen.height)) {
				// Returning here also skips the download-progress and battle-timer code for the
				// frame, so those stop while there is no main camera.
				if (Camera.main == null) {
					return;
				}
				Ray ray = Camera.main.ScreenPointToRay (mousePos);
				RaycastHit cmpSquareCatapult = default(RaycastHit);
				RaycastHit cmpSquare = default(RaycastHit);
				Vector3 point = default(Vector3);
				// GUI-space copy of the pointer, used for interface hit tests and the mana-bubble
				// check.
				Vector3 mvgm = mousePos;
				mvgm.y = Screen.height - mvgm.y;
				// Every hover highlight is cleared each frame before the raycasts, so only the
				// object under the pointer in this frame receives mouseEnterOnIt again below.
				foreach (DictionaryEntry item in Global._battleEmeraldBotleHoverToons) {
					if (RuntimeServices.EqualityOperator (item.Value, null) == false) {
						(item.Value as s_EmeraldHoverToon).mouseExitOnIt ();
					}
				}
				foreach (DictionaryEntry item_0 in Global._battleCatapultHoverToons) {
					if (RuntimeServices.EqualityOperator (item_0.Value, null) == false) {
						(item_0.Value as s_SkinnedMeshRendererHoverToon).mouseExitOnIt ();
					}
				}
				// All board interaction needs every interface lock off and the pointer outside GUI
				// areas, tested in GUI coordinates.
				if (!Global.lockInterface && !Global.lockMessageInterface && !Global.lockCommonInterface && !Global.lockWindowInterface && Global.notInterface (mvgm)) {
					// A catapult can be picked only during battle with no card selected, when the
					// pointer is not over a mana bubble, and more than 0.2 s after the last mana
					// click.
					if (Global._isBattleGoingRightNow && Global._isCurrentSelectedCard == false && this.catapultIsNotUnderMana (mvgm) && Time.time - Global._someManaHasClickedTime > (float)0.2) {
						if (Physics.Raycast (ray, out cmpSquareCatapult, 100, this.layerMaskSquareCatapult.value)) {
							Vector3 p = cmpSquareCatapult.point;
							GameObject g = cmpSquareCatapult.transform.gameObject;
							// Picking is ignored while a catapult is already selected; in that
							// case the targeting branch below handles the click.
							if (g.CompareTag ("CATAPULT") && Global._isCurrentSelectedCard == false && Global._isCurrentSelectedCardCatapult == false) {
								((s_SkinnedMeshRendererHoverToon)g.GetComponent (typeof(s_SkinnedMeshRendererHoverToon))).mouseEnterOnIt ();
								// Only isIPhoneBuild switches to the touch tap flags; every other
								// build uses a release of mouse button 0.
								bool isClicked;
								if (Global.isIPhoneBuild) {
									isClicked = Global._isIphoneTouchHasClicked && Global._isIphoneTouchCanClick;
								}
								else {
									isClicked = Input.GetMouseButtonUp (0);
								}
								// A 0.2 s debounce against the previous catapult selection stops
								// one click from selecting and firing in a row.
								if (isClicked && Time.time - Global._currentSelectedCardCatapultOneTime > (float)0.2) {
									// A catapult that cannot attack yet only plays the inactive
									// sound. One that can attack stores its root object, stamps
									// all three selection timers and builds a 3x3 target cursor.
									if (((s_AI_tower_Catapult)g.transform.root.gameObject.GetComponent (typeof(s_AI_tower_Catapult))).canStartAttack) {
										Global._playSound (Global._walkerCamera, "sound_obj_towers_catapult_active");
										if (Global.isIPhoneBuild) {
											// Consuming the tap here keeps the same touch from
											// also counting as a click in the branches that follow
											// in this frame.
											Global._isIphoneTouchHasClicked = false;
										}
										Global._currentSelectedCardCatapultTime = Time.time;
										Global._currentSelectedCardCatapultOneTime = Time.time;
										Global._currentSelectedCardTime = Time.time;
										Global._isCurrentSelectedCardCatapult = true;
										Global._currentSelectedCardCatapultGO = g.transform.root.gameObject;
										Global._currentSelectedCardCatapultCursorGO = this.generateCatapultCursor (new Vector2 (3, 3));
									}
									else {
										Global._playSound (Global._walkerCamera, "sound_obj_towers_catapult_unactive");
									}
								}
							}
						}
					}
					// The hit point is kept in point for the cursor code below. On a miss, point
					// stays the zero vector, which lies outside every board range tested later.
					if (Physics.Raycast (ray, out cmpSquare, 100, this.layerMaskSquare.value)) {
						point = cmpSquare.point;
						GameObject g_0 = cmpSquare.transform.gameObject;
						// Clicking an emerald replaces it with a new emerald and stand in its row
						// at x=6 and z=23-row*4 (row 0 gives 23, row 4 gives 7). The pair is
						// recorded in _battleEmeralds under the row number, and the clicked
						// emerald's parent is destroyed.
						if (g_0.CompareTag ("EMERALD")) {
							((s_EmeraldHoverToon)g_0.GetComponent (typeof(s_EmeraldHoverToon))).mouseEnterOnIt ();
							bool isClicked_0;
							if (Global.isIPhoneBuild) {
								isClicked_0 = Global._isIphoneTouchHasClicked && Global._isIphoneTouchCanClick;
							}
							else {
								isClicked_0 = Input.GetMouseButtonUp (0);
							}
							if (isClicked_0) {
								if (Global.isIPhoneBuild) {
									Global._isIphoneTouchHasClicked = false;
								}
								int row = ((s_EmeraldParams)g_0.GetComponent (typeof(s_EmeraldParams))).row;
								GameObject standEmerald = (GameObject)UnityEngine.Object.Instantiate (Global.gass.Load ("common_emeraldstand"), new Vector3 (6, 0, 23 - row * 4), Quaternion.identity);
								GameObject movedEmerald = (GameObject)UnityEngine.Object.Instantiate (Global.gass.Load ("common_emerald"), new Vector3 (6, 2, 23 - row * 4), Quaternion.identity);
								Global._battleEmeralds [row.ToString ()] = new Hashtable (new Hash {
									{"exists", true},
									{"onthefield", true},
									{"go", movedEmerald},
									{"gostand", standEmerald}});
								// Both new objects join the "newbattleemerald" destroy group, so
								// the destroy controller can remove them as a set.
								Global.globalBus.SendMessage ("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array (new object[]{"newbattleemerald", movedEmerald}));
								Global.globalBus.SendMessage ("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array (new object[]{"newbattleemerald", standEmerald}));
								UnityEngine.Object.Destroy (g_0.transform.parent.gameObject);
							}
						}
					}
					// Targeting mode for a catapult selected on an earlier click: the cursor
					// follows the pointer and the next accepted click fires.
					if (Global._isBattleGoingRightNow && Global._isCurrentSelectedCard == false && Global._isCurrentSelectedCardCatapult) {
						// Board bounds depend on mapRows: x 3..43 always, z 5..25 for five rows,
						// 9..21 for three and 13..17 for one.
						if (Global.mapRows == 5 && (point.x >= 3 && point.x <= 43 && point.z >= 5 && point.z <= 25) || (Global.mapRows == 3 && point.x >= 3 && point.x <= 43 && point.z >= 9 && point.z <= 21) || (Global.mapRows == 1 && point.x >= 3 && point.x <= 43 && point.z >= 13 && point.z <= 17)) {
							// getCellByVector3 goes into row_0 and getRowByVector3 into cell. The
							// rest of this block uses them in that crossed sense: cell is the
							// first argument to getVector3OfTileByRowCol and is stored as
							// damagerow.
							int row_0 = Global.getCellByVector3 (point, Global._isSpellFiredWithOffsetByCell);
							int cell = Global.getRowByVector3 (point, Global._isSpellFiredWithOffsetByRow);
							// row_0 is capped at 8; there is no lower clamp.
							if (row_0 > 8) {
								row_0 = 8;
							}
							// The tile centre is computed without offsets, and the cursor is moved
							// to it in three steps: tile x, fixed height 0.05, then tile z.
							Vector3 vvv = Global.getVector3OfTileByRowCol (cell, row_0, false, false);
							Global._currentSelectedCardCatapultCursorGO.transform.position = new Vector3 (vvv.x, Global._currentSelectedCardCatapultCursorGO.transform.position.y, Global._currentSelectedCardCatapultCursorGO.transform.position.z);
							Global._currentSelectedCardCatapultCursorGO.transform.position = new Vector3 (Global._currentSelectedCardCatapultCursorGO.transform.position.x, 0.05f, Global._currentSelectedCardCatapultCursorGO.transform.position.z);
							Global._currentSelectedCardCatapultCursorGO.transform.position = new Vector3 (Global._currentSelectedCardCatapultCursorGO.transform.position.x, Global._currentSelectedCardCatapultCursorGO.transform.position.y, vvv.z);
							// All nine cursor tiles are shown again each frame, then the edge that
							// falls off the board is hidden. cell<1 hides column c=2 and cell>3
							// hides c=0; row_0<1 hides row r=2 and row_0>7 hides r=0.
							this._activateAllTilesOnCatapultCursor ();
							if (cell < 1) {
								this._deactivateTileOnCatapultCursor (0, 2);
								this._deactivateTileOnCatapultCursor (1, 2);
								this._deactivateTileOnCatapultCursor (2, 2);
							}
							if (cell > 3) {
								this._deactivateTileOnCatapultCursor (0, 0);
								this._deactivateTileOnCatapultCursor (1, 0);
								this._deactivateTileOnCatapultCursor (2, 0);
							}
							if (row_0 < 1) {
								this._deactivateTileOnCatapultCursor (2, 0);
								this._deactivateTileOnCatapultCursor (2, 1);
								this._deactivateTileOnCatapultCursor (2, 2);
							}
							if (row_0 > 7) {
								this._deactivateTileOnCatapultCursor (0, 0);
								this._deactivateTileOnCatapultCursor (0, 1);
								this._deactivateTileOnCatapultCursor (0, 2);
							}
							bool isClicked_1;
							if (Global.isIPhoneBuild) {
								isClicked_1 = Global._isIphoneTouchHasClicked && Global._isIphoneTouchCanClick;
							}
							else {
								isClicked_1 = Input.GetMouseButtonUp (0);
							}
							// Firing resets the timers, leaves targeting mode and destroys the
							// cursor at once. The target is written into the catapult's
							// s_CardParams, and its attack coroutine is started on that catapult.
							if (isClicked_1 && Time.time - Global._currentSelectedCardCatapultTime > (float)0.2) {
								if (Global.isIPhoneBuild) {
									Global._isIphoneTouchHasClicked = false;
								}
								Global._currentSelectedCardCatapultTime = Time.time;
								Global._currentSelectedCardCatapultOneTime = Time.time;
								Global._currentSelectedCardTime = Time.time;
								Global._isCurrentSelectedCardCatapult = false;
								UnityEngine.Object.DestroyImmediate (Global._currentSelectedCardCatapultCursorGO);
								((s_CardParams)Global._currentSelectedCardCatapultGO.GetComponent (typeof(s_CardParams))).damagerow = cell;
								((s_CardParams)Global._currentSelectedCardCatapultGO.GetComponent (typeof(s_CardParams))).damagecell = row_0;
								((s_AI_tower_Catapult)Global._currentSelectedCardCatapultGO.GetComponent (typeof(s_AI_tower_Catapult))).StartCoroutine_Auto (((s_AI_tower_Catapult)Global._currentSelectedCardCatapultGO.GetComponent (typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_command_attackSelectedTargetTile ());
							}
						}
					}
					else if (Global._isBattleGoingRightNow && Global._isCurrentSelectedCard && Global._isCurrentSelectedCardCatapult == false) {
						// The card cursor follows the raw hit point at height 0 even off the
						// board; only the transparent cursor is snapped to tiles.
						Global._currentSelectedCardCursorGO.transform.position = new Vector3 (point.x, Global._currentSelectedCardCursorGO.transform.position.y, Global._currentSelectedCardCursorGO.transform.position.z);
						Global._currentSelectedCardCursorGO.transform.position = new Vector3 (Global._currentSelectedCardCursorGO.transform.position.x, 0, Global._currentSelectedCardCursorGO.transform.position.z);
						Global._currentSelectedCardCursorGO.transform.position = new Vector3 (Global._currentSelectedCardCursorGO.transform.position.x, Global._currentSelectedCardCursorGO.transform.position.y, point.z);
						// Same board bounds as in catapult targeting.
						if (Global.mapRows == 5 && (point.x >= 3 && point.x <= 43 && point.z >= 5 && point.z <= 25) || (Global.mapRows == 3 && point.x >= 3 && point.x <= 43 && point.z >= 9 && point.z <= 21) || (Global.mapRows == 1 && point.x >= 3 && point.x <= 43 && point.z >= 13 && point.z <= 17)) {
							// Non-spell cards cannot be aimed at x 3..7. The return ends Update
							// for this frame, so the download-progress and battle-timer code is
							// skipped while the pointer is there.
							if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["cardtype"], "spell") == false && (point.x >= 3 && point.x < 7)) {
								return;
							}
							int row_1 = Global.getCellByVector3 (point, Global._isSpellFiredWithOffsetByCell);
							int cell_0 = Global.getRowByVector3 (point, Global._isSpellFiredWithOffsetByRow);
							// Each spell clamps the tile it targets: fireball keeps cell 0..3 and
							// row 0..7, and armageddon fixes cell 2 with row 0..7. Poisonous cloud
							// keeps cell 1..3 and row 1..7, firewall fixes row 4, and flashing and
							// madness cap row at 8.
							if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["cardtype"], "spell")) {
								if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "spellfireball")) {
									if (cell_0 > 3) {
										cell_0 = 3;
									}
									if (cell_0 < 0) {
										cell_0 = 0;
									}
									if (row_1 < 0) {
										row_1 = 0;
									}
									if (row_1 > 7) {
										row_1 = 7;
									}
								}
								else if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "spellarmageddon")) {
									cell_0 = 2;
									if (row_1 < 0) {
										row_1 = 0;
									}
									if (row_1 > 7) {
										row_1 = 7;
									}
								}
								else if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "spellpoisonouscloud")) {
									if (cell_0 > 3) {
										cell_0 = 3;
									}
									if (cell_0 < 1) {
										cell_0 = 1;
									}
									if (row_1 < 1) {
										row_1 = 1;
									}
									if (row_1 > 7) {
										row_1 = 7;
									}
								}
								else if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "spellfirewall")) {
									row_1 = 4;
								}
								else if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "spellflashing")) {
									if (row_1 > 8) {
										row_1 = 8;
									}
								}
								else if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "spellmadness")) {
									if (row_1 > 8) {
										row_1 = 8;
									}
								}
							}
							// Unlike the catapult cursor, the snapped position here applies the
							// offset flags, and the transparent cursor sits at height 0.05.
							Vector3 vvv_0 = Global.getVector3OfTileByRowCol (cell_0, row_1, Global._isSpellFiredWithOffsetByRow, Global._isSpellFiredWithOffsetByCell);
							Global._currentSelectedCardCursorTransparentGO.transform.position = new Vector3 (vvv_0.x, Global._currentSelectedCardCursorTransparentGO.transform.position.y, Global._currentSelectedCardCursorTransparentGO.transform.position.z);
							Global._currentSelectedCardCursorTransparentGO.transform.position = new Vector3 (Global._currentSelectedCardCursorTransparentGO.transform.position.x, 0 + (float)(0.05), Global._currentSelectedCardCursorTransparentGO.transform.position.z);
							Global._currentSelectedCardCursorTransparentGO.transform.position = new Vector3 (Global._currentSelectedCardCursorTransparentGO.transform.position.x, Global._currentSelectedCardCursorTransparentGO.transform.position.y, vvv_0.z);
							bool isClicked_2;
							if (Global.isIPhoneBuild) {
								isClicked_2 = Global._isIphoneTouchHasClicked && Global._isIphoneTouchCanClick;
							}
							else {
								isClicked_2 = Input.GetMouseButtonUp (0);
							}
							// This 0.2 s debounce runs from _currentSelectedCardTime, which is set
							// when a card is selected, so the selecting click cannot also place
							// it.
							if (isClicked_2 && Time.time - Global._currentSelectedCardTime > (float)0.2) {
								if (Global.isIPhoneBuild) {
									Global._isIphoneTouchHasClicked = false;
								}
								Global._currentSelectedCardCatapultTime = Time.time;
								Global._currentSelectedCardCatapultOneTime = Time.time;
								Global._currentSelectedCardTime = Time.time;
								// The click is sent by card type: a system break removes a
								// building, a spell sends SPELLFIRE with the card, position, cell
								// and row, and a tower goes to placement.
								if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["cardtype"], "system")) {
									if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "systembreak")) {
										this.breakCardGOOnTheBattleField (vvv_0, cell_0, row_1);
									}
								}
								else if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["cardtype"], "spell")) {
									Global.globalBus.SendMessage ("c_GameController_BattleSpells_command_SPELLFIRE", new UnityScript.Lang.Array (new object[]{Global._currentSelectedCardHashtable, vvv_0, cell_0, row_1}));
								}
								else if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["cardtype"], "tower")) {
									// Tile key is "cell_row", for example "2_5", the same format
									// the placement helpers build from their r and c arguments.
									string str = cell_0.ToString () + "_" + row_1.ToString ();
									// flag5 starts true, so a palisade is refused when the tile
									// has no tower. When a tower exists, flag5 takes that tower's
									// isPaling value.
									bool flag5 = true;
									if (Global._towers.ContainsKey (str)) {
										flag5 = ((s_CardParams)((GameObject)((Hashtable)Global._towers [str]) ["go"]).GetComponent (typeof(s_CardParams))).isPaling;
									}
									// Normal placement needs a tile with no tower, no trap and no
									// active crater, and the card must not be a paling.
									if (Global._towers.ContainsKey (str) == false && Global._traps.ContainsKey (str) == false && this.isCraterOnThisPlace (str) == false && RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "paling") == false) {
										this.setCardGOOnTheBattleField (vvv_0, cell_0, row_1);
									}
									else {
										// A paling goes only onto a real tower that is not an
										// obstacle and does not already carry one. Any other
										// occupied-tile click does nothing.
										if (Global._towers.ContainsKey (str) && this.isThisRealTower (str) && this.isThisRealObstacle (str) == false) {
											if (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "paling") && flag5 == false) {
												this.setCardGOOnTheBattleField_paling (vvv_0, cell_0, row_1);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			if (Global.isDownloadBattleField && RuntimeServices.EqualityOperator (Global.downloadBattleField, null) == false) {
				// Download progress runs from 0 to 1 and is stored as an integer percentage for
				// the loader.
				Global._progressComplicatedLoader = UnityBuiltins.parseInt (Global.downloadBattleField.progress * 100);
			}
			if (Global._isBattleGoingRightNow) {
				// After all waves are out, the win check runs once per second. It fires once,
				// because the flag is cleared when every mob is dead or maddened.
				if (Global._allWavesHasGone && Time.time - Global._allWavesHasGoneTimer > 1) {
					if (this.isDeathAllMobsInWaves ()) {
						Global._allWavesHasGone = false;
						Global.globalBus.SendMessage ("c_GuiMessageController_command_SetInterface", "WinMessage");
						// Progress is saved only when playing the furthest unlocked level. The
						// file gets _userLevel+1, written as plain text in designer builds and
						// otherwise passed through _cryptLevel and base64.
						if (Global.isGameDesignerBuildButWithLevelSave && Global._userCurrentLevel >= Global._userLevel) {
							Global._userLevel++;
							if (Global.isGameDesignerBuild) {
								Persist.writeStringToFilePersist ((string)((Global._userLevel + 1) + ""), Global._globalLevelSaveFileName);
							}
							else {
								Persist.writeStringToFilePersist (CommonUtils.base64encode (Global._cryptLevel (Global._userLevel + 1) + ""), Global._globalLevelSaveFileName);
							}
						}
					}
					Global._allWavesHasGoneTimer = Time.time;
				}
				// The displayed outgoing count moves toward the real count in random steps of 1 to
				// 3, at random gaps of 0.05 to 0.5 s. It is clamped so it never passes the real
				// value: with 8 shown, 9 real and a step of 3, it is set to 9.
				if (Global._currentOutGoingNpcsFromWavesScreen != Global._currentOutGoingNpcsFromWaves && Time.time - Global._currentOutGoingNpcsFromWavesScreenTime > UnityEngine.Random.Range ((float)0.05, (float)0.5)) {
					int r = UnityEngine.Random.Range (1, 4);
					if (Global._currentOutGoingNpcsFromWavesScreen + r > Global._currentOutGoingNpcsFromWaves) {
						Global._currentOutGoingNpcsFromWavesScreen = Global._currentOutGoingNpcsFromWaves;
					}
					else {
						Global._currentOutGoingNpcsFromWavesScreen += r;
					}
					Global._currentOutGoingNpcsFromWavesScreenTime = Time.time;
				}
				// Lose sequence: ten steps 0.3 s apart, each re-rolling the random paid cards, so
				// the lose message appears about 3 s after it starts.
				if (Global._isFadeDownCounterForLooseBattleGame && Global._fadeDownCounterForLooseBattleGame < 10 && Time.time - Global._fadeDownCounterForLooseBattleGameTime > (float)0.3) {
					Global._fadeDownCounterForLooseBattleGame++;
					this._getRandomPaidCardsForLooser ();
					if (Global._fadeDownCounterForLooseBattleGame == 10) {
						Global._isFadeDownCounterForLooseBattleGame = false;
						Global.globalBus.SendMessage ("c_GuiMessageController_command_SetInterface", "LooseMessage");
					}
					Global._fadeDownCounterForLooseBattleGameTime = Time.time;
				}
				if (Time.time - Global._battleDeckCooldownTime > 1) {
					// Once per second, each deck card's string cooldown drops by one and stops at
					// 0; placement helpers refill it from "cooldown".
					foreach (Hashtable cardParam in Global._battleDeck) {
						if (int.Parse (((string)cardParam ["currentcooldown"])) > 0) {
							cardParam ["currentcooldown"] = (int.Parse (((string)cardParam ["currentcooldown"])) - 1) + "";
						}
					}
					Global._battleDeckCooldownTime = Time.time;
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the pool of paid library cards in library order, writing "type" from _fullCardsMap
	/// and the card name into each library hashtable. It then draws up to three of them, removing
	/// each pick from the pool so no card is drawn twice. With fewer than three paid cards, all of
	/// them are taken.
	/// </summary>
	public virtual void _getRandomPaidCardsForLooser ()
	{
		Global._forRandomAllPaidCards.Clear ();
		Global._randomPaidCards.Clear ();
		foreach (string item in Global._fullCardsMapForLibraryArrayOrder) {
			Hashtable cardParam = ((Hashtable)Global._fullCardsMapForLibrary [item]);
			if (RuntimeServices.EqualityOperator (cardParam ["ptype"], "paid")) {
				cardParam ["type"] = ((Hashtable)Global._fullCardsMap [item]) ["type"];
				cardParam ["cname"] = item;
				Global._forRandomAllPaidCards.Push (cardParam);
			}
		}
		for (int i = 0; i <= 2; i++) {
			if (Global._forRandomAllPaidCards.length > 0) {
				int rn = Mathf.FloorToInt (UnityEngine.Random.Range ((float)0, Global._forRandomAllPaidCards.length * 1f));
				Global._randomPaidCards.Push (Global._forRandomAllPaidCards [rn]);
				Global._forRandomAllPaidCards.RemoveAt (rn);
			}
		}
	}

	/// <summary>
	/// Projects each existing mana bubble 2 units above its position to GUI coordinates, and builds
	/// a 100x100 box starting 30 pixels left and up, shifted by xshift and yshift. For example, a
	/// bubble at (500,300) with zero shifts covers x 470..570 and y 270..370. Returns false if the
	/// GUI-space pointer mv falls in any box.
	/// </summary>
	private bool catapultIsNotUnderMana (Vector3 mv)
	{
		foreach (DictionaryEntry manaBubblePar in Global._managenerator_manaproduct) {
			if (RuntimeServices.ToBool (((Hashtable)manaBubblePar.Value) ["isExists"])) {
				Vector3 pos = (Vector3)((Hashtable)manaBubblePar.Value) ["pos"];
				Vector3 scrP = Camera.main.WorldToScreenPoint (new Vector3 (pos.x, (float)(pos.y + ((float)2)), pos.z));
				scrP.y = (float)Screen.height - scrP.y;
				float xshift = RuntimeServices.UnboxSingle (((Hashtable)manaBubblePar.Value) ["xshift"]);
				float yshift = RuntimeServices.UnboxSingle (((Hashtable)manaBubblePar.Value) ["yshift"]);
				Rect rr = new Rect (scrP.x - 30 + xshift, scrP.y - 30 + yshift, 100, 100);
				if (rr.Contains (mv)) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Switches to break mode: cancels any catapult or card selection and destroys their cursors.
	/// It then installs a system/systembreak card with an empty cursor object and a single-tile
	/// cursor. The next accepted board click in Update reaches breakCardGOOnTheBattleField.
	/// </summary>
	public virtual void c_UpdateController_command_SetBrakeSelection ()
	{
		Global._playUI ("sound_ui_click");
		Global._isCurrentSelectedCardCatapult = false;
		UnityEngine.Object.DestroyImmediate (Global._currentSelectedCardCatapultCursorGO);
		Global._isCurrentSelectedCard = false;
		UnityEngine.Object.Destroy (Global._currentSelectedCardCursorTransparentGO);
		UnityEngine.Object.Destroy (Global._currentSelectedCardCursorGO);
		Global._currentSelectedCardHashtable = null;
		Global._currentSelectedCardHashtable = new Hashtable (new Hash {
			{"type", "systembreak"},
			{"cardtype", "system"}});
		Global._currentSelectedCardCursorGO = new GameObject ();
		Global._currentSelectedCardCursorTransparentGO = this.generateBrakeCursor ();
		Global._isCurrentSelectedCard = true;
		Global._currentSelectedCardTime = Time.time;
	}

	/// <summary>
	/// Builds a single spell tile, scaled 0.3 and raised 0.2, under an empty parent that Update
	/// positions.
	/// </summary>
	private GameObject generateBrakeCursor ()
	{
		GameObject go = new GameObject ();
		GameObject tg = (GameObject)UnityEngine.Object.Instantiate (Global.gass.Load ("common_tilespell"), Vector3.zero, Quaternion.identity);
		tg.transform.parent = go.transform;
		tg.transform.localPosition = new Vector3 (0, 0.2f, 0);
		tg.transform.localEulerAngles = Vector3.zero;
		tg.transform.localScale = new Vector3 (0.3f, 1, 0.3f);
		return go;
	}

	/// <summary>
	/// Tiles are found scene-wide by the names set in generateCatapultCursor; nothing happens while
	/// no catapult cursor exists.
	/// </summary>
	private void _activateAllTilesOnCatapultCursor ()
	{
		if (Global._currentSelectedCardCatapultCursorGO != null) {
			for (int r = 0; r < 3; r++) {
				for (int c = 0; c < 3; c++) {
					GameObject tg = GameObject.Find ("tilespell_" + r + c);
					if (tg != null) {
						tg.renderer.enabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides one cursor tile by row and column; the name joins digits, so r=1, c=2 gives
	/// "tilespell_12".
	/// </summary>
	private void _deactivateTileOnCatapultCursor (int r, int c)
	{
		if (Global._currentSelectedCardCatapultCursorGO != null) {
			GameObject tg = GameObject.Find ("tilespell_" + r + c);
			if (tg != null) {
				tg.renderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Lays out rows x cells tiles 4 units apart around the parent using integer arithmetic. For
	/// 3x3 without row offset, x = r*4-6+2 gives -4, 0 and 4, so the grid is centred; with the
	/// offset it gives -6, -2 and 2. z follows the same rule with the cell offset.
	/// </summary>
	private GameObject generateCatapultCursor (Vector2 vv)
	{
		int rows = (int)vv.x;
		int cells = (int)vv.y;
		GameObject srow = new GameObject ();
		for (int r = 0; r < rows; r++) {
			for (int c = 0; c < cells; c++) {
				GameObject tg = (GameObject)UnityEngine.Object.Instantiate (Global.gass.Load ("common_tilespell"), Vector3.zero, Quaternion.identity);
				tg.name = "tilespell_" + r + c;
				tg.transform.parent = srow.transform;
				tg.transform.localPosition = new Vector3 (r * 4 - rows * 4 / 2 + ((!Global._isSpellFiredWithOffsetByRow) ? (2) : (0)), 0.2f, c * 4 - cells * 4 / 2 + ((!Global._isSpellFiredWithOffsetByCell) ? (2) : (0)));
				tg.transform.localEulerAngles = Vector3.zero;
				tg.transform.localScale = new Vector3 (0.3f, 1, 0.3f);
			}
		}
		return srow;
	}

	/// <summary>
	/// True only for a tower at the key whose label is one of the thirteen listed building names;
	/// an empty key gives false.
	/// </summary>
	private bool isThisRealTower (string some)
	{
		if (Global._towers.ContainsKey (some)) {
			Hashtable t = (Hashtable)Global._towers [some];
			string towerName = ((s_CardParams)((GameObject)t ["go"]).GetComponent (typeof(s_CardParams))).label;
			if (towerName == "managenerator" || towerName == "lodgemunchkins" || towerName == "icetowermunchkins" || towerName == "towermunchkins" || towerName == "balista" || towerName == "catapult" || towerName == "flamethrower" || towerName == "scaredowl" || towerName == "simplewall" || towerName == "superwall" || towerName == "forpost" || towerName == "startower" || towerName == "multiarrow") {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True for the three obstacle labels, which are also in the real-tower list; paling placement
	/// uses this to exclude them.
	/// </summary>
	private bool isThisRealObstacle (string some)
	{
		if (Global._towers.ContainsKey (some)) {
			Hashtable t = (Hashtable)Global._towers [some];
			string towerName = ((s_CardParams)((GameObject)t ["go"]).GetComponent (typeof(s_CardParams))).label;
			if (towerName == "scaredowl" || towerName == "simplewall" || towerName == "superwall") {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the selected card exists and its type is one of five trap types; placement then
	/// records it in _traps instead of _towers.
	/// </summary>
	private bool isThisTrap ()
	{
		return (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable, null) == false && (RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "bomb") || RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "mine") || RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "poppylawn") || RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "spike") || RuntimeServices.EqualityOperator (Global._currentSelectedCardHashtable ["type"], "kustarium")));
	}

	/// <summary>
	/// A crater blocks building only while its stored count, kept as a string, is above zero.
	/// </summary>
	private bool isCraterOnThisPlace (string sCoords)
	{
		if (Global._fireball_craters.ContainsKey (sCoords)) {
			if (int.Parse (((string)Global._fireball_craters [sCoords])) > 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads the waves under keys "0" to "4". A mob whose object still exists and is neither dead
	/// nor maddened means mobs remain. Destroyed objects count as gone.
	/// </summary>
	private bool isDeathAllMobsInWaves ()
	{
		for (int w = 0; w < 5; w++) {
			Hashtable wave = (Hashtable)Global._mobs [w + ""];
			foreach (DictionaryEntry mob in wave) {
				GameObject go = ((Hashtable)mob.Value) ["go"] as GameObject;
				if (go != null) {
					if (((s_NpcParams)go.GetComponent (typeof(s_NpcParams))).isDead == false) {
						if (((s_NpcParams)go.GetComponent (typeof(s_NpcParams))).isMadness == false) {
							return false;
						}
					}
				}
			}
		}
		return true;
	}

	private string _getConfigBuildsParamHelper (string towername, string param)
	{
		// Looks up "tower:param" in _configBUILDS with ':' as the key separator. It returns an
		// empty string when absent, and callers treat that as keeping the prefab's value.
		return ((Global._containskeys (Global._configBUILDS, (towername + ":" + param), ":")) ? ((string)Global._getValueByKeys (Global._configBUILDS, (towername + ":" + param), ":")) : (string.Empty));
	}

	/// <summary>
	/// Looks for a tower at the key first, then a trap. A living building is sent the break
	/// command. The selection and cursors are always cleared and the tutorial build step is marked,
	/// even when the tile is empty.
	/// </summary>
	private void breakCardGOOnTheBattleField (Vector3 pos, int r, int c)
	{
		GameObject go = null;
		if (Global._towers.ContainsKey (r + "_" + c)) {
			go = (GameObject)((Hashtable)Global._towers [r + "_" + c]) ["go"];
		}
		if (go == null) {
			if (Global._traps.ContainsKey (r + "_" + c)) {
				go = (GameObject)((Hashtable)Global._traps [r + "_" + c]) ["go"];
			}
		}
		if (go != null) {
			if (((s_CardParams)go.GetComponent (typeof(s_CardParams))).isDead == false) {
				Global.globalBus.SendMessage ("c_GameController_CardClassDistribution_command_BrakeBuilding", go);
			}
		}
		Global._isCurrentSelectedCard = false;
		UnityEngine.Object.Destroy (Global._currentSelectedCardCursorTransparentGO);
		UnityEngine.Object.Destroy (Global._currentSelectedCardCursorGO);
		Global._currentSelectedCardHashtable = null;
		if (Global._isTutorialShowing) {
			Global._isTutorialBuildHasSet = true;
		}
	}

	private void setCardGOOnTheBattleField (Vector3 pos, int r, int c)
	{
		// Sound, tutorial flag and card-name reset happen before the mana check, so they occur
		// even if placement is refused.
		Global._playUI ("sound_ui_build");
		if (Global._isTutorialShowing) {
			Global._isTutorialBuildHasSet = true;
		}
		Global._selectedCardName = string.Empty;
		// Mana is spent only when the stored signature still matches the current mana, and a new
		// signature is written for the new value. On a mismatch the method returns without placing
		// anything or clearing the selection.
		if (Global._getSecuritySigning ("bmana") == Global._calculateSecuritySigning ("bmana", Global._system_manacount + "")) {
			Global._system_manacount = Global._system_manacount - int.Parse (((string)Global._currentSelectedCardHashtable ["manacost"]));
			Global._generateSecuritySignings ("bmana", Global._system_manacount + "");
		}
		else {
			return;
		}
		// Copying "cooldown" into "currentcooldown" starts the countdown that Update lowers each
		// second.
		Global._currentSelectedCardHashtable ["currentcooldown"] = Global._currentSelectedCardHashtable ["cooldown"];
		Global._currentSelectedCardHashtable ["brightflag"] = true;
		string towerName = ((string)Global._currentSelectedCardHashtable ["type"]);
		Global.globalBus.SendMessage ("c_StartController_command_spendSomeCard", towerName);
		GameObject go = (GameObject)UnityEngine.Object.Instantiate (Global.gass.Load ("towers_" + towerName), pos, Quaternion.identity);
		// Each config value that exists overrides the prefab default; life sets both maximum and
		// current life.
		if (_getConfigBuildsParamHelper (towerName, "life") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).life_MAX = int.Parse (_getConfigBuildsParamHelper (towerName, "life"));
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).life_CUR = ((s_CardParams)go.GetComponent (typeof(s_CardParams))).life_MAX;
		}
		if (_getConfigBuildsParamHelper (towerName, "damagemin") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).damage_MIN = int.Parse (_getConfigBuildsParamHelper (towerName, "damagemin"));
		}
		if (_getConfigBuildsParamHelper (towerName, "damagemax") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).damage_MAX = int.Parse (_getConfigBuildsParamHelper (towerName, "damagemax"));
		}
		if (_getConfigBuildsParamHelper (towerName, "speedattack") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).speedAttack = float.Parse (_getConfigBuildsParamHelper (towerName, "speedattack"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (_getConfigBuildsParamHelper (towerName, "hcabove50") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams)))._chanceForCritToHealthNpc = float.Parse (_getConfigBuildsParamHelper (towerName, "hcabove50"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (_getConfigBuildsParamHelper (towerName, "hcunder50") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams)))._chanceForCritToIllNpc = float.Parse (_getConfigBuildsParamHelper (towerName, "hcunder50"), System.Globalization.CultureInfo.InvariantCulture);
		}
		// Only these three building types read a charges value.
		if (towerName == "scaredowl") {
			if (_getConfigBuildsParamHelper (towerName, "charges") != string.Empty) {
				((s_AI_tower_ScaredOwl)go.GetComponent (typeof(s_AI_tower_ScaredOwl))).chargesFear = int.Parse (_getConfigBuildsParamHelper (towerName, "charges"));
			}
		}
		if (towerName == "poppylawn") {
			if (_getConfigBuildsParamHelper (towerName, "charges") != string.Empty) {
				((s_AI_tower_PoppyLawn)go.GetComponent (typeof(s_AI_tower_PoppyLawn))).chargesFear = int.Parse (_getConfigBuildsParamHelper (towerName, "charges"));
			}
		}
		if (towerName == "kustarium") {
			if (_getConfigBuildsParamHelper (towerName, "charges") != string.Empty) {
				((s_AI_tower_Kustarium)go.GetComponent (typeof(s_AI_tower_Kustarium))).chargesFear = int.Parse (_getConfigBuildsParamHelper (towerName, "charges"));
			}
		}
		((s_CardParams)go.GetComponent (typeof(s_CardParams))).cell = c;
		((s_CardParams)go.GetComponent (typeof(s_CardParams))).row = r;
		// Random name of three numbers from 1111 to 9998; for catapults it is also the key in
		// _battleCatapultHoverToons.
		go.name = "tower_rpc_" + UnityEngine.Random.Range (1111, 9999) + "_" + UnityEngine.Random.Range (1111, 9999) + "_" + UnityEngine.Random.Range (1111, 9999);
		// Traps and towers go into separate tables under the "r_c" key, and placement checks both
		// tables to keep the tile free.
		if (isThisTrap ()) {
			Global._traps.Add (r + "_" + c, new Hashtable (new Hash {
				{"go", go},
				{"hash", Global._currentSelectedCardHashtable},
				{"isTower", false}}));
		}
		else {
			Global._towers.Add (r + "_" + c, new Hashtable (new Hash {
				{"go", go},
				{"hash", Global._currentSelectedCardHashtable},
				{"isTower", true}}));
		}
		((s_CardAnimationDistribution)go.GetComponent (typeof(s_CardAnimationDistribution))).setStart ();
		// Active magic-barrier and call-to-arms spells are applied to the new building as well.
		if (Global._isSpellMagicbarrier) {
			Global.globalBus.SendMessage ("c_GameController_CardClassDistribution_command_SPELL_spellmagicalbarrier", go);
		}
		if (Global._isSpellCalltoarms) {
			Global.globalBus.SendMessage ("c_GameController_CardClassDistribution_command_SPELL_spellcalltoarms", go);
		}
		Global.globalBus.SendMessage ("c_GameController_CardClassDistribution_command_BeginBeAutomaticBoy", go);
		Global.globalBus.SendMessage ("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array (new object[]{"newbattle", go}));
		// A catapult's hover component is registered so Update can clear and set its highlight
		// each frame.
		if (((s_CardParams)go.GetComponent (typeof(s_CardParams))).label == "catapult") {
			Global._battleCatapultHoverToons.Add (go.name, (s_SkinnedMeshRendererHoverToon)go.transform.Find ("a_idle/mesh/catapult").gameObject.GetComponent (typeof(s_SkinnedMeshRendererHoverToon)));
		}
		Global._isCurrentSelectedCard = false;
		UnityEngine.Object.Destroy (Global._currentSelectedCardCursorTransparentGO);
		UnityEngine.Object.Destroy (Global._currentSelectedCardCursorGO);
		Global._currentSelectedCardHashtable = null;
	}

	/// <summary>
	/// Builds a palisade with the same sound, mana and config steps as normal placement. It then
	/// marks the existing tower at the key as carrying it and parents the new object under that
	/// tower. The tile stays keyed to the tower in _towers.
	/// </summary>
	private void setCardGOOnTheBattleField_paling (Vector3 pos, int r, int c)
	{
		Global._playUI ("sound_ui_build");
		if (Global._isTutorialShowing) {
			Global._isTutorialBuildHasSet = true;
		}
		Global._selectedCardName = string.Empty;
		if (Global._getSecuritySigning ("bmana") == Global._calculateSecuritySigning ("bmana", Global._system_manacount + "")) {
			Global._system_manacount = Global._system_manacount - int.Parse (((string)Global._currentSelectedCardHashtable ["manacost"]));
			Global._generateSecuritySignings ("bmana", Global._system_manacount + "");
		}
		else {
			return;
		}
		Global._currentSelectedCardHashtable ["currentcooldown"] = Global._currentSelectedCardHashtable ["cooldown"];
		Global._currentSelectedCardHashtable ["brightflag"] = true;
		string towerName = ((string)Global._currentSelectedCardHashtable ["type"]);
		Global.globalBus.SendMessage ("c_StartController_command_spendSomeCard", towerName);
		GameObject go = (GameObject)UnityEngine.Object.Instantiate (Global.gass.Load ("towers_" + towerName), pos, Quaternion.identity);
		if (_getConfigBuildsParamHelper (towerName, "life") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).life_MAX = int.Parse (_getConfigBuildsParamHelper (towerName, "life"));
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).life_CUR = ((s_CardParams)go.GetComponent (typeof(s_CardParams))).life_MAX;
		}
		if (_getConfigBuildsParamHelper (towerName, "damagemin") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).damage_MIN = int.Parse (_getConfigBuildsParamHelper (towerName, "damagemin"));
		}
		if (_getConfigBuildsParamHelper (towerName, "damagemax") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).damage_MAX = int.Parse (_getConfigBuildsParamHelper (towerName, "damagemax"));
		}
		if (_getConfigBuildsParamHelper (towerName, "speedattack") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams))).speedAttack = float.Parse (_getConfigBuildsParamHelper (towerName, "speedattack"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (_getConfigBuildsParamHelper (towerName, "hcabove50") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams)))._chanceForCritToHealthNpc = float.Parse (_getConfigBuildsParamHelper (towerName, "hcabove50"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (_getConfigBuildsParamHelper (towerName, "hcunder50") != string.Empty) {
			((s_CardParams)go.GetComponent (typeof(s_CardParams)))._chanceForCritToIllNpc = float.Parse (_getConfigBuildsParamHelper (towerName, "hcunder50"), System.Globalization.CultureInfo.InvariantCulture);
		}
		((s_CardParams)go.GetComponent (typeof(s_CardParams))).cell = c;
		((s_CardParams)go.GetComponent (typeof(s_CardParams))).row = r;
		((s_CardParams)((GameObject)((Hashtable)Global._towers [r + "_" + c]) ["go"]).GetComponent (typeof(s_CardParams))).isPaling = true;
		((s_CardParams)((GameObject)((Hashtable)Global._towers [r + "_" + c]) ["go"]).GetComponent (typeof(s_CardParams))).palingGO = go;
		// Parenting makes the palisade move with the tower.
		go.transform.parent = ((GameObject)((Hashtable)Global._towers [r + "_" + c]) ["go"]).transform;
		Global.globalBus.SendMessage ("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array (new object[]{"newbattle", go}));
		Global._isCurrentSelectedCard = false;
		UnityEngine.Object.Destroy (Global._currentSelectedCardCursorTransparentGO);
		UnityEngine.Object.Destroy (Global._currentSelectedCardCursorGO);
		Global._currentSelectedCardHashtable = null;
	}

	/// <summary>
	/// After the hide time, marks the bubble as no longer existing so the catapult check ignores
	/// it, waits one frame, then removes the entry. Both steps first check the key, in case the
	/// bubble was removed in the meantime.
	/// </summary>
	public virtual IEnumerator c_UpdateController_command_setManaBubbleOnTimer (string mbname)
	{
		yield return new WaitForSeconds (Global._managenerator_manabubble_hidetime);
		if (Global._managenerator_manaproduct.ContainsKey (mbname)) {
			((Hashtable)Global._managenerator_manaproduct [mbname]) ["isExists"] = false;
		}
		yield return null;
		if (Global._managenerator_manaproduct.ContainsKey (mbname)) {
			Global._managenerator_manaproduct.Remove (mbname);
		}
		yield break;
	}

	public virtual void Main ()
	{
	}
}
