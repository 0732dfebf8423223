/*
 * Drives one dwarf enemy on a row of grid cells. It first travels forward as a heap, surfaces past
 * cell 7, then walks back toward cell -4, attacking targets in range on the way. Update runs
 * aiStateMashine on a random interval while automatic mode is on. The hit, freeze, sleep, slow and
 * madness coroutines pause or alter that loop through shared flags: isFreezed, isUnderStrike, the
 * _isDwarfOnTheGround trio, and s_NpcParams fields such as isMoving, isForwardGoing and isMadness.
 * Global._mobs holds the row's creatures; every removal path deletes this dwarf's entry from it by
 * name.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[System.Serializable]
public class s_AI_npc_Dwarf : MonoBehaviour {
    /// <summary>
    /// Attack cooldown gate: cleared when an attack starts and set again by Update once speedAttack
    /// plus the attack clip length has passed since creatureCanAttackTime.
    /// </summary>
    public bool creatureCanAttack = true;
    private float creatureCanAttackTime;
    /// <summary>
    /// Bounds for the random delay between AI ticks. With both at 0.2 the delay is always 0.2
    /// seconds.
    /// </summary>
    public float automaticMashineIntervalMin = 0.2f;
    public float automaticMashineIntervalMax = 0.2f;
    /// <summary>
    /// Only while this is true does Update run aiStateMashine and the cooldown reset. Begin and
    /// Stop toggle it.
    /// </summary>
    private bool isAutomaticMode;
    private float lastAutomaticMashineTime;
    private float automaticMashineIntervalReal;
    private GameObject _aiCurrentTarget;
    /// <summary>
    /// Time of the last life check in Update, so death is tested at most about every 0.2 seconds.
    /// </summary>
    private float deathCheckTime;
    public bool hasHand = true;
    public bool isDroppingHand = false;
    public bool isFreezed = false;
    public bool isUnderStrike = false;
    /// <summary>
    /// Holds one entry per active tower slow. Its length, not the stored values, tells whether the
    /// dwarf is slowed, so overlapping slows end only when the last one pops.
    /// </summary>
    public UnityScript.Lang.Array someFreezeStack = new UnityScript.Lang.Array();
    /// <summary>
    /// Emerald model attached above the dwarf when it picks up a bottle in calculateCurrentCells.
    /// </summary>
    public GameObject _someEmerald;
    /// <summary>
    /// Set by the first BeginBeAutomaticBoy call so the dig-into-heap animation plays only once.
    /// Later restarts after a hit or freeze skip straight to automatic mode.
    /// </summary>
    public bool _firstDigging = false;
    /// <summary>
    /// True once the dwarf has surfaced. Most spells and the hit reaction require it, and it
    /// switches animations from heap to dwarf variants.
    /// </summary>
    public bool _isDwarfOnTheGround = false;
    /// <summary>
    /// True only during the surfacing animation. Update skips AI ticks while it is set.
    /// </summary>
    public bool _isDwarfOnTheGround_ing = false;
    /// <summary>
    /// Set as soon as surfacing is scheduled, so aiStateMashine starts setDwarfOnTheGround at most
    /// once.
    /// </summary>
    public bool _isDwarfOnTheGround_inging = false;

    public void Start() {
        // Both timers start at spawn so the first cooldown and AI-tick comparisons measure from
        // now.
        creatureCanAttackTime = Time.time;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Puts the dwarf into automatic AI mode. On the very first call it plays dwarfToHeap: after
    /// 0.5 seconds it switches to heap idle and waits out the rest of the clip, so the total wait
    /// equals the clip length.
    /// </summary>
    public IEnumerator s_AI_npc_Dwarf_command_BeginBeAutomaticBoy() {
        if(!_firstDigging) {
            _firstDigging = true;
            gameObject.GetComponent<s_CreatureDwarfAnimationController>().StartCoroutine(gameObject.GetComponent<s_CreatureDwarfAnimationController>().setDwarfToHeapAnimation());
            yield return new WaitForSeconds(0.5f);
            gameObject.GetComponent<s_CreatureDwarfAnimationController>().setHeapIdleAnimation();
            yield return new WaitForSeconds(gameObject.GetComponent<s_CreatureDwarfAnimationController>().animationt["dwarfToHeap"].length-0.5f);
        }
        // A new delay is rolled per start, and again per tick at the end of aiStateMashine.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin,automaticMashineIntervalMax);
        isAutomaticMode = true;
        // Resetting the tick timer makes the first AI tick come one full interval after this
        // point.
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Halts AI ticks. Callers also stop the tween themselves, because this does not stop movement.
    /// </summary>
    public void s_AI_npc_Dwarf_command_StopBeAutomaticBoy() {
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Turns the heap into a standing dwarf. It first waits 0.7 seconds, during which AI ticks
    /// continue and the last started tween keeps running. Then it blocks ticks with _ing, plays
    /// heapToDwarf for its full clip length (0.5 plus length minus 0.5), faces the previous cell
    /// and sets the dwarf walking backward.
    /// </summary>
    private IEnumerator setDwarfOnTheGround() {
        _isDwarfOnTheGround_inging = true;
        yield return new WaitForSeconds(0.7f);
        _isDwarfOnTheGround_ing = true;
        gameObject.GetComponent<s_NpcParams>().isMoving = false; 
        gameObject.GetComponent<s_CreatureDwarfAnimationController>().StartCoroutine(gameObject.GetComponent<s_CreatureDwarfAnimationController>().setHeapToDwarfAnimation());
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<s_CreatureDwarfAnimationController>().setIdleAnimation();
        yield return new WaitForSeconds(gameObject.GetComponent<s_CreatureDwarfAnimationController>().animationt["heapToDwarf"].length-0.5f);
        // The tile at cellForward-1 is used only for its x and z, so the dwarf turns toward the
        // backward direction while keeping its own height.
        var targetPlace = Global.getVector3OfTileByRowCol(gameObject.GetComponent<s_NpcParams>().row, gameObject.GetComponent<s_NpcParams>().cellForward-1, false, false);
        gameObject.transform.LookAt(new Vector3(targetPlace.x, gameObject.transform.position.y, targetPlace.z));
        _isDwarfOnTheGround_ing = false;
        gameObject.GetComponent<s_NpcParams>().isMoving = true;
        _isDwarfOnTheGround = true;
        // From here on the forward branches no longer apply, so the next ticks either seek targets
        // or step backward toward cell -4.
        gameObject.GetComponent<s_NpcParams>().isForwardGoing = false;
    }

    /// <summary>
    /// Debug tiles drawn under the dwarf's forward and backward cells. Each tick replaces them, and
    /// death clears them.
    /// </summary>
    GameObject test_tile1;
    GameObject test_tile2;

    /// <summary>
    /// One AI tick. It refreshes cell indices and then takes the first matching branch: chase or
    /// attack a target (only once surfaced), madness retreat, advance as a heap while cellForward
    /// is at most 7, surface once past 7, retreat while above -4, or despawn at -4 or below.
    /// Movement branches act only while isMoving is true, so frozen, slept or hit dwarfs hold
    /// still.
    /// </summary>
    private void aiStateMashine() {
        calculateCurrentCells();
        if (test_tile1 != null)
            GameObject.DestroyImmediate(test_tile1);
        if (test_tile2 != null)
            GameObject.DestroyImmediate(test_tile2);
        test_tile1 = Global.testDrawTileUnderNpc(gameObject.GetComponent<s_NpcParams>().row, gameObject.GetComponent<s_NpcParams>().cellForward);
        test_tile2 = Global.testDrawTileUnderNpc(gameObject.GetComponent<s_NpcParams>().row, gameObject.GetComponent<s_NpcParams>().cellBackward);
        {
            // Re-picked every tick, so the dwarf switches targets as soon as the old one dies or
            // leaves the cells checked.
            _aiCurrentTarget = getOnDistanceEnemyForDamaging();
            
        if (_aiCurrentTarget != null && _isDwarfOnTheGround) {
            // Range test from the dwarf's body center, offset by xcenteroffset behind its facing:
            // minus when going forward, plus when going back, matching calculateCurrentCells.
            // Beyond distanceAttack it chases; otherwise it attacks or waits.
            if ((Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(gameObject.transform.position.x-gameObject.GetComponent<s_NpcParams>().xcenteroffset,gameObject.transform.position.y,gameObject.transform.position.z)) > gameObject.GetComponent<s_NpcParams>().distanceAttack && gameObject.GetComponent<s_NpcParams>().isForwardGoing) || (Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(gameObject.transform.position.x+gameObject.GetComponent<s_NpcParams>().xcenteroffset,gameObject.transform.position.y,gameObject.transform.position.z)) > gameObject.GetComponent<s_NpcParams>().distanceAttack && !gameObject.GetComponent<s_NpcParams>().isForwardGoing)) {
                if (gameObject.GetComponent<s_NpcParams>().isMoving)
                    makeStepToAttackingTarget();
            }
            else if(creatureCanAttack && !isDroppingHand && gameObject.GetComponent<s_NpcParams>().isMoving) {
                // The chase tween is stopped before attacking so the dwarf does not slide while
                // the attack animation plays.
                iTween.Stop(gameObject);
                creatureCanAttack = false;
                creatureCanAttackTime = Time.time;
                StartCoroutine(s_AI_npc_Dwarf_command_makeDamageForCurrentTarget());
            }
            else {
                // In range but on cooldown, dropping its hand or not allowed to move: the dwarf
                // stands still until the next tick.
                iTween.Stop(gameObject);
            }
        }
        else if (gameObject.GetComponent<s_NpcParams>().cellForward > -4 && gameObject.GetComponent<s_NpcParams>().isMadness && !gameObject.GetComponent<s_NpcParams>().isForwardGoing) {
            if (gameObject.GetComponent<s_NpcParams>().isMoving)
                makeStepBackward();
        }
        else if (gameObject.GetComponent<s_NpcParams>().cellForward <= 7 && gameObject.GetComponent<s_NpcParams>().isForwardGoing)
        {
            if (gameObject.GetComponent<s_NpcParams>().isMoving)
                makeStepForward();
        }

        else if (gameObject.GetComponent<s_NpcParams>().cellForward > 7 && !_isDwarfOnTheGround)
        {
            // Surfacing is allowed only while underground. The _inging guard stops repeat ticks
            // during the 0.7-second wait from stacking coroutines.
            if (!_isDwarfOnTheGround_inging)
                StartCoroutine(setDwarfOnTheGround()); 
        }

        else if (gameObject.GetComponent<s_NpcParams>().cellForward > -4 && !gameObject.GetComponent<s_NpcParams>().isForwardGoing) {
            if (gameObject.GetComponent<s_NpcParams>().isMoving)
                makeStepBackward();
        }
        else if(gameObject.GetComponent<s_NpcParams>().cellForward <= -4 && !gameObject.GetComponent<s_NpcParams>().isForwardGoing) {
            // Reaching cell -4 or below on the way back removes the dwarf from the game.
            gameObject.GetComponent<s_NpcParams>().isMoving = false;
            iTween.Stop(gameObject);
            gameObject.GetComponent<s_NpcParams>().isDead = true;
            // Unity defers Destroy until the end of the frame, so the next line can still read
            // s_NpcParams to find the row entry to remove.
            GameObject.Destroy(gameObject);
            ((Hashtable)Global._mobs[gameObject.GetComponent<s_NpcParams>().row.ToString()]).Remove(gameObject.name);
        }
        // A new random delay for the next tick. With equal min and max it stays fixed.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin,automaticMashineIntervalMax);
        }
    }

    /// <summary>
    /// Tweens straight to the target's position at walkSpeed: time is distance divided by speed.
    /// For example, 3 units at speed 1.5 takes 2 seconds. Each tick restarts the tween, so a moving
    /// target is re-aimed every interval.
    /// </summary>
    private void makeStepToAttackingTarget() {
        gameObject.GetComponent<s_NpcParams>().isMoving = true;
        iTween.Stop(gameObject);
        var distv = _aiCurrentTarget.transform.position;
        var dist1 = Vector3.Distance(distv, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(distv.x, gameObject.transform.position.y, distv.z));
        iTween.MoveTo(gameObject, iTween.Hash("x", distv.x, "y", distv.y, "z", distv.z, "time", dist1*1.0f/(gameObject.GetComponent<s_NpcParams>().walkSpeed*1.0f), "delay", 0, "easetype", "linear"));
        if (!gameObject.GetComponent<s_NpcParams>().isDead)
            gameObject.GetComponent<s_CreatureDwarfAnimationController>().setWalkAnimation();
    }
    /// <summary>
    /// Tweens to the center of the next cell (cell+1), or of the current cell when scared. The
    /// duration comes from distance and walkSpeed, so the pace is constant whatever the remaining
    /// gap.
    /// </summary>
    private void makeStepForward() {
        gameObject.GetComponent<s_NpcParams>().isMoving = true;
        iTween.Stop(gameObject);
        var row = gameObject.GetComponent<s_NpcParams>().row;
        var cell = gameObject.GetComponent<s_NpcParams>().cellForward;
        int offset;

        // Scared dwarfs aim at their own cell's center instead of advancing.
        if (gameObject.GetComponent<s_NpcParams>().isScared)
            offset = 0;
        else
            offset = 1;

        var nextPlace = Global.getVector3OfTileByRowCol(row, cell + offset, false, false);
        var dist1 = Vector3.Distance(nextPlace, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(nextPlace.x, gameObject.transform.position.y, nextPlace.z));
        iTween.MoveTo(gameObject, iTween.Hash("x", nextPlace.x, "y", nextPlace.y, "z", nextPlace.z, "time", dist1*1.0f/(gameObject.GetComponent<s_NpcParams>().walkSpeed*1.0f), "delay", 0, "easetype", "linear"));
        // Underground the heap walk clip is used; after surfacing it is the normal walk.
        if(!gameObject.GetComponent<s_NpcParams>().isDead)
            if(_isDwarfOnTheGround)
                gameObject.GetComponent<s_CreatureDwarfAnimationController>().setWalkAnimation();
            else
                gameObject.GetComponent<s_CreatureDwarfAnimationController>().setHeapWalkAnimation();
    }
        /// <summary>
        /// Mirror of makeStepForward toward cell-1 (or the current cell when scared). Only the
        /// normal walk clip is played, since backward steps happen after surfacing.
        /// </summary>
        private void makeStepBackward() {
        gameObject.GetComponent<s_NpcParams>().isMoving = true;
        iTween.Stop(gameObject);
        var row = gameObject.GetComponent<s_NpcParams>().row;
        var cell = gameObject.GetComponent<s_NpcParams>().cellForward;
        int offset;

        if (gameObject.GetComponent<s_NpcParams>().isScared)
            offset = 0;
        else
            offset = 1;

        var nextPlace = Global.getVector3OfTileByRowCol(row, cell - offset, false, false);
        var dist1 = Vector3.Distance(nextPlace, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(nextPlace.x, gameObject.transform.position.y, nextPlace.z));
        iTween.MoveTo(gameObject, iTween.Hash("x", nextPlace.x, "y", nextPlace.y, "z", nextPlace.z, "time", dist1*1.0f/(gameObject.GetComponent<s_NpcParams>().walkSpeed*1.0f), "delay", 0, "easetype", "linear"));
        if (!gameObject.GetComponent<s_NpcParams>().isDead)
            gameObject.GetComponent<s_CreatureDwarfAnimationController>().setWalkAnimation();
    }

    /// <summary>
    /// Recomputes cellForward from the body center (xcenteroffset behind the facing). On a cell
    /// change it first copies the old cell into cellBackward, then checks whether an emerald bottle
    /// lies in the new cell of the same row.
    /// </summary>
    private void calculateCurrentCells() {
        var q = Global.getCellByVector3(new Vector3(gameObject.transform.position.x-gameObject.GetComponent<s_NpcParams>().xcenteroffset*(gameObject.GetComponent<s_NpcParams>().isForwardGoing ? 1 : -1),gameObject.transform.position.y,gameObject.transform.position.z), false);
        if(q!=gameObject.GetComponent<s_NpcParams>().cellForward) { // pick up emerald
            gameObject.GetComponent<s_NpcParams>().cellBackward = gameObject.GetComponent<s_NpcParams>().cellForward;
            foreach (DictionaryEntry pair in Global._battleEmeraldBotles) {
                if((pair.Value as GameObject)!=null) {
                    // Only the first matching bottle is taken, because of the break. Taking it
                    // turns the dwarf around (isForwardGoing false), marks it as carrying an
                    // emerald and destroys the bottle object.
                    if((((GameObject)pair.Value).transform.Find("mesh").GetComponent<s_EmeraldParams>().cell==q) && (((GameObject)pair.Value).transform.Find("mesh").GetComponent<s_EmeraldParams>().row==gameObject.GetComponent<s_NpcParams>().row)) {
                        gameObject.GetComponent<s_NpcParams>().cellForward = q;
                        gameObject.GetComponent<s_NpcParams>().isForwardGoing = false;
                        gameObject.GetComponent<s_NpcParams>().isEmerald = true;
                        _someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"),Vector3.zero,Quaternion.identity);
                        _someEmerald.transform.parent = gameObject.transform;
                        // The carried emerald is placed 6 units above the dwarf's origin.
                        _someEmerald.transform.localPosition = new Vector3(0,6,0);
                        gameObject.GetComponent<s_NpcParams>().cellForward = q;
                        var bottle = pair.Value;
                        UnityEngine.Object.Destroy((UnityEngine.Object)bottle);
                        break;
                    }
                }
            }
        }
        // Applied on every call, whether or not a bottle was found, so cellForward always matches
        // the current position.
        gameObject.GetComponent<s_NpcParams>().cellForward = q;

    }

    /// <summary>
    /// Stops all work once dead, which also keeps getToDeath from starting twice. Otherwise it
    /// checks life every 0.2 seconds and, in automatic mode, runs AI ticks and the attack cooldown.
    /// </summary>
    public void Update() {
        if (gameObject.GetComponent<s_NpcParams>().isDead) return;
        // While this global tutorial flag is set, the dwarf is frozen in idle and no AI, death
        // check or cooldown runs.
        if (Global._isTutorial_woodsoldier_stop) {
            iTween.Stop(gameObject);
            gameObject.GetComponent<s_CreatureAnimationController>().setIdleAnimation();
        }
        else {
            if (Time.time - deathCheckTime >  0.2f) {
                // A life of zero or less starts the death sequence. getToDeath sets isDead at
                // once, so later frames return at the top.
                if (gameObject.GetComponent<s_NpcParams>().life_CUR <= 0)
                    StartCoroutine(getToDeath());
                deathCheckTime = Time.time;
            }

            // Ticks pause while a hand drop or surfacing is in progress, even if automatic mode is
            // on.
            if (isAutomaticMode && !(isDroppingHand || _isDwarfOnTheGround_ing)) {
                if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal) {
                    aiStateMashine();
                    lastAutomaticMashineTime = Time.time;
                }
                // The cooldown is measured from the attack start. For example, speedAttack 1 and
                // an attack clip of 0.8 allow the next attack after 1.8 seconds. The timer only
                // resets while ticks run, but time keeps counting during pauses.
                if (!creatureCanAttack && (Time.time - creatureCanAttackTime) > ((gameObject.GetComponent<s_NpcParams>().speedAttack + gameObject.GetComponent<s_CreatureDwarfAnimationController>().animationt["attack"].length))) {
                    creatureCanAttack = true;
                    creatureCanAttackTime = Time.time;
                }
            }
        }
    }
    /// <summary>
    /// Hit reaction for a surfaced dwarf. Hits that land while it is frozen, already staggered or
    /// dropping its hand are ignored. It stops the AI, plays a long (crit) or short hit clip,
    /// restarts AI and then keeps isUnderStrike for a further 0.7 seconds, so the dwarf cannot be
    /// re-staggered at once.
    /// </summary>
    public IEnumerator s_AI_npc_Dwarf_command_gethitstrike(bool isCrit) {
        if (!isFreezed && _isDwarfOnTheGround && !isUnderStrike && !isDroppingHand) {
            isUnderStrike = true;
            gameObject.GetComponent<s_NpcParams>().isMoving = false;

            s_AI_npc_Dwarf_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);

            if (isCrit) {
                gameObject.GetComponent<s_CreatureDwarfAnimationController>().StartCoroutine(gameObject.GetComponent<s_CreatureDwarfAnimationController>().setHitAnimation());
                float realanimlengthFULL = gameObject.GetComponent<s_CreatureDwarfAnimationController>().animationt["hit"].length;
                // With any tower slow active, the clip wait is adjusted by the ice tower
                // percentage through Global.addPercentOfNumber.
                if(someFreezeStack.length > 0)
                    realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                // A crit releases 0.6 seconds (also adjusted when slowed) before the hit clip
                // ends, so the AI resumes during the clip's tail.
                yield return new WaitForSeconds(realanimlengthFULL-(someFreezeStack.length<=0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            }
            else {
                gameObject.GetComponent<s_CreatureDwarfAnimationController>().StartCoroutine(gameObject.GetComponent<s_CreatureDwarfAnimationController>().setHitShortAnimation());
                float realanimlengthSHORT = gameObject.GetComponent<s_CreatureDwarfAnimationController>().animationt["hitshort"].length;
                if(someFreezeStack.length > 0)
                    realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                yield return new WaitForSeconds(realanimlengthSHORT);
            }

            // _firstDigging is already set for a surfaced dwarf, so this restart skips the dig
            // animation and only re-enables ticks.
            StartCoroutine(s_AI_npc_Dwarf_command_BeginBeAutomaticBoy());

            // A freeze that landed mid-stagger keeps the dwarf still. Otherwise movement resumes.
            if (!isFreezed)
                gameObject.GetComponent<s_NpcParams>().isMoving = true;
            // Immunity window after the stagger. It is adjusted by the same ice tower percentage
            // when slowed.
            yield return new WaitForSeconds(someFreezeStack.length<=0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));

            if (!isFreezed)
                gameObject.GetComponent<s_NpcParams>().isMoving = true;

            isUnderStrike = false;
        }
        yield break;
    }
        /// <summary>
        /// Death sequence. It marks the dwarf dead and still, restores animation speed to 1 in case
        /// a freeze had set it to 0, and plays the surfaced or heap death clip. After clip length
        /// plus 1 second it removes the bspdummy child and the row entry, then after 3 more seconds
        /// hands the object to Global.AnimationDeathWaiterDestroyer and clears the debug tiles.
        /// </summary>
        private IEnumerator getToDeath() {
            gameObject.GetComponent<s_NpcParams>().isDead = true;
            gameObject.GetComponent<s_NpcParams>().isMoving = false;
            if (gameObject != null) {
                isFreezed = false;
                gameObject.GetComponent<s_CreatureDwarfAnimationController>().setSpeedForAnimations(1);
            }
            iTween.Stop(gameObject);

            if (_isDwarfOnTheGround)
                gameObject.GetComponent<s_CreatureDwarfAnimationController>().setDeathAnimation();
            else
                 gameObject.GetComponent<s_CreatureDwarfAnimationController>().setHeapDeathAnimation();

            // Both death variants wait for the length of the death clip.
            yield return new WaitForSeconds(gameObject.GetComponent<s_CreatureDwarfAnimationController>().animationt["death"].length+1);
            var somebspGO = Global.TraverseHierarchy(transform, "bspdummy");
            if(somebspGO!=null)
                GameObject.DestroyImmediate(somebspGO);
            ((Hashtable)Global._mobs[gameObject.GetComponent<s_NpcParams>().row.ToString()]).Remove(gameObject.name);
            yield return new WaitForSeconds(3);
            Global.AnimationDeathWaiterDestroyer(gameObject, 5);
            if (test_tile1 != null)
                GameObject.DestroyImmediate(test_tile1);
            if (test_tile2 != null)
                GameObject.DestroyImmediate(test_tile2);
        }

    /// <summary>
    /// Finds a living maddened creature in this dwarf's row, other than itself (compared by name).
    /// It must be in the dwarf's current cell or the next cell in its walking direction
    /// (cellForward-1 going back, cellForward+1 going forward), and in cell -1 or higher. The first
    /// match in Hashtable order wins, and null means none.
    /// </summary>
    public GameObject getOnDistanceMadnessEnemyForDamaging() {
        {
            GameObject distanceCreature = null;
            Hashtable rowhash = (Hashtable)Global._mobs[gameObject.GetComponent<s_NpcParams>().row.ToString()];
            {
                foreach (DictionaryEntry rowhashEntry in rowhash) {
                    if (((Hashtable)rowhashEntry.Value)["go"]!=null) {
                        var towerposcell = ((GameObject)((Hashtable)rowhashEntry.Value)["go"]).GetComponent<s_NpcParams>().cellForward;
                        var isDead = ((GameObject)((Hashtable)rowhashEntry.Value)["go"]).GetComponent<s_NpcParams>().isDead;
                        var isMadness = ((GameObject)((Hashtable)rowhashEntry.Value)["go"]).GetComponent<s_NpcParams>().isMadness;
                        var gogo = ((GameObject)((Hashtable)rowhashEntry.Value)["go"]).name;
                        if (gogo!=gameObject.name) {
                            if (!gameObject.GetComponent<s_NpcParams>().isForwardGoing) {
                                if (!isDead) {
                                    if (isMadness) {
                                        if ((towerposcell==gameObject.GetComponent<s_NpcParams>().cellForward || towerposcell==gameObject.GetComponent<s_NpcParams>().cellForward-1) && towerposcell >= -1) {
                                            return (GameObject)((Hashtable)rowhashEntry.Value)["go"];
                                        }
                                    }
                                }
                            }
                            else {
                                if (!isDead) {
                                    if (isMadness) {
                                        if ((towerposcell==gameObject.GetComponent<s_NpcParams>().cellForward || towerposcell==gameObject.GetComponent<s_NpcParams>().cellForward+1) && towerposcell >= -1) {
                                            return (GameObject)((Hashtable)rowhashEntry.Value)["go"];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
             return distanceCreature;
        }
    }
    /// <summary>
    /// Finds a living non-maddened creature in the same row, other than itself, in cell cellForward
    /// or cellForward-1 and in cell -1 or higher. Unlike the madness search, the cells do not
    /// depend on walking direction. The first match in Hashtable order wins.
    /// </summary>
    public GameObject getOnDistanceNotMadnessEnemyForDamaging() {
        {
            GameObject distanceCreature = null;
            Hashtable rowhash = (Hashtable)Global._mobs[gameObject.GetComponent<s_NpcParams>().row.ToString()];
            {
                foreach (DictionaryEntry rowhashEntry in rowhash) {
                    if (((Hashtable)rowhashEntry.Value)["go"]!=null) {
                        var towerposcell = ((GameObject)((Hashtable)rowhashEntry.Value)["go"]).GetComponent<s_NpcParams>().cellForward;
                        var isDead = ((GameObject)((Hashtable)rowhashEntry.Value)["go"]).GetComponent<s_NpcParams>().isDead;
                        var isMadness = ((GameObject)((Hashtable)rowhashEntry.Value)["go"]).GetComponent<s_NpcParams>().isMadness;
                        var gogo = ((GameObject)((Hashtable)rowhashEntry.Value)["go"]).name;
                        if (gogo!=gameObject.name) {
                            if (!isDead) {
                                if (!isMadness) {
                                    if (
                                        (towerposcell==gameObject.GetComponent<s_NpcParams>().cellForward || towerposcell==gameObject.GetComponent<s_NpcParams>().cellForward-1) && towerposcell >= -1
                                    ) {
                                        return (GameObject)((Hashtable)rowhashEntry.Value)["go"];
                                    }
                                }
                            }
                        }
                    }
                }
            }
             return distanceCreature;
        }
    }
    /// <summary>
    /// Target choice. A maddened dwarf attacks only sane creatures in its row. A sane dwarf prefers
    /// maddened creatures, then a living tower in its own cell (cycle 0) or the next cell in its
    /// walking direction (cycle 1). It returns null when nothing qualifies.
    /// </summary>
    public GameObject getOnDistanceEnemyForDamaging() {
        GameObject distanceCreature;
        if (gameObject.GetComponent<s_NpcParams>().isMadness) {
            {
                var q = getOnDistanceNotMadnessEnemyForDamaging();
                if (q!=null)
                    distanceCreature = q;
                else
                    distanceCreature = null;
            }
        }
        else {
            var qt = getOnDistanceMadnessEnemyForDamaging();
            if (qt!=null)
                distanceCreature = qt;
            else {
                // Cycle 0 checks the current cell's tower key and cycle 1 the next one, so a tower
                // directly under the dwarf is preferred.
                for (int cycle = 0; cycle <= 1; cycle++) {

                    var towerkey = getOnDistanceEnemyForDamagingSubSome(cycle);
                    if (Global._towers.ContainsKey(towerkey)) {
                        GameObject tower = (GameObject)((Hashtable)Global._towers[towerkey])["go"];
                        if (tower!=null && !tower.GetComponent<s_CardParams>().isDead) {
                            distanceCreature = tower;
                            return distanceCreature;
                        }
                    }
                }
                distanceCreature = null;
            }
        }
         return distanceCreature;
    }
        /// <summary>
        /// Builds a Global._towers key as row, underscore, cell, shifting the cell by dist in the
        /// walking direction. For example, row 2, cellForward 5, walking back, dist 1 gives "2_4".
        /// </summary>
        private string getOnDistanceEnemyForDamagingSubSome(int dist) {
            return gameObject.GetComponent<s_NpcParams>().row.ToString()+"_"+(gameObject.GetComponent<s_NpcParams>().cellForward+(gameObject.GetComponent<s_NpcParams>().isForwardGoing ? dist : -1*dist)).ToString();
        }
    /// <summary>
    /// One attack. It stops the dwarf, plays the attack clip and, 0.2 seconds before the clip ends,
    /// rolls damage and applies it if the target still exists and the dwarf is not frozen. A freeze
    /// during the swing cancels the damage.
    /// </summary>
    public IEnumerator s_AI_npc_Dwarf_command_makeDamageForCurrentTarget() {
        if (_aiCurrentTarget!= null && !isFreezed) {
            gameObject.GetComponent<s_NpcParams>().isMoving = false;

            if (!isDroppingHand)
                gameObject.GetComponent<s_CreatureDwarfAnimationController>().setIdleAttackAnimation();
            if (!isDroppingHand)
                gameObject.GetComponent<s_CreatureDwarfAnimationController>().StartCoroutine(gameObject.GetComponent<s_CreatureDwarfAnimationController>().setAttackAnimation());
            yield return new WaitForSeconds(gameObject.GetComponent<s_CreatureDwarfAnimationController>().animationt["attack"].length-0.2f);

            if (!isFreezed)
                gameObject.GetComponent<s_NpcParams>().isMoving = true;
            if (_aiCurrentTarget!=null && !isFreezed) {

                // Damage is floored from a roll between damage_MIN and damage_MAX. The drummer
                // bonus is added first and the magic barrier absorbs from the boosted amount.
                var damage = Mathf.FloorToInt(UnityEngine.Random.Range(gameObject.GetComponent<s_NpcParams>().damage_MIN,gameObject.GetComponent<s_NpcParams>().damage_MAX));
                damage = Global.addDamageBonusFromDrummer(damage);
                damage = Global.absorbDamageForSpellMagicBarrier(damage);
                attackRealTarget(damage);
            }
        }
        yield break;
    }
    /// <summary>
    /// Subtracts damage from the target's life. A target without s_CardParams is treated as a
    /// creature and loses s_NpcParams life. A card with isPaling passes the hit to its palingGO's
    /// card. Any other card takes the hit itself. Deaths are detected elsewhere, for example by
    /// Update's life check on creatures.
    /// </summary>
    private void attackRealTarget(int damage) { 
        if (_aiCurrentTarget!=null) {
            if (_aiCurrentTarget.GetComponent<s_CardParams>()==null)
                _aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR = _aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR - damage;
            else if (_aiCurrentTarget.GetComponent<s_CardParams>().isPaling)
                _aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR = _aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR - damage;
            else
                _aiCurrentTarget.GetComponent<s_CardParams>().life_CUR = _aiCurrentTarget.GetComponent<s_CardParams>().life_CUR - damage;
        }
    }

    /// SPELLS SUPPORTS
    public IEnumerator s_AI_npc_Dwarf_SPELL_spellfreezing(Hashtable spellhash) {
        // Full freeze for the spell's duration, parsed from spellhash["duration"] with invariant
        // culture so "1.5" reads the same in every locale. Animations stop at speed 0, AI and
        // tween halt, and the effect attaches to HITPOINT or HITPOINTHEAP depending on whether the
        // dwarf has surfaced.
        if (gameObject!=null && !gameObject.GetComponent<s_NpcParams>().isDead) {
            isFreezed = true;
            gameObject.GetComponent<s_NpcParams>().isFrozen = true;
            var someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), gameObject.transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, (_isDwarfOnTheGround ? "HITPOINT" : "HITPOINTHEAP")).transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1,1,1);
            // The walk animation speed is saved before it is zeroed so it can be restored after
            // the freeze.
            var reallWalkAnimationSpeed = gameObject.GetComponent<s_NpcParams>().walkAnimationSpeed;
            gameObject.GetComponent<s_CreatureDwarfAnimationController>().setSpeedForAnimations(0);
            gameObject.GetComponent<s_NpcParams>().isMoving = false;
            s_AI_npc_Dwarf_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            yield return new WaitForSeconds(float.Parse((string)spellhash["duration"], System.Globalization.CultureInfo.InvariantCulture));
            // If a sleep overlaps, isFreezed and the AI stay off so the sleep's own end restores
            // them. Only the isFrozen flag and animation speed are reset here.
            if (!gameObject.GetComponent<s_NpcParams>().isSlept)
                gameObject.GetComponent<s_NpcParams>().isMoving = true;

            if (gameObject!=null) {
                if (!gameObject.GetComponent<s_NpcParams>().isSlept)
                    isFreezed = false;
                gameObject.GetComponent<s_NpcParams>().isFrozen = false;
                gameObject.GetComponent<s_CreatureDwarfAnimationController>().setSpeedForAnimations(reallWalkAnimationSpeed);
                if (!gameObject.GetComponent<s_NpcParams>().isSlept)
                    StartCoroutine(s_AI_npc_Dwarf_command_BeginBeAutomaticBoy());
            }
            // The effect's emitters are switched off and the object is handed to
            // Global.WaiterDestroyer with 10, so existing particles can fade instead of vanishing.
            if(someFreezeFX!=null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if(someFreezeFX!=null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
        yield break;
    }
    /// <summary>
    /// Sleep for a surfaced dwarf. It uses the same isFreezed lock as the freeze spell plus the
    /// isSlept flag. On waking it restores movement and AI only if no freeze (isFrozen) is still
    /// active, so whichever effect ends last resumes the dwarf.
    /// </summary>
    public IEnumerator s_AI_npc_Dwarf_POPPY_sleep(float duration) {
        if (gameObject!=null && !gameObject.GetComponent<s_NpcParams>().isDead && _isDwarfOnTheGround) {
            isFreezed = true;
            gameObject.GetComponent<s_NpcParams>().isSlept = true;
            var someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellsleeping"), gameObject.transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1,1,1);
            gameObject.GetComponent<s_CreatureDwarfAnimationController>().setIdleAnimation();
            gameObject.GetComponent<s_NpcParams>().isMoving = false;
            s_AI_npc_Dwarf_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);

            yield return new WaitForSeconds(duration);
            if (!gameObject.GetComponent<s_NpcParams>().isFrozen)
                gameObject.GetComponent<s_NpcParams>().isMoving = true;

            if (gameObject!=null) {
                if (!gameObject.GetComponent<s_NpcParams>().isFrozen)
                    isFreezed = false;
                gameObject.GetComponent<s_NpcParams>().isSlept = false;
                if (!gameObject.GetComponent<s_NpcParams>().isFrozen)
                    StartCoroutine(s_AI_npc_Dwarf_command_BeginBeAutomaticBoy());
            }
            if(someFreezeFX!=null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if(someFreezeFX!=null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
        yield break;
    }
    /// <summary>
    /// Tower slow for a surfaced, not frozen dwarf. Each call pushes onto someFreezeStack, swaps in
    /// the slow animation and walk speeds, and pops after the duration. Normal speeds return only
    /// when the stack is empty, so overlapping slows do not end early.
    /// </summary>
    public IEnumerator s_AI_npc_Dwarf_TOWER_somefreeze(float duration) {
        if (gameObject!=null && !gameObject.GetComponent<s_NpcParams>().isDead && !isFreezed && _isDwarfOnTheGround) {

            someFreezeStack.Push(true);
            var someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), gameObject.transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1,1,1);

            gameObject.GetComponent<s_CreatureDwarfAnimationController>().setSpeedForAnimations(gameObject.GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed);
            // walkSpeed feeds the tween durations in the step methods, so the next step after this
            // moves slower.
            gameObject.GetComponent<s_NpcParams>().walkSpeed = gameObject.GetComponent<s_NpcParams>().someFreezeWalkSpeed;

            yield return new WaitForSeconds(duration);

            someFreezeStack.Pop();
            if (gameObject!=null && someFreezeStack.length <= 0) {
                // Animation speed is left alone while a full freeze holds it at 0. Walk speed is
                // reset in either case.
                if (!isFreezed)
                    gameObject.GetComponent<s_CreatureDwarfAnimationController>().setSpeedForAnimations(gameObject.GetComponent<s_NpcParams>().etalonWalkAnimationSpeed);
                gameObject.GetComponent<s_NpcParams>().walkSpeed = gameObject.GetComponent<s_NpcParams>().etalonWalkSpeed;
            }
            if(someFreezeFX!=null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if(someFreezeFX!=null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
        yield break;
    }
    /// <summary>
    /// Madness for a surfaced, living, not yet maddened dwarf. It turns the dwarf backward and sets
    /// isMadness, which flips targeting to sane creatures and makes other dwarfs' searches see it
    /// as a target.
    /// </summary>
    public void s_AI_npc_Dwarf_SPELL_spellmadness(Hashtable spellhash) {
        if (gameObject!=null && !gameObject.GetComponent<s_NpcParams>().isDead && !gameObject.GetComponent<s_NpcParams>().isMadness && _isDwarfOnTheGround) {

            var someMadnessFX = (GameObject)Instantiate(Global.gass.Load("spells_spellmadness"), gameObject.transform.position, Quaternion.identity);
            someMadnessFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            someMadnessFX.transform.localPosition = new Vector3(0,0,0);
            someMadnessFX.transform.localEulerAngles = Vector3.zero;
            someMadnessFX.transform.localScale = new Vector3(1,1,1);

            gameObject.GetComponent<s_NpcParams>().isForwardGoing = false;
            
            // The effect object is registered with the destroy controller's "newbattleeffects"
            // group through the global bus, so that controller handles its cleanup.
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattleeffects", someMadnessFX}));
            if (gameObject!=null && !gameObject.GetComponent<s_NpcParams>().isDead)
                gameObject.GetComponent<s_NpcParams>().isMadness = true;


        }
    }
    /// <summary>
    /// Instant removal for a surfaced dwarf. It stops AI, marks it dead, drops its row entry and
    /// destroys the object at once, with no death animation. A heap dwarf is not affected.
    /// </summary>
    public void s_AI_npc_Dwarf_command_beeaten() {
        if (_isDwarfOnTheGround) {
            s_AI_npc_Dwarf_command_StopBeAutomaticBoy();
            gameObject.GetComponent<s_NpcParams>().isDead = true;
            ((Hashtable)Global._mobs[gameObject.GetComponent<s_NpcParams>().row.ToString()]).Remove(gameObject.name);
            if (gameObject!=null)
                GameObject.DestroyImmediate(gameObject);
        }
    }
}
