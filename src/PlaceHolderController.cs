/*
 * On enable, replaces itself with an instance of objectToInstantiate under the same parent at the
 * same world position, then destroys itself.
 */
using UnityEngine;

namespace Dalvavex
{
    public class PlaceHolderController : MonoBehaviour
    {
        public GameObject objectToInstantiate;

        void OnEnable()
        {
            GameObject instObject = Instantiate<GameObject>(objectToInstantiate, gameObject.transform.parent);
            instObject.transform.position = gameObject.transform.position;
            Destroy(gameObject);
        }
    }
}
