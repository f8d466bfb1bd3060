// Plain stand-in of Unity's Playables and Timeline, only what a track's CreateTrackMixer needs; not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Playables
{
    /// <summary>
    /// Exposed references resolve by name through a director's dictionary; playables only store an
    /// input count, and tracks keep clips whose assets are made with them.
    /// </summary>
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(string id);
    }

    // Holds the scene objects that exposed references name.
    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        readonly Dictionary<string, Object> references = new Dictionary<string, Object>();
        public void SetReferenceValue(string id, Object value) => references[id] = value;
        public Object GetReferenceValue(string id) => id != null && references.TryGetValue(id, out Object o) ? o : null;
    }

    public struct ExposedReference<T> where T : Object
    {
        public string exposedName;
        public T Resolve(IExposedPropertyTable resolver) => resolver?.GetReferenceValue(exposedName) as T;
    }

    public class PlayableGraph
    {
        IExposedPropertyTable resolver;
        public IExposedPropertyTable GetResolver() => resolver;
        public void SetResolver(IExposedPropertyTable value) => resolver = value;
    }

    public class Playable
    {
        int inputCount;
        public int GetInputCount() => inputCount;
        public void SetInputCount(int value) => inputCount = value;
    }

    public class PlayableBehaviour { }

    public class ScriptPlayable<T> : Playable where T : PlayableBehaviour, new()
    {
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            // The graph is ignored, so the playable belongs to no graph, unlike Unity, which
            // creates it in the given one.
            ScriptPlayable<T> playable = new ScriptPlayable<T>();
            playable.SetInputCount(inputCount);
            return playable;
        }
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineClip
    {
        public Object asset;
        public string displayName;
    }

    public class TrackAsset : Object
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => clips;

        public TimelineClip CreateClip<T>() where T : Object, new()
        {
            TimelineClip clip = new TimelineClip { asset = new T(), displayName = typeof(T).Name };
            clips.Add(clip);
            return clip;
        }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            Playable mixer = new Playable();
            mixer.SetInputCount(inputCount);
            return mixer;
        }
    }

    public class TimelineAsset
    {
        public enum MediaType { Script }
    }

    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass) { }
    }

    public class TrackMediaTypeAttribute : Attribute
    {
        public TrackMediaTypeAttribute(TimelineAsset.MediaType mediaType) { }
    }

    public class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type) { }
    }

    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b) { }
    }
}
