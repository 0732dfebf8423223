/*
 * Drives one creature's legacy Animation component from two pieces of state: a looping base clip
 * (walk, idle, idleattack) and a one-shot clip (turn, attacks, hits, death). setStart must run
 * first. It finds the component on the "mesh" child and sets wrap modes and layers, then plays
 * idle. The set* methods only record which clip is wanted, and Update cross-fades to both recorded
 * clips every frame. The IEnumerator methods must be started as coroutines. Each waits out its
 * clip and then clears the one-shot state, unless another one-shot or Death has replaced it.
 */
using System;

[Serializable]
public class s_CreatureJackPumpkinheadAnimationController : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Reassigned in setStart from the "mesh" child, so any value set in the inspector is replaced.
	/// </summary>
	public UnityEngine.Animation animationt;
	/// <summary>
	/// Keeps Update idle until setStart has found and configured animationt.
	/// </summary>
	private bool isAnimationScriptStarted = new bool();
	/// <summary>
	/// Base-layer looping clip; it stays selected until another loop setter runs.
	/// </summary>
	private CreatureJackPumpkinheadLoopAnimations _currentLoopAnimation = CreatureJackPumpkinheadLoopAnimations.None;
	/// <summary>
	/// Layer-1 one-shot clip. None means no one-shot is active. Death is never cleared by the
	/// coroutines, only by setNoneAnimation.
	/// </summary>
	private CreatureJackPumpkinheadAnimations _currentAnimation = CreatureJackPumpkinheadAnimations.None;
	/// <summary>
	/// If the clip is missing, the previous loop choice is kept rather than cleared.
	/// </summary>
	public virtual void setIdleAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt["idle"] != (UnityEngine.TrackedReference)null)
		_currentLoopAnimation = CreatureJackPumpkinheadLoopAnimations.Idle;
	}
	
	public virtual void setIdleAttackAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt["idleattack"] != (UnityEngine.TrackedReference)null)
		_currentLoopAnimation = CreatureJackPumpkinheadLoopAnimations.IdleAttack;
	}
	
	public virtual void setWalkAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt["walk"] != (UnityEngine.TrackedReference)null)
		_currentLoopAnimation = CreatureJackPumpkinheadLoopAnimations.Walk;
	}
	
	/// <summary>
	/// Rewind restarts the clip from frame 0, so a repeated trigger replays it. Turn is blocked
	/// only by Death, so it can replace any other one-shot.
	/// </summary>
	public virtual System.Collections.IEnumerator setTurnAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt["turn"] != (UnityEngine.TrackedReference)null && _currentAnimation != CreatureJackPumpkinheadAnimations.Death)
		{
			animationt.Rewind("turn");
			_currentAnimation = CreatureJackPumpkinheadAnimations.Turn;
			yield return new UnityEngine.WaitForSeconds(animationt["turn"].length);
			// Clears every state except Death, including a one-shot that started during the wait.
			if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death)
			_currentAnimation = CreatureJackPumpkinheadAnimations.None;
		}
	}
	
	/// <summary>
	/// Blocked only by Death, so it can cut into turn, hit or the other attacks.
	/// </summary>
	public virtual System.Collections.IEnumerator setAttackRightAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt["attack_right"] != (UnityEngine.TrackedReference)null && _currentAnimation != CreatureJackPumpkinheadAnimations.Death)
		{
			animationt.Rewind("attack_right");
			_currentAnimation = CreatureJackPumpkinheadAnimations.AttackRight;
			// The state is freed 0.1 s before the clip ends. For example, a 1.0 s clip clears it
			// after 0.9 s.
			yield return new UnityEngine.WaitForSeconds(animationt["attack_right"].length - (float)0.1);
			// Leaves the state alone if Death, a hit or another attack has taken over, so that
			// clip keeps playing.
			if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Hit && _currentAnimation != CreatureJackPumpkinheadAnimations.Attack && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackLeft)
			_currentAnimation = CreatureJackPumpkinheadAnimations.None;
		}
	}
	
	public virtual System.Collections.IEnumerator setAttackLeftAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt["attack_left"] != (UnityEngine.TrackedReference)null && _currentAnimation != CreatureJackPumpkinheadAnimations.Death)
		{
			animationt.Rewind("attack_left");
			_currentAnimation = CreatureJackPumpkinheadAnimations.AttackLeft;
			yield return new UnityEngine.WaitForSeconds(animationt["attack_left"].length - (float)0.1);
			if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Hit && _currentAnimation != CreatureJackPumpkinheadAnimations.Attack && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackRight)
			_currentAnimation = CreatureJackPumpkinheadAnimations.None;
		}
	}
	
	public virtual System.Collections.IEnumerator setAttackAnimation()
	{
		// Unlike turn and the side attacks, it starts only when no one-shot is active, so it never
		// interrupts one.
		if ((UnityEngine.TrackedReference)animationt["attack"] != (UnityEngine.TrackedReference)null && _currentAnimation == CreatureJackPumpkinheadAnimations.None)
		{
			animationt.Rewind("attack");
			_currentAnimation = CreatureJackPumpkinheadAnimations.Attack;
			yield return new UnityEngine.WaitForSeconds(animationt["attack"].length - (float)0.1);
			if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Hit && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackRight && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackLeft)
			_currentAnimation = CreatureJackPumpkinheadAnimations.None;
		}
	}
	
	public virtual System.Collections.IEnumerator setHitAnimation()
	{
		// Like attack, it starts only from None.
		if ((UnityEngine.TrackedReference)animationt["hit"] != (UnityEngine.TrackedReference)null && _currentAnimation == CreatureJackPumpkinheadAnimations.None)
		{
			animationt.Rewind("hit");
			_currentAnimation = CreatureJackPumpkinheadAnimations.Hit;
			yield return new UnityEngine.WaitForSeconds(animationt["hit"].length - (float)0.1);
			if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Attack && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackRight && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackLeft)
			_currentAnimation = CreatureJackPumpkinheadAnimations.None;
		}
	}
	
	public virtual System.Collections.IEnumerator setHitShortAnimation()
	{
		if ((UnityEngine.TrackedReference)animationt["hitshort"] != (UnityEngine.TrackedReference)null && _currentAnimation == CreatureJackPumpkinheadAnimations.None)
		{
			animationt.Rewind("hitshort");
			_currentAnimation = CreatureJackPumpkinheadAnimations.HitShort;
			// Trims 0.07 s instead of 0.1 s. For example, a 0.5 s clip frees the state after 0.43
			// s.
			yield return new UnityEngine.WaitForSeconds(animationt["hitshort"].length - (float)0.07);
			if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Attack && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackRight && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackLeft)
			_currentAnimation = CreatureJackPumpkinheadAnimations.None;
		}
	}
	
	public virtual void setNoneAnimation()
	{
		_currentAnimation = CreatureJackPumpkinheadAnimations.None;
	}
	
	/// <summary>
	/// No coroutine is involved: Update cross-fades to "death" every frame, and ClampForever from
	/// setStart holds its last pose.
	/// </summary>
	public virtual void setDeathAnimation()
	{
		_currentAnimation = CreatureJackPumpkinheadAnimations.Death;
	}
	
	/// <summary>
	/// Uses s_NpcParams on the same GameObject for the walk speed.
	/// </summary>
	public virtual void setStart()
	{
		animationt = (UnityEngine.Animation)gameObject.transform.Find("mesh").GetComponent(typeof(UnityEngine.Animation));
		animationt.Stop();
		if ((UnityEngine.TrackedReference)animationt["attack"] != (UnityEngine.TrackedReference)null)
		animationt["attack"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["turn"] != (UnityEngine.TrackedReference)null)
		animationt["turn"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["attack_right"] != (UnityEngine.TrackedReference)null)
		animationt["attack_right"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["attack_left"] != (UnityEngine.TrackedReference)null)
		animationt["attack_left"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["hit"] != (UnityEngine.TrackedReference)null)
		animationt["hit"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["hitshort"] != (UnityEngine.TrackedReference)null)
		animationt["hitshort"].wrapMode = UnityEngine.WrapMode.Once;
		if ((UnityEngine.TrackedReference)animationt["death"] != (UnityEngine.TrackedReference)null)
		animationt["death"].wrapMode = UnityEngine.WrapMode.ClampForever;
		if ((UnityEngine.TrackedReference)animationt["walk"] != (UnityEngine.TrackedReference)null)
		animationt["walk"].wrapMode = UnityEngine.WrapMode.Loop;
		if ((UnityEngine.TrackedReference)animationt["walk"] != (UnityEngine.TrackedReference)null)
		animationt["walk"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		if ((UnityEngine.TrackedReference)animationt["idle"] != (UnityEngine.TrackedReference)null)
		animationt["idle"].wrapMode = UnityEngine.WrapMode.Loop;
		if ((UnityEngine.TrackedReference)animationt["idleattack"] != (UnityEngine.TrackedReference)null)
		animationt["idleattack"].wrapMode = UnityEngine.WrapMode.Loop;
		// The one-shots go on layer 1, above the layer-0 loops, so while one plays it overrides
		// the loop clip.
		if ((UnityEngine.TrackedReference)animationt["attack"] != (UnityEngine.TrackedReference)null)
		animationt["attack"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["turn"] != (UnityEngine.TrackedReference)null)
		animationt["turn"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["attack_right"] != (UnityEngine.TrackedReference)null)
		animationt["attack_right"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["attack_left"] != (UnityEngine.TrackedReference)null)
		animationt["attack_left"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["death"] != (UnityEngine.TrackedReference)null)
		animationt["death"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["hit"] != (UnityEngine.TrackedReference)null)
		animationt["hit"].layer = 1;
		if ((UnityEngine.TrackedReference)animationt["hitshort"] != (UnityEngine.TrackedReference)null)
		animationt["hitshort"].layer = 1;
		// Stops everything again after configuring, so only idle plays at the start.
		animationt.Stop();
		if ((UnityEngine.TrackedReference)animationt["idle"] != (UnityEngine.TrackedReference)null)
		animationt["idle"].time = (float)UnityEngine.Random.Range(0, animationt["idle"].length);
		if ((UnityEngine.TrackedReference)animationt["idle"] != (UnityEngine.TrackedReference)null)
		animationt.Play("idle");
		setIdleAnimation();
		isAnimationScriptStarted = true;
	}
	
	public virtual void setActualSpeedForAnimations()
	{
		foreach (UnityEngine.AnimationState animstate in animationt)
		{
			// Cancels Time.timeScale for every state. For example, at timeScale 2 the speed
			// becomes 0.5. At timeScale 0 the float division gives infinity.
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
	/// Both switches run every frame, so a state change shows up on the next frame without any
	/// extra call.
	/// </summary>
	public virtual void Update()
	{
		if (!(isAnimationScriptStarted))
		{
			return;
		}
		switch (_currentLoopAnimation)
		{
			case CreatureJackPumpkinheadLoopAnimations.Walk:
				animationt.CrossFade("walk");
				break;
			case CreatureJackPumpkinheadLoopAnimations.Idle:
				animationt.CrossFade("idle");
				break;
			case CreatureJackPumpkinheadLoopAnimations.IdleAttack:
				animationt.CrossFade("idleattack");
				break;
			default:
				break;
		}
		switch (_currentAnimation)
		{
			case CreatureJackPumpkinheadAnimations.Turn:
				// Blend raises turn to weight 1 over 0.1 s without fading out other layer-1 clips,
				// unlike CrossFade.
				animationt.Blend("turn", (float)1, (float)0.1);
				break;
			case CreatureJackPumpkinheadAnimations.Attack:
				animationt.CrossFade("attack");
				break;
			case CreatureJackPumpkinheadAnimations.AttackRight:
				animationt.CrossFade("attack_right");
				break;
			case CreatureJackPumpkinheadAnimations.AttackLeft:
				animationt.CrossFade("attack_left");
				break;
			case CreatureJackPumpkinheadAnimations.Hit:
				animationt.CrossFade("hit");
				break;
			case CreatureJackPumpkinheadAnimations.HitShort:
				// Fades in over 0.09 s instead of CrossFade's default 0.3 s.
				animationt.CrossFade("hitshort", (float)0.09);
				break;
			case CreatureJackPumpkinheadAnimations.Death:
				animationt.CrossFade("death");
				break;
			default:
				break;
		}
	}
}
