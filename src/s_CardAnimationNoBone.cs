/*
 * For a given towername, loads one prefab per name in anims from Global.gass and instantiates each
 * one found as a hidden child. setAnimation then shows only the requested child and replays its
 * mesh animation. Names with no resource are skipped, so setAnimation and isNoBoneAnimationExists
 * report them as missing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_CardAnimationNoBone : MonoBehaviour {

    public string towername;

    /// <summary>
    /// Maps an animation name to its instantiated child object.
    /// </summary>
    private Hashtable towerAnimations = new Hashtable();
    private UnityScript.Lang.Array anims = new UnityScript.Lang.Array((IEnumerable)new string[]{
                                        "idle", "attack", "death", "death1", "death2"
                                    });

    public virtual void setStart() {
        loadAnimations();
    }
    private void loadAnimations() {
        
        foreach (string anim_temp in anims) {
            // The resource key is "towers_", then towername, then "_a_", then the animation name.
            if(Global.gass.Load("towers_"+towername+"_a_"+anim_temp)) {
                GameObject go = (Instantiate(Global.gass.Load("towers_"+towername+"_a_"+anim_temp), Vector3.zero, Quaternion.identity) as GameObject);
                go.name = "a_"+anim_temp;
                go.transform.parent = gameObject.transform;
                go.transform.localPosition = Vector3.zero;
                // Hashtable.Add throws on an existing key, so loading must run only once per
                // object.
                towerAnimations.Add(anim_temp, go);

                Global.setGameObjectInvisible(go);
            }
        }
    }

    public virtual void hideAnimations() {
        foreach (string anim_temp in anims) {
            if (towerAnimations.ContainsKey(anim_temp)) {
                Global.setGameObjectInvisible(towerAnimations[anim_temp] as GameObject);
            }
        }
    }

    public virtual float setAnimation(string anim) {

        foreach (string anim_temp in anims) {
            if (towerAnimations.ContainsKey(anim_temp)) {
                Global.setGameObjectInvisible(towerAnimations[anim_temp] as GameObject);
            }
        }
        // Every child is hidden first, so an unknown name leaves nothing visible and returns 0.
        if (towerAnimations.ContainsKey(anim)) {
            GameObject go = (towerAnimations[anim] as GameObject);

            Global.setGameObjectVisible(go);

            GameObject mesh = go.transform.Find("mesh").gameObject;
            mesh.animation.Rewind();
            mesh.animation.Play();

            return mesh.animation["Take 001"].length;
        } else return 0;
    }

    public virtual bool isNoBoneAnimationExists(string animname) {
        
        return towerAnimations.ContainsKey(animname) ? true : false;
        
    }
}
