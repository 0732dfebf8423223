/*
 * Runs a tower that fires only when commanded. The attack coroutine plays the attack animation and
 * flies a fireball from above the tower to the tile at damagerow/damagecell. On impact it deals
 * one random damage roll to every eligible mob on that tile and the eight around it.
 * canStartAttack and isReloading chain the cycle: the attack clears canStartAttack, the impact
 * starts the reload clock, and Update sets the flag again once speedAttack seconds have passed.
 * Update also polls life and starts a death coroutine that plays the death animation, destroys the
 * object and frees its Global._towers key.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class s_AI_tower_Catapult : MonoBehaviour
{
	/// <summary>
	/// Cleared when a shot starts and on death; only Update sets it again, after the reload that
	/// the impact started has run longer than speedAttack seconds.
	/// </summary>
	public bool canStartAttack = true;
	private bool isReloading;
	private float reloadStartTime;
	private float deathCheckTime;
	private float shellFlyTime = 1;

	public virtual void Start ()
	{
		deathCheckTime = Time.time;
	}

	// aimed by the player (c_UpdateController): no automatic mode; after each shot it reloads for s_CardParams.speedAttack seconds
	public virtual void Update ()
	{
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		if (cp.isDead)
			return;
		if (isReloading && Time.time - reloadStartTime > cp.speedAttack)
		{
			isReloading = false;
			canStartAttack = true;
		}
		// Life is polled at most every 0.1 s. A value at or below zero, including the -10 set by
		// BrakeBuilding, starts the death coroutine. That coroutine sets isDead at once, so the
		// early return above keeps it from starting twice.
		if (Time.time - deathCheckTime > 0.1f)
		{
			if (cp.life_CUR <= 0)
				StartCoroutine_Auto(getToDeath());
			deathCheckTime = Time.time;
		}
	}

	/// <summary>
	/// Marks the tower dead and frees its "row_cell" key (row 2, cell 5 gives "2_5") without the
	/// death animation or Destroy that getToDeath uses.
	/// </summary>
	public virtual void s_AI_tower_Catapult_command_GotMonkey ()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		Global._towers.Remove(((s_CardParams) GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell);
	}

	private IEnumerator getToDeath ()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		canStartAttack = false;
		yield return new WaitForSeconds(((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
		Global._towers.Remove(((s_CardParams) GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell);
	}

	// the 3x3 tiles around s_CardParams.damagerow/damagecell, set by c_UpdateController on the aiming click
	public virtual IEnumerator s_AI_tower_Catapult_command_attackSelectedTargetTile ()
	{
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		if (!canStartAttack || cp.isDead)
			yield break;
		canStartAttack = false;
		float attackTime = ((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
		Global._playSound(gameObject, "sound_obj_towers_catapult_attack");
		// Impact comes at half the animation plus shellFlyTime. With a 2 s animation the fireball
		// leaves at 1 s, lands at 2 s, and the later wait is Max(0, 1 - 1) = 0, so idle starts at
		// once. A 3 s animation gives 1.5 s, 2.5 s and a 0.5 s wait.
		yield return new WaitForSeconds(attackTime / 2);
		Vector3 targetPos = Global.getVector3OfTileByRowCol(cp.damagerow, cp.damagecell, false, false);
		GameObject spellFlyGO = (GameObject) Instantiate(Global.gass.Load("spells_spellfireball_fly"), new Vector3(transform.position.x, transform.position.y + 4, transform.position.z), Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellFlyGO));
		// Only x and z of the tile vector are used; the shell lands at height 0.4, where the
		// explosion is also placed.
		iTween.MoveTo(spellFlyGO, new Hashtable() {{"x", targetPos.x}, {"y", 0.4f}, {"z", targetPos.z}, {"time", shellFlyTime}, {"delay", 0}, {"orienttopath", true}, {"easetype", "linear"}});
		yield return new WaitForSeconds(shellFlyTime);
		if (spellFlyGO != null)
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		if (spellFlyGO != null)
			Global.WaiterDestroyer(spellFlyGO, 0.3f);
		GameObject spellBumGO = (GameObject) Instantiate(Global.gass.Load("spells_spellfireball_exp"), new Vector3(targetPos.x, 0.4f, targetPos.z), Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellBumGO));
		Global._playSound(spellBumGO, "sound_obj_towers_catapult_hit");
		// One roll, floored and raised by increaseDamageForSpellCallToArms, is shared by every mob
		// hit.
		int damage = Mathf.FloorToInt(UnityEngine.Random.Range(cp.damage_MIN, cp.damage_MAX));
		setDamageToNpcsUnderAttacked(Global.increaseDamageForSpellCallToArms(damage));
		isReloading = true;
		reloadStartTime = Time.time;
		yield return new WaitForSeconds(Mathf.Max(0, attackTime / 2 - shellFlyTime));
		if (!cp.isDead)
			((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("idle");
		yield return new WaitForSeconds(1);
		if (spellBumGO != null)
			Global.TurnOffEmittersHierarchy(spellBumGO.transform);
		if (spellBumGO != null)
			Global.WaiterDestroyer(spellBumGO, 5);
	}

	/// <summary>
	/// Covers rows damagerow-1 to damagerow+1 and, in each, mobs whose cellForward or cellBackward
	/// is within one of damagecell. For damagecell 4, a mob with forward 6 and backward 5 is hit,
	/// but one at 7 and 6 is not. Dead mobs, ozmonkey and underground dwarves are skipped.
	/// </summary>
	private void setDamageToNpcsUnderAttacked (int damage)
	{
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		for (int r = cp.damagerow - 1; r <= cp.damagerow + 1; r++)
		{
			if (!Global._mobs.ContainsKey(r.ToString()))
				continue;
			foreach (DictionaryEntry mob in (Hashtable) Global._mobs[r.ToString()])
			{
				GameObject go = (GameObject) ((Hashtable) mob.Value)["go"];
				s_NpcParams np = (s_NpcParams) go.GetComponent(typeof(s_NpcParams));
				bool dwarfUnderground = np.label == "dwarf" && !((s_AI_npc_Dwarf) go.GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround;
				bool onTiles = Mathf.Abs(np.cellForward - cp.damagecell) <= 1 || Mathf.Abs(np.cellBackward - cp.damagecell) <= 1;
				if (!np.isDead && np.label != "ozmonkey" && !dwarfUnderground && onTiles)
				{
					bool isCrit = Global._calculateCritHit(cp._chanceForCritToHealthNpc, cp._chanceForCritToIllNpc, np.life_CUR, np.life_MAX);
					np.life_CUR -= damage;
					Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(isCrit, go));
				}
			}
		}
	}

	public virtual void s_AI_tower_Catapult_SPELL_spellmagicalbarrier ()
	{
		GameObject go = (GameObject) Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", go));
		Global._commonSpellMagicbarrierEffs.Push(go);
	}

	public virtual void s_AI_tower_Catapult_SPELL_spellcalltoarms ()
	{
		GameObject go = (GameObject) Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
		go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y + 4.5f, go.transform.position.z);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", go));
		Global._commonSpellCalltoarmsEffs.Push(go);
	}

	public virtual void s_AI_tower_Catapult_command_BrakeBuilding ()
	{
		s_CardParams cp = (s_CardParams) GetComponent(typeof(s_CardParams));
		if (cp.isDead)
			return;
		// An attached paling is broken too; -10 is below zero, so the next life check in Update
		// starts the death coroutine.
		if (cp.isPaling)
			((s_CardParams) cp.palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
		cp.life_CUR = -10;
	}

	public virtual void Main ()
	{
	}
}
