/*
 * Controls one star fired by s_AI_tower_StarTower. startFlyForDamage turns the star to one of five
 * yaw angles, moves it 50 units along z over 5 s and then destroys it. While it flies, Update maps
 * its position to a grid row and cell each frame. It hits the first eligible mob in that exact
 * cell with random damage, scaled by the call-to-arms spell, and a crit roll. After the hit the
 * star stops flying and schedules its own removal.
 */
using System;
using Boo.Lang;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class s_AI_tower_StarTower_Star : MonoBehaviour
{
	public int damage_MIN;

	public int damage_MAX;

	public float _chanceForCritToHealthNpc;

	public float _chanceForCritToIllNpc;

	private bool _isFlying;

	/// <summary>
	/// -5 is a placeholder cell until the first flying frame sets the real position.
	/// </summary>
	private int cRow;

	private int cCell;

	/// <summary>
	/// Maps the direction index, as a string, to yaw degrees: "1" is 45, "2" is 135, "3" is -45,
	/// "4" is -135 and "5" is -90.
	/// </summary>
	private Hashtable _mapDir;

	public s_AI_tower_StarTower_Star()
	{
		damage_MIN = 1;
		damage_MAX = 10;
		_chanceForCritToHealthNpc = 15f;
		_chanceForCritToIllNpc = 30f;
		cRow = -5;
		cCell = -5;
		Hash hash = new Hash();
		((Hashtable)hash).Add((object)"1", (object)45);
		((Hashtable)hash).Add((object)"2", (object)135);
		((Hashtable)hash).Add((object)"3", (object)(-45));
		((Hashtable)hash).Add((object)"4", (object)(-135));
		((Hashtable)hash).Add((object)"5", (object)(-90));
		_mapDir = new Hashtable((IDictionary)hash);
	}

	public virtual IEnumerator startFlyForDamage(int dir)
	{
		// The yaw is applied before _isFlying and the tween start, so the star faces its direction
		// from the first frame it can hit anything.
		gameObject.transform.Rotate(0f, RuntimeServices.UnboxSingle(_mapDir[(object)dir.ToString()]), 0f);
		_isFlying = true;
		iTween.MoveAdd(gameObject, (Hashtable)new Hash
		{
			{ "x", 0 },
			{ "y", 0 },
			{ "z", 50 },
			{ "time", 5 },
			{ "delay", 0 },
			{ "easetype", "linear" }
		});
		// Used only when nothing was hit; after a hit, WaiterDestroyer removes the star sooner.
		yield return new WaitForSeconds(5f);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Update()
	{
		if (!_isFlying)
		{
			return;
		}
		cRow = Global.getRowByVector3(gameObject.transform.position, false);
		cCell = Global.getCellByVector3(gameObject.transform.position, false);
		// Only mobs in the star's current row are scanned.
		object rowMobs = Global._mobs[cRow.ToString()];
		if (!(rowMobs is Hashtable))
		{
			rowMobs = RuntimeServices.Coerce(rowMobs, typeof(Hashtable));
		}
		Hashtable mobs = (Hashtable)rowMobs;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(mobs);
		while (enumerator.MoveNext())
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
			if (RuntimeServices.EqualityOperator(((Hashtable)dictionaryEntry.Value)[(object)"go"], (object)null))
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
			// Dwarves not on the ground can't be hit; grounded dwarves can.
			if (isDwarf && !(isDwarf && isDwarfOnTheGround))
			{
				continue;
			}
			if (isDead || isMonkey)
			{
				continue;
			}
			// Both the row and the forward cell must match the star's current cell.
			if (!(row == cRow))
			{
				continue;
			}
			if (!(cellForward == cCell))
			{
				continue;
			}
			object targetObject = ((Hashtable)dictionaryEntry.Value)[(object)"go"];
			if (!(targetObject is GameObject))
			{
				targetObject = RuntimeServices.Coerce(targetObject, typeof(GameObject));
			}
			GameObject target = (GameObject)targetObject;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			// Both arguments are int, so the integer Random.Range is used and its upper bound is
			// excluded. The defaults 1 and 10 give damage from 1 to 9.
			int damage = Mathf.FloorToInt(UnityEngine.Random.Range(damage_MIN, damage_MAX));
			damage = Global.increaseDamageForSpellCallToArms(damage);
			Global._playSound(target, "sound_obj_towers_startower_hit");
			// The crit roll uses the target's life before this hit's damage is taken off.
			bool isCrit = Global._calculateCritHit(_chanceForCritToHealthNpc, _chanceForCritToIllNpc, ((s_NpcParams)target.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)target.GetComponent(typeof(s_NpcParams))).life_MAX);
			((s_NpcParams)target.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)target.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
			Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", (object)new UnityScript.Lang.Array(new object[2] { isCrit, target }));
			// Each star hits at most one mob: it is removed after 0.2 s, stops flying, and the
			// loop ends.
			Global.WaiterDestroyer(gameObject, 0.2f);
			_isFlying = false;
			break;
		}
	}

	public virtual void Main()
	{
	}
}
