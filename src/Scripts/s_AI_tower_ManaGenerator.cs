/*
 * Runs a mana-producing tower. While automatic mode is on and the card is alive, Update polls on a
 * randomized interval. Each poll starts s_AITowerController_command_createMana if the speedAttack
 * cooldown has passed, and that coroutine registers a mana bubble in
 * Global._managenerator_manaproduct and asks the update controller to time it. Update also checks
 * life every 0.1 s and starts getToDeath when life_CUR drops to zero or below; this is how
 * BrakeBuilding's life change ends the tower.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_AI_tower_ManaGenerator : MonoBehaviour {
	
	/// <summary>
	/// Cooldown flag; it starts true so the first poll produces mana at once.
	/// </summary>
	public bool creatureCanAttack = true;			 
	private float creatureCanAttackTime;
	
	
	public float automaticMashineIntervalMin = 0.5f;
	public float automaticMashineIntervalMax = 0.5f;
	
	private bool isAutomaticMode;
	
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	
	private float deathCheckTime;
	private float lastIdleMusikTime;
	
	
	private GameObject someFX_spellmagicbarrier;
	private GameObject someFX_spellcalltoarms;	
	
	public virtual void Start(){
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}

	public  virtual void s_AI_tower_ManaGenerator_command_BeginBeAutomaticBoy(){
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}
	public  virtual void s_AI_tower_ManaGenerator_command_StopBeAutomaticBoy(){
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;	
	}
	/// <summary>
	/// Clearing the flag and stamping creatureCanAttackTime starts the cooldown, which Update ends
	/// after speedAttack seconds.
	/// </summary>
	private void aiStateMashine(){
		var self_ =this;
			if (this.creatureCanAttack){
				this.creatureCanAttack = false;
				self_.StartCoroutine(self_.s_AITowerController_command_createMana());
				this.creatureCanAttackTime = Time.time;
			}
		this.automaticMashineIntervalReal = Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
		this.lastAutomaticMashineTime = Time.time;
	}
	public  virtual void Update(){
		var self_ =this;
		// Nothing below runs outside automatic mode, including the death check.
		if (!(this.isAutomaticMode && !(GetComponent(typeof(s_CardParams)) as s_CardParams).isDead)) return;
		if (!(Time.time - this.lastAutomaticMashineTime <= this.automaticMashineIntervalReal)){
			self_.aiStateMashine();
			this.lastAutomaticMashineTime = Time.time;
		}
		if (!(Time.time - this.creatureCanAttackTime <= (GetComponent(typeof(s_CardParams)) as s_CardParams).speedAttack)){
			this.creatureCanAttack = true;
			this.creatureCanAttackTime = Time.time;
		}
		if (!(Time.time - this.deathCheckTime <= 0.1f)){
			if ((GetComponent(typeof(s_CardParams)) as s_CardParams).life_CUR <= 0) self_.StartCoroutine(self_.getToDeath());
			this.deathCheckTime = Time.time;
		}
		// Only restarts a 15 second timer.
		if (!(Time.time - this.lastIdleMusikTime <= 15)) 
			this.lastIdleMusikTime = Time.time;
	}
	/// <summary>
	/// Marks the tower dead and removes its Global._towers key without destroying the object.
	/// </summary>
	public  virtual void s_AI_tower_ManaGenerator_command_GotMonkey(){
		((GetComponent(typeof(s_CardParams)) as s_CardParams)).isDead = true;
		Global._towers.Remove(((GetComponent(typeof(s_CardParams)) as s_CardParams)).row.ToString()+"_"+((GetComponent(typeof(s_CardParams)) as s_CardParams)).cell.ToString());	
	}
	/// <summary>
	/// isDead is set before any wait, so Update's early return stops later death checks from
	/// starting this coroutine again.
	/// </summary>
	private IEnumerator getToDeath(){
		((GetComponent(typeof(s_CardParams)) as s_CardParams)).isDead = true;

		yield return new WaitForSeconds(((GetComponent(typeof(s_CardAnimationDistribution)) as s_CardAnimationDistribution)).setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Destroy(gameObject);
		Global._towers.Remove(((GetComponent(typeof(s_CardParams)) as s_CardParams)).row.ToString()+"_"+((GetComponent(typeof(s_CardParams)) as s_CardParams)).cell.ToString());	
	}
	private IEnumerator s_AITowerController_command_createMana(){
		// Waits for the attack animation length minus 0.8 s before producing mana.
		yield return new WaitForSeconds((GetComponent(typeof(s_CardAnimationDistribution)) as s_CardAnimationDistribution).setAnimation("attack")-0.8f);
		var damage  =Mathf.FloorToInt(Random.Range(
					(GetComponent(typeof(s_CardParams)) as s_CardParams).damage_MIN,
					(GetComponent(typeof(s_CardParams)) as s_CardParams).damage_MAX
					)
				);	
        // Random.Range with integers excludes the maximum, so each part runs from 1111 to 9998.
        // Hashtable.Add throws if a generated name already exists.
        string manaName = "mana_" + Random.Range(1111,9999).ToString()+"_"+Random.Range(1111,9999).ToString();			
				// The produced amount is stored as a string under "value", together with the
				// tower's row and a random horizontal destination from -50 to 49.
				Global._managenerator_manaproduct.Add(manaName, new Hashtable(){
					{"pos", gameObject.transform.position},
					{"value", damage.ToString()},
					{"isExists", true},
					{"xshift",0},
					{"yshift",0},
					{"up", true},
				    {"mrow",(GetComponent(typeof(s_CardParams)) as s_CardParams).row.ToString() },
					{"xshiftdestination", Random.Range(-50,50)}	
				});
				
				Global.globalBus.SendMessage("c_UpdateController_command_setManaBubbleOnTimer",manaName);
	}
	public virtual void s_AI_tower_ManaGenerator_SPELL_spellmagicalbarrier(){
		GameObject spellmagicbarrier  = (GameObject)(UnityEngine.Object.Instantiate(
					Global.gass.Load("spells_spellmagicalbarrier"), 
					transform.position, 
					Quaternion.identity)
				);
    	// After it is registered with the "newbattle" destroy group, the barrier effect is also
    	// pushed onto the shared Global._commonSpellMagicbarrierEffs stack.
    	Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattle", spellmagicbarrier}));

		Global._commonSpellMagicbarrierEffs.Push( spellmagicbarrier );		
				
	}
	public virtual void s_AI_tower_ManaGenerator_SPELL_spellcalltoarms(){
						
	}
	/// <summary>
	/// Breaking sets life to -10, and also on the linked paling card when isPaling is set. The 0.1
	/// s check in Update then starts getToDeath, but only while automatic mode is on.
	/// </summary>
	public virtual void s_AI_tower_ManaGenerator_command_BrakeBuilding(){
		if (!((GetComponent(typeof(s_CardParams)) as s_CardParams).isDead)){
			if ((GetComponent(typeof(s_CardParams)) as s_CardParams).isPaling){
				(((GetComponent(typeof(s_CardParams)) as s_CardParams).palingGO.GetComponent(typeof(s_CardParams))) as s_CardParams).life_CUR = -10;
				(GetComponent(typeof(s_CardParams)) as s_CardParams).life_CUR = -10;
			}else (GetComponent(typeof(s_CardParams)) as s_CardParams).life_CUR = -10;
		}
	}
}
