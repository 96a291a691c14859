/*
 * Spawns a random enemy prefab as a child at this spawner's position on a timer drawn between
 * minTime and maxTime. Each spawned non-Commando object's GetExactObject.exactObject goes into a
 * static list shared by all spawners. ResetTargets makes each recorded object pick its target
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex
{
    public class SpawnerController : MonoBehaviour
    {

        public GameObject[] enemies;

        static List<GameObject> enemyList = new List<GameObject>();

        public static List<GameObject> EnemyList
        {
            get
            {
                return enemyList;
            }
        }

        float currentTime;

        public float minTime = 2f;
        public float maxTime = 5f;

        public bool spawnOnAwake = true;

        void Start()
        {
            RandTime();
            if(spawnOnAwake)
            SpawnEnemy();
        }

        void Update()
        {
            // Counts down each frame; at zero one enemy spawns and a new interval starts, e.g. min
            // 2 and max 5 give one spawn every 2 to 5 seconds.
            currentTime -= Time.deltaTime;
            if (currentTime <= 0)
            {
                SpawnEnemy();
                RandTime();
            }
        }

        void RandTime()
        {
            currentTime = Random.Range(minTime, maxTime);
        }

        void SpawnEnemy()
        {
            GameObject clone = Instantiate<GameObject>(enemies[Random.Range(0,enemies.Length)], transform.position, transform.rotation);
            clone.transform.SetParent(transform);

            // Non-Commando prefabs must carry a GetExactObject component, since its exactObject is
            // read here.
            if(clone.tag != "Commando")
            enemyList.Add(clone.GetComponent<GetExactObject>().exactObject);
        }

        //Reset target for all commandoes on new target spawn
        public static void ResetTargets()
        {
            foreach(GameObject obj in enemyList)
            {
                // Each entry needs a TargetSelectController on itself or on a parent.
                obj.GetComponentInParent<TargetSelectController>().SetTarget();
            }
        }


    }
}
