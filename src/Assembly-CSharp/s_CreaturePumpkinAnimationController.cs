/*
 * Drives a creature's legacy Animation component from two pieces of state: a looping base motion
 * (idle, idleattack, walk, run) and a one-shot action (jump, attack, hit, hitshort, destroy,
 * death). The set* methods only record which animation is wanted, and only when that clip exists.
 * Update turns the recorded state into CrossFade or Play calls every frame. setStart must run
 * first: it finds the Animation, sets wrap modes and layers, applies walk speed from s_NpcParams
 * and enables Update. The one-shot coroutines wait about the clip's length and then clear the
 * action back to None, unless a higher-priority action has replaced it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_CreaturePumpkinAnimationController : MonoBehaviour
{
	/// <summary>
	/// Assigned in setStart from the child "mesh"; until then it is null, so every set* method
	/// needs setStart to have run.
	/// </summary>
	public UnityEngine.Animation animationt;

	/// <summary>
	/// Keeps Update idle until setStart has configured the clips.
	/// </summary>
	private bool isAnimationScriptStarted;

	/// <summary>
	/// Clip name used for the Walk loop; setDestroyAnimation switches it to "walkafterdestroy",
	/// which also changes the clip setWalkAnimation checks for.
	/// </summary>
	private string walkanimname;

	private string runanimname;

	/// <summary>
	/// Read by Update each frame; it is only ever set, never cleared, so the last chosen loop keeps
	/// playing.
	/// </summary>
	private CreaturePumpkinLoopAnimations _currentLoopAnimation;

	/// <summary>
	/// None means no one-shot; Death is never cleared by any coroutine here, so once set it holds
	/// until setNoneAnimation.
	/// </summary>
	private CreaturePumpkinAnimations _currentAnimation;

	public s_CreaturePumpkinAnimationController()
	{
		walkanimname = "walk";
		runanimname = "run";
		_currentLoopAnimation = CreaturePumpkinLoopAnimations.None;
		_currentAnimation = CreaturePumpkinAnimations.None;
	}

	public virtual void setIdleAnimation()
	{
		// If the clip is missing the previous loop state stays unchanged.
		if (animationt["idle"] != null)
		{
			_currentLoopAnimation = CreaturePumpkinLoopAnimations.Idle;
		}
	}

	public virtual void setIdleAttackAnimation()
	{
		if (animationt["idleattack"] != null)
		{
			_currentLoopAnimation = CreaturePumpkinLoopAnimations.IdleAttack;
		}
	}

	public virtual void setWalkAnimation()
	{
		if (animationt[walkanimname] != null)
		{
			_currentLoopAnimation = CreaturePumpkinLoopAnimations.Walk;
		}
	}

	public virtual void setRunAnimation()
	{
		if (animationt[runanimname] != null)
		{
			_currentLoopAnimation = CreaturePumpkinLoopAnimations.Run;
		}
	}

	/// <summary>
	/// Must be run through StartCoroutine. The reset fires 0.1 s before the clip ends, e.g. a 1.0 s
	/// jump is cleared after 0.9 s.
	/// </summary>
	public virtual IEnumerator setJumpAnimation()
	{
		if (animationt["jump"] != null)
		{
			// Play in Update does not restart a clip that is already playing, so the rewind here
			// is what makes a repeated action start from frame zero.
			animationt.Rewind("jump");
			_currentAnimation = CreaturePumpkinAnimations.Jump;
			yield return new WaitForSeconds(animationt["jump"].length - 0.1f);
			if (_currentAnimation != CreaturePumpkinAnimations.Death)
			{
				_currentAnimation = CreaturePumpkinAnimations.None;
			}
		}
	}

	public virtual IEnumerator setAttackAnimation()
	{
		// For label "ozmonkey" an attack may start over any current action; for other labels only
		// when no action is active. Needs an s_NpcParams on the same object.
		if (animationt["attack"] != null && (((s_NpcParams)GetComponent(typeof(s_NpcParams))).label == "ozmonkey" || (((s_NpcParams)GetComponent(typeof(s_NpcParams))).label != "ozmonkey" && _currentAnimation == CreaturePumpkinAnimations.None)))
		{
			animationt.Rewind("attack");
			_currentAnimation = CreaturePumpkinAnimations.Attack;
			yield return new WaitForSeconds(animationt["attack"].length - 0.1f);
			// Leaves Death, Destroy, Hit or Jump in place if one was set during the wait;
			// otherwise returns to None.
			if ((_currentAnimation != CreaturePumpkinAnimations.Death) && (_currentAnimation != CreaturePumpkinAnimations.Destroy) && (_currentAnimation != CreaturePumpkinAnimations.Hit) && (_currentAnimation != CreaturePumpkinAnimations.Jump))
			{
				_currentAnimation = CreaturePumpkinAnimations.None;
			}
		}
	}

	public virtual IEnumerator setHitAnimation()
	{
		// A hit never interrupts another action; it is dropped if anything is active.
		if (animationt["hit"] != null && _currentAnimation == CreaturePumpkinAnimations.None)
		{
			animationt.Rewind("hit");
			_currentAnimation = CreaturePumpkinAnimations.Hit;
			yield return new WaitForSeconds(animationt["hit"].length - 0.1f);
			if ((_currentAnimation != CreaturePumpkinAnimations.Death) && (_currentAnimation != CreaturePumpkinAnimations.Destroy) && (_currentAnimation != CreaturePumpkinAnimations.Attack) && (_currentAnimation != CreaturePumpkinAnimations.Jump))
			{
				_currentAnimation = CreaturePumpkinAnimations.None;
			}
		}
	}

	public virtual IEnumerator setHitShortAnimation()
	{
		if (animationt["hitshort"] != null && _currentAnimation == CreaturePumpkinAnimations.None)
		{
			animationt.Rewind("hitshort");
			_currentAnimation = CreaturePumpkinAnimations.HitShort;
			// Uses a smaller 0.07 s margin than the other actions.
			yield return new WaitForSeconds(animationt["hitshort"].length - 0.07f);
			if ((_currentAnimation != CreaturePumpkinAnimations.Death) && (_currentAnimation != CreaturePumpkinAnimations.Destroy) && (_currentAnimation != CreaturePumpkinAnimations.Attack) && (_currentAnimation != CreaturePumpkinAnimations.Jump))
			{
				_currentAnimation = CreaturePumpkinAnimations.None;
			}
		}
	}

	/// <summary>
	/// Clears the action at once; the layer-1 clip is not stopped but ends by itself under its Once
	/// wrap mode.
	/// </summary>
	public virtual void setNoneAnimation()
	{
		_currentAnimation = CreaturePumpkinAnimations.None;
	}

	/// <summary>
	/// When isSomeFrezzy is above zero, both waits are passed through Global.addPercentOfNumber
	/// with Global._icetower_percentslowage.
	/// </summary>
	public virtual IEnumerator setDestroyAnimation(int isSomeFrezzy)
	{
		if (animationt["destroy"] != null)
		{
			animationt.Rewind("destroy");
			_currentAnimation = CreaturePumpkinAnimations.Destroy;
			float realanimlength = animationt["destroy"].length - 0.1f;
			if (isSomeFrezzy > 0)
			{
				realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
			}
			// Splits the wait so the left hand is removed 0.3 s before the end. Example, unfrozen
			// 2.0 s clip: wait 1.6 s, remove hand, wait 0.3 s, total 1.9 s.
			yield return new WaitForSeconds(realanimlength - ((isSomeFrezzy <= 0) ? 0.3f : Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage)));
			// Only if the child exists on this model.
			if (gameObject.transform.Find("mesh/lefthand") != null)
			{
				UnityEngine.Object.Destroy(gameObject.transform.Find("mesh/lefthand").gameObject);
			}
			walkanimname = "walkafterdestroy";
			if (isSomeFrezzy > 0)
			{
				yield return new WaitForSeconds(Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage));
			}
			else
			{
				yield return new WaitForSeconds(0.3f);
			}
			if (_currentAnimation != CreaturePumpkinAnimations.Death)
			{
				_currentAnimation = CreaturePumpkinAnimations.None;
			}
		}
	}

	public virtual void setDeathAnimation()
	{
		_currentAnimation = CreaturePumpkinAnimations.Death;
	}

	public virtual void setStart()
	{
		// Requires a child named "mesh" that carries an Animation component.
		animationt = (UnityEngine.Animation)((Component)gameObject.transform.Find("mesh")).GetComponent(typeof(UnityEngine.Animation));
		animationt.Stop();
		if (animationt["attack"] != null)
		{
			animationt["attack"].wrapMode = WrapMode.Once;
		}
		if (animationt["destroy"] != null)
		{
			animationt["destroy"].wrapMode = WrapMode.Once;
		}
		if (animationt["hit"] != null)
		{
			animationt["hit"].wrapMode = WrapMode.Once;
		}
		if (animationt["hitshort"] != null)
		{
			animationt["hitshort"].wrapMode = WrapMode.Once;
		}
		if (animationt["jump"] != null)
		{
			animationt["jump"].wrapMode = WrapMode.Once;
		}
		if (animationt["death"] != null)
		{
			// ClampForever holds the last death pose instead of looping or resetting.
			animationt["death"].wrapMode = WrapMode.ClampForever;
		}
		if (animationt["run"] != null)
		{
			animationt["run"].wrapMode = WrapMode.Loop;
		}
		if (animationt["run"] != null)
		{
			// Walk-type loops take their speed from s_NpcParams.walkAnimationSpeed (0.4 by
			// default).
			animationt["run"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		}
		if (animationt["walk"] != null)
		{
			animationt["walk"].wrapMode = WrapMode.Loop;
		}
		if (animationt["walk"] != null)
		{
			animationt["walk"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		}
		if (animationt["walkafterdestroy"] != null)
		{
			animationt["walkafterdestroy"].wrapMode = WrapMode.Loop;
		}
		if (animationt["walkafterdestroy"] != null)
		{
			animationt["walkafterdestroy"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		}
		if (animationt["idle"] != null)
		{
			animationt["idle"].wrapMode = WrapMode.Loop;
		}
		if (animationt["idleattack"] != null)
		{
			animationt["idleattack"].wrapMode = WrapMode.Loop;
		}
		// Layer 1 is above the loops' default layer, so these actions override the loop while they
		// play.
		if (animationt["attack"] != null)
		{
			animationt["attack"].layer = 1;
		}
		if (animationt["death"] != null)
		{
			animationt["death"].layer = 1;
		}
		if (animationt["hit"] != null)
		{
			animationt["hit"].layer = 1;
		}
		if (animationt["hitshort"] != null)
		{
			animationt["hitshort"].layer = 1;
		}
		if (animationt["destroy"] != null)
		{
			animationt["destroy"].layer = 1;
		}
		animationt.Stop();
		if (animationt["idle"] != null)
		{
			// Starts idle at a random point in its length, so creatures spawned together do not
			// idle in step.
			animationt["idle"].time = UnityEngine.Random.Range(0f, animationt["idle"].length);
		}
		if (animationt["idle"] != null)
		{
			animationt.Play("idle");
		}
		setIdleAnimation();
		isAnimationScriptStarted = true;
	}

	/// <summary>
	/// Sets every state to 1 / Time.timeScale, so clips play at real-time rate; e.g. timeScale 2
	/// gives speed 0.5. This also replaces the walk speeds set in setStart.
	/// </summary>
	public virtual void setActualSpeedForAnimations()
	{
		foreach (AnimationState state in animationt)
		{
			state.speed = 1f / Time.timeScale;
		}
	}

	/// <summary>
	/// Replaces the speed of every clip, including the walk speeds from setStart.
	/// </summary>
	public virtual void setSpeedForAnimations(float animspeed)
	{
		foreach (AnimationState state in animationt)
		{
			state.speed = animspeed;
		}
	}

	public virtual void Update()
	{
		if (!isAnimationScriptStarted)
		{
			return;
		}
		// CrossFade to the clip already playing keeps it running, so repeating this each frame is
		// harmless.
		CreaturePumpkinLoopAnimations loopAnimation = _currentLoopAnimation;
		if (loopAnimation == CreaturePumpkinLoopAnimations.Walk)
		{
			animationt.CrossFade(walkanimname);
		}
		else if (loopAnimation == CreaturePumpkinLoopAnimations.Run)
		{
			animationt.CrossFade(runanimname);
		}
		else if (loopAnimation == CreaturePumpkinLoopAnimations.Idle)
		{
			animationt.CrossFade("idle");
		}
		else if (loopAnimation == CreaturePumpkinLoopAnimations.IdleAttack)
		{
			animationt.CrossFade("idleattack");
		}
		// Actions are handled after the loop so their layer-1 clips blend on top.
		CreaturePumpkinAnimations oneShotAnimation = _currentAnimation;
		if (oneShotAnimation == CreaturePumpkinAnimations.Jump)
		{
			animationt.Play("jump");
		}
		else if (oneShotAnimation == CreaturePumpkinAnimations.Attack)
		{
			animationt.Play("attack");
		}
		else if (oneShotAnimation == CreaturePumpkinAnimations.Destroy)
		{
			animationt.CrossFade("destroy");
		}
		else if (oneShotAnimation == CreaturePumpkinAnimations.Hit)
		{
			animationt.CrossFade("hit");
		}
		else if (oneShotAnimation == CreaturePumpkinAnimations.HitShort)
		{
			// Uses a shorter 0.09 s fade than the default.
			animationt.CrossFade("hitshort", 0.09f);
		}
		else if (oneShotAnimation == CreaturePumpkinAnimations.Death)
		{
			animationt.CrossFade("death");
		}
	}

	public virtual void Main()
	{
	}
}
