/*
 * A tower AI that, while automatic mode is on, periodically picks an eligible mob in its own row
 * and shoots a projectile at it. Update runs three timers: the target-selection tick, an attack
 * cooldown, and a death check every tenth of a second. The shot coroutine plays the attack
 * animation, waits, spawns the projectile, and go_fire_effects re-aims it at the target's HITPOINT
 * child up to five times before applying damage. Both destroy helpers reset the cooldown clock and
 * mark the attack final, and only then can Update re-arm the tower.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class s_AI_tower_Balista : MonoBehaviour
{
    /// <summary>
    /// Starts both clocks at spawn time, so the first cooldown and the first death check are
    /// measured from here.
    /// </summary>
    public virtual void Start()
    {
        creatureCanAttackTime = Time.time;
        deathCheckTime = Time.time;
    }

    /// <summary>
    /// Draws a fresh interval and resets the tick clock, so the first target selection happens one
    /// interval after switching on.
    /// </summary>
    public virtual void s_AI_tower_Balista_command_BeginBeAutomaticBoy()
    {
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// While this is off, Update returns at once, so there is no targeting, no cooldown re-arm and
    /// no death check.
    /// </summary>
    public virtual void s_AI_tower_Balista_command_StopBeAutomaticBoy()
    {
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Fires only when a real enemy was found, the target is neither dead nor isMadness, and the
    /// cooldown is open. Clearing both flags before starting the coroutine blocks further shots
    /// until a destroy helper marks the attack final and the cooldown elapses.
    /// </summary>
    private void aiStateMashine()
    {
        var targetInfo = getOnDistanceEnemyForDamaging();
        _aiCurrentTarget = (GameObject)targetInfo[0];
        _aiCurrentTarget_flag = (bool)targetInfo[1];
        // The fallback empty enemy always comes with a false flag, so the check fails before any
        // GetComponent call on it.
        if (_aiCurrentTarget_flag && _aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
        {
            creatureCanAttack = false;
            _isCurrentAttackForTargetFinal = false;
            StartCoroutine_Auto(s_AI_tower_Balista_command_makeDamageForCurrentTarget());
        }

        // The interval is redrawn on every tick, whether or not a shot was fired.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        lastAutomaticMashineTime = Time.time;
    }

    public virtual void Update()
    {
        // Once getToDeath or GotMonkey sets isDead, every later frame stops here, so the death
        // coroutine is started only once.
        if (!isAutomaticMode || ((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
            return;
        if ((Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal))
        {
            aiStateMashine();
            lastAutomaticMashineTime = Time.time;
        }

        // The cooldown is measured from the moment the last shot resolved, not from when it was
        // launched. With speedAttack 2, a shot that ends at t=2.5 reopens attacking after t=4.5.
        if ((Time.time - creatureCanAttackTime > ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack) && _isCurrentAttackForTargetFinal)
        {
            creatureCanAttack = true;
            creatureCanAttackTime = Time.time;
        }

        // Polls health every 0.1 s instead of every frame.
        if ((Time.time - deathCheckTime > 0.1f))
        {
            if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= 0)
                StartCoroutine_Auto(getToDeath());
            deathCheckTime = Time.time;
        }
    }

    /// <summary>
    /// Marks the tower dead and removes its "row_cell" entry from Global._towers without destroying
    /// the object.
    /// </summary>
    public virtual void s_AI_tower_Balista_command_GotMonkey()
    {
        ((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
        (Global._towers as Hashtable).Remove((((s_CardParams)GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams)GetComponent(typeof(s_CardParams))).cell));
    }

    /// <summary>
    /// isDead is set first so Update stops at once. The first wait lasts as long as the value
    /// setAnimation returns for "death".
    /// </summary>
    private IEnumerator getToDeath()
    {
        ((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
        yield return new WaitForSeconds((((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death")));
        yield return new WaitForSeconds(0.2f);
        // Unity defers Destroy to the end of the frame, so the next line can still read row and
        // cell from the component.
        Destroy(gameObject);
        (Global._towers as Hashtable).Remove((((s_CardParams)GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams)GetComponent(typeof(s_CardParams))).cell));
    }

    /// <summary>
    /// Scans the mobs of the tower's row and returns [target, found]. Dwarfs count only while on
    /// the ground, and dead or scared mobs are skipped.
    /// </summary>
    public virtual UnityScript.Lang.Array getOnDistanceEnemyForDamaging()
    {
        GameObject goEnemyForDmgTmp = null;
        bool _flag_enemy_on_dist = false;
        int cell_new = -2;
        // Global._mobs is keyed by the row as a string, and each value holds the mob GameObject
        // under "go".
        foreach (System.Collections.DictionaryEntry param in ((Hashtable)Global._mobs[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()]) as Hashtable)
        {
            int cell_2 = ((s_NpcParams)(((Hashtable)param.Value)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
            bool isDeadMobNow = ((s_NpcParams)(((Hashtable)param.Value)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
            bool isScared = ((s_NpcParams)(((Hashtable)param.Value)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isScared;
            bool isDwarf = ((s_NpcParams)(((Hashtable)param.Value)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "dwarf" ? true : false;
            bool isDOTG = false;
            if (isDwarf && ((s_AI_npc_Dwarf)(((Hashtable)param.Value)["go"] as GameObject).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
                isDOTG = true;
            if (!isDwarf || isDwarf && isDOTG != false)
                if (!isDeadMobNow && !isScared)
                    if (cell_2 <= ((s_CardParams)GetComponent(typeof(s_CardParams))).cell && cell_2 > cell_new && cell_2 >= -1)
                    {
                        cell_new = cell_2;
                        goEnemyForDmgTmp = (GameObject)((Hashtable)param.Value)["go"];
                        _flag_enemy_on_dist = true;
                    }
        }

        // With no match, the row's empty-enemy object is returned, and the flag stays false.
        if (goEnemyForDmgTmp == null)
            goEnemyForDmgTmp = (GameObject)Global._battleEmptyEnemy[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
        return new UnityScript.Lang.Array(new object[]{goEnemyForDmgTmp, _flag_enemy_on_dist});
    }

    /// <summary>
    /// The target is checked again after the 1.8 s wind-up because it may be destroyed in the
    /// meantime. When no shot happens, destroyFireballSpellGO(null) still re-arms the cooldown so
    /// the tower does not lock up.
    /// </summary>
    public virtual IEnumerator s_AI_tower_Balista_command_makeDamageForCurrentTarget()
    {
        if (_aiCurrentTarget != null)
        {
            ((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
            yield return new WaitForSeconds(1.8f);
            if (_aiCurrentTarget != null)
            {
                Global._playSound(gameObject, "sound_obj_towers_balista_attack");
                // The projectile spawns 4 units right of and 3.3 units above the tower.
                GameObject spellFlyGO = (GameObject)Instantiate(Global.gass.Load("spells_arrow_fly"), new Vector3(gameObject.transform.position.x + 4, gameObject.transform.position.y + 3.3f, gameObject.transform.position.z), Quaternion.identity);
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellFlyGO));
                // A depth of 5 limits how many times the flight is re-aimed.
                StartCoroutine_Auto(go_fire_effects(spellFlyGO, 5));
            }
            else
                destroyFireballSpellGO(null);
        }
        else
            destroyFireballSpellGO(null);
    }

    /// <summary>
    /// Each pass measures the distance to the target's HITPOINT again. If it is still beyond
    /// explosion_fireDistance and depth remains, the projectile tweens there linearly and a new
    /// pass starts. Once depth reaches 0, the hit branch runs whatever the distance.
    /// </summary>
    private IEnumerator go_fire_effects(GameObject spellFlyGO, int depth)
    {
        float fireDistance = 0;
        if (_aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead)
        {
            // If the projectile is past the target's x by more than Global._offset_shell_charge,
            // the target becomes the row's empty enemy.
            if (spellFlyGO.transform.position.x - Global._offset_shell_charge > _aiCurrentTarget.transform.position.x)
            {
                _aiCurrentTarget = (GameObject)Global._battleEmptyEnemy[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
            }

            GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT");
            fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
            if (fireDistance > explosion_fireDistance && depth > 0)
            {
                // Flight time is distance over speed. For example, 40 units at 80 gives 0.5 s.
                var someTime = fireDistance * 1f / (fireBallSpeed * 1f);
                iTween.Stop(spellFlyGO);
                iTween.MoveTo(spellFlyGO, new Hashtable() { { "x", hitpoint.transform.position.x }, { "y", hitpoint.transform.position.y }, { "z", hitpoint.transform.position.z }, { "time", someTime }, { "delay", (0) }, { "orienttopath", true }, { "easetype", "linear" } });
                yield return new WaitForSeconds(someTime);
                StartCoroutine_Auto(go_fire_effects(spellFlyGO, depth - 1));
            }
            else if (_aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead)
            {
                // Attaches the projectile to the target's hitpoint so it moves with the mob.
                spellFlyGO.transform.parent = (Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT")).transform;
                spellFlyGO.transform.localPosition = Vector3.zero;
                var labelWho = ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).label;
                // The scale is 1 for label "woodgeneral" and 100 for every other label.
                if (labelWho == "woodgeneral")
                    spellFlyGO.transform.localScale = new Vector3(1, 1, 1);
                else
                    spellFlyGO.transform.localScale = new Vector3(100, 100, 100);
                spellFlyGO.transform.localPosition = Vector3.zero;
                // Random tilt and spin, turned 180 degrees for mobs that have isForwardGoing set.
                spellFlyGO.transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(-25f, 25f), ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing ? 180 : 0, UnityEngine.Random.Range(0, 300f));
                spellFlyGO.transform.localPosition = Vector3.zero;
                GameObject spellBumGO = (GameObject)Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget.transform.position.x, _aiCurrentTarget.transform.position.y + 0.4f, _aiCurrentTarget.transform.position.z), Quaternion.identity);
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattleeffects", spellBumGO));
                // Random damage between damage_MIN and damage_MAX, floored, then passed through
                // the call-to-arms adjustment.
                var damage = Mathf.FloorToInt(UnityEngine.Random.Range(((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MAX));
                damage = Global.increaseDamageForSpellCallToArms(damage);
                Global._playSound(_aiCurrentTarget, "sound_obj_towers_balista_hit");
                // The crit is worked out before the health is reduced, so it sees the target's
                // health before the hit. Here it only goes to the strike-visual message and does
                // not change the damage.
                var isCrit = Global._calculateCritHit(((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_MAX);
                ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR -= damage;
                Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(isCrit, _aiCurrentTarget));
                iTween.Stop(spellFlyGO);
                // Marks the attack final at impact, so the cooldown starts before the explosion
                // cleanup below ends.
                destroyFireballSpellGO(spellFlyGO);
                // The explosion's emitters are turned off after 0.5 s, and the object is destroyed
                // after a further 5 s.
                yield return new WaitForSeconds(0.5f);
                if (spellBumGO != null)
                    Global.TurnOffEmittersHierarchy(spellBumGO.transform);
                if (spellBumGO != null)
                    Global.WaiterDestroyer(spellBumGO, 5);
            }
            else
                destroyFireballSpellGOFast(spellFlyGO);
        }
        else
            destroyFireballSpellGOFast(spellFlyGO);
    }

    /// <summary>
    /// Destroys after 12 s. Both helpers set creatureCanAttackTime and
    /// _isCurrentAttackForTargetFinal, and these two values are what re-arm the tower.
    /// </summary>
    private void destroyFireballSpellGO(GameObject spellFlyGO)
    {
        if (spellFlyGO != null)
            Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        if (spellFlyGO != null)
            Global.WaiterDestroyer(spellFlyGO, 12);
        creatureCanAttackTime = Time.time;
        _isCurrentAttackForTargetFinal = true;
    }

    /// <summary>
    /// Same as destroyFireballSpellGO with a 0.3 s delay. It is used when the target is gone or
    /// dead.
    /// </summary>
    private void destroyFireballSpellGOFast(GameObject spellFlyGO)
    {
        if (spellFlyGO != null)
            Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        if (spellFlyGO != null)
            Global.WaiterDestroyer(spellFlyGO, 0.3f);
        creatureCanAttackTime = Time.time;
        _isCurrentAttackForTargetFinal = true;
    }

    /// <summary>
    /// Registers the effect with the "newbattle" destroy group and pushes it onto a shared global
    /// stack.
    /// </summary>
    public virtual void s_AI_tower_Balista_SPELL_spellmagicalbarrier()
    {
        GameObject go = (GameObject)Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", go));
        Global._commonSpellMagicbarrierEffs.Push(go);
    }

    public virtual void s_AI_tower_Balista_SPELL_spellcalltoarms()
    {
        GameObject go = (GameObject)Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
        // The call-to-arms effect is raised 4.5 units above the tower.
        go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y + 4.5f, go.transform.position.z);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", go));
        Global._commonSpellCalltoarmsEffs.Push(go);
    }

    /// <summary>
    /// Sets life to -10 so the next death check starts getToDeath, but that check runs only while
    /// automatic mode is on. A paling tower also breaks its palingGO.
    /// </summary>
    public virtual void s_AI_tower_Balista_command_BrakeBuilding()
    {
        if (!((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
            if (((s_CardParams)GetComponent(typeof(s_CardParams))).isPaling)
            {
                ((s_CardParams)((s_CardParams)GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
                ((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR = -10;
            }
            else
                ((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR = -10;
    }

    public virtual void Main()
    {
    }

    /// <summary>
    /// With min equal to max, the tick is fixed at 0.5 s. Both attack flags start true, so the
    /// first eligible tick fires.
    /// </summary>
    public s_AI_tower_Balista()
    {
        this.creatureCanAttack = true;
        this.automaticMashineIntervalMin = 0.5f;
        this.automaticMashineIntervalMax = 0.5f;
        this._isCurrentAttackForTargetFinal = true;
        this.fireBallSpeed = 80f;
        this.explosion_fireDistance = 0.5f;
    }

    /// <summary>
    /// Cleared when a shot starts. Update sets it again once the shot is final and speedAttack has
    /// elapsed.
    /// </summary>
    public bool creatureCanAttack;
    private float creatureCanAttackTime;
    public float automaticMashineIntervalMin;
    public float automaticMashineIntervalMax;
    private bool isAutomaticMode;
    private float lastAutomaticMashineTime;
    private float automaticMashineIntervalReal;
    /// <summary>
    /// Shared by aiStateMashine, the shot coroutine and go_fire_effects. Any of them may see it
    /// replaced or destroyed between frames.
    /// </summary>
    private GameObject _aiCurrentTarget;
    private bool _aiCurrentTarget_flag;
    private float deathCheckTime;
    /// <summary>
    /// False while a projectile is in flight, which blocks the cooldown from re-arming.
    /// </summary>
    private bool _isCurrentAttackForTargetFinal;
    private float fireBallSpeed;
    /// <summary>
    /// Within this distance of the hitpoint, the projectile counts as arrived.
    /// </summary>
    private float explosion_fireDistance;
}
