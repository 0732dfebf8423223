/*
 * Drives a creature's bone animations on the Animation component of its child "mesh". It keeps one
 * loop state and one one-shot state, and Update cross-fades to both every frame once setStart has
 * run. Each one-shot setter runs as a coroutine that records its state, waits about the clip's
 * length, then clears the state unless another one-shot has replaced it. These coroutines never
 * clear death, and most one-shots are on layer 1, so they play over the walk, run or idle loop. A
 * destroy sequence also removes a hand object and switches walking to a separate clip.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class s_CreatureAnimationController : MonoBehaviour {

	public Animation animationt;
	
	private bool isAnimationScriptStarted = false;
	/// <summary>
	/// setDestroyAnimation changes this to "walkafterdestroy". Update's walk case reads this field,
	/// so the change persists.
	/// </summary>
	private string walkanimname="walk";
    private string runanimname = "run";
	private CreatureLoopAnimations _currentLoopAnimation=CreatureLoopAnimations.None;
	private CreatureAnimations _currentAnimation=CreatureAnimations.None;

	public virtual void setIdleAnimation() {
		if (animationt["idle"] != null) _currentLoopAnimation = CreatureLoopAnimations.Idle;
	}
	public virtual void setIdleAttackAnimation() {
		if (animationt["idleattack"] != null) _currentLoopAnimation = CreatureLoopAnimations.IdleAttack;
	}
	public virtual void setWalkAnimation() {
		if (animationt[walkanimname] != null) _currentLoopAnimation = CreatureLoopAnimations.Walk;
	}

    public virtual void setRunAnimation() {
        if (animationt[runanimname] != null) _currentLoopAnimation = CreatureLoopAnimations.Run;
    }

	public virtual IEnumerator setJumpAnimation() {
		if (animationt["jump"] != null) {
			// Rewinding restarts the clip from its first frame, even if it has run before.
			animationt.Rewind("jump");
			_currentAnimation = CreatureAnimations.Jump;
			yield return new WaitForSeconds(animationt["jump"].length-0.1f);
			if (_currentAnimation!=CreatureAnimations.Death) _currentAnimation = CreatureAnimations.None;
		}
	}
	public virtual IEnumerator setAttackAnimation() {
		// For the label "ozmonkey", an attack starts even while another one-shot is recorded. For
		// any other label, it starts only when no one-shot is active.
		if (animationt["attack"] != null) if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).label=="ozmonkey" || (((s_NpcParams)GetComponent(typeof(s_NpcParams))).label!="ozmonkey" && _currentAnimation == CreatureAnimations.None)) {
			animationt.Rewind("attack");
			_currentAnimation = CreatureAnimations.Attack;
			yield return new WaitForSeconds(animationt["attack"].length-0.1f);
			// Clears the state only if no other one-shot took over during the wait.
			if (_currentAnimation!=CreatureAnimations.Death && _currentAnimation!=CreatureAnimations.Destroy && _currentAnimation!=CreatureAnimations.Hit && _currentAnimation!=CreatureAnimations.Jump) _currentAnimation = CreatureAnimations.None;
		}
	}
	public virtual IEnumerator setHitAnimation() {
		// Hits start only when no one-shot is active, so they never interrupt attack, destroy or
		// death.
		if (animationt["hit"] != null && _currentAnimation == CreatureAnimations.None) {
			animationt.Rewind("hit");
			_currentAnimation = CreatureAnimations.Hit;
			yield return new WaitForSeconds(animationt["hit"].length-0.1f);
			if (_currentAnimation!=CreatureAnimations.Death && _currentAnimation!=CreatureAnimations.Destroy && _currentAnimation!=CreatureAnimations.Attack && _currentAnimation!=CreatureAnimations.Jump) _currentAnimation = CreatureAnimations.None;
		}
	}
	
	public virtual IEnumerator setHitShortAnimation() {
		if (animationt["hitshort"] != null && _currentAnimation == CreatureAnimations.None) {
			animationt.Rewind("hitshort");
			_currentAnimation = CreatureAnimations.HitShort;
			// Waits 0.07 s short of the clip's end rather than 0.1 s.
			yield return new WaitForSeconds(animationt["hitshort"].length-0.07f);
			if (_currentAnimation!=CreatureAnimations.Death && _currentAnimation!=CreatureAnimations.Destroy && _currentAnimation!=CreatureAnimations.Attack && _currentAnimation!=CreatureAnimations.Jump) _currentAnimation = CreatureAnimations.None;
		}
	}

	public virtual void setNoneAnimation() {
		_currentAnimation = CreatureAnimations.None;
	}

	public virtual IEnumerator setDestroyAnimation(int isSomeFrezzy) {
		if (animationt["destroy"] != null) {
			animationt.Rewind("destroy");
			_currentAnimation = CreatureAnimations.Destroy;

			float realanimlength = animationt["destroy"].length-0.1f;
			// When isSomeFrezzy is above 0, the clip time is stretched by
			// Global._icetower_percentslowage through Global.addPercentOfNumber.
			if (isSomeFrezzy>0) realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);

			// The wait is split around the hand removal. Unfrozen, a 1.5 s clip waits 1.1 s,
			// removes the hand, then waits 0.3 s, 1.4 s in all; when frozen, both parts use the
			// stretched values.
			yield return new WaitForSeconds(realanimlength-(isSomeFrezzy>0 ? Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage) : 0.3f));

			// Removes the child "mesh/lefthand" if present, before the walk clip switches.
			if (gameObject.transform.Find("mesh/lefthand")) GameObject.Destroy(gameObject.transform.Find("mesh/lefthand").gameObject);
			
			walkanimname = "walkafterdestroy";
			
			if (isSomeFrezzy>0) yield return new WaitForSeconds(Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage));
			else {
				yield return new WaitForSeconds(0.3f);
			}

			if (_currentAnimation!=CreatureAnimations.Death) _currentAnimation = CreatureAnimations.None;
		}
	}
	public virtual void setDeathAnimation() {
			// Set without checking that the clip exists, and the other coroutines leave it in
			// place when they finish.
			_currentAnimation = CreatureAnimations.Death;
	}
	public virtual void setStart() {
		
		animationt = gameObject.transform.Find("mesh").GetComponent(typeof(Animation)) as Animation;
		animationt.Stop();
		if (animationt["attack"] != null) animationt["attack"].wrapMode = WrapMode.Once;
		if (animationt["destroy"] != null) animationt["destroy"].wrapMode = WrapMode.Once;
		if (animationt["hit"] != null) animationt["hit"].wrapMode = WrapMode.Once;
		if (animationt["hitshort"] != null) animationt["hitshort"].wrapMode = WrapMode.Once;
		if (animationt["jump"] != null) animationt["jump"].wrapMode = WrapMode.Once;
		// ClampForever holds the last death frame instead of ending the clip.
		if (animationt["death"] != null) animationt["death"].wrapMode = WrapMode.ClampForever;
		if (animationt["run"] != null) animationt["run"].wrapMode = WrapMode.Loop;
		// Walk-type loops take their playback speed from s_NpcParams.walkAnimationSpeed.
		if (animationt["run"] != null) animationt["run"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		if (animationt["walk"] != null) animationt["walk"].wrapMode = WrapMode.Loop;
		if (animationt["walk"] != null) animationt["walk"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		if (animationt["walkafterdestroy"] != null) animationt["walkafterdestroy"].wrapMode = WrapMode.Loop;
		if (animationt["walkafterdestroy"] != null) animationt["walkafterdestroy"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		if (animationt["idle"] != null) animationt["idle"].wrapMode = WrapMode.Loop;
		if (animationt["idleattack"] != null) animationt["idleattack"].wrapMode = WrapMode.Loop;
        // Layer 1 clips override the layer 0 loops while they play; jump stays on the default
        // layer.
        if (animationt["attack"] != null) animationt["attack"].layer = 1;
		if (animationt["death"] != null) animationt["death"].layer = 1;
		if (animationt["hit"] != null) animationt["hit"].layer = 1;
		if (animationt["hitshort"] != null) animationt["hitshort"].layer = 1;
		if (animationt["destroy"] != null) animationt["destroy"].layer = 1;

		animationt.Stop();

		if (animationt["idle"] != null) animationt["idle"].time = Random.Range(0,animationt["idle"].length);

		if (animationt["idle"] != null) animationt.Play("idle");
		
		// Records idle as the loop state so Update keeps cross-fading to it.
		setIdleAnimation();

		isAnimationScriptStarted = true;
	}
	public virtual void setActualSpeedForAnimations() {
		foreach (AnimationState state in animationt) {  
			// Dividing by timeScale gives real-time playback and replaces the walk speeds set in
			// setStart, so timeScale 0.5 gives speed 2.
			state.speed = 1.0f/Time.timeScale;
		}
	}
	
	public virtual void setSpeedForAnimations(float animspeed) {
		foreach (AnimationState state in animationt) {  
			state.speed = animspeed;
		}
	}

	public virtual void Update() {
		if (!isAnimationScriptStarted) return;
        switch (_currentLoopAnimation) {
            case CreatureLoopAnimations.Walk: animationt.CrossFade(walkanimname); break;
            case CreatureLoopAnimations.Run: animationt.CrossFade(runanimname); break;
            case CreatureLoopAnimations.Idle: animationt.CrossFade("idle"); break;
            case CreatureLoopAnimations.IdleAttack: animationt.CrossFade("idleattack"); break;
        }
        switch (_currentAnimation) {
			// Jump uses Play instead of a cross-fade, which by default stops other clips on its
			// layer, so it replaces the loop rather than blending with it.
			case CreatureAnimations.Jump: animationt.Play("jump"); break;
			case CreatureAnimations.Attack: animationt.CrossFade("attack"); break;
			case CreatureAnimations.Destroy: animationt.CrossFade("destroy"); break;
			case CreatureAnimations.Hit: animationt.CrossFade("hit"); break;
			// The short hit fades in over 0.09 s.
			case CreatureAnimations.HitShort: animationt.CrossFade("hitshort",0.09f); break;
			case CreatureAnimations.Death: animationt.CrossFade("death"); break;
		}

	}
}
