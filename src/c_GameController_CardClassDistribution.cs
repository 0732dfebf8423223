/// <summary>
/// Sends a per-card command to the tower-specific script that carries it out, choosing that script
/// by the label string in the card's s_CardParams component. Each public method reads that label
/// and walks an if/else-if chain of exact string comparisons. On the first match it fetches the
/// matching s_AI_tower_* component from the same GameObject and calls that component's method of
/// the same command name. A label with no branch makes the call do nothing, and each method accepts
/// a different set of labels. The class keeps no state between calls, so the methods can be called
/// in any order, but each card's label and attached tower script must agree.
/// </summary>
[System.Serializable]
public class c_GameController_CardClassDistribution : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Forwards StopBeAutomaticBoy to the card's tower script. It accepts the same 16 labels, in
    /// the same order, as the Begin method below, so any tower that one reaches the other reaches
    /// too. someCardGO is used without a null check, unlike in the two SPELL methods, so passing
    /// null fails on the first lookup.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_StopBeAutomaticBoy(UnityEngine.GameObject someCardGO)
    {
        // The label is read once into a local and reused by every comparison. The card must carry
        // an s_CardParams component, because its label field is read without checking that the
        // lookup found one.
        System.String towertag = ((s_CardParams)(object)someCardGO.GetComponent(typeof(s_CardParams))).label;
        // string == compares ordinally and is case-sensitive. "balista" matches, but "Balista" or
        // "balista " falls through every branch, and the method returns having done nothing. Each
        // branch casts GetComponent's result to the tower type. If the label names a script the
        // GameObject lacks, the lookup yields null and the method call on it throws, so label and
        // component must be kept in step.
        if (towertag == "managenerator")
            ((s_AI_tower_ManaGenerator)(object)someCardGO.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_command_StopBeAutomaticBoy();
        else if (towertag == "lodgemunchkins")
            ((s_AI_tower_LodgeMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_command_StopBeAutomaticBoy();
        else if (towertag == "towermunchkins")
            ((s_AI_tower_TowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_command_StopBeAutomaticBoy();
        else if (towertag == "icetowermunchkins")
            ((s_AI_tower_IcetowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_command_StopBeAutomaticBoy();
        else if (towertag == "balista")
            ((s_AI_tower_Balista)(object)someCardGO.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_command_StopBeAutomaticBoy();
        else if (towertag == "mine")
            ((s_AI_tower_Mine)(object)someCardGO.GetComponent(typeof(s_AI_tower_Mine))).s_AI_tower_Mine_command_StopBeAutomaticBoy();
        else if (towertag == "scaredowl")
            ((s_AI_tower_ScaredOwl)(object)someCardGO.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_command_StopBeAutomaticBoy();
        else if (towertag == "flamethrower")
            ((s_AI_tower_FlameThrower)(object)someCardGO.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_command_StopBeAutomaticBoy();
        else if (towertag == "poppylawn")
            ((s_AI_tower_PoppyLawn)(object)someCardGO.GetComponent(typeof(s_AI_tower_PoppyLawn))).s_AI_tower_PoppyLawn_command_StopBeAutomaticBoy();
        else if (towertag == "spike")
            ((s_AI_tower_Spike)(object)someCardGO.GetComponent(typeof(s_AI_tower_Spike))).s_AI_tower_Spike_command_StopBeAutomaticBoy();
        else if (towertag == "simplewall")
            ((s_AI_tower_SimpleWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_command_StopBeAutomaticBoy();
        else if (towertag == "superwall")
            ((s_AI_tower_SuperWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_command_StopBeAutomaticBoy();
        else if (towertag == "kustarium")
            ((s_AI_tower_Kustarium)(object)someCardGO.GetComponent(typeof(s_AI_tower_Kustarium))).s_AI_tower_Kustarium_command_StopBeAutomaticBoy();
        else if (towertag == "forpost")
            ((s_AI_tower_Forpost)(object)someCardGO.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_command_StopBeAutomaticBoy();
        else if (towertag == "startower")
            ((s_AI_tower_StarTower)(object)someCardGO.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_command_StopBeAutomaticBoy();
        else if (towertag == "multiarrow")
            ((s_AI_tower_MultiArrow)(object)someCardGO.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_command_StopBeAutomaticBoy();
    }
    /// <summary>
    /// Counterpart of the Stop method above, with identical labels in identical order. A label
    /// added to only one of these two chains would let that tower be started but not stopped
    /// through this class, or the reverse, so both chains should change together.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_BeginBeAutomaticBoy(UnityEngine.GameObject someCardGO)
    {
        // Example: for a card labelled "balista", the first four comparisons fail and the fifth
        // matches. Only s_AI_tower_Balista_command_BeginBeAutomaticBoy runs, and the rest of the
        // chain is skipped.
        System.String towertag = ((s_CardParams)(object)someCardGO.GetComponent(typeof(s_CardParams))).label;
        // Each label literal appears only once in the chain. Branch order therefore decides only
        // how many comparisons run before a match, not which branch is taken.
        if (towertag == "managenerator")
            ((s_AI_tower_ManaGenerator)(object)someCardGO.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_command_BeginBeAutomaticBoy();
        else if (towertag == "lodgemunchkins")
            ((s_AI_tower_LodgeMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_command_BeginBeAutomaticBoy();
        else if (towertag == "towermunchkins")
            ((s_AI_tower_TowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_command_BeginBeAutomaticBoy();
        else if (towertag == "icetowermunchkins")
            ((s_AI_tower_IcetowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_command_BeginBeAutomaticBoy();
        else if (towertag == "balista")
            ((s_AI_tower_Balista)(object)someCardGO.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_command_BeginBeAutomaticBoy();
        else if (towertag == "mine")
            ((s_AI_tower_Mine)(object)someCardGO.GetComponent(typeof(s_AI_tower_Mine))).s_AI_tower_Mine_command_BeginBeAutomaticBoy();
        else if (towertag == "scaredowl")
            ((s_AI_tower_ScaredOwl)(object)someCardGO.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_command_BeginBeAutomaticBoy();
        else if (towertag == "flamethrower")
            ((s_AI_tower_FlameThrower)(object)someCardGO.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_command_BeginBeAutomaticBoy();
        else if (towertag == "poppylawn")
            ((s_AI_tower_PoppyLawn)(object)someCardGO.GetComponent(typeof(s_AI_tower_PoppyLawn))).s_AI_tower_PoppyLawn_command_BeginBeAutomaticBoy();
        else if (towertag == "spike")
            ((s_AI_tower_Spike)(object)someCardGO.GetComponent(typeof(s_AI_tower_Spike))).s_AI_tower_Spike_command_BeginBeAutomaticBoy();
        else if (towertag == "simplewall")
            ((s_AI_tower_SimpleWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_command_BeginBeAutomaticBoy();
        else if (towertag == "superwall")
            ((s_AI_tower_SuperWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_command_BeginBeAutomaticBoy();
        else if (towertag == "kustarium")
            ((s_AI_tower_Kustarium)(object)someCardGO.GetComponent(typeof(s_AI_tower_Kustarium))).s_AI_tower_Kustarium_command_BeginBeAutomaticBoy();
        else if (towertag == "forpost")
            ((s_AI_tower_Forpost)(object)someCardGO.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_command_BeginBeAutomaticBoy();
        else if (towertag == "startower")
            ((s_AI_tower_StarTower)(object)someCardGO.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_command_BeginBeAutomaticBoy();
        else if (towertag == "multiarrow")
            ((s_AI_tower_MultiArrow)(object)someCardGO.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_command_BeginBeAutomaticBoy();
    }
    /// <summary>
    /// Accepts the widest label set of the class: 17 labels, being the 16 of the BeAutomaticBoy
    /// methods plus "catapult". Catapult's branch is last, so a catapult card is compared against
    /// all 16 other labels before it matches.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_BrakeBuilding(UnityEngine.GameObject someCardGO)
    {
        // As in the methods above, a null someCardGO fails at this line, because the parameter is
        // not checked before GetComponent is called on it.
        System.String towertag = ((s_CardParams)(object)someCardGO.GetComponent(typeof(s_CardParams))).label;
        // "catapult" has a branch here but none in either BeAutomaticBoy method. A catapult card
        // passed to those methods does nothing, while passed here it reaches
        // s_AI_tower_Catapult_command_BrakeBuilding.
        if (towertag == "managenerator")
            ((s_AI_tower_ManaGenerator)(object)someCardGO.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_command_BrakeBuilding();
        else if (towertag == "lodgemunchkins")
            ((s_AI_tower_LodgeMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_command_BrakeBuilding();
        else if (towertag == "towermunchkins")
            ((s_AI_tower_TowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_command_BrakeBuilding();
        else if (towertag == "icetowermunchkins")
            ((s_AI_tower_IcetowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_command_BrakeBuilding();
        else if (towertag == "balista")
            ((s_AI_tower_Balista)(object)someCardGO.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_command_BrakeBuilding();
        else if (towertag == "mine")
            ((s_AI_tower_Mine)(object)someCardGO.GetComponent(typeof(s_AI_tower_Mine))).s_AI_tower_Mine_command_BrakeBuilding();
        else if (towertag == "scaredowl")
            ((s_AI_tower_ScaredOwl)(object)someCardGO.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_command_BrakeBuilding();
        else if (towertag == "flamethrower")
            ((s_AI_tower_FlameThrower)(object)someCardGO.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_command_BrakeBuilding();
        else if (towertag == "poppylawn")
            ((s_AI_tower_PoppyLawn)(object)someCardGO.GetComponent(typeof(s_AI_tower_PoppyLawn))).s_AI_tower_PoppyLawn_command_BrakeBuilding();
        else if (towertag == "spike")
            ((s_AI_tower_Spike)(object)someCardGO.GetComponent(typeof(s_AI_tower_Spike))).s_AI_tower_Spike_command_BrakeBuilding();
        else if (towertag == "simplewall")
            ((s_AI_tower_SimpleWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_command_BrakeBuilding();
        else if (towertag == "superwall")
            ((s_AI_tower_SuperWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_command_BrakeBuilding();
        else if (towertag == "kustarium")
            ((s_AI_tower_Kustarium)(object)someCardGO.GetComponent(typeof(s_AI_tower_Kustarium))).s_AI_tower_Kustarium_command_BrakeBuilding();
        else if (towertag == "forpost")
            ((s_AI_tower_Forpost)(object)someCardGO.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_command_BrakeBuilding();
        else if (towertag == "startower")
            ((s_AI_tower_StarTower)(object)someCardGO.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_command_BrakeBuilding();
        else if (towertag == "multiarrow")
            ((s_AI_tower_MultiArrow)(object)someCardGO.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_command_BrakeBuilding();
        else if (towertag == "catapult")
            ((s_AI_tower_Catapult)(object)someCardGO.GetComponent(typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_command_BrakeBuilding();
    }
    /// <summary>
    /// Applies spellmagicalbarrier to a single tower through its own script. It accepts 13 labels;
    /// "mine", "poppylawn", "spike" and "kustarium" have no branch, so the call on such a tower
    /// does nothing. Unlike the command methods, it re-reads the label with a fresh GetComponent
    /// for every comparison instead of caching it in a local.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_SPELL_spellmagicalbarrier(UnityEngine.GameObject towergo)
    {
        // The null guard covers the whole chain. The braceless if below and its else-if branches
        // form one statement nested under this if, so a null towergo skips every comparison.
        // Because towergo is a UnityEngine.Object, this != uses Unity's overloaded equality, which
        // also treats a destroyed GameObject as null.
        if (towergo != null)
            if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "lodgemunchkins")
                ((s_AI_tower_LodgeMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "towermunchkins")
                ((s_AI_tower_TowerMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "managenerator")
                ((s_AI_tower_ManaGenerator)(object)towergo.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "icetowermunchkins")
                ((s_AI_tower_IcetowerMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "balista")
                ((s_AI_tower_Balista)(object)towergo.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "scaredowl")
                ((s_AI_tower_ScaredOwl)(object)towergo.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "flamethrower")
                ((s_AI_tower_FlameThrower)(object)towergo.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "simplewall")
                ((s_AI_tower_SimpleWall)(object)towergo.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "superwall")
                ((s_AI_tower_SuperWall)(object)towergo.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "forpost")
                ((s_AI_tower_Forpost)(object)towergo.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "startower")
                ((s_AI_tower_StarTower)(object)towergo.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "multiarrow")
                ((s_AI_tower_MultiArrow)(object)towergo.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_SPELL_spellmagicalbarrier();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "catapult")
                ((s_AI_tower_Catapult)(object)towergo.GetComponent(typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_SPELL_spellmagicalbarrier();
    }
    /// <summary>
    /// Applies spellcalltoarms to a single tower through its own script. It accepts 11 labels:
    /// "mine", "scaredowl", "poppylawn", "simplewall", "superwall" and "kustarium" have no branch.
    /// "spike" is handled here although the magical-barrier method above ignores it.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_SPELL_spellcalltoarms(UnityEngine.GameObject towergo)
    {
        // Same braceless nesting as the magical-barrier method, so a null towergo returns at once.
        // Because the label is looked up again in every condition, a card matched late costs one
        // GetComponent per comparison tried. For example, "catapult" is the eleventh test and
        // costs eleven lookups. The result matches a cached read, since no branch runs until one
        // has matched.
        if (towergo != null)
            if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "lodgemunchkins")
                ((s_AI_tower_LodgeMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "towermunchkins")
                ((s_AI_tower_TowerMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "managenerator")
                ((s_AI_tower_ManaGenerator)(object)towergo.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "icetowermunchkins")
                ((s_AI_tower_IcetowerMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "balista")
                ((s_AI_tower_Balista)(object)towergo.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "flamethrower")
                ((s_AI_tower_FlameThrower)(object)towergo.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "spike")
                ((s_AI_tower_Spike)(object)towergo.GetComponent(typeof(s_AI_tower_Spike))).s_AI_tower_Spike_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "forpost")
                ((s_AI_tower_Forpost)(object)towergo.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "startower")
                ((s_AI_tower_StarTower)(object)towergo.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "multiarrow")
                ((s_AI_tower_MultiArrow)(object)towergo.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_SPELL_spellcalltoarms();
            else if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "catapult")
                ((s_AI_tower_Catapult)(object)towergo.GetComponent(typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_SPELL_spellcalltoarms();
    }
    /// <summary>
    /// Forwards GotMonkey to the card's tower script. It accepts 14 labels; "poppylawn", "spike"
    /// and "kustarium" have no branch, so those cards ignore the call. someCardGO is not
    /// null-checked.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_GotMonkey(UnityEngine.GameObject someCardGO)
    {
        // The label order differs from the other command methods. "mine" is the tenth comparison
        // here, after "superwall", but the sixth in the BeAutomaticBoy and BrakeBuilding chains.
        // This changes only how many tests run before the match, not which tower method is called.
        System.String towertag = ((s_CardParams)(object)someCardGO.GetComponent(typeof(s_CardParams))).label;
        // Supporting a new tower type in this method takes a branch with its exact label literal
        // and the matching component type. A card whose label is not listed here still passes
        // through every comparison and then silently does nothing.
        if (towertag == "managenerator")
            ((s_AI_tower_ManaGenerator)(object)someCardGO.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_command_GotMonkey();
        else if (towertag == "lodgemunchkins")
            ((s_AI_tower_LodgeMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_command_GotMonkey();
        else if (towertag == "towermunchkins")
            ((s_AI_tower_TowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_command_GotMonkey();
        else if (towertag == "icetowermunchkins")
            ((s_AI_tower_IcetowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_command_GotMonkey();
        else if (towertag == "balista")
            ((s_AI_tower_Balista)(object)someCardGO.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_command_GotMonkey();
        else if (towertag == "scaredowl")
            ((s_AI_tower_ScaredOwl)(object)someCardGO.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_command_GotMonkey();
        else if (towertag == "flamethrower")
            ((s_AI_tower_FlameThrower)(object)someCardGO.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_command_GotMonkey();
        else if (towertag == "simplewall")
            ((s_AI_tower_SimpleWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_command_GotMonkey();
        else if (towertag == "superwall")
            ((s_AI_tower_SuperWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_command_GotMonkey();
        else if (towertag == "mine")
            ((s_AI_tower_Mine)(object)someCardGO.GetComponent(typeof(s_AI_tower_Mine))).s_AI_tower_Mine_command_GotMonkey();
        else if (towertag == "forpost")
            ((s_AI_tower_Forpost)(object)someCardGO.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_command_GotMonkey();
        else if (towertag == "startower")
            ((s_AI_tower_StarTower)(object)someCardGO.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_command_GotMonkey();
        else if (towertag == "multiarrow")
            ((s_AI_tower_MultiArrow)(object)someCardGO.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_command_GotMonkey();
        else if (towertag == "catapult")
            ((s_AI_tower_Catapult)(object)someCardGO.GetComponent(typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_command_GotMonkey();
    }
    /// <summary>
    /// Its body is empty, so calling it does nothing. Being virtual, a subclass can override it.
    /// </summary>
    public virtual void Main() { }
}
