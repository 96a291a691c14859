/*
 * Moves a projectile along its local up axis each frame. It is destroyed once it has travelled its
 * assigned range or left the area given by ±BordersController.MaxProjectilePosition. Hover
 * projectiles spawn the explosion prefab when ending this way; other types just disappear.
 * Collision handlers such as SuperHPController read damage and type.
 */
using UnityEngine;

namespace Dalvavex
{
    public class ProjectileController : MonoBehaviour
    {
        public AnimationCurve velocityCurve;
        public float velocity;
        public float damage = 0;


        //booms for hover mines
        public float Range
        {
            set
            {
                range = value;
            }
        }
        /// <summary>
        /// Zero, the default, disables the range check in Update, so the projectile then flies
        /// until it crosses a border. It is set through the write-only Range property.
        /// </summary>
        private float range;

        float distanceTraveled;

        public enum ProjectileType {shoot, Rocket, Hover }
        public ProjectileType projectileType;
        public GameObject explosion;

        void Update()
        {
            //Check if range is initialized
            if (range > 0)
            {
                CheckRange();
            }

            // Destroy takes effect at frame end, so Go and CheckBorders still run in the frame
            // where Hit is called.
            Go();
            CheckBorders();
        }

        void CheckRange()
        {
            if (distanceTraveled >= range)
            {
                Hit();
            }
        }
        void Go()
        {
            transform.Translate(new Vector3(0, velocity * Time.deltaTime, 0));
            // Adds the same step as the translation, so distanceTraveled is the path length; e.g.
            // velocity 10 and range 5 end the flight after about half a second.
            distanceTraveled += velocity * Time.deltaTime;
        }

        void CheckBorders()
        {
            if (transform.position.x > BordersController.MaxProjectilePosition.x
                || transform.position.x < -BordersController.MaxProjectilePosition.x
                || transform.position.y > BordersController.MaxProjectilePosition.y
                || transform.position.y < -BordersController.MaxProjectilePosition.y)
            {
                Hit();
            }
        }

        void Hit()
        {

            // Only Hover projectiles explode; SuperHPController destroys Rocket projectiles
            // directly, without passing through Hit.
            if (projectileType == ProjectileType.Hover)
            {
                Explode();
            }

            Destroy(gameObject);
        }

        void Explode()
        {
            if (explosion != null)
            {
                Instantiate<GameObject>(explosion, transform.position, transform.rotation);
            }
        }
    }
}
