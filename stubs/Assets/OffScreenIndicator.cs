// Stand-in for the Greyman off-screen indicator plug-in (not the plug-in): it keeps the targets it tracks and
// draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
    public class OffScreenIndicator : MonoBehaviour
    {
        public static OffScreenIndicator instance;

        public readonly List<Transform> targets = new List<Transform>();

        void Awake()
        {
            instance = this;
        }

        public void AddIndicator(Transform target, int indicatorID)
        {
            targets.Add(target);
        }

        public void RemoveIndicator(Transform target)
        {
            targets.Remove(target);
        }
    }
}
