using System;

namespace Dalvavex
{
    /// <summary>
    /// Saved counter of started games.
    /// </summary>
    [Serializable]
    class DalvavexProgress
    {
        public int gameInstanceProgress;
    }
}
