/*
 * Holds an emerald's grid row and cell, both -1 until set.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_EmeraldParams : MonoBehaviour
{
	public int row;

	public int cell;

	public s_EmeraldParams()
	{
		row = -1;
		cell = -1;
	}

	public virtual void Main()
	{
	}
}
