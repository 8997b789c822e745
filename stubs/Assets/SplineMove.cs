// Stand-in for the SWS path-movement plug-in (not the plug-in): an object moving on its path until Stop.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public bool moving = true;

        public void Stop()
        {
            moving = false;
        }
    }
}
