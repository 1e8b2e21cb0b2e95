using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the maze of the loaded level. Cell (i, j) has its centre at (2i+1, 0, 2j+1); walls are
/// unit pieces on the other points of the grid. Entrance at (1, 0), exit at (2*SX-1, 2*SZ).
/// </summary>
public class mazeManager : MonoBehaviour
{
    public GameObject wallPrefab;
    public GameObject floorPrefab;

    [Serializable]
    public class MazeSetup
    {
        public int mazeWidth, mazeLength, seed, buildMode;
    }

    public MazeSetup mazeSetup = new MazeSetup();
    public float levelTime;
    public LevelData lvlData;

    // The "Maze" holder: walls, floor and the placed level objects.
    GameObject maze;

    public void SetLoadedValues()
    {
        mazeSetup.mazeWidth = lvlData.SX;
        mazeSetup.mazeLength = lvlData.SZ;
        mazeSetup.seed = lvlData.S;
        mazeSetup.buildMode = lvlData.BT;
        levelTime = lvlData.MT;
    }

    /// <summary>
    /// A perfect maze from mazeSetup.seed (same seed, same maze); buildMode 0 is the only layout.
    /// clearOld removes the maze built before.
    /// </summary>
    public void createMaze(int buildMode, bool clearOld)
    {
        if (clearOld)
            deleteFloor();
        Build(true);
    }

    /// <summary>
    /// An open room of the same size: border walls and floor only.
    /// </summary>
    public void CreateBonusLevel()
    {
        deleteFloor();
        Build(false);
    }

    /// <summary>
    /// Destroys the floor with the holder, and so whatever is left under it.
    /// </summary>
    public void deleteFloor()
    {
        if (maze)
            DestroyImmediate(maze);
    }

    void Build(bool innerWalls)
    {
        int w = 2 * mazeSetup.mazeWidth + 1, l = 2 * mazeSetup.mazeLength + 1;
        bool[,] open = new bool[w, l];
        for (int x = 1; x < w - 1 && !innerWalls; x++)
            for (int z = 1; z < l - 1; z++)
                open[x, z] = true;

        // Recursive backtracker over the cells, carving the wall between two cells.
        System.Random rnd = new System.Random(mazeSetup.seed);
        int[] dx = { 2, -2, 0, 0 }, dz = { 0, 0, 2, -2 };
        Stack<int[]> stack = new Stack<int[]>();
        stack.Push(new[] { 1, 1 });
        open[1, 1] = true;
        while (stack.Count > 0)
        {
            int[] c = stack.Peek();
            List<int> next = new List<int>();
            for (int d = 0; d < 4; d++)
            {
                int x = c[0] + dx[d], z = c[1] + dz[d];
                if (x > 0 && x < w && z > 0 && z < l && !open[x, z])
                    next.Add(d);
            }
            if (next.Count == 0)
            {
                stack.Pop();
                continue;
            }
            int k = next[rnd.Next(next.Count)];
            open[c[0] + dx[k] / 2, c[1] + dz[k] / 2] = open[c[0] + dx[k], c[1] + dz[k]] = true;
            stack.Push(new[] { c[0] + dx[k], c[1] + dz[k] });
        }
        open[1, 0] = open[w - 2, l - 1] = true;

        maze = new GameObject("Maze");
        GameObject floor = Instantiate(floorPrefab, maze.transform);
        floor.transform.position = new Vector3(w / 2, -1, l / 2);
        floor.transform.localScale = new Vector3(w, 1, l);
        for (int x = 0; x < w; x++)
            for (int z = 0; z < l; z++)
                if (!open[x, z])
                {
                    GameObject g = Instantiate(wallPrefab, maze.transform);
                    g.transform.position = new Vector3(x, 0, z);
                    g.tag = "mazeElement";
                }

        GameObject engine = GameObject.Find("LevelEngine");
        if (lvlData != null && lvlData.ob != null && engine != null)
        {
            GameObject[] prefabs = engine.GetComponent<LevelEngine>().mazeObjects;
            for (int i = 0; i < lvlData.ob.Length; i++)
                for (int j = 0; lvlData.ob[i].pr != null && j < lvlData.ob[i].pr.Length; j++)
                {
                    Vector3 p = lvlData.ob[i].pr[j];
                    GameObject o = Instantiate(prefabs[i], maze.transform);
                    o.transform.position = new Vector3(p.x, 0, p.z);
                    o.transform.eulerAngles = new Vector3(0, p.y, 0);
                    o.name = j.ToString();
                }
        }

        GameObject end = GameObject.Find("End");
        if (end != null)
            end.transform.position = new Vector3(w - 2, 0, l + 1);
    }
}
