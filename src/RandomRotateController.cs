/*
 * On Awake, turns the object about the view axis to one of four orientations, each with equal
 * chance.
 */
using UnityEngine;

namespace Dalvavex
{
    public class RandomRotateController : MonoBehaviour
    {

        void Awake()
        {

            RotateRandom();
        }

        void RotateRandom()
        {
            // Splits [0,1] into quarters; e.g. 0.6 selects the -up facing, which is a 180° turn
            // from the default.
            float randValue = Random.Range(0f, 1f);

            if(randValue > 0.75f)
            {
                transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
            }
            else if(randValue > 0.5f)
            {
                transform.rotation = Quaternion.LookRotation(Vector3.forward, -Vector3.up);
            }
            else if(randValue > 0.25f)
            {
                transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.right);
            }
            else
            {
                transform.rotation = Quaternion.LookRotation(Vector3.forward, -Vector3.right);
            }
        }
    }
}
