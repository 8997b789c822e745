using UnityEngine;

/// <summary>
/// Menu effects; UIManager only looks it up.
/// </summary>
public class UIEffects : MonoBehaviour
{
}
