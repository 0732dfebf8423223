/*
 * Implements a one-shot mine trap that sits on a row and cell of the battlefield. Update polls on
 * a randomized interval, and aiStateMashine looks up the first living mob in the same row that
 * stands on the mine's cell. If the mine is armed, it starts the detonation coroutine. Arming is
 * separate: after BeginBeAutomaticBoy, Update sets creatureCanAttack once more than speedAttack
 * seconds have passed since Start. Detonation plays effects, damages mobs in the mine's cell and
 * its two neighbours through setDamageToNpcsUnderAttacked, then marks the card dead, destroys the
 * object and removes its "row_cell" key from Global._traps.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_AI_tower_Mine : MonoBehaviour {
	
	/// <summary>
	/// Armed flag. It stays false until automatic mode has run past speedAttack, and it is cleared
	/// again when detonation starts so the coroutine launches only once.
	/// </summary>
	public bool creatureCanAttack = false;			 
	/// <summary>
	/// Set only in Start, so arming measures speedAttack from when the mine was placed, not from
	/// when automatic mode began.
	/// </summary>
	private float creatureCanAttackTime;
	
	public float automaticMashineIntervalMin = 0.5f;
	public float automaticMashineIntervalMax  = 0.5f;
	
	private bool isAutomaticMode;
	
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	private GameObject _aiCurrentTarget;

	/// <summary>
	/// Name of the one "ozmonkey" object this mine may damage; setDamageToNpcsUnderAttacked skips
	/// any other monkeys in range.
	/// </summary>
	public string _monkeyName  =string.Empty;
	/// <summary>
	/// Set true as soon as the detonation coroutine begins.
	/// </summary>
	public bool thisMineHasLunched;
	
	
	public virtual void Start(){
		creatureCanAttackTime = Time.time;
	}
	
	/// <summary>
	/// Rolls the first polling interval and restarts its timer; arming then happens in Update.
	/// </summary>
	public  virtual void s_AI_tower_Mine_command_BeginBeAutomaticBoy(){
	    automaticMashineIntervalReal = Random.Range(this.automaticMashineIntervalMin,this.automaticMashineIntervalMax);
		isAutomaticMode = true;
		this.lastAutomaticMashineTime = Time.time;
	}
	public  virtual void s_AI_tower_Mine_command_StopBeAutomaticBoy(){
	    isAutomaticMode = false;	
	    lastAutomaticMashineTime = Time.time;
	}
	
	/// <summary>
	/// Runs whether or not automatic mode is on. It only detonates when a live, non-mad target is
	/// found and the mine is armed, and it re-rolls the next polling interval every time.
	/// </summary>
	private void aiStateMashine(){
	    _aiCurrentTarget = getOnDistanceEnemyForDamaging();
		if (_aiCurrentTarget != null && 
			!(_aiCurrentTarget.GetComponent(typeof(s_NpcParams)) as s_NpcParams).isDead && 
			!(_aiCurrentTarget.GetComponent(typeof(s_NpcParams)) as s_NpcParams).isMadness && 
			creatureCanAttack){
			creatureCanAttack = false;
			StartCoroutine(s_AI_tower_Mine_command_makeDamageForCurrentTarget());
	   }
	   automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
	   lastAutomaticMashineTime = Time.time;
	}
	public  virtual void Update(){
		var self_ =this;
		if ((GetComponent(typeof(s_CardParams)) as s_CardParams).isDead) return;
		// Polls once the elapsed time exceeds the current random interval. For example, with an
		// interval of 0.5 and the last poll at 10.0, the next poll fires on the first frame after
		// 10.5.
		if (!(Time.time - this.lastAutomaticMashineTime <= this.automaticMashineIntervalReal)){
			self_.aiStateMashine();
			this.lastAutomaticMashineTime = Time.time;
		}
		if (!this.isAutomaticMode) return;
		// Arming turns automatic mode back off, so it happens once per BeginBeAutomaticBoy call.
		if (!(Time.time - this.creatureCanAttackTime <= (GetComponent(typeof(s_CardParams)) as s_CardParams).speedAttack)){
			this.isAutomaticMode = false;
			this.creatureCanAttack = true;
		}
	}
	/// <summary>
	/// Returns the first non-dead mob in the mine's row, in Hashtable enumeration order, whose
	/// forward or backward cell equals the mine's cell. Returns null if the row has no entry or
	/// nothing matches. Each row entry's value is a Hashtable holding the mob under "go".
	/// </summary>
	public virtual GameObject getOnDistanceEnemyForDamaging (){
		if ( Global._mobs.ContainsKey( (GetComponent(typeof(s_CardParams)) as s_CardParams).row.ToString() ) ) {
		   Hashtable currentRow = ( Global._mobs[(GetComponent(typeof(s_CardParams)) as s_CardParams).row.ToString()] as Hashtable);
		   foreach(DictionaryEntry mob in currentRow){
				GameObject currObj = (( mob.Value as Hashtable)["go"] as GameObject);
				int cellForward  = (currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).cellForward;
				int cellBackward = (currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).cellBackward;
				bool dead = (currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).isDead;
				bool isMonkey = ((currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).label=="ozmonkey" ? true : false );
				if (!dead) 
					if (cellForward == (GetComponent(typeof(s_CardParams)) as s_CardParams).cell || cellBackward == (GetComponent(typeof(s_CardParams)) as s_CardParams).cell)
						return currObj;
		   }
		}
		return null;
	}
	public virtual IEnumerator s_AI_tower_Mine_command_makeDamageForCurrentTarget(){
		thisMineHasLunched = true;
		// A monkey target gets an extra 0.7 second delay before the hit.
		if (_aiCurrentTarget != null && (_aiCurrentTarget.GetComponent(typeof(s_NpcParams)) as s_NpcParams).label=="ozmonkey")
			 yield return new WaitForSeconds(0.7f);
		
		Global._playSound(gameObject,"sound_obj_traps_mine_hit");
		
		// Abs keeps the wait non-negative when the attack animation is shorter than 0.8 s; for
		// example, a 0.5 s animation gives a 0.3 s wait.
		yield return new WaitForSeconds(Mathf.Abs(((GetComponent(typeof(s_CardAnimationDistribution)) as s_CardAnimationDistribution).setAnimation("attack"))-0.8f));

		GameObject spellBumGO = (GameObject)(Object.Instantiate(
					Global.gass.Load("spells_spellfireball_exp"), 
					new Vector3(
								gameObject.transform.position.x,
								gameObject.transform.position.y+0.4f,
								gameObject.transform.position.z
								), 
					Quaternion.identity)
				);
    	// Registers the explosion with the destroy controller's "newbattleeffects" group.
    	Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattleeffects", spellBumGO}));
	
		// Damage is a random value between damage_MIN and damage_MAX, rounded down.
		var damage  =Mathf.FloorToInt(Random.Range(
					(GetComponent(typeof(s_CardParams)) as s_CardParams).damage_MIN,
					(GetComponent(typeof(s_CardParams)) as s_CardParams).damage_MAX)
				);
		setDamageToNpcsUnderAttacked(damage);				
		yield return new WaitForSeconds(0.1f);
		((GetComponent(typeof(s_CardParams)) as s_CardParams)).isDead = true;

		// Emitters are turned off first, and the effect object is kept for five seconds before it
		// is destroyed.
		if (spellBumGO!=null) Global.TurnOffEmittersHierarchy(spellBumGO.transform);
		if (spellBumGO!=null) Global.WaiterDestroyer(spellBumGO,5);
		yield return new WaitForSeconds(0.1f);	
		UnityEngine.Object.Destroy(gameObject);
		// Unity defers Destroy to the end of the frame, so the card's row and cell can still be
		// read here to build the trap key.
		Global._traps.Remove(((GetComponent(typeof(s_CardParams)) as s_CardParams)).row.ToString()+"_"+((GetComponent(typeof(s_CardParams)) as s_CardParams)).cell.ToString() );	

	}
	/// <summary>
	/// Damages mobs in the mine's row whose forward or backward cell is within one of the mine's
	/// cell; for cell 4 that means cells 3, 4 and 5. Dead mobs are skipped, and a monkey is hit
	/// only if its object name equals _monkeyName.
	/// </summary>
	private void setDamageToNpcsUnderAttacked(int damage){
            if ( Global._mobs.ContainsKey( (GetComponent(typeof(s_CardParams)) as s_CardParams).row.ToString() ) ) {
		        Hashtable currentRow = ( Global._mobs[(GetComponent(typeof(s_CardParams)) as s_CardParams).row.ToString()] as Hashtable);
				// Keys of mobs already hit, so a mob that matches at two offsets, such as forward
				// cell 4 and backward cell 5, loses life only once.
				ArrayList hitMobs = new ArrayList();
				for (int i =-1; i<=1; i++) {
		   			foreach(DictionaryEntry mob in currentRow){
						if (hitMobs.Contains(mob.Key)) continue;
						GameObject currObj = (( mob.Value as Hashtable)["go"] as GameObject);
						
                        int cellForward  = (currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).cellForward;
						int cellBackward = (currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).cellBackward;			
						bool dead = (currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).isDead;
						bool isMonkey = ((currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).label=="ozmonkey" ? true : false );
                            
                        if (!dead && !isMonkey &&  
							(cellForward == (GetComponent(typeof(s_CardParams)) as s_CardParams).cell+i || 
							 cellBackward == (GetComponent(typeof(s_CardParams)) as s_CardParams).cell+i)||
							!dead && isMonkey && _monkeyName  == currObj.name && 
                            (cellForward == (GetComponent(typeof(s_CardParams)) as s_CardParams).cell+i || 
							 cellBackward == (GetComponent(typeof(s_CardParams)) as s_CardParams).cell+i))
								{
									hitMobs.Add(mob.Key);
									// The crit roll uses the card's crit chances and the mob's
									// current and maximum life. Its result is only passed along
									// with the strike message; the damage subtracted stays the
									// same.
									bool critHit = Global._calculateCritHit((GetComponent(typeof(s_CardParams)) as s_CardParams)._chanceForCritToHealthNpc,
									(GetComponent(typeof(s_CardParams)) as s_CardParams)._chanceForCritToIllNpc,
									(currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).life_CUR,
									(currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).life_MAX
									);
									(currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).life_CUR     = (currObj.GetComponent(typeof(s_NpcParams)) as s_NpcParams).life_CUR-damage;
									// Monkeys go straight to their death animation; other mobs get
									// the tower strike visual through the global bus.
									if (isMonkey)
					   				    (currObj.GetComponent(typeof(s_CreatureAnimationController)) as s_CreatureAnimationController).setDeathAnimation();
									else
										Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", 
										new UnityScript.Lang.Array(new object[]{critHit, currObj})
										);			
								}
					}	
				}
		}	
	}
	/// <summary>
	/// Marks the mine dead and removes its trap key without destroying the object; after this,
	/// Update returns early every frame.
	/// </summary>
	public virtual void s_AI_tower_Mine_command_GotMonkey(){
		((GetComponent(typeof(s_CardParams)) as s_CardParams)).isDead = true;
		Global._traps.Remove(((GetComponent(typeof(s_CardParams)) as s_CardParams)).row.ToString() +"_"+((GetComponent(typeof(s_CardParams)) as s_CardParams)).cell.ToString());			
	}
	/// <summary>
	/// A living, armed mine detonates when broken; an unarmed one is marked dead, destroyed and
	/// unregistered without exploding.
	/// </summary>
	public virtual void s_AI_tower_Mine_command_BrakeBuilding(){
		if (!((GetComponent(typeof(s_CardParams)) as s_CardParams).isDead)){
			if (creatureCanAttack) 
				StartCoroutine(s_AI_tower_Mine_command_makeDamageForCurrentTarget());
			else{
				((GetComponent(typeof(s_CardParams)) as s_CardParams)).isDead = true;
				UnityEngine.Object.Destroy(gameObject);
				Global._traps.Remove(((GetComponent(typeof(s_CardParams)) as s_CardParams)).row.ToString()+"_"+((GetComponent(typeof(s_CardParams)) as s_CardParams)).cell.ToString()  );	
			}
		}
	}
}
