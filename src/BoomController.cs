/*
 * On Start, damages every collider inside radius once and requests a camera shake. Ordinary health
 * is lowered directly. Objects carrying SuperHPController lower the shared mission health instead.
 */
using UnityEngine;

namespace Dalvavex
{
    public class BoomController : MonoBehaviour
    {
        public float damage;
        public float radius;

        public void KillMe()
        {
            Destroy(gameObject);
        }

        private void Start()
        {
            DealDamage();
            EffectController.Shake(0.2f);
        }

        public void DealDamage()
        {            
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, radius);
            // Each collider counts separately, so an object with two colliders in range is hit
            // twice.
            foreach (Collider2D c in hitColliders)
            {
                HPController hpController = c.gameObject.GetComponent<HPController>();
                if (hpController != null)
                {
                    // The damage is negated and applied through AddHP. Death is resolved later in
                    // HPController.Update.
                    hpController.AddHP(-damage);
                }

                SuperHPController superHPController = c.gameObject.GetComponent<SuperHPController>();
                if (superHPController != null)
                {
                    MissionController.SubSuperHP(damage);
                }
            }
        }
    }
}
