/*
 * Runs a wall tower that never attacks: Update only watches its life every 0.1 s, playing damage
 * animations at two thresholds and starting getToDeath at zero. The automatic-mode commands are
 * empty. The death coroutine sinks the wall, then destroys it and removes its row_cell key from
 * Global._towers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class s_AI_tower_SimpleWall : MonoBehaviour
{
	private float deathCheckTime;

	/// <summary>
	/// Each of these flags makes its damage animation play only once.
	/// </summary>
	private bool isDeath1;

	private bool isDeath2;

	public s_AI_tower_SimpleWall()
	{
	}

	public virtual void Start()
	{
		deathCheckTime = Time.time;
	}

	public virtual void s_AI_tower_SimpleWall_command_BeginBeAutomaticBoy()
	{
	}

	public virtual void s_AI_tower_SimpleWall_command_StopBeAutomaticBoy()
	{
	}

	public virtual void Update()
	{
		s_AI_tower_SimpleWall self = this;
		if (((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			return;
		}
		if (!(Time.time - deathCheckTime <= 0.1f))
		{
			// In this else-if chain one check plays at most one step. With life_MAX 90 the
			// thresholds are 60 and 30. A wall that drops from 90 to 0 at once plays death1, then
			// death2, then starts dying, on three checks about 0.2 s apart.
			if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= ((s_CardParams)GetComponent(typeof(s_CardParams))).life_MAX / 3 * 2 && !isDeath1)
			{
				isDeath1 = true;
				((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death1");
			}
			else if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= ((s_CardParams)GetComponent(typeof(s_CardParams))).life_MAX / 3 && !isDeath2)
			{
				isDeath2 = true;
				((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death2");
			}
			else if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= 0)
			{
				StartCoroutine_Auto(self.getToDeath());
			}
			deathCheckTime = Time.time;
		}
	}

	/// <summary>
	/// Marks the wall dead and removes its row_cell key without destroying it; Update returns early
	/// from then on.
	/// </summary>
	public virtual void s_AI_tower_SimpleWall_command_GotMonkey()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString()));
	}

	/// <summary>
	/// Sets isDead first so Update stops and the coroutine starts only once. After the death
	/// animation it starts a 2 s linear iTween move 10 units down, but destroys the wall after 0.8
	/// s, before the move finishes.
	/// </summary>
	private IEnumerator getToDeath()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		yield return new WaitForSeconds(((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		GameObject wall = this.gameObject;
		Hashtable hashtable = new Hash();
		hashtable.Add("x", this.gameObject.transform.position.x);
		hashtable.Add("y", this.gameObject.transform.position.y - 10);
		hashtable.Add("z", this.gameObject.transform.position.z);
		hashtable.Add("time", 2);
		hashtable.Add("delay", 0);
		hashtable.Add("easetype", "linear");
		iTween.MoveTo(wall, hashtable);
		yield return new WaitForSeconds(0.8f);
		UnityEngine.Object.Destroy(gameObject);
		Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString()));
	}

	public virtual void s_AI_tower_SimpleWall_SPELL_spellmagicalbarrier()
	{
		GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[2] { "newbattle", effect }));
		Global._commonSpellMagicbarrierEffs.Push(effect);
	}

	/// <summary>
	/// Sets life_CUR to -10, and on palingGO too when isPaling, so the death checks play any damage
	/// steps not yet shown and then start getToDeath.
	/// </summary>
	public virtual void s_AI_tower_SimpleWall_command_BrakeBuilding()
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
