/*
 * Holds a card's settings and state as public fields with defaults the inspector can override:
 * kind and labels, current and maximum life, a damage range, attack speed, cell and row indices
 * defaulting to -1, and flags.
 */
using UnityEngine;

[System.Serializable]
public class s_CardParams : MonoBehaviour {
    public string type = "tower";
    public string label = "managenerator";
	public string name = "build name";

    public int life_CUR = 100;
    public int life_MAX = 100;
    public int damage_MIN = 1;
    public int damage_MAX = 10;
    public float speedAttack = 10;

    public int cell = -1;
    public int row = -1;
    public int damagerow = -1;
    public int damagecell = -1;
	public bool isDead = false;
	public bool isBoneAnimation = false;
	
	public bool isPaling = false;
	public GameObject palingGO;
	
	public float _chanceForCritToHealthNpc=15f;
	public float _chanceForCritToIllNpc=30f;
}
