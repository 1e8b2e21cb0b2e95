using System;
using UnityEngine;

[Serializable]
public class ObjectType
{
    // Each entry packs x position, y rotation in degrees and z position.
    public Vector3[] pr;
}
