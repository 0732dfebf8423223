/*
 * Runs the battle AI for one walking NPC that moves along a grid row, cell by cell. Update
 * throttles the work: it checks for death every 0.2 s, breaks traps on the current cell, runs
 * aiStateMashine once per interval, restores the attack cooldown, and starts a mushroom cast when
 * cellForward reaches either trigger cell. The AI tick picks a target and then walks, attacks,
 * grabs or carries an emerald, or leaves the field. Hits and spells arrive as coroutine commands
 * that stop automatic mode and restart it after their waits. State is shared through the
 * s_NpcParams component and the Global row tables (_mobs, _towers, _traps, _battleEmeralds,
 * _battleEmeraldBotles), and Start must run before castMushrooms so that the five mushroom slots
 * exist.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Expects s_NpcParams and s_CreatureDrevenAnimationController on the same GameObject. The methods
/// look them up with GetComponent on every access instead of keeping a reference, so a missing
/// component makes those accesses throw.
/// </summary>
[System.Serializable]
public class s_AI_npc_Dreven : MonoBehaviour
{
    /// <summary>
    /// Cleared when an attack starts. Update sets it back once speedAttack plus the length of the
    /// "attack" clip have passed since creatureCanAttackTime.
    /// </summary>
    public bool creatureCanAttack;

    /// <summary>
    /// Time at which creatureCanAttack last changed. The attack cooldown in Update is measured from
    /// here.
    /// </summary>
    private float creatureCanAttackTime;

    /// <summary>
    /// Time of the last pushOffAnyTrick call. Update runs that call at most once every 0.2 s.
    /// </summary>
    private float pushoffTricksTime;

    /// <summary>
    /// Lower bound of the random delay between AI ticks. With both bounds at their default of 0.2,
    /// the delay is a fixed 0.2 s.
    /// </summary>
    public float automaticMashineIntervalMin;

    /// <summary>
    /// Upper bound of the random delay between AI ticks. It is passed to UnityEngine.Random.Range
    /// together with the lower bound.
    /// </summary>
    public float automaticMashineIntervalMax;

    /// <summary>
    /// When false, Update returns before any AI work. The Begin/Stop commands toggle it, and hits
    /// and spells call those commands.
    /// </summary>
    private bool isAutomaticMode;

    /// <summary>
    /// Time of the last AI tick, or of the last Begin/Stop command. The next tick comes one
    /// automaticMashineIntervalReal after this.
    /// </summary>
    private float lastAutomaticMashineTime;

    /// <summary>
    /// Delay currently in force between ticks. It is rolled again in BeginBeAutomaticBoy and at the
    /// end of every tick.
    /// </summary>
    private float automaticMashineIntervalReal;

    /// <summary>
    /// Replaced on every AI tick. The attack coroutine reads it again after its wait, so damage
    /// goes to whatever the latest tick chose.
    /// </summary>
    private GameObject _aiCurrentTarget;

    /// <summary>
    /// Starts at 0, so the first Update performs the life check at once.
    /// </summary>
    private float deathCheckTime;

    public bool hasHand;

    /// <summary>
    /// While true, Update skips all AI work, hit reactions are ignored, and attacks start no
    /// animation.
    /// </summary>
    public bool isDroppingHand;

    /// <summary>
    /// Set by the freezing and sleeping spells. It blocks hit reactions, attack damage and the
    /// tower slow, and it keeps walking disabled.
    /// </summary>
    public bool isFreezed;

    /// <summary>
    /// Guards against overlapping hit reactions. It stays true until the recovery wait in
    /// s_AI_npc_Dreven_command_gethitstrike ends.
    /// </summary>
    public bool isUnderStrike;

    /// <summary>
    /// Holds one entry per tower slow that is active. When it is not empty, hit reaction waits are
    /// lengthened by Global._icetower_percentslowage percent.
    /// </summary>
    public Array someFreezeStack;

    /// <summary>
    /// The emerald model carried above the head. getToDeath destroys it.
    /// </summary>
    public GameObject _someEmerald;

    /// <summary>
    /// Value of cellForward that triggers the first mushroom cast. The constructor sets it to 2.
    /// </summary>
    public int _mushroomCasted_firstRow;

    /// <summary>
    /// Value of cellForward that triggers the second mushroom cast. The constructor sets it to 5.
    /// </summary>
    public int _mushroomCasted_secondRow;

    /// <summary>
    /// Set when the first cast is started so that it fires only once, even if the cast is later
    /// cancelled by death.
    /// </summary>
    public bool _isMushroomCasted_first;

    /// <summary>
    /// Same once-only guard as above, for the second trigger cell.
    /// </summary>
    public bool _isMushroomCasted_second;

    /// <summary>
    /// True only during the cast animation. Update returns early while it is set, so the AI cannot
    /// resume walking mid-cast.
    /// </summary>
    public bool _isMushroomCastingRightNow;

    /// <summary>
    /// Five slots, one per offset key, each holding the mushroom last spawned for that position, or
    /// null.
    /// </summary>
    private Array _mushrooms;

    /// <summary>
    /// Marker drawn under the cellForward tile on each tick. It is destroyed and redrawn every tick
    /// and removed on death.
    /// </summary>
    private GameObject test_tile1;

    /// <summary>
    /// Marker drawn under the cellBackward tile, handled the same way as test_tile1.
    /// </summary>
    private GameObject test_tile2;

    /// <summary>
    /// Spawn offsets keyed "0" to "4". The x part is added to row and the y part to cellForward.
    /// For an NPC at row 3, cell 2, key "0" gives row 2, cell 2, and key "3" gives row 4, cell 3.
    /// </summary>
    private System.Collections.Hashtable _offset_mushroom;

    /// <summary>
    /// Sets field defaults before Unity applies serialized values. The mushroom slot list stays
    /// empty until Start fills it.
    /// </summary>
    public s_AI_npc_Dreven()
    {
        creatureCanAttack = true;
        automaticMashineIntervalMin = 0.2f;
        automaticMashineIntervalMax = 0.2f;
        hasHand = true;
        someFreezeStack = new Array();
        _mushroomCasted_firstRow = 2;
        _mushroomCasted_secondRow = 5;
        _mushrooms = new Array();
        // String keys are used because castMushrooms looks each offset up with i.ToString().
        _offset_mushroom = new System.Collections.Hashtable(new Boo.Lang.Hash
        {
            { "0", new Vector2(-1f, 0f) },
            { "1", new Vector2(-1f, 1f) },
            { "2", new Vector2(0f, 1f) },
            { "3", new Vector2(1f, 1f) },
            { "4", new Vector2(1f, 0f) }
        });
    }

    public virtual void Start()
    {
        // The timers are seeded so that the first trap check, cooldown and tick each wait a full
        // interval after spawning.
        creatureCanAttackTime = Time.time;
        pushoffTricksTime = Time.time;
        lastAutomaticMashineTime = Time.time;
        // Fills _mushrooms with five nulls so that castMushrooms can read and overwrite indices 0
        // to 4 as empty slots.
        for (int i = 0; i < 5; i++)
        {
            _mushrooms.Push(null);
        }
    }

    public virtual void s_AI_npc_Dreven_command_BeginBeAutomaticBoy()
    {
        // Rolls the tick delay before enabling the mode, so the first tick in Update uses a fresh
        // value.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        // Resetting the last tick time makes the first tick come one full interval after the
        // command, not at once.
        lastAutomaticMashineTime = Time.time;
    }

    public virtual void s_AI_npc_Dreven_command_StopBeAutomaticBoy()
    {
        // Update stops all AI work from the next frame. Any running tween is left to the caller to
        // stop.
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }

    private string _getConfigNpcsParamHelper(string npcname, string param)
    {
        // Builds the path "npcname:param" (for example "mushroom:life") and looks it up in
        // Global._configNPCS, with ':' as the separator.
        if (Global._containskeys(Global._configNPCS, npcname + ":" + param, ":"))
        {
            object value = Global._getValueByKeys(Global._configNPCS, npcname + ":" + param, ":");
            if (!(value is string))
            {
                // Non-string config values are turned into strings through the Boo runtime, so
                // callers can always parse text.
                value = RuntimeServices.Coerce(value, typeof(string));
            }

            return (string)value;
        }
        else
        {
            // A missing key returns an empty string, which createMushroom treats as "keep the
            // prefab's value".
            return string.Empty;
        }
    }

    private IEnumerator castMushrooms()
    {
        // The cast begins 4 s after the trigger cell is reached. During this wait
        // _isMushroomCastingRightNow is still false, so the AI keeps walking.
        yield return new WaitForSeconds(4f);
        // If the NPC dies during the wait, nothing is cast. The once-only flag stays set, so that
        // trigger never fires again.
        if (!((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isDead)
        {
            // Raised before the animation starts, so Update suspends the AI and the other cast
            // trigger for the whole cast.
            _isMushroomCastingRightNow = true;
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = false;
            // Stops the current step so the NPC stands still while casting.
            iTween.Stop(gameObject);
            ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                .StartCoroutine_Auto(
                    ((s_CreatureDrevenAnimationController)(object)
                        GetComponent(typeof(s_CreatureDrevenAnimationController))).setCastAnimation());
            // Waits for the "cast" clip length minus 0.05 s, then spawns the mushrooms just before
            // the clip finishes.
            yield return new WaitForSeconds(
                ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                .animationt["cast"].length - 0.05f);
            _isMushroomCastingRightNow = false;
            // Death during the cast leaves isMoving false and spawns nothing.
            if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isDead)
            {
                yield break;
            }
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = true;
            // Visits the five slots in order. Each slot uses the offset that has the same key.
            for (int i = 0; i < 5; i++)
            {
                // A slot is refilled only if it is empty or its mushroom is dead. A second cast at
                // cell 5 therefore only replaces mushrooms that were lost.
                if (RuntimeServices.EqualityOperator(_mushrooms[i], null) || (!RuntimeServices.EqualityOperator(_mushrooms[i], null) &&
                                              ((s_NpcParams)(_mushrooms[i] as GameObject).GetComponent(
                                                  typeof(s_NpcParams))).isDead))
                {
                    // Example: an NPC at row 1, cellForward 5, places slot 0 at row 0 cell 5, slot
                    // 2 at row 1 cell 6, and slot 4 at row 2 cell 5.
                    Vector2 someV2 = (Vector2)_offset_mushroom[i.ToString()];
                    // The offsets are whole numbers, so the float sum cast back to int is exact.
                    _mushrooms[i] = createMushroom((int)(((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row + someV2.x),
                        (int)(((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward + someV2.y));
                }
            }
        }
    }

    /// <summary>
    /// Spawns one mushroom NPC on a tile. It applies any config overrides, sets up its grid and
    /// speed fields, starts its AI through the game controller, and registers it in Global._mobs
    /// and the destroy group. Returns the new object.
    /// </summary>
    private GameObject createMushroom(int currentRow, int currentCell)
    {
        // Turns the grid row and cell into the world position of that tile.
        Vector3 position = Global.getVector3OfTileByRowCol(currentRow, currentCell, false, false);
        GameObject mushroom = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("npc_mushroom"), position,
            Quaternion.identity);
        // Each stat is optional. The helper is called once to test for the key and again to read
        // it. When life is set, life_CUR is also filled to the new life_MAX. Text that int.Parse
        // cannot read throws.
        if (_getConfigNpcsParamHelper("mushroom", "life") != string.Empty)
        {
            ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).life_MAX = int.Parse(_getConfigNpcsParamHelper("mushroom", "life"));
            ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).life_MAX;
        }

        // Minimum damage override. It is parsed as an integer, just like life.
        if (_getConfigNpcsParamHelper("mushroom", "damagemin") != string.Empty)
        {
            ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).damage_MIN =
                int.Parse(_getConfigNpcsParamHelper("mushroom", "damagemin"));
        }

        // Maximum damage override. It is parsed as an integer.
        if (_getConfigNpcsParamHelper("mushroom", "damagemax") != string.Empty)
        {
            ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).damage_MAX =
                int.Parse(_getConfigNpcsParamHelper("mushroom", "damagemax"));
        }

        // Float values are parsed with the invariant culture, so "1.5" reads the same on any
        // system locale.
        if (_getConfigNpcsParamHelper("mushroom", "speedattack") != string.Empty)
        {
            ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).speedAttack = float.Parse(_getConfigNpcsParamHelper("mushroom", "speedattack"),
                System.Globalization.CultureInfo.InvariantCulture);
        }

        // Attack range override. It is compared with distances measured from the body center in
        // the AI tick.
        if (_getConfigNpcsParamHelper("mushroom", "distanceattack") != string.Empty)
        {
            ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).distanceAttack = float.Parse(
                _getConfigNpcsParamHelper("mushroom", "distanceattack"),
                System.Globalization.CultureInfo.InvariantCulture);
        }

        // Walking speed override. It must be set before the etalon and slowed speeds are derived
        // below.
        if (_getConfigNpcsParamHelper("mushroom", "walkspeed") != string.Empty)
        {
            ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).walkSpeed = float.Parse(_getConfigNpcsParamHelper("mushroom", "walkspeed"),
                System.Globalization.CultureInfo.InvariantCulture);
        }

        // Walk animation speed override. The etalon and slowed animation speeds below are derived
        // from it.
        if (_getConfigNpcsParamHelper("mushroom", "walkanimspeed") != string.Empty)
        {
            ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed = float.Parse(_getConfigNpcsParamHelper("mushroom", "walkanimspeed"), System.Globalization.CultureInfo.InvariantCulture);
        }

        // Horizontal offset between the transform and the body center. The range and cell
        // calculations use it.
        if (_getConfigNpcsParamHelper("mushroom", "xcenteroffset") != string.Empty)
        {
            ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).xcenteroffset = float.Parse(_getConfigNpcsParamHelper("mushroom", "xcenteroffset"),
                System.Globalization.CultureInfo.InvariantCulture);
        }

        // The name is made of three random numbers, for example "npc_2345_67891234", and is used
        // as this mob's key in the row table.
        mushroom.name = "npc_" + UnityEngine.Random.Range(1111, 9999) + "_" + UnityEngine.Random.Range(1411, 9599) +
                        UnityEngine.Random.Range(1171, 9991);
        ((s_CreatureAnimationController)(object)mushroom.GetComponent(typeof(s_CreatureAnimationController))).setStart();
        // The lines that follow set the grid position, with cellBackward one below cellForward,
        // store the unslowed speeds in the etalon fields for the tower slow to restore, and reduce
        // the slowed speeds by Global._icetower_percentslowage percent. For example, walkSpeed 2
        // with 25 gives 2 - 2*25/100 = 1.5.
        mushroom.transform.Rotate(0f, 270f, 0f);
        ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).cellForward = currentCell;
        ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).cellBackward = currentCell - 1;
        ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).row = currentRow;
        ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).isMoving = true;
        ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed = ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
        ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).walkSpeed;
        ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed =
                ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed
                - ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed *
                Global._icetower_percentslowage / 100f;
        ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).walkSpeed
                - ((s_NpcParams)mushroom.GetComponent(typeof(s_NpcParams))).walkSpeed *
                Global._icetower_percentslowage / 100f;
        ((s_CreatureAnimationController)(object)mushroom.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
        // Asks the game controller, through the global message bus, to switch the mushroom's own
        // AI into automatic mode.
        Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy",
            mushroom);
        // Global._mobs holds one Hashtable per row, keyed by the row as a string. Each mob has an
        // entry under its name. The table for currentRow must already exist, or this lookup gives
        // null and the call throws. An entry whose name already exists is reused.
        if (!((System.Collections.Hashtable)Global._mobs[currentRow.ToString()]).ContainsKey(mushroom.name))
        {
            ((System.Collections.Hashtable)Global._mobs[currentRow.ToString()]).Add(mushroom.name,
                new System.Collections.Hashtable());
        }

        // Fetches the entry just ensured. The "hash" and "go" keys written below are the ones that
        // the row scans in this class read.
        System.Collections.Hashtable testNPCHash =
            ((System.Collections.Hashtable)Global._mobs[currentRow.ToString()])[mushroom.name] as
            System.Collections.Hashtable;
        // Stores the spawn description for this mob. The values are written as given.
        testNPCHash["hash"] = new System.Collections.Hashtable(new Boo.Lang.Hash
        {
            { "type", "mushroom" },
            { "formation", 0 },
            { "isHuge", false },
            { "wpause", "20" }
        });
        ((System.Collections.Hashtable)
                ((System.Collections.Hashtable)Global._mobs[currentRow.ToString()])[mushroom.name] as
                System.Collections.Hashtable)["go"] =
            mushroom;
        // Registers the mushroom with the destroy controller under the "newbattlenpcs" group.
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",
            new Array("newbattlenpcs", mushroom));
        return mushroom;
    }

    /// <summary>
    /// One AI decision. It refreshes the cells and markers, then handles the target: walk toward it
    /// when out of range, attack when in range and allowed. With no target it goes through a fixed
    /// priority list: mad retreat, forward walk up to cell 8, emerald grab past cell 8, walk to the
    /// castle point, backward walk, and leaving at cell -4 or below. Finally it rolls the next tick
    /// delay.
    /// </summary>
    private void aiStateMashine()
    {
        // Cells must be current before the markers, target search and range checks, which all read
        // cellForward.
        calculateCurrentCells();
        // Destroys the previous markers so that only two exist at any time.
        if (test_tile1 != null)
        {
            UnityEngine.Object.DestroyImmediate(test_tile1);
        }

        if (test_tile2 != null)
        {
            UnityEngine.Object.DestroyImmediate(test_tile2);
        }

        test_tile1 = Global.testDrawTileUnderNpc(
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row,
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward);
        test_tile2 = Global.testDrawTileUnderNpc(
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row,
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellBackward);
        // Re-chosen on every tick. A null result falls through to the movement chain below.
        _aiCurrentTarget = getOnDistanceEnemyForDamaging();
        if (_aiCurrentTarget != null)
        {
            // The range is measured from the body center: x minus xcenteroffset when going
            // forward, plus it when going backward, matching calculateCurrentCells. For example,
            // x=10 and offset 1 going forward gives center x 9. A target 3 units from that point
            // with distanceAttack 2.5 is out of range, so the NPC steps toward it.
            if (!(Vector3.Distance(_aiCurrentTarget.transform.position,
                    new Vector3(((Component)this).gameObject.transform.position.x
                                - ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).xcenteroffset,
                        ((Component)this).gameObject.transform.position.y, ((Component)this).gameObject.transform.position.z)) <=
                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).distanceAttack)
                && ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing
                || !(Vector3.Distance(_aiCurrentTarget.transform.position,
                    new Vector3(((Component)this).gameObject.transform.position.x
                                + ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).xcenteroffset,
                        ((Component)this).gameObject.transform.position.y, ((Component)this).gameObject.transform.position.z)) <=
                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).distanceAttack)
                && !((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing)
            {
                // Walking needs isMoving, which spells, hits, casts and attacks clear, so those
                // states stop the approach.
                if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving)
                {
                    makeStepToAttackingTarget();
                }
            }
            else
            {
                // An attack starts only after the cooldown, with no hand drop, and while isMoving.
                // Otherwise the NPC just stops the tween and stands in range.
                if (creatureCanAttack && !isDroppingHand &&
                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving)
                {
                    iTween.Stop(((Component)this).gameObject);
                    // The cooldown starts here, before the coroutine. Update re-enables attacking
                    // after speedAttack plus the attack clip length.
                    creatureCanAttack = false;
                    creatureCanAttackTime = Time.time;
                    StartCoroutine_Auto(s_AI_npc_Dreven_command_makeDamageForCurrentTarget());
                }
                else
                {
                    iTween.Stop(((Component)this).gameObject);
                }
            }
        }
        else
        {
            // A mad NPC going backward keeps retreating until cellForward reaches -4.
            if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward > -4
                && ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMadness
                && !((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing)
            {
                if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving)
                {
                    makeStepBackward();
                }
            }
            else
            {
                // Going forward, the NPC walks one cell per step while cellForward is 8 or less.
                if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward <= 8
                    && ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing)
                {
                    if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving)
                    {
                        makeStepForward();
                    }
                }
                else
                {
                    // Past cell 8, if the row's emerald exists ("exists" is truthy), the NPC takes
                    // it instead of walking on.
                    if (Global._battleEmeralds.ContainsKey(
                            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row
                            .ToString())
                        && RuntimeServices.ToBool(
                            ((Hashtable)Global._battleEmeralds[
                                (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()])[
                                "exists"])
                        && ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward > 8)
                    {
                        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving)
                        {
                            // Picking up the emerald reverses the direction and starts the first
                            // backward step.
                            makeEmeraldOnTopOfMob();
                        }
                    }
                    else
                    {
                        // Past cell 8 with no emerald to take, a forward-going NPC heads for the
                        // fixed castle point.
                        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing)
                        {
                            if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving)
                            {
                                makeStepForwardToEmeraldCastle();
                            }
                        }
                        else
                        {
                            // A backward-going NPC above cell -4 keeps stepping back.
                            if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward > -4
                                && !((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing)
                            {
                                if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving)
                                {
                                    makeStepBackward();
                                }
                            }
                            else
                            {
                                // At cell -4 or below while going backward, the NPC leaves the
                                // field. The carried emerald is marked off the field, the NPC is
                                // marked dead, and it is removed from its row table.
                                if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward <= -4
                                    && !((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing)
                                {
                                    if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isEmerald)
                                    {
                                        ((Hashtable)Global._battleEmeralds[
                                            (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()])["onthefield"] =
                                            false;
                                    }

                                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = false;
                                    // Stops the tween before the deferred Destroy. Destroy takes
                                    // effect later in the frame, so the component lookups that
                                    // follow still work.
                                    iTween.Stop(((Component)this).gameObject);
                                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isDead = true;
                                    UnityEngine.Object.Destroy(((Component)this).gameObject);
                                    ((Hashtable)Global._mobs[
                                        (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()]).Remove(
                                        gameObject.name);
                                }
                            }
                        }
                    }
                }
            }
        }

        // A backward-going carrier at cell -1 or below marks the row's emerald as no longer on the
        // field, before it reaches -4.
        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward <= -1
            && !((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing
            && ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isEmerald)
        {
            ((Hashtable)Global._battleEmeralds[
                (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()])["onthefield"] = false;
        }

        // Rolls the delay for the next tick between the min and max bounds.
        automaticMashineIntervalReal =
            UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
    }

    /// <summary>
    /// Takes the row's emerald. It marks the emerald as no longer existing, destroys its object,
    /// reverses direction, sets isEmerald, attaches a carried emerald 6 units above the NPC, and
    /// steps back at once.
    /// </summary>
    private void makeEmeraldOnTopOfMob()
    {
        ((Hashtable)Global._battleEmeralds[(((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()])["exists"] =
            false;
        // Destroys the object stored under "go" in this row's emerald entry.
        UnityEngine.Object
            .Destroy((UnityEngine.Object)
                ((Hashtable)Global._battleEmeralds[
                    (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()])["go"]);
        ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
        ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isEmerald = true;
        // The carried copy is created at the origin and then parented, so its final place comes
        // from localPosition below.
        _someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
        _someEmerald.transform.parent = ((Component)this).gameObject.transform;
        _someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
        // Starts walking back in the same tick, instead of waiting for the next one.
        makeStepBackward();
    }

    /// <summary>
    /// Tweens straight toward the target's position. The time is distance / walkSpeed, so the speed
    /// stays constant: 6 units at walkSpeed 2 takes 3 s.
    /// </summary>
    private void makeStepToAttackingTarget()
    {
        ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = true;
        // Stops any earlier tween, so only the new MoveTo moves the object.
        iTween.Stop(((Component)this).gameObject);
        Vector3 someV = _aiCurrentTarget.transform.position;
        // The LookAt that follows keeps the NPC's own y, so it turns only about the vertical axis.
        float someDistance = Vector3.Distance(someV, ((Component)this).gameObject.transform.position);
        ((Component)this).gameObject.transform.LookAt(new Vector3(someV.x, ((Component)this).gameObject.transform.position.y, someV.z));
        iTween.MoveTo(((Component)this).gameObject, new Boo.Lang.Hash
        {
            { "x", someV.x },
            { "y", someV.y },
            { "z", someV.z },
            { "time", someDistance * 1f / (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).walkSpeed * 1f) },
            { "delay", 0 },
            { "easetype", "linear" }
        });
        // A dead NPC keeps its death animation instead of switching to the walk animation.
        if (!((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController))).setWalkAnimation();
        }
    }

    /// <summary>
    /// Handles reaching the end of the row. If the row's emerald is on the field, it is cleared and
    /// the controller is asked to explode it. Otherwise the NPC walks to a fixed point and may
    /// trigger losing the battle.
    /// </summary>
    private void makeStepForwardToEmeraldCastle()
    {
        if (RuntimeServices.ToBool(
                ((Hashtable)Global._battleEmeralds[
                    (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()])["onthefield"]))
        {
            // This timestamp opens a 4-second window during which the loss check below does
            // nothing.
            Global._letNotLooseBattleTime = Time.time;
            ((Hashtable)Global._battleEmeralds[
                (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()])["onthefield"] = false;
            // Sends the row number to the game controller so it can explode the emerald on that
            // row.
            Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow",
                ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row);
        }
        else
        {
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = true;
            iTween.Stop(((Component)this).gameObject);
            // The same fixed world point is used for every row.
            Vector3 someV3full = new Vector3(-0.9429848f, 0f, 15.65416f);
            float someDistance = Vector3.Distance(someV3full, ((Component)this).gameObject.transform.position);
            ((Component)this).gameObject.transform.LookAt(new Vector3(someV3full.x, ((Component)this).gameObject.transform.position.y, someV3full.z));
            iTween.MoveTo(((Component)this).gameObject, new Boo.Lang.Hash
            {
                { "x", someV3full.x },
                { "y", someV3full.y },
                { "z", someV3full.z },
                { "time", someDistance * 1f / (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).walkSpeed * 1f) },
                { "delay", 0 },
                { "easetype", "linear" }
            });
            if (!((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isDead)
            {
                ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController))).setWalkAnimation();
            }

            // The loss message is sent only when no fade-down counter is running and more than 4 s
            // have passed since _letNotLooseBattleTime. With an explosion at t=10, a tick at t=13
            // is skipped and a tick at t=14.2 sends the message. It is sent again on later ticks
            // while these conditions hold.
            if (!Global._isFadeDownCounterForLooseBattleGame && !(Time.time - Global._letNotLooseBattleTime <= 4f))
            {
                Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
            }
        }
    }

    /// <summary>
    /// Tweens one cell forward along the row at walkSpeed. A scared NPC uses an offset of 0, so it
    /// moves to its current cell's tile instead.
    /// </summary>
    private void makeStepForward()
    {
        ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(((Component)this).gameObject);
        int currentRow = ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row;
        int currentCell = ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward;
        int variableOffset;
        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isScared)
        {
            variableOffset = 0;
        }
        else
        {
            variableOffset = 1;
        }

        // Example: row 2, cell 4, not scared, gives the tile at row 2, cell 5. When scared, it
        // gives row 2, cell 4.
        Vector3 someV3full = Global.getVector3OfTileByRowCol(currentRow, currentCell + variableOffset, false, false);
        float someDistance = Vector3.Distance(someV3full, ((Component)this).gameObject.transform.position);
        ((Component)this).gameObject.transform.LookAt(new Vector3(someV3full.x, ((Component)this).gameObject.transform.position.y, someV3full.z));
        iTween.MoveTo(((Component)this).gameObject, new Boo.Lang.Hash
        {
            { "x", someV3full.x },
            { "y", someV3full.y },
            { "z", someV3full.z },
            { "time", someDistance * 1f / (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).walkSpeed * 1f) },
            { "delay", 0 },
            { "easetype", "linear" }
        });
        if (!((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController))).setWalkAnimation();
        }
    }

    /// <summary>
    /// Mirror of makeStepForward. It targets the tile one cell lower, or the current cell's tile
    /// when scared.
    /// </summary>
    private void makeStepBackward()
    {
        ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(((Component)this).gameObject);
        int currentRow = ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row;
        int currentCell = ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward;
        int variableOffset;
        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isScared)
        {
            variableOffset = 0;
        }
        else
        {
            variableOffset = 1;
        }

        // Example: row 2, cell 4, not scared, gives the tile at row 2, cell 3.
        Vector3 someV3full = Global.getVector3OfTileByRowCol(currentRow, currentCell - variableOffset, false, false);
        float someDistance = Vector3.Distance(someV3full, ((Component)this).gameObject.transform.position);
        ((Component)this).gameObject.transform.LookAt(new Vector3(someV3full.x, ((Component)this).gameObject.transform.position.y, someV3full.z));
        iTween.MoveTo(((Component)this).gameObject, new Boo.Lang.Hash
        {
            { "x", someV3full.x },
            { "y", someV3full.y },
            { "z", someV3full.z },
            { "time", someDistance * 1f / (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).walkSpeed * 1f) },
            { "delay", 0 },
            { "easetype", "linear" }
        });
        if (!((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController))).setWalkAnimation();
        }
    }

    /// <summary>
    /// Derives cellForward from the body-center position. On a cell change it shifts the old cell
    /// into cellBackward and picks up any dropped emerald bottle lying on the new cell in the same
    /// row.
    /// </summary>
    private void calculateCurrentCells()
    {
        // The center is x minus xcenteroffset when going forward and x plus it when going
        // backward. The two range checks in aiStateMashine use the same rule.
        int nowcell = Global.getCellByVector3(new Vector3(
            ((Component)this).gameObject.transform.position.x -
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).xcenteroffset * (!((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing
                ? -1
                : 1),
            ((Component)this).gameObject.transform.position.y, ((Component)this).gameObject.transform.position.z), false);
        // Runs only when the cell changes. Moving from 4 to 5 gives cellBackward 4 and cellForward
        // 5.
        if (nowcell != ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward)
        {
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellBackward =
                ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward;
            // Scans every dropped bottle. Each one's row and cell are read from the
            // s_EmeraldParams on its "mesh" child.
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
            while (enumerator.MoveNext())
            {
                DictionaryEntry current = (DictionaryEntry)enumerator.Current;
                // Null entries are skipped. A bottle matches only if both its cell and its row
                // equal this NPC's.
                if (!RuntimeServices.EqualityOperator(current.Value, null) &&
                    ((s_EmeraldParams)(object)((GameObject)current.Value).transform.Find("mesh").GetComponent(
                        typeof(s_EmeraldParams))).cell == nowcell && ((s_EmeraldParams)(object)((GameObject)current.Value).transform
                        .Find("mesh").GetComponent(typeof(s_EmeraldParams)))
                    .row == ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row)
                {
                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward = nowcell;
                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isEmerald = true;
                    // Picking up works like makeEmeraldOnTopOfMob: the direction reverses,
                    // isEmerald is set, and a carried emerald is attached 6 units up.
                    _someEmerald =
                        (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
                    _someEmerald.transform.parent = ((Component)this).gameObject.transform;
                    _someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward = nowcell;
                    // Destroys the picked-up bottle object.
                    UnityEngine.Object.Destroy((UnityEngine.Object)current.Value);
                    // Returns after the first match, so at most one bottle is taken per cell
                    // change. cellForward was already set just above.
                    return;
                }
            }
        }

        ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward = nowcell;
    }

    /// <summary>
    /// Builds the key "row_cell" (row 3, cell 7 gives "3_7") and, if a trap card there is still
    /// alive, asks the game controller to break it.
    /// </summary>
    private void pushOffAnyTrick()
    {
        // Only the cellForward tile is checked, not cellBackward.
        string iAmNearTrapKey = ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row + "_" +
                                ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward;
        if (Global._traps.ContainsKey(iAmNearTrapKey))
        {
            GameObject iAmNearTrapGO =
                (GameObject)((Hashtable)Global._traps[iAmNearTrapKey])["go"];
            // Null or dead trap objects are left alone. A live one is reported again on each 0.2 s
            // check until it is dead.
            if (iAmNearTrapGO != null && !((s_CardParams)(object)iAmNearTrapGO.GetComponent(typeof(s_CardParams)))
                    .isDead)
            {
                Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_BrakeBuilding",
                    iAmNearTrapGO);
            }
        }
    }

    /// <summary>
    /// Runs in a fixed order each frame: a dead NPC does nothing, the tutorial stop forces idle,
    /// the life check runs, and then, only in automatic mode, come the trap check, the AI tick, the
    /// cooldown recovery and the mushroom triggers.
    /// </summary>
    public virtual void Update()
    {
        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isDead)
        {
            return;
        }

        // While the global tutorial stop flag is set, the NPC is held idle every frame, and none
        // of the timers below are checked.
        if (Global._isTutorial_woodsoldier_stop)
        {
            iTween.Stop(((Component)this).gameObject);
            ((s_CreatureAnimationController)(object)GetComponent(typeof(s_CreatureAnimationController)))
                .setIdleAnimation();
            return;
        }

        // The life check is throttled to every 0.2 s. getToDeath sets isDead before its first
        // wait, so later frames return at the top. The rest of the current frame still runs.
        if (!(Time.time - deathCheckTime <= 0.2f))
        {
            if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
            {
                StartCoroutine_Auto(getToDeath());
            }

            deathCheckTime = Time.time;
        }

        // Hit reactions, hand drops and casts suspend everything below, including cooldown
        // recovery and the cast triggers.
        if (!isAutomaticMode || isDroppingHand || _isMushroomCastingRightNow)
        {
            return;
        }

        if (!(Time.time - pushoffTricksTime <= 0.2f))
        {
            pushOffAnyTrick();
            pushoffTricksTime = Time.time;
        }

        // The tick timing depends on frame times. With a 0.2 s delay, the AI decides about five
        // times per second.
        if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
        {
            aiStateMashine();
            lastAutomaticMashineTime = Time.time;
        }

        // Example: speedAttack 1 with a 0.8 s "attack" clip makes attacking possible again 1.8 s
        // after the attack began.
        if (!creatureCanAttack && !(Time.time - creatureCanAttackTime <= ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams)))
                .speedAttack + ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                .animationt["attack"].length))
        {
            creatureCanAttack = true;
            creatureCanAttackTime = Time.time;
        }

        // Starts the first cast once, when cellForward equals the first trigger cell and no cast
        // is in its animation.
        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward == _mushroomCasted_firstRow
            && !_isMushroomCasted_first && !_isMushroomCastingRightNow)
        {
            _isMushroomCasted_first = true;
            StartCoroutine_Auto(castMushrooms());
        }

        // Same rule for the second trigger cell. The two flags are independent, so each cell fires
        // one cast.
        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward == _mushroomCasted_secondRow
            && !_isMushroomCasted_second && !_isMushroomCastingRightNow)
        {
            _isMushroomCasted_second = true;
            StartCoroutine_Auto(castMushrooms());
        }
    }
    /// <summary>
    /// Hit reaction. It is ignored while frozen, already reacting, or dropping the hand. Otherwise
    /// it stops the AI and movement, plays the crit or short hit clip, resumes the AI, waits a
    /// recovery time, and then accepts new hits.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dreven_command_gethitstrike(bool isCrit)
    {
        if (!isFreezed && !isUnderStrike && !isDroppingHand)
        {
            isUnderStrike = true;
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = false;
            // The Stop command resets the tick timer, so the tick after resuming waits a full
            // interval.
            s_AI_npc_Dreven_command_StopBeAutomaticBoy();
            iTween.Stop(((Component)this).gameObject);
            if (isCrit)
            {
                ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                    .StartCoroutine_Auto(
                        ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                            .setHitAnimation());
                // When a tower slow is active, the clip time is lengthened by
                // Global._icetower_percentslowage percent through Global.addPercentOfNumber.
                float realanimlengthFULL = ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                    .animationt["hit"].length;
                if (someFreezeStack.length > 0)
                {
                    realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                }

                // A crit waits 0.6 s less than the clip (also lengthened when slowed), so the AI
                // resumes before the clip ends. A 1.5 s clip with no slow waits 0.9 s.
                yield return new WaitForSeconds(realanimlengthFULL - (someFreezeStack.length <= 0
                    ? 0.6f
                    : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            }
            else
            {
                ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                    .StartCoroutine_Auto(
                        ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                            .setHitShortAnimation());
                // The short hit clip length is lengthened the same way when slowed, and the code
                // waits for its full length.
                float realanimlengthSHORT = ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                    .animationt["hitshort"].length;
                if (someFreezeStack.length > 0)
                {
                    realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT,
                        Global._icetower_percentslowage);
                }

                yield return new WaitForSeconds(realanimlengthSHORT);
            }

            // The AI runs again during the recovery wait below, but isUnderStrike stays set, so
            // new hits during it are ignored.
            s_AI_npc_Dreven_command_BeginBeAutomaticBoy();
            // Walking is not re-enabled while a freeze or sleep is active. Those coroutines
            // restore it themselves.
            if (!isFreezed)
            {
                ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = true;
            }

            // Recovery lasts 0.7 s, lengthened by the slow percent when a tower slow is active.
            yield return new WaitForSeconds(someFreezeStack.length <= 0
                ? 0.7f
                : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            // isMoving is set again after the wait, so it is true at the end unless a freeze began
            // in between.
            if (!isFreezed)
            {
                ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = true;
            }

            // Hits are accepted again only from here on.
            isUnderStrike = false;
        }
    }

    /// <summary>
    /// Death sequence. It marks the NPC dead and stopped, drops a carried emerald as a bottle
    /// unless the row's _emeraldsSteps flag is truthy, plays the death clip, unregisters from the
    /// row, and hands the object to the delayed destroyer.
    /// </summary>
    private IEnumerator getToDeath()
    {
        ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isDead = true;
        ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = false;
        // The carried model is removed at once, before the dropped bottle is spawned.
        if (_someEmerald != null)
        {
            UnityEngine.Object.DestroyImmediate(_someEmerald);
        }

        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isEmerald && !RuntimeServices.ToBool(
                Global._emeraldsSteps[
                    (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()]))
        {
            // The bottle is placed at (41 - cell*4, 0.4, 23 - row*4). Cell 5 on row 2 gives (21,
            // 0.4, 15).
            GameObject someEmerald =
                (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emeraldback"), new Vector3(41f - ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward * 4,
                    0.4f,
                    23f - ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row * 4), Quaternion.identity);
            ((s_EmeraldParams)(object)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row =
                ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row;
            ((s_EmeraldParams)(object)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell =
                ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward;

            // The random name keys three tables. Hashtable.Add throws if that name is already
            // present.
            someEmerald.name = "emerald_" + UnityEngine.Random.Range(1111, 9999) + "_" + UnityEngine.Random.Range(1111, 9999);
            Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, ((s_EmeraldHoverToon)(object)((GameObject)someEmerald.transform.Find("mesh").gameObject).GetComponent(typeof(s_EmeraldHoverToon))));
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",
                new Array("newbattleemerald", someEmerald));
            // Adding the bottle to _battleEmeraldBotles lets calculateCurrentCells in another
            // carrier on this row and cell pick it up.
            Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
            Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
        }

        // Clears the freeze and resets the animation speed to 1, so the death clip plays at normal
        // speed after a freeze or slow.
        if (((Component)this).gameObject != null)
        {
            isFreezed = false;
            ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                .setSpeedForAnimations(1f);
        }

        // Stops movement before the death animation so the body does not slide.
        iTween.Stop(((Component)this).gameObject);
        ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController))).setDeathAnimation();
        // Waits the "death" clip length plus 1 s before cleaning up.
        yield return new WaitForSeconds(((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
            .animationt["death"].length + 1f);
        // Removes the "bspdummy" child, if one exists, before the body is unregistered.
        GameObject somebspGO = Global.TraverseHierarchy(((Component)this).transform, "bspdummy");
        if (somebspGO != null)
        {
            UnityEngine.Object.DestroyImmediate(somebspGO);
        }

        ((Hashtable)Global._mobs[
            (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()]).Remove(gameObject.name);
        // After unregistering, the body stays 3 s more before Global.AnimationDeathWaiterDestroyer
        // takes over.
        yield return new WaitForSeconds(3f);
        Global.AnimationDeathWaiterDestroyer(((Component)this).gameObject, 5);
        // Removes this NPC's two tile markers.
        if (test_tile1 != null)
        {
            UnityEngine.Object.DestroyImmediate(test_tile1);
        }

        if (test_tile2 != null)
        {
            UnityEngine.Object.DestroyImmediate(test_tile2);
        }
    }

    /// <summary>
    /// Finds a living mad mob in this NPC's row, other than itself, on its own cell or the next
    /// cell in its direction. Going forward at cell 4 checks cells 4 and 5; going backward checks 4
    /// and 3. Cells below -1 are ignored. The first match in the table's enumeration order is
    /// returned.
    /// </summary>
    public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
    {
        GameObject retValue = null;
        System.Collections.Hashtable rowNPCSHash =
            (System.Collections.Hashtable)Global._mobs[(((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()];
        // Entries whose "go" is null are skipped. This NPC's own entry is skipped by name
        // comparison.
        foreach (DictionaryEntry somehashe in rowNPCSHash)
        {
            if (!RuntimeServices.EqualityOperator(
                    ((System.Collections.Hashtable)somehashe.Value)["go"], null))
            {
                int someCell =
                    ((s_NpcParams)(object)((GameObject)((System.Collections.Hashtable)somehashe.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
                bool someDead =
                    ((s_NpcParams)(object)((GameObject)((System.Collections.Hashtable)somehashe.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
                bool someMadness =
                    ((s_NpcParams)(object)((GameObject)((System.Collections.Hashtable)somehashe.Value)["go"]).GetComponent(typeof(s_NpcParams))).isMadness;
                string someName = ((GameObject)((System.Collections.Hashtable)somehashe.Value)["go"]).name;
                if (someName != gameObject.name)
                {
                    if (!((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing)
                    {
                        if (!someDead)
                        {
                            if (someMadness)
                            {
                                if (someCell == ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward
                                    || someCell == ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward - 1)
                                {
                                    if (someCell >= -1)
                                    {
                                        return (GameObject)((System.Collections.Hashtable)somehashe.Value)["go"];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!someDead)
                        {
                            if (someMadness)
                            {
                                if (someCell == ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward
                                    || someCell == ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward + 1)
                                {
                                    if (someCell >= -1)
                                    {
                                        return (GameObject)((System.Collections.Hashtable)somehashe.Value)["go"];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Null when no mob in the row matches.
        return retValue;
    }

    /// <summary>
    /// Finds a living, non-mad mob in this NPC's row on its own cell or the cell below, whatever
    /// its direction. At cell 4 it checks cells 4 and 3. Cells below -1 are ignored.
    /// </summary>
    public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
    {
        GameObject retValue = null;
        System.Collections.Hashtable rowNPCSHash =
            (System.Collections.Hashtable)Global._mobs[(((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row).ToString()];
        foreach (DictionaryEntry somehashe in rowNPCSHash)
        {
            if (!RuntimeServices.EqualityOperator(
                    ((System.Collections.Hashtable)somehashe.Value)["go"], null))
            {
                int someCell =
                    ((s_NpcParams)(object)((GameObject)((System.Collections.Hashtable)somehashe.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
                bool someDead =
                    ((s_NpcParams)(object)((GameObject)((System.Collections.Hashtable)somehashe.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
                bool someMadness =
                    ((s_NpcParams)(object)((GameObject)((System.Collections.Hashtable)somehashe.Value)["go"]).GetComponent(typeof(s_NpcParams))).isMadness;
                string someName = ((GameObject)((System.Collections.Hashtable)somehashe.Value)["go"]).name;
                // Skips this NPC's own entry, matched by name.
                if (someName != gameObject.name)
                {
                    if (!someDead)
                    {
                        if (!someMadness)
                        {
                            if (someCell == ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward
                                || someCell == ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward - 1)
                            {
                                if (someCell >= -1)
                                {
                                    return (GameObject)((System.Collections.Hashtable)somehashe.Value)["go"];
                                }
                            }
                        }
                    }
                }
            }
        }

        // Null when no mob in the row matches.
        return retValue;
    }

    /// <summary>
    /// Chooses what to attack. A mad NPC looks only for sane mobs. A sane NPC looks for mad mobs
    /// first, then for a living tower on its own cell and then on the next cell in its direction.
    /// </summary>
    public virtual GameObject getOnDistanceEnemyForDamaging()
    {
        GameObject retValue;
        if (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMadness)
        {
            GameObject notmadnessNPC = getOnDistanceNotMadnessEnemyForDamaging();
            // Takes the search result as it is, null included.
            retValue = (notmadnessNPC == null) ? null : notmadnessNPC;
        }
        else
        {
            GameObject madnessNPC = getOnDistanceMadnessEnemyForDamaging();
            if (madnessNPC != null)
            {
                retValue = madnessNPC;
            }
            else
            {
                // Distance 0 is the current cell and distance 1 is the next cell along the
                // direction. The nearer tower wins.
                for (int i = 0; i <= 1; i++)
                {
                    string someTargetKey = getOnDistanceEnemyForDamagingSubSome(i);
                    if (Global._towers.ContainsKey(someTargetKey))
                    {
                        GameObject someTarget = (GameObject)((System.Collections.Hashtable)Global._towers[someTargetKey])["go"];
                        // A tower whose object is null or whose card is dead is passed over.
                        if (someTarget != null && !((s_CardParams)(object)someTarget.GetComponent(typeof(s_CardParams))).isDead)
                        {
                            return someTarget;
                        }
                    }
                }

                retValue = null;
            }
        }

        return retValue;
    }

    /// <summary>
    /// Builds the tower key "row_cell". Row 2, cell 6, distance 1 gives "2_7" going forward and
    /// "2_5" going backward.
    /// </summary>
    private string getOnDistanceEnemyForDamagingSubSome(int dist)
    {
        return ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).row + "_" +
               (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).cellForward +
                (((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isForwardGoing ? dist : -1 * dist));
    }

    /// <summary>
    /// Attack sequence. It stops walking, plays the idle-attack and attack animations unless the
    /// hand is dropping, waits for the hit moment, re-enables walking unless frozen, and then deals
    /// damage if a target still exists.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dreven_command_makeDamageForCurrentTarget()
    {
        if (_aiCurrentTarget != null && !isFreezed)
        {
            ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = false;
            // The idle-attack pose is set first, and the attack animation is then started over it
            // as its own coroutine.
            if (!isDroppingHand)
            {
                ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                    .setIdleAttackAnimation();
            }

            if (!isDroppingHand)
            {
                ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                    .StartCoroutine_Auto(
                        ((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                            .setAttackAnimation());
            }

            // Damage lands 0.2 s before the end of the "attack" clip.
            yield return new WaitForSeconds(((s_CreatureDrevenAnimationController)(object)GetComponent(typeof(s_CreatureDrevenAnimationController)))
                .animationt["attack"].length - 0.2f);
            if (!isFreezed)
            {
                ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).isMoving = true;
            }

            // AI ticks keep running during the wait and reassign _aiCurrentTarget, so damage goes
            // to the latest target, or to none if the latest tick found nothing.
            if (_aiCurrentTarget != null && !isFreezed)
            {
                // Damage is drawn between damage_MIN and damage_MAX and floored. The drummer bonus
                // is then added before the magic barrier absorbs part of it.
                int damage = Mathf.FloorToInt(UnityEngine.Random.Range(((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).damage_MIN,
                    ((s_NpcParams)(object)GetComponent(typeof(s_NpcParams))).damage_MAX));
                damage = Global.addDamageBonusFromDrummer(damage);
                damage = Global.absorbDamageForSpellMagicBarrier(damage);
                attackRealTarget(damage);
            }
        }
    }

    /// <summary>
    /// Subtracts damage with no clamping, so life can go below zero. A target without s_CardParams
    /// is treated as an NPC, a card in paling state passes the damage to its palingGO card, and any
    /// other card takes it itself.
    /// </summary>
    private void attackRealTarget(int damage)
    {
        if (_aiCurrentTarget != null)
        {
            // A null s_CardParams means the target is an NPC, so its s_NpcParams life is reduced
            // instead.
            if ((s_CardParams)(object)_aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null)
            {
                ((s_NpcParams)(object)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR =
                    ((s_NpcParams)(object)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
            }
            else if (((s_CardParams)(object)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).isPaling)
            {
                ((s_CardParams)(object)((s_CardParams)(object)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(
                    typeof(s_CardParams))).life_CUR =
                    ((s_CardParams)(object)((s_CardParams)(object)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO
                        .GetComponent(typeof(s_CardParams))).life_CUR - damage;
            }
            else
            {
                ((s_CardParams)(object)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR =
                    ((s_CardParams)(object)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR - damage;
            }
        }
    }
    /// <summary>
    /// Full freeze for spellhash["duration"] seconds. That value is turned into a string and parsed
    /// with the invariant culture, for example "2.5". It sets isFreezed and isFrozen, attaches the
    /// effect under HITPOINT, sets the animation speed to 0, and stops the AI.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dreven_SPELL_spellfreezing(System.Collections.Hashtable spellhash)
    {
        if (gameObject != null &&
            !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
        {
            this.isFreezed = true;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = true;
            GameObject somefrostgobj =
                (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position,
                    Quaternion.identity);
            somefrostgobj.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            somefrostgobj.transform.localPosition = Vector3.zero;
            somefrostgobj.transform.localEulerAngles = Vector3.zero;
            somefrostgobj.transform.localScale = new Vector3(1f, 1f, 1f);
            // The walk animation speed is cached before zeroing, and the animation speed is set
            // back to this value when the freeze ends.
            float cachewalkanimspeed =
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
            ((s_CreatureDrevenAnimationController)GetComponent(
                typeof(s_CreatureDrevenAnimationController))).setSpeedForAnimations(0.0f);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            this.s_AI_npc_Dreven_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            // A duration that is not a number makes float.Parse throw, which ends the coroutine
            // here.
            yield return new WaitForSeconds(
                float.Parse((string)RuntimeServices.Coerce(spellhash["duration"], typeof(string)),
                    System.Globalization.CultureInfo.InvariantCulture));
            // If a sleep is also active, movement, isFreezed and the AI are left for the sleep
            // coroutine to restore. isFrozen is cleared either way.
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (gameObject != null)
            {
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
                    this.isFreezed = false;
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = false;
                ((s_CreatureDrevenAnimationController)GetComponent(
                    typeof(s_CreatureDrevenAnimationController))).setSpeedForAnimations(
                    cachewalkanimspeed);
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
                    this.s_AI_npc_Dreven_command_BeginBeAutomaticBoy();
            }

            // Particle emitters are stopped first, so the effect fades out before WaiterDestroyer
            // removes it.
            if (somefrostgobj != null)
                Global.TurnOffEmittersHierarchy(somefrostgobj.transform);
            if (somefrostgobj != null)
                Global.WaiterDestroyer(somefrostgobj, 10);
        }
    }

    /// <summary>
    /// Sleep for the given duration. It mirrors the freezing spell with the roles of isSlept and
    /// isFrozen swapped, and it shows the idle animation instead of zeroing the animation speed.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dreven_POPPY_sleep(float duration)
    {
        if (gameObject != null &&
            !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
        {
            this.isFreezed = true;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = true;
            GameObject someFreezeFX =
                (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellsleeping"), transform.position,
                    Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_CreatureDrevenAnimationController)GetComponent(
                typeof(s_CreatureDrevenAnimationController))).setIdleAnimation();
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            this.s_AI_npc_Dreven_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            // After the wait, walking and the AI resume only if no freeze is active. isSlept is
            // cleared either way.
            yield return new WaitForSeconds(duration);
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (gameObject != null)
            {
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
                    this.isFreezed = false;
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = false;
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
                    this.s_AI_npc_Dreven_command_BeginBeAutomaticBoy();
            }

            // The sleep effect's emitters are turned off before it is handed to WaiterDestroyer.
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }

    /// <summary>
    /// Tower slow. It is skipped while fully frozen. Each call pushes one stack entry and switches
    /// to the slowed walk and animation speeds. The original speeds come back only when the last
    /// entry is popped.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dreven_TOWER_somefreeze(float duration)
    {
        if (gameObject != null &&
            !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && !this.isFreezed)
        {
            // Example: slows of 2 s at t=0 and t=1. The pop at t=2 leaves one entry, so nothing is
            // restored. The pop at t=3 empties the stack and restores the etalon speeds.
            this.someFreezeStack.Push(true);
            GameObject somefrostgobj =
                (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position,
                    Quaternion.identity);
            somefrostgobj.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            somefrostgobj.transform.localPosition = Vector3.zero;
            somefrostgobj.transform.localEulerAngles = Vector3.zero;
            somefrostgobj.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_CreatureDrevenAnimationController)GetComponent(
                typeof(s_CreatureDrevenAnimationController))).setSpeedForAnimations(
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed =
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
            // Each call waits for its own duration. Overlapping calls each pop their own entry
            // when their wait ends.
            yield return new WaitForSeconds(duration);
            this.someFreezeStack.Pop();
            if (gameObject != null &&
                this.someFreezeStack.length <= 0)
            {
                // The animation speed is not restored while a freeze is active. Walking speed is
                // reset regardless.
                if (!this.isFreezed)
                    ((s_CreatureDrevenAnimationController)GetComponent(
                        typeof(s_CreatureDrevenAnimationController))).setSpeedForAnimations(
                        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed =
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
            }

            if (somefrostgobj != null)
                Global.TurnOffEmittersHierarchy(somefrostgobj.transform);
            if (somefrostgobj != null)
                Global.WaiterDestroyer(somefrostgobj, 10);
        }
    }
    /// <summary>
    /// Madness. It applies only to a living, not-yet-mad NPC. It turns the NPC backward, attaches
    /// the effect, registers it in the "newbattleeffects" group, and sets isMadness. After that the
    /// AI targets sane mobs and retreats until it leaves at cell -4.
    /// </summary>
    public virtual void s_AI_npc_Dreven_SPELL_spellmadness(System.Collections.Hashtable spellhash)
    {
        if (gameObject != null &&
            !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead &&
            !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness)
        {
            GameObject madnessobj = (GameObject)UnityEngine.Object.Instantiate(
                Global.gass.Load("spells_spellmadness"), transform.position,
                Quaternion.identity);
            madnessobj.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            madnessobj.transform.localPosition = new Vector3(0f, 0f, 0f);
            madnessobj.transform.localEulerAngles = Vector3.zero;
            madnessobj.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
            // Registers the effect with the destroy controller under the "newbattleeffects" group.
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",
                new Array(new object[2]
                {
                    "newbattleeffects",
                    madnessobj
                }));
            // isMadness is set last, after the effect exists and the NPC is still alive.
            if (gameObject != null &&
                !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness = true;
        }
    }

    /// <summary>
    /// Removes the NPC at once. It stops the AI, marks it dead, removes it from its row table, and
    /// destroys it immediately without a death animation or emerald drop.
    /// </summary>
    public virtual void s_AI_npc_Dreven_command_beeaten()
    {
        this.s_AI_npc_Dreven_command_StopBeAutomaticBoy();
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
        ((Hashtable)Global._mobs[
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(
            gameObject.name);
        // DestroyImmediate removes the object at once instead of waiting for the end of the frame.
        if (gameObject != null)
            UnityEngine.Object.DestroyImmediate(gameObject);
    }

    public virtual void Main()
    {
    }
}
