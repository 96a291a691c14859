/*
 * When a 2D trigger contact involves a Rocket projectile, its damage is subtracted from the
 * mission's super HP and the projectile is destroyed. Other projectiles and non-projectile
 * colliders are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class SuperHPController : MonoBehaviour
    {

        

        void OnTriggerEnter2D(Collider2D collision)
        {
            ProjectileController projectileController = collision.gameObject.GetComponent<ProjectileController>();
            if (projectileController != null)
            {
                if (projectileController.projectileType == ProjectileController.ProjectileType.Rocket)
                {
                    MissionController.SubSuperHP(projectileController.damage);
                    Destroy(projectileController.gameObject);
                }
            }

            
        }
    }

}
