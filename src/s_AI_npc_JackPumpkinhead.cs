/*
 * Drives an NPC along a grid of rows and cells. Once automatic mode is on, Update runs
 * aiStateMashine at random intervals. Each tick walks the NPC one tile toward cell 1, makes a set
 * number of attacks that each spawn a separately driven pumpkin NPC in its own or a neighbouring
 * row, and then walks it back toward cell -5, where after a pause it is moved to a random row to
 * start again. Row and cell state live in the sibling s_NpcParams component and are mirrored in
 * Global._mobs, whose row tables hold the NPC's entry under its name. Walking onto an emerald
 * bottle in its row makes the NPC carry it and turn back, and dying while carrying drops a new
 * bottle. Hits, spell freezes and tower slows run as coroutines that pause or slow the AI and
 * restore it at their end, with isFreezed, isUnderStrike and someFreezeStack keeping them from
 * undoing each other.
 */
using System;
using System.Globalization;
using System.Collections;
using Boo.Lang;
using System.Collections.Generic;
using UnityScript.Lang;
using UnityEngine;
[Serializable]
public class s_AI_npc_JackPumpkinhead : MonoBehaviour{
	/// <summary>
	/// Attack cooldown gate. aiStateMashine clears it when an attack tick starts, and Update sets
	/// it again once speedAttack plus the "attack" clip length has passed since
	/// creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack = true;
	private float creatureCanAttackTime = 0;
	/// <summary>
	/// Bounds for the random delay between AI ticks. A new delay is drawn on every tick and
	/// whenever automatic mode starts, so equal bounds, as here, give a fixed 0.2 s tick.
	/// </summary>
	public float automaticMashineIntervalMin = 0.2f;
	public float automaticMashineIntervalMax = 0.2f;
	/// <summary>
	/// Number of attacks made at the far end before turning around. _numberAttacking counts down
	/// from it and is refilled on each turn and each restart of automatic mode.
	/// </summary>
	public int _maxNumberAttack = 4;
	/// <summary>
	/// Update runs AI ticks and the attack cooldown only while this is true. Hits and spell freezes
	/// switch it off while they run.
	/// </summary>
	private bool isAutomaticMode = false;
	private float lastAutomaticMashineTime = 0;
	private float automaticMashineIntervalReal = 0;
	private GameObject _aiCurrentTarget;
	private float deathCheckTime = 0;
	public bool hasHand = true;
	/// <summary>
	/// While true, Update skips AI ticks and the cooldown, and hits are ignored.
	/// </summary>
	public bool isDroppingHand = false;
	/// <summary>
	/// Set by a spell freeze for its duration. While it is set, hits are ignored, new tower slows
	/// are skipped, and the end of a tower slow leaves the animation speed at zero.
	/// </summary>
	public bool isFreezed = false;
	/// <summary>
	/// Stays set for the whole hit reaction, including its 0.7 s tail, so overlapping hits are
	/// dropped instead of restarting the reaction.
	/// </summary>
	public bool isUnderStrike = false;
	/// <summary>
	/// One entry per running tower slow. Only its length is read, so overlapping slows restore
	/// normal speed only when the last one ends, and hit waits are lengthened while it is
	/// non-empty.
	/// </summary>
	public UnityScript.Lang.Array someFreezeStack = new UnityScript.Lang.Array();
	/// <summary>
	/// Emerald model parented to the NPC while it carries a picked-up bottle. It is destroyed on
	/// death.
	/// </summary>
	public GameObject _someEmerald = null;
	private bool _isTurningNow = false;
	/// <summary>
	/// Attacks left before the next turn. Refilled from _maxNumberAttack.
	/// </summary>
	private int _numberAttacking = 4;
	/// <summary>
	/// Range for the random wait before the NPC is moved to a new row at the end of its walk back.
	/// </summary>
	public float _pauseOutMin = 0;
	public float _pauseOutMax = 0;
	/// <summary>
	/// Prevents the relocation coroutine from being started again by later ticks while its pause
	/// runs. letsGoToTheNewRoad sets it back at its end.
	/// </summary>
	private bool _canCheckIt = true;
	/// <summary>
	/// Markers from Global.testDrawTileUnderNpc for the forward and backward cells. They are
	/// recreated each AI tick and destroyed on death.
	/// </summary>
	private GameObject test_tile1 = null;
	private GameObject test_tile2 = null;
	/// <summary>
	/// Both timers start at load time. Automatic mode stays off until the Begin command is called.
	/// </summary>
	public virtual void Start()
	{
		creatureCanAttackTime = Time.time;
		lastAutomaticMashineTime = Time.time;
	}
	/// <summary>
	/// Turns the AI on. It refills the attack count, draws a new tick delay, and restarts the tick
	/// timer so the first tick comes one delay later. The end of a hit and the end of a spell
	/// freeze also call it, so they reset the attack count too.
	/// </summary>
	public virtual void s_AI_npc_JackPumpkinhead_command_BeginBeAutomaticBoy()
	{
		_numberAttacking = _maxNumberAttack;
		automaticMashineIntervalReal = UnityEngine.Random.Range((float)automaticMashineIntervalMin, (float)automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}
	/// <summary>
	/// Turns off AI ticks only. A step tween already under way keeps running, so callers that need
	/// a halt also call iTween.Stop.
	/// </summary>
	public virtual void s_AI_npc_JackPumpkinhead_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}
	/// <summary>
	/// One AI tick. It refreshes the cells, redraws the markers and picks one action. The tests run
	/// in order, so each branch sees only what earlier ones rejected: walk back while cellForward
	/// &gt; -5; walk forward while cellForward &lt; 1; at -5 or -6 going back, start relocation
	/// once; otherwise (forward at 1 or more, or back below -6) attack if the cooldown allows.
	/// Example: forward at cell 1 with _numberAttacking 2, two ready ticks attack and the third
	/// flips direction and refills the count.
	/// </summary>
	private void aiStateMashine ()
	{
		s_AI_npc_JackPumpkinhead a = this;
		// Cells must be current before the tests below. This call may also pick up an emerald and
		// set isForwardGoing to false.
		a.calculateCurrentCells();
		if ( test_tile1 != null )
		{
			UnityEngine.Object.DestroyImmediate( (test_tile1) );
		}
		if ( test_tile2 != null )
		{
			UnityEngine.Object.DestroyImmediate( (test_tile2) );
		}
		// Old markers are destroyed first, so each NPC has at most one pair.
		test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent("s_NpcParams")).row, ((s_NpcParams)GetComponent("s_NpcParams")).cellForward);
		test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent("s_NpcParams")).row, ((s_NpcParams)GetComponent("s_NpcParams")).cellBackward);
		if ( ((s_NpcParams)GetComponent("s_NpcParams")).cellForward > -5 && ((s_NpcParams)GetComponent("s_NpcParams")).isForwardGoing == false )
		{
			// Steps are taken only while isMoving is set, so hits and freezes that clear it stop
			// the walk while ticks continue.
			if ( ((s_NpcParams)GetComponent("s_NpcParams")).isMoving == true )
			{
				a.makeStepBackward();
			}
		}
		else
		{
			if ( ((s_NpcParams)GetComponent("s_NpcParams")).cellForward < 1 && ((s_NpcParams)GetComponent("s_NpcParams")).isForwardGoing == true )
			{
				if ( ((s_NpcParams)GetComponent("s_NpcParams")).isMoving == true )
				{
					a.makeStepForward();
				}
			}
			else
			{
				// Reached only with cellForward at -5 or -6 while walking back, because higher
				// values took the first branch.
				if ( ((s_NpcParams)GetComponent("s_NpcParams")).cellForward >= -6 && ((s_NpcParams)GetComponent("s_NpcParams")).isForwardGoing == false )
				{
					if ( _canCheckIt == true )
					{
						// Cleared before the coroutine starts, so ticks during its pause skip this
						// branch.
						_canCheckIt = false;
						// Stops any running step, so the tween cannot move the NPC after
						// letsGoToTheNewRoad places it.
						iTween.Stop(gameObject);
						StartCoroutine_Auto(a.letsGoToTheNewRoad());
					}
				}
				else
				{
					// Attack branch. Each attack also waits for the cooldown, so attacks are
					// spaced by speedAttack plus the clip length rather than by the tick delay.
					if ( creatureCanAttack == true )
					{
						creatureCanAttackTime = Time.time;
						creatureCanAttack = false;
						iTween.Stop(gameObject);
						((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setIdleAttackAnimation();
						// Out of attacks: this tick turns the NPC around without attacking and
						// refills the count for its next visit to the far end.
						if ( _numberAttacking > 0 )
						{
							_numberAttacking--;
							StartCoroutine_Auto(a.goAttack());
						}
						else
						{
							((s_NpcParams)GetComponent("s_NpcParams")).isForwardGoing = !((s_NpcParams)GetComponent("s_NpcParams")).isForwardGoing;
							_numberAttacking = _maxNumberAttack;
						}
					}
				}
			}
		}
		// A new random delay is drawn after every tick, whichever branch ran.
		automaticMashineIntervalReal = UnityEngine.Random.Range((float)automaticMashineIntervalMin, (float)automaticMashineIntervalMax);
	}
	/// <summary>
	/// Relocation after a random pause. The NPC's Global._mobs entry moves from the old row table
	/// to the new one under the same name, the NPC is placed at cell -5 of the new row, and its
	/// direction flips, which makes it forward-going again after the walk back.
	/// </summary>
	private IEnumerator  letsGoToTheNewRoad ()
	{
		yield return new WaitForSeconds((float)(UnityEngine.Random.Range((float)_pauseOutMin, (float)_pauseOutMax)));
		// Read before Remove so the same entry object is stored under the new row. If there was no
		// entry, nothing is added.
		Hashtable _mobEntry = ((Hashtable)Global._mobs[((s_NpcParams)GetComponent("s_NpcParams")).row.ToString()])[gameObject.name] as Hashtable;
		((Hashtable)Global._mobs[((s_NpcParams)GetComponent("s_NpcParams")).row.ToString()]).Remove(gameObject.name);
		((s_NpcParams)GetComponent("s_NpcParams")).row = UnityEngine.Mathf.FloorToInt(UnityEngine.Random.Range((float)0, (float)(124)) / 25);
		if ( _mobEntry != null ) ((Hashtable)Global._mobs[((s_NpcParams)GetComponent("s_NpcParams")).row.ToString()])[gameObject.name] = _mobEntry;
		gameObject.transform.position = Global.getVector3OfTileByRowCol(((s_NpcParams)GetComponent("s_NpcParams")).row, -5, false, false);
		((s_NpcParams)GetComponent("s_NpcParams")).isForwardGoing = !((s_NpcParams)GetComponent("s_NpcParams")).isForwardGoing;
		// Re-enables the relocation branch for the next walk back.
		_canCheckIt = true;
	}
	/// <summary>
	/// Chooses a target row offset of -1, 0 or +1, plays the matching attack clip, and spawns the
	/// pumpkin partway through it.
	/// </summary>
	private IEnumerator  goAttack ()
	{
		int offsetAttack = 0;
		if ( ((s_NpcParams)GetComponent("s_NpcParams")).row > 3 )
		{
			// Floor of Random.Range(0, 190) / 100 is 0 below 100 and 1 from 100 up, so about 53%
			// of rolls give 0. Rows above 3 can only offset by -1 and rows below 1 only by +1, so
			// the target stays in 0 to 4 when the NPC's row does.
			offsetAttack = -1 * UnityEngine.Mathf.FloorToInt(UnityEngine.Random.Range((float)0, (float)(190)) / 100);
		}
		else
		{
			if ( ((s_NpcParams)GetComponent("s_NpcParams")).row < 1 )
			{
				offsetAttack = UnityEngine.Mathf.FloorToInt(UnityEngine.Random.Range((float)0, (float)(190)) / 100);
			}
			else
			{
				// Middle rows take the sign from a second roll: 50 or less gives +1, otherwise -1.
				// Example: rolls of 137.4 and 73 give 1 and then -1, so the pumpkin appears in row
				// - 1 with the left clip.
				offsetAttack = UnityEngine.Mathf.FloorToInt(UnityEngine.Random.Range((float)0, (float)(190)) / 100);
				if ( offsetAttack > 0 )
				{
					offsetAttack *= UnityEngine.Random.Range((float)0, (float)(100)) <= 50 ? 1 : -1;
				}
			}
		}
		// Each branch waits half its clip before spawning, so the pumpkin appears mid-swing. The
		// clip coroutine runs on the animation controller, not on this component.
		if ( offsetAttack == 0 )
		{
			((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).StartCoroutine_Auto(((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setAttackAnimation());
			yield return new WaitForSeconds(((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).animationt["attack"].length / 2);
			StartCoroutine_Auto(_hideTikvaAndCreateBattleTikva(0));
		}
		else
		{
			if ( offsetAttack < 0 )
			{
				((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).StartCoroutine_Auto(((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setAttackLeftAnimation());
				yield return new WaitForSeconds(((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).animationt["attack_left"].length / 2);
				StartCoroutine_Auto(_hideTikvaAndCreateBattleTikva(-1));
			}
			else
			{
				if ( offsetAttack > 0 )
				{
					((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).StartCoroutine_Auto(((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setAttackRightAnimation());
					yield return new WaitForSeconds(((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).animationt["attack_right"].length / 2);
					StartCoroutine_Auto(_hideTikvaAndCreateBattleTikva(1));
				}
			}
		}
	}
	/// <summary>
	/// Looks up "npcname:param" in Global._configNPCS with ':' as the key separator. It returns the
	/// value as a string, or string.Empty when the key is absent, which callers treat as "keep the
	/// prefab value".
	/// </summary>
	private string  _getConfigNpcsParamHelper ( string npcname  ,  string param   )
	{
		string result;
		if ( Global._containskeys(Global._configNPCS, npcname + ":" + param, ":") )
		{
			result = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(Global._getValueByKeys(Global._configNPCS, npcname + ":" + param, ":"), typeof(string));
		}
		else
		{
			result = string.Empty;
		}
		return result;
	}
	/// <summary>
	/// Spawns the thrown pumpkin as its own NPC. The carried "mesh/tikva" model is hidden, an
	/// npc_pumpkin prefab is placed at the current cell in row + offsetRow, any pumpkin config
	/// values are applied, and the pumpkin is set walking and registered in Global._mobs and the
	/// destroy group. The carried model reappears one second later.
	/// </summary>
	private IEnumerator  _hideTikvaAndCreateBattleTikva ( int offsetRow  )
	{
		var tikvaTrans = transform.Find("mesh/tikva");
		tikvaTrans.gameObject.renderer.enabled = false;
		// goAttack chooses offsetRow so this stays in 0 to 4 whenever the NPC's own row does.
		int currentRow = ((s_NpcParams)GetComponent("s_NpcParams")).row + offsetRow;
		int currentCell = ((s_NpcParams)GetComponent("s_NpcParams")).cellForward;
		var someRowVector = Global.getVector3OfTileByRowCol(currentRow, currentCell, false, false);
		var someHorse = (GameObject)GameObject.Instantiate(Global.gass.Load("npc_pumpkin"), someRowVector, Quaternion.identity);
		// Each value is fetched once to test it and once to parse it. Int fields use int.Parse,
		// and float fields parse with the invariant culture so '.' is always the decimal point. A
		// malformed value makes Parse throw, which ends this coroutine at that point.
		if ( _getConfigNpcsParamHelper("pumpkin", "life") != string.Empty )
		{
			((s_NpcParams)someHorse.GetComponent("s_NpcParams")).life_MAX = int.Parse(_getConfigNpcsParamHelper("pumpkin", "life"));
			((s_NpcParams)someHorse.GetComponent("s_NpcParams")).life_CUR = ((s_NpcParams)someHorse.GetComponent("s_NpcParams")).life_MAX;
		}
		if ( _getConfigNpcsParamHelper("pumpkin", "damagemin") != string.Empty )
		{
			((s_NpcParams)someHorse.GetComponent("s_NpcParams")).damage_MIN = int.Parse(_getConfigNpcsParamHelper("pumpkin", "damagemin"));
		}
		if ( _getConfigNpcsParamHelper("pumpkin", "damagemax") != string.Empty )
		{
			((s_NpcParams)someHorse.GetComponent("s_NpcParams")).damage_MAX = int.Parse(_getConfigNpcsParamHelper("pumpkin", "damagemax"));
		}
		if ( _getConfigNpcsParamHelper("pumpkin", "speedattack") != string.Empty )
		{
			((s_NpcParams)someHorse.GetComponent("s_NpcParams")).speedAttack = float.Parse(_getConfigNpcsParamHelper("pumpkin", "speedattack"), CultureInfo.InvariantCulture);
		}
		if ( _getConfigNpcsParamHelper("pumpkin", "distanceattack") != string.Empty )
		{
			((s_NpcParams)someHorse.GetComponent("s_NpcParams")).distanceAttack = float.Parse(_getConfigNpcsParamHelper("pumpkin", "distanceattack"), CultureInfo.InvariantCulture);
		}
		if ( _getConfigNpcsParamHelper("pumpkin", "walkspeed") != string.Empty )
		{
			((s_NpcParams)someHorse.GetComponent("s_NpcParams")).walkSpeed = float.Parse(_getConfigNpcsParamHelper("pumpkin", "walkspeed"), CultureInfo.InvariantCulture);
		}
		if ( _getConfigNpcsParamHelper("pumpkin", "walkanimspeed") != string.Empty )
		{
			((s_NpcParams)someHorse.GetComponent("s_NpcParams")).walkAnimationSpeed = float.Parse(_getConfigNpcsParamHelper("pumpkin", "walkanimspeed"), CultureInfo.InvariantCulture);
		}
		if ( _getConfigNpcsParamHelper("pumpkin", "xcenteroffset") != string.Empty )
		{
			((s_NpcParams)someHorse.GetComponent("s_NpcParams")).xcenteroffset = float.Parse(_getConfigNpcsParamHelper("pumpkin", "xcenteroffset"), CultureInfo.InvariantCulture);
		}
		// The name is "npc_", a number, "_", then two numbers with no separator, e.g.
		// npc_4821_73152044. It is the key in Global._mobs, and an existing name reuses that entry
		// below.
		someHorse.name = (string)(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("npc_", UnityEngine.Random.Range((int)(1111), (int)(9999)).ToString()), "_"), UnityEngine.Random.Range((int)(1411), (int)(9599)).ToString()), UnityEngine.Random.Range((int)(1171), (int)(9991)).ToString()));
		((s_CreaturePumpkinAnimationController)someHorse.GetComponent("s_CreaturePumpkinAnimationController")).setStart();
		// The next lines set cells with cellBackward one behind the spawn cell, then copy
		// reference speeds after the config overrides so the end of a tower slow restores
		// configured values. Slowed speeds subtract Global._icetower_percentslowage percent, e.g.
		// walkSpeed 2 with 30 gives 2 - 2 * 30 / 100 = 1.4.
		someHorse.transform.Rotate((float)0, (float)270, (float)0);
		((s_NpcParams)someHorse.GetComponent("s_NpcParams")).cellForward = currentCell;
		((s_NpcParams)someHorse.GetComponent("s_NpcParams")).cellBackward = currentCell - 1;
		((s_NpcParams)someHorse.GetComponent("s_NpcParams")).row = currentRow;
		((s_NpcParams)someHorse.GetComponent("s_NpcParams")).isMoving = true;
		((s_NpcParams)someHorse.GetComponent("s_NpcParams")).etalonWalkAnimationSpeed = ((s_NpcParams)someHorse.GetComponent("s_NpcParams")).walkAnimationSpeed;
		((s_NpcParams)someHorse.GetComponent("s_NpcParams")).etalonWalkSpeed = ((s_NpcParams)someHorse.GetComponent("s_NpcParams")).walkSpeed;
		((s_NpcParams)someHorse.GetComponent("s_NpcParams")).someFreezeWalkAnimationSpeed = ((s_NpcParams)someHorse.GetComponent("s_NpcParams")).walkAnimationSpeed - ((s_NpcParams)someHorse.GetComponent("s_NpcParams")).walkAnimationSpeed * Global._icetower_percentslowage / 100f;
		((s_NpcParams)someHorse.GetComponent("s_NpcParams")).someFreezeWalkSpeed = ((s_NpcParams)someHorse.GetComponent("s_NpcParams")).walkSpeed - ((s_NpcParams)someHorse.GetComponent("s_NpcParams")).walkSpeed * Global._icetower_percentslowage / 100f;
		((s_CreaturePumpkinAnimationController)someHorse.GetComponent("s_CreaturePumpkinAnimationController")).setWalkAnimation();
		Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy", someHorse);
		// Creates an empty table for the name only if it is missing, then fills its "hash"
		// description and "go" object so other code can find the pumpkin by row and name.
		if ( !((IDictionary)Global._mobs[currentRow.ToString()]).Contains((someHorse).name) )
		{
			((IDictionary)Global._mobs[currentRow.ToString()]).Add((someHorse).name, new Hashtable());
		}
		((Hashtable)((Hashtable)Global._mobs[currentRow.ToString()])[someHorse.name])["hash"] = new Hashtable((IDictionary)new Boo.Lang.Hash() {
			{"type", "pumpkin"},
			{"formation", 0},
			{"isHuge", false},
			{"wpause", "20"}
		});
		((Hashtable)((Hashtable)Global._mobs[currentRow.ToString()])[someHorse.name])["go"] = someHorse;
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {"newbattlenpcs", someHorse}));
		// Keeps the carried model hidden for one second after the spawn.
		yield return new WaitForSeconds(1);
		tikvaTrans.gameObject.renderer.enabled = true;
	}
	/// <summary>
	/// Tweens to the centre of the next tile toward higher cells, or to the centre of the current
	/// tile while isScared is set. Time is distance / walkSpeed with linear easing, so speed is
	/// constant: a 4-unit move at walkSpeed 2 takes 2 s. The running tween is stopped first, so
	/// each tick restarts the move from the current position.
	/// </summary>
	private void makeStepForward ()
	{
		((s_NpcParams)GetComponent("s_NpcParams")).isMoving = true;
		iTween.Stop(gameObject);
		int __Row__ = ((s_NpcParams)GetComponent("s_NpcParams")).row;
		int __Cell__ = ((s_NpcParams)GetComponent("s_NpcParams")).cellForward;
		int __Offset__;
		if ( ((s_NpcParams)GetComponent("s_NpcParams")).isScared == true )
		{
			__Offset__ = 0;
		}
		else
		{
			__Offset__ = 1;
		}
		var __getTile__ = Global.getVector3OfTileByRowCol(__Row__, __Cell__ + __Offset__, false, false);
		float __distance__ = UnityEngine.Vector3.Distance(__getTile__, gameObject.transform.position);
		// Turns to the target only in the horizontal plane, keeping the NPC upright.
		gameObject.transform.LookAt(new UnityEngine.Vector3(__getTile__.x, gameObject.transform.position.y, __getTile__.z));
		iTween.MoveTo(gameObject, new Boo.Lang.Hash() {
			{"x", __getTile__.x},
			{"y", __getTile__.y},
			{"z", __getTile__.z},
			{"time", __distance__ * 1 / ((s_NpcParams)GetComponent("s_NpcParams")).walkSpeed * 1},
			{"delay", 0},
			{"easetype", "linear"}
		});
		if ( !((s_NpcParams)GetComponent("s_NpcParams")).isDead )
		{
			((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setWalkAnimation();
		}
	}
	/// <summary>
	/// Mirror of makeStepForward toward lower cells. The target is cellForward - 1, or the current
	/// cell while scared.
	/// </summary>
	private void makeStepBackward ()
	{
		((s_NpcParams)GetComponent("s_NpcParams")).isMoving = true;
		iTween.Stop(gameObject);
		int __Row__ = ((s_NpcParams)GetComponent("s_NpcParams")).row;
		int __Cell__ = ((s_NpcParams)GetComponent("s_NpcParams")).cellForward;
		int __Offset__;
		if ( ((s_NpcParams)GetComponent("s_NpcParams")).isScared == true )
		{
			__Offset__ = 0;
		}
		else
		{
			__Offset__ = 1;
		}
		var __getTile__ = Global.getVector3OfTileByRowCol(__Row__, __Cell__ - __Offset__, false, false);
		float __distance__ = UnityEngine.Vector3.Distance(__getTile__, gameObject.transform.position);
		gameObject.transform.LookAt(new UnityEngine.Vector3(__getTile__.x, gameObject.transform.position.y, __getTile__.z));
		iTween.MoveTo(gameObject, new Boo.Lang.Hash() {
			{"x", __getTile__.x},
			{"y", __getTile__.y},
			{"z", __getTile__.z},
			{"time", __distance__ * 1 / ((s_NpcParams)GetComponent("s_NpcParams")).walkSpeed * 1},
			{"delay", 0},
			{"easetype", "linear"}
		});
		if ( !((s_NpcParams)GetComponent("s_NpcParams")).isDead )
		{
			((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setWalkAnimation();
		}
	}
	/// <summary>
	/// Derives the cell from the position shifted by xcenteroffset, subtracted when walking forward
	/// and added when walking back. When the cell changes, the old cellForward becomes cellBackward
	/// and any bottle in Global._battleEmeraldBotles with this cell and row is picked up. Otherwise
	/// cellForward just takes the new value.
	/// </summary>
	private void calculateCurrentCells ()
	{
		int __newCell = Global.getCellByVector3(new UnityEngine.Vector3(gameObject.transform.position.x - ((s_NpcParams)GetComponent("s_NpcParams")).xcenteroffset * (((s_NpcParams)GetComponent("s_NpcParams")).isForwardGoing == false ? -1 : 1), gameObject.transform.position.y, gameObject.transform.position.z), false);
		if ( __newCell != ((s_NpcParams)GetComponent("s_NpcParams")).cellForward )
		{
			((s_NpcParams)GetComponent("s_NpcParams")).cellBackward = ((s_NpcParams)GetComponent("s_NpcParams")).cellForward;
			foreach ( System.Collections.DictionaryEntry __Emerald__ in Global._battleEmeraldBotles )
			{
				// Comparing the GameObject with null uses Unity's overloaded check, which also
				// skips bottles already destroyed, including ones picked up here, which stay in
				// the dictionary.
				if ( (__Emerald__.Value as GameObject) != null && ((s_EmeraldParams)((__Emerald__.Value as GameObject).transform.Find("mesh")).GetComponent("s_EmeraldParams")).cell == __newCell )
				{
					// Pickup: the NPC turns back, marks itself as carrying, shows an emerald model
					// 6 units above its origin, and destroys the bottle.
					if ( ((s_EmeraldParams)((__Emerald__.Value as GameObject).transform.Find("mesh")).GetComponent("s_EmeraldParams")).row == ((s_NpcParams)GetComponent("s_NpcParams")).row )
					{
						((s_NpcParams)GetComponent("s_NpcParams")).cellForward = __newCell;
						((s_NpcParams)GetComponent("s_NpcParams")).isForwardGoing = false;
						((s_NpcParams)GetComponent("s_NpcParams")).isEmerald = true;
						_someEmerald = (GameObject)GameObject.Instantiate(Global.gass.Load("common_emerald"), UnityEngine.Vector3.zero, Quaternion.identity);
						_someEmerald.transform.parent = gameObject.transform;
						_someEmerald.transform.localPosition = new UnityEngine.Vector3((float)0, (float)6, (float)0);
						((s_NpcParams)GetComponent("s_NpcParams")).cellForward = __newCell;
						// Coerced because dictionary values are typed as object.
						object __hash__ = __Emerald__.Value;
						if (!(__hash__ is UnityEngine.Object))
						    __hash__ = Boo.Lang.Runtime.RuntimeServices.Coerce(__hash__, typeof(UnityEngine.Object));
						UnityEngine.Object.Destroy(((UnityEngine.Object)__hash__));
						// The new cell is already stored, so the method leaves after the first
						// match.
						return;
					}
				}
			}
		}
		((s_NpcParams)GetComponent("s_NpcParams")).cellForward = __newCell;
	}
	/// <summary>
	/// Nothing runs once isDead is set.
	/// </summary>
	public virtual void Update()
	{
		s_AI_npc_JackPumpkinhead a = this;
		if ( ((s_NpcParams)GetComponent("s_NpcParams")).isDead == true )
		{
			return;
		}
		// While this global tutorial flag is set, the NPC is held idle and no AI tick, cooldown or
		// death check runs.
		if ( Global._isTutorial_woodsoldier_stop == true )
		{
			iTween.Stop(gameObject);
			((s_CreatureAnimationController)GetComponent("s_CreatureAnimationController")).setIdleAnimation();
		}
		else
		{
			// Death is checked every 0.2 s. getToDeath sets isDead before its first yield, and
			// StartCoroutine runs up to that yield at once, so the early return above keeps it
			// from starting twice.
			if ( Time.time - deathCheckTime > 0.2f )
			{
				if ( ((s_NpcParams)GetComponent("s_NpcParams")).life_CUR <= 0 )
				{
					StartCoroutine_Auto(a.getToDeath());
				}
				deathCheckTime = Time.time;
			}
			if ( isAutomaticMode == true && isDroppingHand == false )
			{
				// The timer is reset after the tick, so a long frame causes one tick rather than
				// several catch-up ticks.
				if ( Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal )
				{
					a.aiStateMashine();
					lastAutomaticMashineTime = Time.time;
				}
				// Example: speedAttack 1.5 and a 1 s attack clip allow the next attack 2.5 s after
				// the last one started. The cooldown only advances while automatic mode is on.
				if ( creatureCanAttack == false && Time.time - creatureCanAttackTime > (((s_NpcParams)GetComponent("s_NpcParams")).speedAttack + ((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).animationt["attack"].length) )
				{
					creatureCanAttack = true;
					creatureCanAttackTime = Time.time;
				}
			}
		}
	}
	/// <summary>
	/// Hit reaction, ignored while frozen, already reacting or dropping the hand. It halts the NPC
	/// and the AI, plays "hit" for a crit or "hitshort" otherwise, and waits for the clip, with
	/// lengths passed through Global.addPercentOfNumber with the tower slow percentage while
	/// someFreezeStack is non-empty.
	/// </summary>
	public virtual IEnumerator s_AI_npc_JackPumpkinhead_command_gethitstrike ( bool isCrit  )
	{
		if ( isFreezed == false && isUnderStrike == false && isDroppingHand == false )
		{
			isUnderStrike = true;
			((s_NpcParams)GetComponent("s_NpcParams")).isMoving = false;
			s_AI_npc_JackPumpkinhead_command_StopBeAutomaticBoy();
			iTween.Stop(gameObject);
			if ( isCrit == true )
			{
				((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).StartCoroutine_Auto(((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setHitAnimation());
				float realanimlengthFULL = ((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).animationt["hit"].length;
				if ( someFreezeStack.length > 0 )
				{
					realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
				}
				// A crit wait ends 0.6 s before the clip does, with that 0.6 s scaled the same way
				// while slowed.
				yield return new WaitForSeconds((float)(realanimlengthFULL - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage))));
			}
			else
			{
				((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).StartCoroutine_Auto(((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setHitShortAnimation());
				float realanimlengthSHORT = ((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).animationt["hitshort"].length;
				if ( someFreezeStack.length > 0 )
				{
					realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
				}
				yield return new WaitForSeconds((float)(realanimlengthSHORT));
			}
			// Automatic mode restarts here, refilling the attack count, but isUnderStrike stays
			// set through the 0.7 s tail below.
			s_AI_npc_JackPumpkinhead_command_BeginBeAutomaticBoy();
			if ( isFreezed == false )
			{
				((s_NpcParams)GetComponent("s_NpcParams")).isMoving = true;
			}
			// Both isMoving sets are skipped while isFreezed is set, so a spell freeze that began
			// during the waits keeps the NPC still.
			yield return new WaitForSeconds((float)(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage)));
			if ( isFreezed == false )
			{
				((s_NpcParams)GetComponent("s_NpcParams")).isMoving = true;
			}
			isUnderStrike = false;
		}
	}
	/// <summary>
	/// Death sequence. State flags are set before any yield. A carried emerald drops a bottle
	/// unless the row's Global._emeraldsSteps entry is true. Then the death clip plays; after it
	/// plus 1 s the "bspdummy" child is destroyed and the NPC leaves Global._mobs, and 3 s later it
	/// goes to Global.AnimationDeathWaiterDestroyer.
	/// </summary>
	private IEnumerator  getToDeath ()
	{
		((s_NpcParams)GetComponent("s_NpcParams")).isDead = true;
		((s_NpcParams)GetComponent("s_NpcParams")).isMoving = false;
		if ( _someEmerald != null )
		{
			UnityEngine.Object.DestroyImmediate( (_someEmerald) );
		}
		if ( ((s_NpcParams)GetComponent("s_NpcParams")).isEmerald == true && Boo.Lang.Runtime.RuntimeServices.ToBool(Global._emeraldsSteps[((s_NpcParams)GetComponent("s_NpcParams")).row.ToString()]) == false )
		{
			// World position from cell and row: x = 41 - cell * 4, z = 23 - row * 4. For example,
			// cell -2 in row 1 gives (49, 0.4, 19).
			var someEmerald = (GameObject)GameObject.Instantiate(Global.gass.Load("common_emeraldback"), new UnityEngine.Vector3((float)(41 - ((s_NpcParams)GetComponent("s_NpcParams")).cellForward * 4), 0.4f, (float)(23 - ((s_NpcParams)GetComponent("s_NpcParams")).row * 4)), Quaternion.identity);
			((s_EmeraldParams)(someEmerald.transform.Find("mesh")).GetComponent("s_EmeraldParams")).row = ((s_NpcParams)GetComponent("s_NpcParams")).row;
			((s_EmeraldParams)(someEmerald.transform.Find("mesh")).GetComponent("s_EmeraldParams")).cell = ((s_NpcParams)GetComponent("s_NpcParams")).cellForward;
			someEmerald.name = (string)(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("emerald_", UnityEngine.Random.Range((int)(1111), (int)(9999)).ToString()), "_"), UnityEngine.Random.Range((int)(1111), (int)(9999)).ToString()));
			Global._battleEmeraldBotleHoverToons.Add((someEmerald).name, (s_EmeraldHoverToon)(someEmerald.transform.Find("mesh")).gameObject.GetComponent("s_EmeraldHoverToon"));
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {"newbattleemerald", someEmerald}));
			// Once in Global._battleEmeraldBotles, the bottle can be picked up by any NPC's
			// calculateCurrentCells.
			Global._battleEmeraldBotles.Add((someEmerald).name, someEmerald);
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
		}
		// Clears the freeze and sets animation speed to 1, so the death clip plays at normal speed
		// even when the NPC was frozen or slowed.
		if ( gameObject != null )
		{
			isFreezed = false;
			((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setSpeedForAnimations((float)1);
		}
		iTween.Stop(gameObject);
		((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setDeathAnimation();
		yield return new WaitForSeconds(((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).animationt["death"].length + 1);
		var somebspGO = Global.TraverseHierarchy(transform, "bspdummy");
		if ( somebspGO != null )
		{
			UnityEngine.Object.DestroyImmediate( (somebspGO) );
		}
		((Hashtable)Global._mobs[((s_NpcParams)GetComponent("s_NpcParams")).row.ToString()]).Remove(gameObject.name);
		yield return new WaitForSeconds((float)3);
		Global.AnimationDeathWaiterDestroyer(gameObject, 5);
		if ( test_tile1 != null )
		{
			UnityEngine.Object.DestroyImmediate( (test_tile1) );
		}
		if ( test_tile2 != null )
		{
			UnityEngine.Object.DestroyImmediate( (test_tile2) );
		}
	}
	/// <summary>
	/// Spell freeze lasting spellhash["duration"] seconds, parsed as an invariant-culture float.
	/// The NPC is fully stopped with animation speed 0 and the AI off. At the end, isFreezed,
	/// movement and the AI return only if s_NpcParams.isSlept is false, so an overlapping sleep
	/// keeps the NPC stopped, while isFrozen is cleared either way.
	/// </summary>
	public virtual IEnumerator s_AI_npc_JackPumpkinhead_SPELL_spellfreezing ( Hashtable spellhash  )
	{
		if ( gameObject != null && ((s_NpcParams)GetComponent("s_NpcParams")).isDead == false )
		{
			isFreezed = true;
			((s_NpcParams)GetComponent("s_NpcParams")).isFrozen = true;
			// Parented to the HITPOINT child with zero local offset and rotation and unit scale,
			// so the effect follows that point.
			var freezeFlag = (GameObject)GameObject.Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position, Quaternion.identity);
			freezeFlag.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			freezeFlag.transform.localPosition = UnityEngine.Vector3.zero;
			freezeFlag.transform.localEulerAngles = UnityEngine.Vector3.zero;
			freezeFlag.transform.localScale = new UnityEngine.Vector3((float)1, (float)1, (float)1);
			// The animation speed returns to this s_NpcParams value when the freeze ends.
			float __oldAnimSpeed__ = ((s_NpcParams)GetComponent("s_NpcParams")).walkAnimationSpeed;
			((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setSpeedForAnimations((float)0);
			((s_NpcParams)GetComponent("s_NpcParams")).isMoving = false;
			s_AI_npc_JackPumpkinhead_command_StopBeAutomaticBoy();
			iTween.Stop(gameObject);
			yield return new WaitForSeconds(float.Parse((string)Boo.Lang.Runtime.RuntimeServices.Coerce(spellhash["duration"], typeof(string)), CultureInfo.InvariantCulture));
			if ( ((s_NpcParams)GetComponent("s_NpcParams")).isSlept == false )
			{
				((s_NpcParams)GetComponent("s_NpcParams")).isMoving = true;
			}
			if ( gameObject != null )
			{
				if ( ((s_NpcParams)GetComponent("s_NpcParams")).isSlept == false )
				{
					isFreezed = false;
				}
				((s_NpcParams)GetComponent("s_NpcParams")).isFrozen = false;
				((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setSpeedForAnimations(__oldAnimSpeed__);
				if ( ((s_NpcParams)GetComponent("s_NpcParams")).isSlept == false )
				{
					s_AI_npc_JackPumpkinhead_command_BeginBeAutomaticBoy();
				}
			}
			// Emitters are switched off and the effect object is passed to Global.WaiterDestroyer
			// with 10 instead of being destroyed at once.
			if ( freezeFlag != null )
			{
				Global.TurnOffEmittersHierarchy(freezeFlag.transform);
			}
			if ( freezeFlag != null )
			{
				Global.WaiterDestroyer(freezeFlag, 10);
			}
		}
	}
	/// <summary>
	/// Tower slow lasting duration seconds, skipped while dead or spell-frozen. Each call pushes
	/// onto someFreezeStack, adds its own effect, and switches walkSpeed and animation speed to the
	/// someFreeze values. Each end pops, and only the last to end restores the etalon speeds.
	/// Example: slows of 2 s and 3 s started together keep the NPC slowed for 3 s.
	/// </summary>
	public virtual IEnumerator s_AI_npc_JackPumpkinhead_TOWER_somefreeze ( float duration  )
	{
		if ( gameObject != null && ((s_NpcParams)GetComponent("s_NpcParams")).isDead == false && isFreezed == false )
		{
			someFreezeStack.Push(true);
			var freezeFlag = (GameObject)GameObject.Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position, Quaternion.identity);
			freezeFlag.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			freezeFlag.transform.localPosition = UnityEngine.Vector3.zero;
			freezeFlag.transform.localEulerAngles = UnityEngine.Vector3.zero;
			freezeFlag.transform.localScale = new UnityEngine.Vector3((float)1, (float)1, (float)1);
			((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setSpeedForAnimations(((s_NpcParams)GetComponent("s_NpcParams")).someFreezeWalkAnimationSpeed);
			((s_NpcParams)GetComponent("s_NpcParams")).walkSpeed = ((s_NpcParams)GetComponent("s_NpcParams")).someFreezeWalkSpeed;
			yield return new WaitForSeconds((float)duration);
			someFreezeStack.Pop();
			if ( gameObject != null && someFreezeStack.length <= 0 )
			{
				// While a spell freeze holds the animation at 0, only walkSpeed is restored here.
				if ( isFreezed == false )
					((s_CreatureJackPumpkinheadAnimationController)GetComponent("s_CreatureJackPumpkinheadAnimationController")).setSpeedForAnimations(((s_NpcParams)GetComponent("s_NpcParams")).etalonWalkAnimationSpeed);
				((s_NpcParams)GetComponent("s_NpcParams")).walkSpeed = ((s_NpcParams)GetComponent("s_NpcParams")).etalonWalkSpeed;
			}
			if ( freezeFlag != null )
			{
				Global.TurnOffEmittersHierarchy(freezeFlag.transform);
			}
			if ( freezeFlag != null )
			{
				Global.WaiterDestroyer(freezeFlag, 10);
			}
		}
	}
}
