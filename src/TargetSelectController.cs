/*
 * Chooses a destination for a pathfinding agent according to targetType. The target is the player
 * registered in MissionController, the nearest entry of ObstaclesController.TargetList, or the
 * nearest entry of SpawnerController.EnemyList. SetTarget writes the choice to the parent
 * AIDestinationSetter and, when a child RangeController exists and a target was found, passes it
 * on. It runs on Awake and again whenever SpawnerController.ResetTargets is called.
 */
using UnityEngine;
using Pathfinding;

namespace Dalvavex {
    public class TargetSelectController : MonoBehaviour
    {
        AIDestinationSetter destinationSetter;

        public TargetType targetType;
        RangeController rangeController;

        void Awake()
        {
            destinationSetter = GetComponentInParent<AIDestinationSetter>();
            rangeController = GetComponentInChildren<RangeController>();


            // Runs at Awake, so the player and the lists must already be filled; an empty list
            // leaves the destination null.
            SetTarget();
        }

        public void SetTarget()
        {
            // The separate ifs all test the same value, so at most one assigns; any other
            // targetType leaves the destination unchanged.
            if (targetType == TargetType.Player)
            {
                destinationSetter.target = MissionController.PlayerController.transform;
            }
            if (targetType == TargetType.Obstacle)
            {
                destinationSetter.target = GiveNearestObstacle();
            }
            //Set destination nearest enemy(character)
            if (targetType == TargetType.Enemy)
            {
                destinationSetter.target = GiveNearestEnemy();
            }

            // A null target is not passed on, so the RangeController keeps its previous one.
            if(rangeController != null)
            {
                if(destinationSetter.target != null)
                rangeController.TempTarget = destinationSetter.target;
            }
        }

        Transform GiveNearestObstacle()
        {
            GameObject target = null;

            //temporary variable for holding distances beetween objects
            float distance = Mathf.Infinity;

            float tempDistance = 0;

            //Find nearest obstacle
            foreach(GameObject obj in ObstaclesController.TargetList)
            {
                // Destroyed obstacles compare equal to null and are skipped.
                if(obj != null)
                {
                    tempDistance = (obj.transform.position - transform.position).magnitude;

                    // The strict comparison means that on a tie the earlier entry in the list is
                    // kept.
                    if (tempDistance < distance)
                    {
                        target = obj;
                        distance = tempDistance;
                    }
                }
            }

            if (target != null)
            {
                return target.transform;
            }
            else
            {
                return null;
            }
        }

        Transform GiveNearestEnemy()
        {          
            float distance = Mathf.Infinity;

            float tempDistance = 0;

            GameObject target = null;
            
            //Find nearest enemy
            foreach(GameObject enemy in SpawnerController.EnemyList)
            {
                // Destroyed enemies compare equal to null and are skipped, so the list can hold
                // stale entries safely.
                if(enemy != null)
                {
                    tempDistance = (enemy.transform.position - transform.position).magnitude;

                    if (tempDistance < distance)
                    {
                        target = enemy;
                        distance = tempDistance;
                    }
                }
            }

            if(target != null)
            {
                return target.transform;
            }
            else
            {
                return null;
            }
        }



        
    }
}
