/*
 * Drives a creature's legacy Animation component from two fields: a looping base clip (walk, idle
 * or idleattack) and at most one one-shot clip (attack, cast, hit, hitshort or death). setStart
 * must run first. It finds the Animation on the child named "mesh", sets wrap modes and layers,
 * starts idle and enables Update. After that, callers only change the two fields. The one-shot
 * setters are coroutines that mark a clip, wait out its length and fall back to None, while Update
 * cross-fades to whatever both fields name on every frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class s_CreatureDrevenAnimationController : MonoBehaviour
{
	/// <summary>
	/// Filled by setStart from the child "mesh". Every other method reads it, so they need setStart
	/// to have run or this field to be set in the Inspector.
	/// </summary>
	public Animation animationt;

	/// <summary>
	/// Stays false until setStart finishes, and Update does nothing while it is false.
	/// </summary>
	private bool isAnimationScriptStarted;

	/// <summary>
	/// Base clip that Update keeps cross-fading to on layer 0.
	/// </summary>
	private CreatureDrevenLoopAnimations _currentLoopAnimation;

	/// <summary>
	/// One-shot clip on layer 1, where None means only the loop clip is driven. Death is never
	/// cleared by the coroutines, only by setNoneAnimation.
	/// </summary>
	private CreatureDrevenAnimations _currentAnimation;

	public s_CreatureDrevenAnimationController()
	{
		_currentLoopAnimation = CreatureDrevenLoopAnimations.None;
		_currentAnimation = CreatureDrevenAnimations.None;
	}

	/// <summary>
	/// Each loop setter changes state only when this model has the clip. Otherwise the previous
	/// loop clip keeps playing.
	/// </summary>
	public virtual void setIdleAnimation()
	{
		if (((TrackedReference) animationt["idle"]) != ((TrackedReference)null))
		{
			_currentLoopAnimation = CreatureDrevenLoopAnimations.Idle;
		}
	}

	public virtual void setIdleAttackAnimation()
	{
		if (((TrackedReference) animationt["idleattack"]) != ((TrackedReference)null))
		{
			_currentLoopAnimation = CreatureDrevenLoopAnimations.IdleAttack;
		}
	}

	public virtual void setWalkAnimation()
	{
		if (((TrackedReference) animationt["walk"]) != ((TrackedReference)null))
		{
			_currentLoopAnimation = CreatureDrevenLoopAnimations.Walk;
		}
	}

	/// <summary>
	/// Unlike attack and hit, cast can start over any one-shot except Death. Rewind restarts the
	/// clip from frame 0. The state returns to None 0.1 s before the clip ends (a 1.5 s clip waits
	/// 1.4 s) unless it has become Death, Hit or Attack meanwhile. It must be run with
	/// StartCoroutine, because calling an iterator method directly runs none of its body.
	/// </summary>
	public virtual IEnumerator setCastAnimation()
	{
		if (!(((TrackedReference) animationt["cast"]) == ((TrackedReference)null)))
		{
			if (_currentAnimation != CreatureDrevenAnimations.Death)
			{
				animationt.Rewind("cast");
				_currentAnimation = CreatureDrevenAnimations.Cast;
				yield return (object) new WaitForSeconds(animationt["cast"].length - 0.1f);
				if (_currentAnimation != CreatureDrevenAnimations.Death && _currentAnimation != CreatureDrevenAnimations.Hit && _currentAnimation != CreatureDrevenAnimations.Attack)
				{
					_currentAnimation = CreatureDrevenAnimations.None;
				}
			}
		}
	}

	/// <summary>
	/// Starts only when no one-shot is active, so an attack requested during a hit or cast is
	/// dropped. After length minus 0.1 s it returns to None unless the state has become Death, Hit
	/// or Cast.
	/// </summary>
	public virtual IEnumerator setAttackAnimation()
	{
		if (!(((TrackedReference) animationt["attack"]) == ((TrackedReference)null)))
		{
			if (_currentAnimation == CreatureDrevenAnimations.None)
			{
				animationt.Rewind("attack");
				_currentAnimation = CreatureDrevenAnimations.Attack;
				yield return (object) new WaitForSeconds(animationt["attack"].length - 0.1f);
				if (_currentAnimation != CreatureDrevenAnimations.Death && _currentAnimation != CreatureDrevenAnimations.Hit && _currentAnimation != CreatureDrevenAnimations.Cast)
				{
					_currentAnimation = CreatureDrevenAnimations.None;
				}
			}
		}
	}

	/// <summary>
	/// Same start rule as attack, and on release it keeps Death, Attack or Cast if one has taken
	/// over.
	/// </summary>
	public virtual IEnumerator setHitAnimation()
	{
		if (!(((TrackedReference) animationt["hit"]) == ((TrackedReference)null)))
		{
			if (_currentAnimation == CreatureDrevenAnimations.None)
			{
				animationt.Rewind("hit");
				_currentAnimation = CreatureDrevenAnimations.Hit;
				yield return (object) new WaitForSeconds(animationt["hit"].length - 0.1f);
				if (_currentAnimation != CreatureDrevenAnimations.Death && _currentAnimation != CreatureDrevenAnimations.Attack && _currentAnimation != CreatureDrevenAnimations.Cast)
				{
					_currentAnimation = CreatureDrevenAnimations.None;
				}
			}
		}
	}

	/// <summary>
	/// Uses a shorter 0.07 s lead, so a 0.4 s clip is released after 0.33 s.
	/// </summary>
	public virtual IEnumerator setHitShortAnimation()
	{
		if (!(((TrackedReference) animationt["hitshort"]) == ((TrackedReference)null)))
		{
			if (_currentAnimation == CreatureDrevenAnimations.None)
			{
				animationt.Rewind("hitshort");
				_currentAnimation = CreatureDrevenAnimations.HitShort;
				yield return (object) new WaitForSeconds(animationt["hitshort"].length - 0.07f);
				if (_currentAnimation != CreatureDrevenAnimations.Death && _currentAnimation != CreatureDrevenAnimations.Attack && _currentAnimation != CreatureDrevenAnimations.Cast)
				{
					_currentAnimation = CreatureDrevenAnimations.None;
				}
			}
		}
	}

	/// <summary>
	/// Clears any one-shot, Death included. A coroutine still waiting will then find None and set
	/// None again.
	/// </summary>
	public virtual void setNoneAnimation()
	{
		_currentAnimation = CreatureDrevenAnimations.None;
	}

	/// <summary>
	/// Death persists because no coroutine resets it and none can start while it is set.
	/// </summary>
	public virtual void setDeathAnimation()
	{
		_currentAnimation = CreatureDrevenAnimations.Death;
	}

	/// <summary>
	/// Requires a child named "mesh" holding an Animation, and an s_NpcParams on this object
	/// whenever a walk clip exists.
	/// </summary>
	public virtual void setStart()
	{
		animationt = (Animation) gameObject.transform.Find("mesh").GetComponent(typeof(Animation));
		animationt.Stop();
		if (((TrackedReference) animationt["attack"]) != ((TrackedReference)null))
		{
			// One-shots loop instead of stopping themselves, so their end is marked by the
			// coroutines' timers.
			animationt["attack"].wrapMode = WrapMode.Loop;
		}
		if (((TrackedReference) animationt["cast"]) != ((TrackedReference)null))
		{
			animationt["cast"].wrapMode = WrapMode.Loop;
		}
		if (((TrackedReference) animationt["hit"]) != ((TrackedReference)null))
		{
			animationt["hit"].wrapMode = WrapMode.Loop;
		}
		if (((TrackedReference) animationt["hitshort"]) != ((TrackedReference)null))
		{
			animationt["hitshort"].wrapMode = WrapMode.Loop;
		}
		if (((TrackedReference) animationt["death"]) != ((TrackedReference)null))
		{
			// ClampForever holds the last frame of death instead of looping it.
			animationt["death"].wrapMode = WrapMode.ClampForever;
		}
		if (((TrackedReference) animationt["walk"]) != ((TrackedReference)null))
		{
			// PingPong plays the loop clips forward, then backward, and repeats.
			animationt["walk"].wrapMode = WrapMode.PingPong;
		}
		if (((TrackedReference) animationt["walk"]) != ((TrackedReference)null))
		{
			animationt["walk"].speed = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		}
		if (((TrackedReference) animationt["idle"]) != ((TrackedReference)null))
		{
			animationt["idle"].wrapMode = WrapMode.PingPong;
		}
		if (((TrackedReference) animationt["idleattack"]) != ((TrackedReference)null))
		{
			animationt["idleattack"].wrapMode = WrapMode.PingPong;
		}
		if (((TrackedReference) animationt["attack"]) != ((TrackedReference)null))
		{
			// Layer 1 sits above the layer-0 loop clips and overrides them while both play.
			animationt["attack"].layer = 1;
		}
		if (((TrackedReference) animationt["cast"]) != ((TrackedReference)null))
		{
			animationt["cast"].layer = 1;
		}
		if (((TrackedReference) animationt["death"]) != ((TrackedReference)null))
		{
			animationt["death"].layer = 1;
		}
		if (((TrackedReference) animationt["hit"]) != ((TrackedReference)null))
		{
			animationt["hit"].layer = 1;
		}
		if (((TrackedReference) animationt["hitshort"]) != ((TrackedReference)null))
		{
			animationt["hitshort"].layer = 1;
		}
		animationt.Stop();
		if (((TrackedReference) animationt["idle"]) != ((TrackedReference)null))
		{
			// A random start offset, for example anywhere in 0 to 2 s for a 2 s idle, keeps
			// creatures started together out of step.
			animationt["idle"].time = UnityEngine.Random.Range(0f, animationt["idle"].length);
		}
		if (((TrackedReference) animationt["idle"]) != ((TrackedReference)null))
		{
			animationt.Play("idle");
		}
		setIdleAnimation();
		isAnimationScriptStarted = true;
	}

	/// <summary>
	/// Gives every clip speed 1 / Time.timeScale so clips run at real-time rate. With a timeScale
	/// of 0.5 the speed becomes 2. This overwrites the walk speed set in setStart.
	/// </summary>
	public virtual void setActualSpeedForAnimations()
	{
		IEnumerator enumerator = animationt.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			AnimationState animationState;
			animationState = (AnimationState) current;
			animationState.speed = 1f / Time.timeScale;
		}
	}

	/// <summary>
	/// Applies one speed to every clip, walk included, replacing the value from setStart.
	/// </summary>
	public virtual void setSpeedForAnimations(float animspeed)
	{
		IEnumerator enumerator = animationt.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			AnimationState animationState;
			animationState = (AnimationState) current;
			animationState.speed = animspeed;
		}
	}

	/// <summary>
	/// Loop clip first, then one-shot. Because this runs every frame, changing a field is all it
	/// takes to switch clips.
	/// </summary>
	public virtual void Update()
	{
		if (isAnimationScriptStarted)
		{
			CreatureDrevenLoopAnimations currentLoopAnimation = _currentLoopAnimation;
			if (currentLoopAnimation == CreatureDrevenLoopAnimations.Walk)
			{
				animationt.CrossFade("walk");
			}
			else if (currentLoopAnimation == CreatureDrevenLoopAnimations.Idle)
			{
				animationt.CrossFade("idle");
			}
			else if (currentLoopAnimation == CreatureDrevenLoopAnimations.IdleAttack)
			{
				animationt.CrossFade("idleattack");
			}
			CreatureDrevenAnimations currentAnimation = _currentAnimation;
			if (currentAnimation == CreatureDrevenAnimations.Attack)
			{
				animationt.CrossFade("attack");
			}
			else if (currentAnimation == CreatureDrevenAnimations.Cast)
			{
				animationt.CrossFade("cast");
			}
			else if (currentAnimation == CreatureDrevenAnimations.Hit)
			{
				animationt.CrossFade("hit");
			}
			else if (currentAnimation == CreatureDrevenAnimations.HitShort)
			{
				// A 0.09 s fade, shorter than CrossFade's default 0.3 s, suits this short clip.
				animationt.CrossFade("hitshort", 0.09f);
			}
			else if (currentAnimation == CreatureDrevenAnimations.Death)
			{
				animationt.CrossFade("death");
			}
		}
	}

	public void Main()
	{
	}
}
