/*
 * Spawns a level's placed objects from its data, then builds its maze from the set size and seed.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{

    public int currentLevel;
    public int buildType;
    public int seed;
    public int sizeX;
    public int sizeZ;
    public GameObject[] itemTypes;
    public Material[] stage2Materials;
    public LevelData lvlData;
    public int maxTime = 20;

    void Awake()
    {
        mazeManager mazy = GetComponent<mazeManager>();
        for (int i = 0; i < lvlData.ob.Length; i++)
        {
            if (lvlData.ob[i].pr != null)
            {
                for (int j = 0; j < lvlData.ob[i].pr.Length; j++)
                {
                    GameObject ob;
                    // Type i uses prefab itemTypes[i]. Each pr entry gives the x and z position
                    // and a y rotation in degrees.
                    ob = Instantiate(itemTypes[i]);
                    ob.transform.position = new Vector3(lvlData.ob[i].pr[j].x, 0, lvlData.ob[i].pr[j].z);
                    ob.transform.eulerAngles = new Vector3(0, lvlData.ob[i].pr[j].y, 0);
                }
            }
        }

        // Size and seed must be set before createMaze reads them.
        mazy.mazeSetup.mazeWidth = sizeX;
        mazy.mazeSetup.mazeLength = sizeZ;
        mazy.mazeSetup.seed = seed;
        mazy.createMaze(buildType, true);
    }

    public void BuildLevel()
    {
        // Rebuilding calls Awake again.
        Awake();
    }
}
