/*
 * Holds one NPC's stats and status flags, with defaults set in the constructor; other components
 * read values such as label and walkAnimationSpeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_NpcParams : MonoBehaviour
{
	public string label;

	public string name;

	public int life_CUR;

	public int life_MAX;

	public int damage_MIN;

	public int damage_MAX;

	public float walkSpeed;

	public float etalonWalkSpeed;

	public float someFreezeWalkSpeed;

	public float walkAnimationSpeed;

	public float etalonWalkAnimationSpeed;

	public float someFreezeWalkAnimationSpeed;

	public float speedAttack;

	public float distanceAttack;

	public int cellForward;

	public int cellBackward;

	public int row;

	public bool isForwardGoing;

	public bool isMoving;

	public bool isEmerald;

	public bool isDead;

	public bool isMadness;

	public float xcenteroffset;

	public bool isScared;

	public bool isSlept;

	public bool isFrozen;

	public s_NpcParams()
	{
		label = "woodsoldier";
		name = "build name";
		life_CUR = 100;
		life_MAX = 100;
		damage_MIN = 1;
		damage_MAX = 10;
		walkSpeed = 1;
		etalonWalkSpeed = 1;
		someFreezeWalkSpeed = 1;
		walkAnimationSpeed = 0.4f;
		etalonWalkAnimationSpeed = 0.4f;
		someFreezeWalkAnimationSpeed = 0.4f;
		speedAttack = 2;
		distanceAttack = 3;
		cellForward = -1;
		cellBackward = -1;
		row = -1;
		isForwardGoing = true;
	}

	/// <summary>
	/// Clears isScared after 4 / walkSpeed + 0.1 seconds unless the NPC is dead by then; e.g.
	/// walkSpeed 2 gives 2.1 s.
	/// </summary>
	public virtual IEnumerator setNpsNotScared()
	{
		if (gameObject != null && !isDead)
		{
			yield return new WaitForSeconds((4f / walkSpeed) * 1f + 0.1f);
			if (gameObject != null && !isDead)
			{
				isScared = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
