// Part of the Unity engine stand-in: WrapMode and a minimal Animation component (the animation stand-in extends it).
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1,
        BasedOnClipBounds = 2,
        BasedOnUserBounds = 3,
    }

    public sealed class Animation : Behaviour
    {
        public AnimationCullingType cullingType { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>Without clips there is nothing to play: returns false.</summary>
        public bool Play() => false;

        public bool Play(string animation) => false;

        public void Stop() => isPlaying = false;
    }
}
