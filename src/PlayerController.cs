/*
 * Drives the player object each frame: it clamps the position inside
 * ±BordersController.MaxPlayerPosition, sets the animator's Blend parameter from measured speed,
 * and turns to face the child named Aim. WalkUp and WalkDown move it along its own up axis when
 * called from elsewhere. Awake registers this instance as MissionController.PlayerController,
 * which TargetSelectController reads to target the player.
 */
using UnityEngine;

namespace Dalvavex
{
    public class PlayerController : MonoBehaviour
    {
        public float walkSpeed;
        public float rotationalSpeed;

        /// <summary>
        /// Position from the previous frame, which AnimSpeed compares against to measure actual
        /// movement.
        /// </summary>
        Vector3 previousPosition;


        //Animation booleans
        bool walkingAnimValue;



        MissionController missionController;
        Animator animator;
        Transform aim;

        void Awake()
        {
            // Requires a direct child named Aim, because RotateToAim dereferences it every frame.
            aim = transform.Find("Aim");
            missionController = GetComponentInParent<MissionController>();
            animator = GetComponent<Animator>();
            
            MissionController.PlayerController = this;
        }

        void Start()
        {

        }

        void Update()
        {
            // Clamping runs before AnimSpeed, so speed is measured from the already clamped
            // position.
            CheckBorders();
            AnimSpeed();
            RotateToAim();

            if (!GameplayController.HoldOn)
            {

            }
        }

        void RotateToAim()
        {
            // Points transform.up from the player toward Aim, so the local up axis that WalkUp
            // moves along faces the aim.
            Vector3 direction = transform.position - aim.position;
            transform.up = -direction;
        }

        void AnimSpeed()
        {
            Vector3 dir = transform.position - previousPosition;
            // E.g. 0.05 units in a 0.016 s frame is about 3.1 units/s; with walkSpeed 5 Blend is
            // about 0.63, and 1 means full walk speed.
            float speed = dir.magnitude / Time.deltaTime;
            previousPosition = transform.position;
            animator.SetFloat("Blend", speed / walkSpeed);
        }

        public void WalkUp()
        {
            // Translate defaults to local space, so this moves along the facing set by
            // RotateToAim.
            transform.Translate(new Vector3(0, walkSpeed * Time.deltaTime, 0));
        }

        public void WalkDown()
        {
            transform.Translate(new Vector3(0, -walkSpeed * Time.deltaTime, 0));
        }

        void CheckBorders()
        {
            // Each axis is clamped to a range symmetric about the origin.
            if(transform.position.x > BordersController.MaxPlayerPosition.x)
            {
                transform.position = new Vector3(BordersController.MaxPlayerPosition.x, transform.position.y, transform.position.z);
            }
            if(transform.position.x < -BordersController.MaxPlayerPosition.x)
            {
                transform.position = new Vector3(-BordersController.MaxPlayerPosition.x, transform.position.y, transform.position.z);
            }
            if(transform.position.y > BordersController.MaxPlayerPosition.y)
            {
                transform.position = new Vector3(transform.position.x, BordersController.MaxPlayerPosition.y, transform.position.z);
            }
            if(transform.position.y < -BordersController.MaxPlayerPosition.y)
            {
                transform.position = new Vector3(transform.position.x, -BordersController.MaxPlayerPosition.y, transform.position.z);
            }
        }
    }
}
