/*
 * Links the child Rigidbody2D segments into a chain of distance joints, optionally tied to two end
 * bodies, once at start.
 */
using UnityEngine;
using UnityEngine.Events;

public class CuttableRope : MonoBehaviour
{
    public UnityEvent objectEffector;

    public Rigidbody2D[] segments;
    public Rigidbody2D connector1;
    public Rigidbody2D connector2;

    void Start()
    {
        segments = GetComponentsInChildren<Rigidbody2D>();

        for (int i = 1; i < segments.Length; i++)
        {
            // Each segment needs two DistanceJoint2D: the first points back to the previous
            // segment, the second forward to the next.
            segments[i].GetComponents<DistanceJoint2D>()[0].connectedBody = segments[i - 1];
            segments[i - 1].GetComponents<DistanceJoint2D>()[1].connectedBody = segments[i];
        }


        if (connector1 != null)
        {
            segments[0].GetComponent<DistanceJoint2D>().connectedBody = connector1;
        }

        if (connector2 != null)
        {
            // The last segment's second joint, which has no next segment, holds connector2.
            segments[segments.Length - 1].GetComponents<DistanceJoint2D>()[1].connectedBody = connector2;
        }

    }
}
