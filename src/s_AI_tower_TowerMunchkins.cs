/*
 * Drives a tower that, while in automatic mode, periodically picks the nearest eligible mob in its
 * own row and throws homing fireballs at it; it also handles its own death and its removal from
 * the global tower table. Update is the clock: it runs the target pick on a randomized interval,
 * re-arms the attack after the card's attack speed once the previous volley has finished, and
 * polls life every 0.1 s. The pick writes a shared current-target field that the attack coroutine
 * and every fireball in flight read and may replace. Each fireball re-aims until it is close, then
 * deals damage and releases the attack lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class s_AI_tower_TowerMunchkins : MonoBehaviour
{
	/// <summary>
	/// Attack lock: cleared when a volley starts and set again by Update. It starts true, so the
	/// first volley needs no cooldown.
	/// </summary>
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
	/// False while a volley is in flight; Update will not re-arm the attack until a fireball or an
	/// aborted attack sets it back.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal = true;

	/// <summary>
	/// Fireball flight speed in world units per second; each flight time is distance divided by
	/// this.
	/// </summary>
	private float fireBallSpeed = 10f;

	/// <summary>
	/// A fireball closer than this to the target's HITPOINT stops re-aiming and makes its final
	/// flight.
	/// </summary>
	private float explosion_fireDistance = 1f;

	public virtual void Start()
	{
		// Both timers start at spawn, so the first re-arm waits a full speedAttack and the first
		// life check waits 0.1 s.
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}

	public virtual void s_AI_tower_TowerMunchkins_command_BeginBeAutomaticBoy()
	{
		// With the default min and max both 0.5, the interval is a fixed 0.5 s.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void s_AI_tower_TowerMunchkins_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Picks a target, and starts a volley only when a real mob was found, it is neither dead nor
	/// in madness, and the lock is open. When no mob is found, the row's empty enemy is stored as
	/// current target anyway.
	/// </summary>
	private void aiStateMashine()
	{
		Array array = getOnDistanceEnemyForDamaging();
		object obj = array[0];
		if (!(obj is GameObject))
		{
			obj = RuntimeServices.Coerce(obj, typeof(GameObject));
		}
		_aiCurrentTarget = (GameObject)obj;
		_aiCurrentTarget_flag = (bool)array[1];
		if (_aiCurrentTarget_flag && _aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			// Closing the lock and clearing the finished flag before the coroutine starts stops
			// the next tick from starting a second volley.
			StartCoroutine_Auto(s_AI_tower_TowerMunchkins_command_makeDamageForCurrentTarget());
		}
		// The interval is rolled again on every tick, so consecutive ticks can be spaced
		// differently when min and max differ.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void Update()
	{
		// Nothing runs once the card is dead, so getToDeath, which sets isDead first, is started
		// at most once from here.
		if (!(!isAutomaticMode || ((s_CardParams)GetComponent(typeof(s_CardParams))).isDead))
		{
			if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
			{
				aiStateMashine();
				lastAutomaticMashineTime = Time.time;
			}
			// Both conditions are needed: cooldown elapsed and the previous volley resolved. A
			// long flight therefore delays the next attack beyond speedAttack.
			if (!(Time.time - creatureCanAttackTime <= ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack) && _isCurrentAttackForTargetFinal)
			{
				creatureCanAttack = true;
				creatureCanAttackTime = Time.time;
			}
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
	/// Marks the tower dead and drops its "row_cell" key from the tower table without destroying
	/// the object or playing an animation.
	/// </summary>
	public virtual void s_AI_tower_TowerMunchkins_command_GotMonkey()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString()));
	}

	private IEnumerator getToDeath()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		// setAnimation's return value is used as the wait, so the object lives for the death clip
		// plus 0.2 s.
		yield return new WaitForSeconds(((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Destroy(gameObject);
		// Unity defers Destroy to the end of the frame, so GetComponent still works here for the
		// key.
		Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString()));
	}

	/// <summary>
	/// Returns a two-element Array: the chosen target, and whether a real mob was found. It keeps
	/// the mob with the highest cellForward that is still at or below the tower's cell. Example:
	/// tower cell 5, mobs at 6, 3 and -1: 6 is beyond the tower, and 3 beats -1. On a tie the first
	/// mob enumerated is kept, because the comparison is strict.
	/// </summary>
	public virtual Array getOnDistanceEnemyForDamaging()
	{
		GameObject target = null;
		bool targetFound = false;
		// Starting at -2 lets any mob at cell -1 or above qualify on the first match.
		int nearestCell = -2;
		object obj = Global._mobs[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
		if (!(obj is Hashtable))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
		}
		Hashtable hashtable = (Hashtable)obj;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(hashtable);
		while (enumerator.MoveNext())
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
			int cellForward = ((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isDead = ((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isOzMonkey = ((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isScared = ((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isScared;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isDwarf = ((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "dwarf";
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isDwarfOnTheGround = false;
			if (isDwarf && ((s_AI_npc_Dwarf)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
			{
				isDwarfOnTheGround = true;
			}
			// Skipped: dead, scared, labelled "ozmonkey", and dwarves that are not on the ground.
			if ((!isDwarf || (isDwarf && isDwarfOnTheGround)) && !isDead && !isOzMonkey && !isScared && cellForward <= ((s_CardParams)GetComponent(typeof(s_CardParams))).cell && cellForward > nearestCell && cellForward >= -1)
			{
				nearestCell = cellForward;
				object obj2 = (dictionaryEntry.Value as Hashtable)["go"];
				if (!(obj2 is GameObject))
				{
					obj2 = RuntimeServices.Coerce(obj2, typeof(GameObject));
				}
				target = (GameObject)obj2;
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				targetFound = true;
			}
		}
		// With no match, the row's empty enemy is returned with the flag false, so the caller
		// never gets a null target from a populated table.
		if (target == null)
		{
			object obj3 = Global._battleEmptyEnemy[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
			if (!(obj3 is GameObject))
			{
				obj3 = RuntimeServices.Coerce(obj3, typeof(GameObject));
			}
			target = (GameObject)obj3;
		}
		return new Array(new object[2] { target, targetFound });
	}

	/// <summary>
	/// Fires two fireballs 0.5 s apart from an offset above the tower, each homing with up to 10
	/// re-aims. If the target disappears before launch, the attack is released at once through
	/// destroyFireballSpellGO(null).
	/// </summary>
	public virtual IEnumerator s_AI_tower_TowerMunchkins_command_makeDamageForCurrentTarget()
	{
		if (_aiCurrentTarget != null)
		{
			Global._playSound(gameObject, "sound_obj_towers_towermunchkins_attack");
			((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
			yield return new WaitForSeconds(0.1f);
			if (_aiCurrentTarget != null)
			{
				GameObject spellFlyGO = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_fireball_fly"), new Vector3(gameObject.transform.position.x + 1.9f, gameObject.transform.position.y + 2.9f, gameObject.transform.position.z), Quaternion.identity);
				// The effect is registered in the "newbattleeffects" group of the destroy
				// controller.
				Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[2] { "newbattleeffects", spellFlyGO }));
				StartCoroutine_Auto(go_fire_effects(spellFlyGO, 10));
				yield return new WaitForSeconds(0.5f);
				GameObject spellFlyGO2 = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_fireball_fly"), new Vector3(gameObject.transform.position.x + 1.9f, gameObject.transform.position.y + 2.9f, gameObject.transform.position.z), Quaternion.identity);
				Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[2] { "newbattleeffects", spellFlyGO2 }));
				StartCoroutine_Auto(go_fire_effects(spellFlyGO2, 10));
			}
			else
			{
				destroyFireballSpellGO(null);
			}
		}
		else
		{
			destroyFireballSpellGO(null);
		}
	}

	/// <summary>
	/// One homing step for a fireball, restarted as a new coroutine with depth reduced by one. When
	/// it is close enough or depth reaches 0, it makes the final flight and hits.
	/// </summary>
	private IEnumerator go_fire_effects(GameObject spellFlyGO, int depth)
	{
		float npcGoDistanceWhileFireBallFly = 0f;
		float fireDistance = 0f;
		if (_aiCurrentTarget != null)
		{
			// Once the fireball is past the target by more than Global._offset_shell_charge along
			// x, the shared target becomes the row's empty enemy. This also retargets the other
			// fireball.
			if (!(spellFlyGO.transform.position.x - Global._offset_shell_charge <= _aiCurrentTarget.transform.position.x))
			{
				object obj = Global._battleEmptyEnemy[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
				if (!(obj is GameObject))
				{
					obj = RuntimeServices.Coerce(obj, typeof(GameObject));
				}
				_aiCurrentTarget = (GameObject)obj;
			}
			GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT");
			iTween.Stop(spellFlyGO);
			fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
			if (!(fireDistance <= explosion_fireDistance) && depth > 0)
			{
				// Lead example: distance 6 gives flyTime 0.6; walkSpeed 2 gives a 1.2 offset,
				// negated to -1.2 for a forward-going mob. The offset is applied to x only when
				// the mob is moving.
				float flyTime = fireDistance * 1f / (fireBallSpeed * 1f);
				npcGoDistanceWhileFireBallFly = flyTime * ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f;
				if (((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing)
				{
					npcGoDistanceWhileFireBallFly *= -1f;
				}
				iTween.MoveTo(spellFlyGO, new Hashtable
				{
					{
						"x",
						hitpoint.transform.position.x + (((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMoving ? npcGoDistanceWhileFireBallFly : 0f)
					},
					{ "y", hitpoint.transform.position.y },
					{ "z", hitpoint.transform.position.z },
					{ "time", flyTime },
					{ "delay", 0 },
					{ "easetype", "linear" }
				});
				// Waiting only two thirds of the flight before re-aiming keeps the fireball
				// tracking a mob that changes speed or direction.
				yield return new WaitForSeconds(flyTime / 1.5f);
				StartCoroutine_Auto(go_fire_effects(spellFlyGO, depth - 1));
			}
			else if (_aiCurrentTarget != null)
			{
				iTween.Stop(spellFlyGO);
				fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
				npcGoDistanceWhileFireBallFly = fireDistance * 1f / (fireBallSpeed * 1f) * ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f;
				if (((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing)
				{
					npcGoDistanceWhileFireBallFly *= -1f;
				}
				iTween.MoveTo(spellFlyGO, new Hashtable
				{
					{
						"x",
						hitpoint.transform.position.x + (((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMoving ? npcGoDistanceWhileFireBallFly : 0f)
					},
					{ "y", hitpoint.transform.position.y },
					{ "z", hitpoint.transform.position.z },
					{ "time", fireDistance * 1f / (fireBallSpeed * 1f) },
					{ "delay", 0 },
					{ "easetype", "linear" }
				});
				yield return new WaitForSeconds(fireDistance * 1f / (fireBallSpeed * 1f));
				if (_aiCurrentTarget != null)
				{
					GameObject spellBumGO = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget.transform.position.x, _aiCurrentTarget.transform.position.y + 0.4f, _aiCurrentTarget.transform.position.z), Quaternion.identity);
					Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[2] { "newbattleeffects", spellBumGO }));
					// The roll is floored. Call-to-arms may then raise it. Crit is computed from
					// life before the hit and is only passed to the strike-visual message; it does
					// not scale the damage here.
					int damage = Mathf.FloorToInt(UnityEngine.Random.Range(((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MAX));
					damage = Global.increaseDamageForSpellCallToArms(damage);
					Global._playSound(_aiCurrentTarget, "sound_obj_towers_towermunchkins_hit");
					bool isCrit = Global._calculateCritHit(((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_MAX);
					((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
					Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new Array(new object[2] { isCrit, _aiCurrentTarget }));
					// The fireball is released with a 5 s fade, and the attack lock is handed back
					// now, before the explosion cleanup.
					destroyFireballSpellGO(spellFlyGO);
					yield return new WaitForSeconds(1f);
					if (spellBumGO != null)
					{
						Global.TurnOffEmittersHierarchy(spellBumGO.transform);
					}
					if (spellBumGO != null)
					{
						Global.WaiterDestroyer(spellBumGO, 5);
					}
				}
				else
				{
					destroyFireballSpellGOFast(spellFlyGO);
				}
			}
			else
			{
				destroyFireballSpellGOFast(spellFlyGO);
			}
		}
		else
		{
			destroyFireballSpellGOFast(spellFlyGO);
		}
	}

	/// <summary>
	/// Fades a fireball out over 5 s. Whether or not there is one, it restarts the cooldown clock
	/// and marks the volley finished, which lets Update re-arm. With two fireballs, the first to
	/// end releases the lock.
	/// </summary>
	private void destroyFireballSpellGO(GameObject spellFlyGO)
	{
		if (spellFlyGO != null)
		{
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		}
		if (spellFlyGO != null)
		{
			Global.WaiterDestroyer(spellFlyGO, 5);
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	/// <summary>
	/// Same as destroyFireballSpellGO but destroys the fireball after 0.3 s; it is used when the
	/// fireball ends without hitting.
	/// </summary>
	private void destroyFireballSpellGOFast(GameObject spellFlyGO)
	{
		if (spellFlyGO != null)
		{
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		}
		if (spellFlyGO != null)
		{
			Global.WaiterDestroyer(spellFlyGO, 0.3f);
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	public virtual void s_AI_tower_TowerMunchkins_SPELL_spellmagicalbarrier()
	{
		// The effect stays in the "newbattle" group and in the shared barrier list; this method
		// does not remove it.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[2] { "newbattle", gameObject }));
		Global._commonSpellMagicbarrierEffs.Push(gameObject);
	}

	public virtual void s_AI_tower_TowerMunchkins_SPELL_spellcalltoarms()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
		// The call-to-arms effect is placed 4.5 units above the tower.
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 4.5f, gameObject.transform.position.z);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[2] { "newbattle", gameObject }));
		Global._commonSpellCalltoarmsEffs.Push(gameObject);
	}

	/// <summary>
	/// Forces life to -10 so that Update's next 0.1 s life check starts the death sequence. A
	/// paling tower also sets its palingGO's life; what then happens to that object depends on its
	/// own script.
	/// </summary>
	public virtual void s_AI_tower_TowerMunchkins_command_BrakeBuilding()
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
