/*
 * Manages a wall tower's staged damage and death, reading health and state from a sibling
 * s_CardParams component. Update checks health at most every 0.1 seconds. It plays "death1" once
 * at two thirds of max life and "death2" once at one third. At zero or below it starts getToDeath,
 * which marks the card dead, sinks and destroys the object, and removes its "row_cell" key from
 * Global._towers. BrakeBuilding only drives life below zero, so the actual death is left to
 * Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class s_AI_tower_SuperWall : MonoBehaviour
{
    /// <summary>
    /// Time of the last health check; Start sets it, so the first check comes 0.1 seconds after
    /// start.
    /// </summary>
    private float deathCheckTime;
    public s_AI_tower_SuperWall()
    {
    }

    public virtual void Start()
    {
        this.deathCheckTime = Time.time;
    }

    public virtual void s_AI_tower_SuperWall_command_BeginBeAutomaticBoy()
    {
    }

    public virtual void s_AI_tower_SuperWall_command_StopBeAutomaticBoy()
    {
    }

    public virtual void Update()
    {
        if (!((s_CardParams) base.GetComponent(typeof(s_CardParams))).isDead && ((Time.time - this.deathCheckTime) > 0.1f))
        {
            // The branches are exclusive, so a drop from full life straight to zero takes three
            // checks: death1, then death2, then the death coroutine. For life_MAX 90 the
            // thresholds are 60 and 30.
            if ((((s_CardParams) base.GetComponent(typeof(s_CardParams))).life_CUR <= ((s_CardParams) base.GetComponent(typeof(s_CardParams))).life_MAX / 3 * 2) && !this.isDeath1)
            {
                this.isDeath1 = true;
                ((s_CardAnimationDistribution) base.GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death1");
            }
            else if ((((s_CardParams) base.GetComponent(typeof(s_CardParams))).life_CUR <= (((s_CardParams) base.GetComponent(typeof(s_CardParams))).life_MAX) / 3) && !this.isDeath2)
            {
                this.isDeath2 = true;
                ((s_CardAnimationDistribution) base.GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death2");
            }
            else if (((s_CardParams) base.GetComponent(typeof(s_CardParams))).life_CUR <= 0)
            {
                // getToDeath sets isDead at once, so the guard above stops Update from starting it
                // again.
                StartCoroutine_Auto(this.getToDeath());
            }
            this.deathCheckTime = Time.time;
        }
    }

    public virtual void s_AI_tower_SuperWall_command_GotMonkey()
    {
        ((s_CardParams) base.GetComponent(typeof(s_CardParams))).isDead = true;
        // The key is "row_cell", so row 2, cell 5 gives "2_5", the same key getToDeath removes;
        // this path does not destroy the object.
        Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams) base.GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams) base.GetComponent(typeof(s_CardParams))).cell.ToString()));
    }
    /// <summary>
    /// These flags keep each stage animation to a single play.
    /// </summary>
    private bool isDeath1 = false;
    private bool isDeath2 = false;
    private IEnumerator getToDeath()
    {
        ((s_CardParams) base.GetComponent(typeof(s_CardParams))).isDead = true;
        // The value returned by setAnimation is used as the wait in seconds before sinking.
        yield return new WaitForSeconds(((s_CardAnimationDistribution) base.GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
        Hashtable moveArgs = (Hashtable) new Hash();
        moveArgs.Add("x", base.gameObject.transform.position.x);
        // Moves the tower 10 units down over 2 seconds, but it is destroyed after 0.8 seconds.
        moveArgs.Add("y", base.gameObject.transform.position.y - 10f);
        moveArgs.Add("z", base.gameObject.transform.position.z);
        moveArgs.Add("time", 2);
        moveArgs.Add("delay", 0);
        moveArgs.Add("easetype", "linear");
        iTween.MoveTo(base.gameObject, moveArgs);
        yield return new WaitForSeconds(0.8f);
        UnityEngine.Object.Destroy(base.gameObject);
        // Unity defers Destroy to the end of the frame, so the component can still be read here.
        Global._towers.Remove(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_CardParams) base.GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams) base.GetComponent(typeof(s_CardParams))).cell.ToString()));
    }

    public virtual void s_AI_tower_SuperWall_SPELL_spellmagicalbarrier()
    {
        GameObject che = (GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), base.transform.position, Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {"newbattle", che}));
        Global._commonSpellMagicbarrierEffs.Push(che);
    }

    public virtual void s_AI_tower_SuperWall_command_BrakeBuilding()
    {
        if (!((s_CardParams) base.GetComponent(typeof(s_CardParams))).isDead)
        {
            // When isPaling is set, the linked palingGO card is also forced to -10, so both die
            // together.
            if (((s_CardParams) base.GetComponent(typeof(s_CardParams))).isPaling)
            {
                ((s_CardParams) ((s_CardParams) base.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
                ((s_CardParams) base.GetComponent(typeof(s_CardParams))).life_CUR = -10;
            }
            else
            {
                ((s_CardParams) base.GetComponent(typeof(s_CardParams))).life_CUR = -10;
            }
        }
    }

    public virtual void Main()
    {
    }
}
