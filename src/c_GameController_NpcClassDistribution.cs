/// <summary>
/// Forwards commands aimed at one NPC card GameObject to the AI component of that NPC's type. Every
/// method reads the label field from the card's s_NpcParams component and walks an if/else-if chain
/// of fixed lowercase strings. On a match it fetches the s_AI_npc_* component of that type and
/// calls the method for the command. Methods that return an iterator are started with
/// StartCoroutine on that NPC component, so the coroutine belongs to the NPC and not to this
/// controller. Each command handles its own set of labels, and a label outside that set does
/// nothing. The class keeps no state, so calls can come in any order.
/// </summary>
[System.Serializable]
public class c_GameController_NpcClassDistribution : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Empty constructor. There are no fields to set, because everything a command needs is reached
    /// through the card GameObject passed in.
    /// </summary>
    public c_GameController_NpcClassDistribution() {}
    /// <summary>
    /// Handles 13 labels, from woodsoldier to kinggnome, and calls each AI's stop method directly
    /// in the same frame. There is no null check here, so someCardGO must be non-null and must
    /// carry an s_NpcParams component, or reading label fails.
    /// </summary>
    public virtual void c_GameController_NpcClassDistribution_command_StopBeAutomaticBoy(UnityEngine.GameObject someCardGO)
    {
        // The label is read once into a local. The comparisons below use C# string ==, which is
        // ordinal and case-sensitive, so a label of "WoodSoldier" or "woodsoldier " (with a
        // trailing space) matches no branch and the call silently does nothing.
        var npcLabel = ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label;
        // Each branch trusts the label to agree with the attached component. If the label says
        // woodsoldier but no s_AI_npc_WoodSoldier is on the object, GetComponent yields null and
        // the method call on it throws.
        if (npcLabel == "woodsoldier") { ((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "woodcapral") { ((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "wooddrummer") { ((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "woodgeneral") { ((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "sabertoothedtiger") { ((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "froggnome") { ((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "ozmonkey") { ((s_AI_npc_OzMonkey)someCardGO.GetComponent(typeof(s_AI_npc_OzMonkey))).s_AI_npc_OzMonkey_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "dwarf") { ((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "dreven") { ((s_AI_npc_Dreven)someCardGO.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "mushroom") { ((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "jackpumpkinhead") { ((s_AI_npc_JackPumpkinhead)someCardGO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "pumpkin") { ((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_command_StopBeAutomaticBoy(); }
        else if (npcLabel == "kinggnome") { ((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_command_StopBeAutomaticBoy(); }
    }
    /// <summary>
    /// Mirror of the stop dispatcher, with the same 13 labels. Only the dwarf branch differs: its
    /// begin method returns an iterator, so it is run through StartCoroutine on the dwarf component
    /// rather than called directly. The other twelve run to completion before this method returns.
    /// </summary>
    public virtual void c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy(UnityEngine.GameObject someCardGO)
    {
        // Same single label read as the stop dispatcher. All branches compare against this cached
        // value, so s_NpcParams is fetched only once per call here.
        var npcLabel = ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label;
        // Labels are distinct strings, so at most one branch runs and the order of the chain does
        // not change the outcome.
        if (npcLabel == "woodsoldier") { ((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "woodcapral") { ((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "wooddrummer") { ((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "woodgeneral") { ((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "sabertoothedtiger") { ((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "froggnome") { ((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "ozmonkey") { ((s_AI_npc_OzMonkey)someCardGO.GetComponent(typeof(s_AI_npc_OzMonkey))).s_AI_npc_OzMonkey_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "dwarf") { ((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine(((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_command_BeginBeAutomaticBoy()); }
        else if (npcLabel == "dreven") { ((s_AI_npc_Dreven)someCardGO.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "mushroom") { ((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "jackpumpkinhead") { ((s_AI_npc_JackPumpkinhead)someCardGO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "pumpkin") { ((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy(); }
        else if (npcLabel == "kinggnome") { ((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_command_BeginBeAutomaticBoy(); }
    }
    /// <summary>
    /// Coroutine, so the caller must start it with StartCoroutine on some MonoBehaviour; calling it
    /// directly only builds the iterator and runs nothing. Only 9 labels are handled: woodsoldier,
    /// woodcapral, wooddrummer, woodgeneral, sabertoothedtiger, froggnome, mushroom, dwarf and
    /// pumpkin. For any other label the coroutine waits and then ends without effect.
    /// </summary>
    public virtual System.Collections.IEnumerator c_GameController_NpcClassDistribution_command_TOWER_beeaten(UnityEngine.GameObject someCardGO) {
        // The label is captured before the delay, so the branch taken reflects the label at call
        // time even if it changes during the wait. The GameObject itself is used again after the
        // wait, so it must still exist when the delay ends.
        var npcLabel = ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label;
        // Holds the reaction back 0.6 seconds. WaitForSeconds counts scaled time, so slowing or
        // pausing Time.timeScale stretches or halts this delay. If the MonoBehaviour running the
        // coroutine is disabled or destroyed meanwhile, the call below never happens.
        yield return new UnityEngine.WaitForSeconds(0.6f);
        // Each branch calls the NPC's eaten handler synchronously once the delay has passed.
        if (npcLabel == "woodsoldier") { ((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_beeaten(); }
        else if (npcLabel == "woodcapral") { ((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_beeaten(); }
        else if (npcLabel == "wooddrummer") { ((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_beeaten(); }
        else if (npcLabel == "woodgeneral") { ((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_beeaten(); }
        else if (npcLabel == "sabertoothedtiger") { ((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_command_beeaten(); }
        else if (npcLabel == "froggnome") { ((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_beeaten(); }
        else if (npcLabel == "mushroom") { ((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_command_beeaten(); }
        else if (npcLabel == "dwarf") { ((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_command_beeaten(); }
        else if (npcLabel == "pumpkin") { ((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_command_beeaten(); }
    }
    /// <summary>
    /// Tower slow effect. arr must hold a number at index 0 (the slow duration handed to the NPC)
    /// and the target GameObject at index 1. Handles 12 labels, all of the stop list except
    /// ozmonkey, and starts each NPC's freeze coroutine on that NPC's own component.
    /// </summary>
    public virtual void c_GameController_NpcClassDistribution_command_TOWER_somefreezing(UnityScript.Lang.Array arr)
    {
        // Converts the boxed element 0 to a float. An array shorter than two elements fails here
        // or on the next line before any NPC is touched.
        float slowtime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(arr[0]);
        // Explicit cast, so element 1 must be a GameObject or null; any other object type throws
        // InvalidCastException.
        UnityEngine.GameObject someCardGO = ((UnityEngine.GameObject)arr[1]);
        // A null target makes the whole command a no-op. Because the static type is GameObject,
        // Unity's overloaded != also treats an already destroyed object as null, so a target
        // destroyed before this call is skipped too.
        if (someCardGO != null)
        {
            // Every comparison fetches s_NpcParams again, so a kinggnome target costs twelve
            // lookups before it matches. The freeze coroutine is started on the NPC's component,
            // so it stops if that NPC is disabled or destroyed, independent of this controller.
            if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "woodsoldier") { ((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine(((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "woodcapral") { ((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine(((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "wooddrummer") { ((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine(((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "woodgeneral") { ((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine(((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger") { ((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).StartCoroutine(((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "froggnome") { ((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine(((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "dwarf") { ((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine(((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "dreven") { ((s_AI_npc_Dreven)someCardGO.GetComponent(typeof(s_AI_npc_Dreven))).StartCoroutine(((s_AI_npc_Dreven)someCardGO.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "mushroom") { ((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).StartCoroutine(((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "jackpumpkinhead") { ((s_AI_npc_JackPumpkinhead)someCardGO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).StartCoroutine(((s_AI_npc_JackPumpkinhead)someCardGO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "pumpkin") { ((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).StartCoroutine(((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_TOWER_somefreeze(slowtime)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "kinggnome") { ((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).StartCoroutine(((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_TOWER_somefreeze(slowtime)); }
        }
    }
    /// <summary>
    /// Tower hit reaction. inArr[0] is a boolean passed unchanged to gethitstrike, and inArr[1] is
    /// the target. Handles 13 labels. Five types with a hand (woodsoldier, woodcapral, wooddrummer,
    /// woodgeneral, froggnome) plus kinggnome may drop the hand instead of playing the hit. The
    /// other seven always start gethitstrike.
    /// </summary>
    public virtual void c_GameController_NpcClassDistribution_command_TOWER_strikevisualty(UnityScript.Lang.Array inArr)
    {
        // Unboxes element 0 to bool; the value must be a boxed boolean.
        bool strikeorHand = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(inArr[0]);
        // Element 1 must be a GameObject or null, with the same cast rule as the other
        // packed-argument commands.
        UnityEngine.GameObject someCardGO = ((UnityEngine.GameObject)inArr[1]);
        // Null or destroyed targets are skipped, so a hit landing on an NPC already removed has no
        // effect.
        if (someCardGO != null)
        {
            // Each hand-bearing branch picks exactly one reaction per hit: either the hand drop or
            // the hit animation, never both.
            if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "woodsoldier") 
            {
                // The hand drops when hasHand is true and current life is at most half of max.
                // Example with life_MAX 100: the threshold is 50, so life_CUR 50 starts
                // dropoffhand and 51 starts gethitstrike. If these fields are integers, an odd max
                // rounds down (max 15 gives threshold 7). When hasHand is false, every hit goes to
                // gethitstrike, and the bool is not passed to dropoffhand.
                if (((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).hasHand == true && ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_CUR <= ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_MAX / 2) { ((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine(((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_dropoffhand()); }
                else { ((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine(((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_gethitstrike(strikeorHand)); }
            }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "woodcapral") 
            {
                // Same half-life hand test as the woodsoldier branch. hasHand comes from
                // s_AI_npc_WoodCapral and life from the shared s_NpcParams.
                if (((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).hasHand == true && ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_CUR <= ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_MAX / 2) { ((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine(((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_dropoffhand()); }
                else { ((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine(((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_gethitstrike(strikeorHand)); }
            }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "wooddrummer") 
            {
                // Same hand test as the woodsoldier branch, applied to s_AI_npc_WoodDrummer.
                if (((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).hasHand == true && ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_CUR <= ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_MAX / 2) { ((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine(((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_dropoffhand()); }
                else { ((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine(((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_gethitstrike(strikeorHand)); }
            }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "woodgeneral") 
            {
                // Same hand test as the woodsoldier branch, applied to s_AI_npc_WoodGeneral.
                if (((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).hasHand == true && ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_CUR <= ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_MAX / 2) { ((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine(((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_dropoffhand()); }
                else { ((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine(((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_gethitstrike(strikeorHand)); }
            }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger") { ((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).StartCoroutine(((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_command_gethitstrike(strikeorHand)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "dwarf") { ((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine(((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_command_gethitstrike(strikeorHand)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "dreven") { ((s_AI_npc_Dreven)someCardGO.GetComponent(typeof(s_AI_npc_Dreven))).StartCoroutine(((s_AI_npc_Dreven)someCardGO.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_command_gethitstrike(strikeorHand)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "jackpumpkinhead") { ((s_AI_npc_JackPumpkinhead)someCardGO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).StartCoroutine(((s_AI_npc_JackPumpkinhead)someCardGO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_command_gethitstrike(strikeorHand)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "ozmonkey") { ((s_AI_npc_OzMonkey)someCardGO.GetComponent(typeof(s_AI_npc_OzMonkey))).StartCoroutine(((s_AI_npc_OzMonkey)someCardGO.GetComponent(typeof(s_AI_npc_OzMonkey))).s_AI_npc_OzMonkey_command_gethitstrike(strikeorHand)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "mushroom") { ((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).StartCoroutine(((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_command_gethitstrike(strikeorHand)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "pumpkin") { ((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).StartCoroutine(((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_command_gethitstrike(strikeorHand)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "froggnome") 
            {
                // Same half-life rule as the wood types. It sits after the plain branches, but
                // since labels are distinct its position does not change behaviour.
                if (((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).hasHand == true && ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_CUR <= ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_MAX / 2) { ((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine(((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_dropoffhand()); }
                else { ((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine(((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_gethitstrike(strikeorHand)); }
            }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "kinggnome") 
            {
                // Uses a configurable percentage instead of one half. The product is life_MAX
                // times the percentage, converted to float by the 1f factor and then divided by
                // 100f. Example: life_MAX 200 and config 30 give 6000 / 100 = 60, so life_CUR 60
                // drops the hand and 61 plays the hit. For ordinary numbers the negated > behaves
                // as <=, and a config of 50 reproduces the half rule without integer rounding.
                if (((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).hasHand == true && !(((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_CUR > ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).life_MAX * Global._kinggnome_tankdestroypercent_config * 1f/100f)) { ((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).StartCoroutine(((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_command_dropoffhand()); }
                else { ((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).StartCoroutine(((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_command_gethitstrike(strikeorHand)); }
            }
        }
    }
    /// <summary>
    /// Spell effect dispatcher. arr[0] is a Hashtable of spell parameters and arr[1] is the target.
    /// Handles 8 labels: woodsoldier, woodcapral, wooddrummer, woodgeneral, sabertoothedtiger,
    /// froggnome, dwarf and mushroom. Calls are synchronous, and any other label is ignored.
    /// </summary>
    public virtual void c_GameController_NpcClassDistribution_command_SPELL_spellmadness(UnityScript.Lang.Array arr)
    {
        // Element 0 must be a Hashtable or null. The same table instance is handed to the NPC
        // method, so any change it makes is visible to whoever built the array.
        System.Collections.Hashtable spell_params = ((System.Collections.Hashtable)arr[0]);
        // Element 1 must be a GameObject or null, or the cast throws before the null check.
        UnityEngine.GameObject c_GO = ((UnityEngine.GameObject)arr[1]);
        // Null or destroyed targets end the command here.
        if (c_GO != null) 
        {
            // Each branch calls the NPC's madness handler directly rather than as a coroutine, so
            // it finishes before the next branch test would run.
            if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "woodsoldier") { ((s_AI_npc_WoodSoldier)c_GO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_SPELL_spellmadness(spell_params); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "woodcapral") { ((s_AI_npc_WoodCapral)c_GO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_SPELL_spellmadness(spell_params); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "wooddrummer") { ((s_AI_npc_WoodDrummer)c_GO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_SPELL_spellmadness(spell_params); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "woodgeneral") { ((s_AI_npc_WoodGeneral)c_GO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_SPELL_spellmadness(spell_params); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger") { ((s_AI_npc_SaberToothedTiger)c_GO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_SPELL_spellmadness(spell_params); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "froggnome") { ((s_AI_npc_FrogGnome)c_GO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_SPELL_spellmadness(spell_params); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "dwarf") { ((s_AI_npc_Dwarf)c_GO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_SPELL_spellmadness(spell_params); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "mushroom") { ((s_AI_npc_MushRoom)c_GO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_SPELL_spellmadness(spell_params); }
        }
    }
    /// <summary>
    /// Spell freeze dispatcher with the same packed-argument shape as the madness command. Covers
    /// 13 labels, ozmonkey included. Each NPC's freeze handler is an iterator started on the NPC's
    /// own component.
    /// </summary>
    public virtual void c_GameController_NpcClassDistribution_command_SPELL_spellfreezing(UnityScript.Lang.Array arr)
    {
        // Element 0 must be a Hashtable or null. The same instance reaches every started
        // coroutine, so later changes to the table can be seen while the coroutine runs.
        System.Collections.Hashtable spell_params = ((System.Collections.Hashtable)arr[0]);
        // Element 1 must be a GameObject or null.
        UnityEngine.GameObject c_GO = ((UnityEngine.GameObject)arr[1]);
        // Skips null or destroyed targets, so a spell applied to a dead card does nothing.
        if (c_GO != null) 
        {
            // The coroutine is owned by the NPC component, so its freeze ends early if that NPC is
            // disabled or destroyed mid-effect.
            if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "woodsoldier") { ((s_AI_npc_WoodSoldier)c_GO.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine(((s_AI_npc_WoodSoldier)c_GO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "woodcapral") { ((s_AI_npc_WoodCapral)c_GO.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine(((s_AI_npc_WoodCapral)c_GO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "wooddrummer") { ((s_AI_npc_WoodDrummer)c_GO.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine(((s_AI_npc_WoodDrummer)c_GO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "woodgeneral") { ((s_AI_npc_WoodGeneral)c_GO.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine(((s_AI_npc_WoodGeneral)c_GO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger") { ((s_AI_npc_SaberToothedTiger)c_GO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).StartCoroutine(((s_AI_npc_SaberToothedTiger)c_GO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "froggnome") { ((s_AI_npc_FrogGnome)c_GO.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine(((s_AI_npc_FrogGnome)c_GO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "ozmonkey") { ((s_AI_npc_OzMonkey)c_GO.GetComponent(typeof(s_AI_npc_OzMonkey))).StartCoroutine(((s_AI_npc_OzMonkey)c_GO.GetComponent(typeof(s_AI_npc_OzMonkey))).s_AI_npc_OzMonkey_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "dwarf") { ((s_AI_npc_Dwarf)c_GO.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine(((s_AI_npc_Dwarf)c_GO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "dreven") { ((s_AI_npc_Dreven)c_GO.GetComponent(typeof(s_AI_npc_Dreven))).StartCoroutine(((s_AI_npc_Dreven)c_GO.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "jackpumpkinhead") { ((s_AI_npc_JackPumpkinhead)c_GO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).StartCoroutine(((s_AI_npc_JackPumpkinhead)c_GO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "mushroom") { ((s_AI_npc_MushRoom)c_GO.GetComponent(typeof(s_AI_npc_MushRoom))).StartCoroutine(((s_AI_npc_MushRoom)c_GO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "pumpkin") { ((s_AI_npc_Pumpkin)c_GO.GetComponent(typeof(s_AI_npc_Pumpkin))).StartCoroutine(((s_AI_npc_Pumpkin)c_GO.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_SPELL_spellfreezing(spell_params)); }
            else if (((s_NpcParams)c_GO.GetComponent(typeof(s_NpcParams))).label == "kinggnome") { ((s_AI_npc_KingGnome)c_GO.GetComponent(typeof(s_AI_npc_KingGnome))).StartCoroutine(((s_AI_npc_KingGnome)c_GO.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_SPELL_spellfreezing(spell_params)); }
        }
    }
    /// <summary>
    /// Sleep effect dispatcher. arr[0] is a number passed on as the sleep time, and arr[1] is the
    /// target. Handles the same 8 labels as the madness command and starts each NPC's sleep
    /// iterator on that NPC's component.
    /// </summary>
    public virtual void c_GameController_NpcClassDistribution_command_POPPY_sleeping(UnityScript.Lang.Array arr)
    {
        // Unboxes element 0 to float before the null check, so a malformed first element fails
        // even when the target is null.
        float later_sleep_time = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(arr[0]);
        // Element 1 must be a GameObject or null.
        UnityEngine.GameObject someCardGO = ((UnityEngine.GameObject)arr[1]);
        // A null or destroyed target makes the call a no-op.
        if (someCardGO != null) 
        {
            // Labels outside the eight listed fall through every branch without error.
            if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "woodsoldier") { ((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine(((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_POPPY_sleep(later_sleep_time)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "woodcapral") { ((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine(((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_POPPY_sleep(later_sleep_time)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "wooddrummer") { ((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine(((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_POPPY_sleep(later_sleep_time)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "woodgeneral") { ((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine(((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_POPPY_sleep(later_sleep_time)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger") { ((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).StartCoroutine(((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_POPPY_sleep(later_sleep_time)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "froggnome") { ((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine(((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_POPPY_sleep(later_sleep_time)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "dwarf") { ((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine(((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_POPPY_sleep(later_sleep_time)); }
            else if (((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label == "mushroom") { ((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).StartCoroutine(((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_POPPY_sleep(later_sleep_time)); }
        }
    }
    /// <summary>
    /// Empty body; invoking it has no effect.
    /// </summary>
    public virtual void Main() {}
}
