using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class s_AI_npc_WoodSoldier : MonoBehaviour
{
        /// <summary>
        /// Attack cooldown gate: aiStateMashine closes it when an attack starts, and Update reopens
        /// it once speedAttack plus the attack clip length have passed since creatureCanAttackTime.
        /// </summary>
        public bool creatureCanAttack = true;
        /// <summary>
        /// Time of the last change to creatureCanAttack; Update measures the cooldown from this
        /// moment.
        /// </summary>
        private float creatureCanAttackTime;
        /// <summary>
        /// Bounds of the random delay between state-machine ticks; with both at 0.2 the delay is
        /// exactly 0.2 seconds.
        /// </summary>
        public float automaticMashineIntervalMin = 0.2f;
        public float automaticMashineIntervalMax = 0.2f;
        /// <summary>
        /// Update ticks the state machine only while this is true; BeginBeAutomaticBoy sets it and
        /// StopBeAutomaticBoy clears it.
        /// </summary>
        private bool isAutomaticMode;
        private float lastAutomaticMashineTime;
        /// <summary>
        /// Current delay between ticks, drawn from the min/max range again on every
        /// BeginBeAutomaticBoy and at the end of every tick.
        /// </summary>
        private float automaticMashineIntervalReal;
        /// <summary>
        /// Target chosen on the latest tick; the attack coroutine checks it again after its wait,
        /// because by then it can be null.
        /// </summary>
        private GameObject _aiCurrentTarget;
        /// <summary>
        /// Last time Update looked at life_CUR, so the health check runs at most once every 0.2
        /// seconds.
        /// </summary>
        private float deathCheckTime;
        public bool hasHand = true;
        /// <summary>
        /// True while the hand-drop coroutine runs; during it Update skips the state machine, no
        /// new attack starts and incoming hits are ignored.
        /// </summary>
        public bool isDroppingHand;
        /// <summary>
        /// Set by freeze and sleep; while true, hits, hand drops and damage are skipped and the
        /// other coroutines do not restore isMoving.
        /// </summary>
        public bool isFreezed;
        /// <summary>
        /// Keeps hit reactions from overlapping: a second hit is ignored until the first coroutine
        /// clears this.
        /// </summary>
        public bool isUnderStrike;
        /// <summary>
        /// One entry per active tower slow, pushed on start and popped on expiry; a nonzero length
        /// stretches hit and hand-drop timings by Global._icetower_percentslowage.
        /// </summary>
        public UnityScript.Lang.Array someFreezeStack = new UnityScript.Lang.Array();
        /// <summary>
        /// Emerald model carried 6 units above the creature while it holds an emerald; destroyed
        /// when it dies.
        /// </summary>
        public GameObject _someEmerald;
        /// <summary>
        /// Tile markers drawn under the forward and backward cells; rebuilt on every tick and
        /// removed at the end of death.
        /// </summary>
        private GameObject test_tile1;
        private GameObject test_tile2;
    
    /// <summary>
    /// Seeds both timestamps with the spawn time so the interval comparisons in Update start from a
    /// real time rather than zero.
    /// </summary>
    public virtual void Start()
    {
        creatureCanAttackTime = Time.time;
        lastAutomaticMashineTime = Time.time;
    }
    
    public virtual void s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy()
    {
        // Draws a fresh delay and resets the timer, so the first tick after resuming waits the
        // whole delay instead of firing at once.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }
    
    public virtual void s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy()
    {
        // The timestamp is reset here too, so a later BeginBeAutomaticBoy never inherits an old
        // elapsed time.
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }
    
    /// <summary>
    /// One decision tick, tried in priority order: a target in reach (attack or approach); a mad
    /// creature going back (retreat); going forward up to cell 8 (step forward); an emerald on this
    /// row past cell 8 (pick it up); still going forward (walk to the castle); going back above
    /// cell -4 (retreat); going back at or below -4 (leave the field). Movement branches act only
    /// while isMoving is true, so a paused creature keeps its place.
    /// </summary>
    private void aiStateMashine()
    {
        s_AI_npc_WoodSoldier self = this;
        // While the tutorial stop flag is set no decision is made, and cells and markers stay as
        // they were.
        if (Global._isTutorial_woodsoldier_stop)
            return;
        // Cells must be refreshed first: everything below reads cellForward and isForwardGoing,
        // and calculateCurrentCells can itself reverse the direction when the creature reaches a
        // dropped emerald.
        self.calculateCurrentCells();
        // The old pair of markers is deleted before a new pair is drawn at the row and the current
        // forward and backward cells.
        if (test_tile1 != null)
            UnityEngine.Object.DestroyImmediate(test_tile1);
        if (test_tile2 != null)
            UnityEngine.Object.DestroyImmediate(test_tile2);
        test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams) GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward);
        test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams) GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellBackward);
        // Null when nothing is in reach, which sends control to the movement branches further
        // down.
        _aiCurrentTarget = getOnDistanceEnemyForDamaging();
        // Reach is measured from a point shifted along x by xcenteroffset: minus when going
        // forward, plus when going back. Example: at x=20 going forward with xcenteroffset 1 and
        // distanceAttack 3 the point is x=19, so a target at x=17 on the same y and z (distance 2)
        // is in reach and the else branch attacks; a target at x=15 is not, and the creature walks
        // toward it.
        if (_aiCurrentTarget != null)
            if (!(Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(gameObject.transform.position.x - ((s_NpcParams) GetComponent(typeof(s_NpcParams))).xcenteroffset, gameObject.transform.position.y, gameObject.transform.position.z)) <= ((s_NpcParams) GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing || !(Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(gameObject.transform.position.x + ((s_NpcParams) GetComponent(typeof(s_NpcParams))).xcenteroffset, gameObject.transform.position.y, gameObject.transform.position.z)) <= ((s_NpcParams) GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing)
            {
                // Out of reach, the creature approaches only while it is allowed to move.
                if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving)
                    self.makeStepToAttackingTarget();
            }
            else
                if (creatureCanAttack && !isDroppingHand && ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving)
                {
                    // Stops the current move so the attack happens where the creature stands.
                    iTween.Stop(gameObject);
                    // Closing the gate and stamping the time here starts the cooldown that Update
                    // later ends.
                    creatureCanAttack = false;
                    creatureCanAttackTime = Time.time;
                    // The damage itself is applied later by the coroutine, after the attack
                    // animation's wait.
                    StartCoroutine_Auto(s_AI_npc_WoodSoldier_command_makeDamageForCurrentTarget());
                }
                else
                    iTween.Stop(gameObject);
        else
            if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward > -4 && ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing)
            {
                // A mad creature heading back keeps retreating until its cell reaches -4, before
                // any forward or emerald logic is considered.
                if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving)
                    self.makeStepBackward();
            }
            else
                if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward <= 8 && ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing)
                {
                    // Going forward, the creature walks one cell per step up to cell 8; at cell 8
                    // it still steps on to 9.
                    if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving)
                        self.makeStepForward();
                }
                else
                    if (Global._battleEmeralds.ContainsKey(((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()) && RuntimeServices.ToBool(((Hashtable) Global._battleEmeralds[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()])["exists"]) && ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward > 8)
                    {
                        // Past cell 8, the row's emerald is taken when its entry exists and its
                        // "exists" flag is true; the table key is the row number as a string.
                        // makeEmeraldOnTopOfMob then turns the creature around.
                        if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving)
                            self.makeEmeraldOnTopOfMob();
                    }
                    else
                        if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing)
                        {
                            // Forward-going past cell 8 with no emerald to take: head for the
                            // fixed castle position.
                            if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving)
                                self.makeStepForwardToEmeraldCastle();
                        }
                        else
                            if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward > -4 && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing)
                            {
                                // Going back, the creature retreats cell by cell while its cell is
                                // above -4.
                                if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving)
                                    self.makeStepBackward();
                            }
                            else
                                if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward <= -4 && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing)
                                {
                                    // At cell -4 or lower going back, the creature leaves the
                                    // field: a carrier clears its row's "onthefield" flag, then it
                                    // is stopped, marked dead, destroyed and removed from its
                                    // row's mob table.
                                    if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isEmerald)
                                        ((Hashtable) Global._battleEmeralds[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = false;
                                    ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = false;
                                    iTween.Stop(gameObject);
                                    ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead = true;
                                    // Destroy takes effect at the end of the frame, so the next
                                    // line can still read the components and the object's name.
                                    UnityEngine.Object.Destroy(gameObject);
                                    ((Hashtable) Global._mobs[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(gameObject.name);
                                }
        // Runs on every tick after whichever branch was taken: a carrier going back at cell -1 or
        // lower marks its row's emerald as off the field.
        if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward <= -1 && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing && ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isEmerald)
            ((Hashtable) Global._battleEmeralds[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = false;
        // Draws the delay for the next tick.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
    }
    
    /// <summary>
    /// Takes the row's emerald: clears its "exists" flag, destroys its scene object, marks the
    /// creature as a carrier heading back with a carried model above it, and starts the first
    /// backward step right away.
    /// </summary>
    private void makeEmeraldOnTopOfMob()
    {
        s_AI_npc_WoodSoldier self = this;
        ((Hashtable) Global._battleEmeralds[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()])["exists"] = false;
        object emeraldObject = ((Hashtable) Global._battleEmeralds[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()])["go"];
        // Hashtable values are untyped, so the stored object is coerced before it can be passed to
        // Destroy.
        if (!(emeraldObject is UnityEngine.Object))
            emeraldObject = RuntimeServices.Coerce(emeraldObject, typeof(UnityEngine.Object));
        UnityEngine.Object.Destroy((UnityEngine.Object) emeraldObject);
        ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
        ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isEmerald = true;
        _someEmerald = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity));
        _someEmerald.transform.parent = gameObject.transform;
        // Local position 6 units above the creature's origin, so the model follows it as a child.
        _someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
        // The step starts on this same tick; the caller has already checked isMoving.
        self.makeStepBackward();
    }
    
    /// <summary>
    /// Moves straight toward the target with a linear tween whose time is distance / walkSpeed,
    /// which keeps the speed constant: 6 units at walkSpeed 2 takes 3 seconds. The tween is
    /// replaced on every tick, so the path follows a moving target.
    /// </summary>
    private void makeStepToAttackingTarget()
    {
        ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
        // Any running tween is stopped first so two MoveTo tweens never drive the transform at
        // once.
        iTween.Stop(gameObject);
        Vector3 targetPosition = _aiCurrentTarget.transform.position;
        float distance = Vector3.Distance(targetPosition, gameObject.transform.position);
        // The look point uses the creature's own height, so it turns only around the vertical
        // axis.
        gameObject.transform.LookAt(new Vector3(targetPosition.x, gameObject.transform.position.y, targetPosition.z));
        iTween.MoveTo(gameObject, new Boo.Lang.Hash() { { "x", targetPosition.x }, { "y", targetPosition.y }, { "z", targetPosition.z }, { "time", distance * 1f / (((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkSpeed * 1f) }, { "delay", 0 }, { "easetype", "linear" } });
        // A dead creature keeps its death animation instead of switching to walking.
        if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead)
            ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
    }
    
    /// <summary>
    /// If the row's emerald is still flagged on the field, reaching here requests its explosion
    /// instead of moving. Otherwise the creature walks to a fixed position and, when no loss
    /// countdown is running and more than 4 seconds have passed since _letNotLooseBattleTime, asks
    /// the game controller to lose the battle.
    /// </summary>
    private void makeStepForwardToEmeraldCastle()
    {
        if (RuntimeServices.ToBool(((Hashtable) Global._battleEmeralds[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"]))
        {
            // Stamping the time keeps the loss check below quiet for the next 4 seconds.
            Global._letNotLooseBattleTime = Time.time;
            ((Hashtable) Global._battleEmeralds[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = false;
            // The flag was cleared on the line above, so the explosion is requested only once for
            // this row.
            Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", ((s_NpcParams) GetComponent(typeof(s_NpcParams))).row);
        }
        else
        {
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
            iTween.Stop(gameObject);
            // Fixed world position used for every row.
            Vector3 castlePosition = new Vector3(-0.9429848f, 0f, 15.65416f);
            float distance = Vector3.Distance(castlePosition, gameObject.transform.position);
            gameObject.transform.LookAt(new Vector3(castlePosition.x, gameObject.transform.position.y, castlePosition.z));
            iTween.MoveTo(gameObject, new Boo.Lang.Hash() { { "x", castlePosition.x }, { "y", castlePosition.y }, { "z", castlePosition.z }, { "time", distance * 1f / (((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkSpeed * 1f) }, { "delay", 0 }, { "easetype", "linear" } });
            if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead)
                ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
            // Example: after an explosion stamped at t=10, a walk at t=13 sends nothing, while one
            // at t=14.5 sends the loss message unless the fade-down counter is already active. The
            // message is sent on every tick that passes this check.
            if (!Global._isFadeDownCounterForLooseBattleGame && !(Time.time - Global._letNotLooseBattleTime <= 4))
                Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
        }
    }
    
    /// <summary>
    /// Tweens to the centre of the next cell along the row, taken from
    /// Global.getVector3OfTileByRowCol, at constant speed walkSpeed. Example: row 2, cell 5 targets
    /// tile (2, 6); when scared the step is 0, so it targets tile (2, 5) and holds its place.
    /// </summary>
    private void makeStepForward()
    {
        ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(gameObject);
        int row = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).row;
        int cell = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward;
        int step;
        if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isScared)
            step = 0;
        else
            step = 1;
        Vector3 destination = Global.getVector3OfTileByRowCol(row, cell + step, false, false);
        float distance = Vector3.Distance(destination, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(destination.x, gameObject.transform.position.y, destination.z));
        iTween.MoveTo(gameObject, new Boo.Lang.Hash() { { "x", destination.x }, { "y", destination.y }, { "z", destination.z }, { "time", distance * 1f / (((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkSpeed * 1f) }, { "delay", 0 }, { "easetype", "linear" } });
        if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead)
            ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
    }
    
    /// <summary>
    /// Mirror of makeStepForward toward lower cells: from cell 5 it targets cell 4, or stays on
    /// cell 5 when scared.
    /// </summary>
    private void makeStepBackward()
    {
        ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(gameObject);
        int row = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).row;
        int cell = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward;
        int step;
        if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isScared)
            step = 0;
        else
            step = 1;
        Vector3 destination = Global.getVector3OfTileByRowCol(row, cell - step, false, false);
        float distance = Vector3.Distance(destination, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(destination.x, gameObject.transform.position.y, destination.z));
        iTween.MoveTo(gameObject, new Boo.Lang.Hash() { { "x", destination.x }, { "y", destination.y }, { "z", destination.z }, { "time", distance * 1f / (((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkSpeed * 1f) }, { "delay", 0 }, { "easetype", "linear" } });
        if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead)
            ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
    }
    
    /// <summary>
    /// Derives cellForward from the creature's leading edge. When the cell changes, the old one
    /// becomes cellBackward and each dropped emerald bottle in Global._battleEmeraldBotles is
    /// checked against the row and the new cell.
    /// </summary>
    private void calculateCurrentCells()
    {
        // The factor is 1 going forward and -1 going back, so xcenteroffset is subtracted going
        // forward and added going back.
        int cell = Global.getCellByVector3(new Vector3(gameObject.transform.position.x - ((s_NpcParams) GetComponent(typeof(s_NpcParams))).xcenteroffset * ((float) (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing ? -1 : 1)), gameObject.transform.position.y, gameObject.transform.position.z), false);
        DictionaryEntry entry;
        IEnumerator enumerator;
        // An unchanged cell skips the bottle scan and only reassigns cellForward.
        if (cell != ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward)
        {
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward;
            enumerator = UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
            while (enumerator.MoveNext())
            {
                entry = (DictionaryEntry) enumerator.Current;
                // Null entries are skipped; a bottle's row and cell are read from the
                // s_EmeraldParams on its "mesh" child.
                if (!RuntimeServices.EqualityOperator(((DictionaryEntry) entry).Value, (object) null) && ((s_EmeraldParams) ((GameObject) ((DictionaryEntry) entry).Value).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == cell && ((s_EmeraldParams) ((GameObject) ((DictionaryEntry) entry).Value).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams) GetComponent(typeof(s_NpcParams))).row)
                {
                    ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward = cell;
                    ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
                    ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isEmerald = true;
                    _someEmerald = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity));
                    _someEmerald.transform.parent = gameObject.transform;
                    _someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
                    ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward = cell;
                    object bottle = ((DictionaryEntry) entry).Value;
                    if (!(bottle is UnityEngine.Object))
                        bottle = RuntimeServices.Coerce(bottle, typeof(UnityEngine.Object));
                    UnityEngine.Object.Destroy((UnityEngine.Object) bottle);
                    UnityRuntimeServices.Update(enumerator, (object) entry);
                    // The method ends at the first match, so at most one bottle is taken per cell
                    // change.
                    return;
                }
            }
        }
        ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward = cell;
    }
    
    /// <summary>
    /// Runs every frame: a dead creature does nothing; the tutorial stop holds it idle in place;
    /// otherwise health is checked, the state machine ticks when its delay has passed and the
    /// attack cooldown can end.
    /// </summary>
    public virtual void Update()
    {
        s_AI_npc_WoodSoldier self = this;
        if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead)
            return;
        if (Global._isTutorial_woodsoldier_stop)
        {
            iTween.Stop(gameObject);
            ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
        }
        else
        {
            // The health check runs at most every 0.2 seconds. getToDeath sets isDead before its
            // first yield, and the isDead check at the top then prevents a second death coroutine.
            if (!(Time.time - deathCheckTime <= 0.2f))
            {
                if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
                    StartCoroutine_Auto(self.getToDeath());
                deathCheckTime = Time.time;
            }
            // While automatic mode is off or a hand drop runs, both the ticks and the cooldown
            // check below are skipped; the cooldown is measured from creatureCanAttackTime, so it
            // can end on the first frame after resuming.
            if (!isAutomaticMode || isDroppingHand)
                return;
            // A tick runs only after strictly more than the current delay has passed since the
            // last one.
            if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
            {
                self.aiStateMashine();
                lastAutomaticMashineTime = Time.time;
            }
            // Example: speedAttack 1 and a 0.8 second attack clip let a new attack start 1.8
            // seconds after the previous one began.
            if (!creatureCanAttack && !(Time.time - creatureCanAttackTime <= ((s_NpcParams) GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length))
            {
                creatureCanAttack = true;
                creatureCanAttackTime = Time.time;
            }
        }
    }
    
    /// <summary>
    /// Hit reaction, skipped entirely while frozen, already reacting or dropping the hand. It
    /// pauses the state machine, plays the full hit clip on a crit or the short one otherwise,
    /// waits, resumes the machine, then waits a further 0.7 seconds before accepting new hits.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodSoldier_command_gethitstrike(bool isCrit)
    {
        if (!isFreezed && !isUnderStrike && !isDroppingHand)
        {
            isUnderStrike = true;
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            Global._playSound(gameObject, "sound_obj_npcs_npc_woodsoldier_hit");
            // Only a crit plays the full "hit" clip and resumes early; a normal hit waits out the
            // whole "hitshort" clip.
            if (isCrit)
            {
                ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setHitAnimation());
                float realanimlengthFULL = ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).animationt["hit"].length;
                // Under a tower slow the wait is stretched by the global slow percentage.
                if (someFreezeStack.length > 0)
                    realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                // The machine resumes 0.6 seconds (stretched when slowed) before the clip ends: a
                // 1.5 second unslowed clip gives a 0.9 second wait.
                yield return new WaitForSeconds(realanimlengthFULL - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            }
            else
            {
                ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setHitShortAnimation());
                float realanimlengthSHORT = ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).animationt["hitshort"].length;
                if (someFreezeStack.length > 0)
                    realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                yield return new WaitForSeconds(realanimlengthSHORT);
            }
            // Ticks resume here, while isUnderStrike stays set for the extra wait below.
            s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy();
            if (!isFreezed)
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
            // During this extra 0.7 seconds (stretched when slowed) further hits are still
            // ignored.
            yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            // isMoving is applied again after the wait unless a freeze or sleep has set isFreezed
            // in the meantime.
            if (!isFreezed)
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
            isUnderStrike = false;
        }
    }
    
    /// <summary>
    /// Loses the hand for good and plays the destroy clip, skipped while frozen. The state machine
    /// pauses, resumes 0.6 seconds (stretched when slowed) before the clip ends, and isDroppingHand
    /// clears 0.7 seconds later.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodSoldier_command_dropoffhand()
    {
        if (!isFreezed)
        {
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = false;
            isDroppingHand = true;
            s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
            // hasHand is never set back to true by the code shown here.
            hasHand = false;
            Global._playSound(gameObject, "sound_obj_npcs_npc_woodsoldier_hit");
            iTween.Stop(gameObject);
            ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setDestroyAnimation(someFreezeStack.length));
            // The wait is based on the "destroy" clip length, stretched when a tower slow is
            // active.
            float realanimlength = ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).animationt["destroy"].length;
            if (someFreezeStack.length > 0)
                realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
            yield return new WaitForSeconds(realanimlength - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy();
            if (!isFreezed)
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
            yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!isFreezed)
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
            // Clearing this lets Update tick again and allows attacks and hits.
            isDroppingHand = false;
        }
    }
    
    /// <summary>
    /// Death sequence. isDead is set before the first yield, so Update starts it only once. It
    /// drops an emerald if needed, plays the death clip, waits the clip plus 1 second, removes the
    /// "bspdummy" child, leaves the row's mob table, waits 3 seconds more, then hands the object to
    /// Global.AnimationDeathWaiterDestroyer and removes the tile markers.
    /// </summary>
    private IEnumerator getToDeath()
    {
        ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead = true;
        ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = false;
        // The carried model is removed at once; a dropped bottle may take its place below.
        if (_someEmerald != null)
            UnityEngine.Object.DestroyImmediate(_someEmerald);
        // A carrier drops a bottle only when the row's _emeraldsSteps entry is false.
        if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isEmerald && !RuntimeServices.ToBool(Global._emeraldsSteps[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()]))
        {
            // The bottle is placed from grid coordinates: x = 41 - 4 × cell, y = 0.4, z = 23 - 4 ×
            // row; at cell 3, row 2 that is (29, 0.4, 15).
            GameObject someEmerald = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("common_emeraldback"), new Vector3((float) (41 - ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward * 4), 0.4f, (float) (23 - ((s_NpcParams) GetComponent(typeof(s_NpcParams))).row * 4)), Quaternion.identity));
            ((s_EmeraldParams) someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).row;
            ((s_EmeraldParams) someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward;
            // The name is "emerald_" followed by two random numbers from 1111 to 9998, joined by
            // "_"; it is the key in the global tables below.
            someEmerald.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("emerald_", UnityEngine.Random.Range(1111, 9999).ToString()), "_"), UnityEngine.Random.Range(1111, 9999).ToString());
            Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, ((s_EmeraldHoverToon) someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)))); 
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array() { "newbattleemerald", someEmerald });
            // Once registered here, the bottle can be picked up by any creature whose
            // calculateCurrentCells reaches its row and cell.
            Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
            Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
        }
        if (gameObject != null)
        {
            // Freeze is cleared and animation speed set back to 1 so a frozen creature's death
            // clip plays at normal speed.
            isFreezed = false;
            ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(1f);
        }
        Global._playSound(gameObject, "sound_obj_npcs_npc_woodsoldier_death");
        iTween.Stop(gameObject);
        ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setDeathAnimation();
        // Waits the death clip length plus 1 second before cleaning up.
        yield return new WaitForSeconds(((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).animationt["death"].length + 1);
        GameObject somebspGO = Global.TraverseHierarchy(gameObject.transform, "bspdummy");
        if (somebspGO != null)
            UnityEngine.Object.DestroyImmediate(somebspGO);
        ((Hashtable) Global._mobs[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(gameObject.name);
        // Targeting methods already skipped this creature because isDead is set; after this
        // removal the row table no longer lists it at all.
        yield return new WaitForSeconds(3);
        // Final removal of the object is handed to Global.AnimationDeathWaiterDestroyer.
        Global.AnimationDeathWaiterDestroyer(gameObject, 5);
        if (test_tile1 != null)
            UnityEngine.Object.DestroyImmediate(test_tile1);
        if (test_tile2 != null)
            UnityEngine.Object.DestroyImmediate(test_tile2);
    }
    
    /// <summary>
    /// Scans the row's mob table for another living, mad creature in the same cell or the next cell
    /// in the direction of travel, at cell -1 or above. Hashtable order decides which match is
    /// found first; null is returned when none matches.
    /// </summary>
    public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
    {
        GameObject noTarget = null;
        object rowMobsObject = Global._mobs[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()];
        if (!(rowMobsObject is Hashtable))
            rowMobsObject = RuntimeServices.Coerce(rowMobsObject, typeof(Hashtable));
        Hashtable rowMobs = (Hashtable) rowMobsObject;
        DictionaryEntry entry;
        int mobCell;
        bool mobDead;
        bool mobMadness;
        string mobName;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(rowMobs);
        while (enumerator.MoveNext())
        {
            entry = (DictionaryEntry) enumerator.Current;
            // Entries whose "go" value is null are skipped.
            if (!RuntimeServices.EqualityOperator(((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"], (object) null))
            {
                mobCell = ((s_NpcParams) ((GameObject) ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"]).GetComponent(typeof(s_NpcParams))).cellForward;
                UnityRuntimeServices.Update(enumerator, (object) entry);
                mobDead = ((s_NpcParams) ((GameObject) ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"]).GetComponent(typeof(s_NpcParams))).isDead;
                UnityRuntimeServices.Update(enumerator, (object) entry);
                mobMadness = ((s_NpcParams) ((GameObject) ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"]).GetComponent(typeof(s_NpcParams))).isMadness;
                UnityRuntimeServices.Update(enumerator, (object) entry);
                mobName = ((GameObject) ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"]).name;
                UnityRuntimeServices.Update(enumerator, (object) entry);
                // Example: going back at cell 4, a mad mob at cell 4 or 3 qualifies and one at
                // cell 5 does not; going forward, cells 4 and 5 qualify.
                if (mobName != gameObject.name)
                    if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing)
                    {
                        if (!mobDead)
                        {
                            if (mobMadness)
                                if (mobCell == ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward || mobCell == ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward - 1)
                                    if (mobCell >= -1)
                                    {
                                        object found = ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"];
                                        if (!(found is GameObject))
                                            found = RuntimeServices.Coerce(found, typeof(GameObject));
                                        return (GameObject) found;
                                    }
                        }
                    }
                    else
                        if (!mobDead)
                        {
                            if (mobMadness)
                                if (mobCell == ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward || mobCell == ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward + 1)
                                    if (mobCell >= -1)
                                    {
                                        object found = ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"];
                                        if (!(found is GameObject))
                                            found = RuntimeServices.Coerce(found, typeof(GameObject));
                                        return (GameObject) found;
                                    }
                        }
            }
        }
        return noTarget;
    }
    
    /// <summary>
    /// Used by mad creatures: finds another living, not-mad creature in the same cell or the cell
    /// below, at cell -1 or above. The cell below is checked whatever the direction; spellmadness
    /// clears isForwardGoing when it makes a creature mad.
    /// </summary>
    public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
    {
        GameObject noTarget = null;
        object rowMobsObject = Global._mobs[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()];
        if (!(rowMobsObject is Hashtable))
            rowMobsObject = RuntimeServices.Coerce(rowMobsObject, typeof(Hashtable));
        Hashtable rowMobs = (Hashtable) rowMobsObject;
        DictionaryEntry entry;
        int mobCell;
        bool mobDead;
        bool mobMadness;
        string mobName;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(rowMobs);
        while (enumerator.MoveNext())
        {
            entry = (DictionaryEntry) enumerator.Current;
            if (!RuntimeServices.EqualityOperator(((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"], (object) null))
            {
                mobCell = ((s_NpcParams) ((GameObject) ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"]).GetComponent(typeof(s_NpcParams))).cellForward;
                UnityRuntimeServices.Update(enumerator, (object) entry);
                mobDead = ((s_NpcParams) ((GameObject) ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"]).GetComponent(typeof(s_NpcParams))).isDead;
                UnityRuntimeServices.Update(enumerator, (object) entry);
                mobMadness = ((s_NpcParams) ((GameObject) ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"]).GetComponent(typeof(s_NpcParams))).isMadness;
                UnityRuntimeServices.Update(enumerator, (object) entry);
                mobName = ((GameObject) ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"]).name;
                UnityRuntimeServices.Update(enumerator, (object) entry);
                // Example: at cell 4, a sane living mob at cell 4 or 3 qualifies; at cell -2
                // nothing qualifies, because of the -1 limit.
                if (mobName != gameObject.name && !mobDead && !mobMadness)
                    if (mobCell == ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward || mobCell == ((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward - 1)
                        if (mobCell >= -1)
                        {
                            object found = ((Hashtable) ((DictionaryEntry) entry).Value)[(object) "go"];
                            if (!(found is GameObject))
                                found = RuntimeServices.Coerce(found, typeof(GameObject));
                            return (GameObject) found;
                        }
            }
        }
        return noTarget;
    }
    
    /// <summary>
    /// Picks the target for this tick. A mad creature looks only for sane creatures. A sane one
    /// first looks for a mad creature, then for towers in its own cell and the next cell along its
    /// direction, skipping a tower whose object is missing or whose card is dead. Null means
    /// nothing is in reach.
    /// </summary>
    public virtual GameObject getOnDistanceEnemyForDamaging()
    {
        s_AI_npc_WoodSoldier self = this;
        GameObject result;
        if (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMadness)
        {
            GameObject sanEnemy = getOnDistanceNotMadnessEnemyForDamaging();
            result = !(sanEnemy != null) ? null : sanEnemy;
        }
        else
        {
            GameObject madEnemy = getOnDistanceMadnessEnemyForDamaging();
            if (madEnemy != null)
                result = madEnemy;
            else
            {
                // Example: at row 2, cell 5 going forward the keys are "2_5" then "2_6"; going
                // back they are "2_5" then "2_4".
                for (int dist = 0; dist <= 1; dist++)
                {
                    string towerKey = self.getOnDistanceEnemyForDamagingSubSome(dist);
                    if (Global._towers.ContainsKey(towerKey))
                    {
                        object towerObject = ((Hashtable) Global._towers[towerKey])[(object) "go"];
                        if (!(towerObject is GameObject))
                            towerObject = RuntimeServices.Coerce(towerObject, typeof(GameObject));
                        GameObject tower = (GameObject) towerObject;
                        if (tower != null && !((s_CardParams) tower.GetComponent(typeof(s_CardParams))).isDead)
                        {
                            return tower;
                        }
                    }
                }
                result = null;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Builds a "row_cell" key, moving dist cells forward or back depending on isForwardGoing.
    /// </summary>
    private string getOnDistanceEnemyForDamagingSubSome(int dist)
    {
        return RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString(), "_"), (((s_NpcParams) GetComponent(typeof(s_NpcParams))).cellForward + (((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing ? dist : -1 * dist)).ToString());
    }
    
    /// <summary>
    /// Attack, skipped when there is no target or the creature is frozen. It stops movement, plays
    /// the attack sound and clips, waits the clip length minus 0.2 seconds, and deals damage only
    /// if the target still exists and no freeze started during the wait.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodSoldier_command_makeDamageForCurrentTarget()
    {
        if (_aiCurrentTarget != null && !isFreezed)
        {
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = false;
            Global._playSound(gameObject, "sound_obj_npcs_npc_woodsoldier_attack");
            if (!isDroppingHand)
                ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setIdleAttackAnimation();
            if (!isDroppingHand)
                ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setAttackAnimation());
            // Damage lands 0.2 seconds before the attack clip ends.
            yield return new WaitForSeconds(((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length - 0.2f);
            if (!isFreezed)
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (_aiCurrentTarget != null && !isFreezed)
            {
                // The roll between damage_MIN and damage_MAX goes through the drummer bonus first
                // and then the magic-barrier absorption.
                int damage = Mathf.FloorToInt((float) UnityEngine.Random.Range(((s_NpcParams) GetComponent(typeof(s_NpcParams))).damage_MIN, ((s_NpcParams) GetComponent(typeof(s_NpcParams))).damage_MAX));
                damage = Global.addDamageBonusFromDrummer(damage);
                damage = Global.absorbDamageForSpellMagicBarrier(damage);
                attackRealTarget(damage);
            }
        }
    }
    
    /// <summary>
    /// Applies damage. A target without s_CardParams is treated as a creature and its s_NpcParams
    /// life drops. A card with isPaling passes the damage to palingGO's card; any other card takes
    /// it itself. Example: life 10 and damage 4 leave 6. Life can go below zero; the victim's own
    /// code has to react.
    /// </summary>
    private void attackRealTarget(int damage)
    {
        if (_aiCurrentTarget != null)
            if ((s_CardParams) _aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null)
                ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
            else
                if (((s_CardParams) _aiCurrentTarget.GetComponent(typeof(s_CardParams))).isPaling)
                    ((s_CardParams) ((s_CardParams) _aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams) ((s_CardParams) _aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR - damage;
                else
                    ((s_CardParams) _aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams) _aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR - damage;
    }
    
    public virtual IEnumerator s_AI_npc_WoodSoldier_SPELL_spellfreezing(Hashtable spellhash)
    {
        // Full freeze for a duration given as a string in the spell hash, parsed with the
        // invariant culture, so "2.5" means 2.5 seconds. If a sleep is active when the freeze
        // ends, isFreezed stays set and the machine stays paused so the sleep can finish.
        if (gameObject != null && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead)
        {
            isFreezed = true;
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isFrozen = true;
            GameObject someFreezeFX = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), gameObject.transform.position, Quaternion.identity));
            someFreezeFX.transform.parent = Global.TraverseHierarchy(gameObject.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            // The speed restored at the end is walkAnimationSpeed as read now, before animations
            // are stopped.
            float previousAnimationSpeed = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
            ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(0f);
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            object duration = spellhash["duration"];
            if (!(duration is string))
                duration = RuntimeServices.Coerce(duration, typeof(string));
            yield return new WaitForSeconds(float.Parse((string) duration, CultureInfo.InvariantCulture));
            // Movement comes back only when no sleep is running.
            if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isSlept)
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (gameObject != null)
            {
                if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isSlept)
                    isFreezed = false;
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isFrozen = false;
                ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(previousAnimationSpeed);
                if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isSlept)
                    s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy();
            }
            // Emitters are turned off first and the object is destroyed later through
            // Global.WaiterDestroyer, so existing particles can fade.
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }
    
    public virtual IEnumerator s_AI_npc_WoodSoldier_POPPY_sleep(float duration)
    {
        // Sleep works like the freeze, but it shows the idle clip and leaves animation speed
        // alone. At the end it checks isFrozen, so a freeze still running keeps the creature
        // still.
        if (gameObject != null && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead)
        {
            isFreezed = true;
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isSlept = true;
            GameObject someFreezeFX = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellsleeping"), gameObject.transform.position, Quaternion.identity));
            someFreezeFX.transform.parent = Global.TraverseHierarchy(gameObject.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            // While sleeping, isSlept stops the freeze coroutine from restoring movement or
            // resuming the machine.
            yield return new WaitForSeconds(duration);
            if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isFrozen)
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (gameObject != null)
            {
                if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isFrozen)
                    isFreezed = false;
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isSlept = false;
                if (!((s_NpcParams) GetComponent(typeof(s_NpcParams))).isFrozen)
                    s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy();
            }
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }
    
    /// <summary>
    /// Tower slow, skipped while fully frozen or asleep. Calls stack: each one pushes an entry and
    /// applies the slow walk and animation speeds, and only the expiry of the last active slow
    /// restores the normal values. Example: slows of 3 seconds starting at t=0 and t=1 keep the
    /// creature slowed until t=4.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodSoldier_TOWER_somefreeze(float duration)
    {
        if (gameObject != null && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead && !isFreezed)
        {
            someFreezeStack.Push(true);
            GameObject someFreezeFX = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), gameObject.transform.position, Quaternion.identity));
            someFreezeFX.transform.parent = Global.TraverseHierarchy(gameObject.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams) GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
            yield return new WaitForSeconds(duration);
            someFreezeStack.Pop();
            // Animation speed is restored only when no freeze or sleep is active, leaving a frozen
            // creature's zero speed alone; walkSpeed is restored in any case.
            if (gameObject != null && someFreezeStack.length <= 0)
            {
                if (!isFreezed)
                    ((s_CreatureAnimationController) GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams) GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
            }
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }
    
    public virtual void s_AI_npc_WoodSoldier_SPELL_spellmadness(Hashtable spellhash)
    {
        // Makes the creature mad once, since a mad creature is skipped. It attaches the effect,
        // turns the creature back, registers the effect with the destroy controller and sets
        // isMadness. From then on it targets sane creatures and aiStateMashine retreats it to cell
        // -4.
        if (gameObject != null && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMadness)
        {
            GameObject madnessEffect = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmadness"), gameObject.transform.position, Quaternion.identity));
            madnessEffect.transform.parent = Global.TraverseHierarchy(gameObject.transform, "HITPOINT").transform;
            madnessEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
            madnessEffect.transform.localEulerAngles = Vector3.zero;
            madnessEffect.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
            // The effect is added to the "newbattleeffects" group handled by the destroy
            // controller.
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array() { "newbattleeffects", madnessEffect });
            if (gameObject != null && !((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead)
                ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isMadness = true;
        }
    }
    
    public virtual void s_AI_npc_WoodSoldier_command_beeaten()
    {
        // Removes the creature at once, with no death clip and no emerald drop: it stops ticking,
        // is marked dead, leaves its row's mob table and is destroyed immediately.
        s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
        ((s_NpcParams) GetComponent(typeof(s_NpcParams))).isDead = true;
        ((Hashtable) Global._mobs[((s_NpcParams) GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(gameObject.name);
        if (gameObject != null)
            UnityEngine.Object.DestroyImmediate(gameObject);
    }
}
