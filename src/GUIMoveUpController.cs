/*
 * Shows this object and moves it toward the end of its siblings, so UI draws it over earlier ones.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
public class GUIMoveUpController : MonoBehaviour
{
    public void MoveUp()
    {
        gameObject.SetActive(true);
        transform.SetSiblingIndex(100);
    }
}
}
