/*
 * Highlights the object on hover by saving the renderer's shader and swapping in "Toon/Lighted
 * Outline", restoring it on exit; isEnteredJustNow stops a second enter from saving the outline
 * shader.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_EmeraldHoverToon : MonoBehaviour
{
	private Shader someShader;

	public bool isEnteredJustNow;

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
