/*
 * Fills integer grid cells within borderOutside, but only where both coordinates lie outside the
 * borderInside band, with trench, allay or obstacle prefabs chosen by Perlin noise. This runs on
 * Awake, and afterwards the A* graph is rescanned. Trenches and allays also go into the static
 * TargetList that TargetSelectController searches for the nearest obstacle; plain obstacles do
 * not. A random noise offset per run makes each layout differ.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex
{
    public class ObstaclesController : MonoBehaviour
    {
        /// <summary>
        /// Static and only appended to in this class, so it holds entries from every generation
        /// run; destroyed entries compare equal to null.
        /// </summary>
        static List<GameObject> targetList = new List<GameObject>();
        public static List<GameObject> TargetList
        {
            get
            {
                return targetList;
            }
        }

        public GameObject allayPrefab;
        public GameObject trenchPrefab;
        public GameObject[] obstaclePrefabs;

        public Vector3 borderOutside;
        public Vector3 borderInside;
        /// <summary>
        /// Thresholds are tested trench first, then allay, then obstacle, so a band is reached only
        /// when the noise is below every threshold tested before it.
        /// </summary>
        public float trenchValue;
        public float allayValue;
        public float obstacleValue;
        /// <summary>
        /// Multiplies cell coordinates before sampling noise; smaller values give larger, smoother
        /// patches.
        /// </summary>
        public float scale;

        float randomizer;

        void Awake()
        {
            // A random offset between 0 and scale shifts the noise sample so each run produces a
            // different layout.
            randomizer = Random.Range(0f, scale);
            GenerateObstacles();
        }

        void GenerateObstacles()
        {
            float noiseValue = 0f;
            for (int i = -(int)borderOutside.x; i <= (int)borderOutside.x; i++)
            {
                for (int j = -(int)borderOutside.y; j <= (int)borderOutside.y; j++)
                {
                    // A cell is skipped when either coordinate falls inside the inner band; e.g.
                    // with borderInside (3,3), (2,10) and (10,-1) are skipped but (5,-6) is
                    // filled.
                    if((i >= -borderInside.x && i <= borderInside.x) || (j >= -borderInside.y && j <= borderInside.y))
                    {
                        continue;
                    }

                        noiseValue = Mathf.PerlinNoise((i * scale) + randomizer, (j * scale) + randomizer);

                        // Mathf.PerlinNoise returns roughly 0 to 1; e.g. thresholds 0.8, 0.7 and
                        // 0.6 with noise 0.75 spawn an allay.
                        if (noiseValue >= trenchValue)
                        {
                            SpawnTrench(i, j);
                        }
                        else if (noiseValue >= allayValue)
                        {
                            SpawnAllay(i, j);
                        }
                        else if (noiseValue >= obstacleValue)
                        {
                            SpawnObstacle(i, j);
                        }
                }
            }

            //Rescan AStar grid
            if (AstarPath.active != null)
            {
                // Rescanning after all spawns lets pathfinding account for every spawned object.
                AstarPath.active.Scan();
            }
        }

        void SpawnTrench(int x, int y)
        {
            GameObject clone = Instantiate<GameObject>(trenchPrefab, new Vector3(x, y, 0), transform.rotation);
            clone.transform.SetParent(transform);
            targetList.Add(clone);
        }

        void SpawnAllay(int x, int y)
        {

            GameObject clone = Instantiate<GameObject>(allayPrefab, new Vector3(x, y, 0), transform.rotation);
            clone.transform.SetParent(transform);
            targetList.Add(clone);
        }

        void SpawnObstacle(int x, int y)
        {
            // The int overload of Random.Range excludes its upper bound, so every index in
            // obstaclePrefabs can be picked and none is out of range.
            GameObject clone = Instantiate<GameObject>(obstaclePrefabs[Random.Range(0, obstaclePrefabs.Length)], new Vector3(x, y, 0), transform.rotation);
            clone.transform.SetParent(transform);
        }
    }
}
