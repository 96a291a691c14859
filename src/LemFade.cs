/*
 * OnEnable and OnDisable have empty bodies, so this component changes nothing.
 */
using UnityEngine;

namespace Dalvavex
{
	public class LemFade : MonoBehaviour
	{
    void OnEnable()
    {

    }

    void OnDisable()
    {

    }
}
}
