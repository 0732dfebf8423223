/*
 * Drives a trap that, in automatic mode, scans its row for a creature on its own cell and sends
 * the game controller a sleep command for that target, spending one fear charge per attack. Update
 * runs three timers: the scan interval, the attack cooldown based on speedAttack, and a 0.1-second
 * death check. The attack coroutine and resetSomeForTimingAttackBack share the creatureCanAttack
 * and _isCurrentAttackForTargetFinal flags, so only one attack runs at a time. When life or
 * charges run out, the trap sinks, is destroyed and is removed from Global._traps.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class s_AI_tower_PoppyLawn : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Cleared when an attack starts, and set again by Update only after the attack has finished
	/// and speedAttack seconds have passed.
	/// </summary>
	public bool creatureCanAttack;

	private float creatureCanAttackTime;

	public float automaticMashineIntervalMin;

	public float automaticMashineIntervalMax;

	private bool isAutomaticMode;

	private float lastAutomaticMashineTime;

	/// <summary>
	/// Delay between target scans, redrawn after each scan; with both defaults at 0.5 it is 0.5
	/// seconds.
	/// </summary>
	private float automaticMashineIntervalReal;

	private UnityEngine.GameObject _aiCurrentTarget;

	private float deathCheckTime;

	/// <summary>
	/// False while the attack coroutine runs, which stops Update from re-arming creatureCanAttack
	/// in the middle of an attack.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal;

	/// <summary>
	/// Attack attempts left; each finished attempt takes one, and at zero the trap stops attacking
	/// and dies.
	/// </summary>
	public int chargesFear;

	public s_AI_tower_PoppyLawn()
	{
		creatureCanAttack = true;
		automaticMashineIntervalMin = 0.5f;
		automaticMashineIntervalMax = 0.5f;
		_isCurrentAttackForTargetFinal = true;
		chargesFear = 5;
	}

	public virtual void Start()
	{
		creatureCanAttackTime = UnityEngine.Time.time;
		deathCheckTime = UnityEngine.Time.time;
	}

	/// <summary>
	/// Update does nothing until this is called, so the trap stays idle until automatic mode is
	/// turned on.
	/// </summary>
	public virtual void s_AI_tower_PoppyLawn_command_BeginBeAutomaticBoy()
	{
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = UnityEngine.Time.time;
	}

	public virtual void s_AI_tower_PoppyLawn_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = UnityEngine.Time.time;
	}

	/// <summary>
	/// The target is refreshed on every scan, even during an attack, and the coroutine reads this
	/// same field, so its target can change or become null between its steps.
	/// </summary>
	private void aiStateMashine()
	{
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		if (_aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack && chargesFear > 0)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine(s_AI_tower_PoppyLawn_command_makeDamageForCurrentTarget());
		}
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = UnityEngine.Time.time;
	}

	public virtual void Update()
	{
		// Once isDead is set, every timer stops, so the death coroutine is started only once.
		if (isAutomaticMode && !((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			if (UnityEngine.Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal)
			{
				aiStateMashine();
				lastAutomaticMashineTime = UnityEngine.Time.time;
			}
			if (UnityEngine.Time.time - creatureCanAttackTime > ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack && _isCurrentAttackForTargetFinal)
			{
				creatureCanAttack = true;
				creatureCanAttackTime = UnityEngine.Time.time;
			}
			if (UnityEngine.Time.time - deathCheckTime > 0.1f)
			{
				// Example: after five attacks chargesFear is 0, so the trap dies even at full
				// life.
				if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= 0 || chargesFear <= 0)
				{
					StartCoroutine(getToDeath());
				}
				deathCheckTime = UnityEngine.Time.time;
			}
		}
	}

	/// <summary>
	/// The move to 10 units lower is set to take 3 seconds, but the object is destroyed after 0.8
	/// seconds, partway down.
	/// </summary>
	private IEnumerator getToDeath()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		UnityEngine.GameObject x = gameObject;
		Hashtable y = (Hashtable)new Boo.Lang.Hash();
		y.Add("x", gameObject.transform.position.x);
		y.Add("y", gameObject.transform.position.y - 10);
		y.Add("z", gameObject.transform.position.z);
		y.Add("time", 3);
		y.Add("delay", 0);
		y.Add("easetype", "linear");
		iTween.MoveTo(x, y);
		yield return new UnityEngine.WaitForSeconds(0.8f);
		UnityEngine.Object.Destroy(gameObject);
		// This still works after Destroy because Unity removes the object only at the end of the
		// frame, so s_CardParams can still supply the row_cell key.
		Global._traps.Remove(((s_CardParams)GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams)GetComponent(typeof(s_CardParams))).cell);
	}

	/// <summary>
	/// Returns the first mob in this row whose cellForward equals the trap's cell and that is not
	/// dead, asleep, frozen, a monkey, a pumpkin or a dwarf off the ground. Returns null if no mob
	/// matches.
	/// </summary>
	public virtual UnityEngine.GameObject getOnDistanceEnemyForDamaging()
	{
		UnityEngine.GameObject result = null;
		// -2 is below the lowest accepted cell of -1, so the first match always replaces it.
		int bestCell = -2;
		Hashtable mobsInRow = (Hashtable)Global._mobs[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
		foreach (DictionaryEntry entry in mobsInRow)
		{
			if (!RuntimeServices.EqualityOperator(((Hashtable)entry.Value)["go"], null))
			{
				int cellForward = ((s_NpcParams)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
				int cellBackward = ((s_NpcParams)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellBackward;
				bool isDead = ((s_NpcParams)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
				bool isScared = ((s_NpcParams)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isScared;
				bool isSlept = ((s_NpcParams)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isSlept;
				bool isMonkey = ((s_NpcParams)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
				bool isPumpkin = ((s_NpcParams)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "pumpkin";
				bool isFrozen = ((s_NpcParams)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isFrozen;
				bool isDwarf = ((s_NpcParams)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "dwarf";
				bool isDwarfOnGround = false;
				if (isDwarf && ((s_AI_npc_Dwarf)((UnityEngine.GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
				{
					isDwarfOnGround = true;
				}
				if ((!isDwarf || (isDwarf && isDwarfOnGround)) && !isDead && !isSlept && !isMonkey && !isPumpkin && !isFrozen && cellForward == ((s_CardParams)GetComponent(typeof(s_CardParams))).cell && cellForward > bestCell && cellForward >= -1)
				{
					bestCell = cellForward;
					result = (UnityEngine.GameObject)((Hashtable)entry.Value)["go"];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Plays the hit sound and attack animation, waits 0.3 s, then passes damage_MIN and the target
	/// to the controller's sleep command, and waits out the rest of the animation before the next
	/// attack is allowed.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_tower_PoppyLawn_command_makeDamageForCurrentTarget()
	{
		if (_aiCurrentTarget != null)
		{
			Global._playSound(gameObject, "sound_obj_traps_poppylawn_hit");
			float attackTime = ((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			if (_aiCurrentTarget != null)
			{
				Global._playSound(_aiCurrentTarget, "sound_obj_traps_poppylawn_hrap");
				Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_POPPY_sleeping", new UnityScript.Lang.Array(new object[2]
				{
					((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN,
					_aiCurrentTarget
				}));
			}
			// Example: a 1.0 s animation gives 0.3 s before the hit and 0.7 s after it.
			yield return new UnityEngine.WaitForSeconds(attackTime - 0.3f);
			resetSomeForTimingAttackBack();
		}
		else
		{
			// Even with no target, a charge is spent and the cooldown restarts.
			resetSomeForTimingAttackBack();
		}
	}

	private void resetSomeForTimingAttackBack()
	{
		chargesFear--;
		creatureCanAttackTime = UnityEngine.Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	/// <summary>
	/// Sets life_CUR to -10 so the next death check kills the trap, though that check runs only in
	/// automatic mode. With a paling attached, the paling object's life is set to -10 too.
	/// </summary>
	public virtual void s_AI_tower_PoppyLawn_command_BrakeBuilding()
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
