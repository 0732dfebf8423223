/*
 * Drives one enemy creature on a grid of rows and cells. Update runs aiStateMashine on a short
 * timer. Each run refreshes the creature's cells, picks a target, and then takes one action: step
 * toward the target, jump once over a card target, attack, walk forward or back, take the row's
 * emerald, head to a fixed point, or remove itself. Most state lives in the s_NpcParams component
 * and in the Global tables _mobs, _towers, _battleEmeralds and _battleEmeraldBotles. The hit,
 * hand-drop, freeze, sleep and tower-slow coroutines pause the timer with StopBeAutomaticBoy and
 * resume it with BeginBeAutomaticBoy.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class s_AI_npc_SaberToothedTiger : MonoBehaviour {

	/// <summary>
	/// Set to false when an attack starts. Update sets it back to true once speedAttack plus the
	/// length of the "attack" clip has passed since creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack = true;
	private float creatureCanAttackTime;

	/// <summary>
	/// Each tick waits a random time between these bounds. With both at 0.2, the state machine runs
	/// every 0.2 seconds.
	/// </summary>
	public float automaticMashineIntervalMin = 0.2f;
	public float automaticMashineIntervalMax = 0.2f;

	/// <summary>
	/// Starts false, and Start does not set it. The state machine stays idle until
	/// BeginBeAutomaticBoy is called.
	/// </summary>
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;

	/// <summary>
	/// Chosen again on every tick by getOnDistanceEnemyForDamaging. The attack coroutine reads it
	/// after its wait, so it may have changed or been destroyed by then.
	/// </summary>
	private GameObject _aiCurrentTarget;

	/// <summary>
	/// Limits the life check in Update to once every 0.2 seconds.
	/// </summary>
	private float deathCheckTime;
	/// <summary>
	/// Limits the idle sound to one every 10 seconds.
	/// </summary>
	private float lastIdleMusikTime;

	public bool hasHand = true;
	/// <summary>
	/// While true, Update skips the state machine, the attack cooldown and the idle sound. New hits
	/// are also ignored.
	/// </summary>
	public bool isDroppingHand = false;
	/// <summary>
	/// Set by the freezing spell and by sleep. It blocks attack damage, incoming hits, hand drops
	/// and new tower slows.
	/// </summary>
	public bool isFreezed = false;
	public bool isUnderStrike = false;

	/// <summary>
	/// Holds one entry for each tower slow that is active. A length above zero means the creature
	/// is slowed, and the hit and drop waits are lengthened by the slow percentage.
	/// </summary>
	public Array someFreezeStack = new Array();

	public GameObject _someEmerald;

	/// <summary>
	/// The flag is set when the jump coroutine starts, and isFirstTowerHasBeenJumped is set when it
	/// ends. The two differ only while a jump is in progress. gethitstrike and spellfreezing test
	/// whether they are equal.
	/// </summary>
	public bool isFirstTowerHasBeenJumped = false;
	public bool isFirstTowerHasBeenJumpedFlag = false;
	
	/// <summary>
	/// Makes sure the walk speed is halved only once, whichever comes first: the jump, picking up
	/// the emerald at the end of the row, or madness.
	/// </summary>
	private bool _isSpeedWasSlowed = false;

	/// <summary>
	/// Stamps both timers at spawn, so the first attack cooldown and the first tick are measured
	/// from here.
	/// </summary>
	void Start () {
		creatureCanAttackTime = Time.time;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Rolls a new interval and restarts the tick clock. The first tick after resuming therefore
	/// waits a full interval.
	/// </summary>
	public void s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy(){
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin,automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Also restarts the clock, so a Begin called soon after does not trigger an instant tick.
	/// </summary>
	public void s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy(){
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}



//ТЕСТ! ТЕСТ!
private GameObject test_tile1;
private GameObject test_tile2;

	/// <summary>
	/// The branches below are tested in order, and only the first match acts. If a target exists,
	/// the creature closes in, jumps, attacks or stops. Without a target: a maddened creature
	/// heading back steps back while cell &gt; -4; a creature going forward steps on up to cell 8;
	/// past cell 8 it takes the row's emerald if one exists, or else heads for the fixed point; a
	/// creature heading back steps back until cell -4 and is then removed.
	/// </summary>
	private void aiStateMashine(){
		this.calculateCurrentCells();
// Destroys the previous pair of marker tiles before drawing new ones, so each creature keeps only
// one pair under its forward and backward cells.
if(test_tile1 != null) DestroyImmediate(test_tile1);
if(test_tile2 != null) DestroyImmediate(test_tile2);
test_tile1 = Global.testDrawTileUnderNpc(transform.GetComponent<s_NpcParams>().row, transform.GetComponent<s_NpcParams>().cellForward);
test_tile2 = Global.testDrawTileUnderNpc(transform.GetComponent<s_NpcParams>().row, transform.GetComponent<s_NpcParams>().cellBackward);
		
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		if(_aiCurrentTarget != null){
			// Distance is measured from a point shifted by xcenteroffset along x: minus when going
			// forward, plus when going back. Example: at x=10 with offset 1 going forward, the
			// point is x=9. If the target is farther than distanceAttack from it, the creature
			// steps closer.
			if(	(Vector3.Distance(_aiCurrentTarget.transform.position,new Vector3(gameObject.transform.position.x-transform.GetComponent<s_NpcParams>().xcenteroffset,gameObject.transform.position.y,gameObject.transform.position.z)) > transform.GetComponent<s_NpcParams>().distanceAttack && transform.GetComponent<s_NpcParams>().isForwardGoing)
				||  (Vector3.Distance(_aiCurrentTarget.transform.position,new Vector3(gameObject.transform.position.x+transform.GetComponent<s_NpcParams>().xcenteroffset,gameObject.transform.position.y,gameObject.transform.position.z)) > transform.GetComponent<s_NpcParams>().distanceAttack && !transform.GetComponent<s_NpcParams>().isForwardGoing)
				){
				// The isMoving check keeps a paused creature (frozen, hit, jumping, attacking)
				// from restarting a tween here.
				if(transform.GetComponent<s_NpcParams>().isMoving) makeStepToAttackingTarget();
			}else if(!isFirstTowerHasBeenJumped && _aiCurrentTarget.GetComponent<s_CardParams>() != null && _aiCurrentTarget.GetComponent<s_CardParams>().label != "superwall"){
				// isFirstTowerHasBeenJumped stays false while the jump runs, so this branch is hit
				// again on every tick. The flag stops the jump coroutine from starting twice.
				if(!isFirstTowerHasBeenJumpedFlag) {
isFirstTowerHasBeenJumpedFlag = true;
					StartCoroutine(s_AI_npc_SaberToothedTiger_command_makeJumpOverCurrentTarget());
				}
			}else if(creatureCanAttack && !isDroppingHand && transform.GetComponent<s_NpcParams>().isMoving){
				// Stops the current tween and starts the cooldown before the attack coroutine
				// runs, so the next ticks fall through to the plain stop branch until Update
				// re-arms creatureCanAttack.
				iTween.Stop(gameObject);
				creatureCanAttack = false;
				creatureCanAttackTime = Time.time;
				StartCoroutine(s_AI_npc_SaberToothedTiger_command_makeDamageForCurrentTarget());
			}else iTween.Stop(gameObject);
		}else if(transform.GetComponent<s_NpcParams>().cellForward > -4 && transform.GetComponent<s_NpcParams>().isMadness && !transform.GetComponent<s_NpcParams>().isForwardGoing){
			//ПОДДАЛСЯ, ИДЁТ НАЗАД
			if(transform.GetComponent<s_NpcParams>().isMoving) makeStepBackward();
		}else if(transform.GetComponent<s_NpcParams>().cellForward <= 8 && transform.GetComponent<s_NpcParams>().isForwardGoing){
			//ИНАЧЕ ИДЁТ ВПЕРЕД
			if(transform.GetComponent<s_NpcParams>().isMoving) makeStepForward();
		}else if(Global._battleEmeralds.ContainsKey(transform.GetComponent<s_NpcParams>().row.ToString()) && (bool)((Hashtable)Global._battleEmeralds[transform.GetComponent<s_NpcParams>().row.ToString()])["exists"] && transform.GetComponent<s_NpcParams>().cellForward > 8){
			//СТАЛ ПОД ИЗУМРУД
			if(transform.GetComponent<s_NpcParams>().isMoving) makeEmeraldOnTopOfMob();
		}else if(transform.GetComponent<s_NpcParams>().isForwardGoing){
			//ИНАЧЕ ИДЁТ ВПЕРЕД К РАКЕТЕ
			if(transform.GetComponent<s_NpcParams>().isMoving) makeStepForwardToEmeraldCastle();
		}else if(transform.GetComponent<s_NpcParams>().cellForward > -4 && !transform.GetComponent<s_NpcParams>().isForwardGoing){
			//ИНАЧЕ С ИЗУМРУДОМ ИЛИ БЕЗ ОТВАЛИВАЕТСЯ. ИДЁТ НАЗАД.
			if(transform.GetComponent<s_NpcParams>().isMoving) makeStepBackward();
		}else if(transform.GetComponent<s_NpcParams>().cellForward <= -4 && !transform.GetComponent<s_NpcParams>().isForwardGoing){
			//ИНАЧЕ ИДЁТ НАЗАД. РАЗРУШАЕТСЯ, ОСТАВЛЯЕТ ИЗУМРУД НА ПОЛЕ
			if(transform.GetComponent<s_NpcParams>().isEmerald) ((Hashtable)Global._battleEmeralds[transform.GetComponent<s_NpcParams>().row.ToString()])["onthefield"] = false;
			// Destroy is deferred to the end of the frame, so the next line can still read the row
			// and the name to remove this creature from its row in _mobs.
			transform.GetComponent<s_NpcParams>().isMoving = false;
			iTween.Stop(gameObject);
			transform.GetComponent<s_NpcParams>().isDead = true;
			Destroy(gameObject);
			((Hashtable)Global._mobs[transform.GetComponent<s_NpcParams>().row.ToString()]).Remove(gameObject.name);
		}

		//Если иределы тупика достигнуты - тоже дропнуть изумруд
		if(transform.GetComponent<s_NpcParams>().cellForward <= -1 && !transform.GetComponent<s_NpcParams>().isForwardGoing && transform.GetComponent<s_NpcParams>().isEmerald)
			((Hashtable)Global._battleEmeralds[transform.GetComponent<s_NpcParams>().row.ToString()])["onthefield"] = false;


		// The interval is rolled again on every tick, so when min and max differ the ticks are
		// spaced unevenly.
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin,automaticMashineIntervalMax);
	}

	/// <summary>
	/// Takes the row's emerald: marks it as gone and destroys its object. The creature turns back
	/// with isEmerald set and carries a new emerald 6 units above itself. Speed is halved once, and
	/// the creature starts stepping back at once.
	/// </summary>
	private void makeEmeraldOnTopOfMob(){
		((Hashtable)Global._battleEmeralds[transform.GetComponent<s_NpcParams>().row.ToString()])["exists"] = false;

		Destroy((GameObject)(((Hashtable)Global._battleEmeralds[transform.GetComponent<s_NpcParams>().row.ToString()])["go"]));
		transform.GetComponent<s_NpcParams>().isForwardGoing = false;
		transform.GetComponent<s_NpcParams>().isEmerald = true;
	
		_someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
		_someEmerald.transform.parent = transform.gameObject.transform;
		_someEmerald.transform.localPosition = new Vector3(0,6,0);

		if(!_isSpeedWasSlowed){
			_isSpeedWasSlowed = true;
			// etalonWalkSpeed is overwritten with the halved value, so every later restore uses
			// the halved speed. Example: etalon 4 gives walkSpeed 2 and etalon 2. With a slow
			// percentage of 50, someFreezeWalkSpeed is 2 - 2*50/100 = 1, and it is applied at once
			// if a tower slow is active.
			transform.GetComponent<s_NpcParams>().walkSpeed = transform.GetComponent<s_NpcParams>().etalonWalkSpeed/2;

			transform.GetComponent<s_NpcParams>().etalonWalkSpeed = transform.GetComponent<s_NpcParams>().walkSpeed;
			transform.GetComponent<s_NpcParams>().someFreezeWalkSpeed = (transform.GetComponent<s_NpcParams>().walkSpeed - ((transform.GetComponent<s_NpcParams>().walkSpeed*Global._icetower_percentslowage)/100));
			if(someFreezeStack.length > 0) transform.GetComponent<s_NpcParams>().walkSpeed = transform.GetComponent<s_NpcParams>().someFreezeWalkSpeed;
		}

		makeStepBackward();
	}

	/// <summary>
	/// Faces the target and tweens straight to its current position. The time is dist / walkSpeed,
	/// so a distance of 8 at speed 2 takes 4 seconds. Each tick stops and replaces the tween, so
	/// the path is re-aimed at the target about every interval.
	/// </summary>
	private void makeStepToAttackingTarget(){

		transform.GetComponent<s_NpcParams>().isMoving = true;
	
		iTween.Stop(gameObject);
		//передвигаемся в точку пункта назначения
		Vector3 _destination = _aiCurrentTarget.transform.position;
		float dist = Vector3.Distance(_destination,transform.gameObject.transform.position);
		// Uses the creature's own y so it turns only around the vertical axis.
		transform.gameObject.transform.LookAt(new Vector3(_destination.x,transform.gameObject.transform.position.y,_destination.z));
		iTween.MoveTo(gameObject,	new Hashtable(){{"x",_destination.x},
									 {"y",_destination.y},
									 {"z",_destination.z},
									 {"time",(dist*1/(transform.GetComponent<s_NpcParams>().walkSpeed*1f))},
									 {"delay",0},
									 {"easetype","linear"}});


		// Runs until the first jump has finished, and walks after that.
		if(isFirstTowerHasBeenJumped){
			if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
		}else{
			if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().setRunAnimation();
		}
	}

	/// <summary>
	/// If the row's emerald is still on the field, this tick only clears it, records the time and
	/// asks the game controller to explode it. On later ticks the creature walks to a fixed point.
	/// </summary>
	private void makeStepForwardToEmeraldCastle(){
		//Проверяем что ракета ещё цела
		if((bool)((Hashtable)Global._battleEmeralds[transform.GetComponent<s_NpcParams>().row.ToString()])["onthefield"]){
			// Recorded here so the loss message below waits at least 4 seconds. Example: an
			// explosion at t=100 allows the loss message only after t=104.
			Global._letNotLooseBattleTime = Time.time;
			((Hashtable)Global._battleEmeralds[transform.GetComponent<s_NpcParams>().row.ToString()])["onthefield"] = false;
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow",transform.GetComponent<s_NpcParams>().row);
		}else{
transform.GetComponent<s_NpcParams>().isMoving = true;
	
			iTween.Stop(gameObject);
			//передвигаемся в точку пункта назначения
			Vector3 _destination = new Vector3(-0.9429848f,0,15.65416f);
			float dist = Vector3.Distance(_destination,transform.gameObject.transform.position);
			transform.gameObject.transform.LookAt(new Vector3(_destination.x,transform.gameObject.transform.position.y,_destination.z));
			iTween.MoveTo(gameObject,	new Hashtable(){{"x",_destination.x},
										 {"y",_destination.y},
										 {"z",_destination.z},
										 {"time",(dist*1/(transform.GetComponent<s_NpcParams>().walkSpeed*1f))},
										 {"delay",0},
										 {"easetype","linear"}});


if(isFirstTowerHasBeenJumped){
if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
}else{
if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().setRunAnimation();
}


// Sent on every tick that reaches this point until the fade flag is set.
if(!Global._isFadeDownCounterForLooseBattleGame && (Time.time - Global._letNotLooseBattleTime) > 4) 
	Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
		}
	}

	/// <summary>
	/// Steps one tile ahead along the row. A scared creature (isScared) targets its current tile
	/// instead. Example: at cell 3, the tween goes to tile 4, or stays at tile 3 when scared.
	/// </summary>
	private void makeStepForward(){
		transform.GetComponent<s_NpcParams>().isMoving = true;
		
		iTween.Stop(gameObject);
		//передвигаемся в точку пункта назначения
		int row = transform.GetComponent<s_NpcParams>().row;
		int cell = transform.GetComponent<s_NpcParams>().cellForward;
		int plusstepcell = transform.GetComponent<s_NpcParams>().isScared?0:1;
		Vector3 _destination = Global.getVector3OfTileByRowCol(row,cell+plusstepcell,false,false);
		float dist = Vector3.Distance(_destination,transform.gameObject.transform.position);
		transform.gameObject.transform.LookAt(new Vector3(_destination.x,transform.gameObject.transform.position.y,_destination.z));
		iTween.MoveTo(gameObject,	new Hashtable(){{"x",_destination.x},
									 {"y",_destination.y},
									 {"z",_destination.z},
									 {"time",(dist*1/(transform.GetComponent<s_NpcParams>().walkSpeed*1f))},
									 {"delay",0},
									 {"easetype","linear"}});


		if(isFirstTowerHasBeenJumped){
			if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
		}else{
			if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().setRunAnimation();
		}
	}

	/// <summary>
	/// Mirrors makeStepForward one tile lower (cell 3 goes to tile 2), but always uses the walk
	/// animation.
	/// </summary>
	private void makeStepBackward(){
transform.GetComponent<s_NpcParams>().isMoving = true;
	
		iTween.Stop(gameObject);
		//передвигаемся в точку пункта назначения
		int row = transform.GetComponent<s_NpcParams>().row;
		int cell = transform.GetComponent<s_NpcParams>().cellForward;
		int plusstepcell = transform.GetComponent<s_NpcParams>().isScared?0:1;
		Vector3 _destination = Global.getVector3OfTileByRowCol(row,cell-plusstepcell,false,false);
		float dist = Vector3.Distance(_destination,transform.gameObject.transform.position);
		transform.gameObject.transform.LookAt(new Vector3(_destination.x,transform.gameObject.transform.position.y,_destination.z));
		iTween.MoveTo(gameObject,	new Hashtable(){{"x",_destination.x},
									 {"y",_destination.y},
									 {"z",_destination.z},
									 {"time",(dist*1/(transform.GetComponent<s_NpcParams>().walkSpeed*1f))},
									 {"delay",0},
									 {"easetype","linear"}});

if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
	}

	/// <summary>
	/// Finds the cell from a point shifted by xcenteroffset: subtracted when going forward, added
	/// when going back. Only when the cell changes is the old value moved to cellBackward and the
	/// emerald bottles checked. The first bottle on the new cell in the same row is picked up and
	/// destroyed, which turns the creature back with an emerald. The break limits this to one
	/// pickup per change.
	/// </summary>
	private void calculateCurrentCells(){
		int _cell =  Global.getCellByVector3(new Vector3(gameObject.transform.position.x-transform.GetComponent<s_NpcParams>().xcenteroffset*(transform.GetComponent<s_NpcParams>().isForwardGoing?1:-1),
 	                                                         gameObject.transform.position.y,
 	                                                         gameObject.transform.position.z),false);
		if(_cell != transform.GetComponent<s_NpcParams>().cellForward){
			transform.GetComponent<s_NpcParams>().cellBackward = transform.GetComponent<s_NpcParams>().cellForward;
			//Проверяем есть ли на клетке изумруд, если есть - его подбор
			foreach(DictionaryEntry item in Global._battleEmeraldBotles){
				if(((GameObject)(item.Value)) != null){
					if(((GameObject)(item.Value)).transform.Find("mesh").GetComponent<s_EmeraldParams>().cell == _cell
						&& ((GameObject)(item.Value)).transform.Find("mesh").GetComponent<s_EmeraldParams>().row == transform.GetComponent<s_NpcParams>().row){
						//Подбрали изумруд
						transform.GetComponent<s_NpcParams>().cellForward = _cell;
						transform.GetComponent<s_NpcParams>().isForwardGoing = false;
						transform.GetComponent<s_NpcParams>().isEmerald = true;
						_someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
						_someEmerald.transform.parent = transform.gameObject.transform;
						_someEmerald.transform.localPosition = new Vector3(0,6,0);
						transform.GetComponent<s_NpcParams>().cellForward = _cell;
Destroy((GameObject)(item.Value));
break;
					}
				}
			}
		}
		// Written even when the cell did not change, so cellForward always matches the latest
		// position.
		transform.GetComponent<s_NpcParams>().cellForward = _cell;
	}

	/// <summary>
	/// getToDeath sets isDead at once. The early return below then stops Update from starting that
	/// coroutine a second time.
	/// </summary>
	void Update () {


		if(transform.GetComponent<s_NpcParams>().isDead) return;

// While this tutorial flag is set, every frame stops movement and plays the idle animation, and no
// timers advance.
if(Global._isTutorial_woodsoldier_stop){
iTween.Stop(gameObject);
transform.GetComponent<s_CreatureAnimationController>().setIdleAnimation();
}else{

		if(Time.time - deathCheckTime > 0.2f){
			if(transform.GetComponent<s_NpcParams>().life_CUR <= 0) StartCoroutine(getToDeath());
			deathCheckTime = Time.time;
		}

		// Everything below, including the attack cooldown reset and the idle sound, is paused
		// while the automatic mode is off or a hand is dropping.
		if(!isAutomaticMode || isDroppingHand) return;

		//Запуск стейт машины
		if(Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal){
			aiStateMashine();
			lastAutomaticMashineTime = Time.time;
		}

		//проверяем, если заданное время ожидания вышло, то создаюх и обнуляем переменную времени
		if(!creatureCanAttack && (Time.time - creatureCanAttackTime > (transform.GetComponent<s_NpcParams>().speedAttack + transform.GetComponent<s_CreatureAnimationController>().animationt["attack"].length))){
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}

		// The timer resets even when the creature is not moving, so a missed sound waits for the
		// next 10 second window.
		if(Time.time - lastIdleMusikTime > 10){
			lastIdleMusikTime = Time.time;
			if(transform.GetComponent<s_NpcParams>().isMoving) Global._playSound(gameObject,"sound_obj_npcs_npc_sabertoothedtiger_idle");
		}

}//<--isTutorial
	}

	/// <summary>
	/// Ignored while frozen, already hit, dropping a hand, or mid-jump (when the jump flags
	/// differ). A crit plays "hit" and waits its length minus 0.6 seconds; a short hit waits the
	/// full "hitshort" length. Under a tower slow, both times are raised by the slow percentage.
	/// Example: a 2.0 second crit clip resumes the timer after 1.4 seconds and accepts hits again
	/// 0.7 seconds later.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_command_gethitstrike(bool isCrit){


if(isFreezed || isUnderStrike || isDroppingHand || !((!isFirstTowerHasBeenJumped && !isFirstTowerHasBeenJumpedFlag) || (isFirstTowerHasBeenJumped && isFirstTowerHasBeenJumpedFlag))){} else {

isUnderStrike = true;

		transform.GetComponent<s_NpcParams>().isMoving = false;

s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();

		
		iTween.Stop(gameObject);

		Global._playSound(gameObject,"sound_obj_npcs_npc_sabertoothedtiger_hit");

		if(isCrit){
			transform.GetComponent<s_CreatureAnimationController>().StartCoroutine(transform.GetComponent<s_CreatureAnimationController>().setHitAnimation());
			float realanimlengthFULL = transform.GetComponent<s_CreatureAnimationController>().animationt["hit"].length;
			if(someFreezeStack.length > 0) realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL,Global._icetower_percentslowage);
			yield return new WaitForSeconds(realanimlengthFULL - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f,Global._icetower_percentslowage)));
		}else{
			transform.GetComponent<s_CreatureAnimationController>().StartCoroutine(transform.GetComponent<s_CreatureAnimationController>().setHitShortAnimation());
			float realanimlengthSHORT = transform.GetComponent<s_CreatureAnimationController>().animationt["hitshort"].length;
			                                                                                   if(someFreezeStack.length > 0) realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT,Global._icetower_percentslowage);
			yield return new WaitForSeconds(realanimlengthSHORT);
		}
	
s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy();

		// If a freeze started during the wait, the creature stays stopped and the freeze's own end
		// restores movement.
		if(!isFreezed) transform.GetComponent<s_NpcParams>().isMoving = true;

yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f,Global._icetower_percentslowage));

		if(!isFreezed) transform.GetComponent<s_NpcParams>().isMoving = true;

// Cleared only after the extra wait, so hits during that window are ignored.
isUnderStrike = false;
}//<---проверка изморожен или нет (иначе сразу выходит)
	}

	/// <summary>
	/// Ignored while frozen. hasHand is cleared for good. Timing follows the crit hit: the
	/// "destroy" clip length minus 0.6 seconds, then 0.7 more, both raised when slowed. The destroy
	/// animation is given the slow count.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_command_dropoffhand(){


if(isFreezed){} else {

		transform.GetComponent<s_NpcParams>().isMoving = false;
isDroppingHand = true;

s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();

hasHand = false;
		
		iTween.Stop(gameObject);

		transform.GetComponent<s_CreatureAnimationController>().StartCoroutine(transform.GetComponent<s_CreatureAnimationController>().setDestroyAnimation(someFreezeStack.length));

		float realanimlength = transform.GetComponent<s_CreatureAnimationController>().animationt["destroy"].length;
		if(someFreezeStack.length > 0) realanimlength = Global.addPercentOfNumber(realanimlength,Global._icetower_percentslowage);

		yield return new WaitForSeconds(realanimlength - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f,Global._icetower_percentslowage)));

// The timer resumes here, but Update still returns early until isDroppingHand is cleared after the
// next wait.
s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy();

		if(!isFreezed) transform.GetComponent<s_NpcParams>().isMoving = true;

yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f,Global._icetower_percentslowage));

		if(!isFreezed) transform.GetComponent<s_NpcParams>().isMoving = true;

isDroppingHand = false;
}//<---проверка изморожен или нет (иначе сразу выходит)
	}

	/// <summary>
	/// Flags are set first so Update and the movement helpers stop at once. If the creature carried
	/// an emerald and the row's _emeraldsSteps entry is false, a bottle is dropped at x = 41 -
	/// cell*4 and z = 23 - row*4. Example: cell 5, row 2 gives (21, 0.4, 15).
	/// </summary>
	private IEnumerator getToDeath(){
		transform.GetComponent<s_NpcParams>().isDead = true;
		transform.GetComponent<s_NpcParams>().isMoving = false;

        //Убиваем объект искры диккена
        if(_someEmerald != null) DestroyImmediate(_someEmerald);

        if(transform.GetComponent<s_NpcParams>().isEmerald){
        	if(!((bool)Global._emeraldsSteps[transform.GetComponent<s_NpcParams>().row.ToString()])){
			    GameObject someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emeraldback"), new Vector3(41-transform.GetComponent<s_NpcParams>().cellForward*4,0.4f,23-transform.GetComponent<s_NpcParams>().row*4), Quaternion.identity);
				someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>().row = transform.GetComponent<s_NpcParams>().row;
				someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>().cell = transform.GetComponent<s_NpcParams>().cellForward;
				someEmerald.name = "emerald_" + Random.Range(1111, 9999) + "_" + Random.Range(1111, 9999);
				Global._battleEmeraldBotleHoverToons.Add(someEmerald.name,(s_EmeraldHoverToon)someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)));
				Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new Array("newbattleemerald",someEmerald));
				// Adding it to _battleEmeraldBotles lets calculateCurrentCells on other creatures
				// pick it up.
				Global._battleEmeraldBotles.Add(someEmerald.name,someEmerald);
				Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial",someEmerald);
        	}
        }

		// A freeze may have left the animation speed at 0, so it is reset to 1 here to let the
		// death animation play.
		if (gameObject != null) {
			isFreezed = false;
			transform.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(1.0f);
		}

		Global._playSound(gameObject,"sound_obj_npcs_npc_sabertoothedtiger_death");

		iTween.Stop(gameObject);
		transform.GetComponent<s_CreatureAnimationController>().setDeathAnimation();
		// Waits the death clip plus one second before removing the row entry, so other creatures
		// can still find this one in _mobs until then. Their selectors skip it because isDead is
		// set.
		yield return new WaitForSeconds(transform.GetComponent<s_CreatureAnimationController>().animationt["death"].length + 1);

		GameObject somebspGO = Global.TraverseHierarchy(transform,"bspdummy");
		if(somebspGO != null) DestroyImmediate(somebspGO);

		((Hashtable)Global._mobs[transform.GetComponent<s_NpcParams>().row.ToString()]).Remove(gameObject.name);

		yield return new WaitForSeconds(3);

		// After 3 more seconds, the final removal is handed to
		// Global.AnimationDeathWaiterDestroyer with 5.
		Global.AnimationDeathWaiterDestroyer(gameObject,5);

if(test_tile1 != null) DestroyImmediate(test_tile1);
if(test_tile2 != null) DestroyImmediate(test_tile2);
	}

	/// <summary>
	/// Scans this row's _mobs entries for another living, maddened creature at cell -1 or higher.
	/// It must be on this creature's cell or the next cell in its direction: cell-1 going back,
	/// cell+1 going forward. Example: at cell 5 going back, cells 5 and 4 match. Hashtable order
	/// decides which match comes first.
	/// </summary>
	public GameObject getOnDistanceMadnessEnemyForDamaging(){
		GameObject rr = null;
		foreach(DictionaryEntry item in (Hashtable)Global._mobs[transform.GetComponent<s_NpcParams>().row.ToString()]){
			if((GameObject)((Hashtable)item.Value)["go"] != null){
				int _cell = ((GameObject)((Hashtable)item.Value)["go"]).GetComponent<s_NpcParams>().cellForward;
				bool _isdead = ((GameObject)((Hashtable)item.Value)["go"]).GetComponent<s_NpcParams>().isDead;
				bool _ismadness = ((GameObject)((Hashtable)item.Value)["go"]).GetComponent<s_NpcParams>().isMadness;
				string _goname = ((GameObject)((Hashtable)item.Value)["go"]).name;
				if(_goname != gameObject.name
					&& !(transform.GetComponent<s_NpcParams>().isForwardGoing)
					&& !_isdead && _ismadness && (_cell == transform.GetComponent<s_NpcParams>().cellForward || _cell == transform.GetComponent<s_NpcParams>().cellForward-1) && _cell >= -1
					)
						return (GameObject)((Hashtable)item.Value)["go"];
				else if(_goname != gameObject.name
					&& (transform.GetComponent<s_NpcParams>().isForwardGoing)
					&& !_isdead && _ismadness && (_cell == transform.GetComponent<s_NpcParams>().cellForward || _cell == transform.GetComponent<s_NpcParams>().cellForward+1) && _cell >= -1)
						return (GameObject)((Hashtable)item.Value)["go"];
			}
		}
		return rr;
	}

	/// <summary>
	/// Looks for a living creature that is not maddened, on this cell or cell-1, whatever the
	/// direction of travel.
	/// </summary>
	public GameObject getOnDistanceNotMadnessEnemyForDamaging(){
		GameObject rr = null;
		foreach(DictionaryEntry item in (Hashtable)Global._mobs[transform.GetComponent<s_NpcParams>().row.ToString()]){
			if((GameObject)((Hashtable)item.Value)["go"] != null){
				int _cell = ((GameObject)((Hashtable)item.Value)["go"]).GetComponent<s_NpcParams>().cellForward;
				bool _isdead = ((GameObject)((Hashtable)item.Value)["go"]).GetComponent<s_NpcParams>().isDead;
				bool _madness = ((GameObject)((Hashtable)item.Value)["go"]).GetComponent<s_NpcParams>().isMadness;
				string _goname = ((GameObject)((Hashtable)item.Value)["go"]).name;
				if(_goname != gameObject.name && !_isdead && !_madness && (_cell == transform.GetComponent<s_NpcParams>().cellForward || _cell == transform.GetComponent<s_NpcParams>().cellForward-1) && _cell >= -1)
					return (GameObject)((Hashtable)item.Value)["go"];
			}
		}
		return rr;
	}

	/// <summary>
	/// A maddened creature attacks only creatures that are not maddened. A normal creature attacks
	/// maddened creatures first, then a living tower on its own cell, then one on the next cell in
	/// its direction. Returns null when nothing qualifies.
	/// </summary>
	public GameObject getOnDistanceEnemyForDamaging(){
		if(transform.GetComponent<s_NpcParams>().isMadness){
			//Забагованый монстр, душит своих
			GameObject _madnessenemy = getOnDistanceNotMadnessEnemyForDamaging();
			if(_madnessenemy != null) return _madnessenemy;
			return null;
		}else{
			//Нормальный монстр, однако если он без нормального врага, то он будет бить любого, но толко вперёд
			GameObject _madnessenemy = getOnDistanceMadnessEnemyForDamaging();
			if(_madnessenemy != null) return _madnessenemy;
			for(int i = 0; i<=1; i++){
				string towerValue = getOnDistanceEnemyForDamagingSubSome(i);
				if(Global._towers.ContainsKey(towerValue))
				{
					GameObject someEnemyTower = (GameObject)((Hashtable)Global._towers[towerValue])["go"];
					if(someEnemyTower != null && !someEnemyTower.GetComponent<s_CardParams>().isDead) return someEnemyTower;
				}
			}
			return null;
		}
	}
	
	/// <summary>
	/// Builds the _towers key as "row_cell". Example: row 2, cell 5, dist 1 gives "2_6" going
	/// forward and "2_4" going back.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome(int dist){
		int row = transform.GetComponent<s_NpcParams>().row;
		int cell = transform.GetComponent<s_NpcParams>().cellForward;
		int isForward = transform.GetComponent<s_NpcParams>().isForwardGoing?dist:dist*-1;
		string towerValue = row + "_" + (cell + isForward).ToString();
		return towerValue;
	}

	/// <summary>
	/// Tweens to the next cell's tile shifted 2 units on x over half the jump clip. walkSpeed is
	/// not used.
	/// </summary>
	private void makeStepForward_forJump(){
		float jumptime = transform.GetComponent<s_CreatureAnimationController>().animationt["jump"].length/2;
			
		iTween.Stop(gameObject);
		//передвигаемся в точку пункта назначения
		int _row = transform.GetComponent<s_NpcParams>().row;
	    int _cell = transform.GetComponent<s_NpcParams>().cellForward+1;
	    Vector3 _destination = Global.getVector3OfTileByRowCol(_row,_cell,false,false);
		transform.gameObject.transform.LookAt(new Vector3(_destination.x-2,transform.gameObject.transform.position.y,_destination.z));
		iTween.MoveTo(gameObject,	new Hashtable(){{"x",_destination.x-2},
									 {"y",_destination.y},
									 {"z",_destination.z},
									 {"time",jumptime},
									 {"delay",0},
									 {"easetype","linear"}});
	}

	/// <summary>
	/// Clearing isMoving keeps the state machine from issuing steps during the jump. After the full
	/// jump clip, speed is halved once and the jump is marked done.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_command_makeJumpOverCurrentTarget(){

		transform.GetComponent<s_NpcParams>().isMoving = false;
		if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
		if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().StartCoroutine(transform.GetComponent<s_CreatureAnimationController>().setJumpAnimation());

		if(!transform.GetComponent<s_NpcParams>().isDead) makeStepForward_forJump();
		yield return new WaitForSeconds(transform.GetComponent<s_CreatureAnimationController>().animationt["jump"].length);

		
		if(!_isSpeedWasSlowed){
			_isSpeedWasSlowed = true;
			transform.GetComponent<s_NpcParams>().walkSpeed = transform.GetComponent<s_NpcParams>().etalonWalkSpeed/2;

			transform.GetComponent<s_NpcParams>().etalonWalkSpeed = transform.GetComponent<s_NpcParams>().walkSpeed;
			transform.GetComponent<s_NpcParams>().someFreezeWalkSpeed = (transform.GetComponent<s_NpcParams>().walkSpeed - ((transform.GetComponent<s_NpcParams>().walkSpeed*Global._icetower_percentslowage)/100));
			if(someFreezeStack.length > 0) transform.GetComponent<s_NpcParams>().walkSpeed = transform.GetComponent<s_NpcParams>().someFreezeWalkSpeed;
		}

		isFirstTowerHasBeenJumped = true;

		// A freeze that arrived mid-jump did not pause the animation, because spellfreezing checks
		// the jump flags. So it is paused here instead.
		if(!isFreezed) transform.GetComponent<s_NpcParams>().isMoving = true;
		else if(!transform.GetComponent<s_NpcParams>().isDead) transform.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(0);
	}

	/// <summary>
	/// Does nothing when there is no target or the creature is frozen. Damage lands 0.2 seconds
	/// before the attack clip ends. It is checked again there, because the target may have been
	/// destroyed or the creature frozen during the wait.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_command_makeDamageForCurrentTarget(){

		if(_aiCurrentTarget != null && !isFreezed){

			transform.GetComponent<s_NpcParams>().isMoving = false;

		Global._playSound(gameObject,"sound_obj_npcs_npc_sabertoothedtiger_attack");
		transform.GetComponent<s_CreatureAnimationController>().setIdleAttackAnimation();
			transform.GetComponent<s_CreatureAnimationController>().StartCoroutine(transform.GetComponent<s_CreatureAnimationController>().setAttackAnimation());

		yield return new WaitForSeconds(transform.GetComponent<s_CreatureAnimationController>().animationt["attack"].length - 0.2f);


		if(!isFreezed) transform.GetComponent<s_NpcParams>().isMoving = true;

		//Проверяем - вдруг не успела атака произойти, а target или противник уже удалён
		if(_aiCurrentTarget != null && !isFreezed){
			// Rolls between damage_MIN and damage_MAX and floors the result. Global then adds the
			// drummer bonus and takes off what the magic barrier absorbs.
			int _damage = Mathf.FloorToInt(Random.Range(transform.GetComponent<s_NpcParams>().damage_MIN,transform.GetComponent<s_NpcParams>().damage_MAX));
			                               _damage = Global.addDamageBonusFromDrummer(_damage); //бонус от усиления гномами
			                               _damage = Global.absorbDamageForSpellMagicBarrier(_damage); //поглощаем урон магическим барьером при его наличии
			attackRealTarget(_damage);
		}

		}//<--если замороженный - то ваще ломается
	}

	/// <summary>
	/// Creatures lose life on s_NpcParams. A card marked isPaling passes the damage to palingGO's
	/// card params, and other cards lose their own life. Life is not clamped, so it can go below
	/// zero.
	/// </summary>
	private void attackRealTarget(int damage){
		if(_aiCurrentTarget != null){
			if(_aiCurrentTarget.GetComponent<s_CardParams>() == null){
				_aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR = _aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR - damage;
			}else{
				if(_aiCurrentTarget.GetComponent<s_CardParams>().isPaling){
					_aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR = _aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR - damage;
				}else{
					_aiCurrentTarget.GetComponent<s_CardParams>().life_CUR = _aiCurrentTarget.GetComponent<s_CardParams>().life_CUR - damage;
				}
			}
		}
	}

	/// <summary>
	/// The duration is read from a string with the invariant culture, so "2.5" means 2.5 seconds in
	/// any locale. The animation is paused only when the jump flags are equal; mid-jump,
	/// makeJumpOverCurrentTarget pauses it. A sleep still running afterwards keeps the creature
	/// stopped and leaves the restart to the sleep.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_SPELL_spellfreezing(Hashtable spellhash){


if(gameObject != null && !transform.GetComponent<s_NpcParams>().isDead){

		isFreezed = true;
		transform.GetComponent<s_NpcParams>().isFrozen = true;

		//ЭФФЕКТЫ
		GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), gameObject.transform.position, Quaternion.identity);
		someFreezeFX.transform.parent = Global.TraverseHierarchy(transform,"HITPOINT").transform;
		someFreezeFX.transform.localPosition = Vector3.zero;
		someFreezeFX.transform.localEulerAngles = Vector3.zero;
		someFreezeFX.transform.localScale = new Vector3(1,1,1);

		// Saved before pausing so the thaw can restore this speed.
		float prewalkanimspeed =transform.GetComponent<s_NpcParams>().walkAnimationSpeed;
		//УБИРАЕМ ФЛАГ ИДТИ
		if(isFirstTowerHasBeenJumpedFlag && isFirstTowerHasBeenJumped || !isFirstTowerHasBeenJumpedFlag && !isFirstTowerHasBeenJumped) transform.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(0f);
		transform.GetComponent<s_NpcParams>().isMoving = false;
		s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();
		iTween.Stop(gameObject);

		yield return new WaitForSeconds(float.Parse((string)spellhash["duration"],System.Globalization.CultureInfo.InvariantCulture));
		
		//ВОЗВРАЩАЕМ ФЛАГ ИДТИ
		if(transform.GetComponent<s_NpcParams>().isSlept == false) transform.GetComponent<s_NpcParams>().isMoving = true;

		if(gameObject != null){ //если сразу процедура не завершилась по смерти моба

			if(transform.GetComponent<s_NpcParams>().isSlept == false) isFreezed = false;
			transform.GetComponent<s_NpcParams>().isFrozen = false;
						transform.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(prewalkanimspeed);

			if(transform.GetComponent<s_NpcParams>().isSlept == false) s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy();
			
		}

		// Emitters are switched off first so the effect fades out before Global.WaiterDestroyer
		// removes it after 10.
		if(someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
		if(someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX,10);
}
	}
	
	/// <summary>
	/// Works like the freezing spell, but shows the idle animation instead of pausing it. Sleep and
	/// freeze check each other's flag, so whichever ends last resumes movement and the timer.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_POPPY_sleep(float duration){
		
		if(gameObject != null && !transform.GetComponent<s_NpcParams>().isDead){

			isFreezed = true;
			transform.GetComponent<s_NpcParams>().isSlept = true;

			//ЭФФЕКТЫ
			GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellsleeping"), gameObject.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(transform,"HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1,1,1);

			transform.GetComponent<s_CreatureAnimationController>().setIdleAnimation();

			//УБИРАЕМ ФЛАГ ИДТИ
			transform.GetComponent<s_NpcParams>().isMoving = false;
s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();
			iTween.Stop(gameObject);

			yield return new WaitForSeconds(duration);

			//ВОЗВРАЩАЕМ ФЛАГ ИДТИ
			if(transform.GetComponent<s_NpcParams>().isFrozen == false) transform.GetComponent<s_NpcParams>().isMoving = true;

			if(gameObject != null){ //если сразу процедура не завершилась по смерти моба

				if(transform.GetComponent<s_NpcParams>().isFrozen == false) isFreezed = false;
				transform.GetComponent<s_NpcParams>().isSlept = false;

					//Если моб не заморожен, то он начинает атаковать при анфрозе
			if(transform.GetComponent<s_NpcParams>().isFrozen == false) s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy();
			}
			
			if(someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			if(someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX,10);
		}
	}

	/// <summary>
	/// Skipped while frozen or asleep. Each call pushes one stack entry and pops it after its
	/// duration. Speeds return to the etalon values only when the stack is empty. Example: slows at
	/// t=0 and t=1, each lasting 3 seconds, restore the speed at t=4, not at t=3.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_TOWER_somefreeze(float duration){


if(gameObject != null && !transform.GetComponent<s_NpcParams>().isDead && !isFreezed){

			someFreezeStack.Push(true);

			//ЭФФЕКТЫ
			GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), gameObject.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(transform,"HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1,1,1);


			transform.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(transform.GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed);
			// Tween times are set when a step starts, so the slower speed applies from the next
			// step.
			transform.GetComponent<s_NpcParams>().walkSpeed = transform.GetComponent<s_NpcParams>().someFreezeWalkSpeed;



yield return new WaitForSeconds(duration);

			someFreezeStack.Pop();

			if(gameObject != null && someFreezeStack.length <= 0){
				// A frozen creature keeps its animation paused; only walkSpeed is restored.
				if(!isFreezed) transform.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(transform.GetComponent<s_NpcParams>().etalonWalkAnimationSpeed);
				transform.GetComponent<s_NpcParams>().walkSpeed = transform.GetComponent<s_NpcParams>().etalonWalkSpeed;
			}

			if(someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			if(someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX,10);
		}
	}

	/// <summary>
	/// Applies once per creature because of the isMadness guard. The creature turns back and,
	/// unless already slowed, halves its speed. Both jump flags are set, so it can no longer take
	/// the jump branch, and hits and freezes see equal flags.
	/// </summary>
	public void s_AI_npc_SaberToothedTiger_SPELL_spellmadness(Hashtable spellhash){

		if(gameObject != null && !transform.GetComponent<s_NpcParams>().isDead && !transform.GetComponent<s_NpcParams>().isMadness){

			GameObject someMadnessFX = (GameObject)Instantiate(Global.gass.Load("spells_spellmadness"), gameObject.transform.position, Quaternion.identity);
			someMadnessFX.transform.parent = Global.TraverseHierarchy(transform,"HITPOINT").transform;
			someMadnessFX.transform.localPosition = new Vector3(0, 0, 0);
			someMadnessFX.transform.localEulerAngles = Vector3.zero;
			someMadnessFX.transform.localScale = new Vector3(1,1,1);

			transform.GetComponent<s_NpcParams>().isForwardGoing = false;

			// Registers the effect with the destroy controller's "newbattleeffects" group.
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new Array("newbattleeffects",someMadnessFX));

			if(gameObject != null && !transform.GetComponent<s_NpcParams>().isDead){
				transform.GetComponent<s_NpcParams>().isMadness = true;

				if(!_isSpeedWasSlowed){
					_isSpeedWasSlowed = true;
					isFirstTowerHasBeenJumped = true;
					isFirstTowerHasBeenJumpedFlag = true;
					transform.GetComponent<s_NpcParams>().walkSpeed = transform.GetComponent<s_NpcParams>().etalonWalkSpeed/2;
					
					transform.GetComponent<s_NpcParams>().etalonWalkSpeed = transform.GetComponent<s_NpcParams>().walkSpeed;
					transform.GetComponent<s_NpcParams>().someFreezeWalkSpeed = (transform.GetComponent<s_NpcParams>().walkSpeed - ((transform.GetComponent<s_NpcParams>().walkSpeed*Global._icetower_percentslowage)/100));
					if(someFreezeStack.length > 0) transform.GetComponent<s_NpcParams>().walkSpeed = transform.GetComponent<s_NpcParams>().someFreezeWalkSpeed;
				}

			}

		}
	}

	/// <summary>
	/// The row and name are read to remove the _mobs entry before DestroyImmediate, since the
	/// object's components cannot be used after it.
	/// </summary>
	public void s_AI_npc_SaberToothedTiger_command_beeaten(){
		s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();
		transform.GetComponent<s_NpcParams>().isDead = true;
		((Hashtable)Global._mobs[transform.GetComponent<s_NpcParams>().row.ToString()]).Remove(gameObject.name);
		if(gameObject != null) DestroyImmediate(gameObject);
	}

}
