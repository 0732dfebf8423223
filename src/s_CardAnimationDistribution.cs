/*
 * Routes a card's animation requests to one of two sibling components. A separately loaded
 * animation object is preferred when one exists for the name, and otherwise the bone animation is
 * used; the other component's visuals are hidden so only one shows.
 */
using UnityEngine;
[System.Serializable]
public class s_CardAnimationDistribution : MonoBehaviour {

	public virtual void setStart() {
		((s_CardAnimationController)GetComponent(typeof(s_CardAnimationController))).setStart();
		((s_CardAnimationNoBone)GetComponent(typeof(s_CardAnimationNoBone))).setStart();
		
		// Both components must be started first, since the name checks read state that their
		// setStart methods fill in.
		setAnimation("idle");
	}

	public virtual float setAnimation(string anim) {
		
		if (((s_CardAnimationNoBone)GetComponent(typeof(s_CardAnimationNoBone))).isNoBoneAnimationExists(anim)) {
			
			((s_CardAnimationController)GetComponent(typeof(s_CardAnimationController))).hideAnimations();
			
			return ((s_CardAnimationNoBone)GetComponent(typeof(s_CardAnimationNoBone))).setAnimation(anim);
		} else if (((s_CardAnimationController)GetComponent(typeof(s_CardAnimationController))).isBoneAnimationExists(anim)) {
			
			((s_CardAnimationNoBone)GetComponent(typeof(s_CardAnimationNoBone))).hideAnimations();
			
			return ((s_CardAnimationController)GetComponent(typeof(s_CardAnimationController))).setAnimation(anim);
		} else return 0;
	}

}
