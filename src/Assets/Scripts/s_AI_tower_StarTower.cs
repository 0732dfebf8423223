/*
 * Runs a tower's automatic attack loop. Once the begin command is called, Update polls on a timer
 * and picks the first living mob that is not a monkey and whose row and forward cell fall in a
 * fixed pattern of grid cells around the tower. It then fires five stars at that mob in fixed
 * directions. An attack cooldown taken from s_CardParams.speedAttack limits how often a poll may
 * fire, and every 0.1 s the tower's life is checked to start its death sequence. Death, the monkey
 * command and the break command all work through s_CardParams.isDead or life_CUR, and removal from
 * Global._towers uses the tower's "row_cell" key.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class s_AI_tower_StarTower : MonoBehaviour
{
	/// <summary>
	/// Cleared when an attack starts and set again by Update once speedAttack seconds have passed
	/// since creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack;

	private float creatureCanAttackTime;

	public float automaticMashineIntervalMin;

	public float automaticMashineIntervalMax;

	private bool isAutomaticMode;

	private float lastAutomaticMashineTime;

	private float automaticMashineIntervalReal;

	private GameObject _aiCurrentTarget;

	private float deathCheckTime;

	/// <summary>
	/// False only between the start of an attack and the end of makeDamageForCurrentTarget; Update
	/// re-arms creatureCanAttack only while this is true.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal;

	/// <summary>
	/// Keys are "row_cell" strings mapped to true, filled by fillTargetCells and read by
	/// isAffectedAreaForShot.
	/// </summary>
	private Hashtable _targetCells;

	private float fireBallSpeed;

	private float explosion_fireDistance;

	public s_AI_tower_StarTower()
	{
		creatureCanAttack = true;
		automaticMashineIntervalMin = 0.5f;
		// With min equal to max, Random.Range returns 0.5, so the poll interval is fixed at 0.5 s.
		automaticMashineIntervalMax = 0.5f;
		_isCurrentAttackForTargetFinal = true;
		_targetCells = new Hashtable();
		fireBallSpeed = 80f;
		explosion_fireDistance = 0.5f;
	}

	public virtual void Start()
	{
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}

	/// <summary>
	/// Builds a 25-cell attack pattern from the tower's row and cell. It holds nine cells ahead in
	/// the same row (cell+1 to cell+9) and four cells along each diagonal. For row 2, cell 3,
	/// offset 1 adds "2_4", "1_2", "3_2", "1_4" and "3_4". No key repeats, so Hashtable.Add does
	/// not throw, and Clear lets the build run again.
	/// </summary>
	private void fillTargetCells()
	{
		_targetCells.Clear();
		for (int offset = 1; offset <= 9; offset++)
		{
			int row = ((s_CardParams)GetComponent(typeof(s_CardParams))).row;
			int cell = ((s_CardParams)GetComponent(typeof(s_CardParams))).cell;
			_targetCells.Add(RuntimeServices.op_Addition(RuntimeServices.op_Addition(row.ToString(), "_"), (cell + offset).ToString()), true);
			if (offset <= 4)
			{
				_targetCells.Add(RuntimeServices.op_Addition(RuntimeServices.op_Addition((row - offset).ToString(), "_"), (cell - offset).ToString()), true);
				_targetCells.Add(RuntimeServices.op_Addition(RuntimeServices.op_Addition((row + offset).ToString(), "_"), (cell - offset).ToString()), true);
				_targetCells.Add(RuntimeServices.op_Addition(RuntimeServices.op_Addition((row - offset).ToString(), "_"), (cell + offset).ToString()), true);
				_targetCells.Add(RuntimeServices.op_Addition(RuntimeServices.op_Addition((row + offset).ToString(), "_"), (cell + offset).ToString()), true);
			}
		}
	}

	/// <summary>
	/// Uses the same "r_c" key format as fillTargetCells, so the two must change together.
	/// </summary>
	private bool isAffectedAreaForShot(int r, int c)
	{
		return (_targetCells.ContainsKey(RuntimeServices.op_Addition(RuntimeServices.op_Addition(r.ToString(), "_"), c.ToString())) ? true : false);
	}

	/// <summary>
	/// The pattern is built from the row and cell at this moment; a later change to them is not
	/// seen until this runs again.
	/// </summary>
	public virtual void s_AI_tower_StarTower_command_BeginBeAutomaticBoy()
	{
		fillTargetCells();
		// Sets the first wait before Update's first poll.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Only stops polling; the target pattern and cooldown state are kept for the next begin.
	/// </summary>
	public virtual void s_AI_tower_StarTower_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Picks a target on each poll and attacks only if the cooldown allows and the target is
	/// neither dead nor in madness. The next interval is redrawn whether or not it fired.
	/// </summary>
	private void aiStateMashine()
	{
		object onDistanceEnemyForDamaging = getOnDistanceEnemyForDamaging();
		if (!(onDistanceEnemyForDamaging is GameObject))
		{
			onDistanceEnemyForDamaging = RuntimeServices.Coerce(onDistanceEnemyForDamaging, typeof(GameObject));
		}
		_aiCurrentTarget = (GameObject)onDistanceEnemyForDamaging;
		if (_aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
		{
			creatureCanAttack = false;
			// Marked unfinished before the call; makeDamageForCurrentTarget marks it finished
			// again and restarts the cooldown clock.
			_isCurrentAttackForTargetFinal = false;
			s_AI_tower_StarTower_command_makeDamageForCurrentTarget();
		}
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void Update()
	{
		if (!isAutomaticMode)
		{
			return;
		}
		// A dead tower does nothing more, which also stops the death check below from starting
		// getToDeath a second time.
		if (((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			return;
		}
		// With the default 0.5 s interval, a poll fires on the first frame more than 0.5 s after
		// the last one.
		if (!((Time.time - lastAutomaticMashineTime) <= automaticMashineIntervalReal))
		{
			aiStateMashine();
			lastAutomaticMashineTime = Time.time;
		}
		// Example: with speedAttack 2, an attack at 10.0 s makes the tower able to attack again on
		// the first frame after 12.0 s.
		if (!((Time.time - creatureCanAttackTime) <= ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack) && _isCurrentAttackForTargetFinal)
		{
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}
		// getToDeath sets isDead at once, so from the next frame Update returns early and the
		// coroutine starts only once.
		if (!((Time.time - deathCheckTime) <= 0.1f))
		{
			if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= 0)
			{
				StartCoroutine_Auto(getToDeath());
			}
			deathCheckTime = Time.time;
		}
	}

	/// <summary>
	/// Takes the tower out of play with no death animation and no Destroy: isDead stops Update, and
	/// the "row_cell" key is removed from Global._towers.
	/// </summary>
	public virtual void s_AI_tower_StarTower_command_GotMonkey()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString()));
	}

	/// <summary>
	/// Waits for the death clip length returned by setAnimation plus 0.2 s. Destroy takes effect at
	/// the end of the frame, so the components read for the key on the next line can still be
	/// reached.
	/// </summary>
	private IEnumerator getToDeath()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		yield return new WaitForSeconds(((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Destroy(gameObject);
		Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString()));
	}

	/// <summary>
	/// Scans rows "0" to "4" of Global._mobs, each a Hashtable whose values hold the mob under
	/// "go". Returns the first mob, in Hashtable order, that has a GameObject, is not a dwarf off
	/// the ground, is not dead or "ozmonkey", and whose row and cellForward are in the target
	/// pattern. Returns null if no mob qualifies.
	/// </summary>
	[DuckTyped]
	public virtual object getOnDistanceEnemyForDamaging()
	{
		for (int i = 0; i <= 4; i++)
		{
			object rowMobs = Global._mobs[i.ToString()];
			if (!(rowMobs is Hashtable))
			{
				rowMobs = RuntimeServices.Coerce(rowMobs, typeof(Hashtable));
			}
			Hashtable mobs = (Hashtable)rowMobs;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(mobs);
			while (enumerator.MoveNext())
			{
				DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
				if (!(((Hashtable)dictionaryEntry.Value)[(object)"go"] as GameObject != null))
				{
					continue;
				}
				int cellForward = (int)((s_NpcParams)(((Hashtable)dictionaryEntry.Value)[(object)"go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				int row = (int)((s_NpcParams)(((Hashtable)dictionaryEntry.Value)[(object)"go"] as GameObject).GetComponent(typeof(s_NpcParams))).row;
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				bool isDead = (bool)((s_NpcParams)(((Hashtable)dictionaryEntry.Value)[(object)"go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				bool isMonkey = (((s_NpcParams)(((Hashtable)dictionaryEntry.Value)[(object)"go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "ozmonkey" ? true : false);
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				bool isDwarf = (((s_NpcParams)(((Hashtable)dictionaryEntry.Value)[(object)"go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "dwarf" ? true : false);
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				bool isDwarfOnTheGround = false;
				if (isDwarf && ((s_AI_npc_Dwarf)(((Hashtable)dictionaryEntry.Value)[(object)"go"] as GameObject).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
				{
					isDwarfOnTheGround = true;
				}
				// The same as "dwarf and not on the ground": such dwarves are skipped, while
				// grounded dwarves are treated like any other mob.
				if (isDwarf && !(isDwarf && isDwarfOnTheGround))
				{
					continue;
				}
				if (!isDead && !isMonkey)
				{
					if (isAffectedAreaForShot(row, cellForward))
					{
						return ((Hashtable)dictionaryEntry.Value)[(object)"go"];
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Plays the attack sound and launches one star for each direction index from 1 to 5. Every
	/// branch restarts the cooldown clock and marks the attack finished, so Update can set
	/// creatureCanAttack again after speedAttack seconds.
	/// </summary>
	public virtual void s_AI_tower_StarTower_command_makeDamageForCurrentTarget()
	{
		if (_aiCurrentTarget != null)
		{
			Global._playSound(gameObject, "sound_obj_towers_startower_attack");
			if (_aiCurrentTarget != null)
			{
				for (int i = 1; i <= 5; i++)
				{
					createStarForDamage(i);
				}
				creatureCanAttackTime = Time.time;
				_isCurrentAttackForTargetFinal = true;
			}
			else
			{
				creatureCanAttackTime = Time.time;
				_isCurrentAttackForTargetFinal = true;
			}
		}
		else
		{
			creatureCanAttackTime = Time.time;
			_isCurrentAttackForTargetFinal = true;
		}
	}

	/// <summary>
	/// Spawns the star 4 units above the tower and registers it in the "newbattleeffects" destroy
	/// group. It copies the tower's damage range and crit chances, then starts the flight coroutine
	/// on the star's own component, so the coroutine runs on the star.
	/// </summary>
	private void createStarForDamage(int ff)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spell_startower_star"), new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + 4f, this.gameObject.transform.position.z), Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", (object)new UnityScript.Lang.Array(new object[2] { "newbattleeffects", gameObject }));
		((s_AI_tower_StarTower_Star)gameObject.GetComponent(typeof(s_AI_tower_StarTower_Star))).damage_MIN = ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN;
		((s_AI_tower_StarTower_Star)gameObject.GetComponent(typeof(s_AI_tower_StarTower_Star))).damage_MAX = ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MAX;
		((s_AI_tower_StarTower_Star)gameObject.GetComponent(typeof(s_AI_tower_StarTower_Star)))._chanceForCritToHealthNpc = ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc;
		((s_AI_tower_StarTower_Star)gameObject.GetComponent(typeof(s_AI_tower_StarTower_Star)))._chanceForCritToIllNpc = ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc;
		((s_AI_tower_StarTower_Star)gameObject.GetComponent(typeof(s_AI_tower_StarTower_Star))).StartCoroutine_Auto(((s_AI_tower_StarTower_Star)gameObject.GetComponent(typeof(s_AI_tower_StarTower_Star))).startFlyForDamage(ff));
	}

	public virtual void s_AI_tower_StarTower_SPELL_spellmagicalbarrier()
	{
		// Registered in the "newbattle" group and also pushed onto a shared list held in Global.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), base.transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", (object)new UnityScript.Lang.Array(new object[2] { "newbattle", gameObject }));
		Global._commonSpellMagicbarrierEffs.Push((object)gameObject);
	}

	public virtual void s_AI_tower_StarTower_SPELL_spellcalltoarms()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellcalltoarms"), base.transform.position, Quaternion.identity);
		// Raised 4.5 units above the tower; stars read this spell's effect through
		// Global.increaseDamageForSpellCallToArms.
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 4.5f, gameObject.transform.position.z);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", (object)new UnityScript.Lang.Array(new object[2] { "newbattle", gameObject }));
		Global._commonSpellCalltoarmsEffs.Push((object)gameObject);
	}

	/// <summary>
	/// Sets life to -10, and for a paling also its linked palingGO's life, so the 0.1 s check in
	/// Update starts getToDeath. That check runs only while automatic mode is on.
	/// </summary>
	public virtual void s_AI_tower_StarTower_command_BrakeBuilding()
	{
		if (((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			return;
		}
		if (((s_CardParams)GetComponent(typeof(s_CardParams))).isPaling)
		{
			((s_CardParams)((s_CardParams)GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
		}
		((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR = -10;
	}

	public virtual void Main()
	{
	}
}
