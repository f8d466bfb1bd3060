/*
 * Behaviour data for one Timeline shot: the virtual camera it holds.
 */
using UnityEngine.Playables;

namespace Cinemachine.Timeline
{
    internal sealed class CinemachineShotPlayable : PlayableBehaviour
    {
        public CinemachineVirtualCameraBase VirtualCamera;
    }
}
