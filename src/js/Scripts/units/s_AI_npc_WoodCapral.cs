/*
 * Runs one enemy unit on a battle grid of rows and cells. Update polls a throttled decision
 * routine, aiStateMashine, which picks one action: attack an adjacent target, step one cell with
 * iTween, take the row's emerald, walk to a fixed point, or leave the field. Grid position and
 * combat stats live on the s_NpcParams component, fetched on every access. This class keeps the
 * timers and the flags (isAutomaticMode, isDroppingHand, isFreezed, someFreezeStack) that gate the
 * loop. Coroutines started from outside (hit, hand drop, freeze, sleep, slow) stop automatic mode,
 * wait on animation lengths, then restart it. Global tables keyed by the row string, and
 * Global._towers keyed by "row_cell", link this unit to the others.
 */
using System;
using System.Collections;
using System.Globalization;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityRuntimeServices = UnityScript.Lang.UnityRuntimeServices;
using UnityScript.Lang;

[Serializable]
public class s_AI_npc_WoodCapral : MonoBehaviour
{
	/// <summary>
	/// Public fields set here are only defaults; serialized values on the prefab or scene can
	/// override them after construction.
	/// </summary>
	public s_AI_npc_WoodCapral()
	{
		this.creatureCanAttack = true;
		// Min and max are equal, so Random.Range always returns 0.2 and decisions run about every
		// 0.2 s unless the inspector values differ.
		this.automaticMashineIntervalMin = (float)0.2;
		this.automaticMashineIntervalMax = (float)0.2;
		this.hasHand = true;
		// Holds one entry per active tower slow. A length above zero means "currently slowed", and
		// the hit and hand-drop coroutines stretch their waits in that case.
		this.someFreezeStack = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Measures the first attack cooldown and the first decision interval from spawn time rather
	/// than from zero.
	/// </summary>
	public virtual void Start()
	{
		this.creatureCanAttackTime = Time.time;
		this.lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Rolls a new interval and restamps lastAutomaticMashineTime, so the first decision after
	/// resuming comes one full interval later, not on the next frame.
	/// </summary>
	public virtual void s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy()
	{
		this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
		this.isAutomaticMode = true;
		this.lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// While isAutomaticMode is false, Update returns before both the decision call and the
	/// attack-cooldown reset.
	/// </summary>
	public virtual void s_AI_npc_WoodCapral_command_StopBeAutomaticBoy()
	{
		this.isAutomaticMode = false;
		this.lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Runs once per interval from Update. Only the first matching branch of the chain runs. Most
	/// movement branches also require isMoving, so a unit that is stopped by a hit, freeze or sleep
	/// gets no new tween.
	/// </summary>
	private void aiStateMashine()
	{
		s_AI_npc_WoodCapral self_ = this;
		// Must run first, because every branch below reads the cellForward it refreshes, and it
		// may also flip the unit backward after picking up a dropped emerald.
		self_.calculateCurrentCells();
		// Each call destroys the previous marker objects before creating new ones, so at most one
		// pair from Global.testDrawTileUnderNpc exists per unit.
		if (this.test_tile1 != null) UnityEngine.Object.DestroyImmediate(this.test_tile1);
		if (this.test_tile2 != null) UnityEngine.Object.DestroyImmediate(this.test_tile2);
		this.test_tile1 = (UnityEngine.GameObject)Global.testDrawTileUnderNpc(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward);
		this.test_tile2 = (UnityEngine.GameObject)Global.testDrawTileUnderNpc(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward);
		// Reassigned on every decision, so the attack coroutine later damages whatever this holds
		// at that moment, which can be null or a different object than when the swing began.
		this._aiCurrentTarget = (UnityEngine.GameObject)this.getOnDistanceEnemyForDamaging();
		if (this._aiCurrentTarget != null)
		{
			// Distance is measured from a point shifted along x by xcenteroffset: minus when going
			// forward, plus when going backward, matching calculateCurrentCells. Example: at x=10
			// going forward with offset 1, the check uses x=9. When the target is out of
			// distanceAttack in the current direction, the unit approaches it.
			if (!(UnityEngine.Vector3.Distance(this._aiCurrentTarget.transform.position, new UnityEngine.Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing || !(UnityEngine.Vector3.Distance(this._aiCurrentTarget.transform.position, new UnityEngine.Vector3(this.gameObject.transform.position.x + ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
			{
				// Approaching retargets the tween at the target's current position on every
				// decision tick, so the unit follows a moving target.
				if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) self_.makeStepToAttackingTarget();
			}
			else if (this.creatureCanAttack && !this.isDroppingHand && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				// In range, an attack starts only if the cooldown has ended, no hand drop is
				// running and the unit is moving. Clearing creatureCanAttack and stamping the time
				// starts the cooldown that Update ends.
				iTween.Stop(this.gameObject);
				this.creatureCanAttack = false;
				this.creatureCanAttackTime = Time.time;
				((MonoBehaviour)this).StartCoroutine_Auto(this.s_AI_npc_WoodCapral_command_makeDamageForCurrentTarget());
			}
			else
			{
				// In range but unable to attack, the unit stops in place instead of walking on
				// through the target.
				iTween.Stop(this.gameObject);
			}
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > -4 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// A maddened unit walking backward with cellForward above -4 retreats. Because this
			// test comes before the emerald branch, a maddened unit never picks up the row's
			// emerald.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) self_.makeStepBackward();
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= 8 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// A forward unit steps one cell at a time until cellForward passes 8. Example: at cell
			// 8 it still steps to 9, and at 9 the later branches apply.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) self_.makeStepForward();
		}
		else if (RuntimeServices.ToBool(Global._battleEmeralds.ContainsKey(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString())) && RuntimeServices.ToBool(((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["exists"]) && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > 8)
		{
			// Reached when cellForward is above 8 and the row's _battleEmeralds entry has "exists"
			// true. The direction is not tested here, so a non-maddened backward unit past 8 can
			// also take the emerald.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) self_.makeEmeraldOnTopOfMob();
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// A forward unit past 8 with no emerald to take walks toward the fixed point instead
			// of stepping by cells.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) self_.makeStepForwardToEmeraldCastle();
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > -4 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// A backward unit steps one cell back per decision while cellForward stays above -4.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) self_.makeStepBackward();
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= -4 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// At or below -4 going backward, the unit leaves the field: it releases the row's
			// "onthefield" flag if carrying, is marked dead and is removed from Global._mobs.
			// Object.Destroy takes effect only at the end of the frame, so the GetComponent calls
			// that follow still work.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald) ((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = (bool)false;
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			iTween.Stop(this.gameObject);
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
			UnityEngine.Object.Destroy(this.gameObject);
			((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
		}
		// Runs after the chain on every tick. A backward carrier clears "onthefield" once
		// cellForward reaches -1, before it actually leaves at -4.
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= -1 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald) ((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = (bool)false;
		// Rerolls the interval for the next tick; with equal bounds it stays the same.
		this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
	}

	/// <summary>
	/// Takes the row's emerald. It sets "exists" to false so later decisions skip this branch,
	/// destroys the emerald object stored under "go", turns the unit backward, attaches a carried
	/// copy and starts the first step back at once.
	/// </summary>
	private void makeEmeraldOnTopOfMob()
	{
		s_AI_npc_WoodCapral self_ = this;
		((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["exists"] = (bool)false;
		object emeraldObject = ((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["go"];
		// Hashtable values are typed object, so the value is coerced to UnityEngine.Object before
		// Destroy.
		if (!(emeraldObject is UnityEngine.Object)) emeraldObject = RuntimeServices.Coerce(emeraldObject, typeof(UnityEngine.Object));
		UnityEngine.Object.Destroy((UnityEngine.Object)emeraldObject);
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;
		// The carried emerald is a child placed 6 units above the unit's origin, so it follows
		// every tween without separate updates.
		this._someEmerald = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
		this._someEmerald.transform.parent = this.gameObject.transform;
		this._someEmerald.transform.localPosition = new UnityEngine.Vector3(0, 6, 0);
		self_.makeStepBackward();
	}

	/// <summary>
	/// Moves in one linear tween straight to the target's position. Time is distance / walkSpeed,
	/// e.g. 6 units at walkSpeed 2 gives 3 s. LookAt uses the unit's own y, so it turns without
	/// tilting.
	/// </summary>
	private void makeStepToAttackingTarget()
	{
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
		// Stopping first keeps two MoveTo tweens from fighting over the transform.
		iTween.Stop(this.gameObject);
		UnityEngine.Vector3 attackTargetPos = this._aiCurrentTarget.transform.position;
		float distanceForMove = UnityEngine.Vector3.Distance(attackTargetPos, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new UnityEngine.Vector3(attackTargetPos.x, this.gameObject.transform.position.y, attackTargetPos.z));
		// A walkSpeed of 0 gives an infinite time in float math rather than an exception.
		iTween.MoveTo(this.gameObject, iTween.Hash("x", attackTargetPos.x, "y", attackTargetPos.y, "z", attackTargetPos.z, "time", distanceForMove * (float)1 / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * (float)1), "delay", 0, "easetype", "linear"));
		if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead) ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
	}

	/// <summary>
	/// Holds two outcomes. If the row's emerald is "onthefield", the unit consumes it: it stamps
	/// _letNotLooseBattleTime, clears the flag and asks the global bus to explode that row's
	/// emerald. Otherwise it tweens to the fixed point and may trigger the lost-battle message.
	/// </summary>
	private void makeStepForwardToEmeraldCastle()
	{
		if (RuntimeServices.ToBool(((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"]))
		{
			// This stamp starts a 4 s grace window, checked below, during which no unit on any row
			// triggers the lost-battle message.
			Global._letNotLooseBattleTime = Time.time;
			((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = (bool)false;
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row);
		}
		else
		{
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			iTween.Stop(this.gameObject);
			// Fixed world target used for every row; only y is zero, so the unit moves on the
			// ground plane.
			UnityEngine.Vector3 pointOFemeraldCastle = new UnityEngine.Vector3((float)-0.9429848, (float)0, (float)15.65416);
			float distanceForMove = UnityEngine.Vector3.Distance(pointOFemeraldCastle, this.gameObject.transform.position);
			this.gameObject.transform.LookAt(new UnityEngine.Vector3(pointOFemeraldCastle.x, this.gameObject.transform.position.y, pointOFemeraldCastle.z));
			iTween.MoveTo(this.gameObject, iTween.Hash("x", pointOFemeraldCastle.x, "y", pointOFemeraldCastle.y, "z", pointOFemeraldCastle.z, "time", distanceForMove * (float)1 / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * (float)1), "delay", 0, "easetype", "linear"));
			if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead) ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
			// Checked on every decision tick of this branch, not on arrival. Example: an emerald
			// consumed at t=100 blocks the message at t=103 but not at t=105, unless the fade-down
			// flag is already set.
			if (!Global._isFadeDownCounterForLooseBattleGame && !(Time.time - Global._letNotLooseBattleTime <= 4)) Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
		}
	}

	/// <summary>
	/// Steps to the tile at cellForward + 1 on the same row, or to its current tile when isScared.
	/// Example: row 2, cell 5 tweens to tile (2, 6). Tween time again scales with distance over
	/// walkSpeed.
	/// </summary>
	private void makeStepForward()
	{
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(this.gameObject);
		int moveRow = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
		int moveCellFORWARD = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
		int addStep;
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared) addStep = 0; else addStep = 1;
		UnityEngine.Vector3 moveForwardPoint = Global.getVector3OfTileByRowCol(moveRow, moveCellFORWARD + addStep, false, false);
		float distanceForMove = UnityEngine.Vector3.Distance(moveForwardPoint, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new UnityEngine.Vector3(moveForwardPoint.x, this.gameObject.transform.position.y, moveForwardPoint.z));
		iTween.MoveTo(this.gameObject, iTween.Hash("x", moveForwardPoint.x, "y", moveForwardPoint.y, "z", moveForwardPoint.z, "time", distanceForMove * (float)1 / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * (float)1), "delay", 0, "easetype", "linear"));
		if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead) ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
	}

	/// <summary>
	/// Mirror of makeStepForward toward cellForward - 1. Example: row 2, cell 5 tweens to tile (2,
	/// 4); a scared unit tweens back onto its own tile.
	/// </summary>
	private void makeStepBackward()
	{
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(this.gameObject);
		int moveRow = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
		int moveCellFORWARD = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
		int addStep;
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared) addStep = 0; else addStep = 1;
		UnityEngine.Vector3 moveBackwardPoint = Global.getVector3OfTileByRowCol(moveRow, moveCellFORWARD - addStep, false, false);
		float distanceForMove = UnityEngine.Vector3.Distance(moveBackwardPoint, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new UnityEngine.Vector3(moveBackwardPoint.x, this.gameObject.transform.position.y, moveBackwardPoint.z));
		iTween.MoveTo(this.gameObject, iTween.Hash("x", moveBackwardPoint.x, "y", moveBackwardPoint.y, "z", moveBackwardPoint.z, "time", distanceForMove * (float)1 / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * (float)1), "delay", 0, "easetype", "linear"));
		if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead) ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
	}

	/// <summary>
	/// Finds the cell under an x point offset against the travel direction. Example: forward with
	/// offset 1 at x=10 samples x=9; backward samples x=11. When the cell changes, the old cell
	/// moves to cellBackward and dropped emeralds are checked. The first dropped emerald in the
	/// same row and new cell is picked up.
	/// </summary>
	private void calculateCurrentCells()
	{
		int GotCellInfoDirection;
		// A direction of 1 or -1 flips the sign of xcenteroffset, keeping the sampling point
		// consistent with the range test in aiStateMashine.
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing) GotCellInfoDirection = 1; else GotCellInfoDirection = -1;
		int furthestRightCell = Global.getCellByVector3(new UnityEngine.Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset * GotCellInfoDirection, this.gameObject.transform.position.y, this.gameObject.transform.position.z), false);
		if (furthestRightCell != ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward)
		{
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
			// The scan runs only when the cell has changed, so a unit standing still on a dropped
			// emerald does not pick it up again.
			IEnumerator battleEmeraldBotleIterator = UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
			while (battleEmeraldBotleIterator.MoveNext())
			{
				DictionaryEntry battleEmeraldBotleKeyValuePair = (DictionaryEntry)battleEmeraldBotleIterator.Current;
				// Entries whose value is null are skipped. Row and cell are read from
				// s_EmeraldParams on the dropped object's "mesh" child, which getToDeath sets when
				// it spawns one.
				if (!RuntimeServices.EqualityOperator(battleEmeraldBotleKeyValuePair.Value, null) && ((s_EmeraldParams)(battleEmeraldBotleKeyValuePair.Value as UnityEngine.GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == furthestRightCell && ((s_EmeraldParams)(battleEmeraldBotleKeyValuePair.Value as UnityEngine.GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row)
				{
					((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = furthestRightCell;
					((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
					((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;
					// Same carried-emerald setup as makeEmeraldOnTopOfMob: a "common_emerald"
					// child 6 units above the unit.
					this._someEmerald = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
					this._someEmerald.transform.parent = this.gameObject.transform;
					this._someEmerald.transform.localPosition = new UnityEngine.Vector3(0, 6, 0);
					((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = furthestRightCell;
					object emeraldBotleObject = battleEmeraldBotleKeyValuePair.Value;
					if (!(emeraldBotleObject is UnityEngine.Object)) emeraldBotleObject = RuntimeServices.Coerce(emeraldBotleObject, typeof(UnityEngine.Object));
					// Destroys the dropped object, but its key stays in
					// Global._battleEmeraldBotles.
					UnityEngine.Object.Destroy((UnityEngine.Object)emeraldBotleObject);
					UnityRuntimeServices.Update(battleEmeraldBotleIterator, battleEmeraldBotleKeyValuePair);
					// Returning here skips the final assignment below; cellForward is already set
					// inside the branch.
					return;
				}
			}
		}
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = furthestRightCell;
	}

	/// <summary>
	/// Runs each frame: first the dead check, then the tutorial stop, a death poll every 0.2 s, the
	/// throttled decision call and the attack-cooldown reset. Nothing past the tutorial check runs
	/// while that flag is set.
	/// </summary>
	public virtual void Update()
	{
		s_AI_npc_WoodCapral self_ = this;
		// getToDeath sets isDead before its first yield, and Unity runs a coroutine up to that
		// yield inside StartCoroutine. So this return stops it from being started twice.
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead) return;
		// While the global tutorial flag is set, every frame cancels movement and forces idle;
		// death checks and decisions are suspended too.
		if (Global._isTutorial_woodsoldier_stop)
		{
			iTween.Stop(this.gameObject);
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
		}
		else
		{
			// deathCheckTime starts at 0, so the first poll happens once game time passes 0.2 s.
			// After that it runs at most every 0.2 s.
			if (!(Time.time - this.deathCheckTime <= (float)0.2))
			{
				if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).life_CUR <= 0) ((MonoBehaviour)this).StartCoroutine_Auto(self_.getToDeath());
				this.deathCheckTime = Time.time;
			}
			// During a hand drop, the attack cooldown is not cleared either, so creatureCanAttack
			// stays false until automatic mode resumes.
			if (!this.isAutomaticMode || this.isDroppingHand) return;
			if (!(Time.time - this.lastAutomaticMashineTime <= this.automaticMashineIntervalReal))
			{
				self_.aiStateMashine();
				this.lastAutomaticMashineTime = Time.time;
			}
			// The cooldown is speedAttack plus the attack clip length, counted from the attack
			// start. Example: speedAttack 1 and a 0.8 s clip allow one attack per 1.8 s at most.
			if (!this.creatureCanAttack && !(Time.time - this.creatureCanAttackTime <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length))
			{
				this.creatureCanAttack = true;
				this.creatureCanAttackTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Ignored while frozen or asleep (isFreezed), already under a hit, or dropping a hand, so hit
	/// reactions never stack. A crit waits the "hit" clip minus 0.6 s; a normal hit waits the full
	/// "hitshort" clip. Both waits pass through Global.addPercentOfNumber while a tower slow is
	/// active.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_npc_WoodCapral_command_gethitstrike(bool isCrit)
	{
		if (!this.isFreezed && !this.isUnderStrike && !this.isDroppingHand)
		{
			this.isUnderStrike = true;
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
			iTween.Stop(this.gameObject);
			if (isCrit)
			{
				((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setHitAnimation());
				float capralHitAnimLen = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["hit"].length;
				if (this.someFreezeStack.length > 0) capralHitAnimLen = Global.addPercentOfNumber(capralHitAnimLen, Global._icetower_percentslowage);
				// Example without slow: a 1.5 s hit clip waits 0.9 s, so automatic mode resumes
				// 0.6 s before the clip ends.
				yield return new UnityEngine.WaitForSeconds(capralHitAnimLen - (this.someFreezeStack.length <= 0 ? (float)0.6 : Global.addPercentOfNumber((float)0.6, Global._icetower_percentslowage)));
			}
			else
			{
				((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setHitShortAnimation());
				float capralHitshortAnimLen = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["hitshort"].length;
				if (this.someFreezeStack.length > 0) capralHitshortAnimLen = Global.addPercentOfNumber(capralHitshortAnimLen, Global._icetower_percentslowage);
				yield return new UnityEngine.WaitForSeconds(capralHitshortAnimLen);
			}
			// Decisions resume here, but isUnderStrike stays true for a further 0.7 s (scaled
			// under slow), during which new hits are ignored.
			this.s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy();
			// isMoving is restored only if no freeze or sleep began during the wait. It is set
			// again after the second wait for the same reason.
			if (!this.isFreezed) ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			yield return new UnityEngine.WaitForSeconds(this.someFreezeStack.length <= 0 ? (float)0.7 : Global.addPercentOfNumber((float)0.7, Global._icetower_percentslowage));
			if (!this.isFreezed) ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			this.isUnderStrike = false;
		}
	}

	/// <summary>
	/// Skipped while isFreezed. It stops decisions, permanently clears hasHand and plays the
	/// destroy clip, passing it the slow-stack size. While isDroppingHand is true, Update makes no
	/// decisions, hits are ignored and attacks do not start. The timing is the same as a crit hit:
	/// clip minus 0.6 s, then 0.7 s more.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_npc_WoodCapral_command_dropoffhand()
	{
		if (!this.isFreezed)
		{
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.isDroppingHand = true;
			this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
			this.hasHand = false;
			iTween.Stop(this.gameObject);
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setDestroyAnimation(this.someFreezeStack.length));
			float capralDestroyAnimLen = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["destroy"].length;
			if (this.someFreezeStack.length > 0) capralDestroyAnimLen = Global.addPercentOfNumber(capralDestroyAnimLen, Global._icetower_percentslowage);
			// Example without slow: a 2 s destroy clip resumes automatic mode after 1.4 s, and
			// isDroppingHand clears 0.7 s later.
			yield return (UnityEngine.WaitForSeconds)new UnityEngine.WaitForSeconds(capralDestroyAnimLen - (this.someFreezeStack.length <= 0 ? (float)0.6 : Global.addPercentOfNumber((float)0.6, Global._icetower_percentslowage)));
			this.s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy();
			if (!this.isFreezed) ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			yield return (UnityEngine.WaitForSeconds)new UnityEngine.WaitForSeconds(this.someFreezeStack.length <= 0 ? (float)0.7 : Global.addPercentOfNumber((float)0.7, Global._icetower_percentslowage));
			if (!this.isFreezed) ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			this.isDroppingHand = false;
		}
	}

	/// <summary>
	/// Order matters: isDead is set first, which blocks Update, aiStateMashine and other units'
	/// target searches. The carried emerald is then removed. A carrier drops a pickup unless
	/// Global._emeraldsSteps for the row is true. The unit stays in Global._mobs until its death
	/// clip has played.
	/// </summary>
	private System.Collections.IEnumerator getToDeath()
	{
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
		if (this._someEmerald != null) UnityEngine.Object.DestroyImmediate(this._someEmerald);
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald && !RuntimeServices.ToBool(Global._emeraldsSteps[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]))
		{
			// Drop position comes from the grid: x = 41 - cell*4, z = 23 - row*4. Example: row 2,
			// cell 5 gives (21, 0.4, 15).
			UnityEngine.GameObject someEmerald = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emeraldback"), new UnityEngine.Vector3((float)(41 - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward * 4), (float)0.4, (float)(23 - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row * 4)), UnityEngine.Quaternion.identity);
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
			// The name uses two random numbers in 1111–9998. Both Hashtable.Add calls below throw
			// if that name is already a key.
			someEmerald.name = "emerald_" + UnityEngine.Random.Range(1111, 9999).ToString() + "_" + UnityEngine.Random.Range(1111, 9999).ToString();
			Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, (s_EmeraldHoverToon)((UnityEngine.Component)someEmerald.transform.Find("mesh")).gameObject.GetComponent(typeof(s_EmeraldHoverToon)));
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {"newbattleemerald", someEmerald}));
			// Adding the drop here makes it visible to calculateCurrentCells, so another unit
			// entering that row and cell can pick it up.
			Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
		}
		// Clearing isFreezed and resetting animation speed to 1 lets the death clip play at normal
		// speed even if the unit died frozen.
		if (this.gameObject != null)
		{
			this.isFreezed = false;
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations((float)1);
		}
		iTween.Stop(this.gameObject);
		((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setDeathAnimation();
		// Waits the death clip plus 1 s before removing the "bspdummy" child and taking the unit
		// out of the row's _mobs table.
		yield return (UnityEngine.WaitForSeconds)new UnityEngine.WaitForSeconds(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["death"].length + 1);
		UnityEngine.GameObject somebspGO = (UnityEngine.GameObject)Global.TraverseHierarchy(this.transform, "bspdummy");
		if (somebspGO != null) UnityEngine.Object.DestroyImmediate(somebspGO);
		((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
		yield return (UnityEngine.WaitForSeconds)new UnityEngine.WaitForSeconds(3);
		// The test marker objects are removed only after the final 3 s wait.
		Global.AnimationDeathWaiterDestroyer(this.gameObject, 5);
		if (this.test_tile1 != null) UnityEngine.Object.DestroyImmediate(this.test_tile1);
		if (this.test_tile2 != null) UnityEngine.Object.DestroyImmediate(this.test_tile2);
	}

	/// <summary>
	/// Scans only this unit's row in Global._mobs and returns the first living, maddened other mob
	/// in reach. Reach is its own cell or the next cell in its travel direction, and never below
	/// cell -1. Example: forward at cell 4 matches 4 or 5; backward at cell 4 matches 4 or 3.
	/// Hashtable order is unspecified, so with several matches any one may be returned.
	/// </summary>
	public virtual UnityEngine.GameObject getOnDistanceMadnessEnemyForDamaging()
	{
		UnityEngine.GameObject tileHero = null;
		object mobsOfRow = Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()];
		if (!(mobsOfRow is Hashtable)) mobsOfRow = RuntimeServices.Coerce(mobsOfRow, typeof(Hashtable));
		Hashtable tmO = (Hashtable)mobsOfRow;
		IEnumerator mobIterator = UnityRuntimeServices.GetEnumerator(tmO);
		while (mobIterator.MoveNext())
		{
			DictionaryEntry mobKeyValuePair = (DictionaryEntry)mobIterator.Current;
			if (!RuntimeServices.EqualityOperator(((Hashtable)mobKeyValuePair.Value)["go"], null))
			{
				int curCELLforward = ((s_NpcParams)(((Hashtable)mobKeyValuePair.Value)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
				UnityRuntimeServices.Update(mobIterator, mobKeyValuePair);
				bool curISdead = ((s_NpcParams)(((Hashtable)mobKeyValuePair.Value)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).isDead;
				UnityRuntimeServices.Update(mobIterator, mobKeyValuePair);
				bool curISmadness = ((s_NpcParams)(((Hashtable)mobKeyValuePair.Value)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
				UnityRuntimeServices.Update(mobIterator, mobKeyValuePair);
				string curNAME = (((Hashtable)mobKeyValuePair.Value)["go"] as UnityEngine.GameObject).name;
				UnityRuntimeServices.Update(mobIterator, mobKeyValuePair);
				// Excludes itself by GameObject name, so this relies on unit names being unique
				// within the row.
				if (curNAME != this.gameObject.name)
				{
					if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
					{
						if (!curISdead)
						{
							if (curISmadness) if (curCELLforward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || curCELLforward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - 1) if (curCELLforward >= -1)
							{
								object foundMob = ((Hashtable)mobKeyValuePair.Value)["go"];
								if (!(foundMob is UnityEngine.GameObject)) foundMob = RuntimeServices.Coerce(foundMob, typeof(UnityEngine.GameObject));
								return (UnityEngine.GameObject)foundMob;
							}
						}
					}
					else if (!curISdead)
					{
						if (curISmadness) if (curCELLforward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || curCELLforward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + 1) if (curCELLforward >= -1)
						{
							object foundMob = ((Hashtable)mobKeyValuePair.Value)["go"];
							if (!(foundMob is UnityEngine.GameObject)) foundMob = RuntimeServices.Coerce(foundMob, typeof(UnityEngine.GameObject));
							return (UnityEngine.GameObject)foundMob;
						}
					}
				}
			}
		}
		return tileHero;
	}

	/// <summary>
	/// Finds the first living, non-maddened other mob at this unit's cell or one cell lower,
	/// whatever its direction. Example: cell 4 matches 4 or 3, and never a cell below -1.
	/// </summary>
	public virtual UnityEngine.GameObject getOnDistanceNotMadnessEnemyForDamaging()
	{
		UnityEngine.GameObject tileHero = null;
		object mobsOfRow = Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()];
		if (!(mobsOfRow is Hashtable)) mobsOfRow = RuntimeServices.Coerce(mobsOfRow, typeof(Hashtable));
		Hashtable tmO = (Hashtable)mobsOfRow;
		IEnumerator mobIterator = UnityRuntimeServices.GetEnumerator(tmO);
		while (mobIterator.MoveNext())
		{
			DictionaryEntry mobKeyValuePair = (DictionaryEntry)mobIterator.Current;
			if (!RuntimeServices.EqualityOperator(((Hashtable)mobKeyValuePair.Value)["go"], null))
			{
				int curCELLforward = ((s_NpcParams)(((Hashtable)mobKeyValuePair.Value)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
				UnityRuntimeServices.Update(mobIterator, mobKeyValuePair);
				bool curISdead = ((s_NpcParams)(((Hashtable)mobKeyValuePair.Value)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).isDead;
				UnityRuntimeServices.Update(mobIterator, mobKeyValuePair);
				bool curISmadness = ((s_NpcParams)(((Hashtable)mobKeyValuePair.Value)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
				UnityRuntimeServices.Update(mobIterator, mobKeyValuePair);
				string curNAME = (((Hashtable)mobKeyValuePair.Value)["go"] as UnityEngine.GameObject).name;
				UnityRuntimeServices.Update(mobIterator, mobKeyValuePair);
				if (curNAME != this.gameObject.name && !curISdead && !curISmadness) if (curCELLforward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || curCELLforward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - 1) if (curCELLforward >= -1)
				{
					object foundMob = ((Hashtable)mobKeyValuePair.Value)["go"];
					if (!(foundMob is UnityEngine.GameObject)) foundMob = RuntimeServices.Coerce(foundMob, typeof(UnityEngine.GameObject));
					return (UnityEngine.GameObject)foundMob;
				}
			}
		}
		return tileHero;
	}

	/// <summary>
	/// A maddened unit attacks only normal mobs. A normal unit first looks for maddened mobs, then
	/// towers at its cell and the next cell in its direction. Example: row 2, cell 5 forward checks
	/// "2_5" then "2_6"; backward checks "2_5" then "2_4". A tower is skipped if its object is gone
	/// or its s_CardParams is dead.
	/// </summary>
	public virtual UnityEngine.GameObject getOnDistanceEnemyForDamaging()
	{
		s_AI_npc_WoodCapral self_ = this;
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness)
		{
			UnityEngine.GameObject tileHeroMN = this.getOnDistanceNotMadnessEnemyForDamaging();
			return tileHeroMN != null ? tileHeroMN : null;
		}
		else
		{
			UnityEngine.GameObject tileHero = (UnityEngine.GameObject)this.getOnDistanceMadnessEnemyForDamaging();
			if (tileHero != null) return tileHero;
			for (int checkStep = 0; checkStep <= 1; checkStep++)
			{
				string checkTowerNAME = self_.getOnDistanceEnemyForDamagingSubSome(checkStep);
				if (Global._towers.ContainsKey(checkTowerNAME))
				{
					object towerObject = ((Hashtable)Global._towers[checkTowerNAME])["go"];
					if (!(towerObject is UnityEngine.GameObject)) towerObject = RuntimeServices.Coerce(towerObject, typeof(UnityEngine.GameObject));
					UnityEngine.GameObject curT = (UnityEngine.GameObject)towerObject;
					if (curT != null && !((s_CardParams)curT.GetComponent(typeof(s_CardParams))).isDead) return curT;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Builds the Global._towers key "row_cell", with dist added to the cell when going forward and
	/// subtracted when going backward.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome(int dist)
	{
		return ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString() + "_" + (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing ? dist : -1 * dist)).ToString();
	}

	/// <summary>
	/// Stops movement, plays the attack clip and waits its length minus 0.2 s before dealing
	/// damage. Damage is dealt only if a target still exists and the unit is not frozen or asleep
	/// at that point.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_npc_WoodCapral_command_makeDamageForCurrentTarget()
	{
		if (this._aiCurrentTarget != null && !this.isFreezed)
		{
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			if (!this.isDroppingHand) ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAttackAnimation();
			if (!this.isDroppingHand) ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setAttackAnimation());
			yield return (UnityEngine.WaitForSeconds)new UnityEngine.WaitForSeconds(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length - (float)0.2);
			if (!this.isFreezed) ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			if (this._aiCurrentTarget != null && !this.isFreezed)
			{
				// Damage is the roll between damage_MIN and damage_MAX, floored. The drummer bonus
				// is applied before the magic-barrier absorption.
				int damage = UnityEngine.Mathf.FloorToInt((float)UnityEngine.Random.Range(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).damage_MIN, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).damage_MAX));
				damage = Global.addDamageBonusFromDrummer(damage);
				damage = Global.absorbDamageForSpellMagicBarrier(damage);
				this.attackRealTarget(damage);
			}
		}
	}

	/// <summary>
	/// A target without s_CardParams is treated as a mob and loses s_NpcParams.life_CUR. A card
	/// with isPaling passes the damage to the card on palingGO. Any other card takes it itself.
	/// </summary>
	private void attackRealTarget(int damage)
	{
		if (this._aiCurrentTarget != null) if ((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null) ((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage; else if (((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).isPaling) ((s_CardParams)((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR - damage; else ((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR - damage;
	}

	/// <summary>
	/// Freezes the unit for spellhash["duration"], parsed as a string with invariant culture: "2.5"
	/// waits 2.5 s, and non-numeric text throws FormatException. It stops animation, movement and
	/// decisions. Afterwards it resumes only if no sleep is also active (isSlept); isFrozen clears
	/// either way.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_npc_WoodCapral_SPELL_spellfreezing(System.Collections.Hashtable spellhash)
	{
		if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
		{
			this.isFreezed = true;
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen = true;
			UnityEngine.GameObject someFreezeFX = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, UnityEngine.Quaternion.identity);
			someFreezeFX.transform.parent = ((UnityEngine.GameObject)Global.TraverseHierarchy(this.transform, "HITPOINT")).transform;
			someFreezeFX.transform.localPosition = UnityEngine.Vector3.zero;
			someFreezeFX.transform.localEulerAngles = UnityEngine.Vector3.zero;
			someFreezeFX.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
			// The speed restored afterwards is s_NpcParams.walkAnimationSpeed read at this moment,
			// not the animation's previous speed, so a tower slow's animation speed is replaced.
			float walkAnimSpeedBACKUP = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations((float)0);
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
			iTween.Stop(this.gameObject);
			object freezeDuration = spellhash["duration"];
			if (!(freezeDuration is string)) freezeDuration = RuntimeServices.Coerce(freezeDuration, typeof(string));
			yield return new UnityEngine.WaitForSeconds(float.Parse((string)freezeDuration, CultureInfo.InvariantCulture));
			if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept) ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			if (this.gameObject != null)
			{
				if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept) this.isFreezed = false;
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen = false;
				((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(walkAnimSpeedBACKUP);
				if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept) this.s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy();
			}
			// The effect is not destroyed at once: its emitters are turned off and it is handed to
			// Global.WaiterDestroyer with 10.
			if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
		}
	}

	/// <summary>
	/// Mirror of the freeze spell using isSlept. It plays idle instead of zeroing animation speed,
	/// waits the given duration and resumes only if no freeze (isFrozen) is still active.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_npc_WoodCapral_POPPY_sleep(float duration)
	{
		if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
		{
			this.isFreezed = true;
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept = true;
			UnityEngine.GameObject someFreezeFX = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellsleeping"), this.transform.position, UnityEngine.Quaternion.identity);
			someFreezeFX.transform.parent = ((UnityEngine.GameObject)Global.TraverseHierarchy(this.transform, "HITPOINT")).transform;
			someFreezeFX.transform.localPosition = UnityEngine.Vector3.zero;
			someFreezeFX.transform.localEulerAngles = UnityEngine.Vector3.zero;
			someFreezeFX.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
			iTween.Stop(this.gameObject);
			yield return new UnityEngine.WaitForSeconds(duration);
			if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen) ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			if (this.gameObject != null)
			{
				if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen) this.isFreezed = false;
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept = false;
				if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen) this.s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy();
			}
			if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
		}
	}

	/// <summary>
	/// Tower slow, skipped entirely while isFreezed. Each call pushes one entry, so overlapping
	/// slows stack, and speeds are restored only when the last entry pops. Example: slows of 3 s at
	/// t=0 and t=1 keep the unit slow until t=4. The lower walkSpeed affects only tweens started
	/// later.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_npc_WoodCapral_TOWER_somefreeze(float duration)
	{
		if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead && !this.isFreezed)
		{
			this.someFreezeStack.Push(true);
			UnityEngine.GameObject someFreezeFX = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, UnityEngine.Quaternion.identity);
			someFreezeFX.transform.parent = ((UnityEngine.GameObject)Global.TraverseHierarchy(this.transform, "HITPOINT")).transform;
			someFreezeFX.transform.localPosition = UnityEngine.Vector3.zero;
			someFreezeFX.transform.localEulerAngles = UnityEngine.Vector3.zero;
			someFreezeFX.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
			yield return new UnityEngine.WaitForSeconds(duration);
			this.someFreezeStack.Pop();
			if (this.gameObject != null && this.someFreezeStack.length <= 0)
			{
				// Animation speed is left alone while the unit is frozen or asleep, so ending a
				// slow does not restart a frozen animation; walkSpeed is restored regardless.
				if (!this.isFreezed)
					((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
			}
			if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
		}
	}

	/// <summary>
	/// Applied once, since it is skipped if already maddened. It turns the unit backward, registers
	/// the effect in the "newbattleeffects" destroy group and sets isMadness. That flag swaps which
	/// mobs it targets and enables the maddened retreat branch.
	/// </summary>
	public virtual void s_AI_npc_WoodCapral_SPELL_spellmadness(System.Collections.Hashtable spellhash)
	{
		if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness)
		{
			UnityEngine.GameObject someMadnessFX = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmadness"), this.transform.position, UnityEngine.Quaternion.identity);
			someMadnessFX.transform.parent = ((UnityEngine.GameObject)Global.TraverseHierarchy(this.transform, "HITPOINT")).transform;
			someMadnessFX.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
			someMadnessFX.transform.localEulerAngles = UnityEngine.Vector3.zero;
			someMadnessFX.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {"newbattleeffects", someMadnessFX}));
			if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead) ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness = true;
		}
	}

	/// <summary>
	/// Removes the unit at once, with no death clip or emerald drop. The _mobs entry is removed
	/// before DestroyImmediate because the key is read from the GameObject's name.
	/// </summary>
	public virtual void s_AI_npc_WoodCapral_command_beeaten()
	{
		this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
		((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
		if (this.gameObject != null) UnityEngine.Object.DestroyImmediate(this.gameObject);
	}

	/// <summary>
	/// Attack cooldown flag: cleared when an attack starts and set again in Update once the
	/// cooldown has passed.
	/// </summary>
	public bool creatureCanAttack;

	private float creatureCanAttackTime;

	public float automaticMashineIntervalMin;

	public float automaticMashineIntervalMax;

	private bool isAutomaticMode;

	private float lastAutomaticMashineTime;

	/// <summary>
	/// Current decision interval, rolled between the min and max on each resume and after each
	/// decision.
	/// </summary>
	private float automaticMashineIntervalReal;

	/// <summary>
	/// Written only by aiStateMashine; read by the attack coroutine and attackRealTarget.
	/// </summary>
	private UnityEngine.GameObject _aiCurrentTarget;

	private float deathCheckTime;

	public bool hasHand;

	/// <summary>
	/// While true, Update skips decisions, hits are ignored and no new attack starts.
	/// </summary>
	public bool isDroppingHand;

	/// <summary>
	/// Set by the freeze spell and by sleep; it blocks hit reactions, hand drops, attack damage and
	/// new tower slows.
	/// </summary>
	public bool isFreezed;

	/// <summary>
	/// Guards against overlapping hit reactions; it clears 0.7 s (scaled) after automatic mode
	/// resumes.
	/// </summary>
	public bool isUnderStrike;

	public UnityScript.Lang.Array someFreezeStack;

	/// <summary>
	/// The carried emerald child; getToDeath destroys it before deciding whether to drop a pickup.
	/// </summary>
	public UnityEngine.GameObject _someEmerald;

	private UnityEngine.GameObject test_tile1;

	private UnityEngine.GameObject test_tile2;
}
