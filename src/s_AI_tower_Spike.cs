/*
 * Runs a spike trap that, while in automatic mode, scans the mobs in its own row for one standing
 * on its cell, strikes it through a timed coroutine, and sinks itself once its life runs out.
 * Update drives three timers from Time.time: the scan interval, an attack cooldown set by
 * speedAttack, and a 0.1-second life check. aiStateMashine and the damage coroutine share
 * creatureCanAttack and _isCurrentAttackForTargetFinal. A scan clears both flags when it starts a
 * strike, resetSomeForTimingAttackBack sets the second flag back when the animation ends, and the
 * cooldown then re-arms the first.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class s_AI_tower_Spike : MonoBehaviour
{
	/// <summary>
	/// Gate for starting a new strike; it starts true so the first target found can be hit at once.
	/// </summary>
	public bool creatureCanAttack;

	private float creatureCanAttackTime;

	/// <summary>
	/// Lower and upper bounds for the random scan interval; with both at 0.5 the interval is a
	/// fixed 0.5 seconds.
	/// </summary>
	public float automaticMashineIntervalMin;

	public float automaticMashineIntervalMax;

	private bool isAutomaticMode;

	private float lastAutomaticMashineTime;

	private float automaticMashineIntervalReal;

	private GameObject _aiCurrentTarget;

	private float deathCheckTime;

	/// <summary>
	/// True while no strike is in progress; the cooldown in Update re-arms creatureCanAttack only
	/// while this holds.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal;

	private GameObject someFX_spellmagicbarrier;

	private GameObject someFX_spellcalltoarms;

	public s_AI_tower_Spike()
	{
		creatureCanAttack = true;
		automaticMashineIntervalMin = 0.5f;
		automaticMashineIntervalMax = 0.5f;
		_isCurrentAttackForTargetFinal = true;
	}

	public virtual void Start()
	{
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}

	/// <summary>
	/// Timing restarts from now, so the first scan comes one full interval after this call.
	/// </summary>
	public virtual void s_AI_tower_Spike_command_BeginBeAutomaticBoy()
	{
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void s_AI_tower_Spike_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Both flags are cleared before the coroutine starts, so later scans cannot start a second
	/// strike until the cooldown re-arms. The interval is drawn again after every scan, whether or
	/// not a strike began.
	/// </summary>
	private void aiStateMashine()
	{
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		if (_aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine_Auto(s_AI_tower_Spike_command_makeDamageForCurrentTarget());
		}
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void Update()
	{
		if (isAutomaticMode && !((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			// With an interval of 0.5, a frame arriving 0.51 seconds after the last scan triggers
			// the next one.
			if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
			{
				aiStateMashine();
				lastAutomaticMashineTime = Time.time;
			}
			// Because the cooldown clock is restarted when a strike ends, the next strike comes at
			// least speedAttack seconds after the previous animation finishes.
			if (!(Time.time - creatureCanAttackTime <= ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack) && _isCurrentAttackForTargetFinal)
			{
				creatureCanAttack = true;
				creatureCanAttackTime = Time.time;
			}
			// getToDeath sets isDead before its first yield, so this block stops on the next frame
			// and the death coroutine starts only once.
			if (!(Time.time - deathCheckTime <= 0.1f))
			{
				if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= 0)
				{
					StartCoroutine_Auto(getToDeath());
				}
				deathCheckTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Marks the card dead and slides it 10 units down over 2 seconds with linear easing. After 0.8
	/// seconds it destroys the object and removes its "row_cell" key from Global._traps.
	/// </summary>
	private IEnumerator getToDeath()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		GameObject x = gameObject;
		Hashtable hashtable = new Hash();
		hashtable.Add("x", gameObject.transform.position.x);
		hashtable.Add("y", gameObject.transform.position.y - 10);
		hashtable.Add("z", gameObject.transform.position.z);
		hashtable.Add("time", 2);
		hashtable.Add("delay", 0);
		hashtable.Add("easetype", "linear");
		iTween.MoveTo(x, hashtable);
		yield return new WaitForSeconds(0.8f);
		Destroy(gameObject);
		Global._traps.Remove(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString());
	}

	/// <summary>
	/// Walks the Global._mobs table for this trap's row and keeps a mob whose cellForward equals
	/// the trap's cell. Every match shares that cell, so once num equals it, later matches fail the
	/// greater-than test and the first match in enumeration order is returned. It returns null when
	/// nothing matches.
	/// </summary>
	public virtual GameObject getOnDistanceEnemyForDamaging()
	{
		GameObject result = null;
		// Starting at -2 lets a mob whose cellForward is -1 still qualify.
		int num = -2;
		Hashtable hashtable = (Hashtable)Global._mobs[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(hashtable);
		while (enumerator.MoveNext())
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
			if (RuntimeServices.EqualityOperator(((Hashtable)dictionaryEntry.Value)["go"], null))
			{
				continue;
			}
			int cellForward = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
			bool isDead = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
			bool isScared = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isScared;
			bool isOzMonkey = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
			bool isDwarf = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "dwarf";
			bool isDwarfOnTheGround = false;
			if (isDwarf && ((s_AI_npc_Dwarf)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
			{
				isDwarfOnTheGround = true;
			}
			// A dwarf counts only while it is on the ground; dead mobs and "ozmonkey" never count.
			if ((!isDwarf || (isDwarf && isDwarfOnTheGround)) && !isDead && !isOzMonkey && cellForward == ((s_CardParams)GetComponent(typeof(s_CardParams))).cell && cellForward > num && cellForward >= -1)
			{
				num = cellForward;
				object obj4 = ((Hashtable)dictionaryEntry.Value)["go"];
				if (!(obj4 is GameObject))
				{
					obj4 = RuntimeServices.Coerce(obj4, typeof(GameObject));
				}
				result = (GameObject)obj4;
			}
		}
		return result;
	}

	/// <summary>
	/// The hit lands 0.3 seconds into the attack animation, and the target is checked again at that
	/// moment. For example, with damage_MIN 3 and damage_MAX 6, a draw of 5.7 floors to 5 before
	/// the call-to-arms bonus is applied. A target that is already null ends the strike at once.
	/// </summary>
	public virtual IEnumerator s_AI_tower_Spike_command_makeDamageForCurrentTarget()
	{
		if (_aiCurrentTarget != null)
		{
			Global._playSound(gameObject, "sound_obj_traps_spike_attack");
			float attackTime = ((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
			yield return new WaitForSeconds(0.3f);
			if (_aiCurrentTarget != null)
			{
				int damage = Mathf.FloorToInt(Random.Range(((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MAX));
				damage = Global.increaseDamageForSpellCallToArms(damage);
				bool isCrit = Global._calculateCritHit(((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_MAX);
				((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
				object[] value = new object[2] { isCrit, _aiCurrentTarget };
				UnityScript.Lang.Array value2 = new UnityScript.Lang.Array(value);
				Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", value2);
			}
			// Waits out the rest of the animation, so the reset lands at its end; a 1.0-second
			// animation waits 0.7 seconds more.
			yield return new WaitForSeconds(attackTime - 0.3f);
			resetSomeForTimingAttackBack();
		}
		else
		{
			resetSomeForTimingAttackBack();
		}
	}

	private void resetSomeForTimingAttackBack()
	{
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	/// <summary>
	/// Spawns the call-to-arms effect 4.5 units above the trap and registers it with the destroy
	/// controller under the "newbattle" group. It is also pushed onto the shared effect list.
	/// </summary>
	public virtual void s_AI_tower_Spike_SPELL_spellcalltoarms()
	{
		GameObject gameObject = (GameObject)Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
		float num = gameObject.transform.position.y + 4.5f;
		Vector3 position = gameObject.transform.position;
		position.y = num;
		gameObject.transform.position = position;
		object[] value = new object[2] { "newbattle", gameObject };
		UnityScript.Lang.Array value2 = new UnityScript.Lang.Array(value);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", value2);
		Global._commonSpellCalltoarmsEffs.Push(gameObject);
	}

	/// <summary>
	/// Sets life to -10 so the next life check in Update starts the death sequence. A paling card
	/// also sets its linked palingGO's life, and a card that is already dead is ignored.
	/// </summary>
	public virtual void s_AI_tower_Spike_command_BrakeBuilding()
	{
		if (((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			return;
		}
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

	public virtual void Main()
	{
	}
}
