/*
 * Drives a creature's legacy Animation component with a looping base clip and a one-shot clip, in
 * two forms: with a tank and without. While isTank is true, most names get the prefix "tank"
 * ("attack" becomes "tankattack"). Once setDestroyAnimation clears isTank, the plain clips are
 * used. setStart must run first to find the component on the "mesh" child and set wrap modes,
 * speeds and layers. Update cross-fades to the recorded clips every frame. The IEnumerator methods
 * must run as coroutines and clear their state after the clip unless Death or another one-shot has
 * replaced it.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class s_CreatureKingGnomeAnimationController : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Found in setStart on the "mesh" child, which replaces any inspector value.
	/// </summary>
	public UnityEngine.Animation animationt;
	private bool isAnimationScriptStarted = new bool();
	/// <summary>
	/// Starts true. setDestroyAnimation sets it false, and nothing here sets it back.
	/// </summary>
	private bool isTank = true;
	private CreatureKingGnomeLoopAnimations _currentLoopAnimation = CreatureKingGnomeLoopAnimations.None;
	/// <summary>
	/// Layer-1 one-shot state. None means it is free, and Death is never cleared by the coroutines.
	/// </summary>
	private CreatureKingGnomeAnimations _currentAnimation = CreatureKingGnomeAnimations.None;
	/// <summary>
	/// Checks only "tankidle", whatever isTank is, and Update's Idle case also plays "tankidle".
	/// </summary>
	public virtual void setIdleAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt["tankidle"] != (UnityEngine.TrackedReference)null)
		_currentLoopAnimation = CreatureKingGnomeLoopAnimations.Idle;
	}
	
	public virtual void setIdleAttackAnimation()
	{
		// op_Addition joins the prefix and the name. With isTank false the prefix is empty and
		// this looks up plain "idleattack".
		if ((UnityEngine.TrackedReference)animationt[RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "idleattack")] != (UnityEngine.TrackedReference)null)
		_currentLoopAnimation = CreatureKingGnomeLoopAnimations.IdleAttack;
	}
	
	public virtual void setWalkAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt[RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "walk")] != (UnityEngine.TrackedReference)null)
		_currentLoopAnimation = CreatureKingGnomeLoopAnimations.Walk;
	}
	
	public virtual System.Collections.IEnumerator setAttackAnimation()
	{
		// Starts only when no one-shot is active. The name is rebuilt at each use, so a change to
		// isTank during the wait changes which clip's length is read.
		if ((UnityEngine.TrackedReference)animationt[RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "attack")] != (UnityEngine.TrackedReference)null && _currentAnimation == CreatureKingGnomeAnimations.None)
		{
			animationt.Rewind(RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "attack"));
			_currentAnimation = CreatureKingGnomeAnimations.Attack;
			yield return new UnityEngine.WaitForSeconds(animationt[RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "attack")].length - (float)0.1);
			// Clears the state unless Death or Hit has taken over during the wait.
			if (_currentAnimation != CreatureKingGnomeAnimations.Death && _currentAnimation != CreatureKingGnomeAnimations.Hit)
			_currentAnimation = CreatureKingGnomeAnimations.None;
		}
	}
	
	public virtual System.Collections.IEnumerator setHitAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt[RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "hit")] != (UnityEngine.TrackedReference)null && _currentAnimation == CreatureKingGnomeAnimations.None)
		{
			animationt.Rewind(RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "hit"));
			_currentAnimation = CreatureKingGnomeAnimations.Hit;
			yield return new UnityEngine.WaitForSeconds(animationt[RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "hit")].length - (float)0.1);
			if (_currentAnimation != CreatureKingGnomeAnimations.Death && _currentAnimation != CreatureKingGnomeAnimations.Attack)
			_currentAnimation = CreatureKingGnomeAnimations.None;
		}
	}
	
	public virtual System.Collections.IEnumerator setHitShortAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt[RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "hitshort")] != (UnityEngine.TrackedReference)null && _currentAnimation == CreatureKingGnomeAnimations.None)
		{
			animationt.Rewind(RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "hitshort"));
			_currentAnimation = CreatureKingGnomeAnimations.HitShort;
			// Waits the clip length minus 0.07 s, against minus 0.1 s for attack and hit.
			yield return new UnityEngine.WaitForSeconds(animationt[RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "hitshort")].length - (float)0.07);
			if (_currentAnimation != CreatureKingGnomeAnimations.Death && _currentAnimation != CreatureKingGnomeAnimations.Attack)
			_currentAnimation = CreatureKingGnomeAnimations.None;
		}
	}
	
	public virtual void setNoneAnimation()
	{
		_currentAnimation = CreatureKingGnomeAnimations.None;
	}
	
	public virtual void setDeathAnimation()
	{
		_currentAnimation = CreatureKingGnomeAnimations.Death;
	}
	
	/// <summary>
	/// Plays "tankdeath" and then removes the tank. It does not require None, so it replaces any
	/// current one-shot.
	/// </summary>
	public virtual System.Collections.IEnumerator setDestroyAnimation(int isSomeFrezzy)
	{
		if ((UnityEngine.TrackedReference)animationt["tankdeath"] != (UnityEngine.TrackedReference)null)
		{
			animationt.Rewind("tankdeath");
			_currentAnimation = CreatureKingGnomeAnimations.Destroy;
			// When isSomeFrezzy is positive, both the length and the 0.3 s split use the values
			// from Global.addPercentOfNumber with Global._icetower_percentslowage.
			float realanimlength = animationt["tankdeath"].length - (float)0.1;
			if (isSomeFrezzy > 0)
			realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
			// With no freeze, a 2.0 s clip gives realanimlength 1.9: a 1.6 s wait, then the tank
			// is destroyed, then 0.3 s more, so the full wait is 1.9 s.
			yield return new UnityEngine.WaitForSeconds(realanimlength - (((int)isSomeFrezzy <= 0) ? (float)0.3 : Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage)));
			if (gameObject.transform.Find("mesh/tank") != null)
			UnityEngine.Object.Destroy(gameObject.transform.Find("mesh/tank").gameObject);
			// From here on, Update and the setters pick the plain clips, and the loop switches to
			// them on the next frame.
			isTank = false;
			if (isSomeFrezzy > 0)
			yield return new UnityEngine.WaitForSeconds(Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage));
			else
			{
				yield return new UnityEngine.WaitForSeconds(0.3f);
			}
			// Death set during the wait is kept. Any other state is reset to None.
			if (_currentAnimation != CreatureKingGnomeAnimations.Death)
			_currentAnimation = CreatureKingGnomeAnimations.None;
		}
	}
	
	/// <summary>
	/// Reads walkAnimationSpeed from s_NpcParams on the same GameObject.
	/// </summary>
	public virtual void setStart()
	{
		animationt = (UnityEngine.Animation)gameObject.transform.Find("mesh").GetComponent(typeof(UnityEngine.Animation));
		animationt.Stop();
		if ((UnityEngine.TrackedReference)animationt["attack"] != (UnityEngine.TrackedReference)null)
		animationt["attack"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["tankattack"] != (UnityEngine.TrackedReference)null)
		animationt["tankattack"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["hit"] != (UnityEngine.TrackedReference)null)
		animationt["hit"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["tankhit"] != (UnityEngine.TrackedReference)null)
		animationt["tankhit"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["hitshort"] != (UnityEngine.TrackedReference)null)
		animationt["hitshort"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["tankhitshort"] != (UnityEngine.TrackedReference)null)
		animationt["tankhitshort"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["death"] != (UnityEngine.TrackedReference)null)
		animationt["death"].wrapMode = UnityEngine.WrapMode.ClampForever;
		if ((UnityEngine.TrackedReference)animationt["tankdeath"] != (UnityEngine.TrackedReference)null)
		animationt["tankdeath"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["walk"] != (UnityEngine.TrackedReference)null)
		animationt["walk"].wrapMode = UnityEngine.WrapMode.Loop;
		if ((UnityEngine.TrackedReference)animationt["tankwalk"] != (UnityEngine.TrackedReference)null)
		animationt["tankwalk"].wrapMode = UnityEngine.WrapMode.Loop;
		if ((UnityEngine.TrackedReference)animationt["idleattack"] != (UnityEngine.TrackedReference)null)
		animationt["idleattack"].wrapMode = UnityEngine.WrapMode.Loop;
		if ((UnityEngine.TrackedReference)animationt["tankidleattack"] != (UnityEngine.TrackedReference)null)
		animationt["tankidleattack"].wrapMode = UnityEngine.WrapMode.Loop;
		if ((UnityEngine.TrackedReference)animationt["tankidle"] != (UnityEngine.TrackedReference)null)
		animationt["tankidle"].wrapMode = UnityEngine.WrapMode.Loop;
		if ((UnityEngine.TrackedReference)animationt["walk"] != (UnityEngine.TrackedReference)null)
		animationt["walk"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		if ((UnityEngine.TrackedReference)animationt["tankwalk"] != (UnityEngine.TrackedReference)null)
		animationt["tankwalk"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed / (float)2;
		// All one-shots, both plain and tank, go on layer 1 above the layer-0 loops.
		if ((UnityEngine.TrackedReference)animationt["attack"] != (UnityEngine.TrackedReference)null)
		animationt["attack"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["tankattack"] != (UnityEngine.TrackedReference)null)
		animationt["tankattack"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["hit"] != (UnityEngine.TrackedReference)null)
		animationt["hit"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["tankhit"] != (UnityEngine.TrackedReference)null)
		animationt["tankhit"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["hitshort"] != (UnityEngine.TrackedReference)null)
		animationt["hitshort"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["tankhitshort"] != (UnityEngine.TrackedReference)null)
		animationt["tankhitshort"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["death"] != (UnityEngine.TrackedReference)null)
		animationt["death"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["tankdeath"] != (UnityEngine.TrackedReference)null)
		animationt["tankdeath"].layer = 1;
		animationt.Stop();
		if ((UnityEngine.TrackedReference)animationt["tankidle"] != (UnityEngine.TrackedReference)null)
		animationt["tankidle"].time = (float)UnityEngine.Random.Range(0, animationt["tankidle"].length);
		if ((UnityEngine.TrackedReference)animationt["tankidle"] != (UnityEngine.TrackedReference)null)
		animationt.Play("tankidle");
		setIdleAnimation();
		isAnimationScriptStarted = true;
	}
	
	public virtual void setActualSpeedForAnimations()
	{
		foreach (UnityEngine.AnimationState animstate in animationt)
		{
			// Cancels Time.timeScale. At timeScale 0.5 each clip runs at speed 2.
			animstate.speed = (float)1 / UnityEngine.Time.timeScale;
		}
	}
	
	public virtual void setSpeedForAnimations(float animspeed)
	{
		foreach (UnityEngine.AnimationState animstate in animationt)
		{
			animstate.speed = animspeed;
		}
	}
	
	/// <summary>
	/// Re-issued every frame, so a flip of isTank moves the loop to the other clip without any new
	/// setter call.
	/// </summary>
	public virtual void Update()
	{
		if (!(isAnimationScriptStarted))
		{
			return;
		}
		switch (_currentLoopAnimation)
		{
			case CreatureKingGnomeLoopAnimations.Walk:
				animationt.CrossFade(RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "walk"));
				break;
			case CreatureKingGnomeLoopAnimations.Idle:
				// Always the tank idle, whatever isTank is.
				animationt.CrossFade("tankidle");
				break;
			case CreatureKingGnomeLoopAnimations.IdleAttack:
				animationt.CrossFade(RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "idleattack"));
				break;
			default:
				break;
		}
		switch (_currentAnimation)
		{
			case CreatureKingGnomeAnimations.Attack:
				animationt.CrossFade(RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "attack"));
				break;
			case CreatureKingGnomeAnimations.Hit:
				animationt.CrossFade(RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "hit"));
				break;
			case CreatureKingGnomeAnimations.HitShort:
				// Fades in over 0.09 s instead of the default 0.3 s.
				animationt.CrossFade(RuntimeServices.op_Addition(((bool)isTank) ? "tank" : string.Empty, "hitshort"), (float)0.09);
				break;
			case CreatureKingGnomeAnimations.Destroy:
				// The Destroy state always plays "tankdeath", whatever isTank is.
				animationt.CrossFade("tankdeath");
				break;
			case CreatureKingGnomeAnimations.Death:
				animationt.CrossFade("death");
				break;
			default:
				break;
		}
	}
}
