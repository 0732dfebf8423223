/*
 * On pointer enter, saves the renderer's shader, swaps in "Toon/Lighted Outline" and sets its
 * _OutlineColor to selecterColor (white by default); on exit restores the saved shader.
 * isEnteredJustNow keeps a repeat enter from overwriting the saved shader.
 */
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

	public virtual void mouseEnterOnIt()
	{
		if (!isEnteredJustNow && renderer != null)
		{
			isEnteredJustNow = true;
			someShader = renderer.material.shader;
			renderer.material.shader = Shader.Find("Toon/Lighted Outline");
			renderer.material.SetColor("_OutlineColor", selecterColor);
		}
	}

	public virtual void mouseExitOnIt()
	{
		if (isEnteredJustNow && renderer != null)
		{
			isEnteredJustNow = false;
			renderer.material.shader = someShader;
		}
	}

	public virtual void Main()
	{
	}
}
