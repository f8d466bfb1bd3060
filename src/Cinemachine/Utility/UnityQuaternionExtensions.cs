using UnityEngine;

namespace Cinemachine.Utility
{
    public static class UnityQuaternionExtensions
    {
        /// <summary>
        /// Spherically interpolates between qA and qB by t.  It detects if slerping, or the extrapolation 
        /// of a slerp, would cross over the zenith.  It also behaves nicely when the normal is parallel
        /// to the camera direction.  If this happens, instead of rolling, it does a
        /// straight lerp between the initial and final normals.
        /// </summary>
        public static Quaternion SlerpWithReferenceUp(Quaternion qA, Quaternion qB, float t, Vector3 up)
        {
            // Project both forwards onto the plane perpendicular to up, so the blend is judged by
            // heading around the reference up rather than by raw orientation.
            Vector3 vA = (qA * Vector3.forward).ProjectOntoPlane(up);
            Vector3 vB = (qB * Vector3.forward).ProjectOntoPlane(up);

            // Check for upside down situations
            if (vA.AlmostZero() || vB.AlmostZero())
                return Quaternion.Slerp(qA, qB, t); // obviously upside down - nothing to do up here
            // Express both rotations relative to a frame facing A's heading with the given up.
            // LerpAngle then blends each Euler angle the short way round the 360 wrap, so
            // LerpAngle(350, 10, 0.5) gives 0, not 180.
            Quaternion qBase = Quaternion.LookRotation(vA, up);
            Vector3 euler0 = ((Quaternion.Inverse(qBase) * qA)).eulerAngles;
            Vector3 euler1 = ((Quaternion.Inverse(qBase) * qB)).eulerAngles;
            return qBase
                * Quaternion.Euler(
                    Mathf.LerpAngle(euler0.x, euler1.x, t),
                    Mathf.LerpAngle(euler0.y, euler1.y, t),
                    Mathf.LerpAngle(euler0.z, euler1.z, t));
        }


        /// <summary>
        ///  Get a normalized version of the quaternion
        /// </summary>
        public static Quaternion Normalized(this Quaternion q)
        {
            // Normalizes all four components together as one 4-vector, so the result has unit
            // length.
            Vector4 rq = new Vector4(q.x, q.y, q.z, q.w).normalized;
            return new Quaternion(rq.x, rq.y, rq.z, rq.w);
        }

        /// <summary>
        /// Gets the rotation needed to point the camera forward at the target point
        /// </summary>
        /// <param name="orient">Object representing current orientation</param>
        /// <param name="lookAtDir">Look at direction, presumably towards the target</param>
        /// <param name="worldUp">World's Up.  Typically obtained from the camera's State.ReferenceUp</param>
        /// <returns>the rotation from the current orientation towards the lookAtDir, presented as a Yaw (rotation around the up vector)
        /// and a Pitch (rotation towards the ground)</returns>
        public static Vector2 GetCameraRotationToTarget(
            this Quaternion orient, Vector3 lookAtDir, Vector3 worldUp)
        {
            // A zero direction gives no target to turn toward, so no rotation is requested.
            if (lookAtDir.AlmostZero())
                return Vector2.zero;

            // Work in camera-local space, so the camera's current forward is simply
            // Vector3.forward.
            Quaternion relOrient = Quaternion.Inverse(orient);
            Vector3 relUp = relOrient * worldUp;            // make it relative to local camera
            lookAtDir = relOrient * lookAtDir; // make it relative to local camera

            // Align in XZ plane relative to local up
            float yaw = 0;
            Vector3 lookAtXZ = lookAtDir.ProjectOntoPlane(relUp);
            if (!lookAtXZ.AlmostZero())
            {
                Vector3 forward = Vector3.forward.ProjectOntoPlane(relUp);
                // When the camera looks straight along up, its forward projects to zero. The local
                // down or up axis is then used as the yaw reference instead, depending on which
                // way forward points.
                if (forward.AlmostZero())
                {
                    if (Vector3.Dot(Vector3.forward, relUp) > 0)
                        forward = Vector3.down.ProjectOntoPlane(relUp);
                    else
                        forward = Vector3.up.ProjectOntoPlane(relUp);
                }
                yaw = forward.SignedAngle(lookAtXZ, relUp);
            }
            Quaternion yawOrient = Quaternion.AngleAxis(yaw, relUp);

            // Align remaining rotation to the XY plane
            float pitch = (yawOrient * Vector3.forward).SignedAngle(lookAtDir, yawOrient * Vector3.right);

            // x is pitch and y is yaw, the same layout ApplyCameraRotation takes in rot.
            return new Vector2(pitch, yaw);
        }

        /// <summary>
        /// Apply a world-relative rotation to a local-relative orientation
        /// </summary>
        /// <param name="orient">Start orientation, in local space</param>
        /// <param name="rot">Rotation to apply, x = towards ground, y = around up</param>
        /// <param name="worldUp">World up orientation</param>
        /// <returns>Result orientation, in local space</returns>
        public static Quaternion ApplyCameraRotation(
            this Quaternion orient, Vector2 rot, Vector3 worldUp)
        {
            Quaternion localPitch = Quaternion.AngleAxis(rot.x, Vector3.right);
            // Yaw is multiplied on the left, about world up. Pitch is multiplied on the right,
            // about the camera's own right axis.
            return Quaternion.AngleAxis(rot.y, worldUp) * orient * localPitch;
        }
    }
}
