using UnityEngine;

/// <summary>
/// Marks a segment of a CuttableRope. Touching one never ends a run.
/// </summary>
public class RopeSegment : MonoBehaviour
{
}
