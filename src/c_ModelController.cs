/*
 * A MonoBehaviour with no fields and an empty virtual Main, so attaching it adds no behaviour.
 */
using System;
using UnityEngine;
using pumpkin.script;
using pumpkin.events;
using pumpkin.tasks;
using pumpkin.text;
using pumpkin.display;
using pumpkin.physics;
using pumpkin.io;

[Serializable]
public class c_ModelController : MonoBehaviour
{
    public virtual void Main()
    {
    }
}
