/*
 * Runs an automatic tower that fires at mobs in its own row. After the begin command, Update scans
 * at random intervals between the two public bounds; a scan takes the nearest mob at or before the
 * tower's cell and, if the tower may attack, starts the attack coroutine. That coroutine plays the
 * animation and launches a fireball that chases the shared _aiCurrentTarget field in hops, then
 * explodes and deals one damage roll. The end of the shot marks the attack final and restarts the
 * reload clock, after which Update re-enables attacking. Life is checked only while automatic mode
 * is on.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_AI_tower_FlameThrower : MonoBehaviour
{
	public bool creatureCanAttack = true;
	private float creatureCanAttackTime;
	public float automaticMashineIntervalMin = 0.5f;
	public float automaticMashineIntervalMax = 0.5f;
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	private GameObject _aiCurrentTarget;
	private bool _aiCurrentTarget_flag;
	private float deathCheckTime;
	/// <summary>
	/// False from the start of an attack until destroyFlameSpellGO ends it; while it is false,
	/// Update cannot restore creatureCanAttack, so only one shot is in progress at a time.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal = true;
	private float fireBallSpeed = 80;
	private float explosion_fireDistance = 0.5f;

	public virtual void Start ()
	{
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}

	public virtual void s_AI_tower_FlameThrower_command_BeginBeAutomaticBoy ()
	{
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void s_AI_tower_FlameThrower_command_StopBeAutomaticBoy ()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	private void aiStateMashine ()
	{
		UnityScript.Lang.Array checker = getOnDistanceEnemyForDamaging();
		_aiCurrentTarget = (GameObject) checker[0];
		_aiCurrentTarget_flag = RuntimeServices.UnboxBoolean(checker[1]);
		// When nothing was found the target is the row's placeholder from
		// Global._battleEmptyEnemy, so the flag, not the null check, decides whether there is a
		// real mob.
		if (_aiCurrentTarget_flag && _aiCurrentTarget != null && !((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine_Auto(s_AI_tower_FlameThrower_command_makeDamageForCurrentTarget());
		}
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void Update ()
	{
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		if (!isAutomaticMode || cp.isDead)
			return;
		if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal)
		{
			aiStateMashine();
			lastAutomaticMashineTime = Time.time;
		}
		// The reload is measured from creatureCanAttackTime, which destroyFlameSpellGO resets when
		// the shot ends. With speedAttack 2, a shot that ends at t=10 lets the tower attack again
		// just after t=12.
		if (Time.time - creatureCanAttackTime > cp.speedAttack && _isCurrentAttackForTargetFinal)
		{
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}
		if (Time.time - deathCheckTime > 0.1f)
		{
			// The death coroutine sets isDead at once, and Update then returns before this check,
			// so death starts only once.
			if (cp.life_CUR <= 0)
				StartCoroutine_Auto(getToDeath());
			deathCheckTime = Time.time;
		}
	}

	public virtual void s_AI_tower_FlameThrower_command_GotMonkey ()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		Global._towers.Remove(((s_CardParams) GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell);
	}

	private IEnumerator getToDeath ()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		yield return new WaitForSeconds(((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
		Global._towers.Remove(((s_CardParams) GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell);
	}

	public virtual UnityScript.Lang.Array getOnDistanceEnemyForDamaging ()
	{
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		GameObject selected = null;
		bool isEnemyExist = false;
		// Starts below -1, the lowest accepted cellForward, so the first valid mob always replaces
		// it. The highest cellForward not past the tower wins: a tower at cell 5 with mobs at 2, 4
		// and 7 picks the mob at 4.
		int closest = -2;
		foreach (DictionaryEntry deb in (Hashtable) Global._mobs[cp.row.ToString()])
		{
			GameObject go = (GameObject) ((Hashtable) deb.Value)["go"];
			s_NpcParams np = (s_NpcParams) go.GetComponent(typeof(s_NpcParams));
			bool dwarfUnderground = np.label == "dwarf" && !((s_AI_npc_Dwarf) go.GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround;
			if (!dwarfUnderground && !np.isDead && np.label != "ozmonkey" && !np.isScared && np.cellForward <= cp.cell && np.cellForward > closest && np.cellForward >= -1)
			{
				closest = np.cellForward;
				selected = go;
				isEnemyExist = true;
			}
		}
		if (selected == null)
			selected = (GameObject) Global._battleEmptyEnemy[cp.row.ToString()];
		return new UnityScript.Lang.Array(selected, isEnemyExist);
	}

	public virtual IEnumerator s_AI_tower_FlameThrower_command_makeDamageForCurrentTarget ()
	{
		// The scan keeps reassigning the shared _aiCurrentTarget, so it is checked again after the
		// wind-up; a null target skips both the animation and the shot.
		if (_aiCurrentTarget != null)
		{
			float attackTime = ((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
			Global._playSound(gameObject, "sound_obj_towers_flamethrower_attack");
			yield return new WaitForSeconds(attackTime / 2);
		}
		if (_aiCurrentTarget != null)
		{
			GameObject spellFlyGO = (GameObject) Instantiate(Global.gass.Load("spells_flamethrower_fly"), new Vector3(transform.position.x + 2, transform.position.y + 2.5f, transform.position.z), Quaternion.identity);
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellFlyGO));
			StartCoroutine_Auto(go_fire_effects(spellFlyGO, 5));
		}
		else
			destroyFlameSpellGO(null, 0.3f);
	}

	private IEnumerator go_fire_effects (GameObject spellFlyGO, int depth)
	{
		if (_aiCurrentTarget == null || ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead)
		{
			destroyFlameSpellGO(spellFlyGO, 0.3f);
			yield break;
		}
		// A fireball more than Global._offset_shell_charge beyond the target on the x axis
		// (greater x) is turned toward the row's placeholder instead.
		if (spellFlyGO.transform.position.x - Global._offset_shell_charge > _aiCurrentTarget.transform.position.x)
			_aiCurrentTarget = (GameObject) Global._battleEmptyEnemy[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
		GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT");
		float fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
		// depth counts the remaining re-aims. Starting at 5, at most five hops are flown, and at
		// depth 0 the fireball explodes wherever it is; it also explodes once it is within
		// explosion_fireDistance of the HITPOINT.
		if (fireDistance > explosion_fireDistance && depth > 0)
		{
			// Each hop moves in a straight line at fireBallSpeed, so 8 units away gives 8 / 80 =
			// 0.1 s, after which the current target's position is checked again.
			float someTime = fireDistance / fireBallSpeed;
			iTween.Stop(spellFlyGO);
			iTween.MoveTo(spellFlyGO, new Hashtable() {{"x", hitpoint.transform.position.x}, {"y", hitpoint.transform.position.y}, {"z", hitpoint.transform.position.z}, {"time", someTime}, {"delay", 0}, {"orienttopath", true}, {"easetype", "linear"}});
			yield return new WaitForSeconds(someTime);
			StartCoroutine_Auto(go_fire_effects(spellFlyGO, depth - 1));
			yield break;
		}
		GameObject spellBumGO = (GameObject) Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget.transform.position.x, _aiCurrentTarget.transform.position.y + 0.4f, _aiCurrentTarget.transform.position.z), Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellBumGO));
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		s_NpcParams np = (s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams));
		int damage = Mathf.FloorToInt(UnityEngine.Random.Range(cp.damage_MIN, cp.damage_MAX));
		damage = Global.increaseDamageForSpellCallToArms(damage);
		Global._playSound(_aiCurrentTarget, "sound_obj_towers_flamethrower_hit");
		// The crit flag uses life from before the hit and is only sent with the strike message;
		// the damage roll is applied unchanged.
		bool isCrit = Global._calculateCritHit(cp._chanceForCritToHealthNpc, cp._chanceForCritToIllNpc, np.life_CUR, np.life_MAX);
		np.life_CUR -= damage;
		Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(isCrit, _aiCurrentTarget));
		iTween.Stop(spellFlyGO);
		// After a hit, the spent fireball is handed to WaiterDestroyer with a 5 s delay, against
		// 0.3 s when its target is lost.
		destroyFlameSpellGO(spellFlyGO, 5);
		yield return new WaitForSeconds(0.5f);
		if (spellBumGO != null)
			Global.TurnOffEmittersHierarchy(spellBumGO.transform);
		if (spellBumGO != null)
			Global.WaiterDestroyer(spellBumGO, 5);
	}

	private void destroyFlameSpellGO (GameObject spellFlyGO, float dtime)
	{
		if (spellFlyGO != null)
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		if (spellFlyGO != null)
			Global.WaiterDestroyer(spellFlyGO, dtime);
		// Restarting the clock here makes the reload run from the end of the shot, not from its
		// start.
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	public virtual void s_AI_tower_FlameThrower_SPELL_spellmagicalbarrier ()
	{
		GameObject go = (GameObject) Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", go));
		Global._commonSpellMagicbarrierEffs.Push(go);
	}

	public virtual void s_AI_tower_FlameThrower_SPELL_spellcalltoarms ()
	{
		GameObject go = (GameObject) Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
		go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y + 4.5f, go.transform.position.z);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", go));
		Global._commonSpellCalltoarmsEffs.Push(go);
	}

	public virtual void s_AI_tower_FlameThrower_command_BrakeBuilding ()
	{
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		if (cp.isDead)
			return;
		// An attached paling is broken too. -10 leads to death at the next life check, which
		// Update runs only in automatic mode.
		if (cp.isPaling)
			((s_CardParams) cp.palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
		cp.life_CUR = -10;
	}

	public virtual void Main ()
	{
	}
}
