/*
 * Handles battle spell cards, from the first click through targeting, mana payment and the effects
 * and damage on the board. Freezing, magical barrier and call to arms are paid and dispatched as
 * soon as the card is picked. Every other card type first goes through the selection step, which
 * builds a cursor grid sized from the spellSizes table. The firing entry later receives an array
 * of the spell hashtable, a world position, a row and a column, pays for the spell and dispatches
 * it to its handler. Most handlers are coroutines that spawn visual effects, register them with
 * the "newbattle" destroy group and damage mobs matched by row and cell through one shared
 * routine.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;

[System.Serializable()]
public class c_GameController_BattleSpells : MonoBehaviour {

    /// <summary>
    /// Maps a spell type to the (x, y) number of cursor tiles drawn along local x and z. Any type
    /// routed to the selection step must have a key here, or unboxing the missing value to Vector2
    /// in the selection step fails.
    /// </summary>
    Hashtable spellSizes = new Hashtable{		// зоны охвата спеллов
		{"spellflashing", new Vector2(1, 1)},
		{ "spellpoisonouscloud", new Vector2(3, 3) },
		{"spellmadness", new Vector2(1, 1)},
		{"spellfireball", new Vector2(2, 2)},
		{"spellfirewall", new Vector2(9, 1)},
		{"spellarmageddon", new Vector2(2, 5)},
	};

    /// <summary>
    /// Entry point when a spell card is picked. Three types are paid and cast at once. Every other
    /// type is only marked as selected here and is paid later in the firing entry. In both cases
    /// the tutorial flag and the selected card name are updated at the end.
    /// </summary>
    public virtual void c_GameController_BattleSpells_command_SPELL(Hashtable spellhash) {
        // Global-effect spells need no target tile, so they are cast straight from the card click.
        if (object.Equals(spellhash["type"], "spellfreezing")) {
            // Mana is only spent when the stored "bmana" signing equals one computed from the
            // current mana count. On a mismatch the method returns before the card, cooldown,
            // tutorial flag or selected name are touched.
            if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
                Global._system_manacount -= int.Parse(spellhash["manacost"].ToString());
                // The signing is rebuilt from the new count right after the deduction, so the next
                // spell's check compares against the value just written.
                Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
            } else {
                return;
            }

            // The card is spent and its cooldown restarted only after payment succeeded, so a
            // failed check leaves the card usable.
            Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
            // Copies the full cooldown into the running counter on the same hashtable that is
            // passed on to the handler.
            spellhash["currentcooldown"] = spellhash["cooldown"];
            
            Global._playSound(Global._walkerCamera, "sound_obj_spells_spellfreezing_cast");

            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellfreezing", spellhash);

        } else if (object.Equals(spellhash["type"], "spellmagicalbarrier")) {
            if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
                Global._system_manacount -= int.Parse(spellhash["manacost"].ToString());
                Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
            } else {
                return;
            }

            Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
            spellhash["currentcooldown"] = spellhash["cooldown"];
            
            Global._playSound(Global._walkerCamera, "sound_obj_spells_spellmagicalbarrier_cast");

            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellmagicalbarrier", spellhash);

        } else if (object.Equals(spellhash["type"], "spellcalltoarms")) {
            if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
                Global._system_manacount -= int.Parse(spellhash["manacost"].ToString());
                Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
            } else {
                return;
            }

            Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
            spellhash["currentcooldown"] = spellhash["cooldown"];
            
            Global._playSound(Global._walkerCamera, "sound_obj_spells_spellcalltoarms_cast");

            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellcalltoarms", spellhash);

        } else {
            // Targeted spells are not paid here. They only create a cursor, and the mana and card
            // are taken later in the firing entry once a tile is chosen.
            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_SPELLCURRENTSELECT", spellhash);
        }
        // Both this method and the firing entry set the tutorial flag while the tutorial is
        // showing, so picking an instant spell counts as well as firing a targeted one.
        if (Global._isTutorialShowing) 
            Global._isTutorialBuildHasSet = true;
        Global._selectedCardName = string.Empty;
    }
    

    /// <summary>
    /// Fires a targeted spell on a chosen tile. The array must hold the spell hashtable, the world
    /// position as a Vector3, then the row and column as boxed ints, in that order; other types
    /// fail the casts. After dispatch it clears every piece of selection state set by the selection
    /// step, even when the type matched no branch.
    /// </summary>
    public virtual void c_GameController_BattleSpells_command_SPELLFIRE(UnityScript.Lang.Array arr) {
        Hashtable spellhash = (Hashtable)arr[0];
        Vector3 posv = (Vector3)arr[1];
		int posr = (int)arr[2];
		int posc = (int)arr[3];

        // Each branch repeats the signing-checked payment. A failed check returns early, leaving
        // the cursor objects and selection state in place.
        if (object.Equals(spellhash["type"], "spellflashing")) {
            if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
                Global._system_manacount -= int.Parse(spellhash["manacost"].ToString());
                Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());                
            } else {
                return;
            }

            Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
            spellhash["currentcooldown"] = spellhash["cooldown"];
            
            Global._playSound(Global._walkerCamera, "sound_obj_spells_spellflashing_cast");

            // The handler gets a fresh array in the same four-slot layout this method received.
            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellflashing", new UnityScript.Lang.Array(spellhash, posv, posr, posc));

        } else if (object.Equals(spellhash["type"], "spellfireball")) {
            // No cast sound here, because the fireball handler plays its own cast and hit sounds.
            if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
                Global._system_manacount -= int.Parse(spellhash["manacost"].ToString());
                Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
            } else {
                return;
            }
            Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
            spellhash["currentcooldown"] = spellhash["cooldown"];

            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellfireball", new UnityScript.Lang.Array(spellhash, posv, posr, posc));

        } else if (object.Equals(spellhash["type"], "spellarmageddon")) {
            if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
                Global._system_manacount -= int.Parse(spellhash["manacost"].ToString());
                Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
            } else {
                return;
            }
            Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
            spellhash["currentcooldown"] = spellhash["cooldown"];

            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellarmageddon", new UnityScript.Lang.Array(spellhash, posv, posr, posc));

        } else if (object.Equals(spellhash["type"], "spellpoisonouscloud")) {
            if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
                Global._system_manacount -= int.Parse(spellhash["manacost"].ToString());
                Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
            } else {
                return;
            }
            Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
            spellhash["currentcooldown"] = spellhash["cooldown"];

            Global._playSound(Global._walkerCamera, "sound_obj_spells_spellpoisonouscloud_cast");
            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellpoisonouscloud", new UnityScript.Lang.Array(spellhash, posv, posr, posc));

        } else if (object.Equals(spellhash["type"], "spellfirewall")) {
            if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
                Global._system_manacount -= int.Parse(spellhash["manacost"].ToString());
                Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
            } else {
                return;
            }
            Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
            spellhash["currentcooldown"] = spellhash["cooldown"];

            Global._playSound(Global._walkerCamera, "sound_obj_spells_spellfirewall_cast");
            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellfirewall", new UnityScript.Lang.Array(spellhash, posv, posr, posc));

        } else if (object.Equals(spellhash["type"], "spellmadness")) {
            if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
                Global._system_manacount -= int.Parse(spellhash["manacost"].ToString());
                Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
            } else {
                return;
            }
            Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
            spellhash["currentcooldown"] = spellhash["cooldown"];

            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellmadness", new UnityScript.Lang.Array(spellhash, posv, posr, posc));

        } 

		// Set on every call that gets past payment, including types that matched no branch.
		spellhash["brightflag"] = true;

		// Drops the selection made in the selection step: the cursor objects are destroyed and the
		// selected hashtable is cleared.
		Global._isCurrentSelectedCard = false;
        GameObject.Destroy(Global._currentSelectedCardCursorTransparentGO);
		GameObject.Destroy(Global._currentSelectedCardCursorGO);
		Global._currentSelectedCardHashtable = null;
        if (Global._isTutorialShowing) 
            Global._isTutorialBuildHasSet = true;
        Global._selectedCardName = string.Empty;
    }

    /// <summary>
    /// Prepares targeting for a spell. It sets the two offset flags, stores the spell as the
    /// current selection and builds a cursor grid from spellSizes.
    /// </summary>
    public virtual void c_GameController_BattleSpells_command_SPELLCURRENTSELECT(Hashtable spellhash) {
        // Fireball uses both offsets and armageddon only the cell offset; every other type uses
        // neither. Read back in the cursor builder, where false adds a 2-unit shift on that axis.
        if (object.Equals(spellhash["type"], "spellfireball")) {
            Global._isSpellFiredWithOffsetByRow = true;
            Global._isSpellFiredWithOffsetByCell = true;
        } else if (object.Equals(spellhash["type"], "spellarmageddon")) {
            Global._isSpellFiredWithOffsetByRow = false;
            Global._isSpellFiredWithOffsetByCell = true;
        } else {
            Global._isSpellFiredWithOffsetByRow = false;
            Global._isSpellFiredWithOffsetByCell = false;
        }
		// Must be stored before the cursor is built, because the cursor builder reads the type
		// from this global to pick its armageddon branch.
		Global._currentSelectedCardHashtable = spellhash;
        // An empty object, kept only so the firing entry has a second cursor object to destroy.
        Global._currentSelectedCardCursorGO = new GameObject();
        Global._currentSelectedCardCursorTransparentGO = generateSpellCursor((Vector2)spellSizes[spellhash["type"]]);
		Global._isCurrentSelectedCard = true;
		// Records when the selection began, for use outside this method.
		Global._currentSelectedCardTime = Time.time;
    }

	/// <summary>
	/// Builds an invisible parent holding vvx by vvy copies of the tile quad, spaced 4 units apart
	/// and centred by subtracting half the total width on each axis. The casts to int truncate,
	/// which matters only for non-integer sizes.
	/// </summary>
	private GameObject generateSpellCursor(Vector2 vv) {
		int vvx = (int)vv.x;
		int vvy = (int)vv.y;
		GameObject placeholder = new GameObject();
		for (var sxx=0; sxx<vvx; sxx++) {
			for (var syy=0; syy<vvy; syy++) {
				GameObject spellTransparentQuad = (GameObject) GameObject.Instantiate(Global.gass.Load("common_tilespell"), Vector3.zero, Quaternion.identity);
				spellTransparentQuad.transform.parent = placeholder.transform;
                // For armageddon (2, 5), x is -4 and 0, and z is syy*4 - 10 + 2, giving -8, -4, 0,
                // 4 and 8.
                if (object.Equals(Global._currentSelectedCardHashtable["type"], "spellarmageddon"))
                    spellTransparentQuad.transform.localPosition = new Vector3((sxx*4)-(((vvx*4)/2)), 0.2f, (syy*4)-(((vvy*4)/2))+2);
                else
				    spellTransparentQuad.transform.localPosition = new Vector3((sxx*4)-(((vvx*4)/2))+(!Global._isSpellFiredWithOffsetByRow?2:0), 0.2f, (syy*4)-(((vvy*4)/2))+(!Global._isSpellFiredWithOffsetByCell?2:0));
				spellTransparentQuad.transform.localEulerAngles = Vector3.zero;
                // Quads are shrunk to 0.3 on x and z, leaving gaps between neighbouring tiles.
                spellTransparentQuad.transform.localScale = new Vector3(0.3f, 1, 0.3f);
			}
		}
		return placeholder;
	}
    // AS-IS FREEZING
    public virtual void c_GameController_BattleSpells_command_spellfreezing(Hashtable spellhash) {
        // Global._mobs is a table of rows, each a table whose values are hashtables holding the
        // mob GameObject under "go". Every non-null mob on the board gets the freezing message; no
        // tile check is made.
        foreach (DictionaryEntry item1 in Global._mobs) {
            Hashtable roww = (Hashtable)item1.Value;
            foreach (DictionaryEntry item2 in roww) {
                GameObject mobb = (GameObject)((Hashtable)item2.Value)["go"];
                if (mobb != null) {
                    Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_SPELL_spellfreezing", new UnityScript.Lang.Array(spellhash, mobb));
                }
            }
        }
    }

    /// <summary>
    /// Coroutine holding the barrier for the spell's duration: it picks an absorb percentage,
    /// notifies each tower and trap, waits, then removes the barrier effects and clears the flag.
    /// </summary>
    public virtual IEnumerator c_GameController_BattleSpells_command_spellmagicalbarrier(Hashtable spellhash) {
        // visual and data
        Global._absorbDamagePercent_spellmagicbarrier = UnityEngine.Random.Range((float.Parse (spellhash ["damagemin"].ToString(), CultureInfo.InvariantCulture))*(float)1.0, (float.Parse (spellhash ["damagemax"].ToString(), CultureInfo.InvariantCulture))*(float)1.0);
        // Towers and traps are flat tables, unlike the two-level mob table, and their "go" objects
        // are sent without a null check.
        foreach (DictionaryEntry item2 in Global._towers) {
            GameObject towwer = (GameObject)((Hashtable)item2.Value)["go"];
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellmagicalbarrier", (GameObject)towwer);
        }
        foreach (DictionaryEntry item2 in Global._traps) {
            GameObject towwer = (GameObject)((Hashtable)item2.Value)["go"];
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellmagicalbarrier", (GameObject)towwer);
        }
        // Raised only after every tower and trap was notified, and lowered after the duration
        // wait.
        Global._isSpellMagicbarrier = true;
        yield return new WaitForSeconds (float.Parse (spellhash ["duration"].ToString(), CultureInfo.InvariantCulture));
        // Drains whatever barrier effects are on the shared list when the wait ends. Each effect
        // gets its emitters turned off first, so particles stop before the object is destroyed
        // half a second later.
        while (Global._commonSpellMagicbarrierEffs.length > 0) {
            var someSpellmagicbarrierMC = (GameObject)Global._commonSpellMagicbarrierEffs.Pop();
            if (someSpellmagicbarrierMC != null) {
                Global.TurnOffEmittersHierarchy (someSpellmagicbarrierMC.transform);
                Global.WaiterDestroyer(someSpellmagicbarrierMC, 0.5f);
            }
        }
        Global._isSpellMagicbarrier = false;

    }

    /// <summary>
    /// Mirrors the barrier coroutine with the damage-increase percentage, its own flag and its own
    /// effect list.
    /// </summary>
    public virtual IEnumerator c_GameController_BattleSpells_command_spellcalltoarms(Hashtable spellhash) {
        // visual and data
        Global._increaseDamagePercent_spellcalltoarms = UnityEngine.Random.Range((float.Parse (spellhash ["damagemin"].ToString(), CultureInfo.InvariantCulture))*(float)1.0, (float.Parse (spellhash ["damagemax"].ToString(), CultureInfo.InvariantCulture))*(float)1.0);
        foreach (DictionaryEntry item2 in Global._towers) {
            GameObject towwer = (GameObject)((Hashtable)item2.Value)["go"];
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellcalltoarms", (GameObject)towwer);
        }
        foreach (DictionaryEntry item2 in Global._traps) {
            GameObject towwer = (GameObject)((Hashtable)item2.Value)["go"];
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellcalltoarms", (GameObject)towwer);
        }
        Global._isSpellCalltoarms = true;
        yield return new WaitForSeconds (float.Parse (spellhash ["duration"].ToString(), CultureInfo.InvariantCulture));
        // Pops every call-to-arms effect present when the duration ends, fading and destroying
        // each non-null one after 0.5 seconds.
        while (Global._commonSpellCalltoarmsEffs.length > 0) {
            var someSpellmagicbarrierMC = (GameObject)Global._commonSpellCalltoarmsEffs.Pop();
            if (someSpellmagicbarrierMC != null) {
                Global.TurnOffEmittersHierarchy (someSpellmagicbarrierMC.transform);
                Global.WaiterDestroyer(someSpellmagicbarrierMC, 0.5f);
            }
        }
        Global._isSpellCalltoarms = false;

    }

    void testDrawSpellPlacesWhereDamageCanBe(int rr, int cc, float dtime) {
    }

    // AS-IS FIREWALL
    public virtual IEnumerator c_GameController_BattleSpells_command_spellfirewall(UnityScript.Lang.Array arr) {
        // Firewall ignores the chosen column and world position and covers the whole row. It
        // spawns effects on cells 0 to 8, waits 0.5 seconds, then damages each of those 9 cells
        // once.
        Hashtable spellhash = (Hashtable)arr[0];
        Vector3 posv = (Vector3)arr[1];
        int posr = (int)arr[2];
        int posc = (int)arr[3];

        gen_spellfirewall_effs(posr);
        yield return new WaitForSeconds(0.5f);
        for (int cc = 0; cc <= 8; cc++) {
            // Passes false for both flags, so ozmonkey mobs and dwarfs not on the ground are left
            // unharmed.
            takeDamageForOneMob(spellhash, posr, cc, false, false);
            testDrawSpellPlacesWhereDamageCanBe(posr, cc, 1.5f);
        }
    }

    /// <summary>
    /// Starts one effect coroutine per cell 0 to 8 of the row, so all nine flames appear in the
    /// same frame.
    /// </summary>
    void gen_spellfirewall_effs(int posr) {
        for (int a = 0; a <= 8; a++) {
            StartCoroutine(gen_spellfirewall_effs_one(Global.getVector3OfTileByRowCol(posr, a, false, false)));
        }
    }
    IEnumerator gen_spellfirewall_effs_one(Vector3 posv) {
        // Drops the effect to ground height whatever y the tile lookup returned.
        posv.y = 0;
        var someFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfirewall"), posv, Quaternion.identity);
        // Registered with the "newbattle" group so it can be cleared with the battle as well as by
        // the timer below.
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", (GameObject)someFX));
        
        // After 1.5 seconds the emitters stop and the object is destroyed 5 seconds later. The
        // null checks skip an effect that was already destroyed during the wait.
        yield return new WaitForSeconds(1.5f);
        if (someFX != null)  Global.TurnOffEmittersHierarchy(someFX.transform);
        if (someFX != null)  Global.WaiterDestroyer(someFX, 5);
    }

    /// <summary>
    /// Damages the 3 by 3 block around the chosen tile repeatedly. The first hit comes 0.5 seconds
    /// after the cloud appears, and later hits follow at the pause interval.
    /// </summary>
    public virtual IEnumerator c_GameController_BattleSpells_command_spellpoisonouscloud(UnityScript.Lang.Array arr) {
        Hashtable spellhash = (Hashtable)arr[0];
        Vector3 posv = (Vector3)arr[1];
        int posr = (int)arr[2];
        int posc = (int)arr[3];

        // Runs as its own coroutine, so the cloud visual lasts the full duration independently of
        // the damage loop below.
        StartCoroutine(gen_spellpoisonouscloud_effs(posv, spellhash));
        yield return new WaitForSeconds(0.5f);
        // The hit count is duration divided by pause, rounded down. For example, duration 5 and
        // pause 1.5 give 3.33, so 3 hits; a duration shorter than the pause gives 0 hits.
        int numberOfHits = Mathf.FloorToInt(float.Parse (spellhash ["duration"].ToString(), CultureInfo.InvariantCulture) / float.Parse(spellhash["pausebetweendamage"].ToString(), CultureInfo.InvariantCulture));
        for (int dd = 0; dd < numberOfHits; dd++) {
            // Offsets -1 to 1 on row and cell, so the chosen tile is the centre. Cells off the
            // board simply match no mob.
            for (int rr = -1; rr <= 1; rr++) {
                for (int cc = -1; cc <= 1; cc++) {
                    takeDamageForOneMob(spellhash, posr + rr, posc + cc, false, false);
                    testDrawSpellPlacesWhereDamageCanBe(posr + rr, posc + cc, 1);
                }
            }
            
            // The wait also follows the last hit, so the coroutine ends a full pause after the
            // final damage.
            yield return new WaitForSeconds(float.Parse(spellhash["pausebetweendamage"].ToString(), CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Lifts the cloud 2.5 units above the tile, keeps it for the spell duration, then stops
    /// emission and destroys it 10 seconds later so particles can fade.
    /// </summary>
    IEnumerator gen_spellpoisonouscloud_effs(Vector3 posv, Hashtable spellhash) {
        posv.y += 2.5f;
        var someFX = (GameObject)Instantiate(Global.gass.Load("spells_spellpoisonouscloud"), posv, Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", (GameObject)someFX));
        yield return new WaitForSeconds(float.Parse (spellhash ["duration"].ToString(), CultureInfo.InvariantCulture));
        if (someFX != null) Global.TurnOffEmittersHierarchy(someFX.transform);
        if (someFX != null) Global.WaiterDestroyer(someFX, 10);
    }
    //AS-IS ARMAGEDDON
    public virtual IEnumerator c_GameController_BattleSpells_command_spellarmageddon(UnityScript.Lang.Array arr) {
        // Drops ten meteors over 5 rows (offsets -2 to 2) and 2 cells (the chosen cell and the
        // next), then damages the same ten tiles at once.
        Hashtable spellhash = (Hashtable)arr[0];
        Vector3 posv = (Vector3)arr[1];
		int posr = (int)arr[2];
		int posc = (int)arr[3];
        Global._playSound(Global._walkerCamera, "sound_obj_spells_spellarmageddon_cast");

        // Each meteor starts 0.1 seconds after the previous one, and the wait also follows the
        // last, so the loop lasts 1.0 second before the hit sound and damage.
        for (int rre = -2; rre <= 2; rre++) {
            for (int cce = 0; cce <= 1; cce++) {
                StartCoroutine(gen_spellarmageddon_effs(Global.getVector3OfTileByRowCol(posr + rre, posc + cce, false, false)));
                yield return new WaitForSeconds(0.1f);
            }
        }
        Global._playSound(Global._walkerCamera, "sound_obj_spells_spellarmageddon_hit");
        for (int rr = -2; rr <= 2; rr++) {
            for (int cc = 0; cc <= 1; cc++) {
                // True for the ozmonkey flag: unlike firewall and poison cloud, armageddon can
                // hurt ozmonkey mobs.
                takeDamageForOneMob(spellhash, posr + rr, posc + cc, true, false);
                testDrawSpellPlacesWhereDamageCanBe(posr + rr, posc + cc, 4);
            }
        }
    }

    /// <summary>
    /// Spawns a meteor 14 units above the tile and tweens it to y 0 over 0.4 seconds. When the fall
    /// ends it places an explosion at height 0.4, then fades the meteor and, one second later, the
    /// explosion.
    /// </summary>
    IEnumerator gen_spellarmageddon_effs(Vector3 posv) {
        posv.y += 14;
        var someFX = (GameObject)Instantiate(Global.gass.Load("spells_spellarmageddon_fly"), posv, Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", (GameObject)someFX));
        // The tween target reuses the spawn x and z, so the meteor falls straight down.
        iTween.MoveTo(someFX, iTween.Hash("x", posv.x, "y", 0, "z", posv.z, "time", 0.4f, "delay", 0, "easetype", "easeOutQuad"));
        yield return new WaitForSeconds(0.4f);
        GameObject someFXExp = (GameObject)Instantiate(Global.gass.Load("spells_spellarmageddon_exp"), new Vector3(posv.x, 0.4f, posv.z), Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", (GameObject)someFXExp));
        // The meteor's emitters are stopped right after the explosion appears. Destruction is
        // delayed 10 seconds so particles already emitted can finish.
        if (someFX != null) Global.TurnOffEmittersHierarchy(someFX.transform);
        if (someFX != null)  Global.WaiterDestroyer(someFX, 10);
        yield return new WaitForSeconds(1);
        if (someFXExp != null) Global.TurnOffEmittersHierarchy(someFXExp.transform);
        if (someFXExp != null)  Global.WaiterDestroyer(someFXExp, 10);
    }
    //AS-IS FIREBALL
    public virtual IEnumerator c_GameController_BattleSpells_command_spellfireball(UnityScript.Lang.Array arr) {
        // Fireball plays its cast sound, launches the falling visual and waits 0.5 seconds, just
        // over the 0.4-second fall. Then it damages a 2 by 2 block starting at the chosen row and
        // cell and leaves a crater on each of those four tiles.
        Hashtable spellhash = (Hashtable)arr[0];
        Vector3 posv = (Vector3)arr[1];
		int posr = (int)arr[2];
		int posc = (int)arr[3];
        Global._playSound(Global._walkerCamera, "sound_obj_spells_spellfireball_cast");
        StartCoroutine(gen_spellfireball_effs(posv));
        yield return new WaitForSeconds(0.5f);
        Global._playSound(Global._walkerCamera, "sound_obj_spells_spellfireball_hit");
        {
            // Covers rows posr and posr+1 and cells posc and posc+1. A mob whose forward and
            // backward cells both fall in this block is damaged once for each.
            for (int rr = 0; rr <= 1; rr++) {
                for (int cc = 0; cc <= 1; cc++) {
                    takeDamageForOneMob(spellhash, posr + rr, posc + cc, true, false);
                    testDrawSpellPlacesWhereDamageCanBe(posr + rr, posc + cc, 4);
                }
            }
        }

        for (int rre = 0; rre <= 1; rre++) {
            for (int cce = 0; cce <= 1; cce++) {
                // Crater counts are keyed by "row_col", so row 3, cell 4 becomes "3_4". The count
                // is kept as a string and converted to int for each change.
                string sCoords = (posr + rre).ToString() + "_" + (posc + cce).ToString();
                // Overlapping fireballs stack. A second hit on the same tile raises "1" to "2",
                // and each crater coroutine later subtracts one, so the entry returns to "0"
                // rather than being removed.
                if (Global._fireball_craters.Contains(sCoords) ) {
                    Global._fireball_craters[sCoords] = (int.Parse((string)Global._fireball_craters[sCoords]) +1 ).ToString();
                } else {
                    Global._fireball_craters.Add(sCoords, "1" );
                }
                // Each tile gets its own crater coroutine, which undoes this increment after the
                // spell's duration.
                StartCoroutine(gen_spellfireball_effs_crater(Global.getVector3OfTileByRowCol(posr + rre, posc + cce, false, false), float.Parse(spellhash["duration"].ToString(), CultureInfo.InvariantCulture), posr + rre, posc + cce));
            }
        }
    }

    /// <summary>
    /// Shows a crater on one tile for the given duration, then lowers that tile's count and fades
    /// the crater. The count entry must already exist, since the fireball handler adds or
    /// increments it before starting this.
    /// </summary>
    IEnumerator gen_spellfireball_effs_crater(Vector3 posv, float duration, int rr, int cc) {
        posv.y += 0.2f;
        var someFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfireball_crater"), posv, Quaternion.identity);
        someFX.transform.localScale = new Vector3(0.35f, 1, 0.35f);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", (GameObject)someFX));
        
        yield return new WaitForSeconds(duration);
        {
            // Rebuilds the same "row_col" key the fireball handler used, from the row and cell
            // passed in.
            string sCoords = rr.ToString() + "_" + cc.ToString();
            Global._fireball_craters[sCoords] = (int.Parse((string)Global._fireball_craters[sCoords]) - 1).ToString();
        }
        {
            if (someFX != null) Global.TurnOffEmittersHierarchy(someFX.transform);
            if (someFX != null) Global.WaiterDestroyer(someFX, 0.3f);
        }
    }

    /// <summary>
    /// Fireball counterpart of the meteor visual. The projectile starts 14 units up and falls for
    /// 0.4 seconds, then is replaced by an explosion that fades one second later.
    /// </summary>
    IEnumerator gen_spellfireball_effs(Vector3 posv) {
        posv.y += 14;
        // The shift of 2 on x and z is applied before the tween target is built, so the fall is
        // vertical and the explosion lands at the shifted point.
        posv.x -= 2; posv.z -= 2;
        var someFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfireball_fly"), posv, Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", (GameObject)someFX));
        iTween.MoveTo(someFX, iTween.Hash("x", posv.x, "y", 0, "z", posv.z, "time", 0.4f, "delay", 0, "easetype", "easeOutQuad"));
        yield return new WaitForSeconds(0.4f);
        var someFXExp = (GameObject)Instantiate(Global.gass.Load("spells_spellfireball_exp"), new Vector3(posv.x, 0.4f, posv.z), Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", (GameObject)someFXExp));
        if (someFX != null) Global.TurnOffEmittersHierarchy(someFX.transform);
        if (someFX != null) Global.WaiterDestroyer(someFX, 10);
        yield return new WaitForSeconds(1);
        if (someFXExp != null) Global.TurnOffEmittersHierarchy(someFXExp.transform);
        if (someFXExp != null) Global.WaiterDestroyer(someFXExp, 10);
    }
    //AS-IS MADNESS
    public virtual void c_GameController_BattleSpells_command_spellmadness(UnityScript.Lang.Array arr) {
        // Madness needs no visual here. It passes the chosen row and cell to the routine that
        // picks at most one mob on that tile.
        Hashtable spellhash = (Hashtable)arr[0];
        Vector3 posv = (Vector3)arr[1];
        int posr = (int)arr[2];
        int posc = (int)arr[3];
        //spellmadness

        takeMadnessForOneMob(spellhash, posr, posc);
        testDrawSpellPlacesWhereDamageCanBe(posr, posc, 4);

    }
    //AS-IS FLASHING
    public virtual IEnumerator c_GameController_BattleSpells_command_spellflashing(UnityScript.Lang.Array arr) {
        // Flashing spawns its projectile and explosion together just above the chosen point and
        // damages the single chosen tile at once, ozmonkey mobs included. Both effects start
        // fading 0.4 seconds later.
        Hashtable spellhash = (Hashtable)arr[0];
        Vector3 posv = (Vector3)arr[1];
        int posr = (int)arr[2];
        int posc = (int)arr[3];

        // Lifted by 0.1 so the effects sit just above the ground at the click point.
        posv.y += 0.1f;
        // visual 1
        var someFX = (GameObject)Instantiate(Global.gass.Load("spells_spellflashing_fly"), posv, Quaternion.identity);
        var someBumFX = (GameObject)Instantiate(Global.gass.Load("spells_spellflashing_exp"), posv, Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", (GameObject)someFX));
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", (GameObject)someBumFX));

        // visual 2
        takeDamageForOneMob(spellhash, posr, posc, true, false);
        testDrawSpellPlacesWhereDamageCanBe(posr, posc, 4);

        // Damage has already been applied before this wait, so the delay only affects how long the
        // visuals stay.
        yield return new WaitForSeconds(0.4f);
        if (someFX != null) Global.TurnOffEmittersHierarchy(someFX.transform);
        if (someFX != null) Global.WaiterDestroyer(someFX, 0.3f);
        if (someBumFX != null) Global.TurnOffEmittersHierarchy(someBumFX.transform);
        if (someBumFX != null) Global.WaiterDestroyer(someBumFX, 10);

    }
    // AS-IS ACTUAL-MADNESS

    void takeMadnessForOneMob(Hashtable spellhash, int posr, int posc) {
        // Collects every mob on the chosen tile that is neither under madness nor dead, then sends
        // madness to one of them at random. If none qualify, nothing happens.
        UnityScript.Lang.Array mobs_in_tile = new UnityScript.Lang.Array();
        foreach (DictionaryEntry item1 in Global._mobs) {
            Hashtable roww = (Hashtable)item1.Value;
            foreach (DictionaryEntry item2 in roww) {
                GameObject mobb = (GameObject)((Hashtable)item2.Value)["go"];
                if (mobb != null) {
                    // A mob counts as on the tile when either its forward or backward cell equals
                    // the column, and its row matches.
                    if (((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).cellForward == posc || ((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).cellBackward == posc) {
                        if (((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).row == posr) {
                            // Excluding mobs already under madness means a repeat cast on the same
                            // tile affects a different mob, or none.
                            if (((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).isMadness == false && ((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).isDead == false) {
                                mobs_in_tile.Push(mobb);
                            }
                        }
                    }
                }
            }
        }
        if (mobs_in_tile.length > 0) {
            // Integer Random.Range excludes its maximum. With 3 mobs it returns 0 to 299, and
            // integer division by 101 gives 0, 1 or 2, so the index stays in range. With 1 mob it
            // returns 0 to 99, which always gives 0.
            var mob_target = (GameObject)mobs_in_tile[Mathf.FloorToInt(((UnityEngine.Random.Range(0, mobs_in_tile.length * 100)) / 101))];
            Global._playSound(mob_target, "sound_obj_spells_spellmadness_hit");
            // The hashtable and the target are sent together, and the NPC distribution receiver
            // applies the effect.
            Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_SPELL_spellmadness", new UnityScript.Lang.Array(spellhash, (GameObject)mob_target));
        }
    }
    // AS-IS TAKE-DAMAGE
    void takeDamageForOneMob(Hashtable spellhash, int posr, int posc, bool canDamageOzMonkey, bool canDamageDwarfBottom) {
        // Shared damage step. It scans every mob on the board, keeps those that pass the type
        // filter and sit on the given row and cell, and subtracts a random amount from each living
        // mob that is not under madness.
        foreach (DictionaryEntry item1 in Global._mobs) {
            Hashtable roww = (Hashtable)item1.Value;
            foreach (DictionaryEntry item2 in roww) {
                GameObject mobb = (GameObject)((Hashtable)item2.Value)["go"];
                if (mobb != null) {
                    bool isOzMonkey, isDwarf, isDwarfBottom;
                    // Each mob needs an s_NpcParams component, and a dwarf also needs
                    // s_AI_npc_Dwarf; the results of these lookups are cast without a null check.
                    isOzMonkey = (((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).label == "ozmonkey")?true:false;
                    isDwarf = (((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).label == "dwarf") ? true : false;
                    isDwarfBottom = false;
                    // A dwarf counts as bottom only when its AI reports it on the ground.
                    if (isDwarf && ((s_AI_npc_Dwarf)mobb.GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround) {
                        isDwarfBottom = true;
                    }
                    // Ozmonkey mobs are hit only when the first flag is true, and dwarfs on the
                    // ground and all other mobs are always eligible. Dwarfs not on the ground are
                    // hit only when the second flag is true, and every call in this class passes
                    // false for it.
                    if ((canDamageOzMonkey && isOzMonkey) || 
                        (canDamageDwarfBottom && isDwarf && !isDwarfBottom) ||
                        (!isOzMonkey && !isDwarf) || (isDwarf && isDwarfBottom) ) {
                        // Matching either the forward or the backward cell means a mob spanning
                        // two cells can be hit from either one.
                        if (((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).cellForward == posc || ((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).cellBackward == posc) {
                            if (((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).row == posr) {

                                // Dead and maddened mobs are skipped, so the random damage roll is
                                // made only for mobs that will take it.
                                if (((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).isMadness == false && ((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).isDead == false) {
                                    // The values are parsed as whole numbers, and integer
                                    // Random.Range excludes its maximum. With min 10 and max 20,
                                    // damage is 10 to 19, and equal bounds always return that
                                    // value. Life is not clamped here, so it can go below zero.
                                    int damagzia = UnityEngine.Mathf.FloorToInt(UnityEngine.Random.Range(int.Parse(spellhash["damagemin"].ToString()), int.Parse(spellhash["damagemax"].ToString())));

                                    ((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)mobb.GetComponent(typeof(s_NpcParams))).life_CUR - damagzia;

                                    // visual 2
                                    Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(true, mobb));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
