// Stand-in of the UnityChan package's spring bones: SpringManager, SpringBone, ScrollBarDisableRotOfModel.
using UnityEngine;

namespace UnityChan
{
    public class SpringManager : MonoBehaviour
    {
        public Transform actorPosition;
    }

    public class SpringBone : MonoBehaviour
    {
        public float stiffnessForce = 0.01f;
    }

    public class ScrollBarDisableRotOfModel : MonoBehaviour
    {
    }
}
