/*
 * Keeps named groups of GameObjects in the shared Global._globalDestroyer_groups table: adding
 * files an object under this controller's next counter key in its group's Hashtable, and cleaning
 * destroys every member still alive and empties the group.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class c_DestroyController : MonoBehaviour
{
	private int _lastKey;

	public virtual void c_DestroyController_command_ADD_to_GROUP(UnityScript.Lang.Array groupAndObject)
	{
		string group = groupAndObject[0] as string;
		GameObject someobj = groupAndObject[1] as GameObject;
		if (group == null || someobj == null) return;
		Hashtable objects = Global._globalDestroyer_groups[group] as Hashtable;
		if (objects == null)
		{
			objects = new Hashtable();
			Global._globalDestroyer_groups[group] = objects;
		}
		// Destroyed members compare equal to null through Unity's == on GameObject, so they are
		// pruned before each add.
		ArrayList gone = new ArrayList();
		foreach (DictionaryEntry kvp in objects)
		{
			if ((kvp.Value as GameObject) == null) gone.Add(kvp.Key);
		}
		foreach (object key in gone) objects.Remove(key);
		_lastKey++;
		objects.Add(_lastKey, someobj);
	}

	public virtual void c_DestroyController_command_CLEAN_GROUP(string group)
	{
		Hashtable objects = Global._globalDestroyer_groups[group] as Hashtable;
		if (objects == null) return;
		foreach (DictionaryEntry kvp in objects)
		{
			GameObject someobj = kvp.Value as GameObject;
			if (someobj != null) UnityEngine.Object.Destroy(someobj);
		}
		objects.Clear();
	}

	public virtual void Main()
	{
	}
}
