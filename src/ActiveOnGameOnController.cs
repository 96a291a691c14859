using UnityEngine;

namespace Dalvavex
{
    /// <summary>
    /// Sets the gameObject active or inactive dependent on GameOn state.
    /// </summary>
    public class ActiveOnGameOnController : MonoBehaviour
    {
        // Update is called once per frame
        void Update()
        {
            if (GameplayController.GameOn)
            {
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
            }
            else
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
