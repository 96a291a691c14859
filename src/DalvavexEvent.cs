/*
 * Keeps a list of listeners and calls OnEventRised on each when Rise is called; listeners add and
 * remove themselves through the register methods.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex
{
    [CreateAssetMenu()]
    public class DalvavexEvent : ScriptableObject
    {
        List<DalvavexEventListener> listeners = new List<DalvavexEventListener>();

        public void Rise()
        {
            // Iterating backwards means a listener that unregisters itself during its callback
            // does not cause the next one to be skipped.
            for(int i = listeners.Count - 1; i >= 0; i--)
            {
                listeners[i].OnEventRised();
            }
        }

        public void RegisterListener(DalvavexEventListener givenListener)
        {
            listeners.Add(givenListener);
        }

        public void UnregisterListener(DalvavexEventListener givenListener)
        {
            listeners.Remove(givenListener);
        }
    }
}
