/*
 * Cycles the material's main texture through texAnimArray, one step per Update once more than 0.09
 * s have passed, wrapping back to the first; Start caches the material and array length.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_RotateTexture : MonoBehaviour
{
	public UnityEngine.Texture[] texAnimArray;

	private int animIndex;

	private int animArrLength;

	private float lasTime;

	private UnityEngine.Material curMaterial;

	public s_RotateTexture()
	{
	}

	public virtual void Start()
	{
		curMaterial = renderer.material;
		animArrLength = texAnimArray.Length;
	}

	public virtual void Update()
	{
		if (Time.time - lasTime > 0.09f)
		{
			lasTime = Time.time;
			curMaterial.mainTexture = texAnimArray[animIndex];
			if (animIndex < animArrLength - 1)
			{
				animIndex++;
			}
			else
			{
				animIndex = 0;
			}
		}
	}

	public virtual void Main()
	{
	}
}
