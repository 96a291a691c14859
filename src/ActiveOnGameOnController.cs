using UnityEngine;

namespace Dalvavex
{
    /// <summary>
    /// Sets the gameObject's children active or inactive dependent on GameOn state.
    /// </summary>
    public class ActiveOnGameOnController : MonoBehaviour
    {
        // Update is called once per frame
        void Update()
        {
            foreach (Transform child in transform)
            {
                if (GameplayController.GameOn)
                {
                    if (!child.gameObject.activeSelf)
                    {
                        child.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (child.gameObject.activeSelf)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
