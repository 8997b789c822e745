// Stand-in for the first-person kit (not the kit): the player's weapon list, and the camera and body components
// that the scripts only name as field types.
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
}

public class CameraControl : MonoBehaviour
{
}

public class VisibleBody : MonoBehaviour
{
}
