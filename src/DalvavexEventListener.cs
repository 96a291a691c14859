/*
 * Forwards each raise of the assigned DalvavexEvent to Response, and is registered with that event
 * only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Dalvavex
{
public class DalvavexEventListener : MonoBehaviour
{
    public DalvavexEvent dalvavexEvent;
    public UnityEvent Response;


    public void OnEventRised()
    {
        Response.Invoke();
    }

    void OnEnable()
    {
        dalvavexEvent.RegisterListener(this);
    }

    void OnDisable()
    {
        dalvavexEvent.UnregisterListener(this);
    }

}
}
