/*
 * Sets the animator's "Blend" parameter each frame to the measured speed divided by walkSpeed. The
 * speed comes from the position change since the previous frame.
 */
using UnityEngine;

namespace Dalvavex
{
    public class EnemyController : MonoBehaviour
    {
        public float walkSpeed;
        public float rotationalSpeed;
        private Vector3 previousPosition;
        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        private void Update()
        {
            AnimSpeed();
        }

        private void AnimSpeed()
        {
            // previousPosition starts at the zero vector, so the first frame measures the distance
            // from the origin.
            Vector3 deltaPosition = transform.position - previousPosition;
            var speed = deltaPosition.magnitude / Time.deltaTime;
            previousPosition = transform.position;
            // With walkSpeed 2 and a move of 0.1 in 0.05 seconds, the speed is 2 and Blend is 1.
            animator.SetFloat("Blend", speed / walkSpeed);
        }
    }
}
