using System;
using UnityEngine;

[Serializable]
public class StageRefsHolder
{
    // Tile prefabs the start and end areas of a stage are built from.
    public GameObject[] walls;
}
