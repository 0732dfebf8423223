using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class s_AI_npc_FrogGnome : MonoBehaviour
{
    /// <summary>
    /// Attack cooldown gate, re-enabled by Update.
    /// </summary>
    public bool creatureCanAttack;
    private float creatureCanAttackTime;
    public float automaticMashineIntervalMin;
    public float automaticMashineIntervalMax;
    private bool isAutomaticMode;
    private float lastAutomaticMashineTime;
    private float automaticMashineIntervalReal;
    private GameObject _aiCurrentTarget;
    private float deathCheckTime;
    private float lastIdleMusikTime;
    public bool hasHand;
    public bool isDroppingHand;
    /// <summary>
    /// Set by both the freeze spell and sleep, and cleared only when neither is still active.
    /// </summary>
    public bool isFreezed;
    public bool isUnderStrike;
    /// <summary>
    /// One entry per active tower slow. A non-empty stack means a slow is in effect.
    /// </summary>
    public UnityScript.Lang.Array someFreezeStack;
    public GameObject _someEmerald;
    /// <summary>
    /// Set when a jump lands. The Flag field below is set when it starts, so the two differ only
    /// mid-jump.
    /// </summary>
    public bool isFirstTowerHasBeenJumped;
    public bool isFirstTowerHasBeenJumpedFlag;
    /// <summary>
    /// Makes the permanent /1.5 slowdown apply only once.
    /// </summary>
    private bool _isSpeedWasSlowed;
    private GameObject test_tile1;
    private GameObject test_tile2;

    public s_AI_npc_FrogGnome() {
        this.creatureCanAttack = true;
        // Min equals max, so the interval is a fixed 0.2 s unless these fields are changed.
        this.automaticMashineIntervalMin = 0.2f;
        this.automaticMashineIntervalMax = 0.2f;
        this.hasHand = true;
        this.someFreezeStack = new UnityScript.Lang.Array();
    }

    public virtual void Start() {
        this.creatureCanAttackTime = Time.time;
        this.lastAutomaticMashineTime = Time.time;
    }

    public virtual void s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy() {
        this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
        this.isAutomaticMode = true;
        // Resetting the timer puts the first tick one interval from now.
        this.lastAutomaticMashineTime = Time.time;
    }

    public virtual void s_AI_npc_FrogGnome_command_StopBeAutomaticBoy() {
        this.isAutomaticMode = false;
        this.lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// One AI decision. Branch order matters: a target takes priority, then madness retreat,
    /// forward march up to cell 8, emerald pickup past cell 8, march to the castle, plain retreat,
    /// and leaving the field at cell -4.
    /// </summary>
    private void aiStateMashine() {
        s_AI_npc_FrogGnome hh = this;
        // Cells are refreshed first because every branch below reads cellForward.
        hh.calculateCurrentCells();
        // Debug markers are redrawn each tick under cellForward and cellBackward. The old ones are
        // destroyed first, so at most two exist.
        if (test_tile1 != null)
            UnityEngine.Object.DestroyImmediate(test_tile1);
        if (test_tile2 != null)
            UnityEngine.Object.DestroyImmediate(test_tile2);
        test_tile1 = Global.testDrawTileUnderNpc(this.GetComponent<s_NpcParams>().row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward);
        test_tile2 = Global.testDrawTileUnderNpc(this.GetComponent<s_NpcParams>().row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward);
        _aiCurrentTarget = this.getOnDistanceEnemyForDamaging();
        if (_aiCurrentTarget != null) {
            // Distance is measured from the shifted body point. Farther than distanceAttack means
            // walking on toward the target.
            if (Vector3.Distance(_aiCurrentTarget.transform.position,
                    new Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset,
                        this.gameObject.transform.position.y,
                        this.gameObject.transform.position.z))
                > ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack
                && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing
                || Vector3.Distance(_aiCurrentTarget.transform.position,
                    new Vector3(this.gameObject.transform.position.x + ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset,
                        this.gameObject.transform.position.y,
                        this.gameObject.transform.position.z))
                > ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack
                && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
                if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
                    hh.makeStepToAttackingTarget();
                }
            }
            else if (!this.isFirstTowerHasBeenJumped && _aiCurrentTarget.GetComponent(typeof(s_CardParams)) != null && ((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).label != "superwall") {
                // The flag is set on the first tick that reaches a tower, so later ticks do not
                // start a second jump. isFirstTowerHasBeenJumped turns true only when the jump
                // coroutine finishes.
                if (!this.isFirstTowerHasBeenJumpedFlag) {
                    this.isFirstTowerHasBeenJumpedFlag = true;
                    StartCoroutine(s_AI_npc_FrogGnome_command_makeJumpOverCurrentTarget());
                }
            }
            else if (creatureCanAttack
                     && !isDroppingHand
                     && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
                iTween.Stop(this.gameObject);
                creatureCanAttack = false;
                creatureCanAttackTime = Time.time;
                StartCoroutine(s_AI_npc_FrogGnome_command_makeDamageForCurrentTarget());
            }
            else {
                // In range but unable to attack, so the mob stands still.
                iTween.Stop(this.gameObject);
            }
        }
        else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > -4
                 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness
                 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
                hh.makeStepBackward();
            }
        }
        else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= 8
                 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
                hh.makeStepForward();
            }
        }
        else if (Global._battleEmeralds.ContainsKey(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString())
                 && RuntimeServices.ToBool(((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["exists"])
                 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > 8) {
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
                hh.makeEmeraldOnTopOfMob();
            }
        }
        else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
                hh.makeStepForwardToEmeraldCastle();
            }
        }
        else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > -4
                 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
                hh.makeStepBackward();
            }
        }            
        else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= -4
                 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            // At cell -4 or below going backward, the mob leaves the field and its carried emerald
            // no longer counts as on the field.
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald)
                ((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = false;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            iTween.Stop(this.gameObject);
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
            // Unity defers Destroy to the end of the frame, so the GetComponent on the next line
            // still finds s_NpcParams.
            Destroy(this.gameObject);
            ((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
        }
        // A carrier walking back past cell -1 marks the row's emerald as off the field, even
        // before it reaches cell -4.
        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= -1
            && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing
            && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald)
            ((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = false;
        // The interval is re-rolled every tick.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
    }

    /// <summary>
    /// Takes the row's emerald: clears exists, destroys its object, turns the mob back and carries
    /// a copy 6 units above it.
    /// </summary>
    private void makeEmeraldOnTopOfMob() {
        s_AI_npc_FrogGnome c = this;
        ((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["exists"] = false;
        UnityEngine.Object.Destroy((UnityEngine.Object)((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["go"]);
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;
        _someEmerald = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
        _someEmerald.transform.parent = this.gameObject.transform;
        _someEmerald.transform.localPosition = new Vector3(0, 6, 0);
        // The /1.5 slowdown is shared with dropoffhand, the jump and madness through
        // _isSpeedWasSlowed, so it applies at most once. etalonWalkSpeed is overwritten so that
        // later freeze endings restore the slowed speed. Example: etalon 3 becomes 2, and with a
        // 30 percent ice slow the freeze speed is 2 - 0.6 = 1.4.
        if (!_isSpeedWasSlowed) {
            _isSpeedWasSlowed = true;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed / 1.5f;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100;
            if (someFreezeStack.length > 0)
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
        }
        c.makeStepBackward();
    }

    private void makeStepToAttackingTarget() {
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(this.gameObject);
        Vector3 endpoint = _aiCurrentTarget.transform.position;
        float distance = Vector3.Distance(endpoint, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(endpoint.x, this.gameObject.transform.position.y, endpoint.z));
        iTween.MoveTo(this.gameObject,
            new Hash {
                 { "x", endpoint.x },
                 { "y", endpoint.y },
                 { "z", endpoint.z },
                 { "time", distance * 1 / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1) },
                 { "delay", 0 },
                 { "easetype", "linear" }
            });
        // The run clip is used before the first jump and the walk clip after it.
        if (this.isFirstTowerHasBeenJumped)
        {
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
                ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setWalkAnimation();		
        }
        else
        {
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
                ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setRunAnimation();
        }
    }

    private void makeStepForwardToEmeraldCastle() {
        // If the row's emerald is still on the field, reaching the castle spends it. The lose
        // timer restarts and the explosion message is sent, and the mob does not move this tick.
        if (RuntimeServices.ToBool(((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"])) {
            Global._letNotLooseBattleTime = Time.time;
            ((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = false;
            Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row);
        }
        else {
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            iTween.Stop(this.gameObject);
            // A fixed world-space end point, the same for every row.
            Vector3 endpoint = new Vector3(-0.9429848f, 0, 15.65416f);
            float distance = Vector3.Distance(endpoint, gameObject.transform.position);
            gameObject.transform.LookAt(new Vector3(endpoint.x, this.gameObject.transform.position.y, endpoint.z));
            iTween.MoveTo(this.gameObject,
                new Hash {
                     { "x", endpoint.x },
                     { "y", endpoint.y },
                     { "z", endpoint.z },
                     { "time", distance * 1 / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1) },
                     { "delay", 0 },
                     { "easetype", "linear" }
                });
            if (this.isFirstTowerHasBeenJumped)
            {
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
                    ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setWalkAnimation();		
            }
            else
            {
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
                    ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setRunAnimation();
            }
            // The lose message goes out only when more than 4 s have passed since an emerald was
            // last spent, and not while the fade-down flag is set.
            if (!Global._isFadeDownCounterForLooseBattleGame) {
                if (Time.time - Global._letNotLooseBattleTime > 4)
                {
                    Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
                }
            }
        }
    }

    private void makeStepForward() {
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(this.gameObject);
        int some_row = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
        int some_end_col = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
        int ixtended = 0;
        // A scared mob targets its current cell instead of the next one.
        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared)
            ixtended = 0;
        else
            ixtended = 1;
        Vector3 endpoint = Global.getVector3OfTileByRowCol(some_row, some_end_col + ixtended, false, false);
        float distance = Vector3.Distance(endpoint, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(endpoint.x, this.gameObject.transform.position.y, endpoint.z));
        iTween.MoveTo(this.gameObject,
            new Hash {
                 { "x", endpoint.x },
                 { "y", endpoint.y },
                 { "z", endpoint.z },
                 { "time", distance * 1 / ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1 },
                 { "delay", 0 },
                 { "easetype", "linear" }
            });
        if (this.isFirstTowerHasBeenJumped)
        {
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
                ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setWalkAnimation();		
        }
        else
        {
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
                ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setRunAnimation();
        }
    }

    private void makeStepBackward() {
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(this.gameObject);
        int some_row = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
        int some_end_col = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
        int ixtended = 0;
        // A scared mob targets its current cell instead of the previous one.
        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared)
            ixtended = 0;
        else
            ixtended = 1;
        Vector3 endpoint = Global.getVector3OfTileByRowCol(some_row, some_end_col - ixtended, false, false);
        float distance = Vector3.Distance(endpoint, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(endpoint.x, this.gameObject.transform.position.y, endpoint.z));
        iTween.MoveTo(this.gameObject,
            new Hash {
                { "x", endpoint.x },
                { "y", endpoint.y },
                { "z", endpoint.z },
                { "time", distance * 1 / ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1 },
                { "delay", 0 },
                { "easetype", "linear" }
            });
        // Backward steps always use the walk clip.
        if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
            ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setWalkAnimation();
    }

    private void calculateCurrentCells() {
        // The cell is sampled at x shifted by xcenteroffset: subtracted while going forward, added
        // while going backward. The attack distance in aiStateMashine uses the same shift.
        int cell_cur = Global.getCellByVector3(
            new Vector3(
                this.gameObject.transform.position.x
                - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset * (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing ? -1 : 1),
                this.gameObject.transform.position.y,
                this.gameObject.transform.position.z
            ), false
        );
        // When the cell changes, the old cell becomes cellBackward.
        if (cell_cur != ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward) {
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
            foreach (DictionaryEntry ks in Global._battleEmeraldBotles) {
                // Unity's null check skips bottles already destroyed but still in the table. A
                // matching bottle is destroyed here but stays in the table.
                if ((ks.Value as GameObject) != null
                    && ((s_EmeraldParams)((GameObject)ks.Value).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == cell_cur
                    && ((s_EmeraldParams)((GameObject)ks.Value).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row) {
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cell_cur;
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald = true;
                    _someEmerald = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
                    _someEmerald.transform.parent = this.gameObject.transform;
                    _someEmerald.transform.localPosition = new Vector3(0, 6, 0);
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cell_cur;
                    Destroy((UnityEngine.Object)ks.Value);
                    // Returning skips the final assignment, because cellForward was already set to
                    // cell_cur above.
                    return;
                }
            }
        }
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cell_cur;
    }

    public virtual void Update()
    {
        s_AI_npc_FrogGnome hh = this;
        // Everything below, including the death check, waits while automatic mode is off, the mob
        // is dead or the hand drops. A mob at zero life is not sent to getToDeath until automatic
        // mode resumes.
        if (!isAutomaticMode || ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead || isDroppingHand)
            return;
        // The tutorial stop halts movement and idles every frame, using
        // s_CreatureAnimationController.
        if (Global._isTutorial_woodsoldier_stop)
        {
            iTween.Stop(this.gameObject);
            ((s_CreatureAnimationController)GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();		
        }
        else
        {
            // The AI ticks at most once per interval, which is 0.2 s with the default fields.
            if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal) {
                hh.aiStateMashine();
                lastAutomaticMashineTime = Time.time;
            }
            if (!creatureCanAttack
                && Time.time - creatureCanAttackTime
                > ((s_NpcParams)GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).animationt["attack"].length) {
                creatureCanAttack = true;
                creatureCanAttackTime = Time.time;
            }
            if (Time.time - deathCheckTime > 0.2f) {
                if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).life_CUR <= 0) {
                    StartCoroutine(hh.getToDeath());
                }
                deathCheckTime = Time.time;
            }
            // Idle sounds play every 20 s and only while moving. Intervals skipped while standing
            // are not made up.
            if (Time.time - lastIdleMusikTime > 20) {
                lastIdleMusikTime = Time.time;
                if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) {
                    Global._playSound(this.gameObject, "sound_obj_npcs_npc_froggnome_frogidle");
                    Global._playSound(this.gameObject, "sound_obj_npcs_npc_froggnome_rideridle");
                }
            }
        }
    }

    public virtual IEnumerator s_AI_npc_FrogGnome_command_gethitstrike(bool isCrit)
    {
        // Strikes are ignored while frozen or asleep, while an earlier strike is still playing,
        // while the hand drops, and during a jump. The jump flag is set when a jump starts and the
        // jumped flag when it lands, so the two differ only mid-jump.
        if (!isFreezed && !isUnderStrike && !isDroppingHand && (!isFirstTowerHasBeenJumped && !isFirstTowerHasBeenJumpedFlag || isFirstTowerHasBeenJumped && isFirstTowerHasBeenJumpedFlag))
        {
            isUnderStrike = true;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            if (isCrit)
            {
                ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setHitAnimation());
                float realanimlengthFULL = ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).animationt[!hasHand ? "hit" : "hitfrog"].length;
                if (someFreezeStack.length > 0)
                    realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                // The AI resumes 0.6 s before the clip ends. While a tower slow is active, both
                // the clip time and the 0.6 s are scaled by the ice percentage.
                yield return new WaitForSeconds(realanimlengthFULL - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            }
            else
            {
                ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setHitShortAnimation());
                float realanimlengthSHORT = ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).animationt[!hasHand ? "hitshort" : "hitshortfrog"].length;
                if (someFreezeStack.length > 0)
                    realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                yield return new WaitForSeconds(realanimlengthSHORT);
            }
            s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy();
            if (!isFreezed)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            // During this extra wait isUnderStrike still blocks new strikes. isMoving is checked
            // again after it because a freeze may have started meanwhile.
            yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!isFreezed)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            isUnderStrike = false;
        }
    }

    public virtual IEnumerator s_AI_npc_FrogGnome_command_dropoffhand()
    {
        if (!isFreezed)
        {
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            // isDroppingHand stops Update, attacks and strikes until the end of this coroutine.
            isDroppingHand = true;
            s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
            hasHand = false;
            // Losing the hand counts as the jump being done, so no jump follows. Later hits use
            // the "hit"/"hitshort" clips.
            isFirstTowerHasBeenJumped = true;
            iTween.Stop(this.gameObject);
            ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setDestroyAnimation(someFreezeStack.length));
            float realanimlength = ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).animationt["deathfrog"].length;
            if (someFreezeStack.length > 0)
                realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
            yield return new WaitForSeconds(realanimlength - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset = 1.3f;
            // Same one-time slowdown as in makeEmeraldOnTopOfMob.
            if (!_isSpeedWasSlowed) {
                _isSpeedWasSlowed = true;
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed / 1.5f;
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed;
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100;
                if (someFreezeStack.length > 0)
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
            }
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
                 ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setWalkAnimation();
            s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy();
            if (!isFreezed)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!isFreezed)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            isDroppingHand = false;
        }
    }

    /// <summary>
    /// isDead is set before the first yield, so Update returns early from then on and its 0.2 s
    /// check cannot start this coroutine twice.
    /// </summary>
    private IEnumerator getToDeath() {
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
        if (this._someEmerald != null)
            DestroyImmediate(this._someEmerald);
        if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald
            && !RuntimeServices.ToBool(Global._emeraldsSteps[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()]))
        {
            // Bottle position comes from the grid: x = 41 - cell*4, z = 23 - row*4. Cell 2 in row
            // 1 gives (33, 0.4, 19).
            GameObject someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emeraldback"), new Vector3(41 - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward * 4, 0.4f, 23 - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row * 4), Quaternion.identity);
            ((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
            ((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
            // The name is made of two random four-digit parts. Hashtable.Add on the next lines
            // throws ArgumentException if that name is already a key.
            someEmerald.name = "emerald_" + (object)UnityEngine.Random.Range(1111, 9999) + "_" + (object)UnityEngine.Random.Range(1111, 9999);
            Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, someEmerald.transform.Find("mesh").gameObject.GetComponent<s_EmeraldHoverToon>());
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleemerald", (object)someEmerald));
            // Registering here lets calculateCurrentCells of other mobs pick this bottle up.
            Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
            Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", (object)someEmerald);
        }
        if (gameObject != null)
        {
            isFreezed = false;
            ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setSpeedForAnimations(1.0f);
        }
        iTween.Stop(this.gameObject);
        ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setDeathAnimation();
        yield return new WaitForSeconds(((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).animationt["death"].length + 1);
        GameObject somebspGO = Global.TraverseHierarchy(this.transform, "bspdummy");
        if (somebspGO != null)
            UnityEngine.Object.DestroyImmediate((UnityEngine.Object)somebspGO);
        ((Hashtable)Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
        yield return new WaitForSeconds((float)3);
        // Removal is delayed another 3 s, then handed to Global with a 5 s wait.
        Global.AnimationDeathWaiterDestroyer(gameObject, 5);
        if (test_tile1 != null)
            UnityEngine.Object.DestroyImmediate(test_tile1);
        if (test_tile2 != null)
            UnityEngine.Object.DestroyImmediate(test_tile2);
    }

    /// <summary>
    /// Returns the first living madness mob other than itself (compared by name) in this row, on
    /// its own cell or the next cell in the walking direction, at cell -1 or above. Hashtable order
    /// decides between several matches, and null is returned when none is found. The row must have
    /// an entry in Global._mobs.
    /// </summary>
    public virtual GameObject getOnDistanceMadnessEnemyForDamaging() {
        GameObject returned = null;
        Hashtable someMobsList = (Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()];
        foreach (DictionaryEntry ksMob in someMobsList) {
            if (((Hashtable)ksMob.Value)["go"] != null) {
                int ccf = ((s_NpcParams)((GameObject)((Hashtable)ksMob.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
                bool ccd = ((s_NpcParams)((GameObject)((Hashtable)ksMob.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
                bool ccm = ((s_NpcParams)((GameObject)((Hashtable)ksMob.Value)["go"]).GetComponent(typeof(s_NpcParams))).isMadness;
                String cci = ((GameObject)((Hashtable)ksMob.Value)["go"]).name;
                if (cci != this.gameObject.name) {
                    if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
                        if (!ccd) {
                            if (ccm)
                            if (ccf == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward
                                || ccf == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - 1) {
                                if (ccf >= -1)
                                    return (GameObject)((Hashtable)ksMob.Value)["go"];
                            }    
                        }
                    }
                    else {
                        if (!ccd) {
                            if (ccm)
                            if (ccf == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward
                                || ccf == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + 1) {
                                if (ccf >= -1)
                                    return (GameObject)((Hashtable)ksMob.Value)["go"];
                            }
                        }
                    }
                }
            }
        }
        return returned;
    }

    /// <summary>
    /// Same search for living non-madness mobs, checking the own cell and cell - 1 whatever the
    /// walking direction.
    /// </summary>
    public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging() {
        GameObject returned = null;
        Hashtable someMobsList = (Hashtable)Global._mobs[this.GetComponent<s_NpcParams>().row.ToString()];
        foreach (DictionaryEntry ksMob in someMobsList) {
            if (((Hashtable)ksMob.Value)["go"] != null) {
                int ccf = ((GameObject)((Hashtable)ksMob.Value)["go"]).GetComponent<s_NpcParams>().cellForward;
                bool ccd = ((GameObject)((Hashtable)ksMob.Value)["go"]).GetComponent<s_NpcParams>().isDead;
                bool ccm = ((GameObject)((Hashtable)ksMob.Value)["go"]).GetComponent<s_NpcParams>().isMadness;
                String cci = ((GameObject)((Hashtable)ksMob.Value)["go"]).name;
                if (cci != this.gameObject.name) {
                    if (!ccd && !ccm) {
                        if (ccf == this.GetComponent<s_NpcParams>().cellForward || ccf == this.GetComponent<s_NpcParams>().cellForward - 1) {
                            if (ccf >= -1)
                                return (GameObject)((Hashtable)ksMob.Value)["go"];
                        }
                    }
                }
            }
        }
        return returned;
    }

    public virtual GameObject getOnDistanceEnemyForDamaging() {
        GameObject returned;
        string lineAddress;
        // A madness mob targets only non-madness mobs, never towers.
        if (this.GetComponent<s_NpcParams>().isMadness) {
            {
                GameObject returned_0 = this.getOnDistanceNotMadnessEnemyForDamaging();
                returned = returned_0 == null ? null : returned_0;
            }
        }
        else {
            GameObject tryFirstMadnessMobInBattleRow = this.getOnDistanceMadnessEnemyForDamaging();
            if (tryFirstMadnessMobInBattleRow != null)
                returned = tryFirstMadnessMobInBattleRow;
            else {
                // Towers are checked on the own cell and then the next one. Row 2, cell 5 gives
                // "2_5" and "2_6" going forward, and "2_5" and "2_4" going backward. Dead towers
                // are skipped.
                for (int ddx = 0; ddx <= 1; ddx++) {
                    lineAddress = this.getOnDistanceEnemyForDamagingSubSome(ddx);
                    if (Global._towers.ContainsKey(lineAddress)) {
                        GameObject someAfterTest = (GameObject)((Hashtable)Global._towers[lineAddress])["go"];
                        if (someAfterTest != null && !someAfterTest.GetComponent<s_CardParams>().isDead) {
                            return someAfterTest;
                        }
                    }
                }
                returned = null;
            }
        }
        return returned;
    }
    /// <summary>
    /// Builds the "row_cell" key used by Global._towers.
    /// </summary>
    private String getOnDistanceEnemyForDamagingSubSome(int dist) {
        return (this.GetComponent<s_NpcParams>().row).ToString()
            + "_"
            + (this.GetComponent<s_NpcParams>().cellForward
                + (this.GetComponent<s_NpcParams>().isForwardGoing ? dist : -1 * dist)).ToString();
    }
    private void makeStepForward_forJump() {
        // The tween lasts half the runfrog clip while the coroutine waits the full clip, so the
        // mob lands and then waits.
        float animationDuration = ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).animationt["runfrog"].length / 2;
        iTween.Stop(this.gameObject);
        // The end point is the next tile shifted by -2 on x.
        Vector3 _defaultEndp = Global.getVector3OfTileByRowCol(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward + 1, false, false);
        gameObject.transform.LookAt(new Vector3(_defaultEndp.x - 2, this.gameObject.transform.position.y, _defaultEndp.z));
        iTween.MoveTo(this.gameObject,
            new Hash {
                 { "x", _defaultEndp.x - 2 },
                 { "y", _defaultEndp.y },
                 { "z", _defaultEndp.z },
                 { "time", animationDuration },
                 { "delay", 0 },
                 { "easetype", "linear" }
            });
    }

    /// <summary>
    /// The mob stops for the jump and is slowed and marked as jumped only after the full clip.
    /// </summary>
    public virtual IEnumerator s_AI_npc_FrogGnome_command_makeJumpOverCurrentTarget()
    {
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
        ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setJumpAnimation());
        makeStepForward_forJump();
        yield return new WaitForSeconds(((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).animationt["runfrog"].length);
        // Same one-time slowdown as in makeEmeraldOnTopOfMob.
        if (!_isSpeedWasSlowed)
        {
            _isSpeedWasSlowed = true;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed / 1.5f;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100;
            if (someFreezeStack.length > 0)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
        }
        isFirstTowerHasBeenJumped = true;
        if (!isFreezed)
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
        else
            ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setSpeedForAnimations(0.0f);
    }

    public virtual IEnumerator s_AI_npc_FrogGnome_command_makeDamageForCurrentTarget() {
        if (_aiCurrentTarget != null && !isFreezed) {
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setIdleAttackAnimation();
            ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setAttackAnimation());
            // Damage lands 0.2 s before the attack clip ends.
            yield return new WaitForSeconds(((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).animationt["attack"].length - 0.2f);
            if (!isFreezed)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            // Checked again because the target may have been destroyed, or the mob frozen, during
            // the wait.
            if (_aiCurrentTarget != null && !isFreezed) {
                int damage = Mathf.FloorToInt((float)UnityEngine.Random.Range(((s_NpcParams)GetComponent(typeof(s_NpcParams))).damage_MIN, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).damage_MAX));
                // The drummer bonus is added before the barrier absorbs any damage.
                damage = Global.addDamageBonusFromDrummer(damage);
                damage = Global.absorbDamageForSpellMagicBarrier(damage);
                this.attackRealTarget(damage);
            }
        }
    }
    private void attackRealTarget(int damage) {
        if (_aiCurrentTarget != null)
        {
            if (_aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null)
                ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
            else {
                // A tower with isPaling passes the damage to palingGO's s_CardParams. life_CUR is
                // not clamped at zero.
                if (((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).isPaling)
                    ((s_CardParams)((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR - damage;
                else ((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR - damage;
            }
        }
    }

    public virtual IEnumerator s_AI_npc_FrogGnome_SPELL_spellfreezing(Hashtable spellhash)
    {
        if (this.gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
        {
            this.isFreezed = true;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = true;
            GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1, 1, 1);
            float walkAnimationSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
            // Animation is not paused mid-jump (the flags differ then). The jump coroutine pauses
            // it on landing if the mob is still frozen.
            if (isFirstTowerHasBeenJumpedFlag && isFirstTowerHasBeenJumped || !isFirstTowerHasBeenJumpedFlag && !isFirstTowerHasBeenJumped)
                ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setSpeedForAnimations(0.0f);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            // Invariant culture makes "1.5" parse the same on every device locale.
            yield return new WaitForSeconds(float.Parse((string)spellhash["duration"], CultureInfo.InvariantCulture));
            // If the mob is also asleep, the end of the sleep resumes movement instead.
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (this.gameObject != null)
            {
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
                    this.isFreezed = false;
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = false;
                ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setSpeedForAnimations(walkAnimationSpeed);
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
                    s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy();
            }
            // Emitters are turned off first so particles fade, then the effect is destroyed after
            // 10 s.
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }

    public virtual IEnumerator s_AI_npc_FrogGnome_POPPY_sleep(float duration)
    {
        if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
        {
            this.isFreezed = true;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = true;
            GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellsleeping"), this.transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1, 1, 1);
            ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setIdleAnimation();
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            yield return new WaitForSeconds(duration);
            // Mirror of the freeze ending: if still frozen, the end of the freeze resumes
            // movement.
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (this.gameObject != null)
            {
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
                    this.isFreezed = false;
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = false;
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
                    s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy();
            }
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);	
        }
    }

    public virtual IEnumerator s_AI_npc_FrogGnome_TOWER_somefreeze(float duration){
        // Tower slows are ignored entirely while spell-frozen or asleep.
        if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && !isFreezed)
        {
            // Each overlapping tower slow pushes one entry, and speeds are restored only when the
            // last one ends. Slows of 2 s and 3 s started together keep the mob slowed for 3 s.
            someFreezeStack.Push(true);
            GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1, 1, 1);
            ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
            yield return new WaitForSeconds(duration);
            someFreezeStack.Pop();
            if (gameObject != null && someFreezeStack.length <= 0)
            {
                // Animation speed is left alone while spell-frozen or asleep, so a paused
                // animation does not start again.
                if (!isFreezed)
                    ((s_CreatureFrogAnimationController)GetComponent(typeof(s_CreatureFrogAnimationController))).setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
            }
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }

    public virtual void s_AI_npc_FrogGnome_SPELL_spellmadness(Hashtable spellhash)
    {
        // Madness applies at most once per mob and turns it back for good.
        if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness)
        {
            GameObject someMadnessFX = (GameObject)Instantiate(Global.gass.Load("spells_spellmadness"), transform.position, Quaternion.identity);
            someMadnessFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            someMadnessFX.transform.localPosition = new Vector3(0, 0, 0);
            someMadnessFX.transform.localEulerAngles = Vector3.zero;
            someMadnessFX.transform.localScale = new Vector3(1, 1, 1);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", (object)someMadnessFX));
            if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead) {
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness = true;
                // Same one-time slowdown as in makeEmeraldOnTopOfMob.
                if (!_isSpeedWasSlowed) {
                    _isSpeedWasSlowed = true;
                    // These flags are set together only inside the slowdown guard. They mark the
                    // jump as done, so no jump is started and hits are not treated as mid-jump.
                    isFirstTowerHasBeenJumped = true;
                    isFirstTowerHasBeenJumpedFlag = true;
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed / 1.5f;
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed;
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100;
                    if (someFreezeStack.length > 0)
                        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
                }
            }
        }
    }

    /// <summary>
    /// Eaten: the mob leaves the row and is destroyed at once, with no death animation or emerald
    /// drop.
    /// </summary>
    public virtual void s_AI_npc_FrogGnome_command_beeaten()
    {
        s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
        ((Hashtable)Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
        if (gameObject != null)
            DestroyImmediate(this.gameObject);		
    }

}
