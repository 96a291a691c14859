/*
 * Tracks hit points that start at baseHP. Shoot-type projectiles entering its trigger subtract
 * their damage and are destroyed. AddHP changes health by any signed amount. Death is checked in
 * Update, not at each change, so health can drop below zero until the next Update. Die then acts
 * by tag: it rescans the A* graph, removes the object from shared lists and adjusts the mission
 * score.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex
{
    public class HPController : MonoBehaviour
    {
        public float baseHP;
        /// <summary>
        /// There is no upper clamp, so AddHP can raise health above baseHP.
        /// </summary>
        private float currentHP;

        private void Awake()
        {
            currentHP = baseHP;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            ProjectileController projectileController = collision.gameObject.GetComponent<ProjectileController>();
            // Other projectile types are ignored here.
            if (projectileController != null && projectileController.projectileType == ProjectileController.ProjectileType.shoot)
            {
                currentHP -= projectileController.damage;
                // The projectile is destroyed so it cannot damage anything again.
                Destroy(projectileController.gameObject);
            }                  
        }

        private void Update()
        {
            // Exactly zero counts as dead.
            if(currentHP <= 0.0f)
            {
                Die();
            }
        }

        private void Die()
        {
            // Obstacles, targets and allies trigger an A* rescan so that paths see the freed
            // cells; deactivating first frees them before Destroy takes effect.
            gameObject.SetActive(false);
            if(gameObject.tag == "Obstacle")
            {
                AstarPath.active.Scan();
            }

            if (gameObject.tag == "Target")
            {
                AstarPath.active.Scan();
                ObstaclesController.TargetList.Remove(gameObject);
            }

            if (gameObject.tag == "Enemy")
            {
                SpawnerController.EnemyList.Remove(gameObject);
                // Scores truncate baseHP to an int. An enemy with 50 adds 50, an "Allay" subtracts
                // 50 and a "Commando" adds 500.
                MissionController.AddScore((int)baseHP);
            }

            if (gameObject.tag == "Allay")
            {
                AstarPath.active.Scan();
                ObstaclesController.TargetList.Remove(gameObject);
                MissionController.AddScore(-(int)baseHP);
            }

            if (gameObject.tag == "Commando")
            {
                MissionController.AddScore((int)baseHP * 10);
            }

            Destroy(gameObject);
        }

        /// <summary>
        /// Negative values damage. BoomController passes its damage negated.
        /// </summary>
        public void AddHP(float value)
        {
            currentHP += value;
        }

        public float CurrentHP
        {
            get
            {
                return currentHP;
            }
        }
    }
}
