/*
 * Exercises Cinemachine and post-processing library code directly, without loading a scene. One
 * test builds a timeline track mixer and checks clip names and inputs, others check quaternion and
 * rect helpers by worked values, and the last reads attribute arguments back through reflection.
 * Only the mixer test resets the Host, because it creates GameObjects. The other tests use pure
 * math or reflection.
 */
using System.Reflection;
using Cinemachine;
using Cinemachine.Timeline;
using Cinemachine.Utility;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Timeline;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void TheTrackMixerNamesEachClipAfterItsCameraWithOneInputPerClip()
    {
        Host.Reset();
        PlayableDirector director = new GameObject("director").AddComponent<PlayableDirector>();
        // The director serves as the graph's resolver, mapping the exposed name "closeUp" to a
        // camera object named "Close Up".
        director.SetReferenceValue("closeUp", new GameObject("Close Up").AddComponent<CinemachineVirtualCamera>());
        PlayableGraph graph = new PlayableGraph();
        graph.SetResolver(director);
        CinemachineTrack track = new CinemachineTrack();
        TimelineClip found = track.CreateClip<CinemachineShot>();
        ((CinemachineShot)found.asset).VirtualCamera.exposedName = "closeUp";
        // "gone" has no reference on the director, so this clip's camera cannot be resolved.
        TimelineClip lost = track.CreateClip<CinemachineShot>();
        ((CinemachineShot)lost.asset).VirtualCamera.exposedName = "gone";

        // The input count of 2 matches the two clips on the track.
        Playable mixer = track.CreateTrackMixer(graph, null, 2);
        Assert.Equal("Close Up", found.displayName);
        Assert.Equal("CinemachineShot", lost.displayName);
        Assert.IsType<ScriptPlayable<CinemachineMixer>>(mixer);
        Assert.Equal(2, mixer.GetInputCount());
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // A tolerance absorbs float rounding, and the message prints both vectors when it fails.
        Assert.True(Vector3.Distance(expected, actual) < 1e-4f, $"{expected} != {actual}");
    }

    [Fact]
    public void SlerpWithReferenceUpReachesBothEndsAndBlendsTheHeading()
    {
        // a has pitch 0 and heading 10, while b has pitch 20 and heading 100. The halfway check
        // expects the mean of each angle, pitch 10 and heading 55.
        Quaternion a = Quaternion.Euler(0, 10, 0), b = Quaternion.Euler(20, 100, 0);
        Near(a * Vector3.forward, UnityQuaternionExtensions.SlerpWithReferenceUp(a, b, 0, Vector3.up) * Vector3.forward);
        Near(b * Vector3.forward, UnityQuaternionExtensions.SlerpWithReferenceUp(a, b, 1, Vector3.up) * Vector3.forward);
        Near(Quaternion.Euler(10, 55, 0) * Vector3.forward, UnityQuaternionExtensions.SlerpWithReferenceUp(a, b, 0.5f, Vector3.up) * Vector3.forward);

        // Looking straight up there is no heading, so it is a plain slerp.
        Quaternion up = Quaternion.Euler(-90, 0, 0);
        Assert.Equal(Quaternion.Slerp(up, b, 0.5f), UnityQuaternionExtensions.SlerpWithReferenceUp(up, b, 0.5f, Vector3.up));
    }

    [Fact]
    public void TheCameraRotationToATargetTurnsForwardOntoIt()
    {
        Quaternion orient = Quaternion.Euler(10, 30, 0);
        Vector3 target = new Vector3(1, 2, 3);
        // The result is a two-angle rotation that ApplyCameraRotation turns back into an
        // orientation. Forward should then point along the target's direction.
        Vector2 rotation = orient.GetCameraRotationToTarget(target, Vector3.up);
        Near(target.normalized, orient.ApplyCameraRotation(rotation, Vector3.up) * Vector3.forward);
        // A zero target has no direction, so no rotation is expected.
        Assert.Equal(Vector2.zero, orient.GetCameraRotationToTarget(Vector3.zero, Vector3.up));
    }

    [Fact]
    public void NormalizedAndInflated()
    {
        // (0, 3, 0, 4) has length 5, so each part is divided by 5.
        Assert.Equal(new Quaternion(0, 0.6f, 0, 0.8f), new Quaternion(0, 3, 0, 4).Normalized());
        // Inflating Rect(5, 1, 10, 4) by (2, 1) moves x to 5-2=3 and y to 1-1=0, and grows width
        // to 10+2·2=14 and height to 4+2·1=6.
        Assert.Equal(new Rect(3, 0, 14, 6), new Rect(5, 1, 10, 4).Inflated(new Vector2(2, 1)));
    }

    /// <summary>
    /// The arguments are arbitrary values that the next test reads back through reflection.
    /// </summary>
    [PostProcess(typeof(string), PostProcessEvent.AfterStack, "Custom/Glow", false)]
    class Glow
    {
        [Trackball(TrackballAttribute.Mode.Lift), DisplayName("Lift amount"), Min(0.5f), Max(2), MinMax(0.1f, 0.9f)]
        public float lift = 1;
    }

    [Fact]
    public void PostProcessingAttributesCarryTheirValues()
    {
        PostProcessAttribute effect = typeof(Glow).GetCustomAttribute<PostProcessAttribute>();
        Assert.Equal((typeof(string), PostProcessEvent.AfterStack, "Custom/Glow", false), (effect.renderer, effect.eventType, effect.menuItem, effect.allowInSceneView));
        FieldInfo lift = typeof(Glow).GetField("lift");
        Assert.Equal(TrackballAttribute.Mode.Lift, lift.GetCustomAttribute<TrackballAttribute>().mode);
        Assert.Equal("Lift amount", lift.GetCustomAttribute<DisplayNameAttribute>().displayName);
        Assert.Equal(0.5f, lift.GetCustomAttribute<MinAttribute>().min);
        Assert.Equal(2, lift.GetCustomAttribute<MaxAttribute>().max);
        Assert.Equal((0.1f, 0.9f), (lift.GetCustomAttribute<MinMaxAttribute>().min, lift.GetCustomAttribute<MinMaxAttribute>().max));
    }
}
