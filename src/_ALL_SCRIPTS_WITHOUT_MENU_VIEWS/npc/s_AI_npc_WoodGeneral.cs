/*
 * Drives one lane-walking creature on a row and cell battle grid. Update checks its health every
 * 0.2 s and, while automatic mode is on, runs aiStateMashine at a randomised interval. Each tick
 * picks a target and then chases, attacks, walks forward, picks up the row's emerald, carries it
 * back or leaves the field. Per-creature values live on the sibling s_NpcParams component, and
 * shared battle state lives in Global hashtables keyed by the row number as a string. Hit,
 * hand-drop, freeze, sleep and attack coroutines pause the state machine with StopBeAutomaticBoy
 * and resume it with BeginBeAutomaticBoy, and the isFreezed, isUnderStrike and isDroppingHand
 * flags keep these reactions from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Needs s_NpcParams and s_CreatureAnimationController on the same GameObject, because every method
/// looks both up with GetComponent on each access instead of caching them.
/// </summary>
[Serializable]
public class s_AI_npc_WoodGeneral : MonoBehaviour
{
	/// <summary>
	/// Attack cooldown gate: it is cleared when an attack starts, and Update sets it again once
	/// speedAttack plus the attack clip length has passed since creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack = true;

	/// <summary>
	/// Time the current attack cooldown started; Update compares against it.
	/// </summary>
	private float creatureCanAttackTime;

	/// <summary>
	/// Lower bound for the random delay between state-machine ticks; with both bounds at 0.2 the
	/// delay is a fixed 0.2 s unless changed in the Inspector.
	/// </summary>
	public float automaticMashineIntervalMin = 0.2f;

	/// <summary>
	/// Upper bound for the same random tick delay.
	/// </summary>
	public float automaticMashineIntervalMax = 0.2f;

	/// <summary>
	/// Update runs aiStateMashine only while this is true; the Begin and Stop commands toggle it.
	/// </summary>
	private bool isAutomaticMode;

	/// <summary>
	/// Time of the last tick, or of the last Begin/Stop call, measured against
	/// automaticMashineIntervalReal.
	/// </summary>
	private float lastAutomaticMashineTime;

	/// <summary>
	/// Current tick delay, rolled again on every Begin call and at the end of every tick.
	/// </summary>
	private float automaticMashineIntervalReal;

	/// <summary>
	/// Target chosen on the latest tick, or null when nothing is in reach; the attack coroutine
	/// checks it again after its wait.
	/// </summary>
	private GameObject _aiCurrentTarget;

	/// <summary>
	/// Throttles the life check in Update to once every 0.2 s.
	/// </summary>
	private float deathCheckTime;

	/// <summary>
	/// Set to false by dropoffhand; nothing in this class sets it back to true.
	/// </summary>
	public bool hasHand = true;

	/// <summary>
	/// True while the hand-drop coroutine runs; it blocks state-machine ticks, new attacks and hit
	/// reactions.
	/// </summary>
	public bool isDroppingHand;

	/// <summary>
	/// Full stop set by the freezing spell and by sleep, but not by the tower slow; attacks, hits
	/// and hand drops are skipped while it is set.
	/// </summary>
	public bool isFreezed;

	/// <summary>
	/// True while a hit reaction runs, so further hits are ignored until it ends.
	/// </summary>
	public bool isUnderStrike;

	/// <summary>
	/// Holds one entry per active tower slow; a length above 0 means slowed, and it stretches hit
	/// and hand-drop timings by Global._icetower_percentslowage.
	/// </summary>
	public Array someFreezeStack = new Array();

	/// <summary>
	/// Emerald model carried on the head as a child at local height 6; getToDeath destroys it.
	/// </summary>
	public UnityEngine.GameObject _someEmerald;

	/// <summary>
	/// Marker tiles redrawn under the creature on every tick; only the latest pair exists because
	/// the old ones are destroyed first.
	/// </summary>
	private GameObject test_tile1;

	private GameObject test_tile2;

	/// <summary>
	/// Starting both timers at spawn time means the first tick waits for the interval measured from
	/// spawn.
	/// </summary>
	public virtual void Start()
	{
		creatureCanAttackTime = Time.time;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Rolls a new interval and resets the timer, so the first tick after resuming comes one
	/// interval later rather than immediately.
	/// </summary>
	public virtual void s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy()
	{
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Resetting the timer here as well keeps a later Begin from measuring against stale time.
	/// </summary>
	public virtual void s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Each tick refreshes the cells first, redraws the markers and picks a target, then takes
	/// exactly one branch of the chain below. With a target: chase it if out of range, attack if in
	/// range and off cooldown, otherwise stand still. Without a target: mad creatures walk back,
	/// forward walkers advance up to cell 8, then pick up the row emerald past 8 or head for the
	/// castle, and backward walkers retreat until cell -4 and then despawn. Steps are issued only
	/// while isMoving is true.
	/// </summary>
	private void aiStateMashine()
	{
		// Local alias of this, used for the helper calls below.
		var testSelf = this;
		testSelf.calculateCurrentCells();
		// DestroyImmediate removes the old markers at once so the new pair does not overlap them
		// this frame.
		if (test_tile1 != null) Object.DestroyImmediate(test_tile1);
		if (test_tile2 != null) Object.DestroyImmediate(test_tile2);
		// One marker on the front cell and one on the previous cell just computed by
		// calculateCurrentCells.
		test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward);
		test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellBackward);
		// Chosen again on every tick, so a target that died or moved away is dropped
		// automatically.
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		if (_aiCurrentTarget != null) {
			// True means out of range. Distance is measured from the body centre shifted by
			// xcenteroffset: subtracted on x when walking forward, added when walking backward.
			// For example, at x 20 with offset 1 walking forward, the point is x 19, and with
			// distanceAttack 3 a target at distance 4 from it gets chased.
			if (!(Vector3.Distance(
						_aiCurrentTarget.transform.position,
						new Vector3(
							gameObject.transform.position.x - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset,
							gameObject.transform.position.y,
							gameObject.transform.position.z
						)
					) <= ((s_NpcParams)GetComponent(typeof(s_NpcParams))).distanceAttack)
					&& ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing
				|| !(Vector3.Distance(
						_aiCurrentTarget.transform.position,
						new Vector3(
							gameObject.transform.position.x + ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset,
							gameObject.transform.position.y,
							gameObject.transform.position.z
						)
					) <= ((s_NpcParams)GetComponent(typeof(s_NpcParams))).distanceAttack)
					&& !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing
			) {
				// Chasing moves straight at the target's current position; the next tick corrects
				// the path if the target moved.
				if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) testSelf.makeStepToAttackingTarget();
			} else if (creatureCanAttack && !isDroppingHand && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) {
				// In range: stop the tween so the creature stands while swinging, and start the
				// cooldown before the coroutine runs.
				iTween.Stop(gameObject);
				creatureCanAttack = false;
				creatureCanAttackTime = Time.time;
				// Damage is applied inside the coroutine near the end of the attack clip, not
				// here.
				StartCoroutine_Auto(s_AI_npc_WoodGeneral_command_makeDamageForCurrentTarget());
			} else {
				// In range but on cooldown, dropping a hand or not moving: hold position.
				iTween.Stop(gameObject);
			}
		}
		else if (
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > -4 && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing
	) {
			// Mad creatures are turned around by the madness spell and walk back until they reach
			// cell -4.
			if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) testSelf.makeStepBackward();
		} else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward <= 8 && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) {
			//******** move next
			if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) testSelf.makeStepForward();
		} else if (Global._battleEmeralds
			.ContainsKey(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()) && RuntimeServices.ToBool(
			(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)[
				"exists"]) && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > 8) {
			// Past cell 8 with the row's emerald still present: take it and turn back. The row
			// entry must exist in _battleEmeralds for this check to be reached.
			if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) testSelf.makeEmeraldOnTopOfMob();
		} else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) {
			// Past cell 8 with no emerald left: walk toward the fixed castle point.
			if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) testSelf.makeStepForwardToEmeraldCastle();
		} else if (
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > -4 && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing
	) {
			// Walking back and not yet at cell -4: keep retreating one cell per tick.
			if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) testSelf.makeStepBackward();
		} else if (
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward <= -4 && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing
	) {
			// At cell -4 or lower while walking back, the creature leaves the field: a carrier
			// clears its row's onthefield flag, then it is marked dead, destroyed and removed from
			// the row's _mobs table by name.
			if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald)
				(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)[
					"onthefield"] = false;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			// Stopping the tween before Destroy keeps iTween from driving a dying object.
			iTween.Stop(gameObject);
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
			// Unity's Destroy takes effect at the end of the frame, so gameObject.name is still
			// readable on the next statement.
			Destroy(gameObject);
			(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable).Remove(
				gameObject.name);
		}

		// Runs after every branch: a carrier walking back clears its row's onthefield flag as soon
		// as it reaches cell -1, before the despawn at -4.
		if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward <= -1
			&& !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing
			&& ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald)
			(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)[
				"onthefield"] = false;

		// Rolled again every tick, so with different bounds each delay varies.
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
	}

	/// <summary>
	/// Marks the row's emerald as gone and destroys its scene object stored under "go", turns the
	/// creature into a backward-walking carrier, mounts a head emerald and takes the first step
	/// back right away.
	/// </summary>
	private void makeEmeraldOnTopOfMob()
	{
		var selfTest = this;
		(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)[
			"exists"] = false;
		Destroy(
			(UnityEngine.Object)
			Boo.Lang.Runtime.RuntimeServices.Coerce(
				(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)
				["go"], typeof(UnityEngine.Object)));
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald = true;
		// Spawned at the origin, then parented and placed at local height 6, so the spawn position
		// does not matter.
		_someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
		_someEmerald.transform.parent = gameObject.transform;
		_someEmerald.transform.localPosition = new Vector3(0, 6, 0);
		// Stepping back now, instead of on the next tick, starts the return in the same tick.
		selfTest.makeStepBackward();
	}

	/// <summary>
	/// Tweens linearly to the target's position with duration distance / walkSpeed, so speed stays
	/// constant; for example, distance 6 at walkSpeed 3 takes 2 s. It turns only on the horizontal
	/// plane, because LookAt uses the creature's own y.
	/// </summary>
	private void makeStepToAttackingTarget()
	{
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
		// basic animation optimize
		iTween.Stop(gameObject);
		//calculate position
		var targetposition = _aiCurrentTarget.transform.position;
		//get trajectory
		var trajectory = Vector3.Distance(targetposition, gameObject.transform.position);
		// look at for turn left or right
		gameObject.transform.LookAt(new Vector3(targetposition.x, gameObject.transform.position.y, targetposition.z));
		//step to 
		iTween.MoveTo(gameObject, new Hashtable {
			{ "x", targetposition.x },
			{ "y", targetposition.y },
			{ "z", targetposition.z },
			{ "time", (trajectory * 1f) / ((((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed) * 1f) },
			{ "delay", 0 },
			{ "easetype", "linear" }
		});
		//animate with walking
		if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
	}

	/// <summary>
	/// Has two modes. If the row's emerald is still on the field, it stamps
	/// Global._letNotLooseBattleTime, clears the flag and asks the game controller to explode it on
	/// this row, with no movement this tick. Otherwise it walks toward a fixed world point and
	/// triggers the lost-battle message once more than 4 s have passed since that stamp.
	/// </summary>
	private void makeStepForwardToEmeraldCastle()
	{
		// Reads the row entry from _battleEmeralds, which must exist for this lookup to succeed.
		if (RuntimeServices.ToBool(
			(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)[
				"onthefield"]))
		{
			// This stamp starts the 4-second grace period checked in the else branch on later
			// ticks.
			Global._letNotLooseBattleTime = Time.time;
			(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)[
				"onthefield"] = false;
			// Sent through globalBus with SendMessage, so the receiver is resolved by method name
			// at runtime.
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow",
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).row);
		}
		else
		{
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			// basic animation optimize
			iTween.Stop(gameObject);
			//calculate position
			var targetposition = new Vector3(-0.9429848f, 0, 15.65416f);
			//get trajectory
			var trajectory = Vector3.Distance(targetposition, gameObject.transform.position);
			// look at for turn left or right
			gameObject.transform.LookAt(new Vector3(targetposition.x, gameObject.transform.position.y, targetposition.z));
			//step to 
			iTween.MoveTo(gameObject, new Hashtable {
				{ "x", targetposition.x },
				{ "y", targetposition.y },
				{ "z", targetposition.z },
				{ "time", (trajectory * 1f) / ((((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed) * 1f) },
				{ "delay", 0 },
				{ "easetype", "linear" }
			});
			//animate with walking
			if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
			//let loose 4 seconds after invasion to emerald castle
			if (!Global._isFadeDownCounterForLooseBattleGame && !(Time.time - Global._letNotLooseBattleTime <= 4))
				Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
		}
	}

	/// <summary>
	/// Moves one cell forward along the row: the target tile is cellForward + 1, or cellForward
	/// itself when scared. For example, row 2, cell 5, not scared gives tile (2, 6).
	/// </summary>
	private void makeStepForward()
	{
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
		// basic animation optimize
		iTween.Stop(gameObject);
		//calculate position
		var targetx = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
		// Cell index used as the second coordinate of the tile lookup.
		var targetz = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
		// Scared creatures use offset 0, so they walk to their current cell's tile instead of the
		// next one.
		var cellDeltaSmaller = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isScared
			? 0
			: 1; // special for avoiding intersection two npc on one cell (trick)
		// The two false flags are passed as they stand to the tile lookup.
		var targetposition = Global.getVector3OfTileByRowCol(targetx, targetz + cellDeltaSmaller, false, false);
		//get trajectory
		var trajectory = Vector3.Distance(targetposition, gameObject.transform.position);
		// look at for turn left or right
		gameObject.transform.LookAt(new Vector3(targetposition.x, gameObject.transform.position.y, targetposition.z));
		//step to 
		iTween.MoveTo(gameObject, new Hashtable {
			{ "x", targetposition.x },
			{ "y", targetposition.y },
			{ "z", targetposition.z },
			{ "time", (trajectory * 1f) / ((((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed) * 1f) },
			{ "delay", 0 },
			{ "easetype", "linear" }
		});
		//animate with walking
		if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
	}

	/// <summary>
	/// Mirror of makeStepForward: the target tile is cellForward - 1, or the current cell when
	/// scared; for example, cell 5 gives tile 4.
	/// </summary>
	private void makeStepBackward()
	{
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
		// basic animation optimize
		iTween.Stop(gameObject);
		//calculate position
		var targetx = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
		// Cell index used as the second coordinate of the tile lookup.
		var targetz = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
		// As in the forward step, scared creatures use offset 0.
		var cellDeltaSmaller = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isScared
			? 0
			: 1; // special for avoiding intersection two npc on one cell (trick)
		// Subtracting walks toward lower cells, the direction used by carriers, mad creatures and
		// retreating creatures.
		var targetposition = Global.getVector3OfTileByRowCol(targetx, targetz - cellDeltaSmaller, false, false);
		//get trajectory
		var trajectory = Vector3.Distance(targetposition, gameObject.transform.position);
		// look at for turn left or right
		gameObject.transform.LookAt(new Vector3(targetposition.x, gameObject.transform.position.y, targetposition.z));
		//step to 
		iTween.MoveTo(gameObject, new Hashtable {
			{ "x", targetposition.x },
			{ "y", targetposition.y },
			{ "z", targetposition.z },
			{ "time", (trajectory * 1f) / ((((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed) * 1f) },
			{ "delay", 0 },
			{ "easetype", "linear" }
		});
		//animate with walking
		if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
	}

	/// <summary>
	/// Updates cellForward from the creature's front point. Only when the cell changes does it
	/// shift the old value into cellBackward and look for a dropped emerald bottle on the same row
	/// and new cell. A matching bottle is picked up: the creature becomes a backward-walking
	/// carrier, the bottle is destroyed and the method returns early.
	/// </summary>
	private void calculateCurrentCells()
	{
		// The front point is x - xcenteroffset when walking forward and x + xcenteroffset when
		// walking back; for example, x 20 with offset 1 gives 19 forward and 21 backward.
		var ccell = Global.getCellByVector3(new Vector3(
				gameObject.transform.position.x
				- ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset
				* ((!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) ? -1 : 1),
				gameObject.transform.position.y,
				gameObject.transform.position.z),
			false);
		// Without a cell change, cellBackward keeps its value and no bottle scan runs.
		if (ccell != ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward)
		{
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellBackward =
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
			// Iterates over the whole bottle table; a bottle is matched by its s_EmeraldParams row
			// and cell, not by its key.
			foreach (object o in Global._battleEmeraldBotles)
			{
				// Hashtable enumeration yields DictionaryEntry values boxed as object.
				DictionaryEntry entry = (DictionaryEntry)o;
				// Destroyed bottles compare equal to null under Unity's object equality, so they
				// are skipped even if their entry is still in the table.
				if ((entry.Value as GameObject) != null
					&& ((s_EmeraldParams)(entry.Value as GameObject).transform.Find("mesh")
							.GetComponent(typeof(s_EmeraldParams))).cell == ccell
					&& ((s_EmeraldParams)(entry.Value as GameObject).transform.Find("mesh")
							.GetComponent(typeof(s_EmeraldParams))).row ==
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).row)
				{
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = ccell;
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald = true;
					// The head emerald is mounted the same way as in makeEmeraldOnTopOfMob.
					_someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"), Vector3.zero,
						Quaternion.identity);
					_someEmerald.transform.parent = gameObject.transform;
					_someEmerald.transform.localPosition = new Vector3(0, 6, 0);
					//for fixing animation with emerald on head
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = ccell;
					// Only the bottle object is destroyed; its entry in _battleEmeraldBotles is
					// left as it is.
					Object.Destroy((UnityEngine.Object)
						Boo.Lang.Runtime.RuntimeServices.Coerce(entry.Value, typeof(UnityEngine.Object)));
					// Returning skips the final assignment, which would set the same cell anyway.
					return;
				}
			}
		}

		((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = ccell;
	}

	/// <summary>
	/// Runs every frame: a dead creature does nothing, a tutorial pause keeps it idle, otherwise it
	/// checks life, runs the throttled state machine and releases the attack cooldown.
	/// </summary>
	public virtual void Update()
	{
		// Local alias of this, used for the calls below.
		var self = this;
		// getToDeath sets isDead right away, so this also stops the death coroutine from being
		// started twice.
		if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead) return;
		// While the tutorial flag is set, the tween is stopped and the idle animation set again
		// every frame, and no death check or AI runs.
		if (Global._isTutorial_woodsoldier_stop)
		{
			iTween.Stop(gameObject);
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
		}
		else
		{
			// Checks life at most every 0.2 s.
			if (!(Time.time - deathCheckTime <= 0.2f))
			{
				// Damage from other creatures only lowers life_CUR, so this poll is where death
				// gets started.
				if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
					StartCoroutine_Auto(self.getToDeath());
				// Reset after each check, whether or not death started.
				deathCheckTime = Time.time;
			}

			// While not automatic or while dropping a hand, both the tick and the cooldown release
			// are skipped, so creatureCanAttack stays false until automatic mode resumes.
			if (!isAutomaticMode || isDroppingHand) return;
			// Ticks once the elapsed time exceeds the interval.
			if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
			{
				// Ticks run from Update only while automatic mode is on and no hand is being
				// dropped.
				self.aiStateMashine();
				lastAutomaticMashineTime = Time.time;
			}

			// Cooldown is speedAttack plus the attack clip length from the attack's start; for
			// example, 1 + 0.8 gives 1.8 s.
			if (!creatureCanAttack && !(Time.time - creatureCanAttackTime <=
										((s_NpcParams)GetComponent(typeof(s_NpcParams))).speedAttack +
										((s_CreatureAnimationController)GetComponent(
											typeof(s_CreatureAnimationController))).animationt["attack"].length))
			{
				// Re-enables attacking for the next in-range tick.
				creatureCanAttack = true;
				// Stamping the time here has no effect until the next attack restamps it.
				creatureCanAttackTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Hit reaction, ignored while frozen or asleep, already reacting or dropping a hand. It pauses
	/// AI and plays the hit animation. A crit waits the full hit clip minus 0.6 s; a normal hit
	/// waits 20 % of the clip and then cancels the animation. While slowed, the clip length and the
	/// 0.6 and 0.7 waits are all stretched by _icetower_percentslowage. For example, an unslowed
	/// 1.5 s clip waits 0.9 s on a crit and 0.3 s on a normal hit.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_command_gethitstrike(bool isCrit)
	{
		// This guard is what makes overlapping hits collapse into one reaction.
		if (!isFreezed && !isUnderStrike && !isDroppingHand)
		{
			// Set before any yield, so a hit arriving during the waits is ignored.
			isUnderStrike = true;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			// Pausing automatic mode keeps ticks from issuing steps during the reaction.
			this.s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
			// basic animation optimize
			iTween.Stop(gameObject);
			//animate with hit
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).setHitAnimation());
			//waitseconds animation delay
			var realanimlength =
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).animationt["hit"]
				.length;
			// addPercentOfNumber stretches the clip length while any tower slow is active.
			if (someFreezeStack.length > 0) realanimlength = Global.addPercentOfNumber(realanimlength,
				Global._icetower_percentslowage);
			// The 0.6 s offset is stretched by the same percentage, so the crit wait scales with
			// the slow.
			if (isCrit) yield return new WaitForSeconds(realanimlength - ((someFreezeStack.length <= 0) ? 0.6f
					: Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
			else
			{
				// Normal hits are cut short at 20 % of the clip.
				var realanimlength20 = realanimlength * 0.2f;
				yield return new WaitForSeconds(realanimlength20);
				//animate with none
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
					.setNoneAnimation();
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
					.animationt.Stop("hit");
			}

			// AI resumes before the 0.7 s wait, so ticks can run while isUnderStrike is still
			// true.
			this.s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy();
			// A freeze that began during the wait keeps isMoving false.
			if (!isFreezed) ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			// Post-hit window during which further hits are still ignored.
			yield return new WaitForSeconds((someFreezeStack.length <= 0) ? 0.7f
				: Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
			// Set again after the wait in case something cleared it in between, unless a freeze is
			// now active.
			if (!isFreezed) ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			// Clearing this last allows the next hit to be handled.
			isUnderStrike = false;
		}
	}

	/// <summary>
	/// Arm-loss reaction, skipped while frozen: it stops movement and AI, plays the destroy
	/// animation and waits the clip length minus 0.6 s (both stretched while slowed). It then
	/// resumes AI and keeps isDroppingHand set for another 0.7 s.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_command_dropoffhand()
	{
		// When frozen, the hand is not dropped at all and hasHand stays true.
		if (!isFreezed)
		{
			//stop move
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			// Set before any yield so Update stops ticking right away.
			isDroppingHand = true;
			this.s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
			// Not restored anywhere in this class.
			hasHand = false;
			// basic animation optimize
			iTween.Stop(gameObject);
			//animate with destroy
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
				.setDestroyAnimation(someFreezeStack.length));
			//waitseconds animation delay
			var realanimlength =
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
				.animationt["destroy"].length;
			// Same stretching as in the hit reaction.
			if (someFreezeStack.length > 0) realanimlength = Global.addPercentOfNumber(realanimlength,
				Global._icetower_percentslowage);

			// Leaves the last 0.6 s of the clip running while AI restarts.
			yield return new WaitForSeconds(realanimlength - ((someFreezeStack.length <= 0) ? 0.6f
					: Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
			// Automatic mode resumes here, but Update still skips ticks until isDroppingHand
			// clears.
			this.s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy();
			if (!isFreezed) ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			// Extra delay before ticks run again.
			yield return new WaitForSeconds((someFreezeStack.length <= 0) ? 0.7f
				: Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
			// Set again after the wait unless frozen, as in the hit reaction.
			if (!isFreezed) ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			// From here on Update runs ticks again.
			isDroppingHand = false;
		}
	}

	/// <summary>
	/// Death sequence. Flags are set first so Update and other coroutines stop acting, the head
	/// emerald is removed, and a carrier not in its last steps drops an emerald bottle at its cell.
	/// Then freeze visuals are reset, the death clip plays plus 1 s, the body is removed from
	/// _mobs, and 3 s later the object is handed to the delayed destroyer.
	/// </summary>
	private IEnumerator getToDeath()
	{
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
		// destroy emerald on head mob
		if (_someEmerald != null)
			DestroyImmediate(_someEmerald);
		// in normal case drop emerald on old position if he is not in last steps 
		if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald
			&& !RuntimeServices.ToBool(Global._emeraldsSteps[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()]))
		{
			//spawn in Global is requirely, becase on this emerald in the future will be busy with magick spells
			GameObject someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emeraldback"),
				new Vector3(41 - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward * 4, 0.4f,
					23 - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row * 4), Quaternion.identity);
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row =
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell =
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward + 0;
			// Two random four-digit parts form the name; the name is the key in both tables below,
			// and Hashtable.Add throws if that key is already present.
			someEmerald.name = "emerald_" + UnityEngine.Random.Range(1111, 9999) + "_" +
								UnityEngine.Random.Range(1111, 9999);
			// Registers the bottle's hover component under the same name.
			Global._battleEmeraldBotleHoverToons.Add(someEmerald.name,
				someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)));
			// Adds the bottle to the "newbattleemerald" destroy group through the message bus.
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",
				new Array(new object[] { "newbattleemerald", someEmerald }));
			// Adding it here makes it visible to calculateCurrentCells, so another creature on
			// this row and cell can pick it up.
			Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
			// Sends the bottle to the tutorial handler through the message bus.
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
		}

		//remove freezed animation speed on npc
		if (gameObject != null)
		{
			// Clears the freeze and restores normal animation speed so the death clip plays at
			// full speed.
			isFreezed = false;
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(
				1f);
		}

		// basic animation optimize
		iTween.Stop(gameObject);
		//animate with death
		((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
			.setDeathAnimation();
		//waitseconds animation delay
		yield return new WaitForSeconds(((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
										.animationt["death"].length + 1);
		//destroy bsp if it is
		var somebspGO = Global.TraverseHierarchy(transform, "bspdummy");
		// Removes the "bspdummy" child before the body fades.
		if (somebspGO != null) DestroyImmediate(somebspGO);
		//remove npc's hash from global mobs ref
		(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)
			.Remove(gameObject.name);
		//destruction process
		yield return new WaitForSeconds(3f); //for fading in process
		// Handed to Global with a delay of 5; the actual removal happens there.
		Global.AnimationDeathWaiterDestroyer(gameObject, 5);
		// The debug markers are not children of the creature, so they are removed separately.
		if (test_tile1 != null) DestroyImmediate(test_tile1);
		if (test_tile2 != null) DestroyImmediate(test_tile2);
	}

	/// <summary>
	/// Scans this row's _mobs table for another living, maddened creature at cell -1 or higher.
	/// When walking back it checks the own cell and cell - 1; when walking forward, the own cell
	/// and cell + 1. It returns the first match in Hashtable order, which is not defined, or null.
	/// </summary>
	public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
	{
		// Stays null unless a match returns earlier.
		GameObject result = null;
		// The row entry must exist in _mobs, and each value is a Hashtable holding the creature
		// under "go".
		var rowEnemies =
			Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable;
		// Each entry's value is a Hashtable with the creature under "go".
		foreach (DictionaryEntry kv in rowEnemies)
		{
			// ReferenceEquals tests only for a real null reference, not for Unity's destroyed
			// state.
			if (!ReferenceEquals((kv.Value as Hashtable)["go"], null))
			{
				// Reads the other creature's cell, death and madness flags.
				var ccellForward = ((s_NpcParams)((kv.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
				var ccellIsDead = ((s_NpcParams)((kv.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
				var ccellIsMadness = ((s_NpcParams)((kv.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
				// Compared by name to exclude the caller itself.
				var ccellGOName = ((kv.Value as Hashtable)["go"] as GameObject).name;
				// Backward case: the own cell or the one behind, which is ahead when walking back.
				if (ccellGOName != gameObject.name
					&& !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing
					&& !ccellIsDead
					&& ccellIsMadness
					&& (ccellForward == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward
						|| ccellForward == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward - 1)
					&& ccellForward >= -1)
				{
					// Coerced to GameObject before returning.
					return
						(UnityEngine.GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce((kv.Value as Hashtable)["go"],
							typeof(UnityEngine.GameObject));
				}
				else if (ccellGOName != gameObject.name
						&& ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing
						&& !ccellIsDead
						&& ccellIsMadness
						&& (ccellForward == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward
							|| ccellForward == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward + 1)
						&& ccellForward >= -1)
				{
					// Forward case: the own cell or cell + 1.
					return
						(UnityEngine.GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce((kv.Value as Hashtable)["go"],
							typeof(UnityEngine.GameObject));
				}
			}
		}

		// Reached only when no entry matched.
		return result;
	}

	/// <summary>
	/// Used by maddened creatures: finds another living creature in the row that is not mad, in the
	/// own cell or cell - 1 at cell -1 or higher, whatever the direction. Mad creatures walk
	/// backward, so cell - 1 is ahead of them.
	/// </summary>
	public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
	{
		// Stays null unless a match returns earlier.
		GameObject result = null;
		// The same row table as in the madness search.
		var rowEnemies =
			Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable;
		// Returns the first match in the table's order.
		foreach (DictionaryEntry kv in rowEnemies)
		{
			// Skips entries with no creature stored under "go".
			if (!ReferenceEquals((kv.Value as Hashtable)["go"], null))
			{
				// Reads the other creature's cell, death and madness flags.
				var ccellForward = ((s_NpcParams)((kv.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
				var ccellIsDead = ((s_NpcParams)((kv.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
				var ccellIsMadness = ((s_NpcParams)((kv.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
				// Compared by name to exclude the caller itself.
				var ccellGOName = ((kv.Value as Hashtable)["go"] as GameObject).name;
				// Unlike the madness search, this does not look at the caller's direction.
				if (ccellGOName != gameObject.name
					&& !ccellIsDead
					&& !ccellIsMadness
					&& (ccellForward == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward
						|| ccellForward == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward - 1)
					&& ccellForward >= -1)
				{
					// Coerced to GameObject before returning.
					return
						(UnityEngine.GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce((kv.Value as Hashtable)["go"],
							typeof(UnityEngine.GameObject));
				}
			}
		}

		// Reached only when no entry matched.
		return result;
	}

	/// <summary>
	/// Target priority: a mad creature attacks only creatures that are not mad. A normal one first
	/// attacks a mad creature in reach, then a living tower on its own cell, then one on the next
	/// cell in its direction.
	/// </summary>
	public virtual GameObject getOnDistanceEnemyForDamaging()
	{
		// Local alias of this, used for the tower key helper.
		var self = this;
		GameObject result;
		// Madness decides which of the two searches below is used.
		if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness)
		{
			//its madness so he attacks just not maddened mobs
			var target = getOnDistanceNotMadnessEnemyForDamaging();
			// Returns the search result as it is, null when nothing matched.
			result = !(target != null) ? null : target;
		}
		else
		{
			//target to madness
			var crazyMob = getOnDistanceMadnessEnemyForDamaging();
			// A mad creature in reach takes priority over towers.
			if (crazyMob != null)
			{
				result = crazyMob;
			}
			else
			{
				//its normal and he attack towers in front
				for (var k = 0; k <= 1; k++)
				{
					// k 0 gives the own cell and k 1 gives the next cell, so the nearer tower
					// wins.
					var towerId = self.getOnDistanceEnemyForDamagingSubSome(k);
					// Cells with no tower entry are skipped.
					if (!Global._towers.ContainsKey(towerId)) continue;
					// The tower's GameObject is stored under "go" in its entry.
					var enemyt = (GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce(
						(Global._towers[towerId] as Hashtable)["go"], typeof(UnityEngine.GameObject));
					// A tower flagged dead is passed over for the next cell.
					if (enemyt != null && !((s_CardParams)enemyt.GetComponent(typeof(s_CardParams))).isDead)
					{
						return enemyt;
					}
				}

				// No creature or tower found.
				result = null;
			}
		}

		return result;
	}

	/// <summary>
	/// Builds the tower key "row_cell", offset by dist in the walking direction; for example, row
	/// 2, cell 5 and dist 1 give "2_6" forward and "2_4" backward.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome(int dist)
	{
		return
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).row + "_" +
		(((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward
		 + (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing
			 ? dist
			 : -1 * dist));
	}

	/// <summary>
	/// Attack coroutine, skipped without a target or while frozen: it stops movement, plays the
	/// attack animation unless a hand is dropping, and waits the attack clip minus 0.2 s. It then
	/// rolls damage, applies the drummer bonus, then barrier absorption, and applies the result.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_command_makeDamageForCurrentTarget()
	{
		// Both conditions are checked again after the wait, because either can change during it.
		if (_aiCurrentTarget != null
			&& !isFreezed)
		{
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			// The idle-attack animation is set first, then the attack animation is started.
			if (!isDroppingHand)
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
					.setIdleAttackAnimation();
			// Runs the attack animation as a coroutine on the animation controller.
			if (!isDroppingHand)
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).
				setAttackAnimation());
			// Damage lands 0.2 s before the clip ends.
			yield return new WaitForSeconds(
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"]
				.length -
				0.2f);
			// Movement resumes unless a freeze began during the swing.
			if (!isFreezed)
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			// A target destroyed during the wait compares equal to null here, so no damage is
			// dealt.
			if (_aiCurrentTarget != null
				&& !isFreezed)
			{
				// Rolled between damage_MIN and damage_MAX, then floored to a whole number.
				var damage =
					(int)Mathf.FloorToInt((float)Random.Range(
						((s_NpcParams)GetComponent(typeof(s_NpcParams))).damage_MIN,
						((s_NpcParams)GetComponent(typeof(s_NpcParams))).damage_MAX));
				// The bonus is added before absorption, so the barrier works on the boosted value.
				damage = Global.addDamageBonusFromDrummer(damage);
				// Barrier absorption runs last, on the boosted value.
				damage = Global.absorbDamageForSpellMagicBarrier(damage);
				// Passes the final damage to the target.
				attackRealTarget(damage);
			}
		}
	}

	/// <summary>
	/// Subtracts damage from the target's life_CUR only. A target without s_CardParams is treated
	/// as a creature; a card with isPaling passes the damage to the card on its palingGO; any other
	/// card takes it itself. Each target handles its own death.
	/// </summary>
	private void attackRealTarget(int damage)
	{
		// The target can become null between the check in the caller and this call.
		if (_aiCurrentTarget != null)
		{
			// A missing card component marks the target as a creature rather than a tower.
			var cardtest = (s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams));
			//npc
			if (cardtest == null)
				((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR =
					((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
			else if (((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).isPaling)
				((s_CardParams)((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO
					.GetComponent(typeof(s_CardParams))).life_CUR =
					((s_CardParams)((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO
						.GetComponent(typeof(s_CardParams))).life_CUR - damage;
			else
				((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR =
					((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR - damage;
		}
	}

	/// <summary>
	/// Full freeze for spellhash["duration"], a string parsed with the invariant culture, so "1.5"
	/// gives 1.5 s. It stops animation, movement and AI. On recovery it restores the animation
	/// speed captured before and resumes only if the creature is not asleep, so a sleep started
	/// meanwhile keeps it stopped.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_SPELL_spellfreezing(Hashtable spellhash)
	{
		var selfTest = this;
		// Skipped for dead creatures.
		if (gameObject != null
			&& !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
		{
			// change current state
			isFreezed = true;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = true;
			//create staff
			GameObject hitEffect = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"),
				transform.position, Quaternion.identity);
			// Attaches the effect under the "HITPOINT" child and resets its local transform so it
			// sits on that point.
			hitEffect.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			hitEffect.transform.localPosition = Vector3.zero;
			hitEffect.transform.localEulerAngles = Vector3.zero;
			hitEffect.transform.localScale = new Vector3(1, 1, 1);
			//***********************motion
			var walksp = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
				.setSpeedForAnimations(0);
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			// Pausing AI stops new steps during the freeze.
			selfTest.s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
			//stopped npc
			// basic animation optimize
			iTween.Stop(gameObject);
			// The freeze lasts this long, then recovery runs.
			yield return new WaitForSeconds(
				float.Parse((string)spellhash["duration"], System.Globalization.CultureInfo.InvariantCulture));
			//**********************// recover state
			if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			if (gameObject != null)
			{
				// While asleep, isFreezed stays true so sleep recovery decides when to release it.
				if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept) selfTest.isFreezed = false;
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = false;
				((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
					.setSpeedForAnimations(walksp);
				// AI resumes only when no sleep is active.
				if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
					selfTest.s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy();
			}

			//*************** destroy fx
			if (hitEffect != null) Global.TurnOffEmittersHierarchy(hitEffect.transform);
			// Emitters are turned off first, then the effect is destroyed 10 s later so its
			// particles can fade.
			if (hitEffect != null) Global.WaiterDestroyer(hitEffect, 10); //for fading in process
		}
	}

	/// <summary>
	/// Sleep mirrors the freezing spell: it sets isFreezed and isSlept, switches to idle and stops
	/// AI for duration seconds. On waking it resumes only if no freeze spell is active.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_POPPY_sleep(float duration)
	{
		if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
		{
			// change current state
			isFreezed = true;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = true;
			//create staff
			GameObject hitEffect = (GameObject)Instantiate(Global.gass.Load("spells_spellsleeping"),
				transform.position, Quaternion.identity);
			// The sleep effect is placed on the "HITPOINT" child like the freeze effect.
			hitEffect.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			hitEffect.transform.localPosition = Vector3.zero;
			hitEffect.transform.localEulerAngles = Vector3.zero;
			hitEffect.transform.localScale = new Vector3(1, 1, 1);
			//***********************motion
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
				.setIdleAnimation();
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			// AI stays paused for the whole sleep.
			this.s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
			//stopped npc
			// basic animation optimize
			iTween.Stop(gameObject);
			// The wake-up checks below run after this wait.
			yield return new WaitForSeconds(duration);
			//**********************// recover state
			if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			if (gameObject != null)
			{
				// An active freeze keeps isFreezed set; its own recovery clears it.
				if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen) isFreezed = false;
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = false;
				// AI restarts only when no freeze remains.
				if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
					this.s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy();
			}

			//*************** destroy fx
			if (hitEffect != null) Global.TurnOffEmittersHierarchy(hitEffect.transform);
			// Emitters are turned off first, then the effect is destroyed 10 s later so its
			// particles can fade.
			if (hitEffect != null) Global.WaiterDestroyer(hitEffect, 10); //for fading in process
		}
	}

	/// <summary>
	/// Tower slow, skipped while frozen or asleep. Each call pushes onto someFreezeStack and
	/// switches animation and walk speed to their slowed values, and the normal values come back
	/// only when the last slow ends. For example, 3 s slows at t 0 and t 1 restore speed at t 4.
	/// Walk speed affects only tweens started after the change.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_TOWER_somefreeze(float duration)
	{
		if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && !isFreezed)
		{
			// change current state
			someFreezeStack.Push(true);
			//create staff
			GameObject hitEffect = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"),
				transform.position, Quaternion.identity);
			// The slow effect is placed on the "HITPOINT" child.
			hitEffect.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			hitEffect.transform.localPosition = Vector3.zero;
			hitEffect.transform.localEulerAngles = Vector3.zero;
			// Resets the effect's scale to 1 under its parent.
			hitEffect.transform.localScale = new Vector3(1, 1, 1);
			//***********************motion
			((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController)))
				.setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed =
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
			//waitseconds animation delay
			yield return new WaitForSeconds(duration);
			//recover state
			someFreezeStack.Pop();
			// Restores only when no other slow is still on the stack.
			if (gameObject != null && someFreezeStack.length <= 0)
			{
				// While a full freeze is active, animation speed is left at zero for that freeze
				// to restore.
				if (!isFreezed)
					((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).
						setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed =
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
			}

			//destroy fx
			if (hitEffect != null) Global.TurnOffEmittersHierarchy(hitEffect.transform);
			// Emitters are turned off first, then the effect is destroyed 10 s later so its
			// particles can fade.
			if (hitEffect != null) Global.WaiterDestroyer(hitEffect, 10); //for fading in process
		}
	}

	/// <summary>
	/// Madness, applied once per creature: it attaches an effect, turns the creature to walk
	/// backward and sets isMadness, which switches its targeting to creatures that are not mad.
	/// Nothing in this class clears isMadness.
	/// </summary>
	public virtual void s_AI_npc_WoodGeneral_SPELL_spellmadness(Hashtable spellhash)
	{
		if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead &&
			!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness)
		{
			//create staff
			GameObject hitEffect = (GameObject)Instantiate(Global.gass.Load("spells_spellmadness"),
				transform.position, Quaternion.identity);
			// The madness effect is placed on the "HITPOINT" child.
			hitEffect.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			hitEffect.transform.localPosition = new Vector3(0, 0, 0);
			hitEffect.transform.localEulerAngles = Vector3.zero;
			// Resets the effect's scale to 1 under its parent.
			hitEffect.transform.localScale = new Vector3(1, 1, 1);
			//***********************motion
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
			// The effect goes into the "newbattleeffects" destroy group rather than being
			// destroyed by this class.
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",
				new Array(new object[] { "newbattleeffects", hitEffect }));
			// Checked again before setting the flag.
			if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness = true;
		}
	}

	/// <summary>
	/// Removes the creature at once with no death animation and no emerald drop: it stops AI, marks
	/// it dead, removes it from the row's _mobs table and destroys it immediately.
	/// </summary>
	public virtual void s_AI_npc_WoodGeneral_command_beeaten()
	{
		// Stopped first so no tick runs against the removed object.
		this.s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
		(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)
			.Remove(gameObject.name);
		// DestroyImmediate removes it within this call, unlike the deferred Destroy used
		// elsewhere.
		if (gameObject != null)
			DestroyImmediate(gameObject);
	}
}
