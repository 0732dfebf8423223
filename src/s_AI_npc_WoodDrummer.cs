/*
 * Drives one creature that walks along a grid of rows and cells. Update checks its health, attack
 * cooldown and idle sound, and on a randomized interval runs aiStateMashine, which picks one
 * action per tick: attack a target in reach, step a tile forward or backward, pick up or carry an
 * emerald, or leave the field. Movement uses iTween tweens whose duration is distance divided by
 * walkSpeed, and the actions read and write the sibling s_NpcParams component and shared tables on
 * Global such as _mobs, _towers, _battleEmeralds and _battleEmeraldBotles. Hit, hand-drop, freeze,
 * sleep and slow coroutines pause the machine with StopBeAutomaticBoy and resume it with
 * BeginBeAutomaticBoy, and the machine stays idle until BeginBeAutomaticBoy is first called.
 * getToDeath and command_beeaten end the creature and remove it from Global._mobs.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

/// <summary>
/// Each per-creature flag lives here, while row, cell, direction, speed and health live on the
/// s_NpcParams component of the same GameObject, which nearly every method fetches.
/// </summary>
[System.Serializable]
public class s_AI_npc_WoodDrummer : MonoBehaviour
{
        //init parameters
        public bool             creatureCanAttack = true;
        /// <summary>
        /// Time of the last attack. Update compares it with speedAttack plus the attack clip length
        /// to set creatureCanAttack back to true.
        /// </summary>
        private float           creatureCanAttackTime;
        /// <summary>
        /// Bounds for the random delay between state-machine ticks. With both at 0.2 the machine
        /// runs about five times per second.
        /// </summary>
        public float            automaticMashineIntervalMin = 0.2f;
        public float            automaticMashineIntervalMax = 0.2f;
        /// <summary>
        /// False until BeginBeAutomaticBoy runs. While false, Update skips the state machine and
        /// the attack cooldown.
        /// </summary>
        private bool            isAutomaticMode;
        private float           lastAutomaticMashineTime;
        /// <summary>
        /// Delay in seconds before the next tick. It is drawn again at the end of every
        /// aiStateMashine call and on every resume.
        /// </summary>
        private float           automaticMashineIntervalReal;
        /// <summary>
        /// Target chosen on the latest tick. The attack coroutine reads it again after its wait, so
        /// a target cleared in between cancels the damage.
        /// </summary>
        private GameObject      _aiCurrentTarget;
        /// <summary>
        /// Last health poll time. Update checks life_CUR at most once every 0.2 seconds.
        /// </summary>
        private float           deathCheckTime;
        /// <summary>
        /// Last time the 20-second walk-sound timer fired.
        /// </summary>
        private float           lastIdleMusikTime;
        public bool             hasHand = true;
        /// <summary>
        /// True while the hand-drop coroutine runs. It blocks new attacks, and Update returns early
        /// while it is set.
        /// </summary>
        public bool             isDroppingHand;
        /// <summary>
        /// Set by freeze and sleep. It suppresses hits, hand drops and attacks, and blocks new
        /// tower slows.
        /// </summary>
        public bool             isFreezed;
        /// <summary>
        /// Keeps overlapping hit reactions from stacking while one is still playing.
        /// </summary>
        public bool             isUnderStrike;
        /// <summary>
        /// Holds one entry for each active tower slow, so its length tells whether any slow is
        /// still running. While it is non-empty, animation waits are stretched by the ice tower
        /// percentage.
        /// </summary>
        public Array            someFreezeStack = new Array();
        /// <summary>
        /// Emerald model attached above the creature while it carries one. getToDeath destroys it.
        /// </summary>
        public GameObject       _someEmerald;
        /// <summary>
        /// Marker objects placed under the front and back cells. They are destroyed and recreated
        /// on every tick.
        /// </summary>
        private GameObject      test_tile1;
        private GameObject      test_tile2;

        public void Start()
        {
                // Both timers start at spawn, so the first attack check and the first tick measure
                // from now.
                this.creatureCanAttackTime    = Time.time;
                this.lastAutomaticMashineTime = Time.time;
        }

        /// <summary>
        /// Resumes the state machine. The interval is drawn again and the tick timer restarts, so
        /// the first tick after a resume comes one full interval later.
        /// </summary>
        public void s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy()
        {
                this.automaticMashineIntervalReal    = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
                this.isAutomaticMode         = true;
                this.lastAutomaticMashineTime= Time.time;
        }

        /// <summary>
        /// Pauses the state machine. Resetting the timer means a later resume does not fire a tick
        /// at once from stale time.
        /// </summary>
        public void s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy()
        {
                this.isAutomaticMode = false;
                this.lastAutomaticMashineTime = Time.time;
        }

        /// <summary>
        /// Runs one decision. It first updates the front and back cells, then tries the branches in
        /// a fixed order: a target in reach, a mad retreat, forward walking up to cell 8, emerald
        /// pickup past cell 8, a march to the fixed end point, walking back, and removal at cell -4
        /// or less. Step branches only start a tween when isMoving is true, so a creature paused by
        /// a hit or spell starts no new movement. Afterwards it clears "onthefield" for a carried
        /// emerald once the cell is -1 or less and draws the next interval.
        /// </summary>
        private void aiStateMashine()
        {
                //init current row, cells
                this.calculateCurrentCells();
                //show current simple collider for footmen
                if (test_tile1 != null) Object.DestroyImmediate(test_tile1);
                if (test_tile2 != null) Object.DestroyImmediate(test_tile2);
                // Markers go on the row at cellForward and cellBackward, both just updated by
                // calculateCurrentCells.
                test_tile1 = Global.testDrawTileUnderNpc(this.GetComponent< s_NpcParams >().row, this.GetComponent< s_NpcParams >().cellForward);
                test_tile2 = Global.testDrawTileUnderNpc(this.GetComponent< s_NpcParams >().row, this.GetComponent< s_NpcParams >().cellBackward);
		
		//look for target
		this._aiCurrentTarget = this.getOnDistanceEnemyForDamaging();
                // A target wins over every movement branch, so a creature with something in reach
                // never walks on.
                if (this._aiCurrentTarget != null)
                {
                        // && binds tighter than ||. The test reads as (forward-going and farther
                        // than distanceAttack from a point shifted back by xcenteroffset) or
                        // (backward-going and farther from a point shifted forward). For example,
                        // x=20 with offset 1.5 measures from x=18.5 when forward-going and from
                        // 21.5 when backward-going.
                        if (Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x - this.GetComponent< s_NpcParams >().xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) > this.GetComponent< s_NpcParams >().distanceAttack && this.GetComponent< s_NpcParams >().isForwardGoing || Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x + this.GetComponent< s_NpcParams >().xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) > this.GetComponent< s_NpcParams >().distanceAttack && !this.GetComponent< s_NpcParams >().isForwardGoing) {
                            // Out of reach, so it walks straight at the target.
                            if (this.GetComponent< s_NpcParams >().isMoving) this.makeStepToAttackingTarget();
                        } else if (this.creatureCanAttack && !this.isDroppingHand && this.GetComponent< s_NpcParams >().isMoving) {
                            // In reach and ready: the tween stops and the cooldown starts before
                            // the coroutine runs, so later ticks fall through to the final else
                            // until Update re-arms creatureCanAttack.
                            iTween.Stop(this.gameObject);
                            this.creatureCanAttack = false;
                            this.creatureCanAttackTime = Time.time;
                            //make damage for current target
                            this.StartCoroutine(s_AI_npc_WoodDrummer_command_makeDamageForCurrentTarget());
                        } else {
                            // In reach but cooling down or busy, so it holds position.
                            iTween.Stop(this.gameObject);
                        }
                }
                else if (this.GetComponent< s_NpcParams >().cellForward > -4 && this.GetComponent< s_NpcParams >().isMadness && !this.GetComponent< s_NpcParams >().isForwardGoing)
                {   
                        // A mad creature turned backward retreats while its cell is above -4.
                        if (this.GetComponent< s_NpcParams >().isMoving) this.makeStepBackward();
                }
                else if (this.GetComponent< s_NpcParams >().cellForward <= 8 && this.GetComponent< s_NpcParams >().isForwardGoing)
                {
                        // Forward-going creatures step one tile at a time while cellForward is 8
                        // or less.
                        if (this.GetComponent< s_NpcParams >().isMoving) this.makeStepForward();
                }
                else if (Global._battleEmeralds.ContainsKey(this.GetComponent< s_NpcParams >().row.ToString()) && System.Convert.ToBoolean((Global._battleEmeralds[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable)["exists"]) && this.GetComponent< s_NpcParams >().cellForward > 8)
                {
                        // Past cell 8 with this row's emerald still present, it takes the emerald
                        // and turns back.
                        if (this.GetComponent< s_NpcParams >().isMoving) this.makeEmeraldOnTopOfMob();
                }
                else if (this.GetComponent< s_NpcParams >().isForwardGoing)
                {
                        // Forward-going past cell 8 with no emerald to take, it heads for the
                        // fixed end point.
                        if (this.GetComponent< s_NpcParams >().isMoving) this.makeStepForwardToEmeraldCastle();
                }
                else if (this.GetComponent< s_NpcParams >().cellForward > -4 && !this.GetComponent< s_NpcParams >().isForwardGoing)
                {
                        // Backward-going creatures step back until cell -4.
                        if (this.GetComponent< s_NpcParams >().isMoving) this.makeStepBackward();
                }
                else if (this.GetComponent< s_NpcParams >().cellForward <= -4 && !this.GetComponent< s_NpcParams >().isForwardGoing)
		{
                        // Leaving the field with an emerald marks that row's emerald as no longer
                        // on the field.
                        if (this.GetComponent< s_NpcParams >().isEmerald) (Global._battleEmeralds[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable)["onthefield"] = false;
			this.GetComponent< s_NpcParams >().isMoving = false;
			iTween.Stop(this.gameObject);
			this.GetComponent< s_NpcParams >().isDead = true;
			// Object.Destroy takes effect at the end of the frame, so the GetComponent and name
			// reads on the next line still work.
			Object.Destroy(this.gameObject);
                        (Global._mobs[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable).Remove(this.gameObject.name);
		}
                //delete emerald if on the end, but on previous iteration emerald was on the field
                if (this.GetComponent< s_NpcParams >().cellForward <= -1 && !this.GetComponent< s_NpcParams >().isForwardGoing && this.GetComponent< s_NpcParams >().isEmerald) (Global._battleEmeralds[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable)["onthefield"] = false;
                //init frequency of AI-state-machine
		this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
	}
	
	/// <summary>
	/// Takes this row's emerald: it marks it gone, destroys its scene object, turns the creature
	/// backward, flags it as a carrier and attaches the emerald model. It then starts the walk back
	/// at once instead of waiting for the next tick.
	/// </summary>
	private void makeEmeraldOnTopOfMob()
	{
                //not use emerald any more
                (Global._battleEmeralds[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable)["exists"] = false;
                //destroy battleemerald gameobject
                Object.Destroy((Object)(Global._battleEmeralds[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable)["go"]);
                //make his speed to emerald castle is no more
                this.GetComponent< s_NpcParams >().isForwardGoing = false;
                //sign mob that he has emerald
                this.GetComponent< s_NpcParams >().isEmerald = true;
                //bring visual part of emerald into creature
	        _someEmerald = (GameObject)Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
	        // Parenting with localPosition (0,6,0) places the emerald 6 units above the creature's
	        // origin, so it follows every tween.
	        _someEmerald.transform.parent = this.gameObject.transform;
	        _someEmerald.transform.localPosition = new Vector3(0,6,0);
	        //go back
                this.makeStepBackward();
	}
	
	/// <summary>
	/// Tweens straight to the target's current position. The tween duration is distance divided by
	/// walkSpeed, so 6 units at walkSpeed 3 takes 2 seconds with linear easing.
	/// </summary>
	private void makeStepToAttackingTarget()
	{
	    this.GetComponent< s_NpcParams >().isMoving = true;
	    iTween.Stop(this.gameObject);
	    // The position is read once, so a moving target is not followed until the next tick starts
	    // a new tween.
	    Vector3 pos = this._aiCurrentTarget.transform.position;
	    float distance = Vector3.Distance(pos, this.gameObject.transform.position);
            // The look target keeps the creature's own y, so it turns only around the vertical
            // axis.
            this.gameObject.transform.LookAt(new Vector3(pos.x, this.gameObject.transform.position.y, pos.z));
	    iTween.MoveTo(this.gameObject, new Hashtable()
			{
				{"x", pos.x},
				{"y", pos.y},
				{"z", pos.z},
				{"time", distance*1.0f/(this.GetComponent< s_NpcParams >().walkSpeed*1.0f)},
				{"delay", 0},
				{"easetype", "linear"}
			});
	    // A creature killed between ticks keeps its death animation instead of switching back to
	    // walking.
	    if (!this.GetComponent< s_NpcParams >().isDead) this.GetComponent< s_CreatureAnimationController >().setWalkAnimation();
	}
	
        /// <summary>
        /// If this row's emerald is still on the field, it triggers its explosion. Otherwise it
        /// walks to a fixed world point and may end the battle.
        /// </summary>
        private void makeStepForwardToEmeraldCastle()
        {
                // "onthefield" is read with Convert.ToBoolean because the table stores objects.
                if (System.Convert.ToBoolean((Global._battleEmeralds[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable)["onthefield"])) {
                        // Storing the explosion time starts the 4-second window checked on later
                        // ticks.
                        Global._letNotLooseBattleTime = Time.time;
                        //run emerald explode
                        (Global._battleEmeralds[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable)["onthefield"] = false;
                        // The row number is sent to the global bus, whose receiver handles the
                        // explosion for that row.
                        Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow",this.GetComponent< s_NpcParams >().row);
                } else {
                        // This branch runs on every tick while the creature marches, so each tick
                        // restarts the tween toward the same point.
                        this.GetComponent< s_NpcParams >().isMoving = true;
                        iTween.Stop(this.gameObject);
                        Vector3 pos = new Vector3(-0.9429848f, 0f, 15.65416f);
                        float distance = Vector3.Distance(pos, this.gameObject.transform.position);
                        this.gameObject.transform.LookAt(new Vector3(pos.x, this.gameObject.transform.position.y, pos.z));
                        iTween.MoveTo(this.gameObject, new Hashtable()
                        {
                                {"x", pos.x},
                                {"y", pos.y},
                                {"z", pos.z},
                                {"time", distance*1.0f/(this.GetComponent< s_NpcParams >().walkSpeed*1.0f)},
                                {"delay", 0},
                                {"easetype", "linear"}
                        });
                        if (!this.GetComponent< s_NpcParams >().isDead) this.GetComponent< s_CreatureAnimationController >().setWalkAnimation();
                        // The battle is lost only when no fade-down is already running and more
                        // than 4 seconds have passed since the last explosion. For example, with
                        // an explosion at t=10, a marcher still walking at t=14.3 sends the
                        // message.
                        if (!Global._isFadeDownCounterForLooseBattleGame && (Time.time - Global._letNotLooseBattleTime) > 4)
                        {
                                Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
                        }
                }
        }

	/// <summary>
	/// Moves one tile along the row toward higher cells, using the tile's world position from
	/// Global.getVector3OfTileByRowCol.
	/// </summary>
	private void makeStepForward()
	{
        	this.GetComponent< s_NpcParams >().isMoving = true;
		iTween.Stop(this.gameObject);
		int rr = this.GetComponent< s_NpcParams >().row;
		int cc = this.GetComponent< s_NpcParams >().cellForward;
		// A scared creature gets offset 0 and so tweens to its current tile instead of the next
		// one. For example, at cell 3 the target is tile 4 normally and tile 3 when scared.
		int addfordrunk = ( this.GetComponent < s_NpcParams >().isScared ) == true ? 0 : 1;
		//only one field forward
		Vector3 pos = Global.getVector3OfTileByRowCol(rr, cc + addfordrunk, false, false);
		// The duration scales with distance, so every tile is crossed at the same speed.
		float distance = Vector3.Distance(pos, this.gameObject.transform.position);
	        this.gameObject.transform.LookAt(new Vector3(pos.x, this.gameObject.transform.position.y, pos.z));
		iTween.MoveTo(this.gameObject, new Hashtable()
			{
				{"x", pos.x},
				{"y", pos.y},
				{"z", pos.z},
				{"time", distance*1.0f/(this.GetComponent< s_NpcParams >().walkSpeed*1.0f)},
				{"delay", 0},
				{"easetype", "linear"}
			});
		if (!this.GetComponent< s_NpcParams >().isDead) this.GetComponent< s_CreatureAnimationController >().setWalkAnimation();
	}

	/// <summary>
	/// Mirror of makeStepForward toward lower cells. At cell 3 it targets tile 2, or tile 3 when
	/// scared.
	/// </summary>
	private void makeStepBackward()
	{
        	this.GetComponent< s_NpcParams >().isMoving = true;
		iTween.Stop(this.gameObject);
		int rr = this.GetComponent< s_NpcParams >().row;
		int cc = this.GetComponent< s_NpcParams >().cellForward;
		int addfordrunk = ( this.GetComponent < s_NpcParams >().isScared ) == true ? 0 : 1;
		Vector3 pos = Global.getVector3OfTileByRowCol(rr, cc - addfordrunk, false, false);
		float distance = Vector3.Distance(pos, this.gameObject.transform.position);
	        this.gameObject.transform.LookAt(new Vector3(pos.x, this.gameObject.transform.position.y, pos.z));
		iTween.MoveTo(this.gameObject, new Hashtable()
			{
				{"x", pos.x},
				{"y", pos.y},
				{"z", pos.z},
				{"time", distance*1.0f/(this.GetComponent< s_NpcParams >().walkSpeed*1.0f)},
				{"delay", 0},
				{"easetype", "linear"}
			});
		if (!this.GetComponent< s_NpcParams >().isDead) this.GetComponent< s_CreatureAnimationController >().setWalkAnimation();
	}
	
        /// <summary>
        /// Turns the creature's front point into a cell index and stores it as cellForward. When
        /// the cell changes, the old value becomes cellBackward and the creature may pick up a
        /// dropped emerald bottle lying on the new cell of its row.
        /// </summary>
        private void calculateCurrentCells ()
        {
                // The front point is x minus xcenteroffset when going forward and x plus
                // xcenteroffset when going back, since the sign flips with direction. For example,
                // x=20 with offset 1.5 gives 18.5 forward and 21.5 backward.
                int forwardItogCell1 = Global.getCellByVector3(new Vector3(this.gameObject.transform.position.x - this.GetComponent< s_NpcParams >().xcenteroffset * ( !this.GetComponent< s_NpcParams >().isForwardGoing ? -1 : 1 ), this.gameObject.transform.position.y, this.gameObject.transform.position.z), false);
                // Pickup is checked only on the tick where the cell changes, so a creature
                // standing on a bottle's cell does not pick it up again.
                if (forwardItogCell1 != this.GetComponent< s_NpcParams >().cellForward)
                {
                        // cellBackward is updated only on a change, so it keeps the previous cell
                        // until the creature crosses into another one.
                        this.GetComponent< s_NpcParams >().cellBackward = this.GetComponent< s_NpcParams >().cellForward;
                        // Destroyed bottles stay in this table. Unity's overloaded equality makes
                        // destroyed GameObjects compare equal to null, which the check below
                        // skips.
                        foreach(DictionaryEntry entry in Global._battleEmeraldBotles)
                        {
                                if ((entry.Value as GameObject) != null)
                                {
                                        GameObject _emeraldbalbottle = (GameObject)entry.Value;
                                        // A bottle matches when the cell and row on its child
                                        // "mesh" s_EmeraldParams both equal this creature's.
                                        if (( forwardItogCell1 == _emeraldbalbottle.transform.Find("mesh").GetComponent< s_EmeraldParams >().cell) && (this.GetComponent< s_NpcParams >().row == _emeraldbalbottle.transform.Find("mesh").GetComponent< s_EmeraldParams >().row))
                                        {
                                                this.GetComponent< s_NpcParams >().cellForward = forwardItogCell1;
                                                this.GetComponent< s_NpcParams >().isForwardGoing = false;
                                                this.GetComponent< s_NpcParams >().isEmerald = true;
                                                _someEmerald = (GameObject)Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
                                                _someEmerald.transform.parent = this.gameObject.transform;
                                                _someEmerald.transform.localPosition = new Vector3(0,6,0);
                                                this.GetComponent< s_NpcParams >().cellForward = forwardItogCell1;
                                                // Object.Destroy is deferred, so the table is not
                                                // changed during the foreach, and break limits
                                                // pickup to one bottle per cell change.
                                                Object.Destroy((Object)entry.Value);
                                                break;
                                        }
                                }
                        }
                }
                // Runs whether or not a pickup happened, so cellForward always ends as the newly
                // computed cell.
                this.GetComponent< s_NpcParams >().cellForward = forwardItogCell1;
        }

	/// <summary>
	/// Per-frame driver. Dead creatures do nothing, the tutorial stop freezes them, health is
	/// polled, and while the machine is active it ticks, re-arms attacks and plays the walk sound.
	/// </summary>
	public void Update()
	{
		//init stop if dead
		if (this.GetComponent< s_NpcParams >().isDead) return;
		//stop for tutorial?
		if (Global._isTutorial_woodsoldier_stop)
		{
			// The tween stops and idle plays every frame while the tutorial flag is set, which
			// overrides any walk started before.
			iTween.Stop(this.gameObject);
			this.GetComponent< s_CreatureAnimationController >().setIdleAnimation();
			return;
		}
		//use __death isitalife? check
		if (Time.time - this.deathCheckTime > 0.2f)
		{
			// getToDeath sets isDead before its first yield, and StartCoroutine runs up to that
			// point immediately, so the early return above stops later polls from starting it
			// twice.
			if (this.GetComponent< s_NpcParams >().life_CUR <= 0) this.StartCoroutine(getToDeath());
			this.deathCheckTime = Time.time;
		}
		//stop for combats
		if (!this.isAutomaticMode || this.isDroppingHand) return;
		//init automatic aiStateMashine
		if (Time.time - this.lastAutomaticMashineTime > this.automaticMashineIntervalReal)
		{
			// The tick timer resets after the tick. The next delay is the interval that
			// aiStateMashine just drew.
			this.aiStateMashine();
			this.lastAutomaticMashineTime = Time.time;
		}
		//attack ready ?
		if (!this.creatureCanAttack && (Time.time - this.creatureCanAttackTime > this.GetComponent< s_NpcParams >().speedAttack + this.GetComponent< s_CreatureAnimationController >().animationt[ "attack" ].length))
		{
			// Cooldown is speedAttack plus the attack clip length. With speedAttack 1.5 and a
			// 1.0-second clip, the next attack is allowed 2.5 seconds after the last one started.
			this.creatureCanAttack = true;
			this.creatureCanAttackTime = Time.time;
		}
                //make sound - only while moving
                if (Time.time - this.lastIdleMusikTime > 20)
                {
                        // The timer resets every 20 seconds even when the creature is standing
                        // still, so a stopped creature skips that cycle's sound.
                        this.lastIdleMusikTime = Time.time;
                        if (this.GetComponent< s_NpcParams >().isMoving) Global._playSound(this.gameObject, "sound_obj_npcs_npc_wooddrummer_walkidle");
                }
        }
        
	/// <summary>
	/// Plays a hit reaction and pauses the state machine for its length. A crit uses the long "hit"
	/// clip and resumes 0.6 seconds before it ends. A normal hit uses "hitshort" and resumes at its
	/// end. After a further 0.7 seconds, isUnderStrike clears and new hits are accepted again.
	/// </summary>
	public IEnumerator s_AI_npc_WoodDrummer_command_gethitstrike (bool isCrit)
        {
                // A hit is ignored while frozen, already reacting or dropping its hand.
                if (!this.isFreezed && !this.isUnderStrike && !this.isDroppingHand)
                {
                        this.isUnderStrike = true;
                        this.GetComponent< s_NpcParams >().isMoving = false;
                        this.s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
                        iTween.Stop(this.gameObject);
                        
                        if (isCrit == true)
                        {
                                // The animation coroutine runs on the animation controller, so
                                // this method's own waits only time the pause.
                                this.GetComponent< s_CreatureAnimationController	>().StartCoroutine(this.GetComponent< s_CreatureAnimationController	>().setHitAnimation());
                                float realanimlengthFULL = this.GetComponent< s_CreatureAnimationController	>().animationt[ "hit" ].length;
                                // While a tower slow is active, the clip length and the 0.6-second
                                // lead are both scaled by the ice tower percentage through
                                // Global.addPercentOfNumber.
                                if (this.someFreezeStack.length > 0) realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                                // For example, an unslowed 2.0-second hit clip resumes the machine
                                // after 1.4 seconds, and isUnderStrike clears at 2.1 seconds.
                                yield return new WaitForSeconds(realanimlengthFULL - ((this.someFreezeStack.length <= 0) ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
                        }
                        else
                        {
                                this.GetComponent< s_CreatureAnimationController	>().StartCoroutine(this.GetComponent< s_CreatureAnimationController	>().setHitShortAnimation());
                                float realanimlengthSHORT = this.GetComponent< s_CreatureAnimationController	>().animationt[ "hitshort" ].length;
                                if (this.someFreezeStack.length > 0) realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                                yield return new WaitForSeconds(realanimlengthSHORT);
                        }
                        // The machine resumes before isUnderStrike clears, so the creature can
                        // walk or attack during the last 0.7 seconds.
                        this.s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy();
                        if (!this.isFreezed) this.GetComponent< s_NpcParams >().isMoving = true;
                        // isMoving is set again after this wait in case a freeze that ended during
                        // it left the creature stopped.
                        yield return new WaitForSeconds((this.someFreezeStack.length <= 0) ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
                        if (!this.isFreezed) this.GetComponent< s_NpcParams >().isMoving = true;    
                        this.isUnderStrike = false;
                }
        }

	/// <summary>
	/// Plays the "destroy" clip and clears hasHand. The state machine is paused for the clip length
	/// minus 0.6 seconds, scaled while slowed. A frozen creature ignores the call.
	/// </summary>
	public IEnumerator s_AI_npc_WoodDrummer_command_dropoffhand ()
	{
                if (!this.isFreezed)
                {
                        this.GetComponent< s_NpcParams >().isMoving = false;
                        this.isDroppingHand = true;
                        this.s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
                        // hasHand is never set back to true in this class.
                        this.hasHand = false;
                        iTween.Stop(this.gameObject);
                        // The freeze stack length is passed on, so the controller can play the
                        // clip at a speed that matches the slow.
                        this.GetComponent< s_CreatureAnimationController >().StartCoroutine(this.GetComponent< s_CreatureAnimationController >().setDestroyAnimation(this.someFreezeStack.length));
                        float realanimlength = this.GetComponent< s_CreatureAnimationController >().animationt[ "destroy" ].length;
                        if (this.someFreezeStack.length > 0) realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
                        yield return new WaitForSeconds(realanimlength - ((this.someFreezeStack.length <= 0) ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
                        // Re-enables automatic mode, but ticks still wait for isDroppingHand to
                        // clear after the final 0.7-second wait.
                        this.s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy();
                        if (!this.isFreezed) this.GetComponent< s_NpcParams >().isMoving = true;
                        yield return new WaitForSeconds((this.someFreezeStack.length <= 0) ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
                        if (!this.isFreezed) this.GetComponent< s_NpcParams >().isMoving = true;
                        this.isDroppingHand = false;
                }
	}

	/// <summary>
	/// Death sequence. It marks the creature dead and stopped, drops any carried emerald as a new
	/// bottle, plays the death clip, then removes the creature from its row in Global._mobs and
	/// hands the object to Global.AnimationDeathWaiterDestroyer.
	/// </summary>
	private IEnumerator getToDeath()
	{
	        // This is set before the first yield, so Update stops at once.
	        this.GetComponent< s_NpcParams >().isDead = true;
		this.GetComponent< s_NpcParams >().isMoving = false;
                // DestroyImmediate removes the carried model in the same frame, before the dropped
                // copy appears.
                if (this._someEmerald != null) Object.DestroyImmediate(this._someEmerald);
                // A bottle is dropped only when the creature carries an emerald and this row's
                // _emeraldsSteps entry converts to false.
                if (this.GetComponent< s_NpcParams >().isEmerald && !System.Convert.ToBoolean(Global._emeraldsSteps[this.GetComponent< s_NpcParams >().row.ToString()]))
                {
                        // Position is (41 - 4*cell, 0.4, 23 - 4*row). For example, cell 3 and row
                        // 2 give (29, 0.4, 15).
                        GameObject __someEmerald = (GameObject)Object.Instantiate(Global.gass.Load("common_emeraldback"), new Vector3((41-this.GetComponent< s_NpcParams >().cellForward*4),0.4f,(23-this.GetComponent< s_NpcParams >().row*4)), Quaternion.identity);
                        __someEmerald.transform.Find("mesh").GetComponent< s_EmeraldParams >().row = this.GetComponent< s_NpcParams >().row;
                        __someEmerald.transform.Find("mesh").GetComponent< s_EmeraldParams >().cell = this.GetComponent< s_NpcParams >().cellForward;
                        // The name is "emerald_" plus two random numbers from 1111 to 9998, since
                        // the int overload of Random.Range excludes its max. Hashtable.Add throws
                        // on a key that already exists.
                        __someEmerald.name = "emerald_" + UnityEngine.Random.Range(1111,9999).ToString() + "_" + UnityEngine.Random.Range(1111,9999).ToString();
                        // The same name keys the hover-toon table and the bottle table, which
                        // calculateCurrentCells scans so another creature can pick the bottle up.
                        Global._battleEmeraldBotleHoverToons.Add(__someEmerald.name, (s_EmeraldHoverToon)__someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)));
                        // The destroy controller gets the group name and the object in one Array.
                        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array { "newbattleemerald", __someEmerald });
                        Global._battleEmeraldBotles.Add(__someEmerald.name, __someEmerald);
                        Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", __someEmerald);
                }
                // Removes one entry from the shared live-drummer stack for each death through this
                // path.
                Global._drummersLive.Pop();
                // Clearing isFreezed and resetting animation speed to 1 undoes a freeze that would
                // otherwise stall the death clip.
                if (this.gameObject != null)
                {
                        this.isFreezed = false;
                        this.GetComponent< s_CreatureAnimationController >().setSpeedForAnimations(1);
                }

		//death animation
		iTween.Stop(this.gameObject);
		this.GetComponent< s_CreatureAnimationController >().setDeathAnimation();
		// The wait is the death clip plus one second before cleanup.
		yield return new WaitForSeconds(this.GetComponent< s_CreatureAnimationController >().animationt[ "death" ].length + 1);
                // The child named "bspdummy" is found anywhere in the hierarchy and removed once
                // the death animation is done.
                GameObject somebspGO = Global.TraverseHierarchy(this.transform, "bspdummy");
                if (somebspGO != null ) Object.DestroyImmediate(somebspGO);
		(Global._mobs[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable).Remove(this.gameObject.name);
		yield return new WaitForSeconds(3);
                //destroy actions, attacks, dropoffhand maybe and other
		Global.AnimationDeathWaiterDestroyer(this.gameObject, 5);
                //destroy tiles under creature
                if (test_tile1 != null) Object.DestroyImmediate(test_tile1);
                // Both debug markers under the creature are removed last.
                if (test_tile2 != null) Object.DestroyImmediate(test_tile2);
	}

        /// <summary>
        /// Scans this row in Global._mobs for another living mad creature on this creature's cell
        /// or the next cell in its direction of travel: one cell lower when going back, one higher
        /// when going forward. Matches need cell -1 or higher. The first match in Hashtable order
        /// is returned, which is unspecified among several matches, and null is returned when there
        /// is none.
        /// </summary>
        public GameObject getOnDistanceMadnessEnemyForDamaging()
        {
                GameObject __towerForArrow = null;
                // Entries are keyed by object name, and each value is a Hashtable whose "go" holds
                // the creature.
                Hashtable __mobsOnCurrentLine = (Global._mobs[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable);
                foreach (DictionaryEntry entry in __mobsOnCurrentLine)
                {
                        if ((entry.Value as Hashtable)["go"] != null)
                        {
                                int __cellPosMob = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent< s_NpcParams >().cellForward;
                                bool __isDeadMob = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent< s_NpcParams >().isDead;
                                bool __isMadnessMob = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent< s_NpcParams >().isMadness;
                                string __nameMob = ((entry.Value as Hashtable)["go"] as GameObject).name;
                                // Self is skipped by comparing object names.
                                if (__nameMob != this.gameObject.name)
                                {
                                        if (!this.GetComponent< s_NpcParams >().isForwardGoing)
                                        {
                                                if (!__isDeadMob)
                                                {
                                                        if(__isMadnessMob)
                                                        if (__cellPosMob == this.GetComponent< s_NpcParams >().cellForward  || __cellPosMob == this.GetComponent< s_NpcParams >().cellForward - 1)
                                                        if (__cellPosMob >= -1)
                                                        {
                                                                // The nested ifs without braces work as one
                                                                // condition: mad, and at cell or cell-1, and at -1
                                                                // or higher.
                                                                return ((entry.Value as Hashtable)["go"] as GameObject);
                                                        }
                                                }
                                        } else {
                                                if (!__isDeadMob)
                                                {
                                                        if(__isMadnessMob)
                                                        if (__cellPosMob == this.GetComponent< s_NpcParams >().cellForward  || __cellPosMob == this.GetComponent< s_NpcParams >().cellForward + 1)
                                                        if (__cellPosMob >= -1)
                                                        {
                                                                return ((entry.Value as Hashtable)["go"] as GameObject);
                                                        }
                                                }
                                        }
                                }
                        }
                }
                // This variable is never assigned, so reaching here returns null.
                return __towerForArrow;
        }

        /// <summary>
        /// Like getOnDistanceMadnessEnemyForDamaging but for living creatures that are not mad. It
        /// checks cell and cell-1 whatever the direction, and needs cell -1 or higher.
        /// </summary>
        public GameObject getOnDistanceNotMadnessEnemyForDamaging()
        {
                GameObject __towerForArrow = null;
                Hashtable __mobsOnCurrentLine = (Global._mobs[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable);
                foreach (DictionaryEntry entry in __mobsOnCurrentLine)
                {
                        if ((entry.Value as Hashtable)["go"] != null)
                        {
                                int __cellPosMob = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent< s_NpcParams >().cellForward;
                                bool __isDeadMob = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent< s_NpcParams >().isDead;
                                bool __isMadnessMob = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent< s_NpcParams >().isMadness;
                                string __nameMob = ((entry.Value as Hashtable)["go"] as GameObject).name;
                                // Name, death and madness filters are combined here before the
                                // cell test.
                                if (__nameMob != this.gameObject.name && !__isDeadMob && !__isMadnessMob)
                                {
                                    if (__cellPosMob == this.GetComponent< s_NpcParams >().cellForward  || __cellPosMob == this.GetComponent< s_NpcParams >().cellForward - 1)
                                    if (__cellPosMob >= -1)
                                    {
                                            return ((entry.Value as Hashtable)["go"] as GameObject);
                                    }
                                }
                        }
                }
                return __towerForArrow;
        }

        /// <summary>
        /// A mad creature only targets sane ones, and returns null if there is none. A sane
        /// creature first targets mad ones, then a living tower on its own cell and then the next
        /// cell in its direction of travel.
        /// </summary>
        public GameObject getOnDistanceEnemyForDamaging()
	{
	        //look for mobs[on the same rows] if mad return not mad else return madness
	        if (this.GetComponent< s_NpcParams >().isMadness) //check not mad targets
	        {
	                // A mad creature never falls through to towers, so madness stops tower
	                // attacks.
	                GameObject __madTarget = getOnDistanceNotMadnessEnemyForDamaging();
	                if (__madTarget != null) return __madTarget;
	                return null;
	        } else { //check mad targets
	                GameObject __mobTarget = getOnDistanceMadnessEnemyForDamaging();
	                if (__mobTarget != null) return __mobTarget;
        		//look for target - tower if hes hasnt
                        for(int yh=0; yh <= 1;yh++)
                        {
                                // yh=0 checks the tower on the current cell, and yh=1 checks the
                                // one ahead, so the nearer tower wins.
                                if (Global._towers.ContainsKey( getOnDistanceEnemyForDamagingSubSome(yh) ))
                                {
		        		GameObject __towerForArrow = (Global._towers[ getOnDistanceEnemyForDamagingSubSome(yh) ] as Hashtable)["go"] as GameObject;
		        		// A tower with a null "go" or with isDead set on its s_CardParams is
		        		// skipped and the next cell is tried.
		        		if (__towerForArrow != null && !__towerForArrow.GetComponent< s_CardParams >().isDead)
		        		{
		        			return __towerForArrow;
		        		}
		        	}
                        }
	        }
		return null;
	}
	/// <summary>
	/// Builds a Global._towers key "row_cell" offset by dist along the direction of travel. For
	/// example, row 2 at cell 5 gives "2_6" when going forward with dist 1 and "2_4" when going
	/// back.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome(int dist)
	{
	        return this.GetComponent< s_NpcParams >().row.ToString() + "_" + (this.GetComponent< s_NpcParams >().cellForward + (( this.GetComponent< s_NpcParams >().isForwardGoing ) ? dist : -1*dist)).ToString();	
	}
	
	/// <summary>
	/// One attack. It stops moving, plays the attack clip, and waits for the clip length minus 0.2
	/// seconds. If the target still exists and the creature is not frozen, it rolls damage, applies
	/// Global's bonus and magic-barrier adjustments in that order, and deals the result.
	/// </summary>
	public IEnumerator s_AI_npc_WoodDrummer_command_makeDamageForCurrentTarget()
	{
        	// The cooldown has already started when this runs, so an attack skipped here still
        	// costs a full cooldown.
        	if (this._aiCurrentTarget != null && !this.isFreezed)
        	{
                	// isMoving false keeps the state machine from starting step tweens while the
                	// swing plays.
                	this.GetComponent< s_NpcParams >().isMoving = false;
                	if (!this.isDroppingHand) this.GetComponent< s_CreatureAnimationController >().setIdleAttackAnimation();
                	if (!this.isDroppingHand) this.GetComponent< s_CreatureAnimationController >().StartCoroutine(this.GetComponent< s_CreatureAnimationController >().setAttackAnimation());
			// Damage lands 0.2 seconds before the clip ends. A clip shorter than 0.2 seconds gives
			// a negative wait, which WaitForSeconds treats as no wait.
			yield return new WaitForSeconds(this.GetComponent< s_CreatureAnimationController >().animationt[ "attack" ].length - 0.2f);
                        if (!this.isFreezed) this.GetComponent< s_NpcParams >().isMoving = true;
			// The target and freeze state are checked again because either may change during the
			// wind-up.
			if (this._aiCurrentTarget != null && !this.isFreezed)
			{
                                // The roll between damage_MIN and damage_MAX is floored, so 7.9
                                // becomes 7.
                                int damage = Mathf.FloorToInt(UnityEngine.Random.Range(this.GetComponent< s_NpcParams >().damage_MIN, this.GetComponent< s_NpcParams >().damage_MAX));
                                //bonuses for some emeralds or towers
                                damage = Global.addDamageBonusFromDrummer(damage);
                                //magic barrier get damage to little mobs
                                damage = Global.absorbDamageForSpellMagicBarrier(damage);
				//attacking
				this.attackRealTarget(damage);
			}
        	}
	}
        
        /// <summary>
        /// Subtracts damage from the target's life_CUR. Creatures without s_CardParams lose it from
        /// s_NpcParams. Card targets lose it from their own s_CardParams, or from the s_CardParams
        /// of palingGO when isPaling is set.
        /// </summary>
        private void attackRealTarget(int damage)
        {
                if (this._aiCurrentTarget != null)
                {
                        // The s_CardParams check decides whether the target is a creature or a
                        // card.
                        if ((this._aiCurrentTarget.GetComponent< s_CardParams >() as s_CardParams) == null)
                        {
                                this._aiCurrentTarget.GetComponent< s_NpcParams >().life_CUR = this._aiCurrentTarget.GetComponent< s_NpcParams >().life_CUR - damage;
                        } else {
                                // isPaling sends the damage to palingGO.
                                if (this._aiCurrentTarget.GetComponent< s_CardParams >().isPaling)
                                {
                                        (this._aiCurrentTarget.GetComponent< s_CardParams >().palingGO.GetComponent< s_CardParams >()).life_CUR = (this._aiCurrentTarget.GetComponent< s_CardParams >().palingGO.GetComponent< s_CardParams >()).life_CUR - damage;
                                } else { //just for safe
                                        (this._aiCurrentTarget.GetComponent< s_CardParams >().GetComponent< s_CardParams >()).life_CUR = (this._aiCurrentTarget.GetComponent< s_CardParams >().GetComponent< s_CardParams >()).life_CUR - damage;
                                }
                        }
                }                
        }

	/// <summary>
	/// Freezes the creature for spellhash["duration"] seconds. It stops tweens, the state machine
	/// and animation, then restores the previous animation speed. If a sleep is still active at
	/// that point, isFreezed stays set and the machine stays paused until the sleep ends.
	/// </summary>
	public IEnumerator s_AI_npc_WoodDrummer_SPELL_spellfreezing(Hashtable spellhash)
	{
        	if (this.gameObject != null && !this.GetComponent< s_NpcParams >().isDead)
        	{
			// isFreezed blocks hits, hand drops, attacks and tower slows. isFrozen on s_NpcParams
			// tells the sleep coroutine that a freeze is active.
			this.isFreezed = true;
        		this.GetComponent< s_NpcParams >().isFrozen = true;
        		
        		GameObject __someFreezeFX = (GameObject)Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
			__someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			__someFreezeFX.transform.localPosition = Vector3.zero;
			__someFreezeFX.transform.localEulerAngles = Vector3.zero;
			__someFreezeFX.transform.localScale = new Vector3(1,1,1);
			// The walk animation speed is saved before being zeroed, so it can be restored after
			// the wait.
			float playerSomeanimWalkSpeed = this.GetComponent< s_NpcParams >().walkAnimationSpeed;
			this.GetComponent< s_CreatureAnimationController >().setSpeedForAnimations(0f);
			this.GetComponent< s_NpcParams >().isMoving = false;
			//zero walk
			this.s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
                        iTween.Stop(this.gameObject);
        		// The duration is a string parsed with the invariant culture, so "2.5" means 2.5
        		// seconds whatever the device locale.
        		yield return new WaitForSeconds(float.Parse(spellhash[ "duration" ] as string, System.Globalization.CultureInfo.InvariantCulture));
        		
			// If a sleep started during the freeze, the creature stays stopped and the sleep
			// coroutine releases it.
			if (!this.GetComponent< s_NpcParams >().isSlept) this.GetComponent< s_NpcParams >().isMoving = true;
        		if (this.gameObject != null)
        		{
				// For example, frozen at t=0 for 3 seconds and slept at t=1 for 5 seconds: at t=3
				// isFreezed stays set, and at t=6 the sleep ends with isFrozen false and resumes
				// the machine.
				if (!this.GetComponent< s_NpcParams >().isSlept) this.isFreezed = false;
        			this.GetComponent< s_NpcParams >().isFrozen = false;
				this.GetComponent< s_CreatureAnimationController >().setSpeedForAnimations(playerSomeanimWalkSpeed);
                                if (!this.GetComponent< s_NpcParams >().isSlept) this.s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy();
        		}
        		
        		// Emitters are turned off first and the effect object is destroyed after 10
        		// seconds, so particles already spawned can fade out.
        		if (__someFreezeFX != null) Global.TurnOffEmittersHierarchy(__someFreezeFX.transform);
        		if (__someFreezeFX != null) Global.WaiterDestroyer(__someFreezeFX, 10);
        	}
	}
	
	/// <summary>
	/// Sleeps the creature for duration seconds with the idle animation and a sleep effect. It
	/// mirrors the freeze coroutine and defers to isFrozen, so whichever effect ends last resumes
	/// movement and the state machine.
	/// </summary>
	public IEnumerator s_AI_npc_WoodDrummer_POPPY_sleep(float duration)
	{
        	if (this.gameObject != null && !this.GetComponent< s_NpcParams >().isDead)
        	{
			// Sets the same isFreezed gate as a freeze, so hits and attacks are also suppressed
			// while asleep.
			this.isFreezed = true;
        		this.GetComponent< s_NpcParams >().isSlept = true;
        		
        		GameObject __someFreezeFX = (GameObject)Object.Instantiate(Global.gass.Load("spells_spellsleeping"), this.transform.position, Quaternion.identity);
			__someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			__someFreezeFX.transform.localPosition = Vector3.zero;
			__someFreezeFX.transform.localEulerAngles = Vector3.zero;
			__someFreezeFX.transform.localScale = new Vector3(1,1,1);
			// Idle animation plays instead of zero speed, so the creature visibly stands rather
			// than freezing mid-pose.
			this.GetComponent< s_CreatureAnimationController >().setIdleAnimation();
			this.GetComponent< s_NpcParams >().isMoving = false;
			//zero walk
			this.s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
                        iTween.Stop(this.gameObject);
        		yield return new WaitForSeconds(duration);
        		
			// Movement comes back only if no freeze is active at the end of the sleep.
			if (!this.GetComponent< s_NpcParams >().isFrozen) this.GetComponent< s_NpcParams >().isMoving = true;
        		if (this.gameObject != null)
        		{
				if (!this.GetComponent< s_NpcParams >().isFrozen) this.isFreezed = false;
        			this.GetComponent< s_NpcParams >().isSlept = false;
				if (!this.GetComponent< s_NpcParams >().isFrozen) this.s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy();
        		}
        		
        		if (__someFreezeFX != null) Global.TurnOffEmittersHierarchy(__someFreezeFX.transform);
        		if (__someFreezeFX != null) Global.WaiterDestroyer(__someFreezeFX, 10);
        	}
	}
	
	/// <summary>
	/// Applies a stackable tower slow. It lowers walkSpeed and animation speed to the someFreeze
	/// values for duration seconds, and restores the etalon values only when the last overlapping
	/// slow ends. A creature that is frozen or asleep ignores new slows.
	/// </summary>
	public IEnumerator s_AI_npc_WoodDrummer_TOWER_somefreeze(float duration)
	{
        	if (this.gameObject != null && !this.GetComponent< s_NpcParams >().isDead && !this.isFreezed)
        	{
        	        // One entry is pushed per slow and popped after its own wait, so overlapping
        	        // slows keep the stack non-empty.
        	        this.someFreezeStack.Push(true);
        		GameObject __someFreezeFX = (GameObject)Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
			__someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			__someFreezeFX.transform.localPosition = Vector3.zero;
			__someFreezeFX.transform.localEulerAngles = Vector3.zero;
			__someFreezeFX.transform.localScale = new Vector3(1,1,1);
			this.GetComponent< s_CreatureAnimationController >().setSpeedForAnimations(this.GetComponent< s_NpcParams >().someFreezeWalkAnimationSpeed);
                        // The new walkSpeed affects the next tween, since tween durations are
                        // computed when each step starts.
                        this.GetComponent< s_NpcParams >().walkSpeed = this.GetComponent< s_NpcParams >().someFreezeWalkSpeed;
        		yield return new WaitForSeconds(duration);
        		// For example, slows of 2 seconds at t=0 and t=1 pop at t=2, leaving one entry and
        		// keeping the slow, and at t=3 the stack empties and speeds are restored.
        		this.someFreezeStack.Pop();
        		if (this.gameObject != null && this.someFreezeStack.length <= 0)
        		{
				// Animation speed is not restored while frozen, since the freeze restores its own
				// saved speed when it ends.
				if (!this.isFreezed) this.GetComponent< s_CreatureAnimationController >().setSpeedForAnimations(this.GetComponent< s_NpcParams >().etalonWalkAnimationSpeed);
                        	this.GetComponent< s_NpcParams >().walkSpeed = this.GetComponent< s_NpcParams >().etalonWalkSpeed;
        		}
        		
        		if (__someFreezeFX != null) Global.TurnOffEmittersHierarchy(__someFreezeFX.transform);
        		if (__someFreezeFX != null) Global.WaiterDestroyer(__someFreezeFX, 10);
        	}
	}
	
	/// <summary>
	/// Turns the creature mad once. It attaches the madness effect, registers it with the destroy
	/// controller, turns the creature backward and sets isMadness. From then on the state machine
	/// retreats and targeting goes after sane creatures.
	/// </summary>
	public void s_AI_npc_WoodDrummer_SPELL_spellmadness(Hashtable spellhash)
	{
        	// The isMadness guard keeps a second cast from adding another effect.
        	if (this.gameObject != null && !this.GetComponent< s_NpcParams >().isDead && !this.GetComponent< s_NpcParams >().isMadness)
        	{
        		GameObject __someMadnessFX = (GameObject)Object.Instantiate(Global.gass.Load("spells_spellmadness"), this.transform.position, Quaternion.identity);
			__someMadnessFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
                        __someMadnessFX.transform.localPosition = new Vector3(0,0,0);
			__someMadnessFX.transform.localEulerAngles = Vector3.zero;
			__someMadnessFX.transform.localScale = new Vector3(1,1,1);
			//go backward speed;
			this.GetComponent< s_NpcParams >().isForwardGoing = false;
			// The effect is handed to the destroy controller under "newbattleeffects".
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array { "newbattleeffects", __someMadnessFX });
        	        if (this.gameObject != null && !this.GetComponent< s_NpcParams >().isDead) this.GetComponent< s_NpcParams >().isMadness = true;
		}
	}
	
	/// <summary>
	/// Removes the creature at once with no death animation. It pauses the state machine, marks it
	/// dead, drops it from its row in Global._mobs and destroys the object in the same call.
	/// </summary>
	public void s_AI_npc_WoodDrummer_command_beeaten()
	{
		this.s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
		// isDead is set before removal, so code that reads this creature's s_NpcParams in the rest
		// of the frame treats it as dead.
		this.GetComponent< s_NpcParams >().isDead = true;
                (Global._mobs[this.GetComponent< s_NpcParams >().row.ToString()] as Hashtable).Remove(this.gameObject.name);
                // DestroyImmediate removes the object at once instead of at the end of the frame.
                if (this.gameObject != null) Object.DestroyImmediate(this.gameObject);
	}
}
