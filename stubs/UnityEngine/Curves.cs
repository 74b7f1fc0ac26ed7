// Part of the Unity engine stand-in: Keyframe and AnimationCurve (the game names only the types).
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
    }

    [Serializable]
    public class AnimationCurve
    {
    }
}
