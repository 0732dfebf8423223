/*
 * A tower that, once put into automatic mode, keeps scanning its row for the nearest mob it can
 * hit, fires a homing fireball at it and deals random damage when the fireball lands. Update runs
 * three timers: the scan interval, the attack cooldown (which waits for the card's speedAttack and
 * for the last shot to finish), and a 0.1 s death check that starts the death coroutine. The
 * fireball coroutine re-aims itself recursively and leads a moving target by walkSpeed times
 * flight time. Every way a shot can end goes through one of two cleanup helpers, and that re-arms
 * the cooldown.
 */
using System;
using System.Collections;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
    
[Serializable]
public class s_AI_tower_LodgeMunchkins : MonoBehaviour
{
	/// <summary>
	/// Cleared when a shot starts; Update sets it true again only after the cooldown has passed and
	/// the previous shot has finished.
	/// </summary>
	public bool creatureCanAttack = true;
	/// <summary>
	/// Start of the cooldown, set again by Update and by both cleanup helpers.
	/// </summary>
	private float creatureCanAttackTime;
	/// <summary>
	/// Bounds for the random gap between target scans; with equal defaults the gap is a fixed 0.5
	/// s.
	/// </summary>
	public float automaticMashineIntervalMin = 0.5f;
	public float automaticMashineIntervalMax = 0.5f;
	/// <summary>
	/// Update does nothing while this is false; the Begin and Stop commands switch it.
	/// </summary>
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	/// <summary>
	/// Shared with the fireball coroutines, which may swap it for the row's empty placeholder while
	/// the fireball is in flight.
	/// </summary>
	private GameObject _aiCurrentTarget;
	private bool _aiCurrentTarget_flag;
	private float deathCheckTime;
	/// <summary>
	/// False while a fireball is in flight, so the cooldown cannot re-arm and only one shot exists
	/// at a time.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal = true;
    /// <summary>
    /// Units per second, used to turn distance into flight time.
    /// </summary>
    private float fireBallSpeed = 10;
    /// <summary>
    /// Inside this distance the fireball stops re-aiming and makes its final approach.
    /// </summary>
    private float explosion_fireDistance = 1;
    
	public virtual void Start ()
	{
		// Both timers count from spawn.
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}
	
	public virtual void s_AI_tower_LodgeMunchkins_command_BeginBeAutomaticBoy ()
	{
		// The interval is rolled here, so the first scan comes one full interval after automatic
		// mode starts.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}
	
	public virtual void s_AI_tower_LodgeMunchkins_command_StopBeAutomaticBoy ()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}
	
	private void aiStateMashine ()
	{
		// Holds [GameObject, bool]; the bool is false when the object is only the row's
		// placeholder.
		UnityScript.Lang.Array checker = getOnDistanceEnemyForDamaging();
		_aiCurrentTarget = ((GameObject) checker[0]);
		_aiCurrentTarget_flag = RuntimeServices.UnboxBoolean(checker[1]);
		// Fires only at a real, living target that is not in madness, and only when the tower is
		// armed.
		if (_aiCurrentTarget_flag && (_aiCurrentTarget != null) && (!((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead) && (!((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness) && creatureCanAttack)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine(s_AI_tower_LodgeMunchkins_command_makeDamageForCurrentTarget());
		}
		else
		{
		}
		// The gap is rolled again after every scan, whether or not a shot was fired.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}
	
	public virtual void Update ()
	{
		// When the card is dead the whole loop stops, the death check included.
		if (isAutomaticMode && !((s_CardParams) GetComponent(typeof(s_CardParams))).isDead)
		{
			// Elapsed time must be strictly greater than the interval: with 0.5, a scan runs once
			// 0.5 s has been passed.
			if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
			{
				aiStateMashine();
				lastAutomaticMashineTime = Time.time;
			}
			else
			{
			}
			// creatureCanAttackTime is reset when a shot resolves, so speedAttack counts from the
			// end of the previous fireball, not from its launch.
			if (!(Time.time - creatureCanAttackTime <= ((s_CardParams) GetComponent(typeof(s_CardParams))).speedAttack) && _isCurrentAttackForTargetFinal)
			{
				creatureCanAttack = true;
				creatureCanAttackTime = Time.time;
			}
			else
			{
			}
			// Checked at most every 0.1 s.
			if (!(Time.time - deathCheckTime <= 0.1f))
			{
				if (((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR <= 0)
				{
					StartCoroutine(getToDeath());
				}
				else
				{
				}
				deathCheckTime = Time.time;
			}
			else
			{
			}
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Marks the card dead, which stops Update, and removes it from the tower registry without
	/// destroying the object or playing an animation.
	/// </summary>
	public virtual void s_AI_tower_LodgeMunchkins_command_GotMonkey ()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		// The key is row + "_" + cell; row 2, cell 5 gives "2_5".
		Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams) GetComponent(typeof(s_CardParams))).cell.ToString()));
	}
	
	private IEnumerator getToDeath ()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		// Waits for the length that setAnimation returns for the death clip, then 0.2 s more.
		yield return new WaitForSeconds(((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
		// The components can still be read here because Unity carries out Destroy at the end of
		// the frame.
		Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams) GetComponent(typeof(s_CardParams))).cell.ToString()));
	}
	
	/// <summary>
	/// Looks through the mobs in this tower's row. A mob is skipped if it is dead, labelled
	/// "ozmonkey", scared, or a dwarf not on the ground. Of the rest, it keeps the one whose
	/// cellForward is between -1 and the tower's cell and is highest. Example: tower cell 4, mobs
	/// at 2, 4 and 6 gives 4. A tie keeps the mob met first, because the test is strict.
	/// </summary>
	public virtual UnityScript.Lang.Array getOnDistanceEnemyForDamaging ()
	{
		GameObject selected = null;
		bool isEnemyExist = false;
		// Starting at -2 lets a mob at cell -1 still be chosen.
		int closest = -2;
		foreach(DictionaryEntry deb in ((System.Collections.Hashtable) Global._mobs[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()]))
		{
			int thisCellForward = ((s_NpcParams) ((GameObject) ((System.Collections.Hashtable) deb.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
			bool deadlabel = ((s_NpcParams) ((GameObject) ((System.Collections.Hashtable) deb.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
			bool check1 = ((s_NpcParams) ((GameObject) ((System.Collections.Hashtable) deb.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
			bool scaryLabel = ((s_NpcParams) ((GameObject) ((System.Collections.Hashtable) deb.Value)["go"]).GetComponent(typeof(s_NpcParams))).isScared;
			bool dwarfcheck = ((s_NpcParams) ((GameObject) ((System.Collections.Hashtable) deb.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "dwarf";
			bool check2 = false;
			if (dwarfcheck && ((s_AI_npc_Dwarf) ((GameObject) ((System.Collections.Hashtable) deb.Value)["go"]).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
			{
				check2 = true;
			}
			else
			{
			}
			// Other mobs always pass this gate; dwarves pass only when grounded.
			if (!(dwarfcheck) || dwarfcheck && (check2 != false))
			{
				if (!(deadlabel) && !(check1) && !(scaryLabel) && thisCellForward <= ((s_CardParams) GetComponent(typeof(s_CardParams))).cell && thisCellForward > closest && thisCellForward >= -1)
				{
					closest = thisCellForward;
					selected = (GameObject) ((System.Collections.Hashtable) deb.Value)["go"];
					isEnemyExist = true;
				}
				else
				{
				}
			}
			else
			{
			}
		}
		if (selected == null)
		{
			// The placeholder is returned with the flag left false, so aiStateMashine will not
			// fire at it.
			selected = (GameObject) Global._battleEmptyEnemy[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
		}
		else
		{
		}
		return new UnityScript.Lang.Array(selected, isEnemyExist);
	}
	
	/// <summary>
	/// Plays the sound, waits 0.1 s, then checks the target again because it may be gone by then.
	/// With no target it calls destroyFireballSpellGO(null), only to stamp the cooldown and mark
	/// the attack finished.
	/// </summary>
	public virtual IEnumerator s_AI_tower_LodgeMunchkins_command_makeDamageForCurrentTarget ()
	{
		if (_aiCurrentTarget != null)
		{
		Global._playSound(gameObject, "sound_obj_towers_lodgemunchkins_attack");
		yield return new WaitForSeconds(0.1f);
		if (_aiCurrentTarget != null)
		{
		// The fireball appears 2 units above the tower.
		GameObject spellFlyGO = (GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_fireball_fly"), new Vector3(gameObject.transform.position.x, (gameObject.transform.position.y + 2), gameObject.transform.position.z), Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellFlyGO));
		// 50 is the largest number of re-aim steps.
		StartCoroutine(go_fire_effects(spellFlyGO, 50));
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
	
	IEnumerator go_fire_effects (GameObject spellFlyGO, int depth)
	{
		float npcGoDistanceWhileFireBallFly = 0;
		float fireDistance = 0;
		
		if (_aiCurrentTarget != null)
		{
			// If the fireball's x, less the global offset, is past the target's x, the target
			// becomes the row's placeholder.
			if (!(spellFlyGO.transform.position.x - Global._offset_shell_charge <= _aiCurrentTarget.transform.position.x))
			{
				_aiCurrentTarget = (GameObject) Global._battleEmptyEnemy[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
			}
			else
			{
			}
			GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT");
			iTween.Stop(spellFlyGO);
			fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
			// While still far and steps remain, the fireball flies toward a lead point, waits two
			// thirds of the flight time and recurses. Example: distance 5 at speed 10 gives 0.5 s,
			// a lead of 0.5·walkSpeed and a wait of about 0.33 s.
			if (!(fireDistance <= explosion_fireDistance) && (depth > 0))
			{
				float someTime = fireDistance * 1f / (fireBallSpeed * 1f);
				npcGoDistanceWhileFireBallFly = someTime * ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).walkSpeed * 1;
				if (((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing)
				{
					// Mobs going forward move toward negative x, so the lead is subtracted.
					npcGoDistanceWhileFireBallFly *= -1;
				}
				else
				{
				}
				iTween.MoveTo(spellFlyGO, (Hashtable)new Boo.Lang.Hash() {{"x",hitpoint.transform.position.x + (!((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMoving ? 0 : npcGoDistanceWhileFireBallFly)},{"y",hitpoint.transform.position.y},{"z",hitpoint.transform.position.z},{"time",someTime},{"delay",0},{"easetype","linear"}});
				yield return new WaitForSeconds(someTime / 1.5f);
				StartCoroutine(go_fire_effects(spellFlyGO, (depth - 1)));
			}
			else if (_aiCurrentTarget != null)
			{
				iTween.Stop(spellFlyGO);
				fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
				npcGoDistanceWhileFireBallFly = fireDistance * 1f / (fireBallSpeed * 1f) * ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).walkSpeed * 1;
				if (((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing)
				{
					npcGoDistanceWhileFireBallFly *= -1;
				}
				else
				{
				}
				iTween.MoveTo(spellFlyGO, (Hashtable)new Boo.Lang.Hash() {{"x",hitpoint.transform.position.x + (!((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMoving ? 0 : npcGoDistanceWhileFireBallFly)},{"y",hitpoint.transform.position.y},{"z",hitpoint.transform.position.z},{"time",(fireDistance * 1f / (fireBallSpeed * 1f))},{"delay",0},{"easetype","linear"}});
				yield return new WaitForSeconds(fireDistance * 1f / (fireBallSpeed * 1f));
				if (_aiCurrentTarget != null)
				{
				GameObject spellBumGO = (GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget.transform.position.x, (_aiCurrentTarget.transform.position.y + 0.4f), _aiCurrentTarget.transform.position.z), Quaternion.identity);
				Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellBumGO));
				// A random value between the card's minimum and maximum damage, rounded down to an
				// int, then raised by the call-to-arms bonus.
				int damage = Mathf.FloorToInt(UnityEngine.Random.Range(((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MAX));
				damage = Global.increaseDamageForSpellCallToArms(damage);
				Global._playSound(_aiCurrentTarget, "sound_obj_towers_lodgemunchkins_hit");
				bool isCrit = Global._calculateCritHit(((s_CardParams) GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams) GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_MAX);
				((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
				Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(isCrit, _aiCurrentTarget));
				// The normal cleanup keeps the fireball for 5 s and re-arms the cooldown.
				destroyFireballSpellGO(spellFlyGO);
				// The explosion's emitters are switched off after 1 s, and it is destroyed 5 s
				// after that.
				yield return new WaitForSeconds(1);
				if (spellBumGO != null)
				{
					Global.TurnOffEmittersHierarchy(spellBumGO.transform);
				}
				else
				{
				}
				if (spellBumGO != null)
				{
					Global.WaiterDestroyer(spellBumGO, 5);
				}
				else
				{
				}
				}
				else
				{
					// The target disappeared during the final flight, so the fireball is removed
					// quickly and no damage is dealt.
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
	/// Switches off emitters, destroys the object after 5 s and ends the attack; Update needs the
	/// finished flag to re-arm.
	/// </summary>
	private void destroyFireballSpellGO (GameObject spellFlyGO)
	{
		if (spellFlyGO != null)
		{
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		}
		else
		{
		}
		if (spellFlyGO != null)
		{
			Global.WaiterDestroyer(spellFlyGO, 5);
		}
		else
		{
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}
	
	/// <summary>
	/// Same as destroyFireballSpellGO, but destroys after 0.3 s for aborted shots.
	/// </summary>
	private void destroyFireballSpellGOFast (GameObject spellFlyGO)
	{
		if (spellFlyGO != null)
		{
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		}
		else
		{
		}
		if (spellFlyGO != null)
		{
			Global.WaiterDestroyer(spellFlyGO, 0.3f);
		}
		else
		{
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}
	
	public virtual void s_AI_tower_LodgeMunchkins_SPELL_spellmagicalbarrier ()
	{
		// The barrier effect spawns at the tower, goes into the "newbattle" destroy group and is
		// pushed onto the shared barrier list.
		GameObject effectSpellMagicalBarrierClone_ = (GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", effectSpellMagicalBarrierClone_));
		Global._commonSpellMagicbarrierEffs.Push(effectSpellMagicalBarrierClone_);
	}
	
	public virtual void s_AI_tower_LodgeMunchkins_SPELL_spellcalltoarms ()
	{
		GameObject effectSpellCalltoarmsClone_ = (GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
		// Raised 4.5 units above the tower.
		effectSpellCalltoarmsClone_.transform.position = new Vector3(effectSpellCalltoarmsClone_.transform.position.x, (effectSpellCalltoarmsClone_.transform.position.y + 4.5f), effectSpellCalltoarmsClone_.transform.position.z);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", effectSpellCalltoarmsClone_));
		Global._commonSpellCalltoarmsEffs.Push(effectSpellCalltoarmsClone_);
	}
	
	/// <summary>
	/// Sets life to -10 so the next death check in Update kills the tower, and the linked paling
	/// too when isPaling is set. That check runs only in automatic mode. Cards already dead are
	/// left alone.
	/// </summary>
	public virtual void s_AI_tower_LodgeMunchkins_command_BrakeBuilding ()
	{
		if (!((s_CardParams) GetComponent(typeof(s_CardParams))).isDead)
		{
			if (((s_CardParams) GetComponent(typeof(s_CardParams))).isPaling)
			{
				((s_CardParams) ((s_CardParams) GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
				((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
			else
			{
				((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
		}
		else
		{
		}
	}
	
	public virtual void Main ()
	{
	}
}
