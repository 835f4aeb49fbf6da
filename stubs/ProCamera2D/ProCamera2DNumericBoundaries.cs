// Stand-in for Pro Camera 2D's numeric boundaries extension: holds the horizontal limits the game sets.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary;
        public float RightBoundary;
    }
}
