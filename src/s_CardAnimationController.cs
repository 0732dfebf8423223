/*
 * Drives a card's bone animations on the Animation component of its child "mesh": setStart
 * configures the clips and begins idle, the set methods record which loop and which one-shot
 * should run, and Update cross-fades to both every frame once started. Loop state and one-shot
 * state are kept in two separate fields, so a one-shot on layer 1 plays over the idle or digest
 * loop beneath it. Timed one-shots clear themselves from coroutines unless death has been recorded
 * in the meantime.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class s_CardAnimationController : MonoBehaviour {

	public Animation animationt;
	
	private bool isAnimationScriptStarted = false;
	private CardLoopAnimations _currentLoopAnimation=CardLoopAnimations.None;
	private CardAnimations _currentAnimation=CardAnimations.None;

	/// <summary>
	/// Returns the clip length in seconds so callers can time what follows. Attack and down start
	/// as coroutines and this method returns at once, and an unknown name returns 0.
	/// </summary>
	public virtual float setAnimation(string anim) {
		
		if (anim == "idle") {
			setIdleAnimation();
			return animationt["idle"].length;
		} else if (anim == "attack") {
			StartCoroutine(setAttackAnimation());
			return animationt["attack"].length;
		} else if (anim == "death") {
			setDeathAnimation();
			return animationt["death"].length;
		} else if (anim == "digest") {
			setDigestAnimation();
			return animationt["digest"].length;
		} else if (anim == "down") {
			StartCoroutine(setDownAnimation());
			return animationt["down"].length;
		} else return 0;
	}
	public virtual void setIdleAnimation() {
		if (animationt["idle"] != null) {
			showAnimations();
			_currentLoopAnimation = CardLoopAnimations.Idle;
		}
	}
	public virtual void setDigestAnimation() {
		if (animationt["digest"] != null) {
			showAnimations();
			_currentLoopAnimation = CardLoopAnimations.Digest;
		}
	}
	public virtual IEnumerator setAttackAnimation() {
		if (animationt["attack"] != null) {
			showAnimations();
			_currentAnimation = CardAnimations.Attack;
			// Clears the state 0.1 s before the clip ends, so a 1.0 s attack clears after 0.9 s; a
			// death recorded during the wait is kept.
			yield return new WaitForSeconds(animationt["attack"].length-0.1f);
			if (_currentAnimation!=CardAnimations.Death) _currentAnimation = CardAnimations.None;
		}
	}
	public virtual IEnumerator setDownAnimation() {
		if (animationt["down"] != null) {
			showAnimations();
			_currentAnimation = CardAnimations.Down;
			yield return new WaitForSeconds(animationt["down"].length-0.1f);
			if (_currentAnimation!=CardAnimations.Death) _currentAnimation = CardAnimations.None;
		}
	}
	public virtual void setDeathAnimation() {
		if (animationt["death"] != null) {
			showAnimations();
			_currentAnimation = CardAnimations.Death;
		}
	}
	public virtual void setStart() {

		// The mesh stays hidden until one of the set methods calls showAnimations.
		hideAnimations();

		animationt = gameObject.transform.Find("mesh").GetComponent(typeof(Animation)) as Animation;
		animationt.Stop();
		if (animationt["attack"] != null) animationt["attack"].wrapMode = WrapMode.Once;
		if (animationt["death"] != null) animationt["death"].wrapMode = WrapMode.ClampForever;
		if (animationt["idle"] != null) animationt["idle"].wrapMode = WrapMode.Loop;
		if (animationt["attack"] != null) animationt["attack"].layer = 1;
		if (animationt["death"] != null) animationt["death"].layer = 1;

		animationt.Stop();

		// A random start point within idle keeps several cards from looping in step.
		if (animationt["idle"] != null) animationt["idle"].time = Random.Range(0,animationt["idle"].length);

		if (animationt["idle"] != null) animationt.Play("idle");

		// Update does nothing until this flag is set, since animationt is only assigned here.
		isAnimationScriptStarted = true;
	}
	public virtual void setActualSpeedForAnimations() {
		foreach (AnimationState state in animationt) {  
			// Dividing by timeScale plays clips at real-time rate, so timeScale 2 gives speed 0.5.
			state.speed = 1.0f/Time.timeScale;
		}
	}

	public virtual bool isBoneAnimationExists(string animname) {
		
		return animationt[animname]!=null ? true : false;
		
	}

	public virtual void hideAnimations() { Global.setGameObjectInvisible(gameObject.transform.Find("mesh").gameObject); }
	public virtual void showAnimations() { Global.setGameObjectVisible(gameObject.transform.Find("mesh").gameObject); }

	public virtual void Update() {
		if (!isAnimationScriptStarted) return;
		
		switch (_currentLoopAnimation) {
			case CardLoopAnimations.Idle: animationt.CrossFade("idle"); break;
			case CardLoopAnimations.Digest: animationt.CrossFade("digest"); break;
		}
		switch (_currentAnimation) {
			case CardAnimations.Down: animationt.CrossFade("down"); break;
			case CardAnimations.Attack: animationt.CrossFade("attack"); break;
			case CardAnimations.Death: animationt.CrossFade("death"); break;
		}

	}
}
