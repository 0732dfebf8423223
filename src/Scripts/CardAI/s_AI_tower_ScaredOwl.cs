/*
 * Runs a tower that, while automatic mode is on, scans its own row for the nearest eligible mob up
 * to three cells ahead and scares it into a neighbouring row. Update drives everything. It calls
 * aiStateMashine on each interval, and it re-arms creatureCanAttack once an attack has finished
 * and speedAttack seconds have passed. Every 0.1 s it also starts getToDeath when life or fear
 * charges run out. An attack is a coroutine that moves the mob's entry between row tables in
 * Global._mobs, and resetSomeForTimingAttackBack spends one charge at its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class s_AI_tower_ScaredOwl : MonoBehaviour
{
	public bool creatureCanAttack;

	/// <summary>
	/// Time of the last attack end or re-arm; Update measures speedAttack from it.
	/// </summary>
	private float creatureCanAttackTime;

	/// <summary>
	/// Bounds for the random wait between target scans; both default to 0.5, so every wait is 0.5 s
	/// unless they are changed.
	/// </summary>
	public float automaticMashineIntervalMin;

	public float automaticMashineIntervalMax;

	/// <summary>
	/// Set only by the BeginBeAutomaticBoy and StopBeAutomaticBoy commands; while false Update
	/// returns at once, so the tower neither attacks nor runs its death check.
	/// </summary>
	private bool isAutomaticMode;

	private float lastAutomaticMashineTime;

	private float automaticMashineIntervalReal;

	private GameObject _aiCurrentTarget;

	private float deathCheckTime;

	/// <summary>
	/// False while an attack coroutine runs, so Update cannot re-arm creatureCanAttack in the
	/// middle of an attack.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal;

	/// <summary>
	/// Attacks left: each finished attack coroutine spends one, and at zero the death check kills
	/// the tower, so the default allows five attacks.
	/// </summary>
	public int chargesFear;

	public s_AI_tower_ScaredOwl()
	{
		creatureCanAttack = true;
		automaticMashineIntervalMin = 0.5f;
		automaticMashineIntervalMax = 0.5f;
		_isCurrentAttackForTargetFinal = true;
		chargesFear = 5;
	}

	public virtual void Start()
	{
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}

	public virtual void s_AI_tower_ScaredOwl_command_BeginBeAutomaticBoy()
	{
		// Draws the first interval and starts timing from now, so the first scan comes one
		// interval after the command.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void s_AI_tower_ScaredOwl_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	private void aiStateMashine()
	{
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		// isDead and isMadness come from the target's s_NpcParams; creatureCanAttack then stays
		// false until the coroutine ends and speedAttack has passed.
		if (_aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack && chargesFear > 0)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine_Auto(s_AI_tower_ScaredOwl_command_makeDamageForCurrentTarget());
		}
		// A new interval is drawn after every scan, whether or not an attack started.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void Update()
	{
		s_AI_tower_ScaredOwl self = this;
		// getToDeath sets isDead before its first yield, so from then on Update stops and the
		// death coroutine is started only once.
		if (!isAutomaticMode || ((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			return;
		}
		if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
		{
			self.aiStateMashine();
			lastAutomaticMashineTime = Time.time;
		}
		// Example: with speedAttack 1.0, an attack that ends at t=10 lets the tower attack again
		// on the first frame after t=11.
		if (!(Time.time - creatureCanAttackTime <= ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack) && _isCurrentAttackForTargetFinal)
		{
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}
		// The death check runs at most once per 0.1 s.
		if (!(Time.time - deathCheckTime <= 0.1f))
		{
			if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= 0 || chargesFear <= 0)
			{
				StartCoroutine_Auto(self.getToDeath());
			}
			deathCheckTime = Time.time;
		}
	}

	/// <summary>
	/// Marks the tower dead and drops its "row_cell" key from Global._towers without destroying the
	/// object; Update then returns early every frame.
	/// </summary>
	public virtual void s_AI_tower_ScaredOwl_command_GotMonkey()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString()));
	}

	/// <summary>
	/// Marks the tower dead, waits for the death animation length that setAnimation returns plus
	/// 0.2 s, then destroys the object and removes its "row_cell" key, for example "2_5" for row 2,
	/// cell 5.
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
	/// Returns the eligible mob in this tower's row with the largest cellForward, or null. Eligible
	/// means: not dead, scared, frozen, or labelled ozmonkey or pumpkin; a dwarf only if it is on
	/// the ground; and cellForward from cell-3 to cell-1 and at least -1. Example: a tower at cell
	/// 5 with mobs at cellForward 2, 4 and 5 finds 2 and 4 eligible and returns the one at 4.
	/// </summary>
	public virtual GameObject getOnDistanceEnemyForDamaging()
	{
		GameObject nearestEnemy = null;
		// Starts below the lowest accepted cellForward of -1, so the first eligible mob always
		// replaces it.
		int nearestCell = -2;
		object obj = Global._mobs[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
		if (!(obj is Hashtable))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
		}
		Hashtable hashtable = (Hashtable)obj;
		IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(hashtable);
		while (enumerator.MoveNext())
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
			// Entries whose "go" is null are skipped before any component is read.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((Hashtable)dictionaryEntry.Value)["go"], null))
			{
				continue;
			}
			int cellForward = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			int cellBackward = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellBackward;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isDead = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isScared = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isScared;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isFrozen = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isFrozen;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isMonkey = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isPumpkin = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "pumpkin";
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isDwarf = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "dwarf";
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isDwarfOnGround = false;
			if (isDwarf)
			{
				if (((s_AI_npc_Dwarf)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
				{
					isDwarfOnGround = true;
				}
			}
			if (!isDwarf || (isDwarf && isDwarfOnGround))
			{
				if (!isDead && !isScared && !isMonkey && !isPumpkin && !isFrozen && cellForward < ((s_CardParams)GetComponent(typeof(s_CardParams))).cell && cellForward >= ((s_CardParams)GetComponent(typeof(s_CardParams))).cell - 3 && cellForward > nearestCell && cellForward >= -1)
				{
					nearestCell = cellForward;
					object obj2 = ((Hashtable)dictionaryEntry.Value)["go"];
					if (!(obj2 is GameObject))
					{
						obj2 = RuntimeServices.Coerce(obj2, typeof(GameObject));
					}
					nearestEnemy = (GameObject)obj2;
					UnityScript.Lang.UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				}
			}
		}
		return nearestEnemy;
	}

	/// <summary>
	/// Plays the attack animation. After 0.3 s, if the target still exists, it marks the target
	/// scared and moves its "hash" and "go" entry from the old row table to a random new row,
	/// updating its row field. It then waits out the rest of the animation and spends a charge.
	/// With a null target it only spends the charge.
	/// </summary>
	public virtual IEnumerator s_AI_tower_ScaredOwl_command_makeDamageForCurrentTarget()
	{
		if (_aiCurrentTarget != null)
		{
			Global._playSound(gameObject, "sound_obj_traps_scaredowl_attack");
			float currentAttackTime = ((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
			yield return new WaitForSeconds(0.3f);
			// The target may have been destroyed during the 0.3 s wait.
			if (_aiCurrentTarget != null)
			{
				int oldRow = ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).row;
				int newRow = getRandomRow(_aiCurrentTarget);
				object obj = ((Hashtable)((Hashtable)Global._mobs[oldRow.ToString()])[_aiCurrentTarget.name])["hash"];
				if (!(obj is Hashtable))
				{
					obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
				}
				Hashtable someMobHash = (Hashtable)obj;
				object obj2 = ((Hashtable)((Hashtable)Global._mobs[oldRow.ToString()])[_aiCurrentTarget.name])["go"];
				if (!(obj2 is GameObject))
				{
					obj2 = RuntimeServices.Coerce(obj2, typeof(GameObject));
				}
				GameObject someMobGO = (GameObject)obj2;
				((s_NpcParams)someMobGO.GetComponent(typeof(s_NpcParams))).isScared = true;
				((s_NpcParams)someMobGO.GetComponent(typeof(s_NpcParams))).StartCoroutine_Auto(((s_NpcParams)someMobGO.GetComponent(typeof(s_NpcParams))).setNpsNotScared());
				// The entry is written into the new row before it is removed from the old one, so
				// the mob is never missing from both tables.
				if (!((Hashtable)Global._mobs[newRow.ToString()]).ContainsKey(_aiCurrentTarget.name))
				{
					((Hashtable)Global._mobs[newRow.ToString()]).Add(_aiCurrentTarget.name, new Hashtable());
				}
				((Hashtable)((Hashtable)Global._mobs[newRow.ToString()])[_aiCurrentTarget.name])["hash"] = someMobHash;
				((Hashtable)((Hashtable)Global._mobs[newRow.ToString()])[_aiCurrentTarget.name])["go"] = someMobGO;
				((Hashtable)Global._mobs[oldRow.ToString()]).Remove(_aiCurrentTarget.name);
				((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).row = newRow;
			}
			// Together with the 0.3 s above, this waits the full animation length that
			// setAnimation returned.
			yield return new WaitForSeconds(currentAttackTime - 0.3f);
			resetSomeForTimingAttackBack();
		}
		else
		{
			resetSomeForTimingAttackBack();
		}
	}

	private void resetSomeForTimingAttackBack()
	{
		chargesFear--;
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	/// <summary>
	/// Rows above 3 clamp to 3 and rows below 1 to 1. Rows 1 to 3 shift by one at random. A null
	/// target gives -1.
	/// </summary>
	private int getRandomRow(GameObject target)
	{
		int result;
		if (target != null)
		{
			int row = ((s_NpcParams)target.GetComponent(typeof(s_NpcParams))).row;
			if (row > 3)
			{
				result = 3;
			}
			else if (row < 1)
			{
				result = 1;
			}
			else if (row <= 3 && row >= 1)
			{
				// Integer Random.Range excludes 10, giving -10..9, and Mathf.Sign returns 1 for
				// zero, so -1 and +1 each come from ten values; for example, row 2 becomes 1 or 3.
				int shift = (int)Mathf.Sign(UnityEngine.Random.Range(-10, 10));
				result = row + shift;
			}
			else
			{
				result = row;
			}
		}
		else
		{
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// Spawns the barrier effect at the tower, adds it to the destroy controller's "newbattle"
	/// group and records it in the global barrier list.
	/// </summary>
	public virtual void s_AI_tower_ScaredOwl_SPELL_spellmagicalbarrier()
	{
		GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[2] { "newbattle", effect }));
		Global._commonSpellMagicbarrierEffs.Push(effect);
	}

	public virtual void s_AI_tower_ScaredOwl_SPELL_spellcalltoarms()
	{
		GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
		// Works like the barrier spell, but the effect is lifted 4.5 units above the tower.
		float raisedY = effect.transform.position.y + 4.5f;
		Vector3 position = effect.transform.position;
		position.y = raisedY;
		effect.transform.position = position;
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[2] { "newbattle", effect }));
		Global._commonSpellCalltoarmsEffs.Push(effect);
	}

	/// <summary>
	/// Unless the tower is already dead, sets life_CUR to -10, and on palingGO too when isPaling,
	/// so the next death check in Update finds life at or below zero.
	/// </summary>
	public virtual void s_AI_tower_ScaredOwl_command_BrakeBuilding()
	{
		if (!((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			if (((s_CardParams)GetComponent(typeof(s_CardParams))).isPaling)
			{
				((s_CardParams)((s_CardParams)GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
				((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
			else
			{
				((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
		}
	}

	public virtual void Main()
	{
	}
}
