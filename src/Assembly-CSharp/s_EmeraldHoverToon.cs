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

	public virtual void Main()
	{
	}
}
