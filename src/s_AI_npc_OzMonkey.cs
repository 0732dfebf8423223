/*
 * A row-walking creature AI: once automatic mode is on, Update runs a decision step at a random
 * interval. Each step recomputes the creature's cell and looks for a tower or live mine on its own
 * or next cell. If one is found, the creature walks to it or attacks it. A finished attack
 * reparents the target onto the creature, and the creature then flies off and dies. With nothing
 * in reach, it walks forward cell by cell, picks up the row's emerald or an emerald bottle and
 * flies off, or heads for a fixed point and signals the game controller. State is shared through
 * the s_NpcParams component (row, cells, isMoving, isForwardGoing, isDead) and through Global
 * hashtables keyed by row or "row_cell". Hit, freeze and attack coroutines pause automatic mode or
 * movement and restore them afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime;
using System.Globalization;
using Boo.Lang;
using UnityScript.Lang;

    [System.Serializable]
public class s_AI_npc_OzMonkey : MonoBehaviour{
	/// <summary>
	/// Cleared when an attack starts; Update sets it back once speedAttack plus the attack clip
	/// length has passed since creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack;
	private float creatureCanAttackTime;	
	/// <summary>
	/// Bounds of the random delay between decision steps; both default to 0.2, so the delay is a
	/// fixed 0.2 seconds unless the fields are changed.
	/// </summary>
	public float automaticMashineIntervalMin;
	public float automaticMashineIntervalMax;
	/// <summary>
	/// Update runs decision steps only while this is true; hits, freezes and flight clear it
	/// through StopBeAutomaticBoy.
	/// </summary>
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	/// <summary>
	/// Refreshed on every decision step; the attack coroutine reads it again after its wait, when
	/// it may already have been destroyed, hence its null checks.
	/// </summary>
	private GameObject _aiCurrentTarget;
	/// <summary>
	/// Starts at 0, so the first life check runs once 0.2 seconds of game time have passed.
	/// </summary>
	private float deathCheckTime;
	public  bool isFreezed;
	/// <summary>
	/// Set for the whole hit reaction so overlapping hits are ignored until it ends.
	/// </summary>
	public  bool isUnderStrike;
	/// <summary>
	/// Only its length is read here: a non-empty stack lengthens hit delays by
	/// Global._icetower_percentslowage.
	/// </summary>
	public UnityScript.Lang.Array someFreezeStack;
	/// <summary>
	/// Emerald model spawned as a child 6 units above the creature when it picks up an emerald.
	/// </summary>
	public GameObject _someEmerald;
	
	/// <summary>
	/// Markers from Global.testDrawTileUnderNpc for the forward and backward cells; they are
	/// replaced on every decision step and destroyed at the end of the death sequence.
	/// </summary>
	private GameObject test_tile1;
	private GameObject test_tile2;

	public s_AI_npc_OzMonkey()
	{
		creatureCanAttack = true;
		automaticMashineIntervalMin = 0.2f;
		automaticMashineIntervalMax = 0.2f;
		someFreezeStack = new UnityScript.Lang.Array();
	}
	
	/// <summary>
	/// Stamps both timers at spawn so delays are measured from the moment the creature appears.
	/// </summary>
	public void Start(){
		creatureCanAttackTime = Time.time;
		lastAutomaticMashineTime = Time.time;
	}
	
	// MAIN HANDLER FROM PARENT CONTROLLER ################################################

	public void s_AI_npc_OzMonkey_command_BeginBeAutomaticBoy() /* _handler */
	{
		// Random.Range with floats includes both ends, so with min and max both 0.2 the interval
		// is exactly 0.2.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		// Resetting the timer makes the first decision step come one interval after automatic mode
		// begins, not on the next frame.
		lastAutomaticMashineTime = Time.time;
	}

	public void s_AI_npc_OzMonkey_command_StopBeAutomaticBoy() /* _handler */
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}
		
	/// <summary>
	/// One decision step. Cells are recomputed first because the target lookup and every branch
	/// below read cellForward and isForwardGoing.
	/// </summary>
	private void aiStateMashine() {
		calculateCurrentCells();

				// Old markers are destroyed before new ones are drawn, so at most two exist at a
				// time.
				if(test_tile1 != null) DestroyImmediate(test_tile1);
				if(test_tile2 != null) DestroyImmediate(test_tile2);

				test_tile1 = Global.testDrawTileUnderNpc(gameObject.GetComponent<s_NpcParams>().row, gameObject.GetComponent<s_NpcParams>().cellForward);
				test_tile2 = Global.testDrawTileUnderNpc(gameObject.GetComponent<s_NpcParams>().row, gameObject.GetComponent<s_NpcParams>().cellBackward);

		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		if(_aiCurrentTarget != null){
			// Distance is measured from a point shifted along x by xcenteroffset: minus when going
			// forward, plus when going back. For example, at x = 10 with offset 1 going forward,
			// it measures from x = 9. If the target is beyond distanceAttack, the creature walks
			// to it; otherwise it is in reach.
			if(
				(Vector3.Distance(
					 _aiCurrentTarget.transform.position, 
					 new Vector3(
						 gameObject.transform.position.x - gameObject.GetComponent<s_NpcParams>().xcenteroffset, 
						 gameObject.transform.position.y, 
						 gameObject.transform.position.z)
				 ) > gameObject.GetComponent<s_NpcParams>().distanceAttack 
			    && gameObject.GetComponent<s_NpcParams>().isForwardGoing) 
				||
				(Vector3.Distance(
					 _aiCurrentTarget.transform.position, 
					 new Vector3(
						 gameObject.transform.position.x + gameObject.GetComponent<s_NpcParams>().xcenteroffset, 
						 gameObject.transform.position.y, 
						 gameObject.transform.position.z)
				 ) > gameObject.GetComponent<s_NpcParams>().distanceAttack 
			    && !gameObject.GetComponent<s_NpcParams>().isForwardGoing) 
			)
			{			
				// Steps only while isMoving; hits, freezes and attacks clear it, so they keep the
				// creature still.
				if(gameObject.GetComponent<s_NpcParams>().isMoving) makeStepToAttackingTarget();	
			}
			else
			{
				// In reach: it attacks only when the cooldown has passed and it is moving;
				// otherwise it just stops tweening and stands.
				if(creatureCanAttack && gameObject.GetComponent<s_NpcParams>().isMoving) 
				{
					iTween.Stop(gameObject);
					//make damageeee
					creatureCanAttack = false;
					creatureCanAttackTime = Time.time;
					
					StartCoroutine(s_AI_npc_OzMonkey_command_makeDamageForCurrentTarget());
					
				}
				else
				{
					iTween.Stop(gameObject);
				}
			}
   		}
		else
		{
			// With no target: up to cell 8 while heading forward, it walks one cell on. Past cell
			// 8, it grabs the row's emerald if that still exists; otherwise it keeps heading for
			// the fixed point.
			if(gameObject.GetComponent<s_NpcParams>().cellForward <= 8 && gameObject.GetComponent<s_NpcParams>().isForwardGoing) {
				if(gameObject.GetComponent<s_NpcParams>().isMoving) makeStepForward();					
			}
			else
			{
				// Global._battleEmeralds is keyed by row as a string; each entry is a Hashtable
				// with "exists", "go" and "onthefield".
				if(Global._battleEmeralds.ContainsKey(gameObject.GetComponent<s_NpcParams>().row.ToString()) && Boo.Lang.Runtime.RuntimeServices.ToBool((Global._battleEmeralds[gameObject.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["exists"]) && gameObject.GetComponent<s_NpcParams>().cellForward > 8)
				{
					if(gameObject.GetComponent<s_NpcParams>().isMoving) makeEmeraldOnTopOfMob();
				}
				else
				{
					if(gameObject.GetComponent<s_NpcParams>().isForwardGoing && gameObject.GetComponent<s_NpcParams>().isMoving) 
					{
						makeStepForwardToEmeraldCastle();
					}
				}
			}
		}

		// Re-rolls the delay for the next decision step.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
	}

	/// <summary>
	/// Marks the row's emerald as gone and destroys its object, turns the creature's direction flag
	/// back, gives it an emerald copy to carry, and starts the flight.
	/// </summary>
	private void makeEmeraldOnTopOfMob () {

		((Global._battleEmeralds[gameObject.GetComponent<s_NpcParams>().row.ToString()] as Hashtable))["exists"] = false;
		Destroy((UnityEngine.Object)((Global._battleEmeralds[gameObject.GetComponent<s_NpcParams>().row.ToString()] as Hashtable))["go"]);

		gameObject.GetComponent<s_NpcParams>().isForwardGoing = false;
		gameObject.GetComponent<s_NpcParams>().isEmerald = true;

		_someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
		_someEmerald.transform.parent = gameObject.transform;
		_someEmerald.transform.localPosition = new Vector3(0, 6, 0);

		StartCoroutine(makeFly());

	}

	//#########################################################################
	//TECH/IMPORTANT FUNCTIONS
	//#########################################################################
	private void makeStepToAttackingTarget () {
		// Moves linearly to the target at walkSpeed, with time = distance / walkSpeed; for
		// example, 6 units at walkSpeed 2 takes 3 seconds. Each decision step stops the previous
		// tween and starts a new one.
		gameObject.GetComponent<s_NpcParams>().isMoving = true;		
		iTween.Stop(gameObject);
		
		Vector3 targetPlace = _aiCurrentTarget.transform.position;
		float nextDistance = Vector3.Distance(targetPlace, gameObject.transform.position);
		
		// Looking at a point at the creature's own height turns it only horizontally.
		gameObject.transform.LookAt(new Vector3(targetPlace.x, gameObject.transform.position.y, targetPlace.z));
		iTween.MoveTo(gameObject, iTween.Hash("x", targetPlace.x, "y", targetPlace.y, "z", targetPlace.z, "time", nextDistance * 1f / (gameObject.GetComponent<s_NpcParams>().walkSpeed * 1f), "delay", 0, "easetype", "linear"));				

		if(!gameObject.GetComponent<s_NpcParams>().isDead) 
		gameObject.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
	}

	/// <summary>
	/// While the row's emerald is still "onthefield", the call records
	/// Global._letNotLooseBattleTime, clears the flag and asks the controller to explode that
	/// emerald instead of moving. Later calls walk toward the fixed point.
	/// </summary>
	private void makeStepForwardToEmeraldCastle() {

		if(Boo.Lang.Runtime.RuntimeServices.ToBool((Global._battleEmeralds[gameObject.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"])) {
			Global._letNotLooseBattleTime = Time.time;
			(Global._battleEmeralds[gameObject.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"] = false;
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", gameObject.GetComponent<s_NpcParams>().row);
		}
		else 
		{
		gameObject.GetComponent<s_NpcParams>().isMoving = true;		
		iTween.Stop(gameObject);
		
		Vector3 targetPlace = new Vector3(-0.9429848f, 0, 15.65416f); // better to do not change it current implementation
		float nextDistance = Vector3.Distance(targetPlace, gameObject.transform.position);
		
		gameObject.transform.LookAt(new Vector3(targetPlace.x, gameObject.transform.position.y, targetPlace.z));
		iTween.MoveTo(gameObject, iTween.Hash("x", targetPlace.x, "y", targetPlace.y, "z", targetPlace.z, "time", nextDistance * 1f / (gameObject.GetComponent<s_NpcParams>().walkSpeed * 1f), "delay", 0, "easetype", "linear"));				

		if(!gameObject.GetComponent<s_NpcParams>().isDead) 
		gameObject.GetComponent<s_CreatureAnimationController>().setWalkAnimation();

		// For example, if the emerald was set to explode at t = 100, calls up to t = 104 only
		// walk. Each call after that, unless the fade-down counter is active, sends the
		// lose-battle message.
		if(!Global._isFadeDownCounterForLooseBattleGame && Time.time - Global._letNotLooseBattleTime > 4) Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");

		}
	}

	/// <summary>
	/// Targets the tile one cell ahead on the creature's row, or its current cellForward when
	/// scared. For example, cellForward 3 not scared gives tile (row, 4); scared gives (row, 3).
	/// </summary>
	private void makeStepForward() {
		gameObject.GetComponent<s_NpcParams>().isMoving = true;
		
		iTween.Stop(gameObject);

		int someRow = gameObject.GetComponent<s_NpcParams>().row;
		int someCell = gameObject.GetComponent<s_NpcParams>().cellForward;
		int someIsScared = 0;

		if(!gameObject.GetComponent<s_NpcParams>().isScared) someIsScared = 1; else someIsScared = 0;

		Vector3 targetPlace = Global.getVector3OfTileByRowCol(someRow, someCell + someIsScared, false, false);
		float nextDistance = Vector3.Distance(targetPlace, gameObject.transform.position);

		gameObject.transform.LookAt(new Vector3(targetPlace.x, gameObject.transform.position.y, targetPlace.z));
		iTween.MoveTo(gameObject, iTween.Hash("x", targetPlace.x, "y", targetPlace.y, "z", targetPlace.z, "time", nextDistance * 1f / (gameObject.GetComponent<s_NpcParams>().walkSpeed * 1f), "delay", 0, "easetype", "linear"));				
		
		if(!gameObject.GetComponent<s_NpcParams>().isDead) 
		gameObject.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
	}

	/// <summary>
	/// Setting isDead makes Update return at once, so no decision steps or life checks run during
	/// the flight. The creature is also removed from its row's table in Global._mobs.
	/// </summary>
	IEnumerator makeFly() { // gets higher and go to home

		gameObject.GetComponent<s_NpcParams>().life_CUR = 1000; // for no crit when be at home

		s_AI_npc_OzMonkey_command_StopBeAutomaticBoy();	
		gameObject.GetComponent<s_NpcParams>().isDead = true;

		(Global._mobs[gameObject.GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(gameObject.name);
			
		iTween.Stop(gameObject);
			
		Vector3 targetPlace = Global.getVector3OfTileByRowCol(gameObject.GetComponent<s_NpcParams>().row, gameObject.GetComponent<s_NpcParams>().cellForward, false, false);
		targetPlace.y = targetPlace.y + 60;
			
		float nextDistance = Vector3.Distance(targetPlace, gameObject.transform.position);
			
		// Rises above its current tile at four times walkSpeed; for example, about 60 units at
		// walkSpeed 5 takes about 3 seconds.
		iTween.MoveTo(gameObject, 
			iTween.Hash("x", targetPlace.x, "y", targetPlace.y, "z", targetPlace.z, "time", nextDistance * 1f / (gameObject.GetComponent<s_NpcParams>().walkSpeed * 4f), "delay", 0, "easetype", "linear"));
			
		if(!gameObject.GetComponent<s_NpcParams>().isDead) gameObject.GetComponent<s_CreatureAnimationController>().setWalkAnimation();

		// After 3 seconds, an emerald carrier clears its row's "onthefield" flag; the coroutine
		// then waits the flight time again before starting the death sequence.
		yield return new WaitForSeconds(3);

		if(gameObject.GetComponent<s_NpcParams>().isEmerald) (Global._battleEmeralds[gameObject.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"] = false;

		yield return new WaitForSeconds((nextDistance * 1f / (gameObject.GetComponent<s_NpcParams>().walkSpeed * 4f)));
		
		StartCoroutine(getToDeath());
	}

	/// <summary>
	/// Converts the position, shifted by xcenteroffset against the direction of travel, into a cell
	/// index. Only when that cell differs from cellForward is the old cell kept as cellBackward and
	/// the emerald bottles checked.
	/// </summary>
	private void calculateCurrentCells() {
		int prevabsCell = Global.getCellByVector3(new Vector3(gameObject.transform.position.x - gameObject.GetComponent<s_NpcParams>().xcenteroffset * (!(gameObject.GetComponent<s_NpcParams>().isForwardGoing) ? -1 : 1), gameObject.transform.position.y, gameObject.transform.position.z), false);
		
		if(prevabsCell != gameObject.GetComponent<s_NpcParams>().cellForward){
			
			gameObject.GetComponent<s_NpcParams>().cellBackward = gameObject.GetComponent<s_NpcParams>().cellForward;
			
		    
			// A bottle on the new cell in the same row is picked up: the creature turns back,
			// carries an emerald and the bottle object is destroyed. Destroyed bottles then
			// compare equal to null through Unity's operator, so later scans skip them.
			foreach (System.Collections.DictionaryEntry emeraldGoAndAvAble in Global._battleEmeraldBotles) { // "first" being a collecting --> its safe
				
				if(!((emeraldGoAndAvAble.Value as GameObject) == null) && (emeraldGoAndAvAble.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().cell == prevabsCell && (emeraldGoAndAvAble.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().row == gameObject.GetComponent<s_NpcParams>().row) {

				gameObject.GetComponent<s_NpcParams>().cellForward = prevabsCell;
					
				gameObject.GetComponent<s_NpcParams>().isForwardGoing = false;
				gameObject.GetComponent<s_NpcParams>().isEmerald = true;

						_someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
						_someEmerald.transform.parent = gameObject.transform;
						_someEmerald.transform.localPosition = new Vector3(0, 6, 0);

						gameObject.GetComponent<s_NpcParams>().cellForward = prevabsCell;
					Destroy(((emeraldGoAndAvAble.Value as GameObject)));
				
					// Returning right after the pickup ends the scan, so at most one bottle is
					// taken per cell change; cellForward is already set.
					return;	

				}
			
				
			}
		}
		gameObject.GetComponent<s_NpcParams>().cellForward = prevabsCell;
	}

	/// <summary>
	/// A dead creature does nothing here. While the tutorial flag is set, motion is stopped and the
	/// idle animation forced every frame.
	/// </summary>
	public void Update(){
		if(gameObject.GetComponent<s_NpcParams>().isDead) return;

		if(Global._isTutorial_woodsoldier_stop) /// klychnoe sobitie dlya steny - block GOES ZOLO
		{
			iTween.Stop(gameObject);
			gameObject.GetComponent<s_CreatureAnimationController>().setIdleAnimation();
		} 
		else {

			// Life is checked at most every 0.2 seconds. getToDeath sets isDead synchronously, so
			// the next frame returns early and the coroutine starts only once.
			if(Time.time - deathCheckTime > .2){
				if(gameObject.GetComponent<s_NpcParams>().life_CUR <= 0) StartCoroutine(getToDeath());
				deathCheckTime = Time.time;
			}
			if(!isAutomaticMode) return; // very effective

			if(Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal) {
				aiStateMashine();
				lastAutomaticMashineTime = Time.time;
			}
			// The cooldown is speedAttack plus the attack clip length. For example, with
			// speedAttack 1 and a 1.5-second clip, the next attack is allowed 2.5 seconds after
			// the last one started.
			if(!creatureCanAttack && Time.time - creatureCanAttackTime > gameObject.GetComponent<s_NpcParams>().speedAttack + gameObject.GetComponent<s_CreatureAnimationController>().animationt["attack"].length) 
			{
				creatureCanAttack = true;
				creatureCanAttackTime = Time.time;
			}
		}		
	}
	//#########################################################################
	//FACTUAL FUNCTIONS
	//#########################################################################

	public IEnumerator s_AI_npc_OzMonkey_command_gethitstrike(bool isCrit) /* _handler */
	{		
		// Ignored while frozen or already reacting; otherwise movement and automatic mode stop for
		// the reaction.
		if(!isFreezed && !isUnderStrike){
			isUnderStrike = true;
			
			gameObject.GetComponent<s_NpcParams>().isMoving = false;
				
			s_AI_npc_OzMonkey_command_StopBeAutomaticBoy();		
			
			iTween.Stop(gameObject);
			
			//anim
			if(isCrit) {
				// A crit plays the full hit clip and waits its length minus 0.6 seconds, both
				// scaled up when the freeze stack is non-empty. For example, a 2-second clip with
				// an empty stack gives a 1.4-second wait.
				gameObject.GetComponent<s_CreatureAnimationController>().StartCoroutine(
					gameObject.GetComponent<s_CreatureAnimationController>().setHitAnimation()
				);
				
				float realanimlengthFULL = gameObject.GetComponent<s_CreatureAnimationController>().animationt["hit"].length;
				
				if(someFreezeStack.length > 0) realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
				
				yield return new WaitForSeconds((realanimlengthFULL - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)))); // 0.6 - magic delay
			} else {
				gameObject.GetComponent<s_CreatureAnimationController>().StartCoroutine(
					gameObject.GetComponent<s_CreatureAnimationController>().setHitShortAnimation()
				);	
				
				// A normal hit waits the whole short clip, scaled the same way.
				float realanimlengthSHORT = gameObject.GetComponent<s_CreatureAnimationController>().animationt["hitshort"].length;
				
				if(someFreezeStack.length > 0) realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
				
				yield return new WaitForSeconds(realanimlengthSHORT);
			}
			
			// Automatic mode resumes here, but isUnderStrike stays set for another 0.7 seconds
			// (scaled), so a new hit cannot restart the reaction at once. isMoving is restored at
			// both points unless a freeze began meanwhile.
			s_AI_npc_OzMonkey_command_BeginBeAutomaticBoy();
			if(!isFreezed) gameObject.GetComponent<s_NpcParams>().isMoving = true;
			yield return new WaitForSeconds((someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage))); // 0.7f - magic number ... delay to destroy goroutine
			if(!isFreezed) gameObject.GetComponent<s_NpcParams>().isMoving = true;
			isUnderStrike = false;
			
		}	
	}	
	
	/// <summary>
	/// Marks the creature dead and still, and releases tower claims made under its name. It then
	/// plays the death clip, waits its length plus 1 second, and removes the "bspdummy" child and
	/// the row's _mobs entry. After 3 more seconds it hands the object to
	/// Global.AnimationDeathWaiterDestroyer and removes the tile markers.
	/// </summary>
	IEnumerator getToDeath() {
	
		gameObject.GetComponent<s_NpcParams>().isDead = true;	
		gameObject.GetComponent<s_NpcParams>().isMoving = false;
		
		//проверка на обезьяну
		foreach (DictionaryEntry someTowersHashDict in Global._towers) {
			Hashtable someTowersHash = someTowersHashDict.Value as Hashtable;
			if(someTowersHash.ContainsKey("isMonkeyGot") && object.Equals(someTowersHash["isMonkeyGotName"], gameObject.name)) { // isMonkeyGot
				someTowersHash.Remove("isMonkeyGot");
				someTowersHash.Remove("isMonkeyGotName");
			}
		}
		
		// Freezing is undone and animation speed reset to 1 so the death clip plays at normal
		// speed.
		if(gameObject != null) {
			isFreezed = false;
			gameObject.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(1f);
		}
		
		iTween.Stop(gameObject);
		gameObject.GetComponent<s_CreatureAnimationController>().setDeathAnimation();	
		
		yield return new WaitForSeconds(gameObject.GetComponent<s_CreatureAnimationController>().animationt["death"].length + 1); // wait
		
		GameObject somebspGO = Global.TraverseHierarchy(this.transform, "bspdummy");
		if(somebspGO != null)	DestroyImmediate(somebspGO);
		
		(Global._mobs[gameObject.GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(gameObject.name);

		yield return new WaitForSeconds(3); // wait
		
		Global.AnimationDeathWaiterDestroyer(gameObject, 5);

		if(test_tile1 != null) DestroyImmediate(test_tile1);
		if(test_tile2 != null) DestroyImmediate(test_tile2);
	}

	/// <summary>
	/// Checks the creature's own cell (i = 0), then the next cell in its direction (i = 1), and at
	/// each looks at the tower first, then the trap. An entry qualifies if it is unclaimed or
	/// claimed under this creature's name, its object exists and its card is not dead; a trap must
	/// also have the label "mine". The first match is claimed and returned; if none matches, null
	/// is returned.
	/// </summary>
	public GameObject getOnDistanceEnemyForDamaging() {
		for(int i = 0; i <= 1; i++) { // tower distance
			string editingCell = getOnDistanceEnemyForDamagingSubSome(i);

			if(Global._towers.ContainsKey(editingCell)) {
				if(!((Global._towers[editingCell])as Hashtable).ContainsKey("isMonkeyGot") || (((Global._towers[editingCell]) as Hashtable).ContainsKey("isMonkeyGot") && object.Equals(((Global._towers[editingCell]) as Hashtable)["isMonkeyGotName"], gameObject.name))) // +
				{
					GameObject o = (GameObject)(Global._towers[editingCell] as Hashtable)["go"];
					if(o != null) {
						if(!((s_CardParams)o.GetComponent<s_CardParams>()).isDead) {
							// The claim keys are added only when absent, so repeat lookups by the
							// same creature leave them as they are.
							if(!((Global._towers[editingCell]as Hashtable).ContainsKey("isMonkeyGot"))) (Global._towers[editingCell]as Hashtable).Add("isMonkeyGot", true);
							if(!((Global._towers[editingCell] as Hashtable).ContainsKey("isMonkeyGotName"))) (Global._towers[editingCell]as Hashtable).Add("isMonkeyGotName", gameObject.name);
							return o;							
						}
					}
				}
			}
			
			if(Global._traps.ContainsKey(editingCell)) {
				if(!((Global._traps[editingCell])as Hashtable).ContainsKey("isMonkeyGot") || (((Global._traps[editingCell]) as Hashtable).ContainsKey("isMonkeyGot") && object.Equals(((Global._traps[editingCell]) as Hashtable)["isMonkeyGotName"], gameObject.name))) // +
				{
					GameObject o = (GameObject)(Global._traps[editingCell] as Hashtable)["go"];
					if(o != null) {
						if(!((s_CardParams)o.GetComponent<s_CardParams>()).isDead && o.GetComponent<s_CardParams>().label == "mine") {
							//is mine on this cell?
							if(!((Global._traps[editingCell]as Hashtable).ContainsKey("isMonkeyGot"))) (Global._traps[editingCell]as Hashtable).Add("isMonkeyGot", true);
							if(!((Global._traps[editingCell]as Hashtable).ContainsKey("isMonkeyGotName"))) (Global._traps[editingCell]as Hashtable).Add("isMonkeyGotName", gameObject.name);
							((s_AI_tower_Mine)o.GetComponent<s_AI_tower_Mine>())._monkeyName = gameObject.name;
							return o;							
						}
					}
				}
			}
		}		

		return null;
	}

	/// <summary>
	/// Builds the "row_cell" key. For example, row 2 with cellForward 5 and dist 1 gives "2_6"
	/// going forward and "2_4" going back.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome(int dist) {
		return (gameObject.GetComponent<s_NpcParams>().row).ToString() + "_" + (gameObject.GetComponent<s_NpcParams>().cellForward + ((gameObject.GetComponent<s_NpcParams>().isForwardGoing) ? (dist): (-1 * (dist)))).ToString();
	}

	/// <summary>
	/// Plays the attack animations and waits the attack clip length minus 0.2 seconds. If the
	/// target still exists and the creature is not frozen, it notifies the controller and reparents
	/// the target under the TOWERPARENT child with a zeroed local transform. It then flies off,
	/// except when the target is a mine that has already launched.
	/// </summary>
	public IEnumerator s_AI_npc_OzMonkey_command_makeDamageForCurrentTarget() {

		//make damage
		//startAttack
		if(_aiCurrentTarget != null && !isFreezed) {
		
			// Clearing isMoving keeps decision steps from moving the creature mid-attack; it is
			// restored after the wait unless frozen.
			gameObject.GetComponent<s_NpcParams>().isMoving = false;
			
			//PLAY ANIMATION ATTACK
			gameObject.GetComponent<s_CreatureAnimationController>().setIdleAttackAnimation();
			
			//VISUAL IDLE ATTACK ANIMATION
			
			gameObject.GetComponent<s_CreatureAnimationController>().StartCoroutine(
				gameObject.GetComponent<s_CreatureAnimationController>().setAttackAnimation()
			);
			
			//######
			//WAIT END OF ANIMATION
			
			yield return new WaitForSeconds(gameObject.GetComponent<s_CreatureAnimationController>().animationt["attack"].length - 0.2f);

			//#######
			//END OF THE WORK
			if(!isFreezed) gameObject.GetComponent<s_NpcParams>().isMoving = true;
			
			if(_aiCurrentTarget != null && !isFreezed) {
				
				Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_GotMonkey", _aiCurrentTarget);
					
				_aiCurrentTarget.transform.parent = Global.TraverseHierarchy(this.transform, "TOWERPARENT").transform;
				_aiCurrentTarget.transform.localPosition = Vector3.zero;
				_aiCurrentTarget.transform.localEulerAngles = Vector3.zero;
				_aiCurrentTarget.transform.localScale = new Vector3(1f, 1f, 1f);

				if(_aiCurrentTarget.GetComponent<s_CardParams>().label == "mine") {
					if(!_aiCurrentTarget.GetComponent<s_AI_tower_Mine>().thisMineHasLunched) StartCoroutine(makeFly());
				} else {
					StartCoroutine(makeFly());
				}
			}
		}
	}
	
	/// <summary>
	/// Freezes a living creature for spellhash["duration"], a string parsed with the invariant
	/// culture ("2.5" gives 2.5 seconds). It spawns the effect under the HITPOINT child and zeroes
	/// animation speed. Afterwards it restores the animation speed to the walkAnimationSpeed read
	/// at the start, then turns off the effect's emitters and passes the effect to
	/// Global.WaiterDestroyer with 10.
	/// </summary>
	public IEnumerator s_AI_npc_OzMonkey_SPELL_spellfreezing(Hashtable spellhash) {
		
		GameObject spellGO;
		
		if(gameObject != null && !gameObject.GetComponent<s_NpcParams>().isDead) {
			isFreezed = true;
			
			gameObject.GetComponent<s_NpcParams>().isFrozen = true;
			
			spellGO = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position, Quaternion.identity);
			
			spellGO.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			spellGO.transform.localPosition = Vector3.zero;
			spellGO.transform.localEulerAngles = Vector3.zero;
			spellGO.transform.localScale = new Vector3(1f, 1f, 1f);			
			
			var mpc = gameObject.GetComponent<s_NpcParams>().walkAnimationSpeed; // minus percent current
			
			gameObject.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(0);
						
			gameObject.GetComponent<s_NpcParams>().isMoving = false;
						
			s_AI_npc_OzMonkey_command_StopBeAutomaticBoy();		
			
			iTween.Stop(gameObject);
						
			yield return new WaitForSeconds(float.Parse((string)spellhash["duration"], System.Globalization.CultureInfo.InvariantCulture)); // waiting
			
			// While isSlept is set, movement, isFreezed and automatic mode stay as they are, but
			// isFrozen is always cleared.
			if(!gameObject.GetComponent<s_NpcParams>().isSlept) gameObject.GetComponent<s_NpcParams>().isMoving = true;						
			
			if(gameObject != null) {
				if(!gameObject.GetComponent<s_NpcParams>().isSlept) isFreezed = false;
				gameObject.GetComponent<s_NpcParams>().isFrozen = false;
				
				gameObject.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(mpc);						
				if(!gameObject.GetComponent<s_NpcParams>().isSlept) s_AI_npc_OzMonkey_command_BeginBeAutomaticBoy();						
			}
			
			
			if(spellGO != null) Global.TurnOffEmittersHierarchy(spellGO.transform); // waiting for free GO too
			if(spellGO != null) Global.WaiterDestroyer(spellGO, 10);
		}
		
	}	
}
