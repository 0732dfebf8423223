/*
 * Declares a private shader field and a public flag; mouseDownOnIt and Main are empty.
 */
using System;
using UnityEngine;


[Serializable]
public class s_CreatureHoverToon : MonoBehaviour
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
