/*
 * Runs a stationary trap that, while in automatic mode, polls for a live enemy standing on its own
 * row and cell, swallows it, and spends one charge per attack. Update drives everything: a polling
 * timer calls aiStateMashine, a cooldown timer re-arms creatureCanAttack, and a death check
 * removes the trap once life or charges run out. An attack runs as a coroutine whose start and end
 * flip _isCurrentAttackForTargetFinal, which pauses the cooldown while it plays. Nothing happens
 * until the BeginBeAutomaticBoy command is called.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class s_AI_tower_Kustarium : MonoBehaviour
{
    public bool creatureCanAttack;

    /// <summary>
    /// Start of the current cooldown; it is reset when the cooldown expires and again when an
    /// attack coroutine finishes.
    /// </summary>
    private float creatureCanAttackTime;

    /// <summary>
    /// Seconds between target polls are drawn from this range; with both defaults at 0.5 every poll
    /// is exactly 0.5 s apart.
    /// </summary>
    public float automaticMashineIntervalMin = 0.5f;

    public float automaticMashineIntervalMax = 0.5f;

    private bool isAutomaticMode;

    private float lastAutomaticMashineTime;

    private float automaticMashineIntervalReal;

    private GameObject _aiCurrentTarget;

    private float deathCheckTime;

    private float lastIdleMusikTime;

    /// <summary>
    /// False while an attack coroutine runs, so Update cannot re-arm creatureCanAttack mid-attack.
    /// </summary>
    private bool _isCurrentAttackForTargetFinal = true;

    /// <summary>
    /// Attacks left; each finished attack coroutine takes one, and reaching zero both blocks new
    /// attacks and triggers death.
    /// </summary>
    public int chargesFear = 5;

    public virtual void Start()
    {
        // Stamping the timers with the spawn time makes the first cooldown and death check count
        // from spawn rather than from zero.
        creatureCanAttackTime = (float)(Time.time);
        deathCheckTime = (float)(Time.time);
    }

    public virtual void s_AI_tower_Kustarium_command_BeginBeAutomaticBoy()
    {
        automaticMashineIntervalReal = (float)(UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax));
        isAutomaticMode = (bool)(true);
        lastAutomaticMashineTime = (float)(Time.time);
    }

    public virtual void s_AI_tower_Kustarium_command_StopBeAutomaticBoy()
    {
        isAutomaticMode = (bool)(false);
        lastAutomaticMashineTime = (float)(Time.time);
    }

    private void aiStateMashine()
    {
        _aiCurrentTarget = getOnDistanceEnemyForDamaging();

        // All five conditions must hold; a target that died or went mad since the last poll is
        // ignored even though it still matches the cell.
        if (_aiCurrentTarget != null && _aiCurrentTarget.GetComponent<s_NpcParams>().isDead == false && _aiCurrentTarget.GetComponent<s_NpcParams>().isMadness == false && creatureCanAttack == true && chargesFear > 0)
        {
            creatureCanAttack = (bool)(false);
            _isCurrentAttackForTargetFinal = (bool)(false);
            StartCoroutine(s_AI_tower_Kustarium_command_makeDamageForCurrentTarget());
        }

        // A fresh random interval is drawn on every poll, whether or not an attack started.
        automaticMashineIntervalReal = (float)(UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax));
        lastAutomaticMashineTime = (float)(Time.time);

    }

    public virtual void Update()
    {
        if (isAutomaticMode == true && GetComponent<s_CardParams>().isDead == false)
        {
            if ((Time.time - lastAutomaticMashineTime) > automaticMashineIntervalReal)
            {
                aiStateMashine();
                lastAutomaticMashineTime = (float)(Time.time);
            }

            // Example: with speedAttack 2, an attack ending at t=10 resets the timer, so
            // creatureCanAttack becomes true again after t=12, on the next poll.
            if (_isCurrentAttackForTargetFinal == true)
                if ((Time.time - creatureCanAttackTime) > GetComponent<s_CardParams>().speedAttack)
                {
                    creatureCanAttack = (bool)(true);
                    creatureCanAttackTime = (float)(Time.time);
                }

            //ПРОВЕРКА НА СМЕРТЬ
            if ((Time.time - deathCheckTime) > 0.1f)
            {
                // The coroutine sets isDead at once, which fails the outer isDead check, so death
                // starts only once.
                if (GetComponent<s_CardParams>().life_CUR <= 0 || chargesFear <= 0)
                    StartCoroutine(getToDeath());

                deathCheckTime = (float)(Time.time);
            }

            //ПРОИГРАТЬ МУЗЫКУ ИНЕРЬЕРА
            if ((Time.time - lastIdleMusikTime) > 10)
            {
                // lastIdleMusikTime starts at zero, so the first idle sound plays as soon as more
                // than 10 s have passed since scene start.
                lastIdleMusikTime = (float)(Time.time);
                Global._playSound(gameObject, "sound_obj_traps_kustarium_idle");
            }
        }
    }

    IEnumerator getToDeath()
    {
        GetComponent<s_CardParams>().isDead = (bool)(true);
        iTween.MoveTo(gameObject, new Hashtable {
            {"x", gameObject.transform.position.x },
            {"y", gameObject.transform.position.y-10},
            {"z", gameObject.transform.position.z },
            { "time", 3 },
    		{ "delay", 0 },
    		{ "easetype", "linear" }
    	});
        yield return new WaitForSeconds(0.8f);
        // Destroy takes effect at the end of the frame, so the GetComponent calls on the next line
        // still read this trap's row and cell to build the "row_cell" key.
        Destroy(gameObject);
        Global._traps.Remove(GetComponent<s_CardParams>().row + "_" + GetComponent<s_CardParams>().cell);
    }

    public virtual GameObject getOnDistanceEnemyForDamaging()
    {
        if (Global._mobs.ContainsKey(GetComponent<s_CardParams>().row.ToString()))
        {
            Hashtable dogg = (System.Collections.Hashtable)(Global._mobs[GetComponent<s_CardParams>().row.ToString()]);


            // The first matching mob in the Hashtable's enumeration order is returned; other mobs
            // on the same cell are left for later polls.
            foreach (DictionaryEntry edge in dogg)
            {
                GameObject GO = (GameObject)((((Hashtable)edge.Value)["go"]));

                if (GO != null)
                {
                    int npcCell = (int)GO.GetComponent<s_NpcParams>().cellForward;
                    int npcCellB = (int)GO.GetComponent<s_NpcParams>().cellBackward;

                    bool isDead = (bool)GO.GetComponent<s_NpcParams>().isDead;
                    bool isOzmob = GO.GetComponent<s_NpcParams>().label == "ozmonkey";
                    bool isDwarf = GO.GetComponent<s_NpcParams>().label == "dwarf";
                    bool passThis = false;
                    if (isDwarf && GO.GetComponent<s_AI_npc_Dwarf>()._isDwarfOnTheGround)
                        passThis = true; //ГНОМА НАДО РЕЗАТЬ ТОЛЬКО НА ЗЕМЛЕ

                    // Dwarves are only taken while on the ground; "ozmonkey" mobs are never taken;
                    // the match uses cellForward only.
                    if (isDwarf == false || (isDwarf==true && passThis==true))
                        if (isDead == false && !isOzmob && npcCell == GetComponent<s_CardParams>().cell)
                            return GO;
                }

            }
        }

        return null;
    }

    public virtual IEnumerator s_AI_tower_Kustarium_command_makeDamageForCurrentTarget()
    {
        Global._playSound(gameObject, "sound_obj_traps_kustarium_attack");

        float atime = (float)(GetComponent<s_CardAnimationDistribution>().setAnimation("attack"));

        if (_aiCurrentTarget != null)
        {

            Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_beeaten", _aiCurrentTarget);

            // Waits 0.2 s less than the attack animation; Abs keeps the wait non-negative, so an
            // animation of 0.1 s still waits 0.1 s.
            yield return new WaitForSeconds((float)(Mathf.Abs(atime - 0.2f)));

            Global._playSound(gameObject, "sound_obj_traps_kustarium_eat");

            GetComponent<s_CardAnimationDistribution>().setAnimation("digest");
            // The digest pause lasts a random time between damage_MIN and damage_MAX, so those
            // values act as seconds here.
            yield return new WaitForSeconds((float)(UnityEngine.Random.Range(GetComponent<s_CardParams>().damage_MIN, GetComponent<s_CardParams>().damage_MAX)));

            GetComponent<s_CardAnimationDistribution>().setAnimation("down");

            yield return new WaitForSeconds(0.1f);
            GetComponent<s_CardAnimationDistribution>().setAnimation("idle");
        }

        // The charge is spent even when there was no target, because the decrement sits outside
        // the null check.
        chargesFear--;

        creatureCanAttackTime = (float)(Time.time);
        _isCurrentAttackForTargetFinal = (bool)(true);

    }

    public virtual void s_AI_tower_Kustarium_command_BrakeBuilding()
    {
        if (GetComponent<s_CardParams>().isDead == false)
            if (GetComponent<s_CardParams>().isPaling == true)
            {
                // Setting life to -10 lets the next death check, within 0.1 s in automatic mode,
                // destroy the trap; a paling card also has its linked palingGO knocked to -10.
                GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR = (int)(-10);
                GetComponent<s_CardParams>().life_CUR = (int)(-10);
            }
            else
            {
                GetComponent<s_CardParams>().life_CUR = (int)(-10);
            }
    }
}
