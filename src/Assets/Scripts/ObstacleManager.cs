/*
 * Generates an endless level ahead of the bird. Each frame it adds obstacle pairs until the newest
 * is more than 16 units ahead. It adds a ground segment once the bird passes the last one, and
 * adds ceiling limiters in 8-unit steps. Start needs scene objects named ground and limitter to
 * chain from.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    public GameObject bird;
    public GameObject obstaclePrefab;
    List<GameObject> obstacles = new List<GameObject>();
    int maxObstacleStepX = 8;
    int minObstacleStepX = 4;
    /// <summary>
    /// Not assigned anywhere, so it stays 0 and bottom heights range from -6 to -1.
    /// </summary>
    int maxObstacleStepY;
    int minObstacleStepY = -6;
    public GameObject limitterPrefab;
    GameObject lastLimitter;
    public GameObject groundPrefab;
    GameObject lastGround;
    public GameObject starBronzePrefab;
    public GameObject starSilverPrefab;
    public GameObject starGoldPrefab;

    void Start()
    {
        lastGround = GameObject.Find("ground");
        lastLimitter = GameObject.Find("limitter");
        spawnObstacles();   
    }

    void Update()
    {
        spawnObstacles();
        spawnGround();
        spawnLimitter();
    }

    /// <summary>
    /// Each loop adds a bottom obstacle, possibly a star above it, and a flipped top obstacle.
    /// Pairs are always added bottom then top, which getLastObstaclePosition relies on.
    /// </summary>
    void spawnObstacles()
    {
        Vector2 position = getLastObstaclePosition();
        while (position.x - 16 < bird.transform.position.x) {
            GameObject obstacle = Instantiate(obstaclePrefab);
            // Integer Random.Range excludes the upper bound, so gaps between pairs are 4 to 7
            // units.
            position.x = position.x + Random.Range(minObstacleStepX, maxObstacleStepX);
            position.y = Random.Range(minObstacleStepY, maxObstacleStepY);
            obstacle.transform.position = position;
            obstacles.Add(obstacle);

            GameObject star = null;
            // A roll of 0 to 9 gives 30% bronze, 20% silver, 10% gold and 40% no star. Any star
            // sits 5 units above the bottom obstacle.
            switch (Random.Range(0, 10)) {
                case 0:
                case 1:
                case 2:
                    star = Instantiate(starBronzePrefab);
                    break;
                case 3:
                case 4:
                    star = Instantiate(starSilverPrefab);
                    break;
                case 5:
                    star = Instantiate(starGoldPrefab);
                    break;
            }

            if (star != null) {
                Vector2 starPosition = new Vector2(position.x, position.y + 5);
                star.transform.position = starPosition;
            }
            
            // The top obstacle is shifted -1 to 1 units sideways and 11 to 14 units up, then
            // mirrored vertically by the negative y scale. Its x becomes the base for the next
            // pair's step within this loop.
            obstacle = Instantiate(obstaclePrefab);
            position.x = position.x + Random.Range(-1, 2);
            position.y = position.y + Random.Range(11, 15);
            obstacle.transform.position = position;
            obstacle.transform.localScale = new Vector2(1, -1);
            obstacles.Add(obstacle);
        }
    }

    /// <summary>
    /// The second-to-last entry is the latest bottom obstacle. Before any pair exists, the bird's
    /// position is the starting point.
    /// </summary>
    Vector2 getLastObstaclePosition(){
        if (obstacles.Count > 1) {
            return obstacles[obstacles.Count - 2].transform.position;
        } else {
            return bird.transform.position;
        }
    }

    /// <summary>
    /// Adds at most one segment per frame, 64 units beyond the newest, once the bird is more than
    /// 16 units past it.
    /// </summary>
    void spawnGround(){
        Vector3 pos = lastGround.transform.position;
        if (pos.x + 16 < bird.transform.position.x) {
            Vector2 lastGroundPosition = lastGround.transform.position;
            lastGround = Instantiate(groundPrefab);
            lastGround.transform.position = new Vector2(lastGroundPosition.x + 64, lastGroundPosition.y);
        }
    }

    /// <summary>
    /// Adds one limiter per frame, 8 units further on, while the newest is less than 16 units ahead
    /// of the bird.
    /// </summary>
    void spawnLimitter(){
        Vector3 pos = lastLimitter.transform.position;
        if (pos.x - 16 < bird.transform.position.x) {
            Vector2 lastLimittersPosition = lastLimitter.transform.position;
            lastLimitter = Instantiate(limitterPrefab);
            lastLimitter.transform.position = new Vector2(lastLimittersPosition.x + 8, lastLimittersPosition.y);
        }
    }
}
