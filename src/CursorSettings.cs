/*
 * Groups cursor textures for different interaction states with one shared hot spot and cursor
 * mode, as an editor-created asset.
 */
using UnityEngine;

namespace Dalvavex
{
    [CreateAssetMenu]
    public class CursorSettings : ScriptableObject
    {
        public Texture2D holdCursor;
        public Texture2D emptyCursor;
        public Texture2D objectCursor;
        public Texture2D walkCursor;
        public Texture2D transCursor;
        public Texture2D selectCursor;
        public Texture2D characterCursor;

        public Vector2 hotSpot;
        public CursorMode cursorMode;
    }
}
