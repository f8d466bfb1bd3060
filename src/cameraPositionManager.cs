using UnityEngine;

/// <summary>
/// Marks the level's camera rig. GameManager finds it.
/// </summary>
public class cameraPositionManager : MonoBehaviour
{
}
