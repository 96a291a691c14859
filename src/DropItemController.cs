/*
 * A pickup that reacts to triggers only while onGround is true. A health gain goes to the shared
 * mission health when touched by an object with SuperHPController, or to an object tagged Enemy
 * with an HPController. An ammo gain adds mission ammo for a SuperHPController object, while an
 * enemy only removes it. Each case that matches destroys the item.
 */
using UnityEngine;

namespace Dalvavex
{
    public class DropItemController :MonoBehaviour
    {
        public float hpGain;
        public int ammoGain;
        public bool onGround;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(onGround)
            {
                if (hpGain > 0)
                {
                    SuperHPController superHPController = collision.gameObject.GetComponent<SuperHPController>();
                    if (superHPController != null)
                    {
                        // Subtracting a negative amount adds hpGain to the shared pool.
                        MissionController.SubSuperHP(-hpGain);
                        // Destroy takes effect only at the end of the frame, so the checks below
                        // still run. With hpGain 10 and ammoGain 5, touched by the SuperHP object,
                        // the pool gains 10 and ammo gains 5.
                        Destroy(gameObject);
                    }

                    HPController hpController = collision.gameObject.GetComponent<HPController>();
                    if (hpController != null &&  hpController.gameObject.tag == "Enemy")
                    {
                        hpController.AddHP(hpGain);
                        Destroy(gameObject);
                    }
                }
                if (ammoGain > 0)
                {
                    SuperHPController superHPController = collision.gameObject.GetComponent<SuperHPController>();
                    if (superHPController != null)
                    {
                        MissionController.AddAmmo(ammoGain);
                        Destroy(gameObject);
                    }

                    HPController hpController = collision.gameObject.GetComponent<HPController>();
                    if (hpController != null && hpController.gameObject.tag == "Enemy")
                    {
                        // An enemy removes an ammo pickup without gaining anything.
                        Destroy(gameObject);
                    }
                }
            }          
        }
    }
}
