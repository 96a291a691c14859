// Plain stand-ins for the outside packages that the scripts use: Pathfinding (AstarPath, AIDestinationSetter; no
// path search), Anima2D (Bone2D, Ik2D; no solver) and the Spine namespaces, which the scripts only import.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public int ScanCount { get; private set; }

    void Awake()
    {
        active = this;
    }

    public void Scan()
    {
        ScanCount++;
    }
}

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }
}

namespace Anima2D
{
    public class Bone2D : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Ik2D : MonoBehaviour
    {
        public virtual void UpdateIK()
        {
        }
    }
}

namespace Spine
{
}

namespace Spine.Unity
{
}
