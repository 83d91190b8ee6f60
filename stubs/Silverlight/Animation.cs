// Stands in for the Silverlight runtime: storyboards and animations, with no easing maths and nothing animated.
using System.Collections.Generic;

namespace System.Windows.Media.Animation
{
    public interface IEasingFunction { }

    public enum EasingMode { EaseOut }

    public abstract class EasingFunctionBase : DependencyObject, IEasingFunction
    {
        public EasingMode EasingMode { get; set; }
    }

    public sealed class PowerEase : EasingFunctionBase { }

    public struct RepeatBehavior
    {
        public static RepeatBehavior Forever { get; } = new RepeatBehavior();
    }

    public abstract class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
        public bool AutoReverse { get; set; }
        public RepeatBehavior RepeatBehavior { get; set; }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
        public IEasingFunction EasingFunction { get; set; }
    }

    public sealed class PointAnimation : Timeline
    {
        public Point? From { get; set; }
        public Point? To { get; set; }
        public IEasingFunction EasingFunction { get; set; }
    }

    public sealed class Storyboard : Timeline
    {
        public IList<Timeline> Children { get; } = new List<Timeline>();

        public static void SetTarget(Timeline timeline, DependencyObject value) { }
        public static void SetTargetProperty(Timeline element, PropertyPath path) { }

        /// <summary>
        /// Begin and Stop do nothing in this stub, so no property is ever animated, unlike
        /// Silverlight, where Begin runs the storyboard's animations.
        /// </summary>
        public void Begin() { }
        public void Stop() { }
    }
}
