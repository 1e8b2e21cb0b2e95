using System;

/// <summary>
/// One level as saved by LevelEditor: ob[i] holds the objects of LevelEngine.mazeObjects[i].
/// </summary>
[Serializable]
public class LevelData
{
    public ObjectType[] ob;
    // Seed, maze width and length in cells, build mode.
    public int S, SX, SZ, BT;
    // Level time in seconds.
    public float MT;
}
