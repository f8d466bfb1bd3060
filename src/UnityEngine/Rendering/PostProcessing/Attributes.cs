using System;

namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// Add this attribute to your post-processing class to declare it as such.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PostProcessAttribute : Attribute
    {
        /// <summary>
        /// The associated renderer type. Must match the settings type.
        /// </summary>
        public readonly Type renderer;

        /// <summary>
        /// The event to attach this effect to.
        /// </summary>
        public readonly PostProcessEvent eventType;

        /// <summary>
        /// The name of the cateory and its associated effect in the effect list.
        /// </summary>
        public readonly string menuItem;

        /// <summary>
        /// Should this effect be visible in the scene view camera? Not recommended.
        /// </summary>
        public readonly bool allowInSceneView;

        // Used internally, do not use in your code
        internal readonly bool builtinEffect;

        /// <summary>
        /// Creates a new <see cref="PostProcessAttribute"/> instance.
        /// </summary>
        /// <param name="renderer">The associated <see cref="PostProcessEffectRenderer{T}"/> type. Must match the settings type.</param>
        /// <param name="eventType">The event to attach this effect to</param>
        /// <param name="menuItem">The name of the cateory and its associated effect in the effect list</param>
        /// <param name="allowInSceneView">Should this effect be visible in the scene view camera? Not recommended</param>
        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
        {
            // Arguments are stored as given. Pairing the renderer with the settings type is left
            // to the caller, as the summary states.
            this.renderer = renderer;
            this.eventType = eventType;
            this.menuItem = menuItem;
            this.allowInSceneView = allowInSceneView;
            // Effects declared through this public constructor are never counted as built-in.
            builtinEffect = false;
        }

        // To save on script upgraders...
        internal PostProcessAttribute(Type renderer, string menuItem, bool allowInSceneView = true)
        {
            // eventType is not assigned here, so it keeps the enum's zero value.
            this.renderer = renderer;
            this.menuItem = menuItem;
            this.allowInSceneView = allowInSceneView;
            // Only code in this assembly can reach this constructor, so only that code can mark an
            // effect as built-in.
            builtinEffect = true;
        }
    }

    /// <summary>
    /// Add this attribute to a <see cref="ParameterOverride{T}"/> field with the <see cref="Trackball"/>
    /// type to setup it as a vector3 parameter with a specific trackball type on the UI side.
    /// </summary>
    /// <seealso cref="TrackballAttribute.Mode"/>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class TrackballAttribute : Attribute
    {
        /// <summary>
        /// A list of available trackball types.
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// Doesn't use custom UI for this field
            /// </summary>
            None,
            /// <summary>
            /// Lift trackball
            /// </summary>
            Lift,
            /// <summary>
            /// Gamma trackball
            /// </summary>
            Gamma,
            /// <summary>
            /// Gain trackball
            /// </summary>
            Gain,
        }

        /// <summary>
        /// The trackball type for this field.
        /// </summary>
        public readonly Mode mode;

        /// <summary>
        /// Creates a new <see cref="TrackballAttribute"/> instance.
        /// </summary>
        /// <param name="mode">The trackball type for this field</param>
        public TrackballAttribute(Mode mode)
        {
            // Mode.None asks for the default field UI instead of a trackball.
            this.mode = mode;
        }
    }

    /// <summary>
    /// Add this attribute to a <see cref="ParameterOverride{T}"/> field to change its display name
    /// in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DisplayNameAttribute : Attribute
    {
        /// <summary>
        /// The display name for this field.
        /// </summary>
        public readonly string displayName;

        /// <summary>
        /// Creates a new <see cref="DisplayNameAttribute"/> instance.
        /// </summary>
        /// <param name="displayName">The display name for this field</param>
        public DisplayNameAttribute(string displayName)
        {
            // Only the label shown in the inspector changes; the field itself keeps its name.
            this.displayName = displayName;
        }
    }

    /// <summary>
    /// Add this attribute to a <see cref="ParameterOverride{T}"/> field to sets a minimum constraint
    /// for it in its property drawer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class MinAttribute : Attribute
    {
        /// <summary>
        /// The minimum allowed value for the field.
        /// </summary>
        public readonly float min;

        /// <summary>
        /// Creates a new <see cref="MinAttribute"/> instance.
        /// </summary>
        /// <param name="min">The minimum allowed value for the field</param>
        public MinAttribute(float min)
        {
            // Read by the property drawer as a lower bound only. No upper bound is implied.
            this.min = min;
        }
    }

    /// <summary>
    /// Add this attribute to a <see cref="ParameterOverride{T}"/> field to sets a maximum constraint
    /// for it in its property drawer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class MaxAttribute : Attribute
    {
        /// <summary>
        /// The maximum allowed value for the field.
        /// </summary>
        public readonly float max;

        /// <summary>
        /// Creates a new <see cref="MaxAttribute"/> instance.
        /// </summary>
        /// <param name="max">The maximum allowed value for the field</param>
        public MaxAttribute(float max)
        {
            // Upper bound only, the counterpart of MinAttribute.
            this.max = max;
        }
    }

    /// <summary>
    /// Add this attribute to a <see cref="ParameterOverride{T}"/> field that must be a <c>float</c> to
    /// make it appear as a slider in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class MinMaxAttribute : Attribute
    {
        /// <summary>
        /// The minimum value for the slider field.
        /// </summary>
        public readonly float min;

        /// <summary>
        /// The maximum value for the slider field.
        /// </summary>
        public readonly float max;

        /// <summary>
        /// Creates a new <see cref="MinMaxAttribute"/> instance.
        /// </summary>
        /// <param name="min">The minimum value for the slider field</param>
        /// <param name="max">The maximum value for the slider field</param>
        public MinMaxAttribute(float min, float max)
        {
            // min and max are stored in the order given, and their order is not checked here.
            this.min = min;
            // Used as the slider's range, which only applies to a float field.
            this.max = max;
        }
    }
}
