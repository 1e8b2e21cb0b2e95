/*
 * Rates the player after a level from time, restarts, obstacle hits and laser hits, then moves the
 * stored skill level one step toward that rating. Setup must run before SetSkillLevel; Collisions
 * raises the hit counters during play.
 */
using UnityEngine;


public class DifficultyManager : MonoBehaviour
{
    public int skillLevel;
    private float totalTime;
    private int totalRestarts;
    private float totalObstacles;
    private float totalLaserHits;

    public float currentTime;
    public int currentRestarts;
    public float currentObstacles;
    public float currentLaserHits;

    private int pointsTime;
    private int pointsRestarts;
    private int pointsObstacles;
    private int pointsLaserHits;
    
    public void Setup()
    {
        totalTime = FirebaseDataManager.instance.allData.allLevels[FirebaseDataManager.instance.currentLevel].MT;

        totalRestarts = 3;
        totalObstacles = GameObject.FindGameObjectsWithTag("Obstacle").Length;
        // Counts three allowed hits per LaserObject.
        totalLaserHits = GameObject.FindGameObjectsWithTag("LaserObject").Length * 3;
        currentRestarts = PlayerPrefs.GetInt("restarts");
    }

    public void SetSkillLevel()
    {
        if(currentObstacles > totalObstacles)
        {
            currentObstacles = totalObstacles;
        }
        if (currentLaserHits > totalLaserHits)
        {
            currentLaserHits = totalLaserHits;
        }
        // currentTime 30 against totalTime 60 gives RoundToInt(1.5) = 2 points.
        pointsTime = Mathf.RoundToInt((currentTime / totalTime) * 3);
        // Can go below zero; 5 restarts gives -2.
        pointsRestarts = totalRestarts - currentRestarts;

        if (totalObstacles > 0)
        {
            pointsObstacles = Mathf.RoundToInt(((totalObstacles - currentObstacles) / totalObstacles) * 3);
        }
        if (totalLaserHits > 0)
        {
            pointsLaserHits = Mathf.RoundToInt(((totalLaserHits - currentLaserHits) / totalLaserHits) * 3);
        }

        // Time and restarts are always scored; the obstacle and laser parts add 3 each only when
        // the level has them.
        float maxPoints = 6f;
        if (totalObstacles > 0)
            maxPoints += 3f;
        if (totalLaserHits > 0)
            maxPoints += 3f;

        float allpointsObtained = pointsTime + pointsRestarts + pointsObstacles + pointsLaserHits;
        Debug.Log(allpointsObtained + "  "+ maxPoints);
        // Truncated: 8 of 12 points gives 2, and 11 of 12 also gives 2.
        skillLevel = (int)((allpointsObtained / maxPoints) * 3);

        int currentSkill = PlayerPrefs.GetInt("skillLevel");

        // The stored level moves at most one step per level and is kept within 0–2.
        if (skillLevel > currentSkill)
            currentSkill += 1;
        else if (skillLevel < currentSkill)
            currentSkill -= 1;

        if (currentSkill >= 2)

            currentSkill = 2;

        if (currentSkill <= 0)

            currentSkill = 0;

        PlayerPrefs.SetInt("skillLevel", currentSkill);
    }

}
