/*
 * Moves level data between the live scene, the allData collection held by a FirebaseDataManager on
 * the same object, and JSON files under the persistent data path. Saving a level reads the scene:
 * each mazeObjects tag on the LevelEngine gives the placed objects to record, and the maze
 * settings come from mazeManager. Loading goes the other way, giving the stored LevelData to
 * levelReference and rebuilding the maze. Clearing deletes the same tagged objects, along with
 * maze elements, checkpoints and the floor.
 */
using UnityEngine;
using System.IO;

public class LevelEditor : MonoBehaviour
{
    [SerializeField] public int editorLevel;
    public int versionNumber;
    string[] objectTags;

    public void LoadLevelsFromJson()
    {
        FirebaseDataManager firebaseDataManager = GetComponent<FirebaseDataManager>();
        firebaseDataManager.SetAllLevelsFromJson(File.ReadAllText(Application.persistentDataPath + "/LevelsRes.json"));
    }

    public void SaveLevelsToJson()
    {
        string json = JsonUtility.ToJson(GetComponent<FirebaseDataManager>().allData);

        SaveForFirebase(json);
        SaveForResources(json);
    }
    void SaveForFirebase(string json)
    {
        // Drops the final closing brace and reopens the object so the data sits under "V1" with a
        // version field inside it. For example, {"a":1} with version 3 becomes
        // {"V1":{"a":1,"version":3}}. This relies on the input ending in '}'.
        json = "{\"V1\":"+ json.Substring(0, json.Length - 1)+",\"version\":"+ versionNumber +"}}";
        File.WriteAllText(Application.persistentDataPath + "/LevelsFirebase"+ versionNumber + ".json", json);
    }
    void SaveForResources(string json)
    {
        File.WriteAllText(Application.persistentDataPath + "/LevelsRes.json", json);
    }

    public void LoadLevelFromAllLevels()
    {
        PlayerPrefs.SetInt("currentLevel", editorLevel);
        // Integer division makes ten levels share one stage, so level 23 gives stage 2.
        PlayerPrefs.SetInt("currentStage", editorLevel/10);
        // editorLevel indexes allLevels directly, so it must lie within its bounds.
        LevelData lvlData = GetComponent<FirebaseDataManager>().allData.allLevels[editorLevel];
        GetComponent<FirebaseDataManager>().levelReference.lvlData = lvlData;
        GetComponent<FirebaseDataManager>().levelReference.SetLoadedValues();
        Debug.Log("Loaded level: " + editorLevel);
        GetComponent<FirebaseDataManager>().levelReference.createMaze(0, true);
        // Runs after createMaze, so the start tiles are switched on the freshly built maze.
        GameObject.Find("LevelEngine").GetComponent<LevelEngine>().SwitchStartTiles();
    }
    public void SaveLevelToAllLevels()
    {
        objectTags = new string[GameObject.Find("LevelEngine").GetComponent<LevelEngine>().mazeObjects.Length];

        for (int i = 0; i < objectTags.Length; i++)
        {
            objectTags[i] = GameObject.Find("LevelEngine").GetComponent<LevelEngine>().mazeObjects[i].tag;
        }

        LevelData lvlData = new LevelData();

        lvlData.ob = new ObjectType[objectTags.Length];
        for (int i = 0; i < objectTags.Length; i++)
        {
            lvlData.ob[i] = new ObjectType();

            // A tag listed on more than one maze object gets its objects recorded once for each
            // entry.
            GameObject[] currentObj = GameObject.FindGameObjectsWithTag(objectTags[i]);
            lvlData.ob[i].pr = new Vector3[currentObj.Length];
            for (int j = 0; j < currentObj.Length; j++)
            {
                // The vector packs the x position, the Y rotation in degrees and the z position,
                // each rounded to the nearest integer. The height is not stored. For example,
                // position (2.4, 0, 5.6) with rotation 90 gives (2, 90, 6).
                lvlData.ob[i].pr[j] = new Vector3(Mathf.RoundToInt(currentObj[j].transform.position.x), Mathf.RoundToInt(currentObj[j].transform.eulerAngles.y), Mathf.RoundToInt(currentObj[j].transform.position.z));
            }
        }

        lvlData.S = GetComponent<mazeManager>().mazeSetup.seed;
        lvlData.SX = GetComponent<mazeManager>().mazeSetup.mazeWidth;
        lvlData.SZ = GetComponent<mazeManager>().mazeSetup.mazeLength;
        lvlData.BT = GetComponent<mazeManager>().mazeSetup.buildMode;
        lvlData.MT = GetComponent<mazeManager>().levelTime;

        GetComponent<FirebaseDataManager>().allData.allLevels[editorLevel] = lvlData;
        // The saved data also becomes mazeManager's current level data.
        GetComponent<mazeManager>().lvlData = lvlData;
        
        Debug.Log("Saved level: " + editorLevel);
    }
    public void ClearScene()
    {
        ClearObjects();

        GameObject[] elements = GameObject.FindGameObjectsWithTag("mazeElement");
        foreach (GameObject element in elements)
        {
            DestroyImmediate(element);
        }
        GameObject[] checkPoints = GameObject.FindGameObjectsWithTag("CheckPoint");
        foreach (GameObject element in checkPoints)
        {
            DestroyImmediate(element);
        }

        GetComponent<mazeManager>().deleteFloor();
    }
    public void ClearObjects()
    {
        // Uses the same tag list as SaveLevelToAllLevels, so it deletes exactly the kinds of
        // objects a save records.
        objectTags = new string[GameObject.Find("LevelEngine").GetComponent<LevelEngine>().mazeObjects.Length];

        for (int i = 0; i < objectTags.Length; i++)
        {
            objectTags[i] = GameObject.Find("LevelEngine").GetComponent<LevelEngine>().mazeObjects[i].tag;
        }

        for (int i = 0; i < objectTags.Length; i++)
        {
            GameObject[] objects = GameObject.FindGameObjectsWithTag(objectTags[i]);
            
            for (int j = 0; j < objects.Length; j++)
            {
                DestroyImmediate(objects[j]);
            }
        }
    }

    public void ResetAllLevels()
    {
        GetComponent<FirebaseDataManager>().allData = new FirebaseDataManager.AllLevels();

        // Also removes the currentLevel and currentStage keys that LoadLevelFromAllLevels sets.
        PlayerPrefs.DeleteAll();
    }
}
