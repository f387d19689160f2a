/*
 * Each method forwards its arguments unchanged to the CSCommonFunctionScript method of the same
 * name, so timing, easing and callbacks behave exactly as in that script. The extensions only let
 * the target be written as the receiver.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

// CSCommonFunctionScript's tweens as called on the object itself (obj.LocalMoveTo(...))
public static class CSCommonFunctionExtensions
{
    public static void AlphaBlending(this UnityEngine.Object obj, float blendingtime, float AlphaValue, TweenDelegate.TweenCallback tc, float delay, EaseType type, UpdateType updateType)
    {
        CSCommonFunctionScript.AlphaBlending(obj, blendingtime, AlphaValue, tc, delay, type, updateType);
    }

    /// <summary>
    /// Parameter order differs between methods: AlphaBlending takes the callback before the delay
    /// and ease, while this one takes the ease first.
    /// </summary>
    public static void LocalMoveTo(this Transform obj, Vector3 position, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc, float delay, UpdateType updateType)
    {
        CSCommonFunctionScript.LocalMoveTo(obj, position, blendingtime, type, tc, delay, updateType);
    }

    /// <summary>
    /// Unlike the other two methods, this one takes no UpdateType and passes none on.
    /// </summary>
    public static void LocalRotateTo(this Transform obj, Vector3 rotate, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc, float delay)
    {
        CSCommonFunctionScript.LocalRotateTo(obj, rotate, blendingtime, type, tc, delay);
    }
}
