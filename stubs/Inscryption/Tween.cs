// Plain stand-in for Pixelplacement's Tween, which the game uses to move things.
using UnityEngine;

namespace Pixelplacement
{
    /// <summary>
    /// Position sets the end value at once and ignores duration, delay and curve, unlike
    /// Pixelplacement's Tween, which moves the object over the duration.
    /// </summary>
    public static class Tween
    {
        public static AnimationCurve EaseLinear { get; } = new AnimationCurve();

        // moves at once
        public static void Position(Transform target, Vector3 endValue, float duration, float delay, AnimationCurve easeCurve = null) => target.position = endValue;
    }
}
