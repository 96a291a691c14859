/*
 * At Start, makes the Button interactable only if the Scores folder holds at least one file.
 * CanLoad also creates that folder when it is absent.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Dalvavex
{
public class InteractableOnCanLoadController : MonoBehaviour
    {

    private Button button;

    void Awake()
    {
        button = GetComponent<Button>();
    }
            void Start()
            {
                if (DalvavexSaveGame.CanLoad() == true)
                {
                    button.interactable = true;
                }
                else
                {
                    button.interactable = false;
                }
            }
        }
}
