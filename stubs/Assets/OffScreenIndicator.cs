// Stand-in for the Greyman off-screen indicator plug-in (not the plug-in).
using UnityEngine;

namespace Greyman
{
    public class OffScreenIndicator : MonoBehaviour
    {
    }
}
