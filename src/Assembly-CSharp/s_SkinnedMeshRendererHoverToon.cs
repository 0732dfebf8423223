using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_SkinnedMeshRendererHoverToon : MonoBehaviour
{
	private Shader someShader;

	public bool isEnteredJustNow;

	public Color selecterColor;

	public s_SkinnedMeshRendererHoverToon()
	{
		selecterColor = Color.white;
	}

	public virtual void mouseDownOnIt()
	{
	}

	public virtual void Main()
	{
	}
}
