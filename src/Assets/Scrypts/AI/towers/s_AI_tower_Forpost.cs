/*
 * Runs an automatic tower that can shoot both ways along its row. After the begin command, Update
 * scans at random intervals between the two public bounds for the nearest mob ahead of the tower
 * and the nearest behind it. If either exists and the tower may attack, the attack coroutine plays
 * the animation and launches one homing arrow per found target. _shellsInFlight counts the arrows
 * of one volley, and only when the last one ends is the attack marked final and the reload clock
 * restarted. Update then allows the next volley speedAttack seconds later.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_AI_tower_Forpost : MonoBehaviour
{
	public bool creatureCanAttack = true;
	private float creatureCanAttackTime;
	public float automaticMashineIntervalMin = 0.5f;
	public float automaticMashineIntervalMax = 0.5f;
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	private GameObject _aiCurrentTarget;
	/// <summary>
	/// Target and found flag for the mob behind the tower; both pairs are overwritten on every
	/// scan.
	/// </summary>
	private GameObject _aiCurrentTarget_back;
	private bool _aiCurrentTarget_flag;
	private bool _aiCurrentTarget_back_flag;
	private float deathCheckTime;
	private bool _isCurrentAttackForTargetFinal = true;
	/// <summary>
	/// Arrows launched in the current volley and not yet ended; the reload may start only when this
	/// reaches zero.
	/// </summary>
	private int _shellsInFlight;
	private float fireBallSpeed = 80;
	private float explosion_fireDistance = 0.5f;

	public virtual void Start ()
	{
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}

	public virtual void s_AI_tower_Forpost_command_BeginBeAutomaticBoy ()
	{
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void s_AI_tower_Forpost_command_StopBeAutomaticBoy ()
	{
		// Update then returns early, which also pauses the reload and the life check until
		// automatic mode starts again.
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	private void aiStateMashine ()
	{
		UnityScript.Lang.Array front = getOnDistanceEnemyForDamaging(false);
		UnityScript.Lang.Array back = getOnDistanceEnemyForDamaging(true);
		_aiCurrentTarget = (GameObject) front[0];
		_aiCurrentTarget_flag = RuntimeServices.UnboxBoolean(front[1]);
		_aiCurrentTarget_back = (GameObject) back[0];
		_aiCurrentTarget_back_flag = RuntimeServices.UnboxBoolean(back[1]);
		// Either direction is enough; dead and maddened mobs are already filtered out by the
		// search.
		if ((_aiCurrentTarget_flag || _aiCurrentTarget_back_flag) && creatureCanAttack)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine_Auto(s_AI_tower_Forpost_command_makeDamageForCurrentTarget());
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
		// The reload counts from when the last arrow of the volley ended. With speedAttack 1.5 and
		// a last hit at t=20, the next volley is allowed just after t=21.5.
		if (Time.time - creatureCanAttackTime > cp.speedAttack && _isCurrentAttackForTargetFinal)
		{
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}
		if (Time.time - deathCheckTime > 0.1f)
		{
			// The death coroutine sets isDead at once, so the early return above keeps it from
			// starting twice.
			if (cp.life_CUR <= 0)
				StartCoroutine_Auto(getToDeath());
			deathCheckTime = Time.time;
		}
	}

	public virtual void s_AI_tower_Forpost_command_GotMonkey ()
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

	// ahead: the nearest mob with -1 <= cellForward <= cell; behind: the nearest with cellForward > cell (e.g. a dwarf out of its tunnel)
	public virtual UnityScript.Lang.Array getOnDistanceEnemyForDamaging (bool isBehind)
	{
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		GameObject selected = null;
		bool isEnemyExist = false;
		foreach (DictionaryEntry deb in (Hashtable) Global._mobs[cp.row.ToString()])
		{
			GameObject go = (GameObject) ((Hashtable) deb.Value)["go"];
			s_NpcParams np = (s_NpcParams) go.GetComponent(typeof(s_NpcParams));
			bool dwarfUnderground = np.label == "dwarf" && !((s_AI_npc_Dwarf) go.GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround;
			if (dwarfUnderground || np.isDead || np.isMadness || np.label == "ozmonkey" || np.isScared)
				continue;
			bool inRange = isBehind ? np.cellForward > cp.cell : (np.cellForward <= cp.cell && np.cellForward >= -1);
			// Nearer means the largest cellForward ahead and the smallest behind. A tower at cell
			// 5 with mobs at 3, 4, 7 and 9 gets 4 ahead and 7 behind.
			bool nearer = selected == null || (isBehind ? np.cellForward < ((s_NpcParams) selected.GetComponent(typeof(s_NpcParams))).cellForward : np.cellForward > ((s_NpcParams) selected.GetComponent(typeof(s_NpcParams))).cellForward);
			if (inRange && nearer)
			{
				selected = go;
				isEnemyExist = true;
			}
		}
		// There is no placeholder: with no match this returns null and false, and the attack code
		// checks both.
		return new UnityScript.Lang.Array(selected, isEnemyExist);
	}

	public virtual IEnumerator s_AI_tower_Forpost_command_makeDamageForCurrentTarget ()
	{
		float attackTime = ((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
		Global._playSound(gameObject, "sound_obj_towers_forpost_attack");
		// The found flags are read after this wait, so a scan during the wind-up can change or
		// cancel either arrow.
		yield return new WaitForSeconds(attackTime / 2);
		// Reset before launching. Two targets make it 2, each ending arrow lowers it, and the
		// reload starts when it reaches 0.
		_shellsInFlight = 0;
		if (_aiCurrentTarget_flag && _aiCurrentTarget != null)
			launchShell(_aiCurrentTarget, 2);
		if (_aiCurrentTarget_back_flag && _aiCurrentTarget_back != null)
			launchShell(_aiCurrentTarget_back, -2);
		// With no arrow launched, destroyArrowSpellGO(null) takes the count to -1, which still
		// ends the attack and restarts the clock.
		if (_shellsInFlight == 0)
			destroyArrowSpellGO(null, 0.3f);
	}

	private void launchShell (GameObject target, float offsetX)
	{
		_shellsInFlight++;
		// Arrows start 3.3 units above the tower, 2 units forward (offsetX 2) for the front target
		// and 2 back (offsetX -2) for the one behind.
		GameObject spellFlyGO = (GameObject) Instantiate(Global.gass.Load("spells_arrow_fly"), new Vector3(transform.position.x + offsetX, transform.position.y + 3.3f, transform.position.z), Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellFlyGO));
		// The target is passed in and kept by the coroutine, so later scans do not redirect an
		// arrow already in flight.
		StartCoroutine_Auto(go_fire_effects(spellFlyGO, target, 5));
	}

	private IEnumerator go_fire_effects (GameObject spellFlyGO, GameObject target, int depth)
	{
		// A lost or dead target still goes through destroyArrowSpellGO, so the volley count drops.
		if (target == null || ((s_NpcParams) target.GetComponent(typeof(s_NpcParams))).isDead)
		{
			destroyArrowSpellGO(spellFlyGO, 0.3f);
			yield break;
		}
		GameObject hitpoint = Global.TraverseHierarchy(target.transform, "HITPOINT");
		float fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
		// At most five re-aimed hops: depths 5 down to 1 hop, and at 0 the arrow hits wherever it
		// is. Each hop lasts distance / fireBallSpeed, so 4 units gives 4 / 80 = 0.05 s.
		if (fireDistance > explosion_fireDistance && depth > 0)
		{
			float someTime = fireDistance / fireBallSpeed;
			iTween.Stop(spellFlyGO);
			iTween.MoveTo(spellFlyGO, new Hashtable() {{"x", hitpoint.transform.position.x}, {"y", hitpoint.transform.position.y}, {"z", hitpoint.transform.position.z}, {"time", someTime}, {"delay", 0}, {"orienttopath", true}, {"easetype", "linear"}});
			yield return new WaitForSeconds(someTime);
			StartCoroutine_Auto(go_fire_effects(spellFlyGO, target, depth - 1));
			yield break;
		}
		GameObject spellBumGO = (GameObject) Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(target.transform.position.x, target.transform.position.y + 0.4f, target.transform.position.z), Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellBumGO));
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		s_NpcParams np = (s_NpcParams) target.GetComponent(typeof(s_NpcParams));
		int damage = Mathf.FloorToInt(UnityEngine.Random.Range(cp.damage_MIN, cp.damage_MAX));
		damage = Global.increaseDamageForSpellCallToArms(damage);
		Global._playSound(target, "sound_obj_towers_forpost_hit");
		// The crit flag uses life from before the hit and is only passed with the strike message;
		// the damage roll is applied unchanged.
		bool isCrit = Global._calculateCritHit(cp._chanceForCritToHealthNpc, cp._chanceForCritToIllNpc, np.life_CUR, np.life_MAX);
		np.life_CUR -= damage;
		Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(isCrit, target));
		iTween.Stop(spellFlyGO);
		destroyArrowSpellGO(spellFlyGO, 0.3f);
		yield return new WaitForSeconds(0.5f);
		if (spellBumGO != null)
			Global.TurnOffEmittersHierarchy(spellBumGO.transform);
		if (spellBumGO != null)
			Global.WaiterDestroyer(spellBumGO, 5);
	}

	private void destroyArrowSpellGO (GameObject spellFlyGO, float dtime)
	{
		if (spellFlyGO != null)
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		if (spellFlyGO != null)
			Global.WaiterDestroyer(spellFlyGO, dtime);
		_shellsInFlight--;
		// Only the last arrow of a volley ends the attack; the <= also covers the -1 reached when
		// nothing was launched.
		if (_shellsInFlight <= 0)
		{
			creatureCanAttackTime = Time.time;
			_isCurrentAttackForTargetFinal = true;
		}
	}

	public virtual void s_AI_tower_Forpost_SPELL_spellmagicalbarrier ()
	{
		GameObject go = (GameObject) Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", go));
		Global._commonSpellMagicbarrierEffs.Push(go);
	}

	public virtual void s_AI_tower_Forpost_SPELL_spellcalltoarms ()
	{
		GameObject go = (GameObject) Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
		// Raised 4.5 units above the tower; both spell effects are kept on Global lists and in the
		// newbattle destroy group.
		go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y + 4.5f, go.transform.position.z);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", go));
		Global._commonSpellCalltoarmsEffs.Push(go);
	}

	public virtual void s_AI_tower_Forpost_command_BrakeBuilding ()
	{
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		if (cp.isDead)
			return;
		if (cp.isPaling)
			((s_CardParams) cp.palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
		// An attached paling is broken as well. -10 leads to death at the next life check, which
		// runs only in automatic mode.
		cp.life_CUR = -10;
	}

	public virtual void Main ()
	{
	}
}
