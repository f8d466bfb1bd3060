// Plain stand-in of Cinemachine's cameras, shot clip, mixer and vector helpers for this game's code; not Cinemachine.
// The virtual camera only holds what it follows; nothing is rendered.
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace Cinemachine
{
    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public string Name => name;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public Transform Follow;
    }

    public class CinemachineBrain : MonoBehaviour { }
}

namespace Cinemachine.Timeline
{
    public class CinemachineShot : UnityEngine.Object
    {
        public ExposedReference<CinemachineVirtualCameraBase> VirtualCamera;
    }

    public class CinemachineMixer : PlayableBehaviour { }
}

namespace Cinemachine.Utility
{
    public static class UnityVectorExtensions
    {
        public static bool AlmostZero(this Vector3 v) => v.sqrMagnitude < 1e-8f;

        public static Vector3 ProjectOntoPlane(this Vector3 vector, Vector3 planeNormal) =>
            vector - planeNormal * (Vector3.Dot(vector, planeNormal) / planeNormal.sqrMagnitude);

        // The angle from one vector to the other, negative when it turns against refNormal.
        public static float SignedAngle(this Vector3 from, Vector3 to, Vector3 refNormal)
        {
            float angle = (float)(Math.Acos(Math.Clamp(Vector3.Dot(from.normalized, to.normalized), -1, 1)) * 180 / Math.PI);
            return Vector3.Dot(Vector3.Cross(from, to), refNormal) < 0 ? -angle : angle;
        }
    }
}
