/*
 * Drives one lane-walking creature on a grid of rows and cells, with its shared state kept on the
 * attached s_NpcParams and in the Global registries. _mobs is read as one Hashtable per row, keyed
 * by object name. _towers is keyed by "row_cell". Update checks health every 0.2 s and, while
 * automatic mode is on, runs aiStateMashine after a random interval. Each tick refreshes the
 * current cells, picks a target, then steps toward it, starts an attack or walks forward, and the
 * creature leaves the field past cell 15. Hit, hand-drop, freeze and slow coroutines pause the AI
 * and movement by switching isAutomaticMode and isMoving, then restore them after waits based on
 * animation clip lengths.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class s_AI_npc_Pumpkin : MonoBehaviour
	{
		/// <summary>
		/// Attack cooldown flag. Clearing it starts an attack. Update sets it again once
		/// speedAttack plus the attack clip length has passed since creatureCanAttackTime.
		/// </summary>
		public bool creatureCanAttack = true;
	private float creatureCanAttackTime;

	/// <summary>
	/// Bounds for the random delay between state machine ticks. With both at 0.2, a tick runs every
	/// 0.2 s.
	/// </summary>
	public float automaticMashineIntervalMin = 0.2f;
	public float automaticMashineIntervalMax = 0.2f;
	/// <summary>
	/// Gates the state machine in Update. The begin and stop commands switch it.
	/// </summary>
	private bool isAutomaticMode = false;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	/// <summary>
	/// Set by each tick's target search. The damage loop also overwrites it so attackRealTarget
	/// hits each card in turn.
	/// </summary>
	private GameObject _aiCurrentTarget;
	/// <summary>
	/// Starts at 0, so the first Update runs the health check at once.
	/// </summary>
	private float deathCheckTime;

	public bool hasHand = true;
	/// <summary>
	/// True while the hand-drop coroutine runs. It stops ticks, cooldown recovery, new hits and the
	/// attack animations.
	/// </summary>
	public bool isDroppingHand = false;
	/// <summary>
	/// Set by the freezing spell. While true, hits and hand drops are ignored and an attack does no
	/// damage.
	/// </summary>
	public bool isFreezed = false;
	public bool isUnderStrike = false;

	/// <summary>
	/// Holds one entry per active tower slow. A non-zero length stretches hit and drop timings by
	/// Global._icetower_percentslowage.
	/// </summary>
	public UnityScript.Lang.Array someFreezeStack = new UnityScript.Lang.Array ();

	public GameObject _someEmerald;
	/// <summary>
	/// True while any tower slow is active. Update uses it to choose how a creature with no life
	/// left dies.
	/// </summary>
	bool _is_some_freezing = false;


	////////////////////// DEBUG
	GameObject test_tile1;
	/// <summary>
	/// Marker objects drawn under cellForward and cellBackward. They are rebuilt each tick and
	/// removed at death.
	/// </summary>
	GameObject test_tile2;
	/////////////////////////////////// NO_DEBUG

	public virtual void Start ()
	{
		// Automatic mode stays off until the begin command, which resets the tick timer again.
		creatureCanAttackTime = Time.time;
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy ()
	{
		// Rolls a new interval and restarts the timer, so the first tick comes one full interval
		// later.
		automaticMashineIntervalReal = UnityEngine.Random.Range (automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void s_AI_npc_Pumpkin_command_StopBeAutomaticBoy ()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Runs one decision tick. Cells are recalculated first because the target search, the forward
	/// step and the cell 15 exit all read cellForward.
	/// </summary>
	void aiStateMashine ()
	{
		s_AI_npc_Pumpkin hh = this;
		//////////////////////////// CALCULATE CURRENT CELLS
		calculateCurrentCells ();

		// Removes the old markers before redrawing, so only one pair exists at a time.
		if (test_tile1 != null)
			DestroyImmediate (test_tile1);
		if (test_tile2 != null)
			DestroyImmediate (test_tile2);

		test_tile1 = Global.testDrawTileUnderNpc (GetComponent<s_NpcParams> ().row, GetComponent<s_NpcParams> ().cellForward);
		test_tile2 = Global.testDrawTileUnderNpc (GetComponent<s_NpcParams> ().row, GetComponent<s_NpcParams> ().cellBackward);


		////////////////////////////////////////////////// CALCULATE ENEMY FOR ATTACK
		_aiCurrentTarget = getOnDistanceEnemyForDamaging ();
		//////////////////// MOVING
		if (_aiCurrentTarget != null) {
			// Measures distance from the body's leading point, which is x minus xcenteroffset
			// going forward and x plus it going backward. Example: x=10, offset 1, going forward
			// gives 9. && binds tighter than ||, so each distance test is paired with its own
			// direction. A target farther than distanceAttack is approached.
			if (Vector3.Distance (_aiCurrentTarget.transform.position, 
				new Vector3(this.gameObject.transform.position.x - GetComponent<s_NpcParams> ().xcenteroffset,
					this.gameObject.transform.position.y,
					this.gameObject.transform.position.z)) > GetComponent<s_NpcParams> ().distanceAttack &&
				GetComponent<s_NpcParams> ().isForwardGoing == true ||
				Vector3.Distance (_aiCurrentTarget.transform.position, 
					new Vector3(this.gameObject.transform.position.x + GetComponent<s_NpcParams> ().xcenteroffset,
						this.gameObject.transform.position.y,
						this.gameObject.transform.position.z)) > GetComponent<s_NpcParams> ().distanceAttack &&
				GetComponent<s_NpcParams> ().isForwardGoing == false) {
				// Steps only while isMoving is set. The hit, freeze and attack coroutines clear it
				// to pause walking.
				if (GetComponent<s_NpcParams> ().isMoving)
					hh.makeStepToAttackingTarget ();
				}
			else if (this.creatureCanAttack == true && !isDroppingHand && GetComponent<s_NpcParams> ().isMoving) {
				// In range and off cooldown: stop the tween, start the cooldown and launch the
				// attack coroutine.
				iTween.Stop (this.gameObject);
				this.creatureCanAttack = false;
				this.creatureCanAttackTime = Time.time;
				StartCoroutine (this.s_AI_npc_Pumpkin_command_makeDamageForCurrentTarget ());
				} else {
				// In range but on cooldown or dropping the hand, so it stands still.
				iTween.Stop (this.gameObject);
				}
			} else if (GetComponent<s_NpcParams> ().cellForward <= 15 && GetComponent<s_NpcParams> ().isForwardGoing == true) {
			// No target and still within the field while going forward, so it advances one cell. A
			// backward-going creature with no target does nothing here.
			if (GetComponent<s_NpcParams> ().isMoving)
				hh.makeStepForward ();
		} else if (GetComponent<s_NpcParams> ().cellForward > 15 && GetComponent<s_NpcParams> ().isMoving) {
			// Past cell 15 the creature leaves the field. It is marked dead, destroyed, and
			// removed from its row's _mobs table.
			GetComponent<s_NpcParams> ().isMoving = false;
			iTween.Stop (this.gameObject);

			GetComponent<s_NpcParams> ().isDead = true;
			// Destroy is deferred to the end of the frame, so the next line can still read the row
			// and the name.
			UnityEngine.GameObject.Destroy (this.gameObject);
			(Global._mobs [GetComponent<s_NpcParams> ().row.ToString ()] as Hashtable).Remove (this.gameObject.name);
		}


		/////////////////////////////////////// RESET TIMER FOR NEW BATTLE CYCLE
		automaticMashineIntervalReal = UnityEngine.Random.Range (automaticMashineIntervalMin, automaticMashineIntervalMax);
	}

	/// <summary>
	/// Tweens straight to the target with duration distance/walkSpeed, so speed stays walkSpeed
	/// units per second. Example: 6 units at walkSpeed 2 takes 3 s. The running tween is stopped
	/// first so tweens never stack, and each tick re-aims.
	/// </summary>
	void makeStepToAttackingTarget () {
		GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop (this.gameObject);
		Vector3 hp = _aiCurrentTarget.transform.position;
		float delta = Vector3.Distance (hp, this.gameObject.transform.position);

		// Uses its own y so the creature turns only around the vertical axis.
		this.gameObject.transform.LookAt (new Vector3 (hp.x, this.gameObject.transform.position.y, hp.z));
		iTween.MoveTo (this.gameObject, new Hashtable {
			{"x", hp.x}, {"y", hp.y}, {"z", hp.z}, 
			{"time", (delta * 1f) / (GetComponent<s_NpcParams>().walkSpeed * 1f)}, 
			{"delay", 0}, {"easetype", "linear"}});

		if(!GetComponent<s_NpcParams>().isDead) GetComponent<s_CreaturePumpkinAnimationController>().setWalkAnimation ();
		}

	/// <summary>
	/// Heads to the centre of the next tile in the row, or of the current tile when isScared (xUp
	/// 0). Example: row 2, cell 5 targets tile (2,6). Timing follows the same distance/walkSpeed
	/// rule.
	/// </summary>
	private void makeStepForward () {
		GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop (this.gameObject);
		int _tr = GetComponent<s_NpcParams>().row;
		int _tc = GetComponent<s_NpcParams>().cellForward;
		int xUp = ((GetComponent<s_NpcParams>().isScared) ? 0 : 1);
		Vector3 hp = Global.getVector3OfTileByRowCol (_tr, _tc + xUp, false, false);
		float delta = Vector3.Distance (hp, this.gameObject.transform.position);

		this.gameObject.transform.LookAt (new Vector3 (hp.x, this.gameObject.transform.position.y, hp.z));
		iTween.MoveTo (this.gameObject, new Hashtable {
			{"x", hp.x}, {"y", hp.y}, {"z", hp.z}, 
			{"time", (delta * 1f) / (GetComponent<s_NpcParams>().walkSpeed * 1f)}, 
			{"delay", 0}, {"easetype", "linear"}});

		if(!GetComponent<s_NpcParams>().isDead) GetComponent<s_CreaturePumpkinAnimationController>().setWalkAnimation ();
	}



	/// <summary>
	/// Finds the cell under the leading point (offset subtracted going forward, added going
	/// backward). cellForward always ends equal to that cell.
	/// </summary>
	void calculateCurrentCells () {
		int _tcell = Global.getCellByVector3 (new Vector3(this.gameObject.transform.position.x - GetComponent<s_NpcParams>().xcenteroffset*((GetComponent<s_NpcParams>().isForwardGoing == false) ? -1 : +1),
			this.gameObject.transform.position.y,
			this.gameObject.transform.position.z), false);
		// Runs only when the cell changes. The old cell then becomes cellBackward, and bottles are
		// checked once per cell entered.
		if(_tcell != GetComponent<s_NpcParams>().cellForward) {
			GetComponent<s_NpcParams>().cellBackward = GetComponent<s_NpcParams>().cellForward;
			foreach (DictionaryEntry _tr in Global._battleEmeraldBotles) {
				if ((_tr.Value as GameObject) != null) {
					// Matches an emerald bottle in the same row at the new cell. A match turns the
					// creature around, sets isEmerald and carries the emerald.
					if ((_tr.Value as GameObject).transform.Find ("mesh").GetComponent<s_EmeraldParams> ().cell == _tcell && (_tr.Value as GameObject).transform.Find ("mesh").GetComponent<s_EmeraldParams> ().row == GetComponent<s_NpcParams>().row) {
						GetComponent<s_NpcParams>().cellForward = _tcell;
						GetComponent<s_NpcParams>().isForwardGoing = false;
						GetComponent<s_NpcParams>().isEmerald = true;
						// The emerald model is parented to the creature 6 units up, so it rides
						// along above it.
						_someEmerald = (GameObject)UnityEngine.GameObject.Instantiate (Global.gass.Load ("common_emerald"), Vector3.zero, Quaternion.identity);
						_someEmerald.transform.parent = this.gameObject.transform;
						_someEmerald.transform.localPosition = new Vector3 ((float)0, (float)6, (float)0);
						GetComponent<s_NpcParams>().cellForward = _tcell;
						// The bottle is removed, and break stops after the first pickup.
						GameObject.Destroy (_tr.Value as GameObject);
						break;
					}
				}
			}
		}
		GetComponent<s_NpcParams>().cellForward = _tcell;
	}

	/// <summary>
	/// Order matters. A dead creature exits at once. The 0.2 s health poll runs even with automatic
	/// mode off. Ticks and cooldown recovery run only when automatic and not dropping the hand.
	/// </summary>
	void Update () {
		s_AI_npc_Pumpkin hh = this;
		if (GetComponent<s_NpcParams>().isDead)
			return;
		/////////////////////////// EVERY 0.2 SECOND CHECK LIVE AND DEATH
		if (Time.time - deathCheckTime > 0.2f) {
			// At zero life a slowed creature dies directly. Otherwise, when off cooldown, it
			// starts the attack coroutine, which also ends in getToDeath. getToDeath sets isDead
			// before its first yield, so later Updates exit early.
			if (GetComponent<s_NpcParams>().life_CUR <= 0) {
				if(_is_some_freezing) {
					StartCoroutine (getToDeath ());
				} else if (creatureCanAttack) {
					iTween.Stop (this.gameObject);
					this.creatureCanAttack = false;
					this.creatureCanAttackTime = Time.time;
					StartCoroutine (this.s_AI_npc_Pumpkin_command_makeDamageForCurrentTarget ());
				}
			}
			deathCheckTime = Time.time;
		}
		//////// AI IS ACTIVE ?
		if (!isAutomaticMode) return;
		if (isDroppingHand) return;
		/////////////////////// MOVEMENT UPDATE
		if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal) {
			hh.aiStateMashine ();
			lastAutomaticMashineTime = Time.time;
		}
		///////////////////////// ATTACKING LIMIT
		if (!creatureCanAttack) {

			// Example: speedAttack 1.5 and a 1.0 s attack clip allow another attack 2.5 s after
			// the last one started.
			if (Time.time - creatureCanAttackTime > GetComponent<s_NpcParams>().speedAttack + GetComponent<s_CreaturePumpkinAnimationController>().animationt ["attack"].length) {
				creatureCanAttack = true;
				creatureCanAttackTime = Time.time;
			}
		}
	}


	/// <summary>
	/// Ignored while frozen, already hit, or dropping the hand. A crit plays the long hit clip and
	/// resumes the AI 0.6 s before the clip ends. A normal hit waits the full short clip.
	/// isUnderStrike stays set for a further 0.7 s, during which new hits are ignored. Example,
	/// unslowed 2.0 s clip: AI resumes at 1.4 s and hits are accepted again at 2.1 s.
	/// </summary>
	public virtual IEnumerator s_AI_npc_Pumpkin_command_gethitstrike (bool isCrit) {
		if (isFreezed || isUnderStrike || isDroppingHand) {
		} else { 
			isUnderStrike = true;
			GetComponent<s_NpcParams>().isMoving = false;
			this.s_AI_npc_Pumpkin_command_StopBeAutomaticBoy ();
			iTween.Stop (this.gameObject);
			if (isCrit) {
				GetComponent<s_CreaturePumpkinAnimationController>().StartCoroutine (GetComponent<s_CreaturePumpkinAnimationController>().setHitAnimation ());
				float realanimlengthFULL = GetComponent<s_CreaturePumpkinAnimationController>().animationt["hit"].length;
				// When slowed, the clip length and the 0.6 s lead are both stretched by the same
				// percentage.
				if (someFreezeStack.length > 0)
					realanimlengthFULL = Global.addPercentOfNumber (realanimlengthFULL, Global._icetower_percentslowage);
				yield return new WaitForSeconds (realanimlengthFULL - ((someFreezeStack.length <= 0) ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
			}
			else {
				GetComponent<s_CreaturePumpkinAnimationController>().StartCoroutine (GetComponent<s_CreaturePumpkinAnimationController>().setHitShortAnimation ());
				float realanimlengthSHORT = GetComponent<s_CreaturePumpkinAnimationController> ().animationt ["hitshort"].length;
				if (someFreezeStack.length > 0)
					realanimlengthSHORT = Global.addPercentOfNumber (realanimlengthSHORT, Global._icetower_percentslowage);
				yield return new WaitForSeconds (realanimlengthSHORT);
			}
			s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy ();
			if(!isFreezed)
				GetComponent<s_NpcParams>().isMoving = true;
			// isMoving is set both before and after this wait, each time only if not frozen.
			yield return new WaitForSeconds (((someFreezeStack.length <= 0) ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage)));
			if(!isFreezed)
				GetComponent<s_NpcParams>().isMoving = true;
			isUnderStrike = false;
		}
	}


	/// <summary>
	/// Loses the hand for good (hasHand false). Its timing matches a crit hit, using the destroy
	/// clip, and isDroppingHand stays set until the final wait ends.
	/// </summary>
	public virtual IEnumerator s_AI_npc_Pumpkin_command_dropoffhand () {
		if (isFreezed) {
		} else {
			GetComponent<s_NpcParams>().isMoving = false;
			isDroppingHand = true;
			this.s_AI_npc_Pumpkin_command_StopBeAutomaticBoy ();
			hasHand = false;
			iTween.Stop (this.gameObject);
			// The animation controller gets the number of active slows.
			GetComponent<s_CreaturePumpkinAnimationController>().StartCoroutine (GetComponent<s_CreaturePumpkinAnimationController>().setDestroyAnimation (someFreezeStack.length));
			float realanimlength = GetComponent<s_CreaturePumpkinAnimationController>().animationt["destroy"].length;
			if (someFreezeStack.length > 0)
				realanimlength = Global.addPercentOfNumber (realanimlength, Global._icetower_percentslowage);
			yield return new WaitForSeconds (realanimlength - ((someFreezeStack.length <= 0) ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
			s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy ();
			if(!isFreezed)
				GetComponent<s_NpcParams>().isMoving = true;
			yield return new WaitForSeconds (((someFreezeStack.length <= 0) ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage)));
			if(!isFreezed)
				GetComponent<s_NpcParams>().isMoving = true;
			isDroppingHand = false;
		}
	}


	/// <summary>
	/// Marks the creature dead and stops it before the first yield. Freeze is cleared and animation
	/// speed set to 1, so the death clip plays normally. After the clip plus 1 s it removes the
	/// "bspdummy" child and the _mobs entry. After 3 s more it passes the object to
	/// AnimationDeathWaiterDestroyer with 5 and deletes the markers.
	/// </summary>
	IEnumerator getToDeath () {
		GetComponent<s_NpcParams>().isDead = true;
		GetComponent<s_NpcParams>().isMoving = false;
		if(this.gameObject != null){
			isFreezed = false;
			GetComponent<s_CreaturePumpkinAnimationController>().setSpeedForAnimations ((float)1);
		}
		iTween.Stop (this.gameObject);
		GetComponent<s_CreaturePumpkinAnimationController>().setDeathAnimation ();
		yield return new WaitForSeconds (GetComponent<s_CreaturePumpkinAnimationController>().animationt ["death"].length + 1);
		GameObject somebsp =	Global.TraverseHierarchy (this.transform, "bspdummy");
		if(somebsp != null)
			UnityEngine.GameObject.DestroyImmediate (somebsp);

		(Global._mobs [GetComponent<s_NpcParams>().row.ToString ()] as Hashtable).Remove (this.gameObject.name);
		yield return new WaitForSeconds ((float)3);
		Global.AnimationDeathWaiterDestroyer (this.gameObject, 5);
		if (test_tile1 != null)
			DestroyImmediate (test_tile1);
		if (test_tile2 != null)
			DestroyImmediate (test_tile2);
	}

	/// <summary>
	/// Scans this row's _mobs entries for a live madness creature other than itself (compared by
	/// name). It must sit in the same cell or one cell ahead: cellForward+1 going forward, −1 going
	/// backward. Example: going forward at cell 4 accepts 4 or 5. The first match in hashtable
	/// order wins, not the nearest, and cells below −1 are excluded.
	/// </summary>
	public virtual GameObject getOnDistanceMadnessEnemyForDamaging () {
		GameObject _nfe = null;
		Hashtable _cr = Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable;
		foreach (DictionaryEntry cr in _cr) {
			if ((GameObject)(cr.Value as Hashtable) ["go"] != null) {
				int _pumpcfwd = ((cr.Value as Hashtable) ["go"] as GameObject).GetComponent<s_NpcParams> ().cellForward;
				bool _pumpcisDead = ((cr.Value as Hashtable) ["go"] as GameObject).GetComponent<s_NpcParams> ().isDead;
				bool _pumpcisMadness = ((cr.Value as Hashtable) ["go"] as GameObject).GetComponent<s_NpcParams> ().isMadness;
				if (((cr.Value as Hashtable) ["go"] as GameObject).name != this.gameObject.name) {
					if (GetComponent<s_NpcParams> ().isForwardGoing == false) {
						if (_pumpcisDead == false) {
							if (_pumpcisMadness == true &&
								(_pumpcfwd == GetComponent<s_NpcParams> ().cellForward ||
									_pumpcfwd == GetComponent<s_NpcParams> ().cellForward - 1)) {
								if (_pumpcfwd >= -1)
									return (GameObject)(cr.Value as Hashtable) ["go"];
							}
						}
					} else {
						if (_pumpcisDead == false) {
							if (_pumpcisMadness == true && 
								(_pumpcfwd == GetComponent<s_NpcParams> ().cellForward ||
									_pumpcfwd == GetComponent<s_NpcParams> ().cellForward + 1)) {
								if (_pumpcfwd >= -1)
									return (GameObject)(cr.Value as Hashtable) ["go"];
							}
						}
					}

				}
			}
		}
		return _nfe;
	}

	/// <summary>
	/// Same scan for live non-madness creatures, but it always accepts the same cell or
	/// cellForward−1, whatever the direction.
	/// </summary>
	public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging () {
		GameObject _nfe = null;
		Hashtable _cr = Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable;
		foreach (DictionaryEntry cr in _cr) {
			if ((GameObject)(cr.Value as Hashtable) ["go"] != null) {
				int _pumpcfwd = ((cr.Value as Hashtable) ["go"] as GameObject).GetComponent<s_NpcParams> ().cellForward;
				bool _pumpcisDead = ((cr.Value as Hashtable) ["go"] as GameObject).GetComponent<s_NpcParams> ().isDead;
				bool _pumpcisMadness = ((cr.Value as Hashtable) ["go"] as GameObject).GetComponent<s_NpcParams> ().isMadness;
				if (((cr.Value as Hashtable) ["go"] as GameObject).name != this.gameObject.name && _pumpcisDead == false && _pumpcisMadness == false && 
					(_pumpcfwd == GetComponent<s_NpcParams> ().cellForward || _pumpcfwd == GetComponent<s_NpcParams> ().cellForward - 1)) {
					if (_pumpcfwd >= -1)
						return (GameObject)(cr.Value as Hashtable) ["go"];
				}
			}
		}
		return _nfe;
	}

	/// <summary>
	/// A madness creature targets only non-madness creatures. Any other creature prefers a madness
	/// creature, then a live tower card at its cell or one cell ahead. It returns null when none is
	/// found.
	/// </summary>
	public virtual GameObject getOnDistanceEnemyForDamaging () {
		GameObject _nfe = null;
		s_AI_npc_Pumpkin hh = this;
		if (GetComponent<s_NpcParams> ().isMadness) {
			GameObject _tg = getOnDistanceNotMadnessEnemyForDamaging ();
			_nfe = (_tg != null) ? _tg : null;
		} else {
			GameObject _tmad = getOnDistanceMadnessEnemyForDamaging ();
			if (_tmad != null)
				_nfe = _tmad;
			else {
				string _stp;
				// dist 0 is checked before 1, so a tower in the current cell wins over one ahead.
				for (int dist = 0; dist <= 1; dist++) {
					_stp = hh.getOnDistanceEnemyForDamagingSubSome (dist);
					if (Global._towers.ContainsKey (_stp)) {
						GameObject _sc = (GameObject)(Global._towers [_stp] as Hashtable) ["go"];
						if (_sc != null) {
							if (_sc.GetComponent<s_CardParams> ().isDead == false) {
								return _sc;
							}
						}
					}
				}
				return null;
			}
		}
		return _nfe;
	}

	/// <summary>
	/// Example: row 3, cell 7, dist 1 gives "3_8" going forward and "3_6" going backward.
	/// </summary>
	string getOnDistanceEnemyForDamagingSubSome (int dist) {
		return GetComponent<s_NpcParams>().row.ToString() + "_" + ((GetComponent<s_NpcParams>().isForwardGoing == true) ? GetComponent<s_NpcParams>().cellForward + dist : GetComponent<s_NpcParams>().cellForward - 1*dist).ToString();
	}

	/// <summary>
	/// Spawns the explosion effect on the tile at height 0.4. After 1 s it turns off the emitters
	/// and hands the object to WaiterDestroyer with 10.
	/// </summary>
	IEnumerator _makeExplosionOnOneRowOnTheField (int row, int cell) {
		Vector3 cPos = Global.getVector3OfTileByRowCol (row, cell, false, false);
		GameObject someFXExp = (GameObject)UnityEngine.GameObject.Instantiate (Global.gass.Load ("spells_spellfireball_exp"), new Vector3 (cPos.x, 0.4f, cPos.z), Quaternion.identity);
		yield return new WaitForSeconds ((float)1);
		if(someFXExp != null)
			Global.TurnOffEmittersHierarchy (someFXExp.transform);
		if(someFXExp != null)
			Global.WaiterDestroyer (someFXExp, 10);
	}

	/// <summary>
	/// Pauses movement and waits the attack clip minus 0.1 s. If still not frozen, it damages every
	/// live tower card in the 3×3 block around row and cellForward, each with its own roll. It then
	/// explodes and dies, so every completed attack ends the creature. Frozen during the wind-up
	/// means no damage, and it dies only if life is gone.
	/// </summary>
	public virtual IEnumerator s_AI_npc_Pumpkin_command_makeDamageForCurrentTarget () {
		if (!isFreezed) { 
			//CORE IS PAUSED (FOR ANIMATION ONLY)
			GetComponent<s_NpcParams>().isMoving = false;
			if (!isDroppingHand)
				GetComponent<s_CreaturePumpkinAnimationController> ().setIdleAttackAnimation ();
			if(!isDroppingHand) GetComponent<s_CreaturePumpkinAnimationController> ().StartCoroutine (GetComponent<s_CreaturePumpkinAnimationController> ().setAttackAnimation ());
			yield return new WaitForSeconds (GetComponent<s_CreaturePumpkinAnimationController> ().animationt ["attack"].length - 0.1f);
			//CORE IS PLAYED AGAIN
			if(!isFreezed) GetComponent<s_NpcParams>().isMoving = true;
			if (!isFreezed) {
				for (int crow = -1; crow <= 1; crow++) {
					for (int ccell = -1; ccell <= 1; ccell++) {
						// Example: row 2, cell 5 checks keys "1_4" through "3_6".
						string towerPlace = (GetComponent<s_NpcParams>().row + crow).ToString () + "_" + (GetComponent<s_NpcParams>().cellForward + ccell).ToString ();
						if (Global._towers.ContainsKey (towerPlace)) {
							GameObject someCard = (GameObject)(Global._towers [towerPlace] as Hashtable) ["go"];
							if (someCard)
								if (!someCard.GetComponent<s_CardParams> ().isDead) {
									// The roll is floored (7.8 becomes 7), the drummer bonus is
									// added, then the barrier absorbs, in that order.
									int damage = (int)Mathf.FloorToInt ((float)UnityEngine.Random.Range (GetComponent<s_NpcParams> ().damage_MIN, GetComponent<s_NpcParams> ().damage_MAX));
									damage = Global.addDamageBonusFromDrummer(damage);
									damage = Global.absorbDamageForSpellMagicBarrier(damage);
									////////////// STRIKE AND MAKE VISUAL DAMAGE
									_aiCurrentTarget = someCard;
									attackRealTarget (damage);
								}
						}
					}
				}
				StartCoroutine (_makeExplosionOnOneRowOnTheField (GetComponent<s_NpcParams>().row, GetComponent<s_NpcParams>().cellForward));
				StartCoroutine (getToDeath ());
			}else if (GetComponent<s_NpcParams>().life_CUR <= 0) StartCoroutine (getToDeath ());
		} else if (GetComponent<s_NpcParams>().life_CUR <= 0) StartCoroutine (getToDeath ());
	}

	/// <summary>
	/// A target without s_CardParams is treated as a creature and loses NpcParams life. A card with
	/// isPaling passes the damage to palingGO's card. Life is not clamped and can go below zero.
	/// </summary>
	void attackRealTarget (int damage) {
		if (_aiCurrentTarget != null) {
			if ((s_CardParams)_aiCurrentTarget.GetComponent<s_CardParams> () == null) {
				_aiCurrentTarget.GetComponent<s_NpcParams> ().life_CUR -= damage;
			} else {
				if (_aiCurrentTarget.GetComponent<s_CardParams> ().isPaling) {
					_aiCurrentTarget.GetComponent<s_CardParams> ().palingGO.GetComponent<s_CardParams> ().life_CUR -= damage;
				} else
					_aiCurrentTarget.GetComponent<s_CardParams> ().life_CUR -= damage;
			}
		}
	}

	/// <summary>
	/// Parses the duration with the invariant culture, so "2.5" reads as 2.5 on any locale. Freezes
	/// animation, movement and AI, with the effect attached under the "HITPOINT" child. Afterwards
	/// isFrozen and the saved animation speed always come back, while movement, isFreezed and AI
	/// come back only if the creature is not asleep.
	/// </summary>
	public virtual IEnumerator s_AI_npc_Pumpkin_SPELL_spellfreezing (Hashtable spellhash) {
		if (this.gameObject != null) {
			if (GetComponent<s_NpcParams>().isDead == false) {
				isFreezed = true;
				GetComponent<s_NpcParams>().isFrozen = true;
				GameObject someFXFreeze = (GameObject)UnityEngine.GameObject.Instantiate (Global.gass.Load ("spells_spellfreezing"), this.transform.position, Quaternion.identity);
				someFXFreeze.transform.parent = Global.TraverseHierarchy (this.gameObject.transform, "HITPOINT").transform;
				someFXFreeze.transform.localPosition = Vector3.zero;
				someFXFreeze.transform.localEulerAngles = Vector3.zero;
				someFXFreeze.transform.localScale = new Vector3 (1, 1, 1);
				// Read before the speed is set to 0, so the pre-freeze speed can be restored.
				float _oldAnimSpeed = GetComponent<s_NpcParams> ().walkAnimationSpeed;
				GetComponent<s_CreaturePumpkinAnimationController>().setSpeedForAnimations ((float)0);
				GetComponent<s_NpcParams>().isMoving = false;
				this.s_AI_npc_Pumpkin_command_StopBeAutomaticBoy();
				iTween.Stop(this.gameObject);
				yield return new WaitForSeconds (float.Parse (spellhash ["duration"].ToString (), System.Globalization.CultureInfo.InvariantCulture));
				if(!GetComponent<s_NpcParams>().isSlept) GetComponent<s_NpcParams>().isMoving = true;
				if (this.gameObject != null) {
					if(!GetComponent<s_NpcParams>().isSlept) isFreezed = false;
					GetComponent<s_NpcParams>().isFrozen = false;
					GetComponent<s_CreaturePumpkinAnimationController> ().setSpeedForAnimations (_oldAnimSpeed);
					if(!GetComponent<s_NpcParams>().isSlept) s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy ();
				}
				if(someFXFreeze != null)
					Global.TurnOffEmittersHierarchy (someFXFreeze.transform);
				if(someFXFreeze != null)
					Global.WaiterDestroyer (someFXFreeze, 10);
			}
		}
	}

	/// <summary>
	/// Skipped if dead or fully frozen. Each call pushes one entry and pops it after its duration,
	/// and normal speeds return only when the stack empties. Example: 3 s slows at t=0 and t=1 end
	/// at t=4. Animation speed is left alone if fully frozen then, since the spell restores its own
	/// saved speed.
	/// </summary>
	public virtual IEnumerator s_AI_npc_Pumpkin_TOWER_somefreeze (float duration) {
		if (this.gameObject != null) {
			if (!GetComponent<s_NpcParams>().isDead && !isFreezed) {
				someFreezeStack.Push (true);
				GameObject someFreezeFX = (GameObject)UnityEngine.GameObject.Instantiate (Global.gass.Load ("spells_spellfreezing"), this.transform.position, Quaternion.identity);
				someFreezeFX.transform.parent = Global.TraverseHierarchy (this.gameObject.transform, "HITPOINT").transform;
				someFreezeFX.transform.localPosition = Vector3.zero;
				someFreezeFX.transform.localEulerAngles = Vector3.zero;
				someFreezeFX.transform.localScale = new Vector3 (1, 1, 1);
				GetComponent<s_CreaturePumpkinAnimationController> ().setSpeedForAnimations (GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed);
				// Affects tween durations from the next step on.
				GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().someFreezeWalkSpeed;
				_is_some_freezing = true;
				yield return new WaitForSeconds (duration);
				someFreezeStack.Pop ();
				if (this.gameObject != null && someFreezeStack.length <= 0) {
					if (!isFreezed)
						GetComponent<s_CreaturePumpkinAnimationController> ().setSpeedForAnimations (GetComponent<s_NpcParams> ().etalonWalkAnimationSpeed);
					GetComponent<s_NpcParams> ().walkSpeed = GetComponent<s_NpcParams> ().etalonWalkSpeed;
					_is_some_freezing = false;
				}
				if(someFreezeFX != null)
					Global.TurnOffEmittersHierarchy (someFreezeFX.transform);
				if(someFreezeFX != null)
					Global.WaiterDestroyer (someFreezeFX, 10);
			}
		}
	}

	/// <summary>
	/// Removes the creature at once. No death animation or explosion plays, and the row registry
	/// entry is dropped before the object is destroyed.
	/// </summary>
	public virtual void s_AI_npc_Pumpkin_command_beeaten () {
		this.s_AI_npc_Pumpkin_command_StopBeAutomaticBoy();
		GetComponent<s_NpcParams>().isDead = true;
		(Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(this.gameObject.name);
		if(this.gameObject != null)
			DestroyImmediate (this.gameObject);
	}
}
