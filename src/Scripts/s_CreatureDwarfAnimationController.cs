/*
 * Drives a creature's legacy Animation from two fields: a looping base clip (walk, idle,
 * idleattack, heapIdle or heapWalk) and at most one one-shot clip (attack, hit, hitshort, death,
 * the two heap transitions or heapDeath). setStart must run first. It finds the Animation on the
 * child "mesh", configures wrap modes and layers, starts idle and enables Update. Other code
 * changes the fields only through the set* methods, several of which are coroutines that clear the
 * one-shot after its clip length. Update cross-fades to both named clips every frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class s_CreatureDwarfAnimationController : MonoBehaviour
{
	/// <summary>
	/// Assigned by setStart. Every other method reads it, so they need setStart to have run or this
	/// field to be set in the Inspector.
	/// </summary>
	public Animation animationt;

	/// <summary>
	/// Update ignores every frame until setStart sets this.
	/// </summary>
	private bool isAnimationScriptStarted;

	/// <summary>
	/// Loop clip kept on layer 0, including the heap forms heapIdle and heapWalk.
	/// </summary>
	private CreatureDwarfLoopAnimations _currentLoopAnimation;

	/// <summary>
	/// One-shot clip on layer 1. Attack, hit and hitshort start only while this is None, but the
	/// heap transitions and heapDeath overwrite it regardless.
	/// </summary>
	private CreatureDwarfAnimations _currentAnimation;

	public s_CreatureDwarfAnimationController()
	{
		_currentLoopAnimation = CreatureDwarfLoopAnimations.None;
		_currentAnimation = CreatureDwarfAnimations.None;
	}

	/// <summary>
	/// Set with no timer, so it stays until another setter, or a coroutine finishing its wait,
	/// replaces it.
	/// </summary>
	public virtual void setHeapDeathAnimation()
	{
		if (((TrackedReference) animationt["heapDeath"]) != ((TrackedReference)null))
		{
			_currentAnimation = CreatureDwarfAnimations.HeapDeath;
		}
	}

	/// <summary>
	/// The transition starts whatever one-shot is active, even Death. The state returns to None 0.1
	/// s before the clip ends unless it became Death or Hit, so a 1.0 s transition is released
	/// after 0.9 s. The loop clip is not touched here, so callers switch to heapIdle or heapWalk
	/// themselves. Run it with StartCoroutine.
	/// </summary>
	public virtual IEnumerator setDwarfToHeapAnimation()
	{
		if (!(((TrackedReference) animationt["dwarfToHeap"]) == ((TrackedReference)null)))
		{
			animationt.Rewind("dwarfToHeap");
			_currentAnimation = CreatureDwarfAnimations.DwarfToHeap;
			yield return (object) new WaitForSeconds(animationt["dwarfToHeap"].length - 0.1f);
			if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Hit)
			{
				_currentAnimation = CreatureDwarfAnimations.None;
			}
		}
	}

	/// <summary>
	/// Reverse of setDwarfToHeapAnimation, with the same start and release rules. Callers switch
	/// the loop back to idle or walk separately.
	/// </summary>
	public virtual IEnumerator setHeapToDwarfAnimation()
	{
		if (!(((TrackedReference) animationt["heapToDwarf"]) == ((TrackedReference)null)))
		{
			animationt.Rewind("heapToDwarf");
			_currentAnimation = CreatureDwarfAnimations.HeapToDwarf;
			yield return (object) new WaitForSeconds(animationt["heapToDwarf"].length - 0.1f);
			if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Hit)
			{
				_currentAnimation = CreatureDwarfAnimations.None;
			}
		}
	}

	/// <summary>
	/// Loop setters change state only if the model has the clip. A missing clip leaves the previous
	/// loop clip running.
	/// </summary>
	public virtual void setHeapIdleAnimation()
	{
		if (((TrackedReference) animationt["heapIdle"]) != ((TrackedReference)null))
		{
			_currentLoopAnimation = CreatureDwarfLoopAnimations.HeapIdle;
		}
	}

	public virtual void setHeapWalkAnimation()
	{
		if (((TrackedReference) animationt["heapWalk"]) != ((TrackedReference)null))
		{
			_currentLoopAnimation = CreatureDwarfLoopAnimations.HeapWalk;
		}
	}

	public virtual void setIdleAnimation()
	{
		if (((TrackedReference) animationt["idle"]) != ((TrackedReference)null))
		{
			_currentLoopAnimation = CreatureDwarfLoopAnimations.Idle;
		}
	}

	public virtual void setIdleAttackAnimation()
	{
		if (((TrackedReference) animationt["idleattack"]) != ((TrackedReference)null))
		{
			_currentLoopAnimation = CreatureDwarfLoopAnimations.IdleAttack;
		}
	}

	public virtual void setWalkAnimation()
	{
		if (((TrackedReference) animationt["walk"]) != ((TrackedReference)null))
		{
			_currentLoopAnimation = CreatureDwarfLoopAnimations.Walk;
		}
	}

	/// <summary>
	/// Starts only from None, so a request during any other one-shot, including a transition, is
	/// dropped. It is released after length minus 0.1 s unless the state became Death or Hit.
	/// </summary>
	public virtual IEnumerator setAttackAnimation()
	{
		if (!(((TrackedReference) animationt["attack"]) == ((TrackedReference)null)))
		{
			if (_currentAnimation == CreatureDwarfAnimations.None)
			{
				animationt.Rewind("attack");
				_currentAnimation = CreatureDwarfAnimations.Attack;
				yield return (object) new WaitForSeconds(animationt["attack"].length - 0.1f);
				if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Hit)
				{
					_currentAnimation = CreatureDwarfAnimations.None;
				}
			}
		}
	}

	/// <summary>
	/// Same start rule as attack. On release it keeps Death or Attack if either has taken over.
	/// </summary>
	public virtual IEnumerator setHitAnimation()
	{
		if (!(((TrackedReference) animationt["hit"]) == ((TrackedReference)null)))
		{
			if (_currentAnimation == CreatureDwarfAnimations.None)
			{
				animationt.Rewind("hit");
				_currentAnimation = CreatureDwarfAnimations.Hit;
				yield return (object) new WaitForSeconds(animationt["hit"].length - 0.1f);
				if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Attack)
				{
					_currentAnimation = CreatureDwarfAnimations.None;
				}
			}
		}
	}

	/// <summary>
	/// Has a 0.07 s lead, so a 0.4 s clip is released after 0.33 s. It keeps Death or Attack on
	/// release.
	/// </summary>
	public virtual IEnumerator setHitShortAnimation()
	{
		if (!(((TrackedReference) animationt["hitshort"]) == ((TrackedReference)null)))
		{
			if (_currentAnimation == CreatureDwarfAnimations.None)
			{
				animationt.Rewind("hitshort");
				_currentAnimation = CreatureDwarfAnimations.HitShort;
				yield return (object) new WaitForSeconds(animationt["hitshort"].length - 0.07f);
				if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Attack)
				{
					_currentAnimation = CreatureDwarfAnimations.None;
				}
			}
		}
	}

	/// <summary>
	/// Clears any one-shot, Death and HeapDeath included. Coroutines still waiting will then set
	/// None again.
	/// </summary>
	public virtual void setNoneAnimation()
	{
		_currentAnimation = CreatureDwarfAnimations.None;
	}

	/// <summary>
	/// Blocks attack and hit from starting and is kept by every release check, but a heap
	/// transition can still overwrite it.
	/// </summary>
	public virtual void setDeathAnimation()
	{
		_currentAnimation = CreatureDwarfAnimations.Death;
	}

	/// <summary>
	/// Requires a child named "mesh" with an Animation, plus an s_NpcParams on this object when a
	/// walk clip exists.
	/// </summary>
	public virtual void setStart()
	{
		animationt = (Animation) gameObject.transform.Find("mesh").GetComponent(typeof(Animation));
		animationt.Stop();
		if (((TrackedReference) animationt["heapDeath"]) != ((TrackedReference)null))
		{
			// heapDeath, like death, clamps on its last frame rather than looping.
			animationt["heapDeath"].wrapMode = WrapMode.ClampForever;
		}
		if (((TrackedReference) animationt["dwarfToHeap"]) != ((TrackedReference)null))
		{
			// Transitions and other one-shots loop, and their end is set by the coroutine timers,
			// not by the clip.
			animationt["dwarfToHeap"].wrapMode = WrapMode.Loop;
		}
		if (((TrackedReference) animationt["heapToDwarf"]) != ((TrackedReference)null))
		{
			animationt["heapToDwarf"].wrapMode = WrapMode.Loop;
		}
		if (((TrackedReference) animationt["attack"]) != ((TrackedReference)null))
		{
			animationt["attack"].wrapMode = WrapMode.Loop;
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
			animationt["death"].wrapMode = WrapMode.ClampForever;
		}
		if (((TrackedReference) animationt["walk"]) != ((TrackedReference)null))
		{
			// PingPong runs the loop clips forward, then backward, for both the normal and heap
			// forms.
			animationt["walk"].wrapMode = WrapMode.PingPong;
		}
		if (((TrackedReference) animationt["walk"]) != ((TrackedReference)null))
		{
			// The walk speed comes from s_NpcParams and lasts until one of the speed setters
			// replaces it.
			animationt["walk"].speed = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		}
		if (((TrackedReference) animationt["heapIdle"]) != ((TrackedReference)null))
		{
			animationt["heapIdle"].wrapMode = WrapMode.PingPong;
		}
		if (((TrackedReference) animationt["heapWalk"]) != ((TrackedReference)null))
		{
			animationt["heapWalk"].wrapMode = WrapMode.PingPong;
		}
		if (((TrackedReference) animationt["idle"]) != ((TrackedReference)null))
		{
			animationt["idle"].wrapMode = WrapMode.PingPong;
		}
		if (((TrackedReference) animationt["idleattack"]) != ((TrackedReference)null))
		{
			animationt["idleattack"].wrapMode = WrapMode.PingPong;
		}
		// Every one-shot goes on layer 1, above the layer-0 loop clips, so it overrides them while
		// playing.
		if (((TrackedReference) animationt["heapDeath"]) != ((TrackedReference)null))
		{
			animationt["heapDeath"].layer = 1;
		}
		if (((TrackedReference) animationt["dwarfToHeap"]) != ((TrackedReference)null))
		{
			animationt["dwarfToHeap"].layer = 1;
		}
		if (((TrackedReference) animationt["heapToDwarf"]) != ((TrackedReference)null))
		{
			animationt["heapToDwarf"].layer = 1;
		}
		if (((TrackedReference) animationt["attack"]) != ((TrackedReference)null))
		{
			animationt["attack"].layer = 1;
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
			// A random idle offset between 0 and the clip length keeps creatures spawned together
			// out of step.
			animationt["idle"].time = UnityEngine.Random.Range(0f, animationt["idle"].length);
		}
		if (((TrackedReference) animationt["idle"]) != ((TrackedReference)null))
		{
			animationt.Play("idle");
		}
		setIdleAnimation();
		// Only from here does Update start cross-fading.
		isAnimationScriptStarted = true;
	}

	/// <summary>
	/// Speed 1 / Time.timeScale keeps clips at real-time rate, for example 4 when timeScale is
	/// 0.25. This also overwrites the walk speed.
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
	/// Applies one speed to all clips, replacing earlier per-clip speeds.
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
	/// Cross-fades to the loop clip, then to the one-shot. Since this runs each frame, callers only
	/// need to change the fields.
	/// </summary>
	public virtual void Update()
	{
		if (isAnimationScriptStarted)
		{
			CreatureDwarfLoopAnimations currentLoopAnimation = _currentLoopAnimation;
			if (currentLoopAnimation == CreatureDwarfLoopAnimations.Walk)
			{
				animationt.CrossFade("walk");
			}
			else if (currentLoopAnimation == CreatureDwarfLoopAnimations.Idle)
			{
				animationt.CrossFade("idle");
			}
			else if (currentLoopAnimation == CreatureDwarfLoopAnimations.IdleAttack)
			{
				animationt.CrossFade("idleattack");
			}
			else if (currentLoopAnimation == CreatureDwarfLoopAnimations.HeapIdle)
			{
				animationt.CrossFade("heapIdle");
			}
			else if (currentLoopAnimation == CreatureDwarfLoopAnimations.HeapWalk)
			{
				animationt.CrossFade("heapWalk");
			}
			CreatureDwarfAnimations currentAnimation = _currentAnimation;
			if (currentAnimation == CreatureDwarfAnimations.Attack)
			{
				animationt.CrossFade("attack");
			}
			else if (currentAnimation == CreatureDwarfAnimations.Hit)
			{
				animationt.CrossFade("hit");
			}
			else if (currentAnimation == CreatureDwarfAnimations.HitShort)
			{
				// The 0.09 s fade is shorter than CrossFade's default 0.3 s, to match the short
				// clip.
				animationt.CrossFade("hitshort", 0.09f);
			}
			else if (currentAnimation == CreatureDwarfAnimations.Death)
			{
				animationt.CrossFade("death");
			}
			else if (currentAnimation == CreatureDwarfAnimations.DwarfToHeap)
			{
				animationt.CrossFade("dwarfToHeap");
			}
			else if (currentAnimation == CreatureDwarfAnimations.HeapToDwarf)
			{
				animationt.CrossFade("heapToDwarf");
			}
			else if (currentAnimation == CreatureDwarfAnimations.HeapDeath)
			{
				animationt.CrossFade("heapDeath");
			}
		}
	}

	public void Main()
	{
	}
}
