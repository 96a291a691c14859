/*
 * Clears a container, sizes it, and fills it with one prefab copy per item, handing each copy its
 * item through IAttachable<T>.
 */
using UnityEngine;

namespace Dalvavex
{
	public class GUIController : MonoBehaviour
	{

  public static void Distribute<T>(T[] toAttach, GameObject givenPrefab, GameObject givenConteiner,
      int vMultiplier = 1, int hMultiplier = 0,
      float vMargin = 0, float vSpacing = 0,
      float hMargin = 0, float hSpacing = 0)

  {


    foreach (Transform child in givenConteiner.transform)
    {
      Destroy(child.gameObject);
    }

    int size = toAttach.Length;

    RectTransform vRect = givenPrefab.GetComponent<RectTransform>();
    RectTransform cRect = givenConteiner.GetComponent<RectTransform>();
    // Example: a 100×40 prefab with 3 items, vMultiplier 1, hMultiplier 0, vMargin 10 and vSpacing
    // 5 gives width 100 and height 20 + 40 + 2 × 45 = 150.
    cRect.sizeDelta = new Vector2(hMargin * 2 + vRect.sizeDelta.x + Mathf.Abs(hMultiplier) * ((size - 1) * (hSpacing + vRect.sizeDelta.x)),
     vMargin * 2 + vRect.sizeDelta.y + Mathf.Abs(vMultiplier) * ((size - 1) * (vSpacing + vRect.sizeDelta.y)));
    for (int i = 0; i < size; i++)
    {
      GameObject element = Instantiate(givenPrefab, Vector3.zero, Quaternion.identity);
      element.transform.SetParent(givenConteiner.transform, false);
      RectTransform eRect = element.GetComponent<RectTransform>();
      // Positions are element centres. With the numbers above, y is 30, 75 and 120. A negative
      // multiplier places the elements in the opposite direction.
      eRect.anchoredPosition = new Vector2(hMultiplier * (hMargin + vRect.sizeDelta.x / 2 + i * (vRect.sizeDelta.x + hSpacing)),
      vMultiplier * (vMargin + vRect.sizeDelta.y / 2 + i * (vRect.sizeDelta.y + vSpacing)));

      element.GetComponent<IAttachable<T>>().Attach(toAttach[i]);
    }

  }


}
}
