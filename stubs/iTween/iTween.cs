// Stand-in for the iTween tweening library: MoveTo, MoveAdd, Stop, Hash and FloatUpdate as src
// calls them. A move is a component on the moved object (replacing a move it had) that carries it over game time, after the
// given delay, with the given easetype (linear, easeOutQuad; others ease in and out).
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class iTween : MonoBehaviour
{
	private Vector3 from;
	private Vector3 to;
	private Vector3? amount;
	private float duration = 1f;
	private float delay;
	private string easetype = "easeOutExpo";
	private bool orienttopath;
	private float startTime = -1f;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args);
		Vector3 p = target.transform.position;
		// The position value must be a Vector3 here, so a Transform, which iTween also accepts for
		// it, throws an InvalidCastException on this cast.
		t.to = args.ContainsKey("position") ? (Vector3)args["position"] : new Vector3(Get(args, "x", p.x), Get(args, "y", p.y), Get(args, "z", p.z));
	}

	public static void MoveAdd(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args);
		t.amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : new Vector3(Get(args, "x", 0f), Get(args, "y", 0f), Get(args, "z", 0f));
	}

	public static void Stop(GameObject target)
	{
		foreach (Component c in target.GetComponentsInChildren(typeof(iTween), true)) Destroy(c);
	}

	public static float FloatUpdate(float currentValue, float targetValue, float speed)
	{
		return currentValue + (targetValue - currentValue) * Mathf.Min(1f, speed * Time.deltaTime);
	}

	static iTween Launch(GameObject target, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) Destroy(old);
		iTween t = target.AddComponent<iTween>();
		t.duration = Get(args, "time", 1f);
		t.delay = Time.time + Get(args, "delay", 0f);
		if (args.ContainsKey("easetype")) t.easetype = args["easetype"].ToString();
		t.orienttopath = args.ContainsKey("orienttopath") && Convert.ToBoolean(args["orienttopath"]);
		return t;
	}

	static float Get(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key], System.Globalization.CultureInfo.InvariantCulture) : fallback;
	}

	float Ease(float k)
	{
		switch (easetype)
		{
			case "linear": return k;
			case "easeOutQuad": return -k * (k - 2f);
			case "easeInQuad": return k * k;
			case "easeOutExpo": return k >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * k);
			// Any easetype not listed above falls back to the easeInOutQuad curve instead of its
			// own.
			default: return k < 0.5f ? 2f * k * k : -1f + (4f - 2f * k) * k;
		}
	}

	public virtual void Update()
	{
		if (Time.time < delay) return;
		if (startTime < 0f)
		{
			startTime = Time.time;
			from = transform.position;
			if (amount.HasValue) to = from + amount.Value;
		}
		float k = duration <= 0f ? 1f : Mathf.Clamp01((Time.time - startTime) / duration);
		Vector3 next = Vector3.Lerp(from, to, Ease(k));
		if (orienttopath && next != transform.position) transform.LookAt(next);
		transform.position = next;
		if (k >= 1f) Destroy(this);
	}
}
