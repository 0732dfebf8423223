/*
 * Runs the AI of one grid-walking NPC that patrols its row, bombards the row with fire and summons
 * other NPCs around itself. Once it loses its hand it chases and one-shots nearby enemies or heads
 * for the end of the row. Update polls a timer and, while automatic mode is on and no hand-drop or
 * summon is in progress, calls aiStateMashine. That method first recomputes the current cell, then
 * picks one branch: step forward or backward, move to a new row, start the attack chain goAttack →
 * _castNapalm → _castMobs, or (handless) hunt a target. All of these read and write the shared
 * s_NpcParams component and the Global._mobs and Global._towers registries, which are keyed by row
 * and by "row_cell". Hit, freeze, hand-drop and death coroutines interrupt the loop by clearing
 * automatic mode or setting isDead, and most of them restart it when they finish.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// Per-NPC behaviour component. Movement is done with iTween tweens, so each new step calls
/// iTween.Stop before starting the next tween.
/// </summary>
[Serializable]
public class s_AI_npc_KingGnome : MonoBehaviour
{
    /// <summary>
    /// Attack-ready flag. aiStateMashine clears it when an attack starts, and Update sets it again
    /// once speedAttack plus the "attack" clip length has passed since creatureCanAttackTime.
    /// </summary>
    public bool creatureCanAttack;
    /// <summary>
    /// Time of the last change to creatureCanAttack; the cooldown in Update is measured from here.
    /// </summary>
    private float creatureCanAttackTime;

    /// <summary>
    /// Bounds for the random delay between AI ticks. Both default to 0.2, so by default the
    /// interval is fixed at 0.2 seconds.
    /// </summary>
    public float automaticMashineIntervalMin;
    public float automaticMashineIntervalMax;

    /// <summary>
    /// Comma-separated prefab suffixes for summoned NPCs. Repeating a name makes it more likely to
    /// be picked, because _createMobs chooses an entry uniformly by index.
    /// </summary>
    public string _mobs_random;

    /// <summary>
    /// While false, Update never calls aiStateMashine and never resets the attack cooldown.
    /// </summary>
    private bool isAutomaticMode;
    private float lastAutomaticMashineTime;
    /// <summary>
    /// Current tick interval, re-rolled from the min/max bounds on every tick and on every resume.
    /// </summary>
    private float automaticMashineIntervalReal;

    /// <summary>
    /// Enemy chosen by the handless branch. _castNapalm also overwrites it with each tower it
    /// damages, because attackRealTarget reads this field rather than taking a parameter.
    /// </summary>
    private GameObject _aiCurrentTarget;
    /// <summary>
    /// Last time Update checked life_CUR, so the death check runs at most every 0.2 seconds.
    /// </summary>
    private float deathCheckTime;
    /// <summary>
    /// True until s_AI_npc_KingGnome_command_dropoffhand runs. It selects between the patrol/attack
    /// branches and the hunting branch of aiStateMashine.
    /// </summary>
    public bool hasHand;
    /// <summary>
    /// Set for the duration of the hand-drop coroutine; Update skips AI ticks while it is set.
    /// </summary>
    public bool isDroppingHand;
    /// <summary>
    /// Full freeze flag from the freezing spell. While set, hits, hand-drops, tower slows and
    /// one-shots are ignored or cut short.
    /// </summary>
    public bool isFreezed;
    /// <summary>
    /// Guards s_AI_npc_KingGnome_command_gethitstrike so overlapping hits do not stack reactions.
    /// </summary>
    public bool isUnderStrike;

    /// <summary>
    /// One entry per active tower slow. Its length above zero both keeps walk speed reduced and
    /// lengthens the waits in the hit and hand-drop coroutines.
    /// </summary>
    public UnityScript.Lang.Array someFreezeStack;

    /// <summary>
    /// Emerald model parented to this NPC while it carries one; getToDeath destroys it.
    /// </summary>
    public GameObject _someEmerald;

    private bool _isTurningNow;

    /// <summary>
    /// Bounds for the random pause before the NPC moves to a new row in letsGoToTheNewRoad.
    /// </summary>
    public float _pauseOutMin;
    public float _pauseOutMax;

    /// <summary>
    /// Five row/cell offsets, keyed "0" to "4", where x is added to the row and y to the cell. They
    /// give the summon spots: one row back, one row back and one cell on, one cell on, one row
    /// forward and one cell on, and one row forward.
    /// </summary>
    private Hashtable _offset_mobs;

    /// <summary>
    /// Lets the "last tile" branch of aiStateMashine start letsGoToTheNewRoad only once; the
    /// coroutine sets it true again at its end.
    /// </summary>
    private bool _canCheckIt = true;

    /// <summary>
    /// True during the 2-second wind-up in _castMobs; Update skips AI ticks while it is set.
    /// </summary>
    public bool _isMushroomCastingRightNow;

    /// <summary>
    /// Limits the patrol to one attack per pass. Set when goAttack starts and cleared only when the
    /// NPC moves to a new row.
    /// </summary>
    private bool _isAttackShotWas;

    /// <summary>
    /// Field defaults are set here rather than in Start, so values set in the inspector or in
    /// _createMobs after Instantiate replace these.
    /// </summary>
    public s_AI_npc_KingGnome()
    {
        creatureCanAttack = true;
        automaticMashineIntervalMin = 0.2f;
        automaticMashineIntervalMax = 0.2f;
        // Default summon list of seven entries; _createMobs swaps in
        // Global._kinggnome_mobsrandom_config when it spawns a copy of this NPC.
        _mobs_random = "dwarf,mushroom,dwarf,woodsoldier,dwarf,woodcapral,dwarf";
        hasHand = true;
        someFreezeStack = new UnityScript.Lang.Array();
        // Hash is used as a Hashtable; the keys are strings, so _castMobs looks them up with
        // i.ToString().
        _offset_mobs = new Hash { { "0", new Vector2(-1,0) }, { "1", new Vector2(-1,1) }, { "2", new Vector2(0, 1) }, { "3", new Vector2(1,1) }, { "4", new Vector2(1,0) }};
    }

    /// <summary>
    /// Debug tile markers under the forward and backward cells. They are recreated on every AI tick
    /// and removed on death.
    /// </summary>
    private GameObject test_tile1;
    private GameObject test_tile2;

    /// <summary>
    /// Starts both timers at the current time so the first AI tick and the first cooldown check
    /// measure from spawn.
    /// </summary>
    public virtual void Start()
    {
        creatureCanAttackTime = Time.time;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Turns on the AI loop with a fresh random interval. The first tick comes one interval from
    /// now, because lastAutomaticMashineTime is reset here.
    /// </summary>
    public virtual void s_AI_npc_KingGnome_command_BeginBeAutomaticBoy()
    {
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Pauses the AI loop; hit, hand-drop and freeze coroutines call this before their animations.
    /// </summary>
    public virtual void s_AI_npc_KingGnome_command_StopBeAutomaticBoy()
    {
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// One AI decision. The if/else chain means at most one of the four hand branches runs per
    /// tick, and the handless block below runs only when hasHand is false.
    /// </summary>
    private void aiStateMashine()
    {
        var self_ = this;
        // Cells must be refreshed first, because every branch below tests cellForward and
        // isForwardGoing, and this call may flip the direction when an emerald is picked up.
        self_.calculateCurrentCells();





        // Removing the old markers before drawing new ones keeps at most one marker per cell
        // field.
        if (test_tile1 != null) DestroyImmediate(test_tile1);
        if (test_tile2 != null) DestroyImmediate(test_tile2);
        test_tile1 = Global.testDrawTileUnderNpc(gameObject.GetComponent<s_NpcParams>().row, gameObject.GetComponent<s_NpcParams>().cellForward);
        test_tile2 = Global.testDrawTileUnderNpc(gameObject.GetComponent<s_NpcParams>().row, gameObject.GetComponent<s_NpcParams>().cellBackward);




        // Backward patrol: keep stepping back until cellForward reaches -5. Steps start only while
        // isMoving is true, so hits and freezes stop the patrol.
        if (gameObject.GetComponent<s_NpcParams>().cellForward > -5 && gameObject.GetComponent<s_NpcParams>().isForwardGoing == false && hasHand) //ACTIVE GOING BACKWARDS
        {
            if (gameObject.GetComponent<s_NpcParams>().isMoving)
                self_.makeStepBackward();
        }
        else
        if (gameObject.GetComponent<s_NpcParams>().cellForward < 1 && gameObject.GetComponent<s_NpcParams>().isForwardGoing == true && hasHand) //ACTIVE GOING FORWARD
        {
            // Forward patrol runs until cellForward reaches 1, so with a hand the NPC only works
            // between cell -5 and cell 0. Example: at cell 0 going forward it steps toward cell 1;
            // at cell 1 this branch fails and the attack branch runs.
            if (gameObject.GetComponent<s_NpcParams>().isMoving)
                self_.makeStepForward();
        }
        else
        if (gameObject.GetComponent<s_NpcParams>().cellForward >= -6 && gameObject.GetComponent<s_NpcParams>().isForwardGoing == false && hasHand) //ACTIVE GOING BACKWARDS AND STAY ON LAST TILE
        {
            // Reached when going backward at cell -5 or -6 (the first branch already failed for
            // cells above -5). _canCheckIt stops a second relocation from starting while the pause
            // coroutine is still waiting.
            if (_canCheckIt)
            {
                _canCheckIt = false;

                // Clearing the flag here allows one attack on the next pass in the new row.
                _isAttackShotWas = false;

                iTween.Stop(gameObject);
                StartCoroutine(self_.letsGoToTheNewRoad());
            }

        }
        else
        if (creatureCanAttack && !_isAttackShotWas && hasHand)
        {
            // Attack branch, reached with a hand when going forward at cell 1 or beyond, or going
            // backward below cell -6. It starts goAttack, whose chain ends in _castMobs flipping
            // the direction back.
            creatureCanAttackTime = Time.time;
            creatureCanAttack = false;

            iTween.Stop(gameObject);

            GetComponent<s_CreatureKingGnomeAnimationController>().setIdleAttackAnimation();

            _isAttackShotWas = true;

            StartCoroutine(self_.goAttack());
        }

        // Handless behaviour: look for an enemy in reach every tick, and when there is none keep
        // walking forward.
        if (!hasHand)
        {
            // Picks the target for this tick only; a null result sends the NPC forward again.
            _aiCurrentTarget = getOnDistanceEnemyForDamaging();
            if (_aiCurrentTarget != null)
            {
                // The distance is measured from a point shifted along x by xcenteroffset: minus
                // when going forward, plus when going backward. If the target is farther than
                // distanceAttack the NPC walks toward it; otherwise it tries to strike.
                if (
            Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(gameObject.transform.position.x - GetComponent<s_NpcParams>().xcenteroffset, gameObject.transform.position.y, gameObject.transform.position.z))
            > GetComponent<s_NpcParams>().distanceAttack && GetComponent<s_NpcParams>().isForwardGoing
            ||
                Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(gameObject.transform.position.x + GetComponent<s_NpcParams>().xcenteroffset, gameObject.transform.position.y, gameObject.transform.position.z))
            > GetComponent<s_NpcParams>().distanceAttack && !GetComponent<s_NpcParams>().isForwardGoing)
                {
                    if (gameObject.GetComponent<s_NpcParams>().isMoving)
                        self_.makeStepToAttackingTarget();


                }
                else
                {
                    // A strike needs the cooldown ready, no hand-drop running and isMoving set. In
                    // every other in-range case the NPC just stops, so it waits in place instead
                    // of walking into the target.
                    if (creatureCanAttack && !isDroppingHand && gameObject.GetComponent<s_NpcParams>().isMoving)
                    {
                        iTween.Stop(gameObject);
                        creatureCanAttack = false;
                        creatureCanAttackTime = Time.time;
                        StartCoroutine(s_AI_npc_KingGnome_command_oneShotCurrentTarget());
                    }
                    else
                    {
                        iTween.Stop(gameObject);
                    }
                }
            }
            else
            {
                // With no target, walk forward cell by cell up to cell 8; beyond cell 8 the row's
                // emerald logic in makeStepForwardToEmeraldCastle takes over.
                if (gameObject.GetComponent<s_NpcParams>().cellForward <= 8)
                {
                    if (gameObject.GetComponent<s_NpcParams>().isMoving)
                        self_.makeStepForward();
                }
                else
                if (gameObject.GetComponent<s_NpcParams>().cellForward > 8 && gameObject.GetComponent<s_NpcParams>().isMoving)
                    self_.makeStepForwardToEmeraldCastle();

               

            }

        }


        // Re-rolled on every tick, so with different min and max bounds each delay differs.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
    }

    /// <summary>
    /// Picks one enemy in reach, or null. A "madness" NPC hunts only non-madness NPCs. A normal one
    /// prefers madness NPCs, then towers in its own cell or the next cell in the direction it
    /// faces.
    /// </summary>
    public virtual GameObject getOnDistanceEnemyForDamaging()
    {
        var self_ = this;

        GameObject _goenemy;
        // The madness case ignores towers entirely.
        if (GetComponent<s_NpcParams>().isMadness)
        {
            GameObject _goWinner = getOnDistanceNotMadnessEnemyForDamaging();
            _goenemy = _goWinner != null ? _goWinner : null;
        }
        else
        {
            GameObject _goWinner = getOnDistanceMadnessEnemyForDamaging();
            if (_goWinner != null)
            {
                _goenemy = _goWinner;
            }
            else
            {
                _goenemy = null;
                // Distance 0 then 1. Example: row 2, cell 5, going forward checks "2_5" then
                // "2_6"; going backward checks "2_5" then "2_4". A dead or missing card is
                // skipped, and the first live one wins.
                for (int i = 0; i <= 1; i++)
                {
                    string TOWER_PLACE = self_.getOnDistanceEnemyForDamagingSubSome(i);
                    if (
                        Global._towers.ContainsKey(TOWER_PLACE)
                    )
                    {
                        GameObject _go = (GameObject)(Global._towers[TOWER_PLACE] as Hashtable)["go"];
                        if (_go != null && _go.GetComponent<s_CardParams>().isDead == false)
                        {
                            _goenemy = _go;
                            break;
                        }
                    }
                }
            }

           
        }

        return _goenemy;
    }
    /// <summary>
    /// Builds the Global._towers key "row_cell" for the cell dist steps ahead in the current facing
    /// direction.
    /// </summary>
    private string getOnDistanceEnemyForDamagingSubSome(int dist)
    {
        return GetComponent<s_NpcParams>().row.ToString() + "_" + (GetComponent<s_NpcParams>().cellForward + (GetComponent<s_NpcParams>().isForwardGoing ? dist : -1 * dist)).ToString();
    }

    /// <summary>
    /// Scans this row's entries in Global._mobs for a live, non-madness NPC other than itself, in
    /// the same cell or one cell lower and at cell -1 or above. Hashtable order is unspecified, so
    /// with several matches any one of them may be returned.
    /// </summary>
    public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
    {
        GameObject _goenemy = null;

        // Global._mobs maps a row string to a Hashtable of name → {"hash", "go"}. A row key
        // missing from it makes H null and the foreach throw.
        Hashtable H = (Hashtable)Global._mobs[GetComponent<s_NpcParams>().row.ToString()];

        foreach (DictionaryEntry member in H)
        {

            int current_cell;
            bool current_isDead;
            bool current_isMadness;
            string current_name;

            if (((member.Value as Hashtable)["go"] as GameObject) != null)
            {
                current_cell = ((member.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;
                current_isDead = ((member.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;
                current_isMadness = ((member.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isMadness;
                current_name = ((member.Value as Hashtable)["go"] as GameObject).name;

                // Self is excluded by name, which relies on NPC names being unique in the row
                // table.
                if (
            current_name != gameObject.name && !current_isDead && !current_isMadness

            &&
            (
            (current_cell == GetComponent<s_NpcParams>().cellForward || current_cell == GetComponent<s_NpcParams>().cellForward - 1)
            &&
            current_cell >= -1
            )
            )
                {

                    _goenemy = ((member.Value as Hashtable)["go"] as GameObject);
                    break;
                }
            }




           
        }

        return _goenemy;
    }
    /// <summary>
    /// Same scan as the non-madness version but for madness NPCs. Here the neighbouring cell
    /// follows the facing: one lower when going backward, one higher when going forward.
    /// </summary>
    public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
    {
        GameObject _goenemy = null;

        Hashtable H = (Hashtable)Global._mobs[GetComponent<s_NpcParams>().row.ToString()];

        foreach (DictionaryEntry member in H)
        {

            int current_cell;
            bool current_isDead;
            bool current_isMadness;
            string current_name;

            if (((member.Value as Hashtable)["go"] as GameObject) != null)
            {
                current_cell = ((member.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;
                current_isDead = ((member.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;
                current_isMadness = ((member.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isMadness;
                current_name = ((member.Value as Hashtable)["go"] as GameObject).name;

                if (current_name != gameObject.name)
                {
                    // Direction decides which neighbour cell counts as in reach.
                    if (GetComponent<s_NpcParams>().isForwardGoing == false)
                    {
                        if (!current_isDead && current_isMadness &&
                                 (
                                 (current_cell == GetComponent<s_NpcParams>().cellForward || current_cell == GetComponent<s_NpcParams>().cellForward - 1)
                                 &&
                                 current_cell >= -1
                                 )
                           )
                        {

                            _goenemy = ((member.Value as Hashtable)["go"] as GameObject);
                            break;
                        }

                    }
                    else
                    {

                        if (!current_isDead && current_isMadness &&
(
(current_cell == GetComponent<s_NpcParams>().cellForward || current_cell == GetComponent<s_NpcParams>().cellForward + 1)
&&
current_cell >= -1
)
)
                        {

                            _goenemy = ((member.Value as Hashtable)["go"] as GameObject);
                            break;
                        }
                    }

                }
            }





        }

        return _goenemy;
    }

    /// <summary>
    /// Called when the handless NPC is past cell 8. If this row's emerald is still on the field, it
    /// is consumed and an explode message is sent; otherwise the NPC walks to a fixed point and may
    /// trigger the lost-battle message.
    /// </summary>
    private void makeStepForwardToEmeraldCastle()
    {
        // The emerald is marked gone before the message is sent, so a later tick in this row takes
        // the walking branch instead of exploding it again.
        if ((bool)((Hashtable)Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()])["onthefield"])
        {
            Global._letNotLooseBattleTime = Time.time;
            ((Hashtable)Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()])["onthefield"] = false;
            Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", GetComponent<s_NpcParams>().row);
        }
        else
        {
            // Set before the tween so the next tick can start another step.
            GetComponent<s_NpcParams>().isMoving = true;
            iTween.Stop(gameObject);

            // Fixed destination used for every row.
            Vector3 placePosition = new Vector3(-0.9429848f, 0, 15.65416f);

            float distance = Vector3.Distance(placePosition, gameObject.transform.position);

            gameObject.transform.LookAt(new Vector3(placePosition.x, gameObject.transform.position.y, placePosition.z));

            // Linear easing with time = distance / walkSpeed gives a constant speed. Example:
            // distance 12, walkSpeed 3 → 4 seconds. A walkSpeed of zero gives an infinite time
            // value.
            iTween.MoveTo(gameObject,
                new Hash { {
                    "x",  placePosition.x }, {
                    "y",  placePosition.y },
                    { "z",  placePosition.z }, {
                    "time", distance * 1f / (GetComponent<s_NpcParams>().walkSpeed * 1f) },
                { "delay", 0}, { "easetype", "linear" } });


            if (!GetComponent<s_NpcParams>().isDead)
                GetComponent<s_CreatureKingGnomeAnimationController>().setWalkAnimation();

            // The lost-battle message is sent only if no fade is already running and more than 4
            // seconds have passed since an emerald last exploded, which gives a grace period after
            // each explosion.
            if (!Global._isFadeDownCounterForLooseBattleGame && Time.time - Global._letNotLooseBattleTime > 4)
                Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
        }
    }

    /// <summary>
    /// Handless strike. It stops walking, plays the attack, waits until 0.2 seconds before the clip
    /// ends, then applies the blow only if the target still exists and the NPC was not frozen
    /// meanwhile.
    /// </summary>
    public virtual IEnumerator s_AI_npc_KingGnome_command_oneShotCurrentTarget()
    {
        if (_aiCurrentTarget != null && !isFreezed)
        {
            GetComponent<s_NpcParams>().isMoving = false;
            if (!isDroppingHand)
                GetComponent<s_CreatureKingGnomeAnimationController>().setIdleAttackAnimation();

            if (!isDroppingHand)
                GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(GetComponent<s_CreatureKingGnomeAnimationController>().setAttackAnimation());
            // Example: a 1.2-second "attack" clip gives a 1.0-second wait. The wait can be
            // negative for clips shorter than 0.2 seconds, in which case it ends on the next
            // frame.
            yield return new WaitForSeconds(GetComponent<s_CreatureKingGnomeAnimationController>().animationt["attack"].length - 0.2f);


            // Walking resumes even if the target vanished during the wait.
            if (!isFreezed)
                gameObject.GetComponent<s_NpcParams>().isMoving = true;

            if (_aiCurrentTarget != null && !isFreezed)
                attackRealTargetForOneShot();
        }


    }



    /// <summary>
    /// Sets the target's life_CUR to -100 rather than subtracting damage. An NPC target (no
    /// s_CardParams) is hit directly; a card that is paling passes the hit to its palingGO card;
    /// any other card is hit itself.
    /// </summary>
    private void attackRealTargetForOneShot()
    {
        if (_aiCurrentTarget != null)
            if (_aiCurrentTarget.GetComponent<s_CardParams>() == null)
                _aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR = -100;
            else
                if (_aiCurrentTarget.GetComponent<s_CardParams>().isPaling)
                _aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR = -100;
            else
                _aiCurrentTarget.GetComponent<s_CardParams>().life_CUR = -100;
    }
    /// <summary>
    /// Handless approach step: tween straight to the target's current position at walkSpeed. The
    /// tween is replaced on the next tick, so the NPC follows a moving target.
    /// </summary>
    private void makeStepToAttackingTarget()
    {
        GetComponent<s_NpcParams>().isMoving = true;
        iTween.Stop(gameObject);

        Vector3 enemyPosition = _aiCurrentTarget.transform.position;

        float distance = Vector3.Distance(enemyPosition, gameObject.transform.position);

        gameObject.transform.LookAt(new Vector3(enemyPosition.x, gameObject.transform.position.y, enemyPosition.z));

        // Duration is distance / walkSpeed, the same as the cell steps, so the speed matches
        // normal walking.
        iTween.MoveTo(gameObject,
            new Hash { {
                "x",  enemyPosition.x }, {
                "y",  enemyPosition.y },
                { "z",  enemyPosition.z }, {
                "time", distance * 1f / (GetComponent<s_NpcParams>().walkSpeed * 1f) },
            { "delay", 0}, { "easetype", "linear" } });

        if (!GetComponent<s_NpcParams>().isDead)
            GetComponent<s_CreatureKingGnomeAnimationController>().setWalkAnimation();
    }

    /// <summary>
    /// Moves the NPC to a random row. It waits a random pause, re-registers itself in Global._mobs
    /// under the new row, places itself at cell -5 and reverses direction so the patrol starts
    /// forward.
    /// </summary>
    private IEnumerator letsGoToTheNewRoad()
    {
        // The pause uses _pauseOutMin/_pauseOutMax. The entry is then removed under the old row
        // before row changes, otherwise the stale entry would stay in the old table.
        yield return new WaitForSeconds(UnityEngine.Random.Range(_pauseOutMin, _pauseOutMax));


        //del obj from mobs
        ((Hashtable)Global._mobs[GetComponent<s_NpcParams>().row.ToString()]).Remove(gameObject.name);

        // Float in [0,124] divided by 25 and floored gives a row from 0 to 4. Example: 99.9 / 25 =
        // 3.996 → row 3, and 124 / 25 = 4.96 → row 4.
        GetComponent<s_NpcParams>().row = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 124f) / 25f);


        //add in mobs this new row and npc
        int currentRow = GetComponent<s_NpcParams>().row;
        // The ContainsKey check keeps Add from throwing if an entry with this name already exists
        // in the new row.
        if (!((Hashtable)Global._mobs[currentRow.ToString()]).ContainsKey(gameObject.name))
            ((Hashtable)Global._mobs[currentRow.ToString()]).Add(gameObject.name, new Hashtable());
        (((Hashtable)Global._mobs[currentRow.ToString()])[gameObject.name] as Hashtable)["hash"] = new Hashtable
                                                                       {
                                                                           { "type", "kinggnome" },
                                                                           { "formation", 0 },
                                                                           { "isHuge", false },
                                                                           { "wpause", "20" }
                                                                       };
        (((Hashtable)Global._mobs[currentRow.ToString()])[gameObject.name] as Hashtable)["go"] =
            gameObject;

        // Teleports to cell -5 of the new row, the same cell the backward patrol stops at.
        gameObject.transform.position = Global.getVector3OfTileByRowCol(GetComponent<s_NpcParams>().row, -5, false, false);


        // After walking backward to leave, flipping makes the new row's patrol go forward.
        GetComponent<s_NpcParams>().isForwardGoing = !GetComponent<s_NpcParams>().isForwardGoing;
        // Set only at the end, so the relocation branch cannot restart during the pause.
        _canCheckIt = true;
    }

    /// <summary>
    /// Attack chain. It plays the attack clip, lights the FIREBUM emitter if it still exists, fires
    /// the napalm two-thirds of the way into the clip, then after 2 more seconds turns the emitter
    /// off and starts the summon.
    /// </summary>
    private IEnumerator goAttack()
    {
        gameObject.GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(GetComponent<s_CreatureKingGnomeAnimationController>().setAttackAnimation());

        // FIREBUM is destroyed by _offEmmitersOnTank after a hand-drop, so both uses are
        // null-checked.
        GameObject fireUp = Global.TraverseHierarchy(transform, "FIREBUM");
        if (fireUp != null)
            fireUp.GetComponent<ParticleEmitter>().particleEmitter.emit = true;
        // Example: a 1.5-second clip gives a 1.0-second delay before the napalm.
        yield return new WaitForSeconds(GetComponent<s_CreatureKingGnomeAnimationController>().animationt["attack"].length / 1.5f);

        // The row is passed in only for the effects; the damage loop reads the current row itself.
        StartCoroutine(_castNapalm(GetComponent<s_NpcParams>().row));

        yield return new WaitForSeconds(2f);

        if (fireUp != null)
            fireUp.GetComponent<ParticleEmitter>().particleEmitter.emit = false;

        // Started without waiting on it; _castMobs blocks the AI through
        // _isMushroomCastingRightNow.
        StartCoroutine(_castMobs());
    }

    /// <summary>
    /// Looks up "npcname:param" in Global._configNPCS with ":" as the key separator, and returns
    /// String.Empty when it is absent so callers can keep the prefab's own value.
    /// </summary>
    private string _getConfigNpcsParamHelper(string npcname, string param)
    {
        if (Global._containskeys(Global._configNPCS, npcname + ":" + param, ":"))
            return (string)Global._getValueByKeys(Global._configNPCS, npcname + ":" + param, ":");
        else
            return String.Empty;
    }
    /// <summary>
    /// Fire wall over cells 0 to 8 of a row. Effects spawn first, then after 0.2 seconds every live
    /// tower in those cells takes a separately rolled hit.
    /// </summary>
    private IEnumerator _castNapalm(int posr)
    {
        // Nine effects, one per cell from 0 to 8, each managing its own lifetime.
        for (int posc = 0; posc <= 8; posc++)
            StartCoroutine(gen_spellfirewall_effs_one(
                Global.getVector3OfTileByRowCol(posr, posc, false, false))
                );

        // A short delay so the damage lands after the effects appear.
        yield return new WaitForSeconds(0.2f);

        // Towers are looked up by "row_cell" keys; empty cells and dead cards are skipped.
        for (int posc = 0; posc <= 8; posc++)
        {
            string towerPlace = GetComponent<s_NpcParams>().row.ToString() + "_" + posc.ToString();
            if (Global._towers.ContainsKey(towerPlace))
            {
                GameObject someCard = (GameObject)(Global._towers[towerPlace] as Hashtable)["go"];
                if (someCard != null && !someCard.GetComponent<s_CardParams>().isDead)
                {
                    // Rolled between damage_MIN and damage_MAX and floored, then the drummer bonus
                    // is applied before the magic-barrier absorption, in that order.
                    int damage = Mathf.FloorToInt(UnityEngine.Random.Range(GetComponent<s_NpcParams>().damage_MIN, GetComponent<s_NpcParams>().damage_MAX));

                    damage = Global.addDamageBonusFromDrummer(damage);

                    damage = Global.absorbDamageForSpellMagicBarrier(damage);

                    // attackRealTarget reads _aiCurrentTarget, so the field is pointed at each
                    // card before the call.
                    _aiCurrentTarget = someCard;
                    attackRealTarget(damage);
                }
            }
        }
    }

    /// <summary>
    /// Subtracts damage from life_CUR with the same NPC / paling / card routing as the one-shot
    /// version. Nothing is clamped; death is detected by whoever owns the target.
    /// </summary>
    private void attackRealTarget(int damage)
    {
        if (_aiCurrentTarget != null)
            if (_aiCurrentTarget.GetComponent<s_CardParams>() == null)
                _aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR -= damage;
            else
                if (_aiCurrentTarget.GetComponent<s_CardParams>().isPaling)
                _aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR -= damage;
            else
                _aiCurrentTarget.GetComponent<s_CardParams>().life_CUR -= damage;
    }

    /// <summary>
    /// One fire-wall effect at ground level. Its emitters are switched off after 1.5 seconds and it
    /// is handed to Global.WaiterDestroyer with 5, so existing particles can fade out.
    /// </summary>
    private IEnumerator gen_spellfirewall_effs_one(Vector3 posv)
    {
        // posv is a copy of the struct, so setting y here does not change the caller's vector.
        posv.y = 0;
        GameObject someFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfirewall"), posv, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        if (someFX != null) Global.TurnOffEmittersHierarchy(someFX.transform);
        // Both null checks matter because the effect may have been destroyed during the wait.
        if (someFX != null) Global.WaiterDestroyer(someFX, 5);
    }

    /// <summary>
    /// Summon. It freezes in place for 2 seconds (the flag blocks AI ticks), aborts if the NPC died
    /// meanwhile, spawns up to five NPCs on neighbouring tiles, then after 0.5 seconds reverses
    /// direction so the patrol heads back.
    /// </summary>
    private IEnumerator _castMobs()
    {
        if (!GetComponent<s_NpcParams>().isDead)
        {
            _isMushroomCastingRightNow = true;
            GetComponent<s_NpcParams>().isMoving = false;
            iTween.Stop(gameObject);
            // Stopping both isMoving and the tween keeps the patrol branches from starting a step
            // during the wind-up.
            yield return new WaitForSeconds(2);

            _isMushroomCastingRightNow = false;
            // Death can happen during the wait; without this check a dead NPC would resume and
            // summon.
            if (GetComponent<s_NpcParams>().isDead)
                yield break;
            GetComponent<s_NpcParams>().isMoving = true;

            // Offsets are applied to row and cellForward. Example: row 0, cell 3: offsets 0 and 1
            // give row -1 and are rejected, so spawns happen at (0,4), (1,4) and (1,3).
            for (int i = 0; i < 5; i++)
            {
                Vector2 someV2 = (Vector2)_offset_mobs[i.ToString()];
                if (_isInBounds((int)(GetComponent<s_NpcParams>().row + someV2.x), (int)(GetComponent<s_NpcParams>().cellForward + someV2.y)))
                    _createMobs((int)(GetComponent<s_NpcParams>().row + someV2.x), (int)(GetComponent<s_NpcParams>().cellForward + someV2.y));
            }


            yield return new WaitForSeconds(0.5f);
            // Flipping ends the attack pass, so the next ticks take the backward patrol branch.
            GetComponent<s_NpcParams>().isForwardGoing = !GetComponent<s_NpcParams>().isForwardGoing;
        }
    }

    /// <summary>
    /// Only rows 0 to 4 and non-negative cells pass; there is no upper limit on the cell.
    /// </summary>
    private bool _isInBounds(int rr, int cc)
    {
        return (rr < 0 || cc < 0 || rr > 4) ? false : true;
    }

    /// <summary>
    /// Spawns one random NPC from _mobs_random at a tile. It applies config overrides and per-type
    /// settings, gives it a random unique-looking name, sets its cell state, starts its AI through
    /// the global bus and registers it in Global._mobs and the destroy group.
    /// </summary>
    private GameObject _createMobs(int currentRow, int currentCell)
    {
        s_AI_npc_KingGnome self_ = this;

        // Convert.ToChar(",") yields the comma separator; empty entries from doubled commas would
        // become prefab names too.
        string[] ss = _mobs_random.Split(new char[] { Convert.ToChar(",") });
        // Random.Range(0, n*25 - 1) / 25 floored always gives an index from 0 to n-1. Example:
        // with 7 names the range is 0 to 174, so the highest index is floor(6.96) = 6.
        string _nameObj = ss[Mathf.FloorToInt(UnityEngine.Random.Range(0f, ss.Length * 25f - 1f) / 25f)];

        Vector3 spawnPosVec = Global.getVector3OfTileByRowCol(currentRow, currentCell, false, false);
        // Prefabs are loaded by "npc_" plus the chosen name, so every name in the list needs a
        // matching asset.
        GameObject tempPrefab = (GameObject)Instantiate(Global.gass.Load("npc_" + _nameObj), spawnPosVec, Quaternion.identity);


        // Each stat is overwritten only when the config has a value. Int32.Parse throws on
        // non-integer text, and the float values use the invariant culture so "1.5" parses on any
        // locale. Life sets both max and current so the NPC spawns at full health.
        if (self_._getConfigNpcsParamHelper(_nameObj, "life") != String.Empty)
        {
            tempPrefab.GetComponent<s_NpcParams>().life_MAX = Int32.Parse(self_._getConfigNpcsParamHelper(_nameObj, "life"));
            tempPrefab.GetComponent<s_NpcParams>().life_CUR = tempPrefab.GetComponent<s_NpcParams>().life_MAX;
        }

        if (self_._getConfigNpcsParamHelper(_nameObj, "damagemin") != String.Empty)
            tempPrefab.GetComponent<s_NpcParams>().damage_MIN = Int32.Parse(self_._getConfigNpcsParamHelper(_nameObj, "damagemin"));

        if (self_._getConfigNpcsParamHelper(_nameObj, "damagemax") != String.Empty)
            tempPrefab.GetComponent<s_NpcParams>().damage_MAX = Int32.Parse(self_._getConfigNpcsParamHelper(_nameObj, "damagemax"));

        if (self_._getConfigNpcsParamHelper(_nameObj, "speedattack") != String.Empty)
            tempPrefab.GetComponent<s_NpcParams>().speedAttack = float.Parse(self_._getConfigNpcsParamHelper(_nameObj, "speedattack"), System.Globalization.CultureInfo.InvariantCulture);

        if (self_._getConfigNpcsParamHelper(_nameObj, "distanceattack") != String.Empty)
            tempPrefab.GetComponent<s_NpcParams>().distanceAttack = float.Parse(self_._getConfigNpcsParamHelper(_nameObj, "distanceattack"), System.Globalization.CultureInfo.InvariantCulture);

        if (self_._getConfigNpcsParamHelper(_nameObj, "walkspeed") != String.Empty)
            tempPrefab.GetComponent<s_NpcParams>().walkSpeed = float.Parse(self_._getConfigNpcsParamHelper(_nameObj, "walkspeed"), System.Globalization.CultureInfo.InvariantCulture);

        if (self_._getConfigNpcsParamHelper(_nameObj, "walkanimspeed") != String.Empty)
            tempPrefab.GetComponent<s_NpcParams>().walkAnimationSpeed = float.Parse(self_._getConfigNpcsParamHelper(_nameObj, "walkanimspeed"), System.Globalization.CultureInfo.InvariantCulture);

        if (self_._getConfigNpcsParamHelper(_nameObj, "xcenteroffset") != String.Empty)
            tempPrefab.GetComponent<s_NpcParams>().xcenteroffset = float.Parse(self_._getConfigNpcsParamHelper(_nameObj, "xcenteroffset"), System.Globalization.CultureInfo.InvariantCulture);



        // Type-specific components get their extra settings here; a nested kinggnome gets the
        // global summon list and pause bounds.
        if (_nameObj == "dreven")
        {
            if (self_._getConfigNpcsParamHelper("dreven", "mushroomrow_1") != String.Empty)
                tempPrefab.GetComponent<s_AI_npc_Dreven>()._mushroomCasted_firstRow = Int32.Parse(self_._getConfigNpcsParamHelper("dreven", "mushroomrow_1"));
            if (self_._getConfigNpcsParamHelper("dreven", "mushroomrow_2") != String.Empty)
                tempPrefab.GetComponent<s_AI_npc_Dreven>()._mushroomCasted_secondRow = Int32.Parse(self_._getConfigNpcsParamHelper("dreven", "mushroomrow_2"));
        }
        else
        if (_nameObj == "jackpumpkinhead")
        {
            tempPrefab.GetComponent<s_AI_npc_JackPumpkinhead>()._maxNumberAttack = Global._jackpumpkinhead_numberattack_config;
            tempPrefab.GetComponent<s_AI_npc_JackPumpkinhead>()._pauseOutMin = Global._jackpumpkinhead_pauseOutMin_config;
            tempPrefab.GetComponent<s_AI_npc_JackPumpkinhead>()._pauseOutMax = Global._jackpumpkinhead_pauseOutMax_config;
        }
        else
        if (_nameObj == "kinggnome")
        {
            tempPrefab.GetComponent<s_AI_npc_KingGnome>()._mobs_random = Global._kinggnome_mobsrandom_config;
            tempPrefab.GetComponent<s_AI_npc_KingGnome>()._pauseOutMin = Global._kinggnome_pauseOutMin_config;
            tempPrefab.GetComponent<s_AI_npc_KingGnome>()._pauseOutMax = Global._kinggnome_pauseOutMax_config;
        }





        // The name is "npc_" plus random digit groups. It is the key in Global._mobs, and the
        // ContainsKey check below stops a repeated name from throwing.
        tempPrefab.name = "npc_" + UnityEngine.Random.Range(1111, 9999).ToString() + "_" + UnityEngine.Random.Range(1411, 9599).ToString() + UnityEngine.Random.Range(1171, 9991).ToString();

        // Each known type has its own animation controller; any other name, such as "mushroom" or
        // "woodsoldier" in the default list, uses s_CreatureAnimationController.
        if (_nameObj == "froggnome")
            tempPrefab.GetComponent<s_CreatureFrogAnimationController>().setStart();
        else
            if (_nameObj == "dwarf")
            tempPrefab.GetComponent<s_CreatureDwarfAnimationController>().setStart();
        else
            if (_nameObj == "dreven")
            tempPrefab.GetComponent<s_CreatureDrevenAnimationController>().setStart();
        else
            if (_nameObj == "jackpumpkinhead")
            tempPrefab.GetComponent<s_CreatureJackPumpkinheadAnimationController>().setStart();
        else
            if (_nameObj == "kinggnome")
            tempPrefab.GetComponent<s_CreatureKingGnomeAnimationController>().setStart();
        else
            tempPrefab.GetComponent<s_CreatureAnimationController>().setStart();


        // Turns the spawned NPC 270 degrees about the y axis.
        tempPrefab.transform.Rotate(0, 270, 0);


        tempPrefab.GetComponent<s_NpcParams>().cellForward = currentCell;
        // The backward cell starts one below the forward cell, the same relation
        // calculateCurrentCells keeps as the NPC moves.
        tempPrefab.GetComponent<s_NpcParams>().cellBackward = currentCell - 1;
        tempPrefab.GetComponent<s_NpcParams>().row = currentRow;
        tempPrefab.GetComponent<s_NpcParams>().isMoving = true;

        // The etalon values keep the base speeds so tower slows can restore them later.
        tempPrefab.GetComponent<s_NpcParams>().etalonWalkAnimationSpeed = tempPrefab.GetComponent<s_NpcParams>().walkAnimationSpeed;
        tempPrefab.GetComponent<s_NpcParams>().etalonWalkSpeed = tempPrefab.GetComponent<s_NpcParams>().walkSpeed;

        // Slowed speed = speed minus the given percent. Example: walkSpeed 4 with a 25 percent
        // slow → 4 - 4*25/100 = 3.
        tempPrefab.GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed = tempPrefab.GetComponent<s_NpcParams>().walkAnimationSpeed - tempPrefab.GetComponent<s_NpcParams>().walkAnimationSpeed * Global._icetower_percentslowage / 100;
        tempPrefab.GetComponent<s_NpcParams>().someFreezeWalkSpeed = tempPrefab.GetComponent<s_NpcParams>().walkSpeed - tempPrefab.GetComponent<s_NpcParams>().walkSpeed * Global._icetower_percentslowage / 100;


        if (_nameObj == "froggnome")
            tempPrefab.GetComponent<s_CreatureFrogAnimationController>().setIdleAnimation();
        else
            if (_nameObj == "dwarf")
            tempPrefab.GetComponent<s_CreatureDwarfAnimationController>().setIdleAnimation();
        else
            if (_nameObj == "dreven")
            tempPrefab.GetComponent<s_CreatureDrevenAnimationController>().setIdleAnimation();
        else
            if (_nameObj == "jackpumpkinhead")
            tempPrefab.GetComponent<s_CreatureJackPumpkinheadAnimationController>().setIdleAnimation();
        else
            if (_nameObj == "kinggnome")
            tempPrefab.GetComponent<s_CreatureKingGnomeAnimationController>().setIdleAnimation();
        else
            tempPrefab.GetComponent<s_CreatureAnimationController>().setIdleAnimation();


        // The spawned NPC's AI is started through the global bus rather than directly.
        Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy", tempPrefab);

        // Registration happens after the name is set, because the name is the table key used by
        // target searches and death cleanup.
        if (!((Hashtable)Global._mobs[currentRow.ToString()]).ContainsKey(tempPrefab.name))
            ((Hashtable)Global._mobs[currentRow.ToString()]).Add(tempPrefab.name, new Hashtable());
        (((Hashtable)Global._mobs[currentRow.ToString()])[tempPrefab.name] as Hashtable)["hash"] = new Hashtable
                                                                           {
                                                                               { "type", _nameObj },
                                                                               { "formation", 0 },
                                                                               { "isHuge", false },
                                                                               { "wpause", "20" }
                                                                           };
        (((Hashtable)Global._mobs[currentRow.ToString()])[tempPrefab.name] as Hashtable)["go"] =
            tempPrefab;


        // Adds the NPC to the "newbattlenpcs" destroy group.
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattlenpcs", tempPrefab }));

        // Each spawned drummer pushes one entry to Global._drummersLive.
        if (_nameObj == "wooddrummer")
            Global._drummersLive.Push(true);

        return null;
    }

    /// <summary>
    /// Tween one tile forward at walkSpeed. When isScared the target is the current cell, so the
    /// NPC moves only within its tile.
    /// </summary>
    private void makeStepForward()
    {
        GetComponent<s_NpcParams>().isMoving = true;
        iTween.Stop(gameObject);


        int xpos = GetComponent<s_NpcParams>().row;
        int ypos = GetComponent<s_NpcParams>().cellForward;

        // Forward means cellForward + 1. Example: row 2, cell 0 → tile (2, 1).
        Vector3 placePosition = Global.getVector3OfTileByRowCol(xpos, ypos + (GetComponent<s_NpcParams>().isScared ? 0 : 1), false, false);


        float distance = Vector3.Distance(placePosition, gameObject.transform.position);

        gameObject.transform.LookAt(new Vector3(placePosition.x, gameObject.transform.position.y, placePosition.z));

        // Linear tween with time = distance / walkSpeed. Each tick stops and restarts it, and the
        // distance shrinks as the NPC nears the tile.
        iTween.MoveTo(gameObject,
            new Hash { {
                "x",  placePosition.x }, {
                "y",  placePosition.y },
                { "z",  placePosition.z }, {
                "time", distance * 1f / (GetComponent<s_NpcParams>().walkSpeed * 1f) },
            { "delay", 0}, { "easetype", "linear" } });


        if (!GetComponent<s_NpcParams>().isDead)
            GetComponent<s_CreatureKingGnomeAnimationController>().setWalkAnimation();
    }



    /// <summary>
    /// Mirror of makeStepForward: the target is cellForward - 1, or the same cell when scared.
    /// </summary>
    private void makeStepBackward()
    {
        GetComponent<s_NpcParams>().isMoving = true;
        iTween.Stop(gameObject);

        int xpos = GetComponent<s_NpcParams>().row;
        int ypos = GetComponent<s_NpcParams>().cellForward;

        // Example: row 2, cell -4 → tile (2, -5), the last patrol cell.
        Vector3 placePosition = Global.getVector3OfTileByRowCol(xpos, ypos - (GetComponent<s_NpcParams>().isScared ? 0 : 1), false, false);


        float distance = Vector3.Distance(placePosition, gameObject.transform.position);



        gameObject.transform.LookAt(new Vector3(placePosition.x, gameObject.transform.position.y, placePosition.z));

        iTween.MoveTo(gameObject,
            new Hash { {
                "x",  placePosition.x }, {
                "y",  placePosition.y },
                { "z",  placePosition.z }, {
                "time", distance * 1f / (GetComponent<s_NpcParams>().walkSpeed * 1f) },
            { "delay", 0}, { "easetype", "linear" } });

        if (!GetComponent<s_NpcParams>().isDead)
            GetComponent<s_CreatureKingGnomeAnimationController>().setWalkAnimation();



    }

    /// <summary>
    /// Works out the cell under the NPC's centre and keeps cellForward/cellBackward current. When
    /// it enters a new cell holding an emerald bottle in its row, it picks it up, turns back and
    /// destroys the bottle.
    /// </summary>
    private void calculateCurrentCells()
    {
        // The sample point is shifted by xcenteroffset against the facing: subtracted when going
        // forward, added when going backward.
        int currentCell = Global.getCellByVector3(
            new Vector3(gameObject.transform.position.x - GetComponent<s_NpcParams>().xcenteroffset * (GetComponent<s_NpcParams>().isForwardGoing ? 1 : -1), gameObject.transform.position.y, gameObject.transform.position.z), false);

        //forward check
        if (currentCell != GetComponent<s_NpcParams>().cellForward)
        {
            // On a cell change the previous cell becomes cellBackward.
            GetComponent<s_NpcParams>().cellBackward = GetComponent<s_NpcParams>().cellForward;

            //step forward check
            foreach (DictionaryEntry someEnto in Global._battleEmeraldBotles)
            {
                // Bottles are matched by the row and cell on the s_EmeraldParams of their "mesh"
                // child; null entries are skipped.
                if ((someEnto.Value as GameObject) != null)
                    if (((GameObject)someEnto.Value).transform.Find("mesh").GetComponent<s_EmeraldParams>().cell ==
                        currentCell &&
                        ((GameObject)someEnto.Value).transform.Find("mesh").GetComponent<s_EmeraldParams>().row ==
                        GetComponent<s_NpcParams>().row)
                    {
                        GetComponent<s_NpcParams>().cellForward = currentCell;
                        GetComponent<s_NpcParams>().isForwardGoing = false;

                        // The carried emerald is shown as a child model 6 units above the NPC;
                        // getToDeath drops it again.
                        GetComponent<s_NpcParams>().isEmerald = true;
                        _someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
                        _someEmerald.transform.parent = gameObject.transform;
                        _someEmerald.transform.localPosition = new Vector3(0,
                                                                           6,
                                                                           0);


                        GetComponent<s_NpcParams>().cellForward = currentCell;

                        // Destroy is deferred and the method returns at once, so the dictionary
                        // loop never continues past the picked bottle.
                        Destroy((UnityEngine.Object)someEnto.Value);
                        return;
                    }
            }
        }

        // With no pickup, cellForward simply follows the position; it also runs when the cell did
        // not change.
        GetComponent<s_NpcParams>().cellForward = currentCell;
    }


    /// <summary>
    /// Per-frame driver. It stops on death, idles while the tutorial stop flag is set, checks
    /// health every 0.2 seconds, and in automatic mode runs AI ticks and the attack cooldown.
    /// </summary>
    public virtual void Update()
    {
        var self_ = this;
        // getToDeath sets isDead at once, so after the first low-health check the coroutine is
        // never started again.
        if (GetComponent<s_NpcParams>().isDead)
            return;

        // The tutorial stop uses the generic s_CreatureAnimationController for the idle pose.
        if (Global._isTutorial_woodsoldier_stop)
        {
            iTween.Stop(gameObject);
            GetComponent<s_CreatureAnimationController>().setIdleAnimation();
        }
        else
        {
            // Throttled health check. Example: with deathCheckTime at 10.0, checks happen at times
            // after 10.2, 10.4 and so on.
            if (Time.time - deathCheckTime > 0.2f)
            {
                if (GetComponent<s_NpcParams>().life_CUR <= 0)
                    StartCoroutine(self_.getToDeath());

                deathCheckTime = Time.time;
            }

            // The AI pauses during a hand-drop or a summon wind-up even in automatic mode.
            if (
                    isAutomaticMode
                &&
                !isDroppingHand
                &&
                !_isMushroomCastingRightNow
                )
            {
                if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal)
                {
                    self_.aiStateMashine();
                    lastAutomaticMashineTime = Time.time;
                }

                // The cooldown only counts down in automatic mode. Example: speedAttack 1.5 and a
                // 2.0-second attack clip → ready 3.5 seconds after the last attack.
                if (!creatureCanAttack)
                    if (Time.time - creatureCanAttackTime >
                        GetComponent<s_NpcParams>().speedAttack
                        +
                        GetComponent<s_CreatureKingGnomeAnimationController>().animationt["attack"].length)
                    {
                        creatureCanAttack = true;
                        creatureCanAttackTime = Time.time;
                    }
            }

        }
    }



    /// <summary>
    /// Hit reaction. It is ignored while frozen, already reacting or dropping the hand; otherwise
    /// it pauses the AI, plays the full or short hit clip, then resumes the AI and clears
    /// isUnderStrike after another delay.
    /// </summary>
    public virtual IEnumerator s_AI_npc_KingGnome_command_gethitstrike(bool isCrit)
    {
        // These guards keep a hit from cutting into another timed sequence on the same flags.
        if (!isFreezed)
            if (!isUnderStrike)
                if (!isDroppingHand)
                {
                    isUnderStrike = true;
                    GetComponent<s_NpcParams>().isMoving = false;
                    s_AI_npc_KingGnome_command_StopBeAutomaticBoy();

                    iTween.Stop(gameObject);


                    if (isCrit)
                    {
                        GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(GetComponent<s_CreatureKingGnomeAnimationController>().setHitAnimation());
                        float realanimlengthFULL = GetComponent<s_CreatureKingGnomeAnimationController>().animationt["hit"].length;
                        // Under a tower slow the animation plays slower, so the wait is stretched
                        // by the same percentage.
                        if (someFreezeStack.length > 0)
                            realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                        // Resumes 0.6 seconds (stretched when slowed) before the crit clip ends,
                        // so the AI restarts while the clip finishes.
                        yield return new WaitForSeconds(realanimlengthFULL - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
                    }
                    else
                    {
                        GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(GetComponent<s_CreatureKingGnomeAnimationController>().setHitShortAnimation());
                        float realanimlengthSHORT = GetComponent<s_CreatureKingGnomeAnimationController>().animationt["hitshort"].length;
                        if (someFreezeStack.length > 0)
                            realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                        yield return new WaitForSeconds(realanimlengthSHORT);
                    }


                    // Restarting automatic mode also re-rolls the interval and resets the tick
                    // timer.
                    s_AI_npc_KingGnome_command_BeginBeAutomaticBoy();
                    if (!isFreezed)
                        GetComponent<s_NpcParams>().isMoving = true;

                    // isUnderStrike stays set for a further 0.7 seconds (stretched when slowed),
                    // so a new hit cannot start a reaction during that time.
                    yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
                    if (!isFreezed)
                        GetComponent<s_NpcParams>().isMoving = true;

                    isUnderStrike = false;
                }
    }

    /// <summary>
    /// Permanent switch to handless behaviour. It stops the AI, plays the "tankdeath"-length
    /// destroy animation, then resumes. It also removes the fire effects and faces the NPC forward
    /// for the hunting branch.
    /// </summary>
    public virtual IEnumerator s_AI_npc_KingGnome_command_dropoffhand()
    {
        if (!isFreezed)
        {
            GetComponent<s_NpcParams>().isMoving = false;
            isDroppingHand = true;

            s_AI_npc_KingGnome_command_StopBeAutomaticBoy();

            // Cleared before the wait, so even during the animation the patrol and attack branches
            // can no longer be chosen once ticks resume.
            hasHand = false;

            iTween.Stop(gameObject);

            GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(
                GetComponent<s_CreatureKingGnomeAnimationController>().setDestroyAnimation(someFreezeStack.length)
                );

            // The wait is based on the "tankdeath" clip length, stretched under a tower slow in
            // the same way as the hit reaction.
            float realanimlength = GetComponent<s_CreatureKingGnomeAnimationController>().animationt["tankdeath"].length;
            if (someFreezeStack.length > 0)
                realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);

            yield return new WaitForSeconds(realanimlength - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));




            s_AI_npc_KingGnome_command_BeginBeAutomaticBoy();
            if (!isFreezed)
                GetComponent<s_NpcParams>().isMoving = true;

            yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!isFreezed)
                GetComponent<s_NpcParams>().isMoving = true;


            isDroppingHand = false;

            // The flame children are removed only after the animation.
            _offEmmitersOnTank();

            // The handless branch walks forward, so the direction is forced regardless of where
            // the patrol was heading.
            GetComponent<s_NpcParams>().isForwardGoing = true;
        }
    }



    /// <summary>
    /// Destroys the FIREBUM, FX_FlamethrowerFlare and smoke children if they are found; each lookup
    /// is independent.
    /// </summary>
    private void _offEmmitersOnTank()
    {
        GameObject ffa = Global.TraverseHierarchy(transform, "FIREBUM");
        if (ffa != null)
            DestroyImmediate(ffa);

        GameObject ffb = Global.TraverseHierarchy(transform, "FX_FlamethrowerFlare");
        if (ffb != null)
            DestroyImmediate(ffb);

        GameObject ffc = Global.TraverseHierarchy(transform, "smoke");
        if (ffc != null)
            DestroyImmediate(ffc);
    }

    /// <summary>
    /// Death sequence. It marks the NPC dead, drops a carried emerald as a new pickup when that
    /// row's _emeraldsSteps entry is false, plays the death clip, then removes the NPC from
    /// Global._mobs and hands it to the delayed destroyer.
    /// </summary>
    private IEnumerator getToDeath()
    {
        // Set first so Update, target searches and other coroutines treat the NPC as dead from
        // this frame on.
        GetComponent<s_NpcParams>().isDead = true;
        GetComponent<s_NpcParams>().isMoving = false;

        if (_someEmerald != null)
            DestroyImmediate(_someEmerald);

        // The dropped emerald is registered in Global._battleEmeraldBotles, the dictionary
        // calculateCurrentCells scans, so another NPC walking through that cell can pick it up.
        if (GetComponent<s_NpcParams>().isEmerald)
            if (!(bool)Global._emeraldsSteps[GetComponent<s_NpcParams>().row.ToString()])
            {
                // Position derived from cell and row with a step of 4. Example: cell 2, row 1 →
                // (41-8, 0.4, 23-4) = (33, 0.4, 19).
                GameObject someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emeraldback"), new Vector3(41 - GetComponent<s_NpcParams>().cellForward * 4, 0.4F, 23 - GetComponent<s_NpcParams>().row * 4), Quaternion.identity);
                someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>().row = GetComponent<s_NpcParams>().row;
                someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>().cell = GetComponent<s_NpcParams>().cellForward;

                someEmerald.name = "emerald_" + UnityEngine.Random.Range(1111, 9999).ToString() + "_" + UnityEngine.Random.Range(1111, 9999).ToString();
                // The emerald's name is the key in both the hover-toon and bottle dictionaries;
                // Add throws if the random name is already present.
                Global._battleEmeraldBotleHoverToons.Add(
                    someEmerald.name,
                              someEmerald.transform.Find("mesh").gameObject.GetComponent<s_EmeraldHoverToon>()
                    );


                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattleemerald", someEmerald }));

                Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);


                Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
            }



        if (gameObject != null)
        {
            // Clears the freeze and resets animation speed to 1 so the death clip plays at normal
            // speed even if the NPC was frozen or slowed.
            isFreezed = false;
            GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(1f);
        }
        iTween.Stop(gameObject);
        GetComponent<s_CreatureKingGnomeAnimationController>().setDeathAnimation();


        // The entry stays in Global._mobs until the death clip plus 1 second has passed.
        yield return new WaitForSeconds(GetComponent<s_CreatureKingGnomeAnimationController>().animationt["death"].length + 1);


        GameObject somebspGO = Global.TraverseHierarchy(transform, "bspdummy");
        if (somebspGO != null)
            DestroyImmediate(somebspGO);


        ((Hashtable)Global._mobs[GetComponent<s_NpcParams>().row.ToString()]).Remove(gameObject.name);



        // A further 3-second wait before the object is handed to
        // Global.AnimationDeathWaiterDestroyer with 5.
        yield return new WaitForSeconds(3);

        Global.AnimationDeathWaiterDestroyer(gameObject, 5);


        // The debug tiles are not children of the NPC, so they are removed here.
        if (test_tile1 != null) DestroyImmediate(test_tile1);
        if (test_tile2 != null) DestroyImmediate(test_tile2);
    }

    /// <summary>
    /// Full freeze from the freezing spell. It stops animation, movement and the AI for the spell's
    /// "duration", then restores them unless the NPC is asleep. A second freeze while frozen is
    /// ignored.
    /// </summary>
    public virtual IEnumerator s_AI_npc_KingGnome_SPELL_spellfreezing(Hashtable spellhash)
    {
        if (gameObject != null && !GetComponent<s_NpcParams>().isDead)
        {
            // Only the first freeze runs; its timer alone decides when the freeze ends.
            if (!isFreezed)
            {
                isFreezed = true;
                GetComponent<s_NpcParams>().isFrozen = true;

                GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), gameObject.transform.position, Quaternion.identity);
                someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
                someFreezeFX.transform.localPosition = Vector3.zero;
                someFreezeFX.transform.localEulerAngles = Vector3.zero;
                someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);

                // The walk animation speed is saved before the controller is set to 0, so the
                // original value can be restored after the freeze.
                float otherWalkAnimationSpeed = GetComponent<s_NpcParams>().walkAnimationSpeed;
                GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(0);
                GetComponent<s_NpcParams>().isMoving = false;
                s_AI_npc_KingGnome_command_StopBeAutomaticBoy();
                iTween.Stop(gameObject);

                // "duration" must be a string holding a number in invariant format; any other
                // value makes the cast or parse throw.
                yield return new WaitForSeconds(float.Parse((string)spellhash["duration"], System.Globalization.CultureInfo.InvariantCulture));

                // A sleeping NPC stays stopped; the sleep effect is left to restore it.
                if (!GetComponent<s_NpcParams>().isSlept)
                    GetComponent<s_NpcParams>().isMoving = true;

                if (gameObject != null)
                {
                    // isFrozen is always cleared, but isFreezed and the AI loop are restored only
                    // when the NPC is not asleep.
                    if (!GetComponent<s_NpcParams>().isSlept)
                        isFreezed = false;
                    GetComponent<s_NpcParams>().isFrozen = false;
                    // Restores the speed saved before the freeze, not the baseline.
                    GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(otherWalkAnimationSpeed);
                    if (!GetComponent<s_NpcParams>().isSlept)
                        s_AI_npc_KingGnome_command_BeginBeAutomaticBoy();
                }

                if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
                if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
            }
        }
    }
    /// <summary>
    /// Tower slow. Each call adds to someFreezeStack and lowers walk and animation speed for its
    /// duration; speeds return to baseline only when the last overlapping slow ends. Example: slows
    /// of 3 seconds at t=0 and t=1 end at t=3 (one left, no restore) and t=4 (restore).
    /// </summary>
    public virtual IEnumerator s_AI_npc_KingGnome_TOWER_somefreeze(float duration)
    {
        if (gameObject != null && !GetComponent<s_NpcParams>().isDead)
        {
            // A fully frozen NPC ignores slows, so the stack is never pushed in that case.
            if (!isFreezed)
            {
                someFreezeStack.Push(true);

                GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position, Quaternion.identity);
                someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
                someFreezeFX.transform.localPosition = Vector3.zero;
                someFreezeFX.transform.localEulerAngles = Vector3.zero;
                someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);


                // Slowed values precomputed at spawn are used; repeated slows do not compound.
                GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed);
                GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().someFreezeWalkSpeed;

                yield return new WaitForSeconds(duration);

                // Every push is matched by exactly one pop after its own duration.
                someFreezeStack.Pop();

                // Only the slow that empties the stack restores the baseline speeds.
                if (gameObject != null && someFreezeStack.length <= 0)
                {
                    // While a full freeze is active the animation speed is left at its frozen
                    // value; the walk speed is still restored.
                    if (!isFreezed)
                        GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(GetComponent<s_NpcParams>().etalonWalkAnimationSpeed);
                    GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().etalonWalkSpeed;
                }

                if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
                if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
            }
        }
    }
}
