/*
 * Runs a tower that, while in automatic mode, looks for one enemy in its own row and one in each
 * neighbouring row, then shoots a homing projectile at each target it holds. Update is the only
 * driver. On a randomized interval it calls aiStateMashine, which refreshes the three targets
 * through getOnDistanceEnemyForDamaging and starts the attack coroutine when creatureCanAttack
 * allows it. The coroutine spawns projectiles whose recursive flight coroutines apply damage on
 * arrival. creatureCanAttack and _isCurrentAttackForTargetFinal act as a shared lock: an attack
 * clears both, the destroy helpers set the second back, and Update then re-arms the first after
 * the speedAttack cooldown.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_AI_tower_MultiArrow : MonoBehaviour
{
    /// <summary>
    /// Gate for starting an attack. aiStateMashine clears it, and Update sets it again only once
    /// _isCurrentAttackForTargetFinal is true and speedAttack seconds have passed since
    /// creatureCanAttackTime.
    /// </summary>
    public bool creatureCanAttack = true;
    /// <summary>
    /// Start time of the attack cooldown. Start sets it, the two destroy helpers reset it when an
    /// attack finishes, and Update resets it when it re-arms.
    /// </summary>
    private float creatureCanAttackTime;
    /// <summary>
    /// Bounds, in seconds, for the random delay between target scans. With both at 0.5 the tower
    /// rescans every 0.5 s; with 0.3 and 0.9 each delay is drawn anew from that range after every
    /// scan.
    /// </summary>
    public float automaticMashineIntervalMin = 0.5f;
    public float automaticMashineIntervalMax = 0.5f;
    /// <summary>
    /// Update does nothing while this is false, so scanning, cooldown and the life check all pause
    /// until BeginBeAutomaticBoy is called.
    /// </summary>
    private bool isAutomaticMode;
    private float lastAutomaticMashineTime;
    private float automaticMashineIntervalReal;

    /// <summary>
    /// Targets in the tower's row and in the rows one below and one above it. Each holds the
    /// nearest eligible mob, or the row's placeholder from Global._battleEmptyEnemy when none
    /// qualifies.
    /// </summary>
    private GameObject _aiCurrentTarget;
    private GameObject _aiCurrentTarget_left;
    private GameObject _aiCurrentTarget_right;

    /// <summary>
    /// True only when the matching target is a real mob found by the scan, false when it is the
    /// placeholder. An attack is started only for lanes whose flag is set.
    /// </summary>
    private bool _aiCurrentTarget_flag;
    private bool _aiCurrentTarget_left_flag;
    private bool _aiCurrentTarget_right_flag;

    /// <summary>
    /// Time of the last life poll; Update checks life_CUR at most once per 0.1 s.
    /// </summary>
    private float deathCheckTime;

    /// <summary>
    /// True when no attack is in flight. Set false as an attack starts and true again by
    /// destroyFireballSpellGO or destroyFireballSpellGOFast, so the cooldown cannot re-arm
    /// creatureCanAttack mid-attack.
    /// </summary>
    private bool _isCurrentAttackForTargetFinal = true;

    /// <summary>
    /// Projectile speed in world units per second, used to turn distance into tween time; a 40 unit
    /// gap gives 40 / 80 = 0.5 s.
    /// </summary>
    float fireBallSpeed = 80f;
    /// <summary>
    /// A projectile within this distance of the target's HITPOINT counts as arrived and deals
    /// damage instead of flying another leg.
    /// </summary>
    float explosion_fireDistance = .5f;


    void  Start()
    {
        // Both timers start at spawn, so the first death check runs after 0.1 s and the first
        // cooldown runs from this moment.
        creatureCanAttackTime = Time.time;
        deathCheckTime = Time.time;
    }

    /// <summary>
    /// Turns scanning on and draws the first scan delay. lastAutomaticMashineTime is set to now, so
    /// the first scan comes one full interval later rather than at once.
    /// </summary>
    public virtual  void s_AI_tower_MultiArrow_command_BeginBeAutomaticBoy()
    {
        automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Turns scanning off. Any attack or projectile coroutine already running keeps going.
    /// </summary>
    public virtual  void s_AI_tower_MultiArrow_command_StopBeAutomaticBoy()
    {
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Refreshes all three targets and starts at most one attack. After the first condition that
    /// passes, creatureCanAttack is false, so the later checks fail; one attack coroutine still
    /// fires at all three targets.
    /// </summary>
    private void  aiStateMashine()
    {
        // The left lane is scanned only for row >= 1. At row 0 the left fields are not refreshed
        // and keep whatever they held before.
        if (((s_CardParams )gameObject .GetComponent ("s_CardParams" )).row >= 1)
        {
            // The returned array is [GameObject, bool]: the target (or the row's placeholder) and
            // whether a real mob was found.
            UnityScript.Lang.Array _ss = getOnDistanceEnemyForDamaging(((s_CardParams )gameObject.GetComponent("s_CardParams")).row-1);
            _aiCurrentTarget_left = (GameObject)_ss[0];
            _aiCurrentTarget_left_flag = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(_ss[1]);
        }

        UnityScript.Lang.Array _s = getOnDistanceEnemyForDamaging( ((s_CardParams )gameObject .GetComponent ("s_CardParams" )).row);
        _aiCurrentTarget = (GameObject)_s[0];
        _aiCurrentTarget_flag = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(_s[1]);

        // The right lane is scanned only for row <= 3, so row + 1 is at most 4. Above row 3 the
        // right fields keep their earlier values.
        if (((s_CardParams )gameObject.GetComponent("s_CardParams")).row <= 3)
        {
            UnityScript.Lang.Array _sa = getOnDistanceEnemyForDamaging(((s_CardParams)gameObject.GetComponent("s_CardParams")).row+1);
            _aiCurrentTarget_right = (GameObject)_sa[0];
            _aiCurrentTarget_right_flag = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(_sa[1]);
        }
        
        // A lane attacks only if its scan found a real mob, that mob is neither dead nor in
        // madness, and the gate is open.
        if (_aiCurrentTarget_flag && _aiCurrentTarget != null &&  ((s_NpcParams )_aiCurrentTarget .GetComponent ("s_NpcParams" )).isDead == false && ((s_NpcParams )_aiCurrentTarget .GetComponent ("s_NpcParams" )).isMadness == false && creatureCanAttack == true)
        {
            creatureCanAttack = false;
            _isCurrentAttackForTargetFinal = false;
            StartCoroutine_Auto(s_AI_tower_MultiArrow_command_makeDamageForCurrentTarget());
        }

        if (_aiCurrentTarget_left_flag && _aiCurrentTarget_left != null && ((s_NpcParams)_aiCurrentTarget_left.GetComponent("s_NpcParams")).isDead == false && ((s_NpcParams)_aiCurrentTarget_left.GetComponent("s_NpcParams")).isMadness == false&& creatureCanAttack == true)
        {
            creatureCanAttack = false;
            _isCurrentAttackForTargetFinal = false;
            StartCoroutine_Auto(s_AI_tower_MultiArrow_command_makeDamageForCurrentTarget());
        }

        if (_aiCurrentTarget_right_flag && _aiCurrentTarget_right != null && ((s_NpcParams)_aiCurrentTarget_right.GetComponent("s_NpcParams")).isDead == false && ((s_NpcParams)_aiCurrentTarget_right.GetComponent("s_NpcParams")).isMadness == false && creatureCanAttack == true)
        {
            creatureCanAttack = false;
            _isCurrentAttackForTargetFinal = false;
            StartCoroutine_Auto(s_AI_tower_MultiArrow_command_makeDamageForCurrentTarget());
        }


        // A new random delay is drawn after every scan, so scan spacing varies within [min, max]
        // each cycle.
        automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Per-frame driver. It skips everything when not in automatic mode or when the card is already
    /// dead, then runs three independent timers: the scan interval, the attack cooldown and the 0.1
    /// s life poll.
    /// </summary>
    public virtual  void  Update()
    {
        if (isAutomaticMode == false)
            return;
        
        if (((s_CardParams )gameObject .GetComponent ("s_CardParams" )).isDead == true)
            return;
        
        // Written as !(elapsed <= interval), so it fires only once elapsed is strictly greater.
        // Example: interval 0.5, last scan at t = 3.0, so the next scan is on the first frame
        // after t = 3.5.
        if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
        {
            aiStateMashine();
            lastAutomaticMashineTime = Time.time;
        }
        // Cooldown re-arm. Example: an attack finishes at t = 10 and speedAttack is 2, so
        // creatureCanAttack turns true on the first frame after t = 12, as long as no attack is
        // still in flight.
        if (!(Time.time - creatureCanAttackTime <= ((s_CardParams )gameObject .GetComponent ("s_CardParams" )).speedAttack))
        {
            if (_isCurrentAttackForTargetFinal)
            {
                creatureCanAttack = true;
                creatureCanAttackTime = Time.time;
            }
        }
        
        // getToDeath sets isDead before yielding, so on the next frame the isDead check above
        // returns early. The death coroutine is therefore not started twice for one death.
        if (!(Time.time - deathCheckTime <= 0.1f))
        {
            if (((s_CardParams )gameObject .GetComponent ("s_CardParams" )).life_CUR <= 0)
                StartCoroutine_Auto(getToDeath());
            deathCheckTime = Time.time;
        }
    }

    /// <summary>
    /// Marks the tower dead and frees its "row_cell" slot in Global._towers at once. Unlike
    /// getToDeath, it plays no animation and does not destroy the GameObject.
    /// </summary>
    public virtual  void s_AI_tower_MultiArrow_command_GotMonkey()
    {
        ((s_CardParams )gameObject .GetComponent ("s_CardParams" )).isDead = true;
        Global._towers.Remove( ((s_CardParams )gameObject.GetComponent("s_CardParams")).row.ToString() + "_" + ((s_CardParams)gameObject.GetComponent("s_CardParams")).cell.ToString());
    }
    
    /// <summary>
    /// Death sequence: mark the card dead, wait for the length that setAnimation returns for
    /// "death" plus 0.2 s, then destroy the object and remove its "row_cell" key from
    /// Global._towers.
    /// </summary>
    private IEnumerator getToDeath(){
        ((s_CardParams )gameObject .GetComponent ("s_CardParams" )).isDead = true;
        yield return  new WaitForSeconds(((s_CardAnimationDistribution)gameObject.GetComponent("s_CardAnimationDistribution")).setAnimation("death"));
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
        Global._towers.Remove( ((s_CardParams )gameObject.GetComponent("s_CardParams")).row.ToString() + "_" + ((s_CardParams)gameObject.GetComponent("s_CardParams")).cell.ToString());
    }
    
    /// <summary>
    /// Picks the mob in row crow with the highest cellForward that is still strictly in front of
    /// the tower's cell and is at least -1. Dead or scared mobs are skipped, and a dwarf counts
    /// only while it is on the ground. Example: tower at cell 6 with live mobs at cells 2, 5 and 7
    /// returns the mob at 5, since 7 is not below 6.
    /// </summary>
    public virtual  UnityScript.Lang.Array getOnDistanceEnemyForDamaging(int crow )
    {
        GameObject _go = null;
        bool _b= false;
        // Starts at -2, so any mob at cell -1 or above beats it. After that it holds the best cell
        // so far, and the strict > keeps the first of several mobs on the same cell.
        int _mincell = -2;
        // Global._mobs maps a row string to a Hashtable whose values are Hashtables holding the
        // mob under "go". If no Hashtable is stored for this row, the as-cast yields null and
        // foreach throws.
        foreach (System.Collections.DictionaryEntry de in ( Global._mobs [ crow.ToString( )] as System.Collections.Hashtable ))
        {
            int _cellNow =((s_NpcParams)(((de.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent("s_NpcParams"))).cellForward;
            bool _deadNow = ((s_NpcParams)(((de.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent("s_NpcParams"))).isDead;
            bool _scaredNow = ((s_NpcParams)(((de.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent("s_NpcParams"))).isScared;
            bool _dwarfNow = ((s_NpcParams)(((de.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent("s_NpcParams"))).label == "dwarf";
            bool _isDwarfOnTheGround = false;
            if (_dwarfNow)
                if (((s_AI_npc_Dwarf)(((de.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent("s_AI_npc_Dwarf"))).
                    _isDwarfOnTheGround)
                    _isDwarfOnTheGround = true;
    
            // A mob that is not a dwarf always passes this filter; a dwarf passes only while its
            // s_AI_npc_Dwarf reports it is on the ground.
            if (_dwarfNow == false || (_dwarfNow && _isDwarfOnTheGround != false))
                if (_deadNow == false && _scaredNow == false && _cellNow < ((s_CardParams)(gameObject.GetComponent("s_CardParams"))).cell && _cellNow > _mincell  && _cellNow >= -1)
                {
                    _mincell = _cellNow;
                    _go = ((de.Value as System.Collections.Hashtable)["go"]) as GameObject;
                    _b = true;
                }
        }   
          

        // With no eligible mob, the row's placeholder object is returned with flag false, so
        // callers get a non-null target for that row unless the placeholder lookup itself gives
        // null.
        if (_go == null)
        {
            _go = Global._battleEmptyEnemy[crow.ToString()] as GameObject;
        }

        return new UnityScript.Lang.Array(new System.Object[]{_go , _b});
    }

    /// <summary>
    /// Attack sequence. It plays the sound and the "attack" animation, waits 1.8 s, then creates
    /// one arrow per non-null lane target and starts that lane's homing coroutine with depth 5.
    /// </summary>
    public virtual  IEnumerator s_AI_tower_MultiArrow_command_makeDamageForCurrentTarget()
    {
        if (_aiCurrentTarget != null || _aiCurrentTarget_left != null || _aiCurrentTarget_right != null)
        {
            Global._playSound(gameObject, "sound_obj_towers_multiarrow_attack");

            //аниманиум
            ((s_CardAnimationDistribution) GetComponent("s_CardAnimationDistribution")).setAnimation("attack");
            // Target fields are read again after this wait, so a scan during the 1.8 s can change
            // which objects the arrows fly at.
            yield return  new WaitForSeconds( 1.8f);

            if (_aiCurrentTarget != null)
            {
                //создаем снаряд
                GameObject spellFlyGO = (GameObject)Instantiate(
                    Global.gass.Load("spells_arrow_fly"),
                    new Vector3(gameObject.transform.position.x + 4, gameObject.transform.position.y + 3.3f, gameObject.transform.position.z),
                    Quaternion.identity);
                // Hands the projectile to the destroy controller's "newbattleeffects" group for
                // bulk cleanup.
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array
                            (new System.Object[]{"newbattleeffects", spellFlyGO }));
                StartCoroutine_Auto(go_fire_effects(spellFlyGO, 5));
            }
            else destroyFireballSpellGO(null);

            if (_aiCurrentTarget_left != null)
            {
                //создаем снаряд
                GameObject spellFlyGO_left = (GameObject)Instantiate(
                    Global.gass.Load("spells_arrow_fly"),
                    new Vector3(gameObject.transform.position.x + 4, gameObject.transform.position.y + 3.3f, gameObject.transform.position.z+4),
                    Quaternion.identity);
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array
                            (new System.Object[]{"newbattleeffects", spellFlyGO_left }));
                StartCoroutine_Auto(go_fire_effects_left(spellFlyGO_left, 5));
            }
            else destroyFireballSpellGO(null);

            if (_aiCurrentTarget_right != null)
            {
                //создаем снаряд
                GameObject spellFlyGO_right = (GameObject)Instantiate(
                    Global.gass.Load("spells_arrow_fly"),
                    new Vector3(gameObject.transform.position.x + 4, gameObject.transform.position.y + 3.3f, gameObject.transform.position.z - 4),
                    Quaternion.identity);
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array
                            (new System.Object[]{"newbattleeffects", spellFlyGO_right }));
                StartCoroutine_Auto(go_fire_effects_right(spellFlyGO_right, 5));
            }
            else destroyFireballSpellGO(null);
        }
        else
        {
            destroyFireballSpellGO(null);
        }
        
    }

    /// <summary>
    /// Homing flight for the right-lane arrow. Each call either tweens the arrow linearly toward
    /// the target's HITPOINT and reschedules itself with depth - 1, or, once it is within
    /// explosion_fireDistance or depth has reached 0, applies the hit. Depth 5 allows at most five
    /// legs before a hit is forced.
    /// </summary>
    private IEnumerator  go_fire_effects_right(GameObject spellFlyGO , int depth)
    {
        float npcGoDistanceWhileFireBallFly = 0;
        float fireDistance = 0;
        if (_aiCurrentTarget_right != null && ((s_NpcParams)_aiCurrentTarget_right.GetComponent("s_NpcParams")).isDead == false)
        {
            // If the arrow's x, less Global._offset_shell_charge, is past the target's x, the
            // target is swapped for the placeholder of the tower's own row, even in this side
            // lane.
            if (spellFlyGO.transform.position.x - Global._offset_shell_charge > _aiCurrentTarget_right.transform.position.x)
            {
                _aiCurrentTarget_right = Global._battleEmptyEnemy[((s_CardParams)GetComponent("s_CardParams")).row.ToString()] as GameObject;
            }
            GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget_right.transform, "HITPOINT");
            fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
            if (!(fireDistance <= explosion_fireDistance) && depth > 0)
            {
                // Leg duration is the distance divided by speed, and the coroutine waits that long
                // before re-aiming. This lets the arrow follow a moving HITPOINT in steps.
                float someTime = ((fireDistance)* 1.0f / (fireBallSpeed* 1.0f));
                iTween.Stop(spellFlyGO);
                iTween.MoveTo(spellFlyGO, new Boo.Lang.Hash {
                     {"x",hitpoint.transform.position.x },
                    {"y",hitpoint.transform.position.y },
                    {"z",hitpoint.transform.position.z },
                    { "time",someTime}, { "delay",0 },
                    {"orienttopath",true },
                    {"easetype","linear" }});
                yield return new WaitForSeconds(someTime);
                StartCoroutine_Auto(go_fire_effects_right(spellFlyGO, depth - 1));
            }
            else
            {
                // Aliveness is checked again because the target may have died during the last leg;
                // if it has, the arrow is only faded out quickly.
                if (_aiCurrentTarget_right != null && ((s_NpcParams)_aiCurrentTarget_right.GetComponent("s_NpcParams")).isDead == false)
                {
                    // The arrow is parented to the HITPOINT so it stays stuck in the target. Its
                    // scale is set to 1 for "woodgeneral" and 100 for every other label.
                    spellFlyGO.transform.parent = Global.TraverseHierarchy(_aiCurrentTarget_right.transform, "HITPOINT").transform;
                    spellFlyGO.transform.localPosition = Vector3.zero;

                    string labelWho = ((s_NpcParams) (_aiCurrentTarget_right .GetComponent ("s_NpcParams"))).label;
                  if (labelWho == "woodgeneral")
                        spellFlyGO.transform.localScale = new Vector3(1, 1, 1);
                    else
                        spellFlyGO.transform.localScale = new Vector3(100, 100, 100);

                    spellFlyGO.transform.localPosition = Vector3.zero;

                    // Random tilt and spin, with y set to 180 when the target's isForwardGoing is
                    // true and 0 otherwise.
                    spellFlyGO.transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(-25.0f, 25.0f),(((s_NpcParams)_aiCurrentTarget_right.GetComponent("s_NpcParams")).isForwardGoing) ? 180 : 0, UnityEngine.Random.Range(0.0f, 300.0f));
                    spellFlyGO.transform.localPosition = Vector3.zero;
                    GameObject spellBumGO = (GameObject)Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget_right.transform.position.x, _aiCurrentTarget_right.transform.position.y + .4f, _aiCurrentTarget_right.transform.position.z), Quaternion.identity);
                    Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array
                             (new System.Object[]{"newbattleeffects", spellBumGO }));
                    // Damage is drawn between the card's damage_MIN and damage_MAX and rounded
                    // down, then passed through Global.increaseDamageForSpellCallToArms.
                    int damage = Mathf.FloorToInt(UnityEngine.Random.Range(((s_CardParams)GetComponent("s_CardParams")).damage_MIN, ((s_CardParams)GetComponent("s_CardParams")).damage_MAX));

                    damage = Global.increaseDamageForSpellCallToArms(damage);

                    Global._playSound(_aiCurrentTarget_right, "sound_obj_towers_multiarrow_hit");

                    // The crit check is made with the target's life before this hit is subtracted.
                    bool isCrit = Global._calculateCritHit(((s_CardParams)GetComponent("s_CardParams"))._chanceForCritToHealthNpc,
                                      ((s_CardParams)GetComponent("s_CardParams"))._chanceForCritToIllNpc,
                                      ((s_NpcParams)_aiCurrentTarget_right.GetComponent("s_NpcParams")).life_CUR,
                                      ((s_NpcParams)_aiCurrentTarget_right.GetComponent("s_NpcParams")).life_MAX);

                    ((s_NpcParams)_aiCurrentTarget_right.GetComponent("s_NpcParams")).life_CUR =
                    ((s_NpcParams)_aiCurrentTarget_right.GetComponent("s_NpcParams")).life_CUR - damage;
                
                    // The crit result and the target go to the game controller over the global bus
                    // for hit visuals. The bus call does not change damage.
                    Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array
                                              (new System.Object[]{isCrit , _aiCurrentTarget_right }));
                
                    iTween.Stop(spellFlyGO);
                    // This hands the arrow to the slow 12 s fade, marks the attack finished and
                    // restarts the cooldown.
                    destroyFireballSpellGO(spellFlyGO);
                    // The explosion stays 0.5 s before its emitters are switched off, and is then
                    // destroyed 5 s later.
                    yield return new WaitForSeconds(0.5f);
                    if (spellBumGO != null) Global.TurnOffEmittersHierarchy(spellBumGO.transform);
                    if (spellBumGO != null) Global.WaiterDestroyer(spellBumGO, 5);
                }
                else
                {
                    // Both aborts release the lock through the fast helper, so a lost target still
                    // ends the attack and lets the cooldown run.
                    destroyFireballSpellGOFast(spellFlyGO);
                }
            }
        }
        else
        {
            destroyFireballSpellGOFast(spellFlyGO);
        }                                                                   
    }

    /// <summary>
    /// Same homing and hit logic as the right lane, but it reads and swaps _aiCurrentTarget_left.
    /// </summary>
    private IEnumerator  go_fire_effects_left(GameObject spellFlyGO , int depth)
    {
        float npcGoDistanceWhileFireBallFly = 0;
        float fireDistance = 0;
        if (_aiCurrentTarget_left != null && ((s_NpcParams)_aiCurrentTarget_left.GetComponent("s_NpcParams")).isDead == false)
        {
            // On overshoot the left lane also falls back to the placeholder of the tower's own
            // row, not of row - 1.
            if (spellFlyGO.transform.position.x - Global._offset_shell_charge > _aiCurrentTarget_left.transform.position.x)
            {
                _aiCurrentTarget_left = Global._battleEmptyEnemy[((s_CardParams)GetComponent("s_CardParams")).row.ToString()] as GameObject;
            }
            GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget_left.transform, "HITPOINT");
            fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
            if (!(fireDistance <= explosion_fireDistance) && depth > 0)
            {
                float someTime = ((fireDistance)* 1.0f / (fireBallSpeed* 1.0f));
                iTween.Stop(spellFlyGO);
                iTween.MoveTo(spellFlyGO, new Boo.Lang.Hash {
                    { "x",hitpoint.transform.position.x },
                    { "y",hitpoint.transform.position.y },
                    { "z",hitpoint.transform.position.z },
                    { "time",someTime}, 
                    { "delay", 0},
                     {"orienttopath",true },
                    {"easetype","linear" }});
                yield return new WaitForSeconds(someTime);
                StartCoroutine_Auto(go_fire_effects_left(spellFlyGO, depth - 1));
            }
            else
            {
                // Aliveness is checked again on arrival; a target that has died gets only the fast
                // fade.
                if (_aiCurrentTarget_left != null && ((s_NpcParams)_aiCurrentTarget_left.GetComponent("s_NpcParams")).isDead == false)
                {
                    spellFlyGO.transform.parent = Global.TraverseHierarchy(_aiCurrentTarget_left.transform, "HITPOINT").transform;
                    spellFlyGO.transform.localPosition = Vector3.zero;


                    string labelWho = ((s_NpcParams)(_aiCurrentTarget_left.GetComponent("s_NpcParams"))).label;
                    if (labelWho == "woodgeneral")
                        spellFlyGO.transform.localScale = new Vector3(1, 1, 1);
                    else
                        spellFlyGO.transform.localScale = new Vector3(100, 100, 100);

                    spellFlyGO.transform.localPosition = Vector3.zero;

                    spellFlyGO.transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(-25.0f, 25.0f),(((s_NpcParams)_aiCurrentTarget_left.GetComponent("s_NpcParams")).isForwardGoing) ? 180 : 0, UnityEngine.Random.Range(0.0f, 300.0f));
                    spellFlyGO.transform.localPosition = Vector3.zero;
                    GameObject spellBumGO = (GameObject)Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget_left.transform.position.x, _aiCurrentTarget_left.transform.position.y + .4f, _aiCurrentTarget_left.transform.position.z), Quaternion.identity);
                    Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array
                             (new System.Object[]{"newbattleeffects", spellBumGO }));
                    // The damage roll and the crit check before subtraction match the other lanes.
                    int damage =
                    Mathf.FloorToInt(UnityEngine.Random.Range(((s_CardParams) GetComponent ("s_CardParams" )).damage_MIN, ((s_CardParams) GetComponent ("s_CardParams" )).damage_MAX));
                    damage = Global.increaseDamageForSpellCallToArms(damage);

                    Global._playSound(_aiCurrentTarget_left, "sound_obj_towers_multiarrow_hit");

                    bool isCrit = Global._calculateCritHit(((s_CardParams)GetComponent("s_CardParams"))._chanceForCritToHealthNpc,
                                      ((s_CardParams)GetComponent("s_CardParams"))._chanceForCritToIllNpc,
                                      ((s_NpcParams)_aiCurrentTarget_left.GetComponent("s_NpcParams")).life_CUR,
                                      ((s_NpcParams)_aiCurrentTarget_left.GetComponent("s_NpcParams")).life_MAX);

                    ((s_NpcParams)_aiCurrentTarget_left.GetComponent("s_NpcParams")).life_CUR =
                    ((s_NpcParams)_aiCurrentTarget_left.GetComponent("s_NpcParams")).life_CUR - damage;
                
                    Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array
                                              (new System.Object[]{isCrit , _aiCurrentTarget_left }));
                
                    iTween.Stop(spellFlyGO);
                    // Ends the attack: slow fade for the arrow, then the lock and cooldown are
                    // released.
                    destroyFireballSpellGO(spellFlyGO);
                    yield return new WaitForSeconds(0.5f);
                    if (spellBumGO != null) Global.TurnOffEmittersHierarchy(spellBumGO.transform);
                    if (spellBumGO != null) Global.WaiterDestroyer(spellBumGO, 5);
                }
                else
                {
                    destroyFireballSpellGOFast(spellFlyGO);
                }
            }
        }
        else
        {
            destroyFireballSpellGOFast(spellFlyGO);
        }                                                                   
    }

    /// <summary>
    /// Centre-lane version of the homing flight, working on _aiCurrentTarget. Its flow and numbers
    /// match the side lanes.
    /// </summary>
    private IEnumerator  go_fire_effects(GameObject spellFlyGO , int depth )
    {
        float npcGoDistanceWhileFireBallFly = 0;
        float fireDistance = 0;
        if (_aiCurrentTarget != null && ((s_NpcParams)_aiCurrentTarget.GetComponent("s_NpcParams")).isDead == false)
        {
            // Overshoot check: once the arrow is past the target by more than the offset, it is
            // sent on toward the row placeholder instead.
            if (spellFlyGO.transform.position.x - Global._offset_shell_charge > _aiCurrentTarget.transform.position.x)
            {
                _aiCurrentTarget = Global._battleEmptyEnemy[((s_CardParams)GetComponent("s_CardParams")).row.ToString()] as GameObject;
            }
            GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT");
            fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
            // With depth at 0 this test fails whatever the distance, so the fifth retarget ends in
            // a hit on the current target.
            if (!(fireDistance <= explosion_fireDistance) && depth > 0)
            {
                float someTime = ((fireDistance)* 1.0f / (fireBallSpeed* 1.0f));
                iTween.Stop(spellFlyGO);
                iTween.MoveTo(spellFlyGO, new Boo.Lang.Hash {
                    { "x",hitpoint.transform.position.x },
                    { "y",hitpoint.transform.position.y },
                    { "z",hitpoint.transform.position.z },
                    { "time",someTime}, 
                    { "delay", 0},
                    {"orienttopath",true },
                    {"easetype","linear" }});
                yield return new WaitForSeconds(someTime);
                StartCoroutine_Auto(go_fire_effects(spellFlyGO, depth - 1));
            }
            else
            {
                // The target may have died while the arrow was in flight; in that case only the
                // fast fade runs.
                if (_aiCurrentTarget != null && ((s_NpcParams)_aiCurrentTarget.GetComponent("s_NpcParams")).isDead == false)
                {
                    spellFlyGO.transform.parent = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT").transform;
                    spellFlyGO.transform.localPosition = Vector3.zero;


                    string labelWho = ((s_NpcParams)(_aiCurrentTarget.GetComponent("s_NpcParams"))).label;
                    if (labelWho == "woodgeneral")
                        spellFlyGO.transform.localScale = new Vector3(1, 1, 1);
                    else
                        spellFlyGO.transform.localScale = new Vector3(100, 100, 100);

                    spellFlyGO.transform.localPosition = Vector3.zero;

                    spellFlyGO.transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(-25.0f, 25.0f),(((s_NpcParams)_aiCurrentTarget.GetComponent("s_NpcParams")).isForwardGoing) ? 180 : 0, UnityEngine.Random.Range(0.0f, 300.0f));
                    spellFlyGO.transform.localPosition = Vector3.zero;
                    GameObject spellBumGO = (GameObject)Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget.transform.position.x, _aiCurrentTarget.transform.position.y + .4f, _aiCurrentTarget.transform.position.z), Quaternion.identity);
                    Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array
                             (new System.Object[]{"newbattleeffects", spellBumGO }));
                    int damage =
                    Mathf.FloorToInt(UnityEngine.Random.Range(((s_CardParams) GetComponent ("s_CardParams" )).damage_MIN, ((s_CardParams) GetComponent ("s_CardParams" )).damage_MAX));
                    damage = Global.increaseDamageForSpellCallToArms(damage);

                    Global._playSound(_aiCurrentTarget, "sound_obj_towers_multiarrow_hit");

                    bool isCrit = Global._calculateCritHit(((s_CardParams)GetComponent("s_CardParams"))._chanceForCritToHealthNpc,
                                      ((s_CardParams)GetComponent("s_CardParams"))._chanceForCritToIllNpc,
                                      ((s_NpcParams)_aiCurrentTarget.GetComponent("s_NpcParams")).life_CUR,
                                      ((s_NpcParams)_aiCurrentTarget.GetComponent("s_NpcParams")).life_MAX);

                    ((s_NpcParams)_aiCurrentTarget.GetComponent("s_NpcParams")).life_CUR =
                    ((s_NpcParams)_aiCurrentTarget.GetComponent("s_NpcParams")).life_CUR - damage;
                
                    Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array
                                              (new System.Object[]{isCrit , _aiCurrentTarget }));
                
                    iTween.Stop(spellFlyGO);
                    // Releases the attack lock. Update can then re-arm once speedAttack has
                    // elapsed from this moment.
                    destroyFireballSpellGO(spellFlyGO);
                    yield return new WaitForSeconds(0.5f);
                    if (spellBumGO != null) Global.TurnOffEmittersHierarchy(spellBumGO.transform);
                    if (spellBumGO != null) Global.WaiterDestroyer(spellBumGO, 5);
                }
                else
                {
                    destroyFireballSpellGOFast(spellFlyGO);
                }
            }
        }
        else
        {
            destroyFireballSpellGOFast(spellFlyGO);
        }                                                                   
    }

    /// <summary>
    /// Finishes an attack normally. If an arrow is given, its emitters are switched off and it is
    /// destroyed after 12 s. Even with null it marks the attack finished and starts the cooldown
    /// from now.
    /// </summary>
    private void  destroyFireballSpellGO(GameObject spellFlyGO )
    {
        if (spellFlyGO != null) Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        if (spellFlyGO != null) Global.WaiterDestroyer(spellFlyGO, 12);
        creatureCanAttackTime = Time.time;
        _isCurrentAttackForTargetFinal = true;
    }
    
    /// <summary>
    /// Same lock release as destroyFireballSpellGO, but the arrow is destroyed after 0.3 s. It is
    /// used when the flight is aborted.
    /// </summary>
    private void  destroyFireballSpellGOFast(GameObject spellFlyGO )
    {
        if (spellFlyGO != null) Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        if (spellFlyGO != null) Global.WaiterDestroyer(spellFlyGO, .3f);
        creatureCanAttackTime = Time.time;
        _isCurrentAttackForTargetFinal = true;
    }
    
    /// <summary>
    /// Spawns the magical-barrier effect at the tower, registers it with the "newbattle" cleanup
    /// group, and pushes it onto the shared Global._commonSpellMagicbarrierEffs stack.
    /// </summary>
    public virtual  void  s_AI_tower_MultiArrow_SPELL_spellmagicalbarrier()
    {
        GameObject _pr = (GameObject)Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array
                                             (new System.Object[]{"newbattle", _pr }));
        Global._commonSpellMagicbarrierEffs.Push(_pr);
    }

    /// <summary>
    /// Spawns the call-to-arms effect 4.5 units above the tower, registers it for "newbattle"
    /// cleanup, and pushes it onto Global._commonSpellCalltoarmsEffs.
    /// </summary>
    public virtual  void  s_AI_tower_MultiArrow_SPELL_spellcalltoarms()
    {
        GameObject _pr = (GameObject)Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
        _pr.transform.position = new Vector3(_pr.transform.position.x, _pr.transform.position.y + 4.5f, _pr.transform.position.z);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array
                                             (new System.Object[]{"newbattle", _pr }));
        Global._commonSpellCalltoarmsEffs.Push(_pr);
    }

    /// <summary>
    /// Forces destruction by setting life to -10, and does the same to palingGO when isPaling is
    /// set. The actual death is started by Update's life poll, which runs only in automatic mode. A
    /// tower already marked dead is left unchanged.
    /// </summary>
    public virtual  void  s_AI_tower_MultiArrow_command_BrakeBuilding()
    {
        if (((s_CardParams)GetComponent("s_CardParams")).isDead == false)
        {
            if (((s_CardParams)GetComponent("s_CardParams")).isPaling)
            {
                ((s_CardParams)((s_CardParams)GetComponent("s_CardParams")).palingGO.GetComponent("s_CardParams")).life_CUR = -10;
                ((s_CardParams)GetComponent("s_CardParams")).life_CUR = -10;
            }
            else
            {
                ((s_CardParams)GetComponent("s_CardParams")).life_CUR = -10;
            }
        }
    }

    public void Main(){}
}
