using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

namespace Cinemachine.Timeline
{
    /// <summary>
    /// Clips on this track are limited to CinemachineShot, and the track binds to a
    /// CinemachineBrain.
    /// </summary>
    [System.Serializable]
    [TrackClipType(typeof(CinemachineShot))]
    [TrackMediaType(TimelineAsset.MediaType.Script)]
    [TrackBindingType(typeof(CinemachineBrain))]
    [TrackColor(0.53f, 0f, 0.08f)]
    public class CinemachineTrack : TrackAsset
    {
        /// <summary>
        /// Constructor.  Does nothing.
        /// </summary>
        public CinemachineTrack()
        {
        }

        /// <summary>
        /// Creates the track mixer playable.
        /// </summary>
        /// <param name="graph">The playable graph.</param>
        /// <param name="go">The client gameObject that bind to this track. This is currently unused since the target is bound to the mixer directly.</param>
        /// <param name="inputCount">The number of inputs in the mixer.  Should match the number of clips currently on the timeline.</param>
        /// <returns>Returns a CinemachineMixer script playable with one input for every timeline clip present in the parent Track asset.</returns>
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // Runs whenever the mixer is built and renames every clip after the camera it resolves
            // to. A clip whose camera does not resolve keeps its current name.
            foreach (TimelineClip clip in GetClips())
            {
                // TrackClipType above limits this track's clips to CinemachineShot, which is the
                // only asset type this cast expects.
                CinemachineShot shotClip = (CinemachineShot)clip.asset;
                var cam = shotClip.VirtualCamera.Resolve(graph.GetResolver());

                // Hack in the display name of the clip, for easy identification by the user
                if (cam != null)
                    clip.displayName = cam.Name;
            }

            // Created with no inputs, then sized to inputCount, so there is one mixer input per
            // clip.
            var scriptPlayable = ScriptPlayable<CinemachineMixer>.Create(graph, 0);
            scriptPlayable.SetInputCount(inputCount);
            return scriptPlayable;
        }
    }
}
