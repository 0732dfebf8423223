/*
 * Drives a creature's legacy Animation component from two state fields: a looping base state and a
 * one-shot overlay state. The public set methods only change those fields. Some of them are
 * coroutines that wait out a clip's length and then clear the overlay state. Once setStart has
 * run, Update cross-fades to the clip matching each field on every frame. setStart must be called
 * first, because it finds the Animation on the "mesh" child and configures wrap modes, speeds and
 * layers. Several methods choose between a plain clip and a "frog" clip by the hasHand flag on a
 * sibling s_AI_npc_FrogGnome component.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class s_CreatureFrogAnimationController : MonoBehaviour
{
    /// <summary>
    /// Assigned by setStart from the "mesh" child, and read by every other method, so they need
    /// setStart to have run first.
    /// </summary>
    public Animation animationt;

    /// <summary>
    /// Gates Update so that no cross-fade is issued before setStart has configured the clips;
    /// setStart sets it as its last step.
    /// </summary>
    private bool isAnimationScriptStarted;
    private string walkanimname = "walkfrog";
    private string runanimname = "runfrog";
    /// <summary>
    /// Looping base state; Update cross-fades to its clip every frame, and None leaves whatever
    /// loop is playing untouched.
    /// </summary>
    private CreatureFrogLoopAnimations _currentLoopAnimation = CreatureFrogLoopAnimations.None;
    /// <summary>
    /// One-shot overlay state; the coroutines set it, then reset it to None after the clip unless
    /// another state has replaced it during the wait.
    /// </summary>
    private CreatureFrogAnimations _currentAnimation = CreatureFrogAnimations.None;

    public virtual void setIdleAnimation()
    {
        if (animationt["idlefrog"] != null)
            _currentLoopAnimation = CreatureFrogLoopAnimations.IdleFrog;
    }

    /// <summary>
    /// Both clips must exist even though only one is used; hasHand picks the frog variant.
    /// </summary>
    public virtual void setIdleAttackAnimation()
    {
        if (animationt["idleattack"] != null && animationt["idleattackfrog"] != null)
        {
            if (((s_AI_npc_FrogGnome)GetComponent(typeof(s_AI_npc_FrogGnome))).hasHand)
                _currentLoopAnimation = CreatureFrogLoopAnimations.IdleAttackFrog;
            else
                _currentLoopAnimation = CreatureFrogLoopAnimations.IdleAttack;
        }
    }

    /// <summary>
    /// Coroutine, so it only runs when started with StartCoroutine. It plays runfrog for one clip
    /// length, then falls back to the walk loop through setWalkAnimation.
    /// </summary>
    public virtual IEnumerator setJumpAnimation()
    {
        if (animationt["runfrog"] != null)
        {
            // Rewind restarts runfrog from its first frame even if it was already the playing
            // loop.
            animationt.Rewind("runfrog");
            _currentLoopAnimation = CreatureFrogLoopAnimations.RunFrog;
            yield return new WaitForSeconds(animationt["runfrog"].length);
            setWalkAnimation();
        }
    }

    public virtual void setWalkAnimation()
    {
        if (animationt["walk"] != null && animationt["walkfrog"] != null)
        {
            if (((s_AI_npc_FrogGnome)GetComponent(typeof(s_AI_npc_FrogGnome))).hasHand)
                _currentLoopAnimation = CreatureFrogLoopAnimations.WalkFrog;
            else
                _currentLoopAnimation = CreatureFrogLoopAnimations.Walk;
        }
    }

    public virtual void setRunAnimation()
    {
        if (animationt["runfrog"] != null)
            _currentLoopAnimation = CreatureFrogLoopAnimations.RunFrog;
    }

    /// <summary>
    /// Coroutine that sets JumpFailFrog without checking the current state, so it can replace any
    /// overlay, including Death.
    /// </summary>
    public virtual IEnumerator setJumpFailAnimation()
    {
        if (animationt["jumpfailfrog"] != null)
        {
            animationt.Rewind("jumpfailfrog");
            _currentAnimation = CreatureFrogAnimations.JumpFailFrog;
            // Ends 0.1 s before the clip does, so a 1.0 s clip clears the state after 0.9 s,
            // unless Death was set in the meantime.
            yield return new WaitForSeconds(animationt["jumpfailfrog"].length - 0.1f);
            if (_currentAnimation != CreatureFrogAnimations.Death)
                _currentAnimation = CreatureFrogAnimations.None;
        }
    }

    public virtual IEnumerator setAttackAnimation()
    {
        // Requiring None means an attack never interrupts another one-shot. Both clip variants
        // must exist for either to play.
        if (animationt["attack"] != null && animationt["attackfrog"] != null && _currentAnimation == CreatureFrogAnimations.None)
        {
            if (((s_AI_npc_FrogGnome)GetComponent(typeof(s_AI_npc_FrogGnome))).hasHand)
            {
                animationt.Rewind("attackfrog");
                _currentAnimation = CreatureFrogAnimations.AttackFrog;
                yield return new WaitForSeconds(animationt["attackfrog"].length - 0.1f);
                // After the wait, the state is reset only if none of the listed states has taken
                // over, so a hit, death or jump-fail that started mid-attack keeps playing.
                if (_currentAnimation != CreatureFrogAnimations.Death && _currentAnimation != CreatureFrogAnimations.DeathFrog && _currentAnimation != CreatureFrogAnimations.Attack && _currentAnimation != CreatureFrogAnimations.Hit && _currentAnimation != CreatureFrogAnimations.HitFrog && _currentAnimation != CreatureFrogAnimations.JumpFailFrog)
                    _currentAnimation = CreatureFrogAnimations.None;
            }
            else
            {
                animationt.Rewind("attack");
                _currentAnimation = CreatureFrogAnimations.Attack;
                yield return new WaitForSeconds(animationt["attack"].length - 0.1f);
                if (_currentAnimation != CreatureFrogAnimations.Death && _currentAnimation != CreatureFrogAnimations.DeathFrog && _currentAnimation != CreatureFrogAnimations.AttackFrog && _currentAnimation != CreatureFrogAnimations.Hit && _currentAnimation != CreatureFrogAnimations.HitFrog && _currentAnimation != CreatureFrogAnimations.JumpFailFrog)
                    _currentAnimation = CreatureFrogAnimations.None;
            }
        }
    }

    /// <summary>
    /// Same pattern as setAttackAnimation. It starts only from None, rewinds the chosen clip, and
    /// waits its length minus 0.1 s before conditionally clearing.
    /// </summary>
    public virtual IEnumerator setHitAnimation()
    {
        if (animationt["hit"] != null && animationt["hitfrog"] != null && _currentAnimation == CreatureFrogAnimations.None)
        {
            if (((s_AI_npc_FrogGnome)GetComponent(typeof(s_AI_npc_FrogGnome))).hasHand)
            {
                animationt.Rewind("hitfrog");
                _currentAnimation = CreatureFrogAnimations.HitFrog;
                yield return new WaitForSeconds(animationt["hitfrog"].length - 0.1f);
                if (_currentAnimation != CreatureFrogAnimations.Death && _currentAnimation != CreatureFrogAnimations.DeathFrog && _currentAnimation != CreatureFrogAnimations.Attack && _currentAnimation != CreatureFrogAnimations.AttackFrog && _currentAnimation != CreatureFrogAnimations.Hit && _currentAnimation != CreatureFrogAnimations.JumpFailFrog)
                    _currentAnimation = CreatureFrogAnimations.None;
            }
            else
            {
                animationt.Rewind("hit");
                _currentAnimation = CreatureFrogAnimations.Hit;
                yield return new WaitForSeconds(animationt["hit"].length - 0.1f);
                if (_currentAnimation != CreatureFrogAnimations.Death && _currentAnimation != CreatureFrogAnimations.DeathFrog && _currentAnimation != CreatureFrogAnimations.Attack && _currentAnimation != CreatureFrogAnimations.AttackFrog && _currentAnimation != CreatureFrogAnimations.HitFrog && _currentAnimation != CreatureFrogAnimations.JumpFailFrog)
                    _currentAnimation = CreatureFrogAnimations.None;
            }
        }
    }

    /// <summary>
    /// Same pattern with the short hit clips, but it ends 0.07 s early: a 0.5 s clip clears after
    /// 0.43 s.
    /// </summary>
    public virtual IEnumerator setHitShortAnimation()
    {
        if (animationt["hitshort"] != null && animationt["hitshortfrog"] != null && _currentAnimation == CreatureFrogAnimations.None)
        {
            if (((s_AI_npc_FrogGnome)GetComponent(typeof(s_AI_npc_FrogGnome))).hasHand)
            {
                animationt.Rewind("hitshortfrog");
                _currentAnimation = CreatureFrogAnimations.HitShortFrog;
                yield return new WaitForSeconds(animationt["hitshortfrog"].length - 0.07f);
                if (_currentAnimation != CreatureFrogAnimations.Death && _currentAnimation != CreatureFrogAnimations.DeathFrog && _currentAnimation != CreatureFrogAnimations.Attack && _currentAnimation != CreatureFrogAnimations.AttackFrog && _currentAnimation != CreatureFrogAnimations.Hit && _currentAnimation != CreatureFrogAnimations.HitShort && _currentAnimation != CreatureFrogAnimations.JumpFailFrog)
                    _currentAnimation = CreatureFrogAnimations.None;
            }
            else
            {
                animationt.Rewind("hitshort");
                _currentAnimation = CreatureFrogAnimations.HitShort;
                yield return new WaitForSeconds(animationt["hitshort"].length - 0.07f);
                if (_currentAnimation != CreatureFrogAnimations.Death && _currentAnimation != CreatureFrogAnimations.DeathFrog && _currentAnimation != CreatureFrogAnimations.Attack && _currentAnimation != CreatureFrogAnimations.AttackFrog && _currentAnimation != CreatureFrogAnimations.HitFrog && _currentAnimation != CreatureFrogAnimations.HitShortFrog && _currentAnimation != CreatureFrogAnimations.JumpFailFrog)
                    _currentAnimation = CreatureFrogAnimations.None;
            }
        }
    }

    /// <summary>
    /// Clears the overlay at once. Coroutines that are still waiting are not stopped; they later
    /// find the state changed and apply their own reset check.
    /// </summary>
    public virtual void setNoneAnimation()
    {
        _currentAnimation = CreatureFrogAnimations.None;
    }

    /// <summary>
    /// Coroutine for the frog death. When isSomeFrezzy is above zero, both the wait and the 0.3 s
    /// tail are passed through Global.addPercentOfNumber with Global._icetower_percentslowage.
    /// Unfrozen, a 1.1 s clip gives realanimlength 1.0: it waits 0.7 s, removes "mesh/frog", then
    /// waits the last 0.3 s.
    /// </summary>
    public virtual IEnumerator setDestroyAnimation(int isSomeFrezzy)
    {
        if (animationt["deathfrog"] != null)
        {
            animationt.Rewind("deathfrog");
            _currentAnimation = CreatureFrogAnimations.DeathFrog;
            float realanimlength = animationt["deathfrog"].length - 0.1f;
            if (isSomeFrezzy > 0) realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
            yield return new WaitForSeconds(realanimlength - ((isSomeFrezzy <= 0) ? 0.3f : Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage)));
            // The null check skips destruction when the "mesh/frog" child is already gone,
            // avoiding a NullReferenceException on .gameObject.
            if (gameObject.transform.Find("mesh/frog") != null)
                Destroy(gameObject.transform.Find("mesh/frog").gameObject);
            if (isSomeFrezzy > 0)
            {
                yield return new WaitForSeconds(Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage));
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
            }

            // Death set during the waits is kept; otherwise the overlay returns to None.
            if (_currentAnimation != CreatureFrogAnimations.Death)
                _currentAnimation = CreatureFrogAnimations.None;
        }
    }

    /// <summary>
    /// Death persists: every coroutine reset skips it, and the attack and hit starters require
    /// None. Only setJumpFailAnimation, setDestroyAnimation and setNoneAnimation assign over it.
    /// </summary>
    public virtual void setDeathAnimation()
    {
        _currentAnimation = CreatureFrogAnimations.Death;
    }

    public virtual void setStart()
    {
        // Throws if there is no "mesh" child, because Find returns null and GetComponent is called
        // on it.
        animationt = (Animation) gameObject.transform.Find("mesh").GetComponent(typeof(Animation));
        animationt.Stop();
        // The one-shot clips use Once so they stop at their end; death below uses ClampForever to
        // hold its last frame.
        if (animationt["attack"] != null) animationt["attack"].wrapMode = WrapMode.Once;
        if (animationt["attackfrog"] != null) animationt["attackfrog"].wrapMode = WrapMode.Once;
        if (animationt["deathfrog"] != null) animationt["deathfrog"].wrapMode = WrapMode.Once;
        if (animationt["hit"] != null) animationt["hit"].wrapMode = WrapMode.Once;
        if (animationt["hitfrog"] != null) animationt["hitfrog"].wrapMode = WrapMode.Once;
        if (animationt["jumpfailfrog"] != null) animationt["jumpfailfrog"].wrapMode = WrapMode.Once;
        
        if (animationt["death"] != null) animationt["death"].wrapMode = WrapMode.ClampForever;
        if (animationt["runfrog"] != null) animationt["runfrog"].wrapMode = WrapMode.Loop;
        // Run and walk clips all take their playback speed from s_NpcParams.walkAnimationSpeed on
        // the same object.
        if (animationt["runfrog"] != null) animationt["runfrog"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
        if (animationt["walkfrog"] != null) animationt["walkfrog"].wrapMode = WrapMode.Loop;
        if (animationt["walkfrog"] != null) animationt["walkfrog"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
        if (animationt["walk"] != null) animationt["walk"].wrapMode = WrapMode.Loop;
        if (animationt["walk"] != null) animationt["walk"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
        if (animationt["idlefrog"] != null) animationt["idlefrog"].wrapMode = WrapMode.Loop;
        if (animationt["idleattack"] != null) animationt["idleattack"].wrapMode = WrapMode.Loop;
        if (animationt["idleattackfrog"] != null) animationt["idleattackfrog"].wrapMode = WrapMode.Loop;

        // Layer 1 puts these overlays above the layer-0 loops. A cross-fade to one of them fades
        // in over the loop without stopping it, because CrossFade's default mode stops only clips
        // on the same layer.
        if (animationt["attack"] != null) animationt["attack"].layer = 1;
        if (animationt["attackfrog"] != null) animationt["attackfrog"].layer = 1;
        if (animationt["deathfrog"] != null) animationt["deathfrog"].layer = 1;
        if (animationt["death"] != null) animationt["death"].layer = 1;
        if (animationt["hit"] != null) animationt["hit"].layer = 1;
        if (animationt["hitfrog"] != null) animationt["hitfrog"].layer = 1;
        if (animationt["jumpfailfrog"] != null) animationt["jumpfailfrog"].layer = 1;
        
        animationt.Stop();
        // A random start time between 0 and the clip length keeps idle cycles of several creatures
        // out of step.
        if (animationt["idlefrog"] != null) animationt["idlefrog"].time = UnityEngine.Random.Range(0f, animationt["idlefrog"].length);
        if (animationt["idlefrog"] != null) animationt.Play("idlefrog");

        // Sets the loop state so that Update keeps cross-fading to idlefrog from the first frame.
        setIdleAnimation();

        isAnimationScriptStarted = true;
    }
    
    /// <summary>
    /// Makes every clip play at real-time rate regardless of Time.timeScale: at timeScale 0.5,
    /// speed becomes 2.
    /// </summary>
    public virtual void setActualSpeedForAnimations()
    {
        // Walks every AnimationState through the UnityScript runtime helpers; Update writes the
        // modified state back into the enumerator.
        var c = UnityRuntimeServices.GetEnumerator((object)this.animationt);
        while (c.MoveNext())
        {
            AnimationState a = (c.Current as AnimationState) ?? (AnimationState) RuntimeServices.Coerce(c.Current, typeof(AnimationState));
            a.speed = 1f / Time.timeScale;
            UnityRuntimeServices.Update(c, (object) a);
        }
    }
    
    /// <summary>
    /// Overrides every clip's speed, including the walkAnimationSpeed values that setStart
    /// assigned.
    /// </summary>
    public virtual void setSpeedForAnimations(float animspeed)
    {
        var c = UnityRuntimeServices.GetEnumerator((object)this.animationt);
        while (c.MoveNext())
        {
            AnimationState a = (c.Current as AnimationState) ?? (AnimationState) RuntimeServices.Coerce(c.Current, typeof(AnimationState));
            a.speed = animspeed;
            UnityRuntimeServices.Update(c, (object) a);
        }
    }

    public virtual void Update()
    {
        if (!isAnimationScriptStarted) return;
        // Loop and overlay are applied in this order on every frame. Repeated CrossFade calls to
        // the clip already playing continue it instead of restarting it, which is why the set
        // methods call Rewind.
        switch (_currentLoopAnimation)
        {
            case CreatureFrogLoopAnimations.Walk:
                animationt.CrossFade("walk");
                break;
            case CreatureFrogLoopAnimations.WalkFrog:
                animationt.CrossFade("walkfrog");
                break;
            case CreatureFrogLoopAnimations.RunFrog:
                animationt.CrossFade("runfrog");
                break;
            case CreatureFrogLoopAnimations.IdleFrog:
                animationt.CrossFade("idlefrog");
                break;
            case CreatureFrogLoopAnimations.IdleAttackFrog:
                animationt.CrossFade("idleattackfrog");
                break;
            case CreatureFrogLoopAnimations.IdleAttack:
                animationt.CrossFade("idleattack");
                break;
            case CreatureFrogLoopAnimations.None:
                break;
        }
        switch (_currentAnimation)
        {
            case CreatureFrogAnimations.JumpFailFrog:
                // Play switches to jumpfailfrog instantly, with no blend, unlike the other
                // overlays, which cross-fade.
                animationt.Play("jumpfailfrog");
                break;
            case CreatureFrogAnimations.Attack:
                animationt.CrossFade("attack");
                break;
            case CreatureFrogAnimations.AttackFrog:
                animationt.CrossFade("attackfrog");
                break;
            case CreatureFrogAnimations.DeathFrog:
                animationt.CrossFade("deathfrog");
                break;
            case CreatureFrogAnimations.Hit:
                animationt.CrossFade("hit");
                break;
            case CreatureFrogAnimations.HitShort:
                animationt.CrossFade("hitshort");
                break;
            case CreatureFrogAnimations.HitFrog:
                animationt.CrossFade("hitfrog");
                break;
            case CreatureFrogAnimations.HitShortFrog:
                animationt.CrossFade("hitshortfrog");
                break;
            case CreatureFrogAnimations.Death:
                animationt.CrossFade("death");
                break;
            case CreatureFrogAnimations.None:
                break;
        }
    }

    public virtual void Main()
    {
    }
}
