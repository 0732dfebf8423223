/*
 * Watches this object's s_CardParams and, once life_CUR drops to zero or below, marks it dead,
 * clears isPaling on the tower registered in Global._towers under the same row_cell key, and
 * destroys this object.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class s_AI_tower_Paling : UnityEngine.MonoBehaviour
{
	private float deathCheckTime;

	public virtual void Start()
	{
		deathCheckTime = UnityEngine.Time.time;
	}

	public virtual void Update()
	{
		if (((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			return;
		}
		// Life is checked at most once every 0.1 seconds rather than every frame.
		if (UnityEngine.Time.time - deathCheckTime > 0.1f)
		{
			if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= 0)
			{
				getToDeath();
			}
			deathCheckTime = UnityEngine.Time.time;
		}
	}

	private void getToDeath()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		UnityEngine.GameObject tower = (UnityEngine.GameObject)((System.Collections.Hashtable)Global._towers[((s_CardParams)GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams)GetComponent(typeof(s_CardParams))).cell])["go"];
		((s_CardParams)tower.GetComponent(typeof(s_CardParams))).isPaling = false;
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
